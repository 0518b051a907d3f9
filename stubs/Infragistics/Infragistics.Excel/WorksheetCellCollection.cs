// Stands in for Infragistics.Excel.WorksheetCellCollection: the cells of a worksheet row by column
// index (a cell is made when first asked for).
namespace Infragistics.Excel
{
	public class WorksheetCellCollection
	{
		readonly WorksheetRow row;

		internal WorksheetCellCollection(WorksheetRow row)
		{
			this.row = row;
		}

		public WorksheetCell this[int index]
		{
			get
			{
				NPOI.SS.UserModel.ICell cell = row.Row.GetCell(index) ?? row.Row.CreateCell(index);
				return new WorksheetCell(row.Worksheet, cell);
			}
		}
	}
}
