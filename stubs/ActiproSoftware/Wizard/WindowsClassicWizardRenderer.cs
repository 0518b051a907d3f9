// Stands in for ActiproSoftware.Wizard.WindowsClassicWizardRenderer: the look of a wizard (the
// white header band of interior pages, the watermark column of welcome pages, the button bar).
namespace ActiproSoftware.Wizard
{
	using System.Drawing;

	public class WindowsClassicWizardRenderer
	{
		public Color HeaderBackColor { get; set; } = SystemColors.Window;

		public Color ButtonBarBackColor { get; set; } = SystemColors.Control;

		public int HeaderHeight { get; set; } = 60;

		public int WatermarkWidth { get; set; } = 164;
	}
}
