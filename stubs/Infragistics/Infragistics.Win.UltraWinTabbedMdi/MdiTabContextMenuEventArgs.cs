// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTabContextMenuEventArgs and its handler (Infragistics
// NetAdvantage): raised before a tab's context menu shows, so its items can be changed.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public delegate void MdiTabContextMenuEventHandler(object sender, MdiTabContextMenuEventArgs e);

	public class MdiTabContextMenuEventArgs : CancelEventArgs
	{
		public MdiTabContextMenuEventArgs(MdiTab tab, MdiTabContextMenu contextMenuType, ContextMenu contextMenu)
		{
			this.Tab = tab;
			this.ContextMenuType = contextMenuType;
			this.ContextMenu = contextMenu;
		}

		public MdiTab Tab { get; }

		public MdiTabContextMenu ContextMenuType { get; }

		/// <summary>The menu about to show; handlers may add, remove and reorder its items.</summary>
		public ContextMenu ContextMenu { get; }
	}
}
