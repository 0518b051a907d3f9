// Stands in for Infragistics.Win.UltraWinDock.CloseButtonBehavior (Infragistics NetAdvantage): what the close button of a tab group closes: the selected pane or the whole group.
namespace Infragistics.Win.UltraWinDock
{
	public enum CloseButtonBehavior
	{
		Default, ClosePane, CloseTabGroup, CloseActivePane
	}
}
