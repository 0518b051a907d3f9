// Stands in for Infragistics.Win.UltraWinDock.PanesEventArgs and PanesEventHandler (Infragistics NetAdvantage): an event
// about several panes (AfterSplitterDrag: the panes of the area whose size the splitter changed).
using System;

namespace Infragistics.Win.UltraWinDock
{
	public delegate void PanesEventHandler(object sender, PanesEventArgs e);

	public class PanesEventArgs : EventArgs
	{
		public PanesEventArgs(DockablePaneBase[] panes)
		{
			this.Panes = panes;
		}

		public DockablePaneBase[] Panes { get; }
	}
}
