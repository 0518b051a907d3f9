// Stands in for ActiproSoftware.SyntaxEditor.LineTerminator: the line ending written when a
// document's text is read out.
namespace ActiproSoftware.SyntaxEditor
{
	public enum LineTerminator
	{
		Newline,
		CarriageReturnNewline,
	}
}
