// Stands in for Infragistics.Win.DefaultableBoolean: a yes/no setting that can also be left to its default.
namespace Infragistics.Win
{
	public enum DefaultableBoolean
	{
		Default,
		True,
		False
	}
}
