// Stands in for Infragistics.Win.UltraWinToolbars.ToolbarStyle (Infragistics NetAdvantage): the look the toolbars manager is asked to draw in (the ToolStrips keep their own renderer).
namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolbarStyle
	{
		Default, Office2000, OfficeXP, Office2003, VisualStudio2005, WindowsXP, Office2007
	}
}
