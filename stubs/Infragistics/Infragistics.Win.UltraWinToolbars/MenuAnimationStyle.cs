// Stands in for Infragistics.Win.UltraWinToolbars.MenuAnimationStyle (Infragistics NetAdvantage): the animation used when a menu opens.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum MenuAnimationStyle
	{
		Default, None, Random, Unfold, Slide, Fade
	}
}
