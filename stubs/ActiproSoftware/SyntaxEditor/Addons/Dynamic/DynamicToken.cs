// Stands in for ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicToken: a token that a language
// made when it split a document's text, with the language and the pattern that matched it.
namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
	public class DynamicToken : IToken
	{
		internal DynamicToken(string key, int startOffset, int endOffset, bool isWhitespace, IToken parentToken, HighlightingStyle style)
		{
			this.Key = key;
			this.StartOffset = startOffset;
			this.EndOffset = endOffset;
			this.IsWhitespace = isWhitespace;
			this.ParentToken = parentToken;
			this.HighlightingStyle = style;
		}

		public string Key { get; private set; }

		public int StartOffset { get; private set; }

		public int EndOffset { get; private set; }

		public int Length
		{
			get { return EndOffset - StartOffset; }
		}

		public bool IsDocumentEnd { get; internal set; }

		public bool IsWhitespace { get; private set; }

		public IToken ParentToken { get; private set; }

		public HighlightingStyle HighlightingStyle { get; private set; }

		/// <summary>The language that made the token, or null for a document without one.</summary>
		public SyntaxLanguage Language { get; internal set; }

		/// <summary>The pattern that matched the token, or null for default text and scope tokens.</summary>
		public LexicalPattern LexicalPattern { get; internal set; }

		/// <summary>The text this token should have when its pattern group re-cases words, or null.</summary>
		internal string CaseCorrectedText { get; set; }

		/// <summary>The key of the lexical state the token lies in.</summary>
		internal string LexicalStateKey { get; set; }
	}
}
