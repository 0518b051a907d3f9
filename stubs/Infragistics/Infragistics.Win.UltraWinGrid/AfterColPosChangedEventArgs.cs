// Stands in for Infragistics.Win.UltraWinGrid.AfterColPosChangedEventArgs and its handler: raised after the user moved or sized columns.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);

	public class AfterColPosChangedEventArgs : EventArgs
	{
		public AfterColPosChangedEventArgs(ColumnHeader[] columnHeaders)
		{
			ColumnHeaders = columnHeaders;
		}

		public ColumnHeader[] ColumnHeaders { get; }
	}
}
