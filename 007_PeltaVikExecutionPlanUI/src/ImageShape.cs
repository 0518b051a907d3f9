/*
 * Draws an Icon or Image held in Image into the shape's bounds, and sizes the shape to the
 * picture's own size.
 */
using System.Drawing;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for ImageShape.
	/// </summary>
	internal class ImageShape : Shape {
		private object		image;

		public virtual object Image {
			get {
				return this.image;
			}
			set {
				this.image			= value;
				this.UpdateDefaultSize();
			}
		}

		/// <summary>
		/// The cast picks the Image constructor for a null picture.
		/// </summary>
		public ImageShape() : this((Image) null) {
		}

		public ImageShape(Image image) {
			this.Image				= image;
		}

		public override void DrawShape(Graphics g, Rectangle clipRectangle) {
			Rectangle rectangle		= new Rectangle(this.Location, this.Size);

			if (null == this.Image) {
				return;
			}
			if (Rectangle.Empty != clipRectangle) {
				if (false == clipRectangle.IntersectsWith(rectangle)) {
					return;
				}
			}
			// Icon does not derive from Image, so both casts are tried, Icon first; any other
			// object draws nothing and gives an empty default size.
			Icon icon				= this.Image as Icon;
			if (null != icon) {
				g.DrawIcon(icon, rectangle);
				return;
			}
			Image image				= this.Image as Image;
			if (null != image) {
				g.DrawImage(image, rectangle);
				return;
			}
		}

		public override void UpdateDefaultSize() {
			Icon icon = this.Image as Icon;
			if (null != icon) {
				this.SetDefaultSize(icon.Size);
				return;
			}
			Image image = this.Image as Image;
			if (null != image) {
				this.SetDefaultSize(image.Size);
				return;
			}
			this.SetDefaultSize(Size.Empty);
		}
	}
}
