// Stands in for Infragistics.Win.UltraWinTree.ShowExpansionIndicator: when a node shows its +/- indicator.
namespace Infragistics.Win.UltraWinTree
{
	public enum ShowExpansionIndicator
	{
		Default,
		Always
	}
}
