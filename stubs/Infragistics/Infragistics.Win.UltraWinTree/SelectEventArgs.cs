// Stands in for Infragistics.Win.UltraWinTree.SelectEventArgs: the nodes selected after the
// selection of a tree changed.
using System;

namespace Infragistics.Win.UltraWinTree
{
	public partial class SelectEventArgs : EventArgs
	{
		public SelectEventArgs(SelectedNodesCollection newSelections)
		{
			NewSelections = newSelections;
		}

		public SelectedNodesCollection NewSelections { get; }
	}

	public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);
}
