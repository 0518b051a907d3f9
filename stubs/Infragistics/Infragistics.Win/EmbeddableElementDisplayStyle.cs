// Stands in for Infragistics.Win.EmbeddableElementDisplayStyle: the look of editors drawn inside controls.
namespace Infragistics.Win
{
	public enum EmbeddableElementDisplayStyle
	{
		Default,
		Office2007
	}
}
