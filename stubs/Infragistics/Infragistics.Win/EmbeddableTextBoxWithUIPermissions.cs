// Stands in for Infragistics.Win.EmbeddableTextBoxWithUIPermissions: the text box an editor shown
// inside another control (a grid cell, a toolbar combo) edits its text in, so that code can tell
// such an edit box from other controls that have the focus.
using System.Windows.Forms;

namespace Infragistics.Win
{
	public partial class EmbeddableTextBoxWithUIPermissions : TextBox
	{
	}
}
