using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for LineShape.
	/// </summary>
	internal class LineShape : Shape {
		/// <summary>
		/// Draws an arrow from the left middle of the source shape to the target shape. If the
		/// target lies entirely above the source, the arrow ends at the target's bottom centre;
		/// otherwise it ends at the target's right middle.
		/// </summary>
		private Shape sourceShape;
		private Shape targetShape;

		/// <summary>
		/// Gets and sets whether the shape supports auto-sizing.
		/// </summary>
		public override bool AutoSize {
			// The line's bounds come from its two end shapes, so auto-sizing is never allowed.
			get {
				return false;
			}
			set {
				if (value) {
					throw new InvalidOperationException("PaddingShape does not support auto-sizing.");
				}
			}
		}

		/// <summary>
		/// Gets the default size of a shape.
		/// </summary>
		public override Size DefaultSize {
			get {
				return this.Size;
			}
		}

		public Shape SourceShape {
			get {
				return this.sourceShape;
			}
			set {
				this.sourceShape	= value;
			}
		}

		public Shape TargetShape {
			get {
				return this.targetShape;
			}
			set {
				this.targetShape	= value;
			}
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
			this.DrawLine(g);
		}

		/// <summary>
		/// Finds the shape that contains the specified point.
		/// </summary>
		/// <param name="point">
		/// A System.Drawing.Point object representing the location to check.
		/// </param>
		/// <param name="tagType">
		/// A Type object that is used to find specified shape containing a 
		/// assigned object of the same type.
		/// </param>
		public override Shape FindShape(Point point, Type tagType) {
			// Hit testing repeats the geometry used in DrawLine, so both must change together.
			if (null == this.sourceShape || null == this.targetShape) {
				return null;
			}

			Rectangle sourceRectangle	= new Rectangle(this.SourceShape.Location, this.SourceShape.Size);
			Rectangle targetRectangle	= new Rectangle(this.TargetShape.Location, this.TargetShape.Size);
			Point startPoint			= new Point(sourceRectangle.Left, sourceRectangle.Top + sourceRectangle.Height / 2);
			Point endPoint				= (targetRectangle.Bottom <= sourceRectangle.Top) ? new Point(targetRectangle.Left + targetRectangle.Width / 2, targetRectangle.Bottom) : new Point(targetRectangle.Right, targetRectangle.Top + targetRectangle.Height / 2);

			if (null == this.Tag || this.Tag.GetType() != tagType) {
				return null;
			}

			// Get the appearance
			Appearance appearance		= this.GetAppearance();
			// The arrow head size grows with the line width. For example, a width of 2 gives a
			// head 11 long and 7 half-wide.
			int length					= (9 + appearance.LineLineWidth);
			int height					= (5 + appearance.LineLineWidth);

			// Create a temporary graphics path to get the outline of the shape
			if (FillStyle.None != appearance.LineFillStyle) {
				// When an arrow head is drawn, the line stops at the head's base instead of at its
				// tip, so it does not run through the head.
				int	adjustX				= 0;
				if (FillStyle.None != appearance.BackFillStyle || FillStyle.None != appearance.ForeFillStyle) {
					adjustX				= length;
				}
				GraphicsPath path		= new GraphicsPath();
				if (targetRectangle.Bottom <= sourceRectangle.Top) {
					// This is an elbow: horizontal to the target's centre X, then vertical up to
					// the target's bottom.
					path.AddLine(startPoint.X, startPoint.Y, endPoint.X, startPoint.Y);
					path.AddLine(endPoint.X, startPoint.Y, endPoint.X, endPoint.Y + adjustX);
				}
				else {
					path.AddLine(startPoint.X, startPoint.Y, endPoint.X + adjustX, endPoint.Y);
				}
				Pen pen				= new Pen(Color.Black, appearance.LineLineWidth);
				// Widening by the pen width makes a thin line hittable along its whole drawn
				// thickness.
				path.Widen(pen);
				bool result			= path.IsVisible(point);
				pen.Dispose();
				path.Dispose();
				if (result) {
					return this;
				}
			}

			if (FillStyle.None != appearance.BackFillStyle || FillStyle.None != appearance.ForeFillStyle) {
				// Create a temporary graphics path to get the outline of the shape
				GraphicsPath path		= new GraphicsPath();
				if (targetRectangle.Bottom <= sourceRectangle.Top) {
					path.AddLine(endPoint.X, endPoint.Y, endPoint.X + height, endPoint.Y + length);
					path.AddLine(endPoint.X + height, endPoint.Y + length, endPoint.X - height, endPoint.Y + length);
					path.AddLine(endPoint.X - height, endPoint.Y + length, endPoint.X, endPoint.Y);
				}
				else {
					path.AddLine(endPoint.X, endPoint.Y, endPoint.X + length, endPoint.Y - height);
					path.AddLine(endPoint.X + length, endPoint.Y - height, endPoint.X + length, endPoint.Y + height);
					path.AddLine(endPoint.X + length, endPoint.Y + height, endPoint.X, endPoint.Y);
				}
				path.CloseFigure();
				// The outline pen widens the head's hit area only when an outline is drawn.
				if (FillStyle.None != appearance.ForeFillStyle) {
					Pen pen			= new Pen(Color.Black, appearance.ForeLineWidth);
					path.Widen(pen);
					pen.Dispose();
				}
				bool result			= path.IsVisible(point);
				path.Dispose();
				if (result) {
					return this;
				}
			}

			return null;
		}

		public void DrawLine(Graphics g) {
			if (null == this.sourceShape || null == this.targetShape) {
				return;
			}

			Rectangle sourceRectangle	= new Rectangle(this.sourceShape.Location, this.sourceShape.Size);
			Rectangle targetRectangle	= new Rectangle(this.targetShape.Location, this.targetShape.Size);
			Point startPoint		= new Point(sourceRectangle.Left, sourceRectangle.Top + sourceRectangle.Height / 2);
			Point endPoint			= (targetRectangle.Bottom <= sourceRectangle.Top) ? new Point(targetRectangle.Left + targetRectangle.Width / 2, targetRectangle.Bottom) : new Point(targetRectangle.Right, targetRectangle.Top + targetRectangle.Height / 2);

			// Antialiasing is set only for this line and restored afterwards, so other shapes keep
			// the caller's mode.
			SmoothingMode oldSmoothingMode	= g.SmoothingMode;
			g.SmoothingMode					= SmoothingMode.AntiAlias;

			// Get the appearance
			Appearance appearance			= this.GetAppearance();
			int length						= (9 + appearance.LineLineWidth);
			int height						= (5 + appearance.LineLineWidth);

			// Create a temporary graphics path to get the outline of the shape
			if (FillStyle.None != appearance.LineFillStyle) {
				int	adjustX					= 0;
				if (FillStyle.None != appearance.BackFillStyle || FillStyle.None != appearance.ForeFillStyle) {
					adjustX					= length;
				}
				GraphicsPath path		= new GraphicsPath();
				if (targetRectangle.Bottom <= sourceRectangle.Top) {
					path.AddLine(startPoint.X, startPoint.Y, endPoint.X, startPoint.Y);
					path.AddLine(endPoint.X, startPoint.Y, endPoint.X, endPoint.Y + adjustX);
				}
				else {
					path.AddLine(startPoint.X, startPoint.Y, endPoint.X + adjustX, endPoint.Y);
				}

				// Create the pen
				Pen pen						= new Pen(Color.Black, appearance.LineLineWidth);
				pen.Brush					= this.GetLineBrush(appearance, path.GetBounds());
				g.DrawPath(pen, path);
				// The brush assigned to the pen is disposed separately from the pen.
				pen.Brush.Dispose();
				pen.Dispose();
				path.Dispose();
			}

			if (FillStyle.None != appearance.BackFillStyle || FillStyle.None != appearance.ForeFillStyle) {
				// Create a temporary graphics path to get the outline of the shape
				GraphicsPath path		= new GraphicsPath();
				if (targetRectangle.Bottom <= sourceRectangle.Top) {
					path.AddLine(endPoint.X, endPoint.Y, endPoint.X + height, endPoint.Y + length);
					path.AddLine(endPoint.X + height, endPoint.Y + length, endPoint.X - height, endPoint.Y + length);
					path.AddLine(endPoint.X - height, endPoint.Y + length, endPoint.X, endPoint.Y);
				}
				else {
					path.AddLine(endPoint.X, endPoint.Y, endPoint.X + length, endPoint.Y - height);
					path.AddLine(endPoint.X + length, endPoint.Y - height, endPoint.X + length, endPoint.Y + height);
					path.AddLine(endPoint.X + length, endPoint.Y + height, endPoint.X, endPoint.Y);
				}
				// Fill the interior inverted arrow
				path.CloseFigure();
				if (FillStyle.None != appearance.BackFillStyle) {
					Brush brush			= this.GetBackBrush(appearance, path.GetBounds());
					g.FillPath(brush, path);
					brush.Dispose();
				}

				if (FillStyle.None != appearance.ForeFillStyle) {
					Pen pen				= new Pen(Color.Black, appearance.ForeLineWidth);
					pen.Brush			= this.GetForeBrush(appearance, path.GetBounds());
					g.DrawPath(pen, path);
					pen.Brush.Dispose();
					pen.Dispose();
				}
				path.Dispose();
			}

			g.SmoothingMode		= oldSmoothingMode;
		}
	}
}
