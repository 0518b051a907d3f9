// Stands in for ActiproSoftware.SyntaxEditor.KeyTypingEventArgs and its handler: raised before a
// key types into a view; a handler may cancel the typing.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Windows.Forms;

	public delegate void KeyTypingEventHandler(object sender, KeyTypingEventArgs e);

	public class KeyTypingEventArgs : EventArgs
	{
		internal KeyTypingEventArgs(Keys keyData, char keyChar)
		{
			this.KeyData = keyData;
			this.KeyChar = keyChar;
		}

		/// <summary>The key with its modifier flags.</summary>
		public Keys KeyData { get; private set; }

		/// <summary>The character typed, or '\0' for Enter, Tab, Backspace and Delete.</summary>
		public char KeyChar { get; private set; }

		public bool Cancel { get; set; }
	}
}
