// Stands in for ActiproSoftware.WinUICore.Commands.Command: an action that a key binding runs.
namespace ActiproSoftware.WinUICore.Commands
{
	public abstract class Command
	{
		/// <summary>Runs the command on its target (for editor commands, the view with the focus).</summary>
		internal abstract void Execute(object target);
	}
}
