// Stands in for Infragistics.Win.UltraWinDock.DockedLocation (Infragistics NetAdvantage): where a dock area sits: along a side of the host control, or floating.
namespace Infragistics.Win.UltraWinDock
{
	public enum DockedLocation
	{
		Unknown, None = Unknown, DockedLeft, DockedRight, DockedTop, DockedBottom, Floating
	}
}
