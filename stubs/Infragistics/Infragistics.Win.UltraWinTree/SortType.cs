// Stands in for Infragistics.Win.UltraWinTree.SortType: the order a tree keeps nodes in (Override.Sort).
namespace Infragistics.Win.UltraWinTree
{
	public enum SortType
	{
		Default,
		None,
		Ascending,
		Descending
	}
}
