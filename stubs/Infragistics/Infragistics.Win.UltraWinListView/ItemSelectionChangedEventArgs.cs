// Stands in for Infragistics.Win.UltraWinListView.ItemSelectionChangedEventArgs: what an UltraListView
// hands to ItemSelectionChanged after its selection changed (SelectedItems holds the items).
using System;

namespace Infragistics.Win.UltraWinListView
{
	public partial class ItemSelectionChangedEventArgs : EventArgs
	{
		internal ItemSelectionChangedEventArgs()
		{
		}
	}

	public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);
}
