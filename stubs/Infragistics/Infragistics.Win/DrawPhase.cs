// Stands in for Infragistics.Win.DrawPhase: the moments of drawing an element at which a draw filter is asked (flags).
namespace Infragistics.Win
{
	[System.Flags]
	public enum DrawPhase
	{
		None = 0,
		BeforeDrawElement = 1,
		BeforeDrawBackColor = 2,
		AfterDrawAppearance = 4,
		BeforeDrawForeground = 8,
		AfterDrawElement = 16
	}
}
