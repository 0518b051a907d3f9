// Stands in for Infragistics.Win.UltraWinGrid.FixedRowsCollection: the rows of a row collection that
// the grid keeps at the top of its display while the others scroll.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class FixedRowsCollection : IEnumerable
	{
		readonly RowsCollection rows;
		List<UltraGridRow> fixedRows = new List<UltraGridRow>();

		internal FixedRowsCollection(RowsCollection rows)
		{
			this.rows = rows;
		}

		public int Count => fixedRows.Count;

		public UltraGridRow this[int index] => fixedRows[index];

		public bool Contains(UltraGridRow row)
		{
			return fixedRows.Contains(row);
		}

		public void Add(UltraGridRow row)
		{
			if (!fixedRows.Contains(row))
			{
				fixedRows = new List<UltraGridRow>(fixedRows) { row };
				OnChanged();
			}
		}

		public void Remove(UltraGridRow row)
		{
			List<UltraGridRow> list = new List<UltraGridRow>(fixedRows);
			if (list.Remove(row))
			{
				fixedRows = list;
				OnChanged();
			}
		}

		/// <summary>Unfixes all rows, so that they scroll with the others again.</summary>
		public void Clear()
		{
			Clear(true);
		}

		internal void Clear(bool notify)
		{
			if (fixedRows.Count != 0)
			{
				fixedRows = new List<UltraGridRow>();
				if (notify)
					OnChanged();
			}
		}

		void OnChanged()
		{
			rows.Band?.Layout?.Grid?.OnRowsChanged();
		}

		public IEnumerator GetEnumerator()
		{
			return fixedRows.GetEnumerator();
		}
	}
}
