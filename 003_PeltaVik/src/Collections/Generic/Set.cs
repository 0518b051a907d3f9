using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PeltaVik.Collections.Generic
{
	/// <summary>
	/// A collection of distinct items, compared with the given equality comparer.
	/// </summary>
	[Serializable]
	public class Set<T> : HashSet<T>
	{
		public Set()
		{
		}

		public Set(IEqualityComparer<T> equalityComparer)
			: base(equalityComparer)
		{
		}

		protected Set(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Adds each of the items that the set does not hold yet.
		/// </summary>
		public void AddMany(IEnumerable<T> collection)
		{
			UnionWith(collection);
		}
	}
}
