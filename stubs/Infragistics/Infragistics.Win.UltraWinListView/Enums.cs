// Stands in for the enums of Infragistics.Win.UltraWinListView: UltraListViewStyle (how items are
// laid out), Sorting (a column's sort order) and SelectionType (how many items may be selected).
namespace Infragistics.Win.UltraWinListView
{
	public enum UltraListViewStyle
	{
		Details,
		List,
		Icons,
		SmallIcons,
		Tiles
	}

	public enum Sorting
	{
		None,
		Ascending,
		Descending
	}

	public enum SelectionType
	{
		Default,
		None,
		Single,
		Extended
	}
}
