using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// A line of text drawn in its font with the fore brush of its appearance. Its default size is
	/// the measured size of the text, so changing the text or the font resizes the shape.
	/// </summary>
	internal class TextShape : Shape {
		private string		text		= string.Empty;
		private Font		font		= Control.DefaultFont;

		public virtual string Text {
			get {
				return this.text;
			}
			set {
				this.text			= value ?? string.Empty;
				this.UpdateDefaultSize();
			}
		}

		public virtual Font Font {
			get {
				return this.font;
			}
			set {
				this.font			= value ?? Control.DefaultFont;
				this.UpdateDefaultSize();
			}
		}

		public TextShape() : this(string.Empty) {
		}

		public TextShape(string text) {
			this.Text				= text;
		}

		public override void DrawShape(Graphics g, Rectangle clipRectangle) {
			Rectangle rectangle		= new Rectangle(this.Location, this.Size);
			if (0 == this.Text.Length) {
				return;
			}
			if (Rectangle.Empty != clipRectangle && false == clipRectangle.IntersectsWith(rectangle)) {
				return;
			}
			using (Brush brush = this.GetForeBrush(this.GetAppearance(), rectangle)) {
				g.DrawString(this.Text, this.Font, brush, rectangle);
			}
		}

		public override void UpdateDefaultSize() {
			if (0 == this.Text.Length) {
				this.SetDefaultSize(Size.Empty);
				return;
			}
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap)) {
				SizeF size			= g.MeasureString(this.Text, this.Font);
				this.SetDefaultSize(new Size((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height)));
			}
		}
	}
}
