// Stands in for Infragistics.Win.UltraWinListView.ItemSelectionChangedEventArgs: the items selected
// after the selection of an UltraListView changed.
using System;

namespace Infragistics.Win.UltraWinListView
{
	public partial class ItemSelectionChangedEventArgs : EventArgs
	{
		public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems)
		{
			SelectedItems = selectedItems;
		}

		public UltraListViewSelectedItemsCollection SelectedItems { get; }
	}

	public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);
}
