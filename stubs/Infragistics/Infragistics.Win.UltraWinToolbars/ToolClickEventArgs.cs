// Stands in for Infragistics.Win.UltraWinToolbars.ToolClickEventArgs and ToolClickEventHandler (Infragistics NetAdvantage):
// raised by UltraToolbarsManager.ToolClick when a tool is clicked or its shortcut pressed.
namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

	public class ToolClickEventArgs : ToolEventArgs
	{
		public ToolClickEventArgs(ToolBase tool) : base(tool)
		{
		}
	}
}
