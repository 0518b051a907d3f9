// Stands in for Infragistics.Win.UltraWinGrid.ScrollBounds: how far the grid scrolls at its end.
namespace Infragistics.Win.UltraWinGrid
{
	public enum ScrollBounds
	{
		ScrollToLastItem,
		ScrollToFill
	}
}
