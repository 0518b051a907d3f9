// Stands in for Infragistics.Win.UltraWinDock.GroupSettings (Infragistics NetAdvantage): the defaults of every dock
// area's caption buttons (UltraDockManager.DefaultGroupSettings).
namespace Infragistics.Win.UltraWinDock
{
	public class GroupSettings
	{
		/// <summary>PinTabGroup pins or unpins every pane of the area, otherwise only the selected pane.</summary>
		public PinButtonBehavior PinButtonBehavior { get; set; } = PinButtonBehavior.Default;

		/// <summary>CloseTabGroup closes every pane of the area, otherwise only the selected pane.</summary>
		public CloseButtonBehavior CloseButtonBehavior { get; set; } = CloseButtonBehavior.Default;
	}
}
