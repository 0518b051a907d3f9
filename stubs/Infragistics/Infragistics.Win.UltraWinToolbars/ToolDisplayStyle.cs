// Stands in for Infragistics.Win.UltraWinToolbars.ToolDisplayStyle (Infragistics NetAdvantage): whether a tool shows its image, its caption or both.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolDisplayStyle
	{
		Default, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, ImageAndText, DefaultForToolType
	}
}
