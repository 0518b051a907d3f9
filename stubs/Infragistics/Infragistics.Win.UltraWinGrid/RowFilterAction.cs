// Stands in for Infragistics.Win.UltraWinGrid.RowFilterAction: what happens to rows that a filter leaves out.
namespace Infragistics.Win.UltraWinGrid
{
	public enum RowFilterAction
	{
		Default,
		HideFilteredOutRows,
		DisableFilteredOutRows,
		AppearancesOnly
	}
}
