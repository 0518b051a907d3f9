// Stands in for Infragistics.Win.UltraWinGrid.ColumnFilter: the filter conditions set on one column
// and how they combine; a row passes when its cell meets them.
namespace Infragistics.Win.UltraWinGrid
{
	public class ColumnFilter
	{
		readonly ColumnFiltersCollection owner;
		FilterLogicalOperator logicalOperator = FilterLogicalOperator.Or;

		internal ColumnFilter(ColumnFiltersCollection owner, UltraGridColumn column)
		{
			this.owner = owner;
			Column = column;
			FilterConditions = new FilterConditionsCollection(this);
		}

		public UltraGridColumn Column { get; }

		public FilterConditionsCollection FilterConditions { get; }

		/// <summary>How the conditions of this column combine.</summary>
		public FilterLogicalOperator LogicalOperator
		{
			get => logicalOperator;
			set
			{
				logicalOperator = value;
				OnChanged();
			}
		}

		public void ClearFilterConditions()
		{
			FilterConditions.Clear();
		}

		internal void OnChanged()
		{
			owner?.OnChanged();
		}

		/// <summary>A detached copy, as the filter would be after a change.</summary>
		internal ColumnFilter Clone()
		{
			ColumnFilter copy = new ColumnFilter(null, Column);
			copy.logicalOperator = logicalOperator;
			copy.FilterConditions.CopyFrom(FilterConditions);
			return copy;
		}

		internal bool Matches(UltraGridRow row)
		{
			if (FilterConditions.Count == 0)
				return true;
			foreach (FilterCondition condition in FilterConditions)
			{
				bool meets = condition.MeetsCriteria(Column, row);
				if (meets && logicalOperator == FilterLogicalOperator.Or)
					return true;
				if (!meets && logicalOperator == FilterLogicalOperator.And)
					return false;
			}
			return logicalOperator == FilterLogicalOperator.And;
		}
	}
}
