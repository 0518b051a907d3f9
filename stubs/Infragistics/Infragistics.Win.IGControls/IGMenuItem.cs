// Stands in for Infragistics.Win.IGControls.IGMenuItem: an item of a context menu (on
// System.Windows.Forms.MenuItem) with its text ("-" for a separator) and click handler.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.IGControls
{
	public partial class IGMenuItem : MenuItem
	{
		public IGMenuItem(string text)
			: base(text)
		{
		}

		public IGMenuItem(string text, EventHandler onClick)
			: base(text, onClick)
		{
		}
	}
}
