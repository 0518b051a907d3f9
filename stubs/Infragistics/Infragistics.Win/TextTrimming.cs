// Stands in for Infragistics.Win.TextTrimming: how text that does not fit is cut (the System.Drawing.StringTrimming values).
namespace Infragistics.Win
{
	public enum TextTrimming
	{
		Default,
		Character,
		Word,
		EllipsisCharacter,
		EllipsisWord,
		EllipsisPath
	}
}
