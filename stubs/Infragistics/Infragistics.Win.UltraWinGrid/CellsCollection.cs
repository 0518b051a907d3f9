// Stands in for Infragistics.Win.UltraWinGrid.CellsCollection: the cells of a row, one per column of
// its band in the band's column order, found by index, key or column.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class CellsCollection : IEnumerable
	{
		readonly UltraGridRow row;
		readonly ColumnsCollection columns;
		readonly UltraGridCell[] cells;

		internal CellsCollection(UltraGridRow row, ColumnsCollection columns)
		{
			this.row = row;
			this.columns = columns;
			cells = new UltraGridCell[columns?.Count ?? 0];
		}

		/// <summary>The cells of a row that shows no list item: none.</summary>
		internal static CellsCollection Empty(UltraGridRow row)
		{
			return new CellsCollection(row, null);
		}

		public int Count => cells.Length;

		public UltraGridCell this[int index] => cells[index] ?? (cells[index] = new UltraGridCell(row, columns[index]));

		/// <summary>The cell of the column with this key; an ArgumentException when the band has no such column.</summary>
		public UltraGridCell this[string key] => this[columns[key].Index];

		public UltraGridCell this[UltraGridColumn column] => this[column.Index];

		internal bool HasCell(UltraGridColumn column)
		{
			return column.Index < cells.Length && cells[column.Index] != null;
		}

		public IEnumerator GetEnumerator()
		{
			for (int index = 0; index < cells.Length; index++)
				yield return this[index];
		}
	}
}
