// Stands in for ActiproSoftware.SyntaxEditor.CaseSensitivity: how a pattern group matches case.
namespace ActiproSoftware.SyntaxEditor
{
	public enum CaseSensitivity
	{
		/// <summary>Matches the case of the pattern only.</summary>
		Sensitive,
		/// <summary>Matches any case.</summary>
		Insensitive,
		/// <summary>Matches any case, and re-cases the matched text to the pattern's case when the document auto-corrects case.</summary>
		AutoCorrect,
	}
}
