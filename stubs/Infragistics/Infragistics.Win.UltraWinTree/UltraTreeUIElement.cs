// Stands in for Infragistics.Win.UltraWinTree.UltraTreeUIElement: the element of a whole tree. It
// builds the elements of a node's row from the TreeView's own geometry and hit testing.
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeUIElement : ControlUIElementBase
	{
		readonly UltraTree tree;

		internal UltraTreeUIElement(UltraTree tree)
			: base(tree)
		{
			this.tree = tree;
		}

		/// <summary>The element of <paramref name="node"/>'s row (a new one each call, as the tree's layout changes).</summary>
		internal UltraTreeNodeUIElement GetNodeElement(UltraTreeNode node)
		{
			ChildElements.Clear();
			return BuildNode(node);
		}

		UltraTreeNodeUIElement BuildNode(UltraTreeNode node)
		{
			Rectangle label = node.treeNode.Bounds;
			UltraTreeNodeUIElement row = new UltraTreeNodeUIElement(this, node)
			{
				Rect = new Rectangle(0, label.Top, tree.ClientSize.Width, label.Height)
			};
			int x = label.Left;
			int imageWidth = tree.ImageList != null ? tree.ImageList.ImageSize.Width + 3 : 0;
			int checkWidth = tree.CheckBoxes ? 16 : 0;
			int clientLeft = x - imageWidth;
			int preNodeRight = clientLeft - checkWidth;
			PreNodeAreaUIElement preNode = new PreNodeAreaUIElement(row)
			{
				Rect = new Rectangle(0, label.Top, System.Math.Max(0, preNodeRight), label.Height)
			};
			if (node.HasNodes || (node.HasOverride && node.Override.ShowExpansionIndicator == ShowExpansionIndicator.Always))
			{
				int indent = tree.Indent;
				new ExpansionIndicatorUIElement(preNode)
				{
					Rect = new Rectangle(System.Math.Max(0, preNodeRight - indent), label.Top, indent, label.Height)
				};
			}
			if (checkWidth > 0)
				new CheckIndicatorUIElement(row) { Rect = new Rectangle(preNodeRight, label.Top, checkWidth, label.Height) };
			NodeClientAreaUIElement client = new NodeClientAreaUIElement(row)
			{
				Rect = new Rectangle(clientLeft, label.Top, label.Right - clientLeft, label.Height)
			};
			if (imageWidth > 0)
				new NodeImageUIElement(client) { Rect = new Rectangle(clientLeft, label.Top, imageWidth, label.Height) };
			new NodeTextUIElement(client, node) { Rect = label };
			return row;
		}

		/// <summary>The innermost element at <paramref name="point"/>, as the TreeView's hit test places it.</summary>
		public override UIElement ElementFromPoint(Point point)
		{
			ChildElements.Clear();
			if (!Rect.Contains(point))
				return null;
			Rectangle client = tree.ClientRectangle;
			if (!client.Contains(point))
			{
				// Outside the client area but inside the control: the scroll bars (and border).
				ScrollBarUIElement scrollBar = new ScrollBarUIElement(this);
				scrollBar.Rect = point.X >= client.Right
					? new Rectangle(client.Right, 0, Rect.Width - client.Right, Rect.Height)
					: new Rectangle(0, client.Bottom, Rect.Width, Rect.Height - client.Bottom);
				return scrollBar;
			}
			TreeViewHitTestInfo hit = tree.HitTest(point);
			UltraTreeNode node = (hit.Node as NodeTreeNode)?.Owner;
			if (node == null)
				return this;
			UltraTreeNodeUIElement row = BuildNode(node);
			switch (hit.Location)
			{
				case TreeViewHitTestLocations.PlusMinus:
					return (UIElement)Find<ExpansionIndicatorUIElement>(row) ?? Find<PreNodeAreaUIElement>(row);
				case TreeViewHitTestLocations.Indent:
					return Find<PreNodeAreaUIElement>(row);
				case TreeViewHitTestLocations.StateImage:
					return Find<CheckIndicatorUIElement>(row) ?? (UIElement)row;
				case TreeViewHitTestLocations.Image:
					return (UIElement)Find<NodeImageUIElement>(row) ?? Find<NodeClientAreaUIElement>(row);
				case TreeViewHitTestLocations.Label:
					return Find<NodeTextUIElement>(row);
				default:
					return row;
			}
		}

		static T Find<T>(UIElement element) where T : UIElement
		{
			if (element is T found)
				return found;
			foreach (UIElement child in element.ChildElements)
			{
				T inner = Find<T>(child);
				if (inner != null)
					return inner;
			}
			return null;
		}
	}
}
