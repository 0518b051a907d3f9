// Stands in for the shared part of Infragistics.Win.UltraWinGrid's selected-items collections
// (SelectedRowsCollection, SelectedCellsCollection, SelectedColsCollection): the selected objects of
// one kind, in the order they were selected; a change shows in the grid and raises AfterSelectChange.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public abstract class SelectedItemsCollection<T> : IEnumerable where T : class
	{
		readonly UltraGrid grid;
		List<T> items = new List<T>();
		HashSet<T> lookup = new HashSet<T>();

		internal SelectedItemsCollection(UltraGrid grid)
		{
			this.grid = grid;
		}

		public int Count => items.Count;

		public T this[int index] => items[index];

		public bool Contains(T item)
		{
			return item != null && lookup.Contains(item);
		}

		/// <summary>Deselects all items of this kind.</summary>
		public void Clear()
		{
			if (items.Count != 0)
			{
				Set(new List<T>(), true);
			}
		}

		internal void SetSelected(T item, bool selected)
		{
			if (item == null || selected == Contains(item))
				return;
			List<T> list = new List<T>(items);
			if (selected)
				list.Add(item);
			else
				list.Remove(item);
			Set(list, true);
		}

		/// <summary>Replaces the selection (from the grid's display, which shows it already).</summary>
		internal bool Replace(List<T> list)
		{
			if (list.Count == items.Count && list.TrueForAll(lookup.Contains))
				return false;
			Set(list, false);
			return true;
		}

		void Set(List<T> list, bool fromCode)
		{
			items = list;
			lookup = new HashSet<T>(list);
			if (fromCode)
				grid.OnSelectionChangedByCode(typeof(T));
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
