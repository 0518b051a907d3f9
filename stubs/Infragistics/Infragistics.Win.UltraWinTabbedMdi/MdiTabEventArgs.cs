// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs and MdiTabEventHandler (Infragistics NetAdvantage):
// an event about one MDI tab (TabDisplayed, TabClosed, TabMoved).
using System;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);

	public class MdiTabEventArgs : EventArgs
	{
		public MdiTabEventArgs(MdiTab tab)
		{
			this.Tab = tab;
		}

		public MdiTab Tab { get; }
	}
}
