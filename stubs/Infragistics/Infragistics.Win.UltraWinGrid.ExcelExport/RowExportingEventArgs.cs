// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport.RowExportingEventArgs and its handler: raised
// before the exporter writes a grid row; setting Cancel stops the export.
using System.ComponentModel;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
	public delegate void RowExportingEventHandler(object sender, RowExportingEventArgs e);

	public class RowExportingEventArgs : CancelEventArgs
	{
		public RowExportingEventArgs(UltraGridRow gridRow, Worksheet currentWorksheet, int currentRowIndex)
		{
			GridRow = gridRow;
			CurrentWorksheet = currentWorksheet;
			CurrentRowIndex = currentRowIndex;
		}

		public UltraGridRow GridRow { get; }

		public Worksheet CurrentWorksheet { get; }

		/// <summary>The worksheet row the grid row goes to (row 0 holds the column headers).</summary>
		public int CurrentRowIndex { get; }
	}
}
