// Part of the UltraWinTree stand-in (UltraTree): while something is dragged over the tree, a closed
// node held under the mouse opens after a moment when its Override's AllowAutoDragExpand (else the
// tree's) asks for it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTree
	{
		const int DragHoverMilliseconds = 700;

		UltraTreeNode dragHoverNode;
		DateTime dragHoverSince;

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			UltraTreeNode node = GetNodeFromPoint(PointToClient(new Point(e.X, e.Y)));
			if (node != dragHoverNode)
			{
				dragHoverNode = node;
				dragHoverSince = DateTime.UtcNow;
				return;
			}
			if (node == null || node.Expanded || (DateTime.UtcNow - dragHoverSince).TotalMilliseconds < DragHoverMilliseconds)
				return;
			AllowAutoDragExpand allow = node.HasOverride ? node.Override.AllowAutoDragExpand : AllowAutoDragExpand.Default;
			if (allow == AllowAutoDragExpand.Default)
				allow = treeOverride.AllowAutoDragExpand;
			bool expand = allow == AllowAutoDragExpand.ExpandOnDragHoverWhenExpansionIndicatorVisible
				&& (node.HasNodes || (node.HasOverride && node.Override.ShowExpansionIndicator == ShowExpansionIndicator.Always));
			if (expand)
				node.Expanded = true;
		}

		protected override void OnDragLeave(EventArgs e)
		{
			dragHoverNode = null;
			base.OnDragLeave(e);
		}
	}
}
