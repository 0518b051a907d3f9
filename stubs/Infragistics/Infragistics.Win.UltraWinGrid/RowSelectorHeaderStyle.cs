// Stands in for Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle: how the area above the row selectors is drawn.
namespace Infragistics.Win.UltraWinGrid
{
	public enum RowSelectorHeaderStyle
	{
		Default,
		None,
		ExtendFirstColumn,
		SeparateElement,
		ColumnChooserButton
	}
}
