// Stands in for Infragistics.Win.UltraWinToolbars.CancelableToolEventArgs and CancelableToolEventHandler (Infragistics NetAdvantage):
// the arguments of a cancelable event about one tool (e.g. BeforeToolActivate).
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void CancelableToolEventHandler(object sender, CancelableToolEventArgs e);

	public class CancelableToolEventArgs : CancelEventArgs
	{
		public CancelableToolEventArgs(ToolBase tool)
		{
			this.Tool = tool;
		}

		public ToolBase Tool { get; }
	}
}
