// Stands in for ActiproSoftware.SyntaxEditor.Selection: the selection of a view, from its start
// (anchor) offset to its end (caret) offset.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public class Selection
	{
		private readonly EditorView view;

		internal Selection(EditorView view)
		{
			this.view = view;
		}

		/// <summary>The anchor of the selection; setting it moves the caret there with nothing selected.</summary>
		public int StartOffset
		{
			get { return view.AnchorOffset; }
			set { view.SetSelection(value, value); }
		}

		/// <summary>The caret end of the selection; setting it selects from the anchor to it.</summary>
		public int EndOffset
		{
			get { return view.CaretOffset; }
			set { view.SetSelection(view.AnchorOffset, value); }
		}

		public int FirstOffset
		{
			get { return Math.Min(StartOffset, EndOffset); }
		}

		public int LastOffset
		{
			get { return Math.Max(StartOffset, EndOffset); }
		}

		public int Length
		{
			get { return LastOffset - FirstOffset; }
		}

		public TextRange TextRange
		{
			get { return new TextRange(StartOffset, EndOffset); }
		}

		public DocumentPosition StartDocumentPosition
		{
			get { return view.Document.OffsetToPosition(StartOffset); }
		}

		public DocumentPosition EndDocumentPosition
		{
			get { return view.Document.OffsetToPosition(EndOffset); }
		}

		public DocumentPosition FirstDocumentPosition
		{
			get { return view.Document.OffsetToPosition(FirstOffset); }
		}

		public DocumentPosition LastDocumentPosition
		{
			get { return view.Document.OffsetToPosition(LastOffset); }
		}

		/// <summary>Selects <paramref name="length"/> characters from <paramref name="offset"/> (backwards when negative).</summary>
		public void SelectRange(int offset, int length)
		{
			view.SetSelection(offset, offset + length);
		}

		/// <summary>Moves the caret end to the start of its line, keeping the anchor.</summary>
		public void SelectToLineStart()
		{
			int line = view.Document.LineIndexOf(EndOffset);
			view.SetSelection(StartOffset, view.Document.LineStartOffset(line));
		}

		public void SelectAll()
		{
			view.SetSelection(0, view.Document.Length);
		}
	}
}
