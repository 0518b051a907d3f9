// Stands in for Infragistics.Excel.Worksheet: a worksheet of a workbook, its rows (with their cells)
// and its columns.
using NPOI.SS.UserModel;

namespace Infragistics.Excel
{
	public class Worksheet
	{
		internal Worksheet(Workbook workbook, ISheet sheet)
		{
			Workbook = workbook;
			Sheet = sheet;
			Rows = new WorksheetRowCollection(this);
			Columns = new WorksheetColumnCollection(this);
		}

		public Workbook Workbook { get; }

		public string Name => Sheet.SheetName;

		public WorksheetRowCollection Rows { get; }

		public WorksheetColumnCollection Columns { get; }

		internal ISheet Sheet { get; }
	}
}
