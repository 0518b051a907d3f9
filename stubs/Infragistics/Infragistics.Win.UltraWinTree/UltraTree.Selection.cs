// Part of the UltraWinTree stand-in (UltraTree): the active node and the selection of several nodes,
// kept by the stub beside the TreeView's single SelectedNode, with the select events.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTree
	{
		public new event AfterNodeSelectEventHandler AfterSelect;

		/// <summary>The nodes selected now (change it through Clear or a node's Selected).</summary>
		public SelectedNodesCollection SelectedNodes => selectedNodes;

		/// <summary>The node with the focus (the TreeView's SelectedNode), which need not be selected.</summary>
		public UltraTreeNode ActiveNode
		{
			get => (base.SelectedNode as NodeTreeNode)?.Owner;
			set
			{
				if (value == ActiveNode || (value != null && value.Control != this))
					return;
				BeginInternalChange();
				try
				{
					base.SelectedNode = value?.treeNode;
				}
				finally
				{
					EndInternalChange();
				}
				if (value != null)
					selectionAnchor = value;
				Invalidate();
			}
		}

		/// <summary>Called before the selection changes; setting Cancel keeps it as it is.</summary>
		protected virtual void OnBeforeSelect(BeforeSelectEventArgs e)
		{
		}

		protected virtual void OnAfterSelect(SelectEventArgs e)
		{
			AfterSelect?.Invoke(this, e);
		}

		/// <summary>Called when the user starts dragging the selected nodes.</summary>
		protected virtual void OnSelectionDragStart()
		{
		}

		// ExtendedAutoDrag selects as Extended does; a drag from a selected node drags the whole selection (OnItemDrag).
		SelectType ResolvedSelectionType => treeOverride.SelectionType == SelectType.Default ? SelectType.Single
			: treeOverride.SelectionType == SelectType.ExtendedAutoDrag ? SelectType.Extended : treeOverride.SelectionType;

		/// <summary>
		/// Makes <paramref name="newNodes"/> the selection (added to it when <paramref name="add"/>), as far
		/// as the SelectionType allows, raising BeforeSelect (which may cancel) and AfterSelect. SelectionType
		/// None bars only the user (a click leaves the selection as it is): code may still select one node.
		/// </summary>
		internal bool SelectNodes(IEnumerable<UltraTreeNode> newNodes, bool add, bool fromCode = false)
		{
			List<UltraTreeNode> wanted = add ? new List<UltraTreeNode>(selectedNodes.List) : new List<UltraTreeNode>();
			foreach (UltraTreeNode node in newNodes)
				if (node != null && node.Control == this && !wanted.Contains(node))
					wanted.Add(node);
			SelectType type = ResolvedSelectionType;
			if (type == SelectType.None && fromCode)
				type = SelectType.Single;
			if (type == SelectType.None)
				return false;
			else if (type == SelectType.Single && wanted.Count > 1)
				wanted.RemoveRange(0, wanted.Count - 1);
			return ChangeSelection(wanted);
		}

		internal void UnselectNode(UltraTreeNode node)
		{
			List<UltraTreeNode> wanted = new List<UltraTreeNode>(selectedNodes.List);
			if (wanted.Remove(node))
				ChangeSelection(wanted);
		}

		bool ChangeSelection(List<UltraTreeNode> wanted)
		{
			List<UltraTreeNode> current = selectedNodes.List;
			if (wanted.Count == current.Count && wanted.TrueForAll(current.Contains))
				return true;
			BeforeSelectEventArgs before = new BeforeSelectEventArgs(new SelectedNodesCollection(wanted));
			OnBeforeSelect(before);
			if (before.Cancel)
				return false;
			current.Clear();
			current.AddRange(wanted);
			Invalidate();
			OnAfterSelect(new SelectEventArgs(selectedNodes));
			return true;
		}

		/// <summary>The nodes that show, top to bottom.</summary>
		List<UltraTreeNode> ShownNodesInOrder()
		{
			List<UltraTreeNode> list = new List<UltraTreeNode>();
			for (TreeNode t = base.Nodes.Count > 0 ? base.Nodes[0] : null; t != null; t = t.NextVisibleNode)
				if (t is NodeTreeNode n)
					list.Add(n.Owner);
			return list;
		}

		/// <summary>Applies a click or key press that made <paramref name="node"/> active to the selection.</summary>
		void SelectByUser(UltraTreeNode node, Keys modifiers)
		{
			if (node == null)
				return;
			bool control = (modifiers & Keys.Control) != 0;
			bool shift = (modifiers & Keys.Shift) != 0;
			if (ResolvedSelectionType == SelectType.Extended && shift && selectionAnchor != null && selectionAnchor.Control == this)
			{
				List<UltraTreeNode> shown = ShownNodesInOrder();
				int a = shown.IndexOf(selectionAnchor), b = shown.IndexOf(node);
				if (a >= 0 && b >= 0)
				{
					List<UltraTreeNode> range = shown.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1);
					SelectNodes(range, control);
					return;
				}
			}
			selectionAnchor = node;
			if (ResolvedSelectionType == SelectType.Extended && control)
			{
				if (node.Selected)
					UnselectNode(node);
				else
					SelectNodes(new[] { node }, true);
			}
			else
			{
				SelectNodes(new[] { node }, false);
			}
		}

		UltraTreeNode mouseDownNode;
		bool mouseDownSelected;

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			base.OnBeforeSelect(e);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if (internalChange > 0)
				return;
			UltraTreeNode node = (e.Node as NodeTreeNode)?.Owner;
			// Only a click or a key moves the selection; the TreeView picking a node by itself (on
			// focus, or when the one it had went away) only changes the active node.
			bool byUser = e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard || keyNavigation || mouseDownNode != null;
			if (node != null && byUser)
			{
				mouseDownSelected = true;
				SelectByUser(node, ModifierKeys);
			}
		}

		bool keyNavigation;

		protected override void OnKeyDown(KeyEventArgs e)
		{
			keyNavigation = true;
			try
			{
				base.OnKeyDown(e);
			}
			finally
			{
				keyNavigation = false;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			mouseDownNode = null;
			mouseDownSelected = false;
			if (e.Button == MouseButtons.Left)
			{
				TreeViewHitTestInfo hit = HitTest(e.Location);
				if (hit.Node is NodeTreeNode n && (hit.Location == TreeViewHitTestLocations.Label || hit.Location == TreeViewHitTestLocations.Image || hit.Location == TreeViewHitTestLocations.RightOfLabel))
					mouseDownNode = n.Owner;
				if (e.Clicks == 2 && mouseDownNode != null)
					HandleDoubleClick(mouseDownNode);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A click on the active node does not change the TreeView's selection, so the stub applies it here.
			if (mouseDownNode != null && !mouseDownSelected && e.Button == MouseButtons.Left && GetNodeFromPoint(e.Location) == mouseDownNode)
			{
				if (ActiveNode != mouseDownNode)
					ActiveNode = mouseDownNode;
				SelectByUser(mouseDownNode, ModifierKeys);
			}
			mouseDownNode = null;
			suppressToggle = false;
			base.OnMouseUp(e);
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			mouseDownNode = null;
			UltraTreeNode node = (e.Item as NodeTreeNode)?.Owner;
			if (node != null && !node.Selected)
			{
				ActiveNode = node;
				SelectNodes(new[] { node }, false);
			}
			if (selectedNodes.Count > 0)
				OnSelectionDragStart();
		}
	}
}
