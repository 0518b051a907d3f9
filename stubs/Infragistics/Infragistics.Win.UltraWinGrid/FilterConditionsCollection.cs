// Stands in for Infragistics.Win.UltraWinGrid.FilterConditionsCollection: the conditions of one
// column filter; changing them filters the band's rows again.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
	public class FilterConditionsCollection : IEnumerable
	{
		readonly ColumnFilter filter;
		readonly List<FilterCondition> conditions = new List<FilterCondition>();

		internal FilterConditionsCollection(ColumnFilter filter)
		{
			this.filter = filter;
		}

		public int Count => conditions.Count;

		public FilterCondition this[int index] => conditions[index];

		public FilterCondition Add(FilterComparisionOperator comparisionOperator, object compareValue)
		{
			FilterCondition condition = new FilterCondition(comparisionOperator, compareValue);
			conditions.Add(condition);
			filter.OnChanged();
			return condition;
		}

		public void Clear()
		{
			if (conditions.Count != 0)
			{
				conditions.Clear();
				filter.OnChanged();
			}
		}

		internal void CopyFrom(FilterConditionsCollection source)
		{
			conditions.Clear();
			conditions.AddRange(source.conditions);
		}

		public IEnumerator GetEnumerator()
		{
			return conditions.GetEnumerator();
		}
	}
}
