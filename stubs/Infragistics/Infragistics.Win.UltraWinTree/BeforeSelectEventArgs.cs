// Stands in for Infragistics.Win.UltraWinTree.BeforeSelectEventArgs: the nodes that are about to be
// selected; setting Cancel keeps the selection as it is.
using System.ComponentModel;

namespace Infragistics.Win.UltraWinTree
{
	public partial class BeforeSelectEventArgs : CancelEventArgs
	{
		internal BeforeSelectEventArgs(SelectedNodesCollection newSelections)
		{
			NewSelections = newSelections;
		}

		public SelectedNodesCollection NewSelections { get; }
	}
}
