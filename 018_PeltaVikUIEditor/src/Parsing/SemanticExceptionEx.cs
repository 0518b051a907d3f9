using antlr;

namespace PeltaVik.Parsing
{
	/// <summary>
	/// Semantic error that knows the text it is about, so the editor can mark that text.
	/// </summary>
	public class SemanticExceptionEx : SemanticException
	{
		public SemanticExceptionEx(string message, string text, int line, int column) : base(message, null, line, column)
		{
			this.Text = text ?? string.Empty;
		}

		public string Text { get; private set; }
	}
}
