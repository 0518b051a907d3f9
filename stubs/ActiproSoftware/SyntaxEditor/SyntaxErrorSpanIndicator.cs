// Stands in for ActiproSoftware.SyntaxEditor.SyntaxErrorSpanIndicator: marks a syntax error by
// underlining its text in red.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Drawing;

	public class SyntaxErrorSpanIndicator : SpanIndicator
	{
		public const string DefaultName = "SyntaxError";

		public SyntaxErrorSpanIndicator() : base(DefaultName)
		{
		}

		protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
		{
			resolver.ApplyUnderline(Color.Red, HighlightingStyleLineStyle.Wave);
		}
	}
}
