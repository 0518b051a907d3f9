// Stands in for Infragistics.Win.UltraWinDock.PaneSettings (Infragistics NetAdvantage): a pane's settings; the image of
// its Appearance shows on its tab.
namespace Infragistics.Win.UltraWinDock
{
	public class PaneSettings
	{
		public Appearance Appearance { get; set; }
	}
}
