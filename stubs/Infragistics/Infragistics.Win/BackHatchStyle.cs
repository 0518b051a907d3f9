// Stands in for Infragistics.Win.BackHatchStyle: the hatch drawn over a background (Default and
// None draw none; the others are the System.Drawing.Drawing2D.HatchStyle of the same name, in the
// same order, from Horizontal on).
namespace Infragistics.Win
{
	public enum BackHatchStyle
	{
		Default,
		None,
		Horizontal,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal,
		Cross,
		DiagonalCross
	}
}
