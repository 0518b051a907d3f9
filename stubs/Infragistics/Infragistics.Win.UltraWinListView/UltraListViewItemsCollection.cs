// Stands in for Infragistics.Win.UltraWinListView.UltraListViewItemsCollection (the items of an
// UltraListView, found by index or Key) and UltraListViewSelectedItemsCollection (those selected).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinListView
{
	public partial class UltraListViewItemsCollection : KeyedSubObjectsCollectionBase
	{
		readonly UltraListView listView;

		internal UltraListViewItemsCollection(UltraListView listView)
		{
			this.listView = listView;
		}

		public UltraListViewItem this[string key] => (UltraListViewItem)GetItem(key);

		public int Add(UltraListViewItem item)
		{
			InternalInsert(Count, item);
			listView.ShowItem(item);
			return Count - 1;
		}

		public void Clear()
		{
			InternalClear();
			listView.BaseItems.Clear();
		}
	}

	public partial class UltraListViewSelectedItemsCollection : IEnumerable
	{
		readonly UltraListView listView;

		internal UltraListViewSelectedItemsCollection(UltraListView listView)
		{
			this.listView = listView;
		}

		List<UltraListViewItem> Items
		{
			get
			{
				List<UltraListViewItem> items = new List<UltraListViewItem>();
				foreach (ListViewItem item in listView.BaseSelectedItems)
					if (item.Tag is UltraListViewItem owner)
						items.Add(owner);
				return items;
			}
		}

		public int Count => listView.BaseSelectedItems.Count;

		public UltraListViewItem this[int index] => Items[index];

		public void Add(UltraListViewItem item)
		{
			if (!listView.MultiSelect)
				listView.BaseSelectedItems.Clear();
			item.listViewItem.Selected = true;
		}

		public void Clear()
		{
			listView.BaseSelectedItems.Clear();
		}

		public IEnumerator GetEnumerator() => Items.GetEnumerator();
	}
}
