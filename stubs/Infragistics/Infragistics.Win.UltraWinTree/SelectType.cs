// Stands in for Infragistics.Win.UltraWinTree.SelectType: how many nodes the user may select at once (Override.SelectionType).
namespace Infragistics.Win.UltraWinTree
{
	public enum SelectType
	{
		Default,
		None,
		Single,
		Extended,
		/// <summary>Like Extended, but pressing on a selected node and moving the mouse drags the selected nodes at once.</summary>
		ExtendedAutoDrag
	}
}
