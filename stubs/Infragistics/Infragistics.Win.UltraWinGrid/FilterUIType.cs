// Stands in for Infragistics.Win.UltraWinGrid.FilterUIType: where the user sets row filters: icons in the column headers or a filter row.
namespace Infragistics.Win.UltraWinGrid
{
	public enum FilterUIType
	{
		Default,
		HeaderIcons,
		FilterRow,
		LabelIcons
	}
}
