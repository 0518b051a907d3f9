// Stands in for ActiproSoftware.SyntaxEditor.BookmarkLineIndicator: a bookmark on a line, drawn as
// a rounded cyan box in the indicator margin.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class BookmarkLineIndicator : LineIndicator
	{
		/// <summary>The name every bookmark is given.</summary>
		public const string DefaultName = "Bookmark";

		public BookmarkLineIndicator() : base(DefaultName)
		{
		}

		public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
		{
			int size = Math.Min(bounds.Width, bounds.Height) - 2;
			Rectangle box = new Rectangle(bounds.Left + (bounds.Width - size) / 2, bounds.Top + (bounds.Height - size) / 2, size, size);
			using (Brush brush = new SolidBrush(Color.FromArgb(0, 192, 192)))
				e.Graphics.FillRectangle(brush, box);
			e.Graphics.DrawRectangle(Pens.DarkCyan, box);
		}
	}
}
