// Stands in for Infragistics.Win.UltraWinGrid.Selected: what is selected in the grid (rows, cells and
// columns).
namespace Infragistics.Win.UltraWinGrid
{
	public class Selected
	{
		internal Selected(UltraGrid grid)
		{
			Rows = new SelectedRowsCollection(grid);
			Cells = new SelectedCellsCollection(grid);
			Columns = new SelectedColsCollection(grid);
		}

		public SelectedRowsCollection Rows { get; }

		public SelectedCellsCollection Cells { get; }

		public SelectedColsCollection Columns { get; }
	}
}
