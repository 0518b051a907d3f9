// Stands in for Infragistics.Win.UltraWinGrid.SelectedRowsCollection: the grid's selected rows.
namespace Infragistics.Win.UltraWinGrid
{
	public class SelectedRowsCollection : SelectedItemsCollection<UltraGridRow>
	{
		internal SelectedRowsCollection(UltraGrid grid)
			: base(grid)
		{
		}
	}
}
