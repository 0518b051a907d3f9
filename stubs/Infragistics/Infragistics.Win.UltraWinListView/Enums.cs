// Stands in for the enums of Infragistics.Win.UltraWinListView: UltraListViewStyle (how items are
// laid out), Sorting (a column's sort order) and SelectionType (how many items may be selected:
// Single one, or by Default several).
namespace Infragistics.Win.UltraWinListView
{
	public enum UltraListViewStyle
	{
		Details,
		List
	}

	public enum Sorting
	{
		None,
		Ascending
	}

	public enum SelectionType
	{
		Default,
		Single
	}
}
