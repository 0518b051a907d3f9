using System.Collections.Generic;

namespace PeltaVik.Collections.Generic
{
	/// <summary>
	/// Helpers for lists.
	/// </summary>
	public static class ListEx<T>
	{
		/// <summary>
		/// Whether both lists hold the same items in the same order (two nulls are equal, a null and
		/// a list are not).
		/// </summary>
		public static bool Equals(List<T> first, List<T> second)
		{
			if (ReferenceEquals(first, second))
			{
				return true;
			}
			if (first == null || second == null || first.Count != second.Count)
			{
				return false;
			}
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = 0; i < first.Count; i++)
			{
				if (!comparer.Equals(first[i], second[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
