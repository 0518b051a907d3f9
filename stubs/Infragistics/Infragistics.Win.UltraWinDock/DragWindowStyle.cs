// Stands in for Infragistics.Win.UltraWinDock.DragWindowStyle (Infragistics NetAdvantage): the look of the window shown while a pane is dragged.
namespace Infragistics.Win.UltraWinDock
{
	public enum DragWindowStyle
	{
		Default, Standard, Layered, LayeredWindowWithIndicators
	}
}
