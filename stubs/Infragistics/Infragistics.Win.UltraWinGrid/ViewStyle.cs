// Stands in for Infragistics.Win.UltraWinGrid.ViewStyle: whether the grid shows child bands or its first band only.
namespace Infragistics.Win.UltraWinGrid
{
	public enum ViewStyle
	{
		SingleBand,
		MultiBand
	}
}
