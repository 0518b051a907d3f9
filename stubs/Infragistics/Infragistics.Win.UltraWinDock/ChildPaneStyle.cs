// Stands in for Infragistics.Win.UltraWinDock.ChildPaneStyle (Infragistics NetAdvantage): how the panes of a dock area share it (TabGroup: one at a time, chosen by tabs).
namespace Infragistics.Win.UltraWinDock
{
	public enum ChildPaneStyle
	{
		Default, TabGroup, HorizontalSplit, VerticalSplit, SlidingGroup
	}
}
