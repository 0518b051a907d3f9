// Stands in for Infragistics.Win.DropDownStyle: whether a combo's text can only be picked from the list (DropDownList) or also typed (Default).
namespace Infragistics.Win
{
	public enum DropDownStyle
	{
		Default,
		DropDownList
	}
}
