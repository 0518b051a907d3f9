// Stands in for Infragistics.Win.UltraWinTree.ShowEditorButtons: when editor buttons of tree cells show.
namespace Infragistics.Win.UltraWinTree
{
	public enum ShowEditorButtons
	{
		Default,
		Always,
		Hover,
		Programmatic
	}
}
