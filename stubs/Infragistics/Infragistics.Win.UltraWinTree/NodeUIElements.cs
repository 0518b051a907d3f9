// Stands in for the elements of Infragistics.Win.UltraWinTree that make up a node's row:
// UltraTreeNodeUIElement (the row), PreNodeAreaUIElement (the indent left of the node, holding the
// ExpansionIndicatorUIElement), CheckIndicatorUIElement, NodeClientAreaUIElement (image and text)
// and NodeTextUIElement. Each has the node as its context.
namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeNodeUIElement : UIElement
	{
		internal UltraTreeNodeUIElement(UIElement parent, UltraTreeNode node)
			: base(parent)
		{
			Context = node;
		}
	}

	public partial class PreNodeAreaUIElement : UIElement
	{
		internal PreNodeAreaUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class ExpansionIndicatorUIElement : UIElement
	{
		internal ExpansionIndicatorUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class CheckIndicatorUIElement : UIElement
	{
		internal CheckIndicatorUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class NodeClientAreaUIElement : UIElement
	{
		internal NodeClientAreaUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class NodeImageUIElement : UIElement
	{
		internal NodeImageUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class NodeTextUIElement : UIElement
	{
		internal NodeTextUIElement(UIElement parent, UltraTreeNode node)
			: base(parent)
		{
			Context = node;
		}
	}
}
