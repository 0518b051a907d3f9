// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabGroupPosition (Infragistics NetAdvantage): where a tab moves to: the first, last, next or previous tab group.
namespace Infragistics.Win.UltraWinTabbedMdi
{
	public enum MdiTabGroupPosition
	{
		First, Last, Next, Previous
	}
}
