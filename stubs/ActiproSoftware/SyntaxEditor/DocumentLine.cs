// Stands in for ActiproSoftware.SyntaxEditor.DocumentLine: one line of a document (its offsets,
// text and line indicators), read from the document when asked for.
namespace ActiproSoftware.SyntaxEditor
{
	public class DocumentLine
	{
		private readonly Document document;
		private readonly int index;

		internal DocumentLine(Document document, int index)
		{
			this.document = document;
			this.index = index;
		}

		public Document Document
		{
			get { return document; }
		}

		public int Index
		{
			get { return index; }
		}

		public int StartOffset
		{
			get { return document.LineStartOffset(index); }
		}

		/// <summary>The offset of the end of the line, before its line terminator.</summary>
		public int EndOffset
		{
			get { return document.LineEndOffset(index); }
		}

		public int Length
		{
			get { return EndOffset - StartOffset; }
		}

		public string Text
		{
			get { return document.GetSubstring(StartOffset, Length); }
		}

		public TextRange TextRange
		{
			get { return new TextRange(StartOffset, EndOffset); }
		}

		/// <summary>The line indicators on this line.</summary>
		public LineIndicatorCollection LineIndicators
		{
			get { return new LineIndicatorCollection(document, index); }
		}
	}
}
