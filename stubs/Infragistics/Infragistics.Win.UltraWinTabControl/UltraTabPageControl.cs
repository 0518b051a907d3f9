// Stands in for Infragistics.Win.UltraWinTabControl.UltraTabPageControl: the page of controls an
// UltraTab shows (a System.Windows.Forms.TabPage of the UltraTabControl).
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
	public partial class UltraTabPageControl : TabPage
	{
		/// <summary>The tab showing this page (null until a tab names it).</summary>
		internal UltraTab Tab { get; set; }
	}
}
