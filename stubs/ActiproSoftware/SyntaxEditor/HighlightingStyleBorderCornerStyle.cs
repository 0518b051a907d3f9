// Stands in for ActiproSoftware.SyntaxEditor.HighlightingStyleBorderCornerStyle: the corners of a
// border that an indicator draws.
namespace ActiproSoftware.SyntaxEditor
{
	public enum HighlightingStyleBorderCornerStyle
	{
		Square,
		Rounded,
	}
}
