// Stand-in for java.util.Vector: an untyped growable list of objects.
using System;
using System.Collections.Generic;

namespace java.util
{
	public class Vector
	{
		private readonly List<object> items_ = new List<object>();

		public Vector()
		{
		}

		public int Size()
		{
			return items_.Count;
		}

		public object ElementAt(int index)
		{
			return items_[index];
		}

		/// <summary>
		/// The first element; throws InvalidOperationException when empty (Java: NoSuchElementException).
		/// </summary>
		public object FirstElement()
		{
			if(items_.Count == 0) { throw new InvalidOperationException("Vector is empty"); }
			return items_[0];
		}

		public void AddElement(object obj)
		{
			items_.Add(obj);
		}

		/// <summary>
		/// Removes the first element equal to obj; false when there is none.
		/// </summary>
		public bool RemoveElement(object obj)
		{
			return items_.Remove(obj);
		}

		public void RemoveElementAt(int index)
		{
			items_.RemoveAt(index);
		}

		public void RemoveAllElements()
		{
			items_.Clear();
		}

		public void SetElementAt(object obj, int index)
		{
			items_[index] = obj;
		}

		public void InsertElementAt(object obj, int index)
		{
			items_.Insert(index, obj);
		}
	}
}
