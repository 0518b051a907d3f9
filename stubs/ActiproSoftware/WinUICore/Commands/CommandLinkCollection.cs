// Stands in for ActiproSoftware.WinUICore.Commands.CommandLinkCollection: the command links of a
// control, looked up when a key is pressed.
namespace ActiproSoftware.WinUICore.Commands
{
	using System.Collections.ObjectModel;

	public class CommandLinkCollection : Collection<CommandLink>
	{
	}
}
