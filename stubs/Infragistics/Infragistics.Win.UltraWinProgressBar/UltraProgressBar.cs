// Stands in for Infragistics.Win.UltraWinProgressBar.UltraProgressBar: a progress bar (on
// System.Windows.Forms.ProgressBar) that can also show its percentage as text.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
	public partial class UltraProgressBar : System.Windows.Forms.ProgressBar, ISupportInitialize
	{
		ProgressBarStyle style;
		bool textVisible = true;

		public new ProgressBarStyle Style
		{
			get => style;
			set
			{
				style = value;
				base.Style = value == ProgressBarStyle.Marquee ? System.Windows.Forms.ProgressBarStyle.Marquee
					: System.Windows.Forms.ProgressBarStyle.Blocks;
			}
		}

		/// <summary>Whether the percentage done is written over the bar.</summary>
		public bool TextVisible
		{
			get => textVisible;
			set
			{
				textVisible = value;
				Invalidate();
			}
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			const int WM_PAINT = 0x000F;
			if (m.Msg == WM_PAINT && textVisible && style != ProgressBarStyle.Marquee && IsHandleCreated)
			{
				int range = Maximum - Minimum;
				int percent = range <= 0 ? 0 : (Value - Minimum) * 100 / range;
				using (Graphics g = CreateGraphics())
					TextRenderer.DrawText(g, percent + "%", Font, ClientRectangle, ForeColor,
						TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
