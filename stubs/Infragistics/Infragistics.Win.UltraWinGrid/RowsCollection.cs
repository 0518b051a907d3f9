// Stands in for Infragistics.Win.UltraWinGrid.RowsCollection: the rows of a band under one parent (the
// grid, a row of the parent band or a group-by row), filtered, sorted and, in Outlook group-by view,
// grouped into group-by rows by the band's group-by columns.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class RowsCollection : IEnumerable
	{
		// Both lists are replaced, never changed, once published: a worker thread may enumerate them.
		List<UltraGridRow> dataRows = new List<UltraGridRow>();
		List<UltraGridRow> items = new List<UltraGridRow>();
		readonly int groupLevel;
		FixedRowsCollection fixedRows;

		internal RowsCollection(UltraGridBand band, UltraGridRow parentRow)
			: this(band, parentRow, 0)
		{
		}

		RowsCollection(UltraGridBand band, UltraGridRow parentRow, int groupLevel)
		{
			Band = band;
			ParentRow = parentRow;
			this.groupLevel = groupLevel;
		}

		public UltraGridBand Band { get; }

		/// <summary>The row these rows belong to (a parent band's row or a group-by row); null at the top.</summary>
		public UltraGridRow ParentRow { get; }

		public int Count => items.Count;

		public UltraGridRow this[int index] => items[index];

		/// <summary>The number of data rows (group-by rows not counted, those of all groups counted) that no filter hides.</summary>
		public int FilteredInNonGroupByRowCount
		{
			get
			{
				int count = 0;
				foreach (UltraGridRow row in dataRows)
					if (!row.IsFilteredOut)
						count++;
				return count;
			}
		}

		/// <summary>The rows fixed at the top of the grid's display.</summary>
		public FixedRowsCollection FixedRows => fixedRows ?? (fixedRows = new FixedRowsCollection(this));

		public int IndexOf(UltraGridRow row)
		{
			return items.IndexOf(row);
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>The data rows in list order, whatever the grouping.</summary>
		internal List<UltraGridRow> DataRows => dataRows;

		/// <summary>Makes a row for each item of <paramref name="list"/>, then filters, sorts and groups them.</summary>
		internal void Load(IList list)
		{
			List<UltraGridRow> rows = new List<UltraGridRow>(list?.Count ?? 0);
			if (list != null)
				for (int index = 0; index < list.Count; index++)
					rows.Add(new UltraGridRow(Band, this, list[index], index));
			dataRows = rows;
			fixedRows?.Clear(false);
			Refresh();
		}

		/// <summary>Adds the row of a list item that was added to the bound list.</summary>
		internal UltraGridRow Append(object listObject, int listIndex)
		{
			UltraGridRow row = new UltraGridRow(Band, this, listObject, listIndex);
			List<UltraGridRow> rows = new List<UltraGridRow>(dataRows);
			rows.Add(row);
			dataRows = rows;
			Refresh();
			return row;
		}

		/// <summary>Filters the rows again, sorts them and builds the group-by rows.</summary>
		internal void Refresh()
		{
			if (Band == null)
				return;
			foreach (UltraGridRow row in dataRows)
				row.SetFilteredOut(!Band.ColumnFilters.Matches(row));

			List<UltraGridRow> sorted = new List<UltraGridRow>(dataRows);
			IList<UltraGridColumn> sortColumns = Band.SortedColumns;
			if (sortColumns.Count != 0)
				sorted.Sort((x, y) => CompareRows(sortColumns, x, y));

			List<UltraGridColumn> groupColumns = Band.GroupByColumns;
			bool grouped = Band.Layout != null && Band.Layout.ViewStyleBand == ViewStyleBand.OutlookGroupBy;
			if (grouped && groupLevel < groupColumns.Count)
				items = Group(sorted, groupColumns[groupLevel]);
			else
			{
				foreach (UltraGridRow row in sorted)
					row.ParentCollection = this;
				items = sorted;
			}
		}

		List<UltraGridRow> Group(List<UltraGridRow> sorted, UltraGridColumn column)
		{
			List<UltraGridRow> groups = new List<UltraGridRow>();
			int start = 0;
			while (start < sorted.Count)
			{
				object value = column.GetValue(sorted[start].ListObject);
				string text = column.GetText(value);
				int end = start + 1;
				while (end < sorted.Count && string.Equals(column.GetText(column.GetValue(sorted[end].ListObject)), text, StringComparison.Ordinal))
					end++;

				UltraGridGroupByRow groupRow = new UltraGridGroupByRow(Band, this, column, value);
				RowsCollection children = new RowsCollection(Band, groupRow, groupLevel + 1);
				children.dataRows = sorted.GetRange(start, end - start);
				List<UltraGridColumn> groupColumns = Band.GroupByColumns;
				if (groupLevel + 1 < groupColumns.Count)
					children.items = children.Group(children.dataRows, groupColumns[groupLevel + 1]);
				else
				{
					foreach (UltraGridRow row in children.dataRows)
						row.ParentCollection = children;
					children.items = children.dataRows;
				}
				groupRow.Rows = children;
				groups.Add(groupRow);
				start = end;
			}
			return groups;
		}

		static int CompareRows(IList<UltraGridColumn> columns, UltraGridRow x, UltraGridRow y)
		{
			foreach (UltraGridColumn column in columns)
			{
				int result = CompareValues(column, column.GetValue(x.ListObject), column.GetValue(y.ListObject));
				if (column.SortIndicator == SortIndicator.Descending)
					result = -result;
				if (result != 0)
					return result;
			}
			return x.ListIndex.CompareTo(y.ListIndex);
		}

		/// <summary>Blanks first, then values by their own order where they have one, else by their text.</summary>
		internal static int CompareValues(UltraGridColumn column, object x, object y)
		{
			bool xBlank = x == null || x is DBNull;
			bool yBlank = y == null || y is DBNull;
			if (xBlank || yBlank)
				return xBlank == yBlank ? 0 : xBlank ? -1 : 1;
			if (x is IComparable comparable && x.GetType() == y.GetType())
			{
				try
				{
					return comparable.CompareTo(y);
				}
				catch (ArgumentException)
				{
				}
			}
			return string.Compare(column.GetText(x), column.GetText(y), StringComparison.CurrentCulture);
		}
	}
}
