// Stands in for Infragistics.Win.UltraWinDock.PinButtonBehavior (Infragistics NetAdvantage): what the pin button of a tab group pins or unpins: the selected pane or the whole group.
namespace Infragistics.Win.UltraWinDock
{
	public enum PinButtonBehavior
	{
		Default, PinPane, PinTabGroup, PinActivePane
	}
}
