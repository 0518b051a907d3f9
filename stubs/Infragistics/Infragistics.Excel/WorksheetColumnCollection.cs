// Stands in for Infragistics.Excel.WorksheetColumnCollection: the columns of a worksheet by index.
namespace Infragistics.Excel
{
	public class WorksheetColumnCollection
	{
		readonly Worksheet worksheet;

		internal WorksheetColumnCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public WorksheetColumn this[int index] => new WorksheetColumn(worksheet, index);
	}
}
