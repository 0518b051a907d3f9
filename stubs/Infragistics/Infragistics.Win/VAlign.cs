// Stands in for Infragistics.Win.VAlign: vertical alignment of text or an image.
namespace Infragistics.Win
{
	public enum VAlign
	{
		Default,
		Middle,
		Bottom
	}
}
