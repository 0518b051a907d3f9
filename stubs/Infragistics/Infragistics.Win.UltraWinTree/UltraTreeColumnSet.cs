// Stands in for Infragistics.Win.UltraWinTree.UltraTreeColumnSet: the column layout the designer
// gives a tree (UltraTree.ColumnSettings.RootColumnSet). Trees here show nodes as plain labels, so
// it holds nothing more.
namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeColumnSet
	{
	}
}
