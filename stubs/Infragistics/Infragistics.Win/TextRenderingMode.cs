// Stands in for Infragistics.Win.TextRenderingMode: whether text is drawn with GDI (TextRenderer) or GDI+ (Graphics.DrawString).
namespace Infragistics.Win
{
	public enum TextRenderingMode
	{
		Default,
		GDI,
		GDIPlus
	}
}
