namespace PeltaVik.UI.Editor.MsSql
{
	/// <summary>
	/// Where keyword case is corrected: only in text inserted by IntelliPrompt, or in the entire
	/// document.
	/// </summary>
	public enum AutoCaseCorrectTarget
	{
		IntelliPromptOnly,
		EntireDocument
	}
}
