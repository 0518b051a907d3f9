// Stands in for Infragistics.Win.UltraWinGrid.UltraGridBand: one level of the bound data (the items of
// a list and, for a DataSet, those of each child relation), with its columns, their order, the sort
// and group-by columns, the column filters and the band's own override settings.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridBand
	{
		readonly List<UltraGridColumn> order = new List<UltraGridColumn>();
		readonly List<UltraGridColumn> sortedColumns = new List<UltraGridColumn>();
		readonly List<RowsCollection> loadedRows = new List<RowsCollection>();

		/// <summary>The designer's form: a band template that the bound band takes its Override from.</summary>
		public UltraGridBand(string key, int parentIndex)
		{
			Key = key;
			Override = new UltraGridOverride();
			Override.Changed += (s, e) => Layout?.Grid?.OnLayoutChanged();
			Columns = new ColumnsCollection();
			ColumnFilters = new ColumnFiltersCollection(this);
			ChildBandDescriptors = new List<PropertyDescriptor>();
			ChildBands = new List<UltraGridBand>();
		}

		public string Key { get; internal set; }

		public int Index { get; internal set; }

		public UltraGridBand ParentBand { get; internal set; }

		public UltraGridLayout Layout { get; internal set; }

		public UltraGridOverride Override { get; }

		public ColumnsCollection Columns { get; }

		public ColumnFiltersCollection ColumnFilters { get; }

		/// <summary>Unfixes the headers of all columns, so that none stays at the left while scrolling.</summary>
		public void UnfixAllHeaders()
		{
			foreach (UltraGridColumn column in order)
				column.Header.Fixed = false;
		}

		/// <summary>The properties of the band's items that hold child lists, one per child band.</summary>
		internal List<PropertyDescriptor> ChildBandDescriptors { get; }

		internal List<UltraGridBand> ChildBands { get; }

		/// <summary>The columns from left to right (hidden ones included).</summary>
		internal IList<UltraGridColumn> OrderedColumns => order;

		/// <summary>The columns the rows are sorted by, group-by columns first.</summary>
		internal IList<UltraGridColumn> SortedColumns => sortedColumns;

		internal List<UltraGridColumn> GroupByColumns => sortedColumns.FindAll(c => c.IsGroupByColumn);

		internal void AddColumn(UltraGridColumn column)
		{
			Columns.Add(column);
			order.Add(column);
		}

		internal int GetVisiblePosition(UltraGridColumn column)
		{
			return order.IndexOf(column);
		}

		internal void SetVisiblePosition(UltraGridColumn column, int position)
		{
			int current = order.IndexOf(column);
			position = Math.Max(0, Math.Min(position, order.Count - 1));
			if (current < 0 || current == position)
				return;
			order.RemoveAt(current);
			order.Insert(position, column);
			OnColumnsChanged(true);
		}

		/// <summary>Puts the columns in this order (those left out keep their places after them).</summary>
		internal void SetOrder(IList<UltraGridColumn> columns)
		{
			List<UltraGridColumn> rest = new List<UltraGridColumn>(order);
			order.Clear();
			foreach (UltraGridColumn column in columns)
				if (rest.Remove(column))
					order.Add(column);
			order.AddRange(rest);
		}

		/// <summary>
		/// Sorts by <paramref name="column"/> in <paramref name="direction"/> (None removes it). Unless
		/// <paramref name="add"/>, the other sort columns (not the group-by ones) are dropped.
		/// </summary>
		internal void SetSort(UltraGridColumn column, SortIndicator direction, bool add, bool groupBy)
		{
			if (!add)
			{
				foreach (UltraGridColumn other in sortedColumns.ToArray())
				{
					if (other != column && !other.IsGroupByColumn)
					{
						other.SortIndicator = SortIndicator.None;
						sortedColumns.Remove(other);
					}
				}
			}
			sortedColumns.Remove(column);
			column.SortIndicator = direction;
			column.IsGroupByColumn = groupBy && direction != SortIndicator.None;
			if (direction != SortIndicator.None)
			{
				if (column.IsGroupByColumn)
					sortedColumns.Insert(GroupByColumns.Count, column);
				else
					sortedColumns.Add(column);
			}
		}

		internal void ClearSort()
		{
			foreach (UltraGridColumn column in sortedColumns)
			{
				column.SortIndicator = SortIndicator.None;
				column.IsGroupByColumn = false;
			}
			sortedColumns.Clear();
		}

		internal void RegisterRows(RowsCollection rows)
		{
			loadedRows.Add(rows);
		}

		/// <summary>Filters, sorts and groups again every row collection of this band that was loaded.</summary>
		internal void RefreshRows()
		{
			foreach (RowsCollection rows in loadedRows)
				rows.Refresh();
		}

		/// <summary>The band's own setting, else the layout's (Default when neither is set).</summary>
		internal T Resolve<T>(Func<UltraGridOverride, T> setting) where T : struct, Enum
		{
			T value = setting(Override);
			if (Convert.ToInt32(value) == 0 && Layout != null)
				value = setting(Layout.Override);
			return value;
		}

		internal Appearance ResolveAppearance(Func<UltraGridOverride, Appearance> setting)
		{
			return setting(Override) ?? (Layout != null ? setting(Layout.Override) : null);
		}

		internal void OnColumnsChanged(bool structure)
		{
			Layout?.Grid?.OnColumnsChanged(this, structure);
		}

		internal void OnFiltersChanged()
		{
			RefreshRows();
			Layout?.Grid?.OnRowsChanged();
		}

		public override string ToString()
		{
			return Key;
		}
	}
}
