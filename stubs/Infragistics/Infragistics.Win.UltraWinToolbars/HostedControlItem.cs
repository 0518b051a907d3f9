// Part of the UltraWinToolbars stand-in (Infragistics NetAdvantage): the ToolStrip item showing a control of the form
// (ControlContainerTool, PopupControlContainerTool). The control stays the form's: when the item is dropped the control
// is taken out of it, neither disposed with it nor by its finalizer.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	internal sealed class HostedControlItem : ToolStripControlHost
	{
		internal HostedControlItem(Control control) : base(control)
		{
		}

		/// <summary>The item takes the size the form gave the control.</summary>
		public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
		{
			return this.Control.Size + this.Padding.Size;
		}

		/// <summary>Takes the control out and lets the item go without disposing the control.</summary>
		internal void Release()
		{
			this.Control.Parent?.Controls.Remove(this.Control);
			System.GC.SuppressFinalize(this);
		}
	}
}
