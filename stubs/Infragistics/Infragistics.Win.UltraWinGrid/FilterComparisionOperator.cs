// Stands in for Infragistics.Win.UltraWinGrid.FilterComparisionOperator: how a filter condition compares a cell with its value.
namespace Infragistics.Win.UltraWinGrid
{
	public enum FilterComparisionOperator
	{
		Equals,
		NotEquals,
		LessThan,
		LessThanOrEqualTo,
		GreaterThan,
		GreaterThanOrEqualTo,
		Like,
		StartsWith,
		Contains
	}
}
