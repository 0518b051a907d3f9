// Stands in for Infragistics.Win.ButtonDisplayStyle: when an editor shows its buttons.
namespace Infragistics.Win
{
	public enum ButtonDisplayStyle
	{
		Always,
		OnMouseEnter,
		OnRight
	}
}
