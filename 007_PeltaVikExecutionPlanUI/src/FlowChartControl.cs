/*
 * Hosts a tree of shapes in a scrolling control and paints it at an adjustable zoom. Assigning
 * GroupShape arranges the root from the origin and sizes the scroll area to the zoomed shape plus
 * a 20 pixel margin; changing Zoom resizes that area again. OnPaint shifts by the scroll offset,
 * scales by the zoom and asks the root to draw what the clip rectangle covers. OnKeyDown moves the
 * scroll bars from the keyboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for FlowChartControl.
	/// </summary>
	public class FlowChartControl : UserControl {
		private System.ComponentModel.IContainer components = null;

		private float		zoom			= 1.0f;
		private GroupShape	groupShape;

		public float Zoom {
			get {
				return this.zoom;
			}
			set {
				// Only a changed value does work, and it resizes the scroll area without
				// re-arranging the shapes. Example: a 400 by 300 root at zoom 1.5 gives a minimum
				// scroll size of 620 by 470.
				if (value != this.zoom) {
					this.zoom = value;
					if (null != this.groupShape) {
						Size displaySize		= this.groupShape.Size;
						displaySize.Width		= (int)(displaySize.Width * this.Zoom) + 20;
						displaySize.Height		= (int)(displaySize.Height * this.Zoom)  + 20;
						this.AutoScrollMinSize	= displaySize;
						this.Refresh();
					}
				}
			}
		}

		internal GroupShape GroupShape {
			get {
				return this.groupShape;
			}
			set {
				this.groupShape = value;
				if (null != this.groupShape) {
					Size displaySize		= this.groupShape.Size;
					displaySize.Width		= (int)(displaySize.Width * this.Zoom) + 20;
					displaySize.Height		= (int)(displaySize.Height * this.Zoom) + 20;
					// The root is arranged into the zoomed size including the margin, then placed
					// at the origin so painting starts at the top left.
					this.groupShape.ArrangeShape(new Point(0, 0), displaySize);
					this.groupShape.Location	= new Point(0, 0);
					this.AutoScrollMinSize		= displaySize;
					this.Refresh();
				}
			}
		}

		public FlowChartControl() {
			InitializeComponent();
			// Double buffering with all painting in WM_PAINT and user painting avoids flicker,
			// since OnPaint redraws everything itself.
			this.SetStyle(ControlStyles.DoubleBuffer,			true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint,	true);
			this.SetStyle(ControlStyles.UserPaint,				true);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (null != components) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Arrow, Home, End, page keys and Ctrl+Home or Ctrl+End are claimed as input keys so they
		/// reach OnKeyDown instead of moving focus. PageDown and PageUp have the same values as the
		/// Next and Prior cases handled there.
		/// </summary>
		protected override bool IsInputKey(Keys keyData) {
			switch (keyData)
			{
				case System.Windows.Forms.Keys.Down:
				case System.Windows.Forms.Keys.End:
				case System.Windows.Forms.Keys.Home:
				case System.Windows.Forms.Keys.Left:
				case System.Windows.Forms.Keys.PageDown:
				case System.Windows.Forms.Keys.PageUp:
				case System.Windows.Forms.Keys.Right:
				case System.Windows.Forms.Keys.Up:
				case System.Windows.Forms.Keys.End | System.Windows.Forms.Keys.Control:
				case System.Windows.Forms.Keys.Home | System.Windows.Forms.Keys.Control:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			// -1 marks an axis that the key does not move.
			int x = -1;
			int y = -1;
			switch (e.KeyData) {
				case System.Windows.Forms.Keys.Down:
					e.Handled = true;
					y = this.VerticalScroll.Value + this.VerticalScroll.SmallChange;
					break;
				case System.Windows.Forms.Keys.Left:
					e.Handled = true;
					x = this.HorizontalScroll.Value - this.HorizontalScroll.SmallChange;
					break;
				case System.Windows.Forms.Keys.Right:
					e.Handled = true;
					x = this.HorizontalScroll.Value + this.HorizontalScroll.SmallChange;
					break;
				case System.Windows.Forms.Keys.Up:
					e.Handled = true;
					y = this.VerticalScroll.Value - this.VerticalScroll.SmallChange;
					break;
				case System.Windows.Forms.Keys.Home | System.Windows.Forms.Keys.Control:
					e.Handled = true;
					x = this.HorizontalScroll.Minimum;
					y = this.VerticalScroll.Minimum;
					break;
				case System.Windows.Forms.Keys.Home:
					e.Handled = true;
					x = this.HorizontalScroll.Minimum;
					break;
				case System.Windows.Forms.Keys.End | System.Windows.Forms.Keys.Control:
					e.Handled = true;
					x = this.HorizontalScroll.Minimum;
					y = this.VerticalScroll.Maximum;
					break;
				case System.Windows.Forms.Keys.End:
					e.Handled = true;
					x = this.HorizontalScroll.Maximum;
					break;
				case System.Windows.Forms.Keys.Next:
					e.Handled = true;
					y = this.VerticalScroll.Value + this.VerticalScroll.LargeChange;
					break;
				case System.Windows.Forms.Keys.Prior:
					e.Handled = true;
					y = this.VerticalScroll.Value - this.VerticalScroll.LargeChange;
					break;
			}
			// New positions are clamped into the scroll bar range first, because Value rejects
			// values outside Minimum to Maximum.
			if (e.Handled) {
				if (-1 != x) {
					x = Math.Max(x, this.HorizontalScroll.Minimum);
					x = Math.Min(x, this.HorizontalScroll.Maximum);
					this.HorizontalScroll.Value	= x;
				}
				if (-1 != y) {
					y = Math.Max(y, this.VerticalScroll.Minimum);
					y = Math.Min(y, this.VerticalScroll.Maximum);
					this.VerticalScroll.Value	= y;
				}
				this.AdjustFormScrollbars(true);
				this.Refresh();
			}

			base.OnKeyDown(e);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			if (null == groupShape) {
				return;
			}

			// Get the graphics object
			Graphics g		= e.Graphics;
			// Translation is set before scaling, so shape coordinates are multiplied by the zoom
			// first and then shifted by the scroll offset in screen pixels.
			g.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
			g.ScaleTransform(this.Zoom, this.Zoom);

			try {
				// The clip rectangle is mapped back into shape coordinates by undoing the scroll
				// offset and then the zoom. Example: scroll position (0, -100), zoom 2 and clip
				// top 10 give 110, then 55.
				int bottom			= e.ClipRectangle.Bottom - this.AutoScrollPosition.Y;
				int left			= e.ClipRectangle.Left - this.AutoScrollPosition.X;
				int right			= e.ClipRectangle.Right - this.AutoScrollPosition.X;
				int top				= e.ClipRectangle.Top - this.AutoScrollPosition.Y;
				// Adjust the rectangle to cover the area being shown by the control
				bottom				= (int) (bottom / this.Zoom);
				left				= (int) (left / this.Zoom);
				right				= (int) (right / this.Zoom);
				top					= (int) (top / this.Zoom);

				Rectangle clipRectangle	= new Rectangle(left, top, (right - left), (bottom - top));
				Size size			= this.groupShape.Size;
				// An exception while drawing is swallowed, so a failing shape leaves the rest of
				// that paint undone without an error.
				this.groupShape.DrawShape(g, clipRectangle);
			}
			catch (Exception) {
			}
		}

		private void InitializeComponent() {
			this.AutoScroll				= true;
			this.AutoScrollMinSize		= new System.Drawing.Size(300, 200);
			this.Name					= "FlowChartControl";
			this.Size					= new System.Drawing.Size(214, 110);
		}
	}
}
