// Stands in for Infragistics.Win.UltraWinGrid.GroupByBoxStyle: how the group-by box above the grid is drawn.
namespace Infragistics.Win.UltraWinGrid
{
	public enum GroupByBoxStyle
	{
		Default,
		Full,
		Compact
	}
}
