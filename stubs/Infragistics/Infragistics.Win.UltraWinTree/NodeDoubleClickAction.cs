// Stands in for Infragistics.Win.UltraWinTree.NodeDoubleClickAction: what double-clicking a node does.
namespace Infragistics.Win.UltraWinTree
{
	public enum NodeDoubleClickAction
	{
		Default,
		ToggleExpansion,
		EnterEditMode
	}
}
