// Stands in for Infragistics.Win.UltraWinGrid.LoadStyle: when the grid creates its rows.
namespace Infragistics.Win.UltraWinGrid
{
	public enum LoadStyle
	{
		PreloadRows,
		LoadOnDemand
	}
}
