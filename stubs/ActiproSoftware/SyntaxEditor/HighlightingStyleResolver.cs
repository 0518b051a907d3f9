// Stands in for ActiproSoftware.SyntaxEditor.HighlightingStyleResolver: gathers what span
// indicators do to the look of their text. The text box views show a border as a background
// tint of the border colour, and an underline as underlined text.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;

	public class HighlightingStyleResolver
	{
		internal HighlightingStyleResolver()
		{
		}

		internal Color BackColor { get; private set; }

		internal Color ForeColor { get; private set; }

		internal bool Underline { get; private set; }

		public void ApplyBorder(Color color, HighlightingStyleLineStyle lineStyle, HighlightingStyleBorderCornerStyle cornerStyle)
		{
			// A light tint of the border colour marks the range
			BackColor = Color.FromArgb((color.R + 3 * 255) / 4, (color.G + 3 * 255) / 4, (color.B + 3 * 255) / 4);
		}

		public void ApplyUnderline(Color color, HighlightingStyleLineStyle lineStyle)
		{
			Underline = true;
		}

		public void ApplyBackColor(Color color)
		{
			BackColor = color;
		}

		public void ApplyForeColor(Color color)
		{
			ForeColor = color;
		}
	}
}
