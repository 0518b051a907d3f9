// Stands in for Infragistics.Win.UltraWinDock.WindowStyle (Infragistics NetAdvantage): the look the dock manager is asked to draw its panes in.
namespace Infragistics.Win.UltraWinDock
{
	public enum WindowStyle
	{
		Default, Standard, VisualStudio2005, Office2003, Office2007
	}
}
