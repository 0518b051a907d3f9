// Stands in for Infragistics.Win.UltraWinGrid.SelectType: how many items of a kind the user may select.
namespace Infragistics.Win.UltraWinGrid
{
	public enum SelectType
	{
		Default,
		None,
		Single,
		Extended,
		SingleAutoDrag,
		ExtendedAutoDrag
	}
}
