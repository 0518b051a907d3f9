// Stands in for ActiproSoftware.WinUICore.Input.ModifierKeys: the modifier keys of a key binding.
namespace ActiproSoftware.WinUICore.Input
{
	using System;
	using System.Windows.Forms;

	[Flags]
	public enum ModifierKeys
	{
		None = 0,
		Shift = 1,
		Control = 2,
		Alt = 4,
	}

	/// <summary>Turns the modifier flags of Windows Forms keys into modifier keys.</summary>
	internal static class ModifierKeysHelper
	{
		internal static ModifierKeys FromKeys(Keys modifiers)
		{
			ModifierKeys result = ModifierKeys.None;
			if ((modifiers & Keys.Shift) != 0)
				result |= ModifierKeys.Shift;
			if ((modifiers & Keys.Control) != 0)
				result |= ModifierKeys.Control;
			if ((modifiers & Keys.Alt) != 0)
				result |= ModifierKeys.Alt;
			return result;
		}
	}
}
