// Stands in for Infragistics.Win.UltraWinDock.AutoHideControl (Infragistics NetAdvantage): the panel over the host in
// which an unpinned pane flies out. The designer's one only holds DockableWindows; the dock manager shows flyouts in
// one of its own.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class AutoHideControl : Panel
	{
		public UltraDockManager Owner { get; set; }
	}
}
