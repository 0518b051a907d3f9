// Stands in for Infragistics.Win.UIElementBorderStyle: the border drawn around an element.
namespace Infragistics.Win
{
	public enum UIElementBorderStyle
	{
		Default,
		None,
		InsetSoft,
		Etched
	}
}
