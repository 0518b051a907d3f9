// Stands in for Infragistics.Win.UIElementButtonStyle: the look of a button (mapped onto System.Windows.Forms.FlatStyle).
namespace Infragistics.Win
{
	public enum UIElementButtonStyle
	{
		Default,
		FlatBorderless,
		VistaButton
	}
}
