// Stands in for Infragistics.Win.UltraWinTree.ValidateLabelEditEventArgs: the text typed into a
// node's label before it is taken. Cancel rejects it (the node stays in edit mode); changing
// LabelEditText changes what is taken.
using System.ComponentModel;

namespace Infragistics.Win.UltraWinTree
{
	public partial class ValidateLabelEditEventArgs : CancelEventArgs
	{
		internal ValidateLabelEditEventArgs(UltraTreeNode node, string labelEditText)
		{
			Node = node;
			LabelEditText = labelEditText;
		}

		public UltraTreeNode Node { get; }

		public string LabelEditText { get; set; }
	}

	public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);
}
