// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabContextMenu (Infragistics NetAdvantage): which context menu is being shown: the default one of a tab, or the one after a tab is dragged.
namespace Infragistics.Win.UltraWinTabbedMdi
{
	public enum MdiTabContextMenu
	{
		Default, Reposition
	}
}
