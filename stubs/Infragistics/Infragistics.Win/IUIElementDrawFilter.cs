// Stands in for Infragistics.Win.IUIElementDrawFilter: code a control asks, at the drawing phases it
// names, whether it draws an element itself (true) or lets the control go on.
namespace Infragistics.Win
{
	public partial interface IUIElementDrawFilter
	{
		/// <summary>The phases at which DrawElement is to be called for this element.</summary>
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);

		/// <summary>Draws or alters the element at <paramref name="drawPhase"/>; true when the control must not draw it.</summary>
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}
}
