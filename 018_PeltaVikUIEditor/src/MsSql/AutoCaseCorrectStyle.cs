namespace PeltaVik.UI.Editor.MsSql
{
	/// <summary>
	/// Case that keywords are corrected to; AsDefined keeps the case the language defines.
	/// </summary>
	public enum AutoCaseCorrectStyle
	{
		Upper,
		Lower,
		AsDefined
	}
}
