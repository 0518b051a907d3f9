// Stands in for ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle: the line of a border or
// underline that an indicator draws.
namespace ActiproSoftware.SyntaxEditor
{
	public enum HighlightingStyleLineStyle
	{
		Default,
		Solid,
		Dot,
		Dash,
		Wave,
	}
}
