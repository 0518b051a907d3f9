// Stands in for Infragistics.Win.ValueList: a list of value/text items (ValueListItems) behind a
// combo, with the item picked in it. Controls that show a ValueList listen to ItemsChanged and
// SelectionChanged.
using System;

namespace Infragistics.Win
{
	public partial class ValueList : Infragistics.Shared.KeyedSubObjectBase
	{
		ValueListSortStyle sortStyle;
		ValueListItem selectedItem;

		public ValueList()
		{
			ValueListItems = new ValueListItemsCollection(this);
		}

		/// <summary>The designer's form, with the id it saved the list under.</summary>
		public ValueList(int id)
			: this()
		{
		}

		public ValueListItemsCollection ValueListItems { get; }

		/// <summary>Raised after items were added, removed, changed or reordered.</summary>
		public event EventHandler ItemsChanged;

		/// <summary>Raised after SelectedItem changed.</summary>
		public event EventHandler SelectionChanged;

		internal void OnItemsChanged()
		{
			ItemsChanged?.Invoke(this, EventArgs.Empty);
		}

		public ValueListSortStyle SortStyle
		{
			get => sortStyle;
			set
			{
				sortStyle = value;
				ValueListItems.Sort();
			}
		}

		/// <summary>The picked item, null for none; setting an item of another list picks none.</summary>
		public ValueListItem SelectedItem
		{
			get => selectedItem;
			set
			{
				if (value != null && value.ValueList != this)
					value = null;
				if (selectedItem != value)
				{
					selectedItem = value;
					SelectionChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>The picked item's index, -1 for none.</summary>
		public int SelectedIndex
		{
			get => selectedItem == null ? -1 : ValueListItems.IndexOf(selectedItem);
			set => SelectedItem = value >= 0 && value < ValueListItems.Count ? ValueListItems[value] : null;
		}

		/// <summary>Removes all items.</summary>
		public void ResetValueListItems()
		{
			ValueListItems.Clear();
		}

		/// <summary>The first item whose DataValue equals <paramref name="dataValue"/>, null for none.</summary>
		public ValueListItem FindByDataValue(object dataValue)
		{
			foreach (ValueListItem item in ValueListItems)
				if (Equals(item.DataValue, dataValue))
					return item;
			return null;
		}
	}
}
