// Part of the UltraWinTree stand-in (UltraTree): each node's text is drawn by the stub (the TreeView
// in OwnerDrawText mode) with the appearances its Override and the tree's resolve to, the
// selection of several nodes, and the DrawFilter asked at each phase; node images come from the
// resolved appearance or LeftImages.
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
	public partial class UltraTree
	{
		/// <summary>The appearance settings that apply to <paramref name="node"/> now, merged (node's over tree's, state over plain).</summary>
		internal AppearanceBase ResolveNodeAppearance(UltraTreeNode node)
		{
			Appearance merged = new Appearance();
			Merge(merged, treeOverride.PeekNodeAppearance);
			if (node.HasOverride)
				Merge(merged, node.Override.PeekNodeAppearance);
			if (node.Expanded)
			{
				Merge(merged, treeOverride.PeekExpandedNodeAppearance);
				if (node.HasOverride)
					Merge(merged, node.Override.PeekExpandedNodeAppearance);
			}
			return merged;
		}

		/// <summary>
		/// Only these properties carry over, unlike Infragistics' own appearance resolution, which
		/// merges every appearance property.
		/// </summary>
		static void Merge(AppearanceBase target, AppearanceBase source)
		{
			if (source == null)
				return;
			if (!source.BackColor.IsEmpty) target.BackColor = source.BackColor;
			if (!source.ForeColor.IsEmpty) target.ForeColor = source.ForeColor;
			if (!source.BorderColor.IsEmpty) target.BorderColor = source.BorderColor;
			if (source.Image != null) target.Image = source.Image;
			if (source.TextHAlign != HAlign.Default) target.TextHAlign = source.TextHAlign;
			if (source.TextVAlign != VAlign.Default) target.TextVAlign = source.TextVAlign;
			if (source.TextTrimming != TextTrimming.Default) target.TextTrimming = source.TextTrimming;
			FontData f = source.FontData;
			if (f.Bold != DefaultableBoolean.Default) target.FontData.Bold = f.Bold;
			if (f.SizeInPoints > 0) target.FontData.SizeInPoints = f.SizeInPoints;
		}

		/// <summary>The ImageList index of the image <paramref name="node"/> shows (its appearance's image, else its first LeftImage), -1 for none.</summary>
		internal int ResolveImageIndex(UltraTreeNode node)
		{
			object image = ResolveNodeAppearance(node).Image;
			if (image == null && node.LeftImages.Count > 0)
				image = node.LeftImages[0];
			return ImageIndexOf(image);
		}

		int ImageIndexOf(object image)
		{
			switch (image)
			{
				case int index:
					return index;
				case string key:
					return base.ImageList == null ? -1 : base.ImageList.Images.IndexOfKey(key);
				case Image picture:
					// An Image that is in no list joins the tree's ImageList under a key of its own.
					if (base.ImageList == null)
						base.ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
					string imageKey = "image:" + RuntimeHelpers.GetHashCode(picture);
					int found = base.ImageList.Images.IndexOfKey(imageKey);
					if (found < 0)
					{
						base.ImageList.Images.Add(imageKey, picture);
						found = base.ImageList.Images.IndexOfKey(imageKey);
					}
					return found;
				default:
					return -1;
			}
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			UltraTreeNode node = Owner(e.Node);
			if (node == null || e.Bounds.IsEmpty)
			{
				e.DrawDefault = true;
				base.OnDrawNode(e);
				return;
			}
			bool selected = selectedNodes.Contains(node) && (Focused || !HideSelection);
			bool active = ActiveNode == node;
			AppearanceBase resolved = ResolveNodeAppearance(node);
			if (active)
			{
				Merge(resolved, treeOverride.PeekActiveNodeAppearance);
				if (node.HasOverride)
					Merge(resolved, node.Override.PeekActiveNodeAppearance);
			}
			AppearanceData data = new AppearanceData
			{
				BackColor = resolved.BackColor,
				ForeColor = resolved.ForeColor.IsEmpty ? ForeColor : resolved.ForeColor,
				Font = e.Node.NodeFont ?? Font
			};
			if (selected)
			{
				AppearanceBase selectedAppearance = new Appearance();
				Merge(selectedAppearance, treeOverride.PeekSelectedNodeAppearance);
				if (node.HasOverride)
					Merge(selectedAppearance, node.Override.PeekSelectedNodeAppearance);
				data.BackColor = selectedAppearance.BackColor.IsEmpty ? SystemColors.Highlight : selectedAppearance.BackColor;
				data.ForeColor = selectedAppearance.ForeColor.IsEmpty ? SystemColors.HighlightText : selectedAppearance.ForeColor;
			}

			UltraTreeNodeUIElement row = controlUIElement.GetNodeElement(node);
			UIElement textElement = FindText(row);
			UIElementDrawParams drawParams = new UIElementDrawParams(textElement, e.Graphics, data);
			// Only the node's text element goes through the DrawFilter here, while Infragistics
			// asks the filter for every element it draws.
			DrawPhase phases = drawFilter == null ? DrawPhase.None : drawFilter.GetPhasesToFilter(ref drawParams);

			if ((phases & DrawPhase.BeforeDrawElement) != 0 && drawFilter.DrawElement(DrawPhase.BeforeDrawElement, ref drawParams))
				return;
			if ((phases & DrawPhase.AfterDrawAppearance) != 0 && drawFilter.DrawElement(DrawPhase.AfterDrawAppearance, ref drawParams))
				return;
			Rectangle bounds = e.Bounds;
			if (!((phases & DrawPhase.BeforeDrawBackColor) != 0 && drawFilter.DrawElement(DrawPhase.BeforeDrawBackColor, ref drawParams)))
			{
				Color back = data.BackColor.IsEmpty ? BackColor : data.BackColor;
				using (SolidBrush brush = new SolidBrush(back))
					e.Graphics.FillRectangle(brush, bounds);
			}
			if (!((phases & DrawPhase.BeforeDrawForeground) != 0 && drawFilter.DrawElement(DrawPhase.BeforeDrawForeground, ref drawParams)))
			{
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
				if (resolved.TextTrimming >= TextTrimming.EllipsisCharacter)
					flags |= TextFormatFlags.EndEllipsis;
				TextRenderer.DrawText(e.Graphics, e.Node.Text, data.Font ?? Font, bounds, data.ForeColor, flags);
				DrawRightImages(e.Graphics, node, bounds);
			}
			if (active && Focused && (e.State & TreeNodeStates.Focused) != 0)
				ControlPaint.DrawFocusRectangle(e.Graphics, bounds, data.ForeColor, data.BackColor.IsEmpty ? BackColor : data.BackColor);
			if ((phases & DrawPhase.AfterDrawElement) != 0)
				drawFilter.DrawElement(DrawPhase.AfterDrawElement, ref drawParams);
		}

		static UIElement FindText(UIElement element)
		{
			if (element is NodeTextUIElement)
				return element;
			foreach (UIElement child in element.ChildElements)
			{
				UIElement found = FindText(child);
				if (found != null)
					return found;
			}
			return null;
		}

		void DrawRightImages(Graphics g, UltraTreeNode node, Rectangle bounds)
		{
			if (node.RightImages.Count == 0 || base.ImageList == null)
				return;
			int x = bounds.Right + 2;
			foreach (object image in node.RightImages)
			{
				int index = ImageIndexOf(image);
				if (index < 0 || index >= base.ImageList.Images.Count)
					continue;
				Size size = base.ImageList.ImageSize;
				base.ImageList.Draw(g, x, bounds.Top + (bounds.Height - size.Height) / 2, index);
				x += size.Width + 2;
			}
		}
	}
}
