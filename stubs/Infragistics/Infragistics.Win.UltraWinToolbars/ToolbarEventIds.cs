// Stands in for Infragistics.Win.UltraWinToolbars.ToolbarEventIds (Infragistics NetAdvantage): the events of UltraToolbarsManager that EventManager.SetEnabled switches on and off.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum ToolbarEventIds
	{
		ToolClick, BeforeToolDropdown, AfterToolCloseup, ToolValueChanged, BeforeToolActivate, AfterToolActivate, BeforeShortcutKeyProcessed, BeforeMiniToolbarShown
	}
}
