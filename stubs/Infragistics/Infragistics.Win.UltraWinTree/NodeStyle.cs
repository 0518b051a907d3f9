// Stands in for Infragistics.Win.UltraWinTree.NodeStyle: how a node shows its check box (Override.NodeStyle): none, a check box (two or three states) or an option button (shown as a check box here, one checked among its siblings).
namespace Infragistics.Win.UltraWinTree
{
	public enum NodeStyle
	{
		Default,
		Standard,
		CheckBox,
		CheckBoxTriState,
		OptionButton
	}
}
