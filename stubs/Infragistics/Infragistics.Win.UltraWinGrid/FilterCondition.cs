// Stands in for Infragistics.Win.UltraWinGrid.FilterCondition: one test of a column filter, a
// comparison of the cell's value (or text) with a value.
using System;
using System.Text.RegularExpressions;

namespace Infragistics.Win.UltraWinGrid
{
	public class FilterCondition
	{
		public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue)
		{
			ComparisionOperator = comparisionOperator;
			CompareValue = compareValue;
		}

		public FilterComparisionOperator ComparisionOperator { get; }

		public object CompareValue { get; }

		/// <summary>True when the cell of <paramref name="column"/> in <paramref name="row"/> passes the test.</summary>
		public bool MeetsCriteria(UltraGridColumn column, UltraGridRow row)
		{
			object value = column.GetValue(row.ListObject);
			string text = column.GetText(value);
			bool blank = value == null || value is DBNull;
			bool blankCompare = CompareValue == null || CompareValue is DBNull;
			string compareText = blankCompare ? string.Empty : CompareValue as string ?? column.GetText(CompareValue);

			switch (ComparisionOperator)
			{
				case FilterComparisionOperator.Equals:
					return blankCompare ? blank : Compare(value, text, compareText) == 0;
				case FilterComparisionOperator.NotEquals:
					return blankCompare ? !blank : Compare(value, text, compareText) != 0;
				case FilterComparisionOperator.LessThan:
					return !blank && Compare(value, text, compareText) < 0;
				case FilterComparisionOperator.LessThanOrEqualTo:
					return !blank && Compare(value, text, compareText) <= 0;
				case FilterComparisionOperator.GreaterThan:
					return !blank && Compare(value, text, compareText) > 0;
				case FilterComparisionOperator.GreaterThanOrEqualTo:
					return !blank && Compare(value, text, compareText) >= 0;
				case FilterComparisionOperator.StartsWith:
					return text.StartsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case FilterComparisionOperator.Contains:
					return text.IndexOf(compareText, StringComparison.CurrentCultureIgnoreCase) >= 0;
				case FilterComparisionOperator.Like:
					string pattern = "^" + Regex.Escape(compareText).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
					return Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
				default:
					return true;
			}
		}

		/// <summary>Compares as numbers or dates where both sides read as such, else as text.</summary>
		static int Compare(object value, string text, string compareText)
		{
			if (value is IConvertible && !(value is string) && !(value is bool))
			{
				if (value is DateTime date && DateTime.TryParse(compareText, out DateTime compareDate))
					return date.CompareTo(compareDate);
				if (double.TryParse(text, out double number) && double.TryParse(compareText, out double compareNumber))
					return number.CompareTo(compareNumber);
			}
			return string.Compare(text, compareText, StringComparison.CurrentCultureIgnoreCase);
		}
	}
}
