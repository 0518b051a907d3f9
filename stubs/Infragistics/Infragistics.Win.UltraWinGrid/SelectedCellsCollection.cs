// Stands in for Infragistics.Win.UltraWinGrid.SelectedCellsCollection: the grid's selected cells.
namespace Infragistics.Win.UltraWinGrid
{
	public class SelectedCellsCollection : SelectedItemsCollection<UltraGridCell>
	{
		internal SelectedCellsCollection(UltraGrid grid)
			: base(grid)
		{
		}
	}
}
