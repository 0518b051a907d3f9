// Stands in for ActiproSoftware.SyntaxEditor.ISyntaxEditorRenderer: the colours the views draw
// their marks with (line modification marks in the margin, the current line).
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;

	public interface ISyntaxEditorRenderer
	{
		Color LineModificationMarkingUnsavedColor { get; set; }

		Color CurrentLineHighlightBackColor { get; set; }

		Color CurrentLineHighlightBorderColor { get; set; }
	}
}
