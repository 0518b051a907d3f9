// Stands in for Infragistics.Win.UIElement: a rectangle of a control (a node's text, an expansion
// indicator, a scroll bar, ...) in a tree of elements, with the object it shows (its context).
// The controls of this stub build these elements from the Windows Forms control's own hit testing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public abstract partial class UIElement
	{
		readonly List<UIElement> childElements = new List<UIElement>();

		protected UIElement(UIElement parent)
		{
			Parent = parent;
			parent?.childElements.Add(this);
		}

		internal UIElement Parent { get; }

		internal List<UIElement> ChildElements => childElements;

		/// <summary>The element's bounds in its control's client coordinates.</summary>
		public virtual Rectangle Rect { get; set; }

		/// <summary>The object the element shows (a node, a tool, ...), null for none.</summary>
		public virtual object Context { get; set; }

		/// <summary>The control the element belongs to.</summary>
		public virtual Control Control => Parent?.Control;

		/// <summary>
		/// The context of this element when it is a <paramref name="type"/>, else (when
		/// <paramref name="checkParentElementContexts"/>) that of the nearest parent that has one.
		/// </summary>
		public object GetContext(Type type, bool checkParentElementContexts)
		{
			for (UIElement element = this; element != null; element = checkParentElementContexts ? element.Parent : null)
			{
				if (element.Context != null && (type == null || type.IsInstanceOfType(element.Context)))
					return element.Context;
			}
			return null;
		}

		public object GetContext(Type type) => GetContext(type, false);

		/// <summary>The nearest parent element (or this one) of <paramref name="type"/>, null for none.</summary>
		public UIElement GetAncestor(Type type)
		{
			for (UIElement element = this; element != null; element = element.Parent)
				if (type.IsInstanceOfType(element))
					return element;
			return null;
		}

		/// <summary>The innermost element under <paramref name="point"/> (client coordinates), null when outside.</summary>
		public virtual UIElement ElementFromPoint(Point point)
		{
			if (!Rect.Contains(point))
				return null;
			for (int i = childElements.Count - 1; i >= 0; i--)
			{
				UIElement hit = childElements[i].ElementFromPoint(point);
				if (hit != null)
					return hit;
			}
			return this;
		}
	}
}
