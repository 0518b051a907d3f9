// Stands in for Infragistics.Win.UltraWinTree.ValidateLabelEditEventArgs: the text typed into a
// node's label before it is taken. Cancel rejects it (the node stays in edit mode when
// StayInEditMode); changing LabelEditText changes what is taken.
using System.ComponentModel;

namespace Infragistics.Win.UltraWinTree
{
	public partial class ValidateLabelEditEventArgs : CancelEventArgs
	{
		public ValidateLabelEditEventArgs(UltraTreeNode node, string labelEditText)
		{
			Node = node;
			LabelEditText = labelEditText;
			StayInEditMode = true;
		}

		public UltraTreeNode Node { get; }

		public string LabelEditText { get; set; }

		public bool StayInEditMode { get; set; }
	}

	public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);
}
