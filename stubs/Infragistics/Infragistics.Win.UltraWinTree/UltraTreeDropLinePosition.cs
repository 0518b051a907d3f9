// Stands in for Infragistics.Win.UltraWinTree.UltraTreeDropLinePosition: where, relative to the node under the mouse, a dragged selection would drop (flags).
namespace Infragistics.Win.UltraWinTree
{
	[System.Flags]
	public enum UltraTreeDropLinePosition
	{
		None = 0,
		OnNode = 1,
		BelowNode = 2,
		AboveNode = 4,
		All = OnNode | BelowNode | AboveNode
	}
}
