// Stands in for the columns of Infragistics.Win.UltraWinListView.UltraListView: UltraListViewMainColumn
// (the items' own text) and UltraListViewSubItemColumn (one per sub-item, found by Key), each shown
// as a ColumnHeader of the ListView in Details view.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
	public abstract partial class UltraListViewColumnBase : Infragistics.Shared.KeyedSubObjectBase
	{
		internal readonly ColumnHeader header = new ColumnHeader { Width = 100 };

		public string Text
		{
			get => header.Text;
			set => header.Text = value;
		}

		public int Width
		{
			get => header.Width;
			set => header.Width = value;
		}

		public Type DataType { get; set; } = typeof(string);

		public DefaultableBoolean AllowMoving { get; set; }

		public DefaultableBoolean AllowSizing { get; set; }

		public DefaultableBoolean AllowSorting { get; set; }
	}

	public partial class UltraListViewMainColumn : UltraListViewColumnBase
	{
		readonly UltraListView listView;
		Sorting sorting;

		internal UltraListViewMainColumn(UltraListView listView)
		{
			this.listView = listView;
		}

		/// <summary>The order of the items by their text.</summary>
		public Sorting Sorting
		{
			get => sorting;
			set
			{
				sorting = value;
				listView.Sorting = value == Sorting.Ascending ? SortOrder.Ascending : SortOrder.None;
			}
		}
	}

	public partial class UltraListViewSubItemColumn : UltraListViewColumnBase
	{
		public UltraListViewSubItemColumn(string key)
		{
			Key = key;
			Text = key;
		}
	}
}
