// Stands in for ActiproSoftware.WinUICore.Commands.CommandLink: binds a key to a command.
namespace ActiproSoftware.WinUICore.Commands
{
	using ActiproSoftware.WinUICore.Input;

	public class CommandLink
	{
		public CommandLink(KeyBinding keyBinding, Command command)
		{
			this.KeyBinding = keyBinding;
			this.Command = command;
		}

		public KeyBinding KeyBinding { get; private set; }

		/// <summary>The command the key runs; replacing it changes what the key does.</summary>
		public Command Command { get; set; }
	}
}
