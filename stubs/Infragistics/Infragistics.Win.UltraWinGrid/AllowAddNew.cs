// Stands in for Infragistics.Win.UltraWinGrid.AllowAddNew: whether the user may add rows.
namespace Infragistics.Win.UltraWinGrid
{
	public enum AllowAddNew
	{
		Default,
		No,
		Yes,
		TemplateOnBottom,
		TemplateOnTop
	}
}
