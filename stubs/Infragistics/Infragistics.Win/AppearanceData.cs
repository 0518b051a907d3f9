// Stands in for Infragistics.Win.AppearanceData: the colours an element is about to be drawn with,
// which a draw filter may change before the drawing goes on.
using System.Drawing;

namespace Infragistics.Win
{
	public partial class AppearanceData
	{
		public Color BackColor { get; set; }

		public Color ForeColor { get; set; }

		internal Font Font { get; set; }
	}
}
