// Stands in for Infragistics.Win.UltraWinProgressBar.ProgressBarStyle: in segments, or
// a moving marquee for work of unknown length.
namespace Infragistics.Win.UltraWinProgressBar
{
	public enum ProgressBarStyle
	{
		Default,
		Segmented,
		Marquee
	}
}
