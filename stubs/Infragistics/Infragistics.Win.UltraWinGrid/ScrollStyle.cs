// Stands in for Infragistics.Win.UltraWinGrid.ScrollStyle: whether the rows follow the scroll thumb while it is dragged.
namespace Infragistics.Win.UltraWinGrid
{
	public enum ScrollStyle
	{
		Deferred,
		Immediate
	}
}
