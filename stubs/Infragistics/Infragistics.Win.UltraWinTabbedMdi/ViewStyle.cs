// Stands in for Infragistics.Win.UltraWinTabbedMdi.ViewStyle (Infragistics NetAdvantage): the look the tabbed MDI manager is asked to draw its tabs in.
namespace Infragistics.Win.UltraWinTabbedMdi
{
	public enum ViewStyle
	{
		Default, Standard, Office2003, VisualStudio2005, Office2007
	}
}
