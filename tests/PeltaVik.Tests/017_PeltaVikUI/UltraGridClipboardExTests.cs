using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using PeltaVik.UI.UltraGridExs;
using Xunit;

namespace PeltaVik.Tests.UI
{
	[Collection("Windows Forms")]
	public class UltraGridClipboardExTests
	{
		[Fact]
		public void CopiesTheSelectedRowsVisibleCellsAsTabSeparatedLines()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name");
			table.Columns.Add("Owner");
			table.Columns.Add("Rows", typeof(int));
			table.Rows.Add("Orders", "dbo", 12);
			table.Rows.Add("Customers", "sales", 7);
			table.Rows.Add("Lines", "dbo", 40);

			using (UltraGrid grid = new UltraGrid())
			{
				grid.DataSource = table;
				// A hidden column is left out of the copy.
				grid.DisplayLayout.Bands[0].Columns["Owner"].Hidden = true;
				// Rows 0 and 2 are selected and row 1 is skipped. Cells are joined by tabs and
				// rows by NewLine, with no header line.
				grid.Rows[0].Selected = true;
				grid.Rows[2].Selected = true;

				new UltraGridClipboardEx().Copy(grid);

				Assert.Equal("Orders\t12" + System.Environment.NewLine + "Lines\t40", Clipboard.GetText());
			}
		}
	}
}
