namespace PeltaVik.UI.Editor
{
	/// <summary>
	/// Line terminators written when the document text is saved.
	/// </summary>
	public enum LineTerminatorType
	{
		CarriageReturnLineFeed,
		LineFeed
	}
}
