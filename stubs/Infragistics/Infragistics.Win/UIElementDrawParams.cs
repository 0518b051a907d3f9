// Stands in for Infragistics.Win.UIElementDrawParams: what a draw filter gets to draw an element:
// the element, where to draw, the Graphics and the colours the element is drawn with.
using System.Drawing;

namespace Infragistics.Win
{
	public partial struct UIElementDrawParams
	{
		internal UIElementDrawParams(UIElement element, Graphics graphics, AppearanceData appearanceData)
		{
			Element = element;
			Graphics = graphics;
			AppearanceData = appearanceData;
		}

		public UIElement Element { get; }

		internal Graphics Graphics { get; }

		public AppearanceData AppearanceData { get; }

		/// <summary>The rectangle the element is drawn in.</summary>
		internal Rectangle ElementDrawingRect => Element == null ? Rectangle.Empty : Element.Rect;
	}
}
