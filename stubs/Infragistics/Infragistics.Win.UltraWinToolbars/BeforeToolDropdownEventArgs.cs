// Stands in for Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs and BeforeToolDropdownEventHandler
// (Infragistics NetAdvantage): raised before a popup menu tool opens; Cancel keeps it closed.
namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

	public class BeforeToolDropdownEventArgs : CancelableToolEventArgs
	{
		public BeforeToolDropdownEventArgs(ToolBase tool) : base(tool)
		{
		}
	}
}
