// Stands in for Infragistics.Win.UltraWinTree.NodeEventArgs: the node an after-event (expand,
// collapse, check, label edit) is about.
using System;

namespace Infragistics.Win.UltraWinTree
{
	public partial class NodeEventArgs : EventArgs
	{
		internal NodeEventArgs(UltraTreeNode node)
		{
			TreeNode = node;
		}

		public UltraTreeNode TreeNode { get; }
	}

	public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
}
