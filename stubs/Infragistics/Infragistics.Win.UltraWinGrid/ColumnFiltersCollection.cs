// Stands in for Infragistics.Win.UltraWinGrid.ColumnFiltersCollection: the column filters of a band
// and the operator that combines the filtered columns; a change filters the band's rows again.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class ColumnFiltersCollection : IEnumerable
	{
		readonly UltraGridBand band;
		readonly Dictionary<UltraGridColumn, ColumnFilter> filters = new Dictionary<UltraGridColumn, ColumnFilter>();
		FilterLogicalOperator logicalOperator = FilterLogicalOperator.And;
		int suspend;

		internal ColumnFiltersCollection(UltraGridBand band)
		{
			this.band = band;
		}

		/// <summary>How the filters of different columns combine.</summary>
		public FilterLogicalOperator LogicalOperator
		{
			get => logicalOperator;
			set
			{
				if (logicalOperator != value)
				{
					logicalOperator = value;
					OnChanged();
				}
			}
		}

		public int Count => filters.Count;

		public ColumnFilter this[UltraGridColumn column]
		{
			get
			{
				if (!filters.TryGetValue(column, out ColumnFilter filter))
				{
					filter = new ColumnFilter(this, column);
					filters.Add(column, filter);
				}
				return filter;
			}
		}

		/// <summary>The filter of <paramref name="column"/>, null while none was made for it.</summary>
		internal ColumnFilter Find(UltraGridColumn column)
		{
			filters.TryGetValue(column, out ColumnFilter filter);
			return filter;
		}

		public ColumnFilter this[string key] => this[band.Columns[key]];

		/// <summary>Removes the conditions of every column, so that all rows show again.</summary>
		public void ClearAllFilters()
		{
			suspend++;
			try
			{
				foreach (ColumnFilter filter in filters.Values)
					filter.FilterConditions.Clear();
			}
			finally
			{
				suspend--;
			}
			OnChanged();
		}

		internal void OnChanged()
		{
			if (suspend == 0)
				band.OnFiltersChanged();
		}

		/// <summary>True when the band filters by at least one column.</summary>
		internal bool IsActive
		{
			get
			{
				foreach (ColumnFilter filter in filters.Values)
					if (filter.FilterConditions.Count != 0)
						return true;
				return false;
			}
		}

		internal bool Matches(UltraGridRow row)
		{
			bool any = false;
			foreach (ColumnFilter filter in filters.Values)
			{
				if (filter.FilterConditions.Count == 0)
					continue;
				any = true;
				bool matches = filter.Matches(row);
				if (matches && logicalOperator == FilterLogicalOperator.Or)
					return true;
				if (!matches && logicalOperator == FilterLogicalOperator.And)
					return false;
			}
			return !any || logicalOperator == FilterLogicalOperator.And;
		}

		/// <summary>Takes over the conditions of <paramref name="filter"/> for its column (without filtering).</summary>
		internal void Replace(ColumnFilter filter)
		{
			ColumnFilter own = this[filter.Column];
			own.FilterConditions.CopyFrom(filter.FilterConditions);
			suspend++;
			own.LogicalOperator = filter.LogicalOperator;
			suspend--;
		}

		public IEnumerator GetEnumerator()
		{
			return filters.Values.GetEnumerator();
		}
	}
}
