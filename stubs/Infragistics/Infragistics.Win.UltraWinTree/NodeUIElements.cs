// Stands in for the elements of Infragistics.Win.UltraWinTree that make up a node's row:
// UltraTreeNodeUIElement (the row), PreNodeAreaUIElement (the indent left of the node, holding the
// ExpansionIndicatorUIElement), CheckIndicatorUIElement, NodeClientAreaUIElement (image and text)
// and NodeTextUIElement. Each has the node as its context.
namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeNodeUIElement : UIElement
	{
		public UltraTreeNodeUIElement(UIElement parent, UltraTreeNode node)
			: base(parent)
		{
			Context = node;
		}

		public UltraTreeNode Node => (UltraTreeNode)Context;
	}

	public partial class PreNodeAreaUIElement : UIElement
	{
		public PreNodeAreaUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class ExpansionIndicatorUIElement : UIElement
	{
		public ExpansionIndicatorUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class CheckIndicatorUIElement : UIElement
	{
		public CheckIndicatorUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class NodeClientAreaUIElement : UIElement
	{
		public NodeClientAreaUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class NodeImageUIElement : UIElement
	{
		public NodeImageUIElement(UIElement parent)
			: base(parent)
		{
		}
	}

	public partial class NodeTextUIElement : UIElement
	{
		public NodeTextUIElement(UIElement parent, UltraTreeNode node)
			: base(parent)
		{
			Context = node;
		}
	}
}
