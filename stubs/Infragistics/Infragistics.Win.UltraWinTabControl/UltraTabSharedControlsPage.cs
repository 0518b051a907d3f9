// Stands in for Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage: the page of controls
// shown on every tab of an UltraTabControl. Its controls are moved onto the selected tab's page.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
	public partial class UltraTabSharedControlsPage : Panel
	{
	}
}
