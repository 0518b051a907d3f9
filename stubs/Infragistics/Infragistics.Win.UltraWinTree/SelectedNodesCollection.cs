// Stands in for Infragistics.Win.UltraWinTree.SelectedNodesCollection: the nodes selected in a tree
// (several at once under SelectType.Extended). The tree's live collection changes the selection
// (raising the select events); a copy (as handed to SelectEventArgs or dragged) is only a list.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinTree
{
	[Serializable]
	public partial class SelectedNodesCollection : IEnumerable
	{
		readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();
		[NonSerialized] readonly UltraTree tree;

		internal SelectedNodesCollection(UltraTree tree)
		{
			this.tree = tree;
		}

		internal SelectedNodesCollection(IEnumerable<UltraTreeNode> nodes)
		{
			this.nodes.AddRange(nodes);
		}

		internal List<UltraTreeNode> List => nodes;

		public int Count => nodes.Count;

		public UltraTreeNode this[int index] => nodes[index];

		public bool Contains(UltraTreeNode node) => nodes.Contains(node);

		/// <summary>Selects no node.</summary>
		public void Clear()
		{
			if (tree != null)
				tree.SelectNodes(new UltraTreeNode[0], false, true);
			else
				nodes.Clear();
		}

		/// <summary>Orders the nodes as they stand in the tree (top to bottom, parents before children).</summary>
		public void SortByPosition()
		{
			nodes.Sort(ComparePosition);
		}

		internal static int ComparePosition(UltraTreeNode a, UltraTreeNode b)
		{
			if (a == b)
				return 0;
			List<UltraTreeNode> pathA = Path(a), pathB = Path(b);
			for (int i = 0; i < pathA.Count && i < pathB.Count; i++)
			{
				if (pathA[i] != pathB[i])
					return pathA[i].Index.CompareTo(pathB[i].Index);
			}
			return pathA.Count.CompareTo(pathB.Count);
		}

		static List<UltraTreeNode> Path(UltraTreeNode node)
		{
			List<UltraTreeNode> path = new List<UltraTreeNode>();
			for (; node != null; node = node.Parent)
				path.Insert(0, node);
			return path;
		}

		public NodeEnumerator GetEnumerator() => new NodeEnumerator(nodes.ToArray());

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		internal UltraTreeNode[] ToArray() => nodes.ToArray();
	}
}
