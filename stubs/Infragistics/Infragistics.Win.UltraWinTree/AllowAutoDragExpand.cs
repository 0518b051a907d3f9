// Stands in for Infragistics.Win.UltraWinTree.AllowAutoDragExpand: whether a closed node opens when
// something is dragged and held over it.
namespace Infragistics.Win.UltraWinTree
{
	public enum AllowAutoDragExpand
	{
		Default,
		ExpandOnDragHoverWhenExpansionIndicatorVisible
	}
}
