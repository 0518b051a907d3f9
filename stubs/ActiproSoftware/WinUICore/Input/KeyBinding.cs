// Stands in for ActiproSoftware.WinUICore.Input.KeyBinding: a key with its modifiers.
namespace ActiproSoftware.WinUICore.Input
{
	using System.Windows.Forms;

	public class KeyBinding
	{
		public KeyBinding(Keys key, ModifierKeys modifiers)
		{
			this.Key = key;
			this.Modifiers = modifiers;
		}

		public Keys Key { get; private set; }

		public ModifierKeys Modifiers { get; private set; }
	}
}
