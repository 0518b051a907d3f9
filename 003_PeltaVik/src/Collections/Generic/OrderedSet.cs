using System;
using System.Collections;
using System.Collections.Generic;

namespace PeltaVik.Collections.Generic
{
	/// <summary>
	/// A collection of distinct items, compared with the given equality comparer, that keeps
	/// them in the order they were first added.
	/// </summary>
	[Serializable]
	public class OrderedSet<T> : IEnumerable<T>
	{
		private readonly HashSet<T> set;

		private readonly List<T> items = new List<T>();

		public OrderedSet(IEqualityComparer<T> equalityComparer)
		{
			set = new HashSet<T>(equalityComparer);
		}

		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Gets the item at the index, in the order the items were first added.
		/// </summary>
		public T this[int index]
		{
			get { return items[index]; }
		}

		/// <summary>
		/// Adds the item unless an equal one is held already; returns whether it was added.
		/// </summary>
		public bool Add(T item)
		{
			if (!set.Add(item))
			{
				return false;
			}
			items.Add(item);
			return true;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
