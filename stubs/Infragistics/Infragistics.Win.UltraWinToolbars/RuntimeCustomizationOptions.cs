// Stands in for Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions (Infragistics NetAdvantage): which run-time customizations the manager allows.
namespace Infragistics.Win.UltraWinToolbars
{
	public enum RuntimeCustomizationOptions
	{
		None, AllowImageEditing, AllowAltClickToolDragging, AllowCustomizeDialog, AllowAll
	}
}
