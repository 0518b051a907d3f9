// Stands in for Infragistics.Win.UltraWinToolbars.OptionSet (Infragistics NetAdvantage): a group of state buttons of
// which at most one is checked (and, without AllowAllUp, one stays checked).
namespace Infragistics.Win.UltraWinToolbars
{
	public class OptionSet
	{
		public OptionSet(string key)
		{
			this.Key = key;
		}

		public string Key { get; }

		public bool AllowAllUp { get; set; } = true;
	}
}
