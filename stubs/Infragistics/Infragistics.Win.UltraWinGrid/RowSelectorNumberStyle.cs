// Stands in for Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle: which number the row selectors show.
namespace Infragistics.Win.UltraWinGrid
{
	public enum RowSelectorNumberStyle
	{
		Default,
		None,
		RowIndex,
		ListIndex,
		VisibleIndex
	}
}
