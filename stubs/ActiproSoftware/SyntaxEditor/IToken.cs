// Stands in for ActiproSoftware.SyntaxEditor.IToken: a token of a document, as its syntax language
// split the text (its key, offsets and the token that opened its lexical state).
namespace ActiproSoftware.SyntaxEditor
{
	public interface IToken
	{
		string Key { get; }

		int StartOffset { get; }

		int EndOffset { get; }

		int Length { get; }

		/// <summary>Whether this is the empty token that marks the end of the document.</summary>
		bool IsDocumentEnd { get; }

		/// <summary>Whether the token's text is whitespace only.</summary>
		bool IsWhitespace { get; }

		/// <summary>The token that started the lexical state this token lies in, or null in the language's default state.</summary>
		IToken ParentToken { get; }

		/// <summary>The style that colours the token, or null.</summary>
		HighlightingStyle HighlightingStyle { get; }
	}
}
