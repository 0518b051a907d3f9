// Stands in for Infragistics.Win.UltraWinListView.UltraListView: a list of items with sub-item
// columns (on System.Windows.Forms.ListView), sorted by its main column, raising
// ItemSelectionChanged once per change of the selection.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
	public partial class UltraListView : ListView, ISupportInitialize
	{
		readonly UltraListViewItemsCollection items;
		readonly UltraListViewSelectedItemsCollection selectedItems;
		readonly UltraListViewMainColumn mainColumn;
		readonly UltraListViewSubItemColumnsCollection subItemColumns;
		readonly UltraListViewItemSettings itemSettings;
		readonly UltraListViewDetailsSettings viewSettingsDetails;
		UltraListViewStyle view;
		bool selectionChangePending;

		public UltraListView()
		{
			items = new UltraListViewItemsCollection(this);
			selectedItems = new UltraListViewSelectedItemsCollection(this);
			mainColumn = new UltraListViewMainColumn(this);
			subItemColumns = new UltraListViewSubItemColumnsCollection(this);
			itemSettings = new UltraListViewItemSettings(this);
			viewSettingsDetails = new UltraListViewDetailsSettings(this);
			Columns.Add(mainColumn.header);
			View = UltraListViewStyle.Details;
			HideSelection = true;
		}

		public new event ItemSelectionChangedEventHandler ItemSelectionChanged;

		public new UltraListViewItemsCollection Items => items;

		internal ListView.ListViewItemCollection BaseItems => base.Items;

		public new UltraListViewSelectedItemsCollection SelectedItems => selectedItems;

		internal ListView.SelectedListViewItemCollection BaseSelectedItems => base.SelectedItems;

		public UltraListViewMainColumn MainColumn => mainColumn;

		public UltraListViewSubItemColumnsCollection SubItemColumns => subItemColumns;

		public UltraListViewItemSettings ItemSettings => itemSettings;

		public UltraListViewDetailsSettings ViewSettingsDetails => viewSettingsDetails;

		public new UltraListViewStyle View
		{
			get => view;
			set
			{
				view = value;
				switch (value)
				{
					case UltraListViewStyle.Details: base.View = System.Windows.Forms.View.Details; break;
					default: base.View = System.Windows.Forms.View.List; break;
				}
			}
		}

		internal void ShowItem(UltraListViewItem item)
		{
			if (itemSettings.HasAppearance)
				item.listViewItem.ImageIndex = itemSettings.ImageIndexOf(itemSettings.Appearance.Image);
			base.Items.Add(item.listViewItem);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// A click raises this once for the item left and once for the item picked: the event
			// goes out once, after both.
			if (selectionChangePending)
				return;
			selectionChangePending = true;
			if (IsHandleCreated)
				BeginInvoke((Action)RaiseItemSelectionChanged);
			else
				RaiseItemSelectionChanged();
		}

		void RaiseItemSelectionChanged()
		{
			selectionChangePending = false;
			ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	/// <summary>Stands in for UltraListViewItemSettings: how the items look and are picked and edited.</summary>
	public partial class UltraListViewItemSettings
	{
		readonly UltraListView listView;
		AppearanceBase appearance;
		SelectionType selectionType;
		DefaultableBoolean allowEdit;

		internal UltraListViewItemSettings(UltraListView listView)
		{
			this.listView = listView;
		}

		public DefaultableBoolean AllowEdit
		{
			get => allowEdit;
			set
			{
				allowEdit = value;
				listView.LabelEdit = value == DefaultableBoolean.True;
			}
		}

		public bool HideSelection
		{
			get => listView.HideSelection;
			set => listView.HideSelection = value;
		}

		public SelectionType SelectionType
		{
			get => selectionType;
			set
			{
				selectionType = value;
				listView.MultiSelect = value == SelectionType.Default;
			}
		}

		/// <summary>How every item looks (its Image shows beside each item).</summary>
		public AppearanceBase Appearance
		{
			get => appearance ?? (appearance = new Appearance());
			set => appearance = value;
		}

		internal bool HasAppearance => appearance != null && appearance.Image != null;

		internal int ImageIndexOf(object image)
		{
			switch (image)
			{
				case int index:
					return index;
				case Image picture:
					if (listView.SmallImageList == null)
						listView.SmallImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
					string key = "image:" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(picture);
					if (!listView.SmallImageList.Images.ContainsKey(key))
						listView.SmallImageList.Images.Add(key, picture);
					return listView.SmallImageList.Images.IndexOfKey(key);
				default:
					return -1;
			}
		}
	}

	/// <summary>Stands in for UltraListViewDetailsSettings: the settings of the Details view.</summary>
	public partial class UltraListViewDetailsSettings
	{
		readonly UltraListView listView;

		internal UltraListViewDetailsSettings(UltraListView listView)
		{
			this.listView = listView;
		}

		public bool FullRowSelect
		{
			get => listView.FullRowSelect;
			set => listView.FullRowSelect = value;
		}
	}
}
