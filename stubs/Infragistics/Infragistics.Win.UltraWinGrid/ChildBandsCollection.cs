// Stands in for Infragistics.Win.UltraWinGrid.ChildBandsCollection: the child bands of a row.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class ChildBandsCollection : IEnumerable
	{
		readonly List<UltraGridChildBand> childBands = new List<UltraGridChildBand>();

		internal ChildBandsCollection()
		{
		}

		public int Count => childBands.Count;

		public UltraGridChildBand this[int index] => childBands[index];

		internal void Add(UltraGridChildBand childBand)
		{
			childBands.Add(childBand);
		}

		public IEnumerator GetEnumerator()
		{
			return childBands.GetEnumerator();
		}
	}
}
