// Stands in for Infragistics.Win.UltraWinToolbars.DockedPosition (Infragistics NetAdvantage): the side of the DockWithinContainer a toolbar or dock area sits on.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum DockedPosition
	{
		Top, Bottom, Left, Right, Floating
	}
}
