// Stands in for Infragistics.Win.UltraWinScrollBar.ScrollBarUIElement: the element of a control's
// scroll bar (the part of the control outside its client area).
namespace Infragistics.Win.UltraWinScrollBar
{
	public partial class ScrollBarUIElement : UIElement
	{
		internal ScrollBarUIElement(UIElement parent)
			: base(parent)
		{
		}
	}
}
