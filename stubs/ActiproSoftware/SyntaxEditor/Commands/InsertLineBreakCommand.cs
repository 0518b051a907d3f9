// Stands in for ActiproSoftware.SyntaxEditor.Commands.InsertLineBreakCommand: puts a line break in
// place of the selection, the new line indented as the editor's IndentType says.
namespace ActiproSoftware.SyntaxEditor.Commands
{
	public class InsertLineBreakCommand : EditCommand
	{
		internal override void Execute(EditorView view)
		{
			view.InsertLineBreak();
		}
	}
}
