// Stands in for Infragistics.Win.UltraWinDock.PaneButtonEventArgs and PaneButtonEventHandler (Infragistics NetAdvantage):
// raised after a caption button (close, pin) of a pane was clicked and did its work.
namespace Infragistics.Win.UltraWinDock
{
	public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

	public class PaneButtonEventArgs : PaneEventArgs
	{
		public PaneButtonEventArgs(DockablePaneBase pane, PaneButton button) : base(pane)
		{
			this.Button = button;
		}

		public PaneButton Button { get; }
	}
}
