// Stands in for Infragistics.Win.UltraWinTree.TreeNodesCollection: the root nodes of an UltraTree
// or the children of a node, kept in the Override.Sort order (through the SortComparer the tree or
// parent node was given), and mirrored into the TreeView's TreeNode lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
	public partial class TreeNodesCollection : KeyedSubObjectsCollectionBase
	{
		internal TreeNodesCollection(UltraTree tree, UltraTreeNode parentNode)
		{
			Tree = tree;
			ParentNode = parentNode;
		}

		Override collectionOverride;

		/// <summary>Settings of the nodes in this collection, over the parent node's and the tree's.</summary>
		public Override Override
		{
			get
			{
				if (collectionOverride == null)
				{
					collectionOverride = new Override();
					collectionOverride.Changed += (s, e) =>
					{
						if (collectionOverride.SortChanged)
							Sort();
						Control?.Invalidate();
					};
				}
				return collectionOverride;
			}
		}

		/// <summary>The tree when this holds its root nodes, else null.</summary>
		internal UltraTree Tree { get; }

		/// <summary>The node whose children these are, null for the root nodes.</summary>
		internal UltraTreeNode ParentNode { get; }

		/// <summary>The tree the nodes show in (null while the parent node is in none).</summary>
		internal UltraTree Control => Tree ?? ParentNode?.Control;

		TreeNodeCollection ShownNodes => Tree != null ? Tree.BaseNodes : ParentNode.treeNode.Nodes;

		public UltraTreeNode this[int index] => (UltraTreeNode)GetItem(index);

		/// <summary>The node with <paramref name="key"/>, null for none.</summary>
		public UltraTreeNode this[string key]
		{
			get
			{
				int index = IndexOf(key);
				return index < 0 ? null : (UltraTreeNode)GetItem(index);
			}
		}

		public new NodeEnumerator GetEnumerator() => new NodeEnumerator(ToArray());

		internal UltraTreeNode[] ToArray()
		{
			UltraTreeNode[] array = new UltraTreeNode[Count];
			for (int i = 0; i < array.Length; i++)
				array[i] = (UltraTreeNode)GetItem(i);
			return array;
		}

		public UltraTreeNode Add(string key, string text)
		{
			return Add(new UltraTreeNode(key, text));
		}

		public UltraTreeNode Add(UltraTreeNode node)
		{
			Insert(Count, node);
			return node;
		}

		/// <summary>Adds <paramref name="node"/> at <paramref name="index"/> (at its sorted place when the nodes are sorted).</summary>
		UltraTreeNode Insert(int index, UltraTreeNode node)
		{
			if (node == null)
				throw new ArgumentNullException(nameof(node));
			if (node.ParentCollection != null)
				throw new InvalidOperationException("The node already belongs to a collection: remove it first.");
			if (node == ParentNode || (ParentNode != null && node.IsAncestorOf(ParentNode)))
				throw new InvalidOperationException("A node cannot be added below itself.");
			if (node.Key != null && node.Key.Length > 0)
			{
				UltraTree tree = Control;
				if (tree != null && tree.GetNodeByKey(node.Key) != null)
					throw new ArgumentException("Key already exists: " + node.Key);
			}
			IComparer comparer = GetComparer();
			if (comparer != null)
				index = SortedIndex(node, comparer);
			InternalInsert(index, node);
			node.ParentCollection = this;
			if (node.Visible)
			{
				ParentNode?.treeNode.RemovePlaceholder();
				ShownNodes.Insert(ShownIndex(index), node.treeNode);
			}
			Control?.OnNodeAdded(node);
			return node;
		}

		internal void Remove(UltraTreeNode node)
		{
			if (node == null || node.ParentCollection != this)
				return;
			UltraTree tree = Control;
			tree?.OnNodeRemoving(node);
			if (node.treeNode.Parent != null || node.treeNode.TreeView != null)
				node.treeNode.Remove();
			InternalRemove(node);
			node.ParentCollection = null;
			ParentNode?.treeNode.UpdateFromOwner();
		}

		public void Clear()
		{
			// Within a caller's update, its EndUpdate ends it (the update is a flag).
			UltraTree tree = Control != null && !Control.IsUpdating ? Control : null;
			tree?.BeginUpdate();
			try
			{
				for (int i = Count - 1; i >= 0; i--)
					Remove(this[i]);
			}
			finally
			{
				tree?.EndUpdate();
			}
		}

		/// <summary>The position among the shown TreeNodes (the visible nodes, in order) that position <paramref name="index"/> here takes.</summary>
		int ShownIndex(int index)
		{
			if (index >= Count - 1)
				return ShownNodes.Count;
			int shown = 0;
			for (int i = 0; i < index; i++)
				if (((UltraTreeNode)GetItem(i)).Visible)
					shown++;
			return shown;
		}

		#region Sorting

		/// <summary>The comparer that orders these nodes, null when they keep the order they were added in.</summary>
		internal IComparer GetComparer()
		{
			UltraTree tree = Control;
			SortType sort = SortType.Default;
			IComparer comparer = null;
			if (collectionOverride != null)
			{
				sort = collectionOverride.Sort;
				comparer = collectionOverride.SortComparer;
			}
			if (ParentNode != null && ParentNode.HasOverride)
			{
				if (sort == SortType.Default)
					sort = ParentNode.Override.Sort;
				if (comparer == null)
					comparer = ParentNode.Override.SortComparer;
			}
			if (tree != null)
			{
				if (sort == SortType.Default)
					sort = tree.Override.Sort;
				if (comparer == null)
					comparer = tree.Override.SortComparer;
			}
			if (sort == SortType.Default || sort == SortType.None)
				return null;
			IComparer inner = comparer ?? TextComparer.Instance;
			return sort == SortType.Descending ? new ReverseComparer(inner) : inner;
		}

		int SortedIndex(UltraTreeNode node, IComparer comparer)
		{
			// After the last node that does not sort behind the new one, so equal nodes keep the order they came in.
			int index = Count;
			while (index > 0 && comparer.Compare(GetItem(index - 1), node) > 0)
				index--;
			return index;
		}

		/// <summary>Puts the nodes (and, with <paramref name="deep"/>, all below them) in sort order again.</summary>
		internal void Sort(bool deep = false)
		{
			IComparer comparer = GetComparer();
			if (comparer != null && Count > 1)
			{
				UltraTreeNode[] current = ToArray();
				UltraTreeNode[] sorted = (UltraTreeNode[])current.Clone();
				int[] order = new int[sorted.Length];
				for (int i = 0; i < order.Length; i++)
					order[i] = i;
				Array.Sort(order, (a, b) =>
				{
					int c = comparer.Compare(current[a], current[b]);
					return c != 0 ? c : a.CompareTo(b);
				});
				bool changed = false;
				for (int i = 0; i < order.Length; i++)
				{
					sorted[i] = current[order[i]];
					changed |= order[i] != i;
				}
				if (changed)
					Reorder(sorted);
			}
			if (deep)
				foreach (UltraTreeNode node in ToArray())
					if (node.HasNodes)
						node.Nodes.Sort(true);
		}

		/// <summary>Puts the nodes in the order of <paramref name="ordered"/> (the same nodes), here and on screen.</summary>
		internal void Reorder(UltraTreeNode[] ordered)
		{
			UltraTree tree = Control;
			tree?.BeginInternalChange();
			try
			{
				for (int i = 0; i < ordered.Length; i++)
				{
					List.RemoveAt(List.IndexOf(ordered[i]));
					List.Insert(i, ordered[i]);
				}
				RebuildShown();
			}
			finally
			{
				tree?.EndInternalChange();
			}
		}

		/// <summary>Makes the TreeNode list match the visible nodes of this collection, in order.</summary>
		internal void RebuildShown()
		{
			ParentNode?.treeNode.RemovePlaceholder();
			TreeNodeCollection shown = ShownNodes;
			List<TreeNode> wanted = new List<TreeNode>();
			foreach (UltraTreeNode node in ToArray())
				if (node.Visible)
					wanted.Add(node.treeNode);
			bool same = shown.Count == wanted.Count;
			for (int i = 0; same && i < wanted.Count; i++)
				same = shown[i] == wanted[i];
			if (same)
			{
				ParentNode?.treeNode.UpdateFromOwner();
				return;
			}
			UltraTree tree = Control;
			tree?.BeginInternalChange();
			try
			{
				// Remember which nodes were open, as taking a TreeNode out and back closes nothing but
				// some Windows Forms versions forget the state.
				List<bool> expanded = new List<bool>();
				foreach (TreeNode t in wanted)
					expanded.Add(t.IsExpanded);
				foreach (TreeNode t in wanted)
					if (t.Parent != null || t.TreeView != null)
						t.Remove();
				shown.Clear();
				for (int i = 0; i < wanted.Count; i++)
				{
					shown.Add(wanted[i]);
					if (expanded[i] && !wanted[i].IsExpanded)
						wanted[i].Expand();
				}
			}
			finally
			{
				tree?.EndInternalChange();
			}
			ParentNode?.treeNode.UpdateFromOwner();
		}

		internal void OnNodeTextChanged(UltraTreeNode node)
		{
			UltraTree tree = Control;
			if (GetComparer() == null)
				return;
			if (tree != null && tree.IsUpdating)
				tree.SortPending = true;
			else
				Sort();
		}

		internal void OnNodeVisibleChanged(UltraTreeNode node)
		{
			RebuildShown();
		}

		sealed class TextComparer : IComparer
		{
			internal static readonly TextComparer Instance = new TextComparer();

			public int Compare(object x, object y)
			{
				return string.Compare(((UltraTreeNode)x).Text, ((UltraTreeNode)y).Text, StringComparison.CurrentCultureIgnoreCase);
			}
		}

		sealed class ReverseComparer : IComparer
		{
			readonly IComparer inner;

			internal ReverseComparer(IComparer inner)
			{
				this.inner = inner;
			}

			public int Compare(object x, object y) => inner.Compare(y, x);
		}

		#endregion
	}
}
