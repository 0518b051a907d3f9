// Stands in for Infragistics.Win.IPopupItemProvider: a component that shows a popup (a menu, found
// by key) for another control, as UltraDropDownButton.PopupItemProvider asks it to.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public partial interface IPopupItemProvider
	{
		/// <summary>Shows the popup <paramref name="key"/> for <paramref name="owner"/> at <paramref name="screenPoint"/>.</summary>
		void ShowPopup(string key, Control owner, Point screenPoint);
	}
}
