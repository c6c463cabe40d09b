// Stand-in for java.lang.System: array copy and the wall clock.
using System;

namespace java.lang
{
	public static class JSystem
	{
		/// <summary>
		/// System.arraycopy; overlapping ranges in one array are copied as if through a temporary.
		/// </summary>
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length)
		{
			Array.Copy(src, srcPos, dest, destPos, length);
		}

		public static long CurrentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}
}
