// Stands in for Infragistics.Win.UltraWinToolbars.Design.UltraToolbarsManagerDesigner (Infragistics NetAdvantage):
// the design-time designer named by [Designer] on the toolbars manager; at run time nothing creates it.
using System.ComponentModel.Design;

namespace Infragistics.Win.UltraWinToolbars.Design
{
	public class UltraToolbarsManagerDesigner : ComponentDesigner
	{
	}
}
