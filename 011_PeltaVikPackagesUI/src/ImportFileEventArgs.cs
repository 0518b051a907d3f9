/*
 * Holds import progress counts as event data, and orders list view items by the text of one
 * column.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PeltaVik.Packages.UI
{
	public class ImportFileEventArgs : EventArgs
	{
		public int Total { get; private set; }
		public int Current { get; private set; }
		public ImportFileEventArgs(int total, int current) { Total = total; Current = current; }
	}

	/// <summary>
	/// Compares list view items by the text of one column
	/// </summary>
	internal class FileListItemComparer : IComparer
	{
		private readonly int col;
		private readonly bool asc;

		public FileListItemComparer(int column, bool asc)
		{
			col = column;
			this.asc = asc;
		}

		public int Compare(object x, object y)
		{
			// Both arguments must be ListViewItem with a subitem at index col, or the cast or
			// indexer throws.
			int result = string.Compare(((ListViewItem)x).SubItems[col].Text, ((ListViewItem)y).SubItems[col].Text, StringComparison.OrdinalIgnoreCase);
			// Negating reverses the order: "a" against "B" is negative ascending, positive
			// descending.
			return asc ? result : -result;
		}
	}
}
