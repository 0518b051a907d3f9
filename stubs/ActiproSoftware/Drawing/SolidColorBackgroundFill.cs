// Stands in for ActiproSoftware.Drawing.SolidColorBackgroundFill: a background of one colour.
namespace ActiproSoftware.Drawing
{
	using System.Drawing;

	public class SolidColorBackgroundFill : BackgroundFill
	{
		public SolidColorBackgroundFill(Color color)
		{
			this.Color = color;
		}

		public Color Color { get; private set; }

		public override void Draw(Graphics graphics, Rectangle bounds)
		{
			using (Brush brush = new SolidBrush(Color))
				graphics.FillRectangle(brush, bounds);
		}
	}
}
