// Stands in for Infragistics.Win.UltraWinToolbars.ToolEventArgs and ToolEventHandler (Infragistics NetAdvantage):
// the arguments of an event about one tool.
using System;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void ToolEventHandler(object sender, ToolEventArgs e);

	public class ToolEventArgs : EventArgs
	{
		public ToolEventArgs(ToolBase tool)
		{
			this.Tool = tool;
		}

		/// <summary>The tool instance the event is about (the one clicked, dropped down or changed).</summary>
		public ToolBase Tool { get; }
	}
}
