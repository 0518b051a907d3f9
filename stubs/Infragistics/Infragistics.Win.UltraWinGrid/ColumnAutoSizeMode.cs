// Stands in for Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode: which rows a column's automatic width is measured on.
namespace Infragistics.Win.UltraWinGrid
{
	public enum ColumnAutoSizeMode
	{
		Default,
		None,
		VisibleRows,
		AllRowsInBand,
		SiblingRowsOnly
	}
}
