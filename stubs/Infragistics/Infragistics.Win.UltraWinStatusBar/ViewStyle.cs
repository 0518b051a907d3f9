// Stands in for Infragistics.Win.UltraWinStatusBar.ViewStyle: the look of a status bar.
namespace Infragistics.Win.UltraWinStatusBar
{
	public enum ViewStyle
	{
		Default,
		Office,
		Office2007,
		Windows,
		Windows2000
	}
}
