// Stands in for Infragistics.Win.UltraWinGrid.FixedRowIndicator: whether the row selectors offer a button that fixes a row at the top.
namespace Infragistics.Win.UltraWinGrid
{
	public enum FixedRowIndicator
	{
		Default,
		None,
		Button
	}
}
