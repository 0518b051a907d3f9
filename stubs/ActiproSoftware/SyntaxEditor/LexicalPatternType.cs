// Stands in for ActiproSoftware.SyntaxEditor.LexicalPatternType: whether a pattern group's
// patterns are literal text or regular expressions.
namespace ActiproSoftware.SyntaxEditor
{
	public enum LexicalPatternType
	{
		Explicit,
		Regex,
	}
}
