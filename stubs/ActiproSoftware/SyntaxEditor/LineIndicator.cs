// Stands in for ActiproSoftware.SyntaxEditor.LineIndicator: a mark on a line of a document, drawn
// in the indicator margin of the views.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;
	using System.Windows.Forms;

	public abstract class LineIndicator
	{
		protected LineIndicator(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }

		/// <summary>Draws the indicator's glyph in the margin.</summary>
		public abstract void DrawGlyph(PaintEventArgs e, Rectangle bounds);

		/// <summary>The offset of the start of the line the indicator is on.</summary>
		internal int LineStartOffset { get; set; }
	}
}
