// Stands in for Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs and ToolDropdownEventHandler (Infragistics NetAdvantage):
// raised by UltraToolbarsManager.AfterToolCloseup when a popup or combo tool closes its drop-down.
namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);

	public class ToolDropdownEventArgs : ToolEventArgs
	{
		public ToolDropdownEventArgs(ToolBase tool) : base(tool)
		{
		}
	}
}
