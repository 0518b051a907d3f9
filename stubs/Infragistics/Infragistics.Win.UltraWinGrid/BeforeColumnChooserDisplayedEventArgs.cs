// Stands in for Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventArgs and its handler: raised before the grid shows its column chooser; the handler may cancel and show its own.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public delegate void BeforeColumnChooserDisplayedEventHandler(object sender, BeforeColumnChooserDisplayedEventArgs e);

	public class BeforeColumnChooserDisplayedEventArgs : CancelEventArgs
	{
	}
}
