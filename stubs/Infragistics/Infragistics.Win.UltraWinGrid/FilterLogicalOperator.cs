// Stands in for Infragistics.Win.UltraWinGrid.FilterLogicalOperator: how several filter conditions combine.
namespace Infragistics.Win.UltraWinGrid
{
	public enum FilterLogicalOperator
	{
		And,
		Or
	}
}
