// Stands in for Infragistics.Win.UltraWinDock.ControlPaneEventArgs and ControlPaneEventHandler (Infragistics
// NetAdvantage): an event about a control pane (PaneActivate, PaneDeactivate as its control takes or loses the focus).
using System;

namespace Infragistics.Win.UltraWinDock
{
	public delegate void ControlPaneEventHandler(object sender, ControlPaneEventArgs e);

	public class ControlPaneEventArgs : EventArgs
	{
		public ControlPaneEventArgs(DockableControlPane pane)
		{
			this.Pane = pane;
		}

		public DockableControlPane Pane { get; }
	}
}
