// Part of the UltraWinTree stand-in: the System.Windows.Forms.TreeNode that shows an UltraTreeNode
// inside the TreeView the UltraTree is built on.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	internal sealed class NodeTreeNode : TreeNode
	{
		internal NodeTreeNode(UltraTreeNode owner)
		{
			Owner = owner;
		}

		internal UltraTreeNode Owner { get; }

		/// <summary>The third check state (a tri-state node that is neither checked nor unchecked).</summary>
		internal bool Indeterminate { get; set; }

		/// <summary>Puts the node's resolved image and font on this TreeNode.</summary>
		internal void UpdateFromOwner()
		{
			UltraTree tree = Owner.Control;
			if (tree == null)
				return;
			int imageIndex = tree.ResolveImageIndex(Owner);
			if (ImageIndex != imageIndex)
				ImageIndex = imageIndex;
			if (SelectedImageIndex != imageIndex)
				SelectedImageIndex = imageIndex;
			Font font = tree.ResolveNodeAppearance(Owner).ResolveFont(null);
			if (!Equals(NodeFont, font))
				NodeFont = font;
		}
	}
}
