// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventArgs and its handler: raised when
// the exporter has written the grid's rows (or was cancelled).
using System;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	public delegate void EndExportEventHandler(object sender, EndExportEventArgs e);

	public class EndExportEventArgs : EventArgs
	{
		public EndExportEventArgs(Workbook workbook, Worksheet currentWorksheet, int currentRowIndex, bool canceled)
		{
			Workbook = workbook;
			CurrentWorksheet = currentWorksheet;
			CurrentRowIndex = currentRowIndex;
			Canceled = canceled;
		}

		public Workbook Workbook { get; }

		public Worksheet CurrentWorksheet { get; }

		/// <summary>The worksheet row after the last one written.</summary>
		public int CurrentRowIndex { get; }

		/// <summary>True when a RowExporting handler stopped the export.</summary>
		public bool Canceled { get; }
	}
}
