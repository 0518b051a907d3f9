// Part of the UltraWinTree stand-in: the System.Windows.Forms.TreeNode that shows an UltraTreeNode
// inside the TreeView the UltraTree is built on. A node whose Override says ShowExpansionIndicator
// Always while it has no children holds an empty placeholder child, so the TreeView shows its
// expansion indicator and lets it be expanded (its children are then loaded by the callers).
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

		sealed class Placeholder : TreeNode
		{
		}

		/// <summary>Whether the only child is the placeholder.</summary>
		internal bool HoldsOnlyPlaceholder => Nodes.Count == 1 && Nodes[0] is Placeholder;

		internal void RemovePlaceholder()
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
				if (Nodes[i] is Placeholder)
					Nodes.RemoveAt(i);
		}

		/// <summary>Adds or removes the placeholder as the node's ShowExpansionIndicator and children ask.</summary>
		internal void UpdatePlaceholder()
		{
			bool hasPlaceholder = false, hasChildren = false;
			foreach (TreeNode child in Nodes)
			{
				if (child is Placeholder)
					hasPlaceholder = true;
				else
					hasChildren = true;
			}
			bool wanted = !hasChildren && Owner.HasOverride && Owner.Override.ShowExpansionIndicator == ShowExpansionIndicator.Always;
			if (wanted && !hasPlaceholder)
			{
				Nodes.Add(new Placeholder());
				// A node left with nothing below it closes.
				if (IsExpanded)
					Collapse();
			}
			else if (!wanted && hasPlaceholder)
			{
				RemovePlaceholder();
			}
		}

		/// <summary>Puts the node's resolved image and font on this TreeNode.</summary>
		internal void UpdateFromOwner()
		{
			UltraTree tree = Owner.Control;
			if (tree == null)
			{
				UpdatePlaceholder();
				return;
			}
			tree.BeginInternalChange();
			try
			{
				UpdatePlaceholder();
			}
			finally
			{
				tree.EndInternalChange();
			}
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
