// Stands in for Infragistics.Win.UltraWinTree.Override: settings of a tree (UltraTree.Override) or
// of one node (UltraTreeNode.Override); a node's setting left at Default takes the tree's.
using System;
using System.Collections;

namespace Infragistics.Win.UltraWinTree
{
	public partial class Override : Infragistics.Shared.SubObjectBase
	{
		SortType sort;
		IComparer sortComparer;
		SelectType selectionType;
		NodeDoubleClickAction nodeDoubleClickAction;
		DefaultableBoolean labelEdit, allowCopy, allowCut, allowPaste, allowDelete;
		NodeStyle nodeStyle;
		ShowExpansionIndicator showExpansionIndicator;
		ShowEditorButtons showEditorButtons;
		AllowAutoDragExpand allowAutoDragExpand;
		AppearanceBase nodeAppearance, activeNodeAppearance, expandedNodeAppearance, labelEditAppearance, selectedNodeAppearance;

		/// <summary>Raised after a setting changed.</summary>
		internal event EventHandler Changed;

		/// <summary>Whether the last change was to Sort or SortComparer.</summary>
		internal bool SortChanged { get; private set; }

		void OnChanged(bool sortChanged = false)
		{
			SortChanged = sortChanged;
			Changed?.Invoke(this, EventArgs.Empty);
			SortChanged = false;
		}

		void Set<T>(ref T field, T value, bool sortChanged = false)
		{
			if (!Equals(field, value))
			{
				field = value;
				OnChanged(sortChanged);
			}
		}

		public SortType Sort { get => sort; set => Set(ref sort, value, true); }

		/// <summary>Compares two UltraTreeNodes to order them when Sort is Ascending or Descending (by Text when null).</summary>
		public IComparer SortComparer { get => sortComparer; set => Set(ref sortComparer, value, true); }

		public SelectType SelectionType { get => selectionType; set => Set(ref selectionType, value); }
		public NodeDoubleClickAction NodeDoubleClickAction { get => nodeDoubleClickAction; set => Set(ref nodeDoubleClickAction, value); }
		public DefaultableBoolean LabelEdit { get => labelEdit; set => Set(ref labelEdit, value); }
		public DefaultableBoolean AllowCopy { get => allowCopy; set => Set(ref allowCopy, value); }
		public DefaultableBoolean AllowCut { get => allowCut; set => Set(ref allowCut, value); }
		public DefaultableBoolean AllowPaste { get => allowPaste; set => Set(ref allowPaste, value); }
		public DefaultableBoolean AllowDelete { get => allowDelete; set => Set(ref allowDelete, value); }
		public NodeStyle NodeStyle { get => nodeStyle; set => Set(ref nodeStyle, value); }
		public ShowExpansionIndicator ShowExpansionIndicator { get => showExpansionIndicator; set => Set(ref showExpansionIndicator, value); }
		public ShowEditorButtons ShowEditorButtons { get => showEditorButtons; set => Set(ref showEditorButtons, value); }
		public AllowAutoDragExpand AllowAutoDragExpand { get => allowAutoDragExpand; set => Set(ref allowAutoDragExpand, value); }

		AppearanceBase Get(ref AppearanceBase field)
		{
			if (field == null)
			{
				field = new Appearance();
				field.Changed += (s, e) => OnChanged();
			}
			return field;
		}

		void SetAppearance(ref AppearanceBase field, AppearanceBase value)
		{
			if (field != value)
			{
				field = value;
				if (value != null)
					value.Changed += (s, e) => OnChanged();
				OnChanged();
			}
		}

		public AppearanceBase NodeAppearance { get => Get(ref nodeAppearance); set => SetAppearance(ref nodeAppearance, value); }
		public AppearanceBase ActiveNodeAppearance { get => Get(ref activeNodeAppearance); set => SetAppearance(ref activeNodeAppearance, value); }
		public AppearanceBase ExpandedNodeAppearance { get => Get(ref expandedNodeAppearance); set => SetAppearance(ref expandedNodeAppearance, value); }
		public AppearanceBase LabelEditAppearance { get => Get(ref labelEditAppearance); set => SetAppearance(ref labelEditAppearance, value); }
		public AppearanceBase SelectedNodeAppearance { get => Get(ref selectedNodeAppearance); set => SetAppearance(ref selectedNodeAppearance, value); }

		public bool HasNodeAppearance => nodeAppearance != null;
		public bool HasActiveNodeAppearance => activeNodeAppearance != null;
		public bool HasExpandedNodeAppearance => expandedNodeAppearance != null;
		public bool HasLabelEditAppearance => labelEditAppearance != null;
		public bool HasSelectedNodeAppearance => selectedNodeAppearance != null;

		public void ResetNodeAppearance() => SetAppearance(ref nodeAppearance, null);
		public void ResetActiveNodeAppearance() => SetAppearance(ref activeNodeAppearance, null);
		public void ResetExpandedNodeAppearance() => SetAppearance(ref expandedNodeAppearance, null);
		public void ResetLabelEditAppearance() => SetAppearance(ref labelEditAppearance, null);
		public void ResetSelectedNodeAppearance() => SetAppearance(ref selectedNodeAppearance, null);

		/// <summary>The appearance a node is drawn with in the given state, null where none is set here.</summary>
		internal AppearanceBase PeekNodeAppearance => nodeAppearance;
		internal AppearanceBase PeekActiveNodeAppearance => activeNodeAppearance;
		internal AppearanceBase PeekExpandedNodeAppearance => expandedNodeAppearance;
		internal AppearanceBase PeekSelectedNodeAppearance => selectedNodeAppearance;

		/// <summary>Takes over every setting of <paramref name="source"/> (sharing its appearances).</summary>
		internal void CopyFrom(Override source)
		{
			sort = source.sort;
			sortComparer = source.sortComparer;
			selectionType = source.selectionType;
			nodeDoubleClickAction = source.nodeDoubleClickAction;
			labelEdit = source.labelEdit;
			allowCopy = source.allowCopy;
			allowCut = source.allowCut;
			allowPaste = source.allowPaste;
			allowDelete = source.allowDelete;
			nodeStyle = source.nodeStyle;
			showExpansionIndicator = source.showExpansionIndicator;
			showEditorButtons = source.showEditorButtons;
			allowAutoDragExpand = source.allowAutoDragExpand;
			nodeAppearance = source.nodeAppearance;
			activeNodeAppearance = source.activeNodeAppearance;
			expandedNodeAppearance = source.expandedNodeAppearance;
			labelEditAppearance = source.labelEditAppearance;
			selectedNodeAppearance = source.selectedNodeAppearance;
			OnChanged(true);
		}
	}
}
