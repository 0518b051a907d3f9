using System;
using System.Drawing;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for PaddingShape.
	/// </summary>
	internal class PaddingShape : Shape {
		/// <summary>
		/// Gets and sets whether the shape supports auto-sizing.
		/// </summary>
		public override bool AutoSize {
			// A fixed-size blank spacer used to pad layouts. It draws nothing.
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

		/// <summary>
		/// Initializes a new instance of the PaddingShape object.
		/// </summary>
		public PaddingShape() {
		}

		public PaddingShape(int width, int height) {
			this.Size				= new Size(width, height);
		}

		public PaddingShape(Size size) {
			this.Size				= size;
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
		}
	}
}
