// Stands in for Infragistics.Win.UltraControlBase. Here the controls derive from their matching
// System.Windows.Forms control, so this is the interface they share: callers cast a control to it
// to hold its painting while they change many things (BeginUpdate/EndUpdate).
namespace Infragistics.Win
{
	public partial interface UltraControlBase
	{
		void BeginUpdate();

		void EndUpdate();
	}
}
