// Stands in for Infragistics.Win.UltraWinGrid.HeaderClickAction: what a click on a column header does: select the column or sort by it.
namespace Infragistics.Win.UltraWinGrid
{
	public enum HeaderClickAction
	{
		Default,
		Select,
		SortSingle,
		SortMulti
	}
}
