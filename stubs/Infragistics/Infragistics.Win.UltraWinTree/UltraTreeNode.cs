// Stands in for Infragistics.Win.UltraWinTree.UltraTreeNode: a node of an UltraTree, found by Key,
// with its child Nodes, its own Override, check state, images and selection. Each node is shown
// by a System.Windows.Forms.TreeNode (NodeTreeNode) that the stub keeps in step with it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	[Serializable]
	public partial class UltraTreeNode : KeyedSubObjectBase, ISerializable
	{
		internal readonly NodeTreeNode treeNode;
		TreeNodesCollection nodes;
		Override nodeOverride;
		ImagesCollection leftImages, rightImages;
		bool visible = true;

		public UltraTreeNode()
		{
			treeNode = new NodeTreeNode(this);
		}

		public UltraTreeNode(string key)
			: this()
		{
			Key = key;
		}

		public UltraTreeNode(string key, string text)
			: this(key)
		{
			Text = text;
		}

		/// <summary>Rebuilds a node from what GetObjectData saved (key, text, check state, children).</summary>
		protected UltraTreeNode(SerializationInfo info, StreamingContext context)
			: this()
		{
			Key = info.GetString("Key");
			Text = info.GetString("Text");
			treeNode.Checked = info.GetBoolean("Checked");
			UltraTreeNode[] children = (UltraTreeNode[])info.GetValue("Nodes", typeof(UltraTreeNode[]));
			if (children != null)
				foreach (UltraTreeNode child in children)
					Nodes.Add(child);
		}

		protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Key", Key);
			info.AddValue("Text", Text);
			info.AddValue("Checked", treeNode.Checked);
			info.AddValue("Nodes", nodes == null || nodes.Count == 0 ? null : nodes.ToArray(), typeof(UltraTreeNode[]));
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}

		/// <summary>The key the node is found by (GetNodeByKey, Nodes[key]).</summary>
		public override string Key
		{
			get => base.Key;
			set
			{
				string old = base.Key;
				base.Key = value;
				if (old != value)
					Control?.OnNodeKeyChanged(this, old);
			}
		}

		#region Place in the tree

		/// <summary>The collection holding this node (its parent's Nodes or the tree's).</summary>
		internal TreeNodesCollection ParentCollection { get; set; }

		public UltraTreeNode Parent => ParentCollection?.ParentNode;

		/// <summary>The tree showing the node, null while it is in none.</summary>
		public UltraTree Control
		{
			get
			{
				UltraTreeNode node = this;
				while (node.Parent != null)
					node = node.Parent;
				return node.ParentCollection?.Tree;
			}
		}

		public TreeNodesCollection Nodes => nodes ?? (nodes = new TreeNodesCollection(null, this));

		internal bool HasNodes => nodes != null && nodes.Count > 0;

		/// <summary>The node's position among its siblings, -1 while in no collection.</summary>
		internal int Index => ParentCollection == null ? -1 : ParentCollection.IndexOf(this);

		/// <summary>0 for a root node, 1 for its children, and so on.</summary>
		public int Level
		{
			get
			{
				int level = 0;
				for (UltraTreeNode p = Parent; p != null; p = p.Parent)
					level++;
				return level;
			}
		}

		/// <summary>The texts of the node and its ancestors, joined by the tree's PathSeparator.</summary>
		public string FullPath
		{
			get
			{
				string separator = Control?.PathSeparator ?? "\\";
				return Parent == null ? Text : Parent.FullPath + separator + Text;
			}
		}

		internal bool IsAncestorOf(UltraTreeNode node)
		{
			for (UltraTreeNode p = node?.Parent; p != null; p = p.Parent)
				if (p == this)
					return true;
			return false;
		}

		/// <summary>Takes the node out of its collection (and so out of the tree).</summary>
		public void Remove()
		{
			ParentCollection?.Remove(this);
		}

		public UltraTreeNode NextVisibleNode => (treeNode.NextVisibleNode as NodeTreeNode)?.Owner;

		#endregion

		#region What it shows

		public string Text
		{
			get => treeNode.Text;
			set
			{
				treeNode.Text = value ?? string.Empty;
				ParentCollection?.OnNodeTextChanged(this);
			}
		}

		public override string ToString() => Text;

		/// <summary>The settings of this node, over those of the tree.</summary>
		public Override Override
		{
			get
			{
				if (nodeOverride == null)
				{
					nodeOverride = new Override();
					nodeOverride.Changed += (s, e) => OnOverrideChanged();
				}
				return nodeOverride;
			}
		}

		internal bool HasOverride => nodeOverride != null;

		internal void OnOverrideChanged()
		{
			// A style set after the node was added turns the tree's check boxes on, as OnNodeAdded does.
			if (Control != null && nodeOverride != null && nodeOverride.NodeStyle != NodeStyle.Default && nodeOverride.NodeStyle != NodeStyle.Standard)
				Control.CheckBoxes = true;
			treeNode.UpdateFromOwner();
			if (nodeOverride != null && nodeOverride.SortChanged)
				nodes?.Sort();
			Control?.Invalidate();
		}

		/// <summary>The images shown left of the text (indexes or keys into the tree's ImageList, or Images).</summary>
		public ImagesCollection LeftImages => leftImages ?? (leftImages = new ImagesCollection(() => treeNode.UpdateFromOwner()));

		/// <summary>The images shown right of the text.</summary>
		public ImagesCollection RightImages => rightImages ?? (rightImages = new ImagesCollection(() => Control?.Invalidate()));

		public bool Visible
		{
			get => visible;
			set
			{
				if (visible != value)
				{
					visible = value;
					ParentCollection?.OnNodeVisibleChanged(this);
				}
			}
		}

		/// <summary>The node's row in the tree's client coordinates (empty while not shown).</summary>
		public Rectangle Bounds => treeNode.TreeView == null ? Rectangle.Empty : treeNode.Bounds;

		/// <summary>The node's element while it is on screen, null otherwise.</summary>
		public UIElement UIElement
		{
			get
			{
				UltraTree tree = Control;
				if (tree == null || !IsInView)
					return null;
				return tree.ControlUIElement.GetNodeElement(this);
			}
		}

		/// <summary>Whether the node's row is within the visible part of the tree.</summary>
		public bool IsInView
		{
			get
			{
				UltraTree tree = Control;
				if (tree == null || treeNode.TreeView == null || !treeNode.IsVisible)
					return false;
				Rectangle b = treeNode.Bounds;
				return b.Height > 0 && b.Bottom > 0 && b.Top < tree.ClientSize.Height;
			}
		}

		/// <summary>Opens the ancestors and scrolls so the node shows.</summary>
		public void BringIntoView()
		{
			if (treeNode.TreeView != null)
				treeNode.EnsureVisible();
		}

		#endregion

		#region State

		public bool Expanded
		{
			get => treeNode.IsExpanded;
			set
			{
				if (value)
					treeNode.Expand();
				else
					treeNode.Collapse(true);
			}
		}

		/// <summary>Opens the node and all below it (only those that have children, for OnlyNodesWithChildren).</summary>
		public void ExpandAll(ExpandAllType expandType)
		{
			if (expandType == ExpandAllType.Always || HasNodes)
				Expanded = true;
			if (nodes != null)
				foreach (UltraTreeNode child in nodes)
					child.ExpandAll(expandType);
		}

		public void ExpandAll() => ExpandAll(ExpandAllType.Always);

		public void CollapseAll()
		{
			if (nodes != null)
				foreach (UltraTreeNode child in nodes)
					child.CollapseAll();
			Expanded = false;
		}

		/// <summary>The check box's state (Indeterminate only for tri-state nodes).</summary>
		public CheckState CheckedState
		{
			get => treeNode.Indeterminate ? CheckState.Indeterminate : treeNode.Checked ? CheckState.Checked : CheckState.Unchecked;
			set
			{
				if (value == CheckedState)
					return;
				treeNode.Indeterminate = value == CheckState.Indeterminate;
				if (treeNode.Checked != (value == CheckState.Checked))
					treeNode.Checked = value == CheckState.Checked; // raises the tree's check events
				else
					Control?.RaiseAfterCheck(this);
				Control?.Invalidate();
			}
		}

		/// <summary>Whether the node is in the tree's SelectedNodes.</summary>
		public bool Selected
		{
			get => Control != null && Control.SelectedNodes.Contains(this);
			set
			{
				UltraTree tree = Control;
				if (tree == null || value == Selected)
					return;
				if (value)
					tree.SelectNodes(new[] { this }, true, true);
				else
					tree.UnselectNode(this);
			}
		}

		/// <summary>Whether this is the tree's ActiveNode.</summary>
		public bool IsActive => Control != null && Control.ActiveNode == this;

		public bool IsEditing => treeNode.IsEditing;

		/// <summary>Starts editing the node's text.</summary>
		public void BeginEdit()
		{
			UltraTree tree = Control;
			if (tree == null)
				return;
			tree.ActiveNode = this;
			tree.BeginNodeEdit(this);
		}

		/// <summary>Ends editing the text, keeping it unless <paramref name="cancel"/>.</summary>
		public void EndEdit(bool cancel)
		{
			if (treeNode.IsEditing)
				treeNode.EndEdit(cancel);
		}

		#endregion

		/// <summary>A disposed node leaves its collection and disposes its children.</summary>
		protected override void OnDispose()
		{
			Remove();
			if (nodes != null)
				foreach (UltraTreeNode child in nodes)
					child.Dispose();
			base.OnDispose();
		}

		#region Copies

		/// <summary>A copy of the node (key, text, settings), without children.</summary>
		public virtual object Clone()
		{
			UltraTreeNode clone = (UltraTreeNode)Activator.CreateInstance(GetType());
			clone.InitializeFrom(this);
			return clone;
		}

		/// <summary>Takes over the key, text, tag, check state, settings and images of <paramref name="source"/>.</summary>
		protected virtual void InitializeFrom(UltraTreeNode source)
		{
			Key = source.Key;
			Text = source.Text;
			Tag = source.Tag;
			visible = source.visible;
			treeNode.Checked = source.treeNode.Checked;
			treeNode.Indeterminate = source.treeNode.Indeterminate;
			if (source.nodeOverride != null)
				Override.CopyFrom(source.nodeOverride);
			if (source.leftImages != null)
				foreach (object image in source.leftImages)
					LeftImages.Add(image);
			if (source.rightImages != null)
				foreach (object image in source.rightImages)
					RightImages.Add(image);
		}

		#endregion
	}
}
