// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabSettings (Infragistics NetAdvantage): a tab's settings; the
// image of its TabAppearance shows on the tab.
namespace Infragistics.Win.UltraWinTabbedMdi
{
	public class MdiTabSettings
	{
		private readonly MdiTab tab;

		internal MdiTabSettings(MdiTab tab)
		{
			this.tab = tab;
			this.TabAppearance = new Appearance();
			this.TabAppearance.Changed += (sender, e) => this.tab.Refresh();
		}

		public Appearance TabAppearance { get; }
	}
}
