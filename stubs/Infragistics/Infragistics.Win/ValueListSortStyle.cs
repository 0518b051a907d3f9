// Stands in for Infragistics.Win.ValueListSortStyle: the order a ValueList keeps its items in.
namespace Infragistics.Win
{
	public enum ValueListSortStyle
	{
		None,
		Ascending
	}
}
