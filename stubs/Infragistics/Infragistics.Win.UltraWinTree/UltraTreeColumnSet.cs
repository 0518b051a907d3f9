// Stands in for Infragistics.Win.UltraWinTree.UltraTreeColumnSet: the column layout the designer
// gives a tree (UltraTree.ColumnSettings.RootColumnSet). Trees here show nodes as plain labels, so
// it only holds its key.
namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeColumnSet : Infragistics.Shared.KeyedSubObjectBase
	{
		public UltraTreeColumnSet()
		{
		}

		public UltraTreeColumnSet(string key)
		{
			Key = key;
		}
	}
}
