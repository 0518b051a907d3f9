// Stands in for Infragistics.Win.ToolTipImage: the icon a tooltip shows.
namespace Infragistics.Win
{
	public enum ToolTipImage
	{
		Default,
		Info
	}
}
