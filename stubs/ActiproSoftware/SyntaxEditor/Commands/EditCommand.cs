// Stands in for ActiproSoftware.SyntaxEditor.Commands.EditCommand: a command that edits the
// document through a view of the editor.
namespace ActiproSoftware.SyntaxEditor.Commands
{
	using ActiproSoftware.WinUICore.Commands;

	public abstract class EditCommand : Command
	{
		internal override void Execute(object target)
		{
			EditorView view = target as EditorView;
			if ((view != null) && !view.Document.ReadOnly)
				Execute(view);
		}

		/// <summary>Edits through the view.</summary>
		internal abstract void Execute(EditorView view);
	}
}
