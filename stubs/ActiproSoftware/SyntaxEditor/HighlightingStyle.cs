// Stands in for ActiproSoftware.SyntaxEditor.HighlightingStyle: the colours and font style that a
// view gives the tokens of a pattern group or lexical state.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;

	public class HighlightingStyle
	{
		public HighlightingStyle(string key, Color foreColor, Color backColor)
		{
			this.Key = key;
			this.ForeColor = foreColor;
			this.BackColor = backColor;
		}

		public string Key { get; private set; }

		/// <summary>The text colour; Color.Empty keeps the view's colour.</summary>
		public Color ForeColor { get; set; }

		/// <summary>The background colour; Color.Empty keeps the view's colour.</summary>
		public Color BackColor { get; set; }

		public bool Bold { get; set; }

		public bool Italic { get; set; }

		public bool Underline { get; set; }
	}
}
