// Stands in for Infragistics.Win.UltraWinStatusBar.PanelStyle: what a status bar panel shows: its
// Text, a control (Control, ControlContainer), or the date or time (Date and Time keep up to date,
// StaticDate and StaticTime show the moment the panel was shown).
namespace Infragistics.Win.UltraWinStatusBar
{
	public enum PanelStyle
	{
		Default,
		Control,
		ControlContainer,
		Date,
		Time,
		StaticDate,
		StaticTime
	}
}
