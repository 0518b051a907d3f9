// Stands in for Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle (Infragistics NetAdvantage): how a state button shows its checked state in a menu.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum StateButtonMenuDisplayStyle
	{
		DisplayCheckmark, DisplayToolImage
	}
}
