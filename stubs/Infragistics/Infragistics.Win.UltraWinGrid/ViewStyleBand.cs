// Stands in for Infragistics.Win.UltraWinGrid.ViewStyleBand: how bands are laid out: plainly or grouped by columns (Outlook group-by).
namespace Infragistics.Win.UltraWinGrid
{
	public enum ViewStyleBand
	{
		Vertical,
		Horizontal,
		OutlookGroupBy
	}
}
