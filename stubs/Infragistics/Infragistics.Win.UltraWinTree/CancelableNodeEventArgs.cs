// Stands in for Infragistics.Win.UltraWinTree.CancelableNodeEventArgs: the node a before-event
// (expand, collapse, check, label edit) is about; setting Cancel stops the change.
using System.ComponentModel;

namespace Infragistics.Win.UltraWinTree
{
	public partial class CancelableNodeEventArgs : CancelEventArgs
	{
		internal CancelableNodeEventArgs(UltraTreeNode node)
		{
			TreeNode = node;
		}

		public UltraTreeNode TreeNode { get; }
	}
}
