// Stands in for Infragistics.Win.UltraWinTree.NodeEnumerator: walks the nodes of a
// TreeNodesCollection (a copy taken when it starts, so nodes may be removed meanwhile).
using System;
using System.Collections;

namespace Infragistics.Win.UltraWinTree
{
	public partial class NodeEnumerator : IEnumerator, IDisposable
	{
		readonly UltraTreeNode[] nodes;
		int index = -1;

		internal NodeEnumerator(UltraTreeNode[] nodes)
		{
			this.nodes = nodes;
		}

		public UltraTreeNode Current => nodes[index];

		object IEnumerator.Current => Current;

		public bool MoveNext() => ++index < nodes.Length;

		public void Reset() => index = -1;

		public void Dispose()
		{
		}
	}
}
