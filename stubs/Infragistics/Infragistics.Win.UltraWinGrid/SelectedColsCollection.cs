// Stands in for Infragistics.Win.UltraWinGrid.SelectedColsCollection: the headers of the grid's
// selected columns.
namespace Infragistics.Win.UltraWinGrid
{
	public class SelectedColsCollection : SelectedItemsCollection<ColumnHeader>
	{
		internal SelectedColsCollection(UltraGrid grid)
			: base(grid)
		{
		}
	}
}
