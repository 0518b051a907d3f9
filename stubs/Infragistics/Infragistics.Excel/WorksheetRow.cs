// Stands in for Infragistics.Excel.WorksheetRow: a row of a worksheet, its cells and its outline level.
using NPOI.SS.UserModel;

namespace Infragistics.Excel
{
	public class WorksheetRow
	{
		internal WorksheetRow(Worksheet worksheet, IRow row)
		{
			Worksheet = worksheet;
			Row = row;
			Cells = new WorksheetCellCollection(this);
		}

		public Worksheet Worksheet { get; }

		public int Index => Row.RowNum;

		public WorksheetCellCollection Cells { get; }

		/// <summary>The outline (grouping) level of the row, 0 for none.</summary>
		public int OutlineLevel
		{
			get => Row.OutlineLevel;
			set
			{
				if (value > 0)
					Worksheet.Sheet.GroupRow(Row.RowNum, Row.RowNum);
			}
		}

		internal IRow Row { get; }
	}
}
