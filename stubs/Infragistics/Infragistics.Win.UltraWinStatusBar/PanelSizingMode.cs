// Stands in for Infragistics.Win.UltraWinStatusBar.PanelSizingMode: how a status bar panel gets its
// width: Fixed (Width), Automatic (its text), Spring (the room left), Adjustable (Width, sizable).
namespace Infragistics.Win.UltraWinStatusBar
{
	public enum PanelSizingMode
	{
		Default,
		Fixed,
		Automatic,
		Spring,
		Adjustable
	}
}
