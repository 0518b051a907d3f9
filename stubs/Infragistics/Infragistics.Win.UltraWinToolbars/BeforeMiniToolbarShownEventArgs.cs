// Stands in for Infragistics.Win.UltraWinToolbars.BeforeMiniToolbarShownEventArgs and its handler
// (Infragistics NetAdvantage): raised when a control's context menu (SetContextMenuUltra) is about to show, so the
// owner can bring the tools shown with it up to date.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public delegate void BeforeMiniToolbarShownEventHandler(object sender, BeforeMiniToolbarShownEventArgs e);

	public class BeforeMiniToolbarShownEventArgs : CancelEventArgs
	{
		public BeforeMiniToolbarShownEventArgs(PopupMenuTool contextMenu, Control sourceControl)
		{
			this.ContextMenu = contextMenu;
			this.SourceControl = sourceControl;
		}

		/// <summary>The popup menu tool shown as the context menu.</summary>
		public PopupMenuTool ContextMenu { get; }

		/// <summary>The control the context menu belongs to.</summary>
		public Control SourceControl { get; }
	}
}
