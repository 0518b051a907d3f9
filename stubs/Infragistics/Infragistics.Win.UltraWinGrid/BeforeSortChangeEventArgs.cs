// Stands in for Infragistics.Win.UltraWinGrid.BeforeSortChangeEventArgs and its handler: raised before the sorted columns of a band change; the handler may cancel.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void BeforeSortChangeEventHandler(object sender, BeforeSortChangeEventArgs e);

	public class BeforeSortChangeEventArgs : CancelEventArgs
	{
		public BeforeSortChangeEventArgs(UltraGridBand band)
		{
			Band = band;
		}

		public UltraGridBand Band { get; }

		/// <summary>How many rows the grid sorts at once; this grid always sorts all its rows.</summary>
		public ProcessMode ProcessMode { get; set; } = ProcessMode.Lazy;
	}
}
