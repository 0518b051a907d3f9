// Stands in for Infragistics.Excel.WorksheetRowCollection: the rows of a worksheet by index (a row is
// made when first asked for).
namespace Infragistics.Excel
{
	public class WorksheetRowCollection
	{
		readonly Worksheet worksheet;

		internal WorksheetRowCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public WorksheetRow this[int index]
		{
			get
			{
				NPOI.SS.UserModel.IRow row = worksheet.Sheet.GetRow(index) ?? worksheet.Sheet.CreateRow(index);
				return new WorksheetRow(worksheet, row);
			}
		}
	}
}
