// Stands in for ActiproSoftware.SyntaxEditor.SpanIndicator: a mark over a range of a document
// (find results, errors), held by a span indicator layer; it changes the look of its text and may
// draw a glyph in the indicator margin.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;
	using System.Windows.Forms;

	public abstract class SpanIndicator
	{
		protected SpanIndicator(string name)
		{
			this.Name = name ?? string.Empty;
		}

		public string Name { get; private set; }

		/// <summary>Data kept with the indicator (the editor shows it as the indicator's tooltip).</summary>
		public object Tag { get; set; }

		public TextRange TextRange
		{
			get { return new TextRange(StartOffset, EndOffset); }
		}

		public SpanIndicatorLayer Layer { get; internal set; }

		/// <summary>Whether the indicator changes the font of its text.</summary>
		public virtual bool HasFontChange
		{
			get { return false; }
		}

		/// <summary>Whether the indicator draws a glyph in the indicator margin.</summary>
		public virtual bool HasGlyph
		{
			get { return false; }
		}

		/// <summary>Whether the indicator may cover no text.</summary>
		protected virtual bool AllowZeroLength
		{
			get { return false; }
		}

		/// <summary>Draws the glyph in the indicator margin of the indicator's first line.</summary>
		public virtual void DrawGlyph(PaintEventArgs e, Rectangle bounds)
		{
		}

		/// <summary>Tells the resolver how the indicator changes the look of its text.</summary>
		protected abstract void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver);

		internal void ApplyAdornments(HighlightingStyleResolver resolver)
		{
			ApplyHighlightingStyleAdornments(resolver);
		}

		internal bool ZeroLengthAllowed
		{
			get { return AllowZeroLength; }
		}

		internal int StartOffset { get; set; }

		internal int EndOffset { get; set; }
	}
}
