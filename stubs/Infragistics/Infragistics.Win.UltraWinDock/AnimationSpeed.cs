// Stands in for Infragistics.Win.UltraWinDock.AnimationSpeed (Infragistics NetAdvantage): how fast an unpinned pane flies out (the stand-in shows it at once).
namespace Infragistics.Win.UltraWinDock
{
	public enum AnimationSpeed
	{
		Instant, UltraFast, VeryFast, Fast, FastFast, Normal, FastSlow, Slow, VerySlow, UltraSlow, SuperSlow, StandardSpeedPlus2
	}
}
