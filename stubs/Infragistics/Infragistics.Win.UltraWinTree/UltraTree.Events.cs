// Part of the UltraWinTree stand-in (UltraTree): the TreeView's expand, collapse, check and label
// edit notifications turned into the tree's node events, and double-click actions.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTree
	{
		public new event AfterNodeChangedEventHandler AfterCheck;
		public new event AfterNodeChangedEventHandler AfterLabelEdit;
		public event ValidateLabelEditEventHandler ValidateLabelEdit;

		/// <summary>Called before a node opens; setting Cancel keeps it closed.</summary>
		protected virtual void OnBeforeExpand(CancelableNodeEventArgs e)
		{
		}

		/// <summary>Called after a node opened.</summary>
		protected virtual void OnAfterExpand(NodeEventArgs e)
		{
		}

		protected virtual void OnAfterCheck(NodeEventArgs e) => AfterCheck?.Invoke(this, e);

		/// <summary>Called before a node's text is edited; setting Cancel keeps it from being edited.</summary>
		protected virtual void OnBeforeLabelEdit(CancelableNodeEventArgs e)
		{
		}

		protected virtual void OnAfterLabelEdit(NodeEventArgs e) => AfterLabelEdit?.Invoke(this, e);
		protected virtual void OnValidateLabelEdit(ValidateLabelEditEventArgs e) => ValidateLabelEdit?.Invoke(this, e);

		static UltraTreeNode Owner(TreeNode node) => (node as NodeTreeNode)?.Owner;

		bool suppressToggle;

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand(e);
			UltraTreeNode node = Owner(e.Node);
			// A node the stub takes out and puts back (to reorder) is opened again without events.
			if (node == null || internalChange > 0)
				return;
			if (suppressToggle)
			{
				e.Cancel = true;
				return;
			}
			CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
			OnBeforeExpand(args);
			// A node that still has nothing below it (only the indicator's placeholder) stays closed.
			e.Cancel = args.Cancel || node.treeNode.HoldsOnlyPlaceholder;
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null)
				return;
			node.treeNode.UpdateFromOwner();
			if (internalChange == 0)
				OnAfterExpand(new NodeEventArgs(node));
		}

		protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
		{
			base.OnBeforeCollapse(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null)
				return;
			if (suppressToggle)
				e.Cancel = true;
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null)
				return;
			node.treeNode.UpdateFromOwner();
		}

		/// <summary>
		/// The TreeView shows check boxes on all nodes once any node has one: a click on the box of a
		/// node whose NodeStyle (its own, else the tree's) has none changes nothing.
		/// </summary>
		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			base.OnBeforeCheck(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null || e.Action == TreeViewAction.Unknown)
				return;
			NodeStyle style = node.HasOverride ? node.Override.NodeStyle : NodeStyle.Default;
			if (style == NodeStyle.Default)
				style = treeOverride.NodeStyle;
			if (style == NodeStyle.Default || style == NodeStyle.Standard)
				e.Cancel = true;
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null)
				return;
			// A click on the box of a tri-state node that was neither ends its third state.
			if (e.Action != TreeViewAction.Unknown)
				node.treeNode.Indeterminate = false;
			// An option button that is checked unchecks the option buttons beside it.
			if (e.Node.Checked && node.HasOverride && node.Override.NodeStyle == NodeStyle.OptionButton && node.ParentCollection != null)
			{
				foreach (UltraTreeNode sibling in node.ParentCollection)
					if (sibling != node && sibling.HasOverride && sibling.Override.NodeStyle == NodeStyle.OptionButton && sibling.treeNode.Checked)
						sibling.treeNode.Checked = false;
			}
			RaiseAfterCheck(node);
		}

		internal void RaiseAfterCheck(UltraTreeNode node)
		{
			OnAfterCheck(new NodeEventArgs(node));
		}

		#region Label editing

		UltraTreeNode editRequested;

		/// <summary>Whether the text of <paramref name="node"/> may be edited (its Override's LabelEdit, else the tree's).</summary>
		bool LabelEditAllowed(UltraTreeNode node)
		{
			DefaultableBoolean allowed = node.HasOverride ? node.Override.LabelEdit : DefaultableBoolean.Default;
			if (allowed == DefaultableBoolean.Default)
				allowed = treeOverride.LabelEdit;
			return allowed == DefaultableBoolean.True;
		}

		/// <summary>Starts editing the text of <paramref name="node"/> (for BeginEdit, allowed or not by LabelEdit).</summary>
		internal void BeginNodeEdit(UltraTreeNode node)
		{
			editRequested = node;
			base.LabelEdit = true;
			node.treeNode.BeginEdit();
		}

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null)
				return;
			if (node != editRequested && !LabelEditAllowed(node))
			{
				e.CancelEdit = true;
				return;
			}
			CancelableNodeEventArgs args = new CancelableNodeEventArgs(node);
			OnBeforeLabelEdit(args);
			e.CancelEdit = args.Cancel;
			if (e.CancelEdit)
				EndLabelEditMode();
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			UltraTreeNode node = Owner(e.Node);
			if (node == null)
				return;
			if (e.Label == null)
			{
				// Escape, or no change.
				EndLabelEditMode();
				return;
			}
			ValidateLabelEditEventArgs args = new ValidateLabelEditEventArgs(node, e.Label);
			OnValidateLabelEdit(args);
			// The stub sets the text itself (the handler may have changed it).
			e.CancelEdit = true;
			if (args.Cancel)
			{
				// A rejected text leaves the node in edit mode (Escape ends it).
				BeginInvoke((Action)(() =>
				{
					if (node.Control == this)
						node.treeNode.BeginEdit();
				}));
				return;
			}
			EndLabelEditMode();
			BeginInvoke((Action)(() =>
			{
				node.Text = args.LabelEditText;
				OnAfterLabelEdit(new NodeEventArgs(node));
			}));
		}

		void EndLabelEditMode()
		{
			editRequested = null;
			base.LabelEdit = treeOverride.LabelEdit == DefaultableBoolean.True;
		}

		#endregion

		/// <summary>Does what the node's NodeDoubleClickAction says; the TreeView's own open/close is held back unless that is ToggleExpansion.</summary>
		void HandleDoubleClick(UltraTreeNode node)
		{
			NodeDoubleClickAction action = node.HasOverride ? node.Override.NodeDoubleClickAction : NodeDoubleClickAction.Default;
			if (action == NodeDoubleClickAction.Default)
				action = treeOverride.NodeDoubleClickAction;
			if (action == NodeDoubleClickAction.Default || action == NodeDoubleClickAction.ToggleExpansion)
				return;
			suppressToggle = true;
			if (action == NodeDoubleClickAction.EnterEditMode && LabelEditAllowed(node))
				BeginInvoke((Action)(() =>
				{
					if (node.Control == this)
						node.BeginEdit();
				}));
		}
	}
}
