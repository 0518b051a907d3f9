// Stands in for Infragistics.Win.UltraWinToolbars.GrabHandleStyle (Infragistics NetAdvantage): the grab handle of a toolbar (Hidden and None show no ToolStrip grip).
namespace Infragistics.Win.UltraWinToolbars
{
	public enum GrabHandleStyle
	{
		Default, None, Hidden, Standard, Near, Full
	}
}
