// Part of the ActiproSoftware.SyntaxEditor stand-in: the margin left of a view's text, drawing the
// indicator glyphs (bookmarks, span indicators with a glyph), the line numbers and the line
// modification marks of the visible lines.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class MarginPanel : Panel
	{
		private const int IndicatorWidth = 16;
		private const int MarkWidth = 3;
		private readonly EditorView view;

		internal MarginPanel(EditorView view)
		{
			this.view = view;
			this.DoubleBuffered = true;
			this.BackColor = SystemColors.Control;
		}

		/// <summary>Sets the width the editor's settings need and repaints.</summary>
		internal void UpdateWidth()
		{
			SyntaxEditor editor = view.Editor;
			int width = 0;
			if (editor.IndicatorMarginVisible)
				width += IndicatorWidth;
			if (editor.LineNumberMarginVisible)
			{
				int digits = Math.Max(2, view.Document.Lines.Count.ToString().Length);
				width += TextRenderer.MeasureText(new string('9', digits), editor.Font).Width + 4;
			}
			if (view.Document.LineModificationMarkingEnabled)
				width += MarkWidth + 1;
			Visible = width > 0;
			if (Width != width)
				Width = width;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			SyntaxEditor editor = view.Editor;
			Document document = view.Document;
			ViewTextBox box = view.TextBox;
			if ((box == null) || !box.IsHandleCreated)
				return;

			int firstOffset = view.ToDocument(box.GetCharIndexFromPosition(new Point(1, 1)));
			int line = document.LineIndexOf(firstOffset);
			int lineHeight = Math.Max(1, editor.Font.Height);
			int numberLeft = editor.IndicatorMarginVisible ? IndicatorWidth : 0;
			int numberWidth = Width - numberLeft - (document.LineModificationMarkingEnabled ? MarkWidth + 1 : 0);
			SpanIndicator[] glyphIndicators = document.SpanIndicatorLayers.GetIndicatorsForTextRange(new TextRange(0, document.Length), true);

			int lastY = int.MinValue;
			for (; line < document.Lines.Count; line++)
			{
				int start = view.ToBox(document.LineStartOffset(line));
				int y = box.GetPositionFromCharIndex(Math.Min(start, Math.Max(0, box.TextLength))).Y + box.Top;
				if ((start >= box.TextLength) && (line > 0))
					y = box.GetPositionFromCharIndex(Math.Max(0, box.TextLength - 1)).Y + box.Top + ((start > 0) ? lineHeight : 0);
				if (y > Height)
					break;
				// The lines of a collapsed outlining node are not shown
				if (y <= lastY)
					continue;
				lastY = y;
				if (editor.IndicatorMarginVisible)
				{
					Rectangle glyph = new Rectangle(0, y, IndicatorWidth, lineHeight);
					foreach (LineIndicator indicator in document.LineIndicators)
					{
						if (document.LineIndicators.LineOf(indicator) == line)
							indicator.DrawGlyph(e, glyph);
					}
					foreach (SpanIndicator indicator in glyphIndicators)
					{
						if (indicator.HasGlyph && (document.LineIndexOf(indicator.TextRange.FirstOffset) == line))
							indicator.DrawGlyph(e, glyph);
					}
				}
				if (editor.LineNumberMarginVisible)
				{
					Rectangle number = new Rectangle(numberLeft, y, numberWidth, lineHeight);
					TextRenderer.DrawText(e.Graphics, (line + 1).ToString(), editor.Font, number, Color.Teal, TextFormatFlags.Right | TextFormatFlags.NoPadding);
				}
				if (document.LineModificationMarkingEnabled && document.IsLineModified(line))
				{
					using (Brush brush = new SolidBrush(editor.RendererResolved.LineModificationMarkingUnsavedColor))
						e.Graphics.FillRectangle(brush, Width - MarkWidth, y, MarkWidth, lineHeight);
				}
			}
		}
	}
}
