// Stands in for Infragistics.Win.UltraWinGrid.BeforeRowFilterChangedEventArgs and its handler: raised before the filter of a column changes; the handler may cancel.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void BeforeRowFilterChangedEventHandler(object sender, BeforeRowFilterChangedEventArgs e);

	public class BeforeRowFilterChangedEventArgs : CancelEventArgs
	{
		public BeforeRowFilterChangedEventArgs(ColumnFilter newColumnFilter)
		{
			NewColumnFilter = newColumnFilter;
		}

		/// <summary>The filter as it will be once the change is made.</summary>
		public ColumnFilter NewColumnFilter { get; }

		/// <summary>How many rows the grid filters at once; this grid always filters all its rows.</summary>
		public ProcessMode ProcessMode { get; set; } = ProcessMode.Lazy;
	}
}
