// Stands in for ActiproSoftware.SyntaxEditor.Caret: the caret of the editor's selected view.
namespace ActiproSoftware.SyntaxEditor
{
	public class Caret
	{
		private readonly SyntaxEditor editor;

		internal Caret(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>The offset of the caret; setting it moves the caret there with nothing selected and scrolls to it.</summary>
		public int Offset
		{
			get { return editor.SelectedView.CaretOffset; }
			set
			{
				editor.SelectedView.SetSelection(value, value);
				editor.SelectedView.ScrollToCaret();
			}
		}

		public DocumentPosition DocumentPosition
		{
			get { return editor.Document.OffsetToPosition(Offset); }
		}

		/// <summary>The position as displayed to the user: the document position counted from one (the views show every line as it is).</summary>
		public DocumentPosition DisplayDocumentPosition
		{
			get
			{
				DocumentPosition position = DocumentPosition;
				return new DocumentPosition(position.Line + 1, position.Character + 1);
			}
		}

		/// <summary>The column of the caret as displayed, counted from one, with tabs counted up to the next tab stop.</summary>
		public int DisplayCharacterColumn
		{
			get
			{
				Document document = editor.Document;
				int offset = Offset;
				int start = document.LineStartOffset(document.LineIndexOf(offset));
				int tabSize = (document.TabSize > 0) ? document.TabSize : 4;
				int column = 0;
				for (int i = start; i < offset; i++)
				{
					if (document.Text[i] == '\t')
						column += tabSize - (column % tabSize);
					else
						column++;
				}
				return column + 1;
			}
		}
	}
}
