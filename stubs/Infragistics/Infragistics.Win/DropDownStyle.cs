// Stands in for Infragistics.Win.DropDownStyle: whether a combo's text can be typed (DropDown) or only picked from the list (DropDownList).
namespace Infragistics.Win
{
	public enum DropDownStyle
	{
		Default,
		DropDown,
		DropDownList
	}
}
