// Stands in for Infragistics.Win.BackHatchStyle: the hatch drawn in BackColor2 over an appearance's
// BackColor (Default: none).
namespace Infragistics.Win
{
	public enum BackHatchStyle
	{
		Default,
		DiagonalCross
	}
}
