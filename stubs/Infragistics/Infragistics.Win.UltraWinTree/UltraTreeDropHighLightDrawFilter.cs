// Stands in for Infragistics.Win.UltraWinTree.UltraTreeDropHighLightDrawFilter: the draw filter that
// shows, while nodes are dragged over a tree, where they would drop: the node under the mouse is
// highlighted (OnNode) or a line is drawn above or below it. Which of these a node allows is asked
// through QueryStateAllowedForNode.
using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTreeDropHighLightDrawFilter : IUIElementDrawFilter
	{
		public delegate void QueryStateAllowedForNodeEventHandler(object sender, QueryStateAllowedForNodeEventArgs e);

		/// <summary>The node asked about and the drop positions it allows (all of them unless a handler narrows them).</summary>
		public class QueryStateAllowedForNodeEventArgs : EventArgs
		{
			internal QueryStateAllowedForNodeEventArgs(UltraTreeNode node, UltraTreeDropLinePosition statesAllowed)
			{
				Node = node;
				StatesAllowed = statesAllowed;
			}

			public UltraTreeNode Node { get; }

			public UltraTreeDropLinePosition StatesAllowed { get; set; }
		}

		/// <summary>Raised when the highlight changed, so the tree is drawn again.</summary>
		public event EventHandler Invalidated;

		/// <summary>Raised for the node under the mouse to learn the drop positions it allows.</summary>
		public event QueryStateAllowedForNodeEventHandler QueryStateAllowedForNode;

		public UltraTreeNode DropHighLightNode { get; private set; }

		public UltraTreeDropLinePosition DropLinePosition { get; private set; }

		/// <summary>
		/// The height in pixels of the bands at the top and bottom of a node that mean a drop above or
		/// below it; 0 for a third of the node's height, a negative value for no bands.
		/// </summary>
		public int EdgeSensitivity { get; set; }

		static Color DropHighLightBackColor => SystemColors.Highlight;

		static Color DropHighLightForeColor => SystemColors.HighlightText;

		static Color DropLineColor => SystemColors.ControlText;

		const int DropLineWidth = 2;

		/// <summary>Highlights <paramref name="node"/> as the drop target for the mouse at <paramref name="point"/> (tree client coordinates).</summary>
		public void SetDropHighlightNode(UltraTreeNode node, Point point)
		{
			UltraTreeDropLinePosition position = UltraTreeDropLinePosition.None;
			if (node != null)
			{
				QueryStateAllowedForNodeEventArgs e = new QueryStateAllowedForNodeEventArgs(node, UltraTreeDropLinePosition.All);
				QueryStateAllowedForNode?.Invoke(this, e);
				// The handler may have changed EdgeSensitivity for this node.
				position = Allowed(PositionInNode(node, point), e.StatesAllowed, node, point);
			}
			if (position == UltraTreeDropLinePosition.None)
				node = null;
			if (node != DropHighLightNode || position != DropLinePosition)
			{
				DropHighLightNode = node;
				DropLinePosition = position;
				Invalidated?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>Removes the highlight.</summary>
		public void ClearDropHighlight()
		{
			SetDropHighlightNode(null, Point.Empty);
		}

		UltraTreeDropLinePosition PositionInNode(UltraTreeNode node, Point point)
		{
			Rectangle bounds = node.Bounds;
			int edge = EdgeSensitivity == 0 ? bounds.Height / 3 : EdgeSensitivity;
			if (edge > 0)
			{
				if (point.Y < bounds.Top + edge)
					return UltraTreeDropLinePosition.AboveNode;
				if (point.Y >= bounds.Bottom - edge)
					return UltraTreeDropLinePosition.BelowNode;
			}
			return UltraTreeDropLinePosition.OnNode;
		}

		/// <summary><paramref name="position"/> when allowed, else the nearest allowed one (None when none is).</summary>
		static UltraTreeDropLinePosition Allowed(UltraTreeDropLinePosition position, UltraTreeDropLinePosition allowed, UltraTreeNode node, Point point)
		{
			if ((allowed & position) != 0)
				return position;
			if (position == UltraTreeDropLinePosition.OnNode)
			{
				Rectangle bounds = node.Bounds;
				UltraTreeDropLinePosition half = point.Y < bounds.Top + bounds.Height / 2 ? UltraTreeDropLinePosition.AboveNode : UltraTreeDropLinePosition.BelowNode;
				if ((allowed & half) != 0)
					return half;
				if ((allowed & UltraTreeDropLinePosition.AboveNode) != 0)
					return UltraTreeDropLinePosition.AboveNode;
				if ((allowed & UltraTreeDropLinePosition.BelowNode) != 0)
					return UltraTreeDropLinePosition.BelowNode;
				return UltraTreeDropLinePosition.None;
			}
			return (allowed & UltraTreeDropLinePosition.OnNode) != 0 ? UltraTreeDropLinePosition.OnNode : UltraTreeDropLinePosition.None;
		}

		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			if (DropHighLightNode == null || !(drawParams.Element is NodeTextUIElement)
				|| drawParams.Element.GetContext(typeof(UltraTreeNode), true) != DropHighLightNode)
				return DrawPhase.None;
			return DropLinePosition == UltraTreeDropLinePosition.OnNode ? DrawPhase.AfterDrawAppearance : DrawPhase.AfterDrawElement;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			if (drawPhase == DrawPhase.AfterDrawAppearance && DropLinePosition == UltraTreeDropLinePosition.OnNode)
			{
				drawParams.AppearanceData.BackColor = DropHighLightBackColor;
				drawParams.AppearanceData.ForeColor = DropHighLightForeColor;
			}
			else if (drawPhase == DrawPhase.AfterDrawElement && drawParams.Graphics != null)
			{
				Rectangle rect = drawParams.ElementDrawingRect;
				int right = drawParams.Element.Control?.ClientSize.Width ?? rect.Right;
				int y = DropLinePosition == UltraTreeDropLinePosition.AboveNode ? rect.Top + DropLineWidth / 2 : rect.Bottom - 1 - DropLineWidth / 2;
				using (Pen pen = new Pen(DropLineColor, DropLineWidth))
				{
					drawParams.Graphics.DrawLine(pen, rect.Left, y, right, y);
					// Small ticks at the start of the line, as in a list's insert mark.
					drawParams.Graphics.DrawLine(pen, rect.Left, y - 3, rect.Left, y + 3);
				}
			}
			// Only decorates: the tree goes on drawing the element.
			return false;
		}
	}
}
