#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
#endregion

namespace PeltaVik.UI
{
	/// <summary>
	/// This class is an implementation of the 'IComparer' interface.
	/// </summary>
	public class ListViewColumnSorterEx : IComparer<ListViewItem>, IComparer
	{
        #region Properties

        /// <summary>
		/// Specifies the column to be sorted
		/// </summary>
		public int Column { get; set; }

		/// <summary>
		/// Specifies the order in which to sort (i.e. 'Ascending').
		/// </summary>
		public SortOrder SortOrder { get; set; }

		/// <summary>
		/// Case insensitive comparer object
		/// </summary>
		private readonly CaseInsensitiveComparer objectCompare;
        #endregion

        #region Constructor

        public ListViewColumnSorterEx()
		{
			// Class is cool for a ListView or a grouped ListView
			objectCompare = new CaseInsensitiveComparer();
		}

        #endregion

        #region Interface Methods

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive Coparer Object.
        /// </summary>
        int IComparer.Compare(Object x, Object y) => Compare(x as ListViewItem, y as ListViewItem);

        #endregion

        #region Method

        /// <summary>
        /// Both items must have a subitem at Column; a shorter row throws when indexed.
        /// </summary>
        public int Compare(ListViewItem x, ListViewItem y)
		{
			// Compare the two items
			string xText = x.SubItems[Column].Text;
			string yText = y.SubItems[Column].Text;
			int compareResult = 0;

			// When both cells are empty, items are ordered by icon index with the higher index
			// first, so rows with no text still get a stable grouping by icon.
			if (string.IsNullOrEmpty(xText) && string.IsNullOrEmpty(yText))
            {
                // HACK: Sort based on Icon Index
                if (x.ImageIndex > y.ImageIndex)
                    compareResult = -1;
                else if (y.ImageIndex > x.ImageIndex)
                    compareResult = 1;
            }
			else
				compareResult = objectCompare.Compare(xText, yText);

            // Calculate correct return value based on object comparison
            if (SortOrder.Ascending == SortOrder)
				return compareResult;

			// Any order other than Ascending or Descending reports every pair as equal, leaving
			// the order unsorted.
			if (SortOrder.Descending == SortOrder)
				return (- compareResult);

			// Return '0' to indicate they are equal
			return 0;

		}

		/// <summary>
		/// Groups are sorted alphabetically if we use Sort method of the ListView. 
		/// The groups should be sorted based on the grouped items.
		/// To put the items in the groups in a correct sort order and to also have an alphabetically sorted grouped list view, 
		/// follow this trick:
		/// Code can be found here: https://stackoverflow.com/questions/14359087/c-sharp-listview-sort-groups-by-subitem-values
		/// </summary>
		public void SortGroupedListView(ListView listView)
		{
			if (listView == null)
				throw new ArgumentNullException("listView");

			// Drawing is suspended for the whole regroup, and the finally block ensures it is
			// resumed even if sorting throws.
			listView.BeginUpdate();
			try
			{
				// save the groups of listview items
				var map = new Dictionary<ListViewItem, ListViewGroup>(listView.Items.Count);

				// Groups are detached before sorting so the list sorts as one flat list rather
				// than group by group; the map restores each item's group afterwards.
				foreach (ListViewItem item in listView.Items)
				{
					map.Add(item, item.Group);
					item.Group = null;
				}

				listView.Sort();

				foreach (ListViewItem item in listView.Items)
				{
					// Items with no saved group receive null and stay ungrouped.
					map.TryGetValue(item, out ListViewGroup group);
					item.Group = group;
				}
			}
			finally
			{
				listView.EndUpdate();
			}
		}

        /// <summary>
        /// Toggles the sort order.
        /// </summary>
        public void ToggleSortOrder()
		{
			// Toggle the current sorting mode
			SortOrder = (SortOrder.Ascending == SortOrder) ? SortOrder.Descending : SortOrder.Ascending;
		}

        #endregion
    }
}
