// Stands in for Infragistics.Win.UltraWinTree.ExpandAllType: which nodes ExpandAll opens.
namespace Infragistics.Win.UltraWinTree
{
	public enum ExpandAllType
	{
		Always,
		OnlyNodesWithChildren
	}
}
