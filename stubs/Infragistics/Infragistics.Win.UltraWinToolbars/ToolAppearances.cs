// Stands in for the appearance holder of Infragistics.Win.UltraWinToolbars.SharedProps (AppearancesSmall and
// AppearancesLarge, Infragistics NetAdvantage): holds the Appearance whose Image the tool's menu and toolbar items show.
namespace Infragistics.Win.UltraWinToolbars
{
	public class ToolAppearances
	{
		private readonly SharedProps owner;
		private Appearance appearance;

		internal ToolAppearances(SharedProps owner)
		{
			this.owner = owner;
		}

		public Appearance Appearance
		{
			get
			{
				// Created on first access, as the control does.
				if (this.appearance == null)
					this.appearance = new Appearance();
				return this.appearance;
			}
			set
			{
				this.appearance = value;
				this.owner.OnChanged();
			}
		}
	}
}
