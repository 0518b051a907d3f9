// Stands in for Infragistics.Win.Alpha: whether a part of an appearance is drawn opaque, transparent or at the AlphaLevel.
namespace Infragistics.Win
{
	public enum Alpha
	{
		Default,
		Opaque,
		Transparent,
		UseAlphaLevel
	}
}
