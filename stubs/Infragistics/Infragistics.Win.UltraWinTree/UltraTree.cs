// Stands in for Infragistics.Win.UltraWinTree.UltraTree: a tree of UltraTreeNodes on
// System.Windows.Forms.TreeView, with several nodes selected at once (SelectedNodes), an active
// node, sorting through the Override's SortComparer, label editing with validation, check boxes,
// draw filters, and the before/after events its callers override or handle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTree : TreeView, UltraControlBase, ISupportInitialize
	{
		readonly TreeNodesCollection nodes;
		readonly SelectedNodesCollection selectedNodes;
		Override treeOverride;
		readonly UltraTreeUIElement controlUIElement;
		AppearanceBase appearance;
		AppearancesCollection appearances;
		IUIElementDrawFilter drawFilter;
		UltraTreeColumnSettings columnSettings;
		bool updating;
		int internalChange;
		UltraTreeNode selectionAnchor;

		public UltraTree()
		{
			nodes = new TreeNodesCollection(this, null);
			selectedNodes = new SelectedNodesCollection(this);
			controlUIElement = new UltraTreeUIElement(this);
			Override = new Override();
			DrawMode = TreeViewDrawMode.OwnerDrawText;
			HideSelection = true;
		}

		#region Nodes

		/// <summary>The root nodes.</summary>
		public new TreeNodesCollection Nodes => nodes;

		internal TreeNodeCollection BaseNodes => base.Nodes;

		/// <summary>The node with <paramref name="key"/> anywhere in the tree, null for none.</summary>
		public UltraTreeNode GetNodeByKey(string key)
		{
			if (string.IsNullOrEmpty(key))
				return null;
			return keyIndex.TryGetValue(key, out UltraTreeNode node) ? node : null;
		}

		/// <summary>Every node of the tree that has a key, by key.</summary>
		readonly Dictionary<string, UltraTreeNode> keyIndex = new Dictionary<string, UltraTreeNode>(StringComparer.OrdinalIgnoreCase);

		internal void OnNodeKeyChanged(UltraTreeNode node, string oldKey)
		{
			if (!string.IsNullOrEmpty(oldKey) && keyIndex.TryGetValue(oldKey, out UltraTreeNode indexed) && indexed == node)
				keyIndex.Remove(oldKey);
			if (!string.IsNullOrEmpty(node.Key))
				keyIndex[node.Key] = node;
		}

		void Unindex(UltraTreeNode node)
		{
			if (!string.IsNullOrEmpty(node.Key) && keyIndex.TryGetValue(node.Key, out UltraTreeNode indexed) && indexed == node)
				keyIndex.Remove(node.Key);
			if (node.HasNodes)
				foreach (UltraTreeNode child in node.Nodes)
					Unindex(child);
		}

		/// <summary>The node whose row is at <paramref name="point"/> (client coordinates), null for none.</summary>
		public UltraTreeNode GetNodeFromPoint(Point point)
		{
			if (!ClientRectangle.Contains(point))
				return null;
			return (GetNodeAt(point) as NodeTreeNode)?.Owner;
		}

		public UltraTreeNode GetNodeFromPoint(int x, int y) => GetNodeFromPoint(new Point(x, y));

		/// <summary>The node shown at the top of the tree.</summary>
		public new UltraTreeNode TopNode
		{
			get => (base.TopNode as NodeTreeNode)?.Owner;
			set
			{
				if (value != null && value.treeNode.TreeView == this)
					base.TopNode = value.treeNode;
			}
		}

		/// <summary>Whether every node that can show (all of whose ancestors are open) fits in the tree.</summary>
		protected bool AllVisibleNodesAreInView => CountShown(nodes) <= VisibleCount;

		static int CountShown(TreeNodesCollection collection)
		{
			int count = 0;
			foreach (UltraTreeNode node in collection)
			{
				if (!node.Visible)
					continue;
				count++;
				if (node.Expanded && node.HasNodes)
					count += CountShown(node.Nodes);
			}
			return count;
		}

		internal void OnNodeAdded(UltraTreeNode node)
		{
			if (node.Control != this)
				return;
			if (!string.IsNullOrEmpty(node.Key))
				keyIndex[node.Key] = node;
			node.treeNode.UpdateFromOwner();
			if (node.HasOverride && node.Override.NodeStyle != NodeStyle.Default && node.Override.NodeStyle != NodeStyle.Standard)
				CheckBoxes = true;
			if (node.HasNodes)
				foreach (UltraTreeNode child in node.Nodes)
					OnNodeAdded(child);
		}

		internal void OnNodeRemoving(UltraTreeNode node)
		{
			if (node.Control != this)
				return;
			Unindex(node);
			// Leaving the tree, the node and all below it leave the selection.
			selectedNodes.List.RemoveAll(n => n == node || node.IsAncestorOf(n));
			if (selectionAnchor != null && (selectionAnchor == node || node.IsAncestorOf(selectionAnchor)))
				selectionAnchor = null;
			BeginInternalChange();
			try
			{
				node.treeNode.Remove();
			}
			finally
			{
				EndInternalChange();
			}
		}

		internal void BeginInternalChange() => internalChange++;

		internal void EndInternalChange() => internalChange--;

		#endregion

		#region Settings

		/// <summary>The settings of all nodes (each node's Override comes first).</summary>
		public Override Override
		{
			get => treeOverride;
			set
			{
				if (treeOverride != null)
					treeOverride.Changed -= TreeOverride_Changed;
				treeOverride = value ?? new Override();
				treeOverride.Changed += TreeOverride_Changed;
				if (nodes != null)
					OnTreeOverrideChanged();
			}
		}

		void TreeOverride_Changed(object sender, EventArgs e) => OnTreeOverrideChanged();

		/// <summary>The key under which the tree's settings are saved.</summary>
		public string SettingsKey { get; set; }

		void OnTreeOverrideChanged()
		{
			if (treeOverride.SortChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs(new PropChangeInfo(PropertyIds.Sort)));
				if (IsUpdating)
					SortPending = true;
				else
					nodes.Sort(true);
			}
			else
			{
				OnPropertyChanged(new PropertyChangedEventArgs(new PropChangeInfo(PropertyIds.Override)));
			}
			if (treeOverride.NodeStyle != NodeStyle.Default && treeOverride.NodeStyle != NodeStyle.Standard)
				CheckBoxes = true;
			base.LabelEdit = treeOverride.LabelEdit == DefaultableBoolean.True;
			UpdateAllNodes(nodes);
			Invalidate();
		}

		void UpdateAllNodes(TreeNodesCollection collection)
		{
			foreach (UltraTreeNode node in collection)
			{
				node.treeNode.UpdateFromOwner();
				if (node.HasNodes)
					UpdateAllNodes(node.Nodes);
			}
		}

		/// <summary>Called after a property of the tree changed or one of its methods (such as a sort) is about to run.</summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
		}

		/// <summary>Sorts all nodes again by the Override's Sort and SortComparer.</summary>
		public void RefreshSort()
		{
			OnPropertyChanged(new PropertyChangedEventArgs(new PropChangeInfo(PropertyIds.ExecutingMethodIgnoreProps)));
			OnPropertyChanged(new PropertyChangedEventArgs(new PropChangeInfo(PropertyIds.Sort)));
			SortPending = false;
			nodes.Sort(true);
		}

		/// <summary>A node's text changed while updating: the nodes are sorted again at EndUpdate.</summary>
		internal bool SortPending { get; set; }

		/// <summary>The colours and font of the tree.</summary>
		public AppearanceBase Appearance
		{
			get
			{
				if (appearance == null)
					Appearance = new Appearance();
				return appearance;
			}
			set
			{
				if (appearance != null)
					appearance.Changed -= Appearance_Changed;
				appearance = value;
				if (appearance != null)
					appearance.Changed += Appearance_Changed;
				Appearance_Changed(this, EventArgs.Empty);
			}
		}

		void Appearance_Changed(object sender, EventArgs e)
		{
			ResetBackColor();
			ResetForeColor();
			appearance?.ApplyTo(this);
			Invalidate();
		}

		public AppearancesCollection Appearances => appearances ?? (appearances = new AppearancesCollection());

		public UltraTreeColumnSettings ColumnSettings => columnSettings ?? (columnSettings = new UltraTreeColumnSettings());

		/// <summary>Code asked about each node's text as it is drawn (see IUIElementDrawFilter).</summary>
		public IUIElementDrawFilter DrawFilter
		{
			get => drawFilter;
			set
			{
				drawFilter = value;
				Invalidate();
			}
		}

		public AlphaBlendMode AlphaBlendMode { get; set; }

		/// <summary>The element covering the whole tree.</summary>
		public UltraTreeUIElement ControlUIElement => controlUIElement;

		public UIElement UIElement => controlUIElement;

		public new ImageList ImageList
		{
			get => base.ImageList;
			set
			{
				base.ImageList = value;
				UpdateAllNodes(nodes);
			}
		}

		#endregion

		#region Updating

		public bool IsUpdating => updating;

		/// <summary>Holds painting (and re-sorting after text changes) until EndUpdate: a flag, not a count, so one EndUpdate ends any number of BeginUpdate calls.</summary>
		public new virtual void BeginUpdate()
		{
			if (updating)
				return;
			updating = true;
			base.BeginUpdate();
		}

		public new void EndUpdate()
		{
			EndUpdate(true);
		}

		public virtual void EndUpdate(bool invalidate)
		{
			if (!updating)
				return;
			updating = false;
			base.EndUpdate();
			if (SortPending)
			{
				SortPending = false;
				nodes.Sort(true);
			}
			if (invalidate)
				Invalidate();
		}

		void UltraControlBase.BeginUpdate() => BeginUpdate();

		void UltraControlBase.EndUpdate() => EndUpdate(true);

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
			OnEndInit();
		}

		/// <summary>Called when the designer's code has set up the tree.</summary>
		protected virtual void OnEndInit()
		{
		}

		#endregion
	}
}
