// Stands in for ActiproSoftware.Wizard.WizardWelcomePage: a page without the header band (a
// welcome or a completion page), with a watermark image down its left side.
namespace ActiproSoftware.Wizard
{
	using System.Drawing;
	using System.Windows.Forms;

	public class WizardWelcomePage : WizardPage
	{
		private Image watermarkImage;

		public WizardWelcomePage()
		{
			IsInteriorPage = false;
		}

		public Image WatermarkImage
		{
			get { return watermarkImage; }
			set
			{
				watermarkImage = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (watermarkImage != null)
			{
				int width = (Wizard != null) ? Wizard.Renderer.WatermarkWidth : 164;
				e.Graphics.DrawImage(watermarkImage, new Rectangle(0, 0, width, Height));
			}
		}
	}
}
