// Stands in for Infragistics.Win.UltraWinDock.PaneButton (Infragistics NetAdvantage): the caption buttons of a pane.
namespace Infragistics.Win.UltraWinDock
{
	public enum PaneButton
	{
		Close, Pin, Maximize, Menu
	}
}
