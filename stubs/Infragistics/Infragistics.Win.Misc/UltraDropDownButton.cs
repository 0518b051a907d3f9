// Stands in for Infragistics.Win.Misc.UltraDropDownButton: a button (on
// System.Windows.Forms.Button) with a drop-down arrow that shows the popup PopupItemKey of its
// PopupItemProvider (a toolbars manager's menu) below itself.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraDropDownButton : Button, ISupportInitialize
	{
		const int ArrowWidth = 14;

		/// <summary>The key of the popup to show.</summary>
		public string PopupItemKey { get; set; }

		/// <summary>The component that shows the popup (a component implementing IPopupItemProvider).</summary>
		public Component PopupItemProvider { get; set; }

		public SplitButtonDisplayStyle Style { get; set; }

		/// <summary>Shows the popup below the button.</summary>
		void DropDown()
		{
			if (string.IsNullOrEmpty(PopupItemKey))
				return;
			if (PopupItemProvider is IPopupItemProvider provider)
				provider.ShowPopup(PopupItemKey, this, PointToScreen(new Point(0, Height)));
		}

		protected override void OnClick(EventArgs e)
		{
			Point mouse = PointToClient(MousePosition);
			// The whole button opens the popup for DropDownButtonOnly, else only its arrow part.
			if (Style == SplitButtonDisplayStyle.DropDownButtonOnly || mouse.X >= Width - ArrowWidth)
				DropDown();
			else
				base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			int x = Width - ArrowWidth + 3, y = Height / 2 - 2;
			using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				pevent.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
			if (Style != SplitButtonDisplayStyle.DropDownButtonOnly)
				using (Pen pen = new Pen(SystemColors.ControlDark))
					pevent.Graphics.DrawLine(pen, Width - ArrowWidth, 4, Width - ArrowWidth, Height - 5);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
