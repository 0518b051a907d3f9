// Stands in for Infragistics.Excel.WorksheetColumn: a column of a worksheet and its width.
namespace Infragistics.Excel
{
	public class WorksheetColumn
	{
		readonly Worksheet worksheet;

		internal WorksheetColumn(Worksheet worksheet, int index)
		{
			this.worksheet = worksheet;
			Index = index;
		}

		public int Index { get; }

		/// <summary>The width in 1/256ths of the width of a character.</summary>
		public int Width
		{
			get => (int)worksheet.Sheet.GetColumnWidth(Index);
			set => worksheet.Sheet.SetColumnWidth(Index, System.Math.Min(value, 255 * 256));
		}
	}
}
