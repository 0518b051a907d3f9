// Stands in for Infragistics.Win.HAlign: horizontal alignment of text or an image.
namespace Infragistics.Win
{
	public enum HAlign
	{
		Default,
		Center,
		Right
	}
}
