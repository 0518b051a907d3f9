// Stands in for Infragistics.Win.UltraWinListView.UltraListViewItem and UltraListViewSubItem: an item
// of an UltraListView, found by Key, with its text and one sub-item (Value) per sub-item column;
// shown by a System.Windows.Forms.ListViewItem.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
	public partial class UltraListViewItem : Infragistics.Shared.KeyedSubObjectBase
	{
		internal readonly ListViewItem listViewItem;

		public UltraListViewItem(object value, UltraListViewSubItem[] subItems)
		{
			listViewItem = new ListViewItem(value == null ? string.Empty : value.ToString()) { Tag = this };
			foreach (UltraListViewSubItem subItem in subItems ?? new UltraListViewSubItem[0])
				listViewItem.SubItems.Add(subItem.listViewSubItem);
		}

		public override string Key
		{
			get => base.Key;
			set
			{
				base.Key = value;
				listViewItem.Name = value;
			}
		}

		/// <summary>The item's text.</summary>
		public string Text => listViewItem.Text;

		/// <summary>Makes the item the one with the focus.</summary>
		public void Activate()
		{
			listViewItem.Focused = true;
		}

		/// <summary>Scrolls the list so the item shows.</summary>
		public void BringIntoView()
		{
			if (listViewItem.ListView != null)
				listViewItem.EnsureVisible();
		}
	}

	public partial class UltraListViewSubItem
	{
		internal readonly ListViewItem.ListViewSubItem listViewSubItem = new ListViewItem.ListViewSubItem();
		object value;

		public object Value
		{
			get => value;
			set
			{
				this.value = value;
				listViewSubItem.Text = value == null ? string.Empty : value.ToString();
			}
		}
	}
}
