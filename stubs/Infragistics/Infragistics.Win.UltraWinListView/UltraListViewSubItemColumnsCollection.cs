// Stands in for Infragistics.Win.UltraWinListView.UltraListViewSubItemColumnsCollection: the
// sub-item columns of an UltraListView, in order, found by index or Key.
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinListView
{
	public partial class UltraListViewSubItemColumnsCollection : KeyedSubObjectsCollectionBase
	{
		readonly UltraListView listView;

		internal UltraListViewSubItemColumnsCollection(UltraListView listView)
		{
			this.listView = listView;
		}

		public UltraListViewSubItemColumn this[int index] => (UltraListViewSubItemColumn)GetItem(index);

		public void AddRange(UltraListViewSubItemColumn[] columns)
		{
			foreach (UltraListViewSubItemColumn column in columns)
			{
				InternalInsert(Count, column);
				listView.Columns.Add(column.header);
			}
		}
	}
}
