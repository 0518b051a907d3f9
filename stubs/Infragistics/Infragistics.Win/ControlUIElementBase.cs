// Stands in for Infragistics.Win.ControlUIElementBase: the element covering a whole control. It
// tracks the element the mouse last entered and draws the control into a Graphics.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public abstract partial class ControlUIElementBase : UIElement
	{
		readonly Control control;

		protected ControlUIElementBase(Control control)
			: base(null)
		{
			this.control = control;
			control.MouseMove += (s, e) => LastElementEntered = ElementFromPoint(e.Location);
			control.MouseLeave += (s, e) => LastElementEntered = null;
		}

		public override Control Control => control;

		public override Rectangle Rect
		{
			get => new Rectangle(Point.Empty, control.Size);
			set { }
		}

		/// <summary>The innermost element under the mouse as it last moved over the control (null once it left).</summary>
		public UIElement LastElementEntered { get; private set; }

		/// <summary>
		/// Draws the part <paramref name="invalidRect"/> of the control into <paramref name="g"/>
		/// (at the same place), through a bitmap of the control as it shows now.
		/// </summary>
		public void Draw(Graphics g, Rectangle invalidRect, bool doubleBuffer, AlphaBlendMode alphaBlendMode)
		{
			if (control.Width <= 0 || control.Height <= 0)
				return;
			using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
				g.DrawImage(bitmap, invalidRect, invalidRect, GraphicsUnit.Pixel);
			}
		}
	}
}
