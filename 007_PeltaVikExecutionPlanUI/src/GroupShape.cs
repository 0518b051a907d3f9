using System;
using System.Drawing;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for GroupShape.
	/// </summary>
	internal class GroupShape : Shape {
		/// <summary>
		/// Groups child shapes and lays them out as stacked (Fill), side by side (Horizontal) or
		/// one above another (Vertical).
		/// </summary>
		private LayoutType		layoutType;
		private ShapeCollection	shapes;

		public delegate void	ShapeAddedHandler(object sender, ShapeAddedEventArgs e);
		[field: NonSerializedAttribute()]
		public event ShapeAddedHandler ShapeAdded;

		public delegate void	ShapeRemovedHandler(object sender, ShapeRemovedEventArgs e);
		[field: NonSerializedAttribute()]
		public event ShapeRemovedHandler ShapeRemoved;

		/// <summary>
		/// Specifies whether or not to highlight the shape as hot-tracked.
		/// </summary>
		public override bool HotTracked {
			get {
				return base.HotTracked;
			}
			set {
				base.HotTracked = value;
				// Hot-tracking is pushed down to every child so the whole group highlights
				// together.
				foreach (Shape shape in this.Shapes) {
					shape.HotTracked = value;
				}
			}
		}

		/// <summary>
		/// Gets and sets the layout type
		/// </summary>
		public LayoutType LayoutType {
			get {
				return this.layoutType;
			}
			set {
				if (value != this.layoutType) {
					this.layoutType = value;
					this.UpdateDefaultSize();
					this.SetIsArranged(false);
				}
			}
		}

		/// <summary>
		/// Gets and sets the collection of shapes
		/// </summary>
		public ShapeCollection Shapes {
			get {
				if (null == this.shapes) {
					// Creating the collection through the setter, rather than the field, attaches
					// this group as the collection's parent.
					this.Shapes = new ShapeCollection();
				}
				return this.shapes;
			}
			set {
				if (null != this.shapes) {
					// The old collection is detached first, so it no longer reports changes to
					// this group.
					this.shapes.SetParent(null);
				}
				this.shapes			= value;
				if (null != this.shapes) {
					this.shapes.SetParent(this);
				}
				this.UpdateDefaultSize();
			}
		}

		public GroupShape() : this(LayoutType.Fill) {
		}

		public GroupShape(LayoutType layoutType) {
			this.LayoutType			= layoutType;
		}

		/// <summary>
		/// Arranges the shape's position and size.
		/// </summary>
		/// <param name="location">
		/// A System.Drawing.Point value containing the coordinates of the 
		/// upper-left corner of the shape's bounding rectangle.
		/// </param>
		/// <param name="displaySize">
		/// A System.Drawing.Size value containing the size of the area
		/// available to the shape.
		/// </param>
		public override void ArrangeShape(Point location, Size displaySize) {
			Size size				= this.Size;

			// With no display area, no own size or no children, arranging does nothing and
			// IsArranged stays unchanged.
			if (Size.Empty == displaySize) {
				return;
			}
			if (Size.Empty == size) {
				return;
			}
			if (0 == this.Shapes.Count) {
				return;
			}

			// Alignment applies only when the group is smaller than the area. For example, a width
			// of 100 centred in 300 moves X right by 150 - 50 = 100.
			if (size.Width < displaySize.Width) {
				if (Alignment.Center == this.HorizontalAlignment) {
					location.X	= location.X + (displaySize.Width / 2) - (size.Width / 2);
				}
				else if (Alignment.Far == this.HorizontalAlignment) {
					location.X	= location.X + displaySize.Width - size.Width;
				}
			}

			if (size.Height < displaySize.Height) {
				if (Alignment.Center == this.VerticalAlignment) {
					location.Y	= location.Y + (displaySize.Height / 2) - (size.Height / 2);
				}
				else if (Alignment.Far == this.VerticalAlignment) {
					location.Y	= location.Y + displaySize.Height - size.Height;
				}
			}

			this.Location			= location;
			// In Fill every child gets the whole group area. In Horizontal and Vertical each child
			// keeps its own width or height and the next child is placed right after it.
			if (LayoutType.Fill == this.LayoutType) {
				foreach (Shape shape in this.Shapes) {
					shape.ArrangeShape(location, size);
				}
			}
			else if (LayoutType.Horizontal == this.LayoutType) {
				foreach (Shape shape in this.Shapes) {
					shape.ArrangeShape(location, new Size(shape.Size.Width, size.Height));
					location.X	= location.X + shape.Size.Width;
				}
			}
			else if (LayoutType.Vertical == this.LayoutType) {
				foreach (Shape shape in this.Shapes) {
					shape.ArrangeShape(location, new Size(size.Width, shape.Size.Height));
					location.Y	= location.Y + shape.Size.Height;
				}
			}
			this.SetIsArranged(true);
		}

		/// <summary>
		/// Draws the shape when it needs to repaint.
		/// </summary>
		/// <param name="g">
		/// A System.Drawing.Graphics object used to draw the shape.
		/// </param>
		/// <param name="clipRectangle">
		/// A System.Drawing.Rectangle that represents the clip region to be repainted.
		/// </param>
		public override void DrawShape(Graphics g, Rectangle clipRectangle) {
			// Drawing arranges the group lazily if a size or layout change has marked it
			// unarranged.
			if (false == this.IsArranged) {
				this.ArrangeShape();
			}

			// Get the bounding rectangle
			Rectangle rectangle		= new Rectangle(this.Location, this.Size);

			// Use the clipRectangle to check against whether the shape needs to be repainted
			if (Rectangle.Empty != clipRectangle) {
				if (false == clipRectangle.IntersectsWith(rectangle)) {
					return;
				}
			}

			// Draw all child shape in the group
			foreach (Shape shape in this.Shapes) {
				shape.DrawShape(g, clipRectangle);
			}
		}

		public override Shape FindShape(Point point, Type tagType) {
			Shape result			= null;

			Rectangle rectangle		= new Rectangle(this.Location, this.Size);
			if (rectangle.Contains(point)) {
				// A group whose tag matches the requested type wins over its children. Otherwise
				// the first child that reports a hit is returned.
				if (null != this.Tag && this.Tag.GetType() == tagType) {
					result			= this;
				}
				else {
					foreach (Shape shape in this.Shapes) {
						if (null != shape) {
							result	= shape.FindShape(point, tagType);
							if (null != result) {
								break;
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Computes the default size of the group from its child shapes
		/// according to the layout type.
		/// </summary>
		public override void UpdateDefaultSize() {
			// Fill takes the largest child width and height. Horizontal sums widths and keeps the
			// tallest height. Vertical keeps the widest width and sums heights.
			if (0 == this.Shapes.Count) {
				this.SetDefaultSize(Size.Empty);
				return;
			}

			int width				= 0;
			int height				= 0;
			if (LayoutType.Fill == this.LayoutType) {
				foreach (Shape shape in this.Shapes) {
					Size size		= shape.Size;
					if (width < size.Width) {
						width		= size.Width;
					}
					if (height < size.Height) {
						height		= size.Height;
					}
				}
			}
			else if (LayoutType.Horizontal == this.LayoutType) {
				foreach (Shape shape in this.Shapes) {
					Size size		= shape.Size;
					width			+= size.Width;
					if (height < size.Height) {
						height		= size.Height;
					}
				}
			}
			else if (LayoutType.Vertical == this.LayoutType) {
				foreach (Shape shape in this.Shapes) {
					Size size		= shape.Size;
					if (width < size.Width) {
						width		= size.Width;
					}
					height			+= size.Height;
				}
			}
			this.SetDefaultSize(new Size(width, height));
		}

		public virtual Shape FindShape(string key) {
			// The direct children are searched first, then nested groups depth-first, and the
			// first match is returned.
			Shape result			= this.Shapes.GetByKey(key);
			if (null == result) {
				foreach (Shape shape in this.Shapes) {
					GroupShape groupShape = shape as GroupShape;
					if (null != groupShape) {
						result		= groupShape.FindShape(key);
					}
					if (null != result) {
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Any change to the children recomputes the size and forces a new arrangement on the next
		/// draw.
		/// </summary>
		protected internal virtual void OnShapeAdded(ShapeAddedEventArgs e) {
			if (null != this.ShapeAdded) {
				this.ShapeAdded(this, e);
			}
			this.UpdateDefaultSize();
			this.SetIsArranged(false);
		}

		protected internal virtual void OnShapeAdded(Shape shape) {
			this.OnShapeAdded(new ShapeAddedEventArgs(shape));
		}

		protected internal virtual void OnShapeRemoved(ShapeRemovedEventArgs e) {
			if (null != this.ShapeRemoved) {
				this.ShapeRemoved(this, e);
			}
			this.UpdateDefaultSize();
			this.SetIsArranged(false);
		}

		protected internal virtual void OnShapeRemoved(Shape shape) {
			this.OnShapeRemoved(new ShapeRemovedEventArgs(shape));
		}
	}
}
