using antlr;

namespace PeltaVik.Parsing
{
	/// <summary>
	/// Token stream over a lexer: a text the lexer cannot read comes out as a
	/// TokenStreamRecognitionException, which the parser records as an error.
	/// </summary>
	public class TokenStreamEx : TokenStream
	{
		private TokenStream input;

		public TokenStreamEx(TokenStream input)
		{
			this.input = input;
		}

		public virtual IToken nextToken()
		{
			try
			{
				return this.input.nextToken();
			}
			catch (RecognitionException ex)
			{
				throw new TokenStreamRecognitionException(ex);
			}
		}
	}
}
