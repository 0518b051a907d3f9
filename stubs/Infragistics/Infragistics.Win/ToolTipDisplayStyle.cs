// Stands in for Infragistics.Win.ToolTipDisplayStyle: the look of a tooltip.
namespace Infragistics.Win
{
	public enum ToolTipDisplayStyle
	{
		Default,
		Standard
	}
}
