// Stands in for ActiproSoftware.Drawing.BackgroundFill: how a control's background is painted.
namespace ActiproSoftware.Drawing
{
	using System.Drawing;

	public abstract class BackgroundFill
	{
		/// <summary>Paints the background into a rectangle.</summary>
		public abstract void Draw(Graphics graphics, Rectangle bounds);
	}
}
