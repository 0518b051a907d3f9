// Stands in for Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventArgs and its handler: raised after the filter of a column changed and the rows were filtered again.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void AfterRowFilterChangedEventHandler(object sender, AfterRowFilterChangedEventArgs e);

	public class AfterRowFilterChangedEventArgs : EventArgs
	{
		public AfterRowFilterChangedEventArgs(ColumnFilter newColumnFilter)
		{
			NewColumnFilter = newColumnFilter;
		}

		public ColumnFilter NewColumnFilter { get; }
	}
}
