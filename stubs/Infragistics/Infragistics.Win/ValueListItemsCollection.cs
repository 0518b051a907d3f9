// Stands in for Infragistics.Win.ValueListItemsCollection: the items of a ValueList, kept in the
// list's SortStyle order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
	public partial class ValueListItemsCollection : IEnumerable
	{
		readonly List<ValueListItem> items = new List<ValueListItem>();

		internal ValueListItemsCollection(ValueList valueList)
		{
			ValueList = valueList;
		}

		public ValueList ValueList { get; }

		public int Count => items.Count;

		public ValueListItem this[int index] => items[index];

		public ValueListItem Add(object dataValue)
		{
			return Add(new ValueListItem(dataValue));
		}

		public ValueListItem Add(object dataValue, string displayText)
		{
			return Add(new ValueListItem(dataValue, displayText));
		}

		public ValueListItem Add(ValueListItem item)
		{
			Insert(SortedIndex(item, items.Count), item);
			return item;
		}

		public void AddRange(ValueListItem[] newItems)
		{
			foreach (ValueListItem item in newItems)
				Insert(SortedIndex(item, items.Count), item);
		}

		void Insert(int index, ValueListItem item)
		{
			if (item.ValueList != null && item.ValueList != ValueList)
				item.ValueList.ValueListItems.Remove(item);
			items.Insert(index, item);
			item.ValueList = ValueList;
			item.Changed += Item_Changed;
			ValueList.OnItemsChanged();
		}

		public ValueListItem Insert(int index, object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			Insert(index, item);
			return item;
		}

		public void Remove(ValueListItem item)
		{
			int index = items.IndexOf(item);
			if (index >= 0)
				RemoveAt(index);
		}

		void RemoveAt(int index)
		{
			ValueListItem item = items[index];
			items.RemoveAt(index);
			item.ValueList = null;
			item.Changed -= Item_Changed;
			if (ValueList.SelectedItem == item)
				ValueList.SelectedItem = null;
			ValueList.OnItemsChanged();
		}

		public void Clear()
		{
			foreach (ValueListItem item in items)
			{
				item.ValueList = null;
				item.Changed -= Item_Changed;
			}
			items.Clear();
			ValueList.SelectedItem = null;
			ValueList.OnItemsChanged();
		}

		internal int IndexOf(ValueListItem item) => items.IndexOf(item);

		/// <summary>Whether an item holds <paramref name="dataValue"/> (or is it).</summary>
		public bool Contains(object dataValue) => Find(dataValue) != null;

		/// <summary>Removes the first item that holds <paramref name="dataValue"/> (or is it).</summary>
		public void Remove(object dataValue)
		{
			ValueListItem item = Find(dataValue);
			if (item != null)
				Remove(item);
		}

		ValueListItem Find(object dataValue)
		{
			if (dataValue is ValueListItem item)
				return items.Contains(item) ? item : null;
			return items.Find(i => Equals(i.DataValue, dataValue));
		}

		public IEnumerator GetEnumerator() => items.ToArray().GetEnumerator();

		internal ValueListItem[] ToArray() => items.ToArray();

		void Item_Changed(object sender, EventArgs e)
		{
			ValueList.OnItemsChanged();
		}

		/// <summary>Where <paramref name="item"/> goes under the list's SortStyle (<paramref name="unsorted"/> when it keeps no order).</summary>
		int SortedIndex(ValueListItem item, int unsorted)
		{
			if (ValueList.SortStyle == ValueListSortStyle.None)
				return unsorted;
			int index = 0;
			while (index < items.Count && string.Compare(items[index].DisplayText, item.DisplayText, StringComparison.CurrentCultureIgnoreCase) <= 0)
				index++;
			return index;
		}

		/// <summary>Puts the items in SortStyle order again (after SortStyle changed).</summary>
		internal void Sort()
		{
			if (ValueList.SortStyle == ValueListSortStyle.None)
				return;
			ValueListItem[] sorted = items.ToArray();
			// A stable sort, so equal texts keep their order.
			int[] order = new int[sorted.Length];
			for (int i = 0; i < order.Length; i++)
				order[i] = i;
			Array.Sort(order, (a, b) =>
			{
				int c = string.Compare(sorted[a].DisplayText, sorted[b].DisplayText, StringComparison.CurrentCultureIgnoreCase);
				return c != 0 ? c : a.CompareTo(b);
			});
			items.Clear();
			foreach (int i in order)
				items.Add(sorted[i]);
			ValueList.OnItemsChanged();
		}
	}
}
