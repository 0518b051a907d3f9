// Part of the ActiproSoftware.SyntaxEditor stand-in: the renderer an editor resolves to, holding
// the colours its views draw marks with; a change repaints the editor.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;

	internal class SyntaxEditorRenderer : ISyntaxEditorRenderer
	{
		private readonly SyntaxEditor editor;
		private Color unsavedColor = Color.Yellow;
		private Color currentLineBackColor = Color.FromArgb(232, 242, 254);
		private Color currentLineBorderColor = Color.FromArgb(192, 212, 236);

		internal SyntaxEditorRenderer(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		public Color LineModificationMarkingUnsavedColor
		{
			get { return unsavedColor; }
			set
			{
				unsavedColor = value;
				editor.RefreshMargins();
			}
		}

		public Color CurrentLineHighlightBackColor
		{
			get { return currentLineBackColor; }
			set
			{
				currentLineBackColor = value;
				editor.RefreshMargins();
			}
		}

		public Color CurrentLineHighlightBorderColor
		{
			get { return currentLineBorderColor; }
			set
			{
				currentLineBorderColor = value;
				editor.RefreshMargins();
			}
		}
	}
}
