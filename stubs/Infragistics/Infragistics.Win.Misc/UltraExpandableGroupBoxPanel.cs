// Stands in for Infragistics.Win.Misc.UltraExpandableGroupBoxPanel: the panel holding the controls
// of an UltraExpandableGroupBox, shown while the box is expanded.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraExpandableGroupBoxPanel : Panel
	{
	}
}
