// Stands in for Infragistics.Win.UltraWinListView.UltraListViewItem and UltraListViewSubItem: an item
// of an UltraListView, found by Key, with its text (Value) and one sub-item per sub-item column;
// shown by a System.Windows.Forms.ListViewItem.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
	public partial class UltraListViewItem : Infragistics.Shared.KeyedSubObjectBase
	{
		internal readonly ListViewItem listViewItem;
		readonly UltraListViewSubItem[] subItems;

		public UltraListViewItem(object value, UltraListViewSubItem[] subItems)
		{
			listViewItem = new ListViewItem(value == null ? string.Empty : value.ToString()) { Tag = this };
			this.subItems = subItems ?? new UltraListViewSubItem[0];
			foreach (UltraListViewSubItem subItem in this.subItems)
			{
				subItem.Item = this;
				listViewItem.SubItems.Add(subItem.listViewSubItem);
			}
		}

		public UltraListViewItem(object value)
			: this(value, null)
		{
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

		public object Value
		{
			get => listViewItem.Text;
			set => listViewItem.Text = value == null ? string.Empty : value.ToString();
		}

		public UltraListViewSubItem[] SubItems => subItems;

		public UltraListView Control => listViewItem.ListView as UltraListView;

		public bool IsSelected => listViewItem.Selected;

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

		public UltraListViewSubItem()
		{
		}

		public UltraListViewSubItem(object value)
		{
			Value = value;
		}

		public UltraListViewItem Item { get; internal set; }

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
