// Stands in for Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs and its handler
// (Infragistics NetAdvantage): raised before a tool's shortcut key fires the tool; Cancel lets the key go on to the
// focused control instead.
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void BeforeShortcutKeyProcessedEventHandler(object sender, BeforeShortcutKeyProcessedEventArgs e);

	public class BeforeShortcutKeyProcessedEventArgs : CancelEventArgs
	{
		public BeforeShortcutKeyProcessedEventArgs(ToolBase tool)
		{
			this.Tool = tool;
		}

		/// <summary>The tool whose shortcut was pressed.</summary>
		public ToolBase Tool { get; }
	}
}
