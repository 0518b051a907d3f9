// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabGroupScrolledEventArgs and its handler (Infragistics
// NetAdvantage): raised when the tabs of a group were scrolled to bring a tab into view.
using System;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public delegate void MdiTabGroupScrolledEventHandler(object sender, MdiTabGroupScrolledEventArgs e);

	public class MdiTabGroupScrolledEventArgs : EventArgs
	{
		public MdiTabGroupScrolledEventArgs(MdiTabGroup tabGroup)
		{
			this.TabGroup = tabGroup;
		}

		public MdiTabGroup TabGroup { get; }
	}
}
