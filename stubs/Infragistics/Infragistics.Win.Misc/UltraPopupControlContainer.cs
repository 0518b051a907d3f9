// Stands in for Infragistics.Win.Misc.UltraPopupControlContainer: shows a control (PopupControl) as a
// popup (a System.Windows.Forms.ToolStripDropDown hosting it) at a given place, until it is closed; Opening is
// raised before it shows (a handler may cancel it).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraPopupControlContainer : Component
	{
		ToolStripDropDown dropDown;
		ToolStripControlHost host;
		Control popupControl;

		public UltraPopupControlContainer()
		{
		}

		/// <summary>Made by a form's designer code: the form's components dispose it with the form.</summary>
		public UltraPopupControlContainer(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>Raised before the popup shows; setting Cancel keeps it closed.</summary>
		public event CancelEventHandler Opening;

		public Control PopupControl
		{
			get => popupControl;
			set
			{
				Close();
				popupControl = value;
				host = null;
				dropDown?.Dispose();
				dropDown = null;
			}
		}

		/// <summary>Shows the popup for <paramref name="owner"/> with its top left at <paramref name="screenLocation"/>.</summary>
		public void Show(Control owner, Point screenLocation)
		{
			if (popupControl == null)
				return;
			var e = new CancelEventArgs();
			Opening?.Invoke(this, e);
			if (e.Cancel)
				return;
			if (dropDown == null)
			{
				host = new ToolStripControlHost(popupControl) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
				dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = true };
				dropDown.Items.Add(host);
			}
			host.Size = popupControl.Size;
			// The control may be kept hidden until it is shown in the popup.
			popupControl.Visible = true;
			dropDown.Show(screenLocation);
		}

		public void Close()
		{
			if (dropDown != null && dropDown.Visible)
				dropDown.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				dropDown?.Dispose();
			base.Dispose(disposing);
		}
	}
}
