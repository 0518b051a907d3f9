// Stands in for Infragistics.Win.AlphaBlendMode: whether a control blends semi-transparent colours.
namespace Infragistics.Win
{
	public enum AlphaBlendMode
	{
		Default,
		Disabled,
		Standard
	}
}
