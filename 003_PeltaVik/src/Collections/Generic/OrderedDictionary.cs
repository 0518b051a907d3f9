using System;
using System.Collections.Generic;

namespace PeltaVik.Collections.Generic
{
	/// <summary>
	/// A dictionary whose entries are enumerated in the order of their keys, as the given
	/// comparer sorts them.
	/// </summary>
	[Serializable]
	public class OrderedDictionary<TKey, TValue> : SortedDictionary<TKey, TValue>
	{
		public OrderedDictionary(IComparer<TKey> comparer)
			: base(comparer)
		{
		}
	}
}
