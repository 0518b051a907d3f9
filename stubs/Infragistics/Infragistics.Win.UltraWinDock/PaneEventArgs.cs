// Stands in for Infragistics.Win.UltraWinDock.PaneEventArgs and PaneEventHandler (Infragistics NetAdvantage): an event
// about one pane (e.g. AfterDockChange when a pane was pinned, unpinned, closed or shown).
using System;

namespace Infragistics.Win.UltraWinDock
{
	public delegate void PaneEventHandler(object sender, PaneEventArgs e);

	public class PaneEventArgs : EventArgs
	{
		public PaneEventArgs(DockablePaneBase pane)
		{
			this.Pane = pane;
		}

		public DockablePaneBase Pane { get; }
	}
}
