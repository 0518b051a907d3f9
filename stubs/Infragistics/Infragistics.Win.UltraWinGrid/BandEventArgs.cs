// Stands in for Infragistics.Win.UltraWinGrid.BandEventArgs and its handler: an event about one band, such as AfterSortChange.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void BandEventHandler(object sender, BandEventArgs e);

	public class BandEventArgs : EventArgs
	{
		public BandEventArgs(UltraGridBand band)
		{
			Band = band;
		}

		public UltraGridBand Band { get; }
	}
}
