// Stand-in for the library's Java-style array helper (new int[3][9] and the like).
using System;

namespace java.util
{
	public static class JTool
	{
		/// <summary>
		/// Creates a rectangular jagged array of type T: MakeArray&lt;int[][]&gt;(new int[]{3, 9}) gives
		/// 3 rows of int[9]. Fewer sizes than T has levels leave the inner levels null, as Java's
		/// new int[3][] does.
		/// </summary>
		public static T MakeArray<T>(int[] dims)
		{
			if(!typeof(T).IsArray) { throw new ArgumentException(typeof(T) + " is not an array type"); }
			if(dims == null || dims.Length == 0) { throw new ArgumentException("no dimensions"); }
			return (T)(object)Make(typeof(T), dims, 0);
		}

		private static Array Make(Type arrayType, int[] dims, int level)
		{
			Type elementType = arrayType.GetElementType();
			Array array = Array.CreateInstance(elementType, dims[level]);
			if(level + 1 < dims.Length) {
				if(!elementType.IsArray) { throw new ArgumentException("more dimensions than " + arrayType + " has"); }
				for(int i = 0; i < array.Length; i++) {
					array.SetValue(Make(elementType, dims, level + 1), i);
				}
			}
			return array;
		}
	}
}
