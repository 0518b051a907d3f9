// Stands in for Infragistics.Win.UltraWinToolbars.DropDownArrowStyle (Infragistics NetAdvantage): the drop-down arrow of a popup tool on a toolbar.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum DropDownArrowStyle
	{
		Default, None, Standard, Segmented
	}
}
