// Stands in for Infragistics.Win.UltraWinDock.DockableWindow (Infragistics NetAdvantage): the panel the designer puts a
// pane's control in. The dock manager takes the control out into its own layout when it arranges the panes.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class DockableWindow : Panel
	{
		public UltraDockManager Owner { get; set; }
	}
}
