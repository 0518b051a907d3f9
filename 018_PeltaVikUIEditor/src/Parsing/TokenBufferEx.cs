using antlr;

namespace PeltaVik.Parsing
{
	/// <summary>
	/// Lookahead buffer that keeps the last token it handed out, so the parser can end a context at
	/// the token it consumed last.
	/// </summary>
	public class TokenBufferEx : TokenBuffer
	{
		public TokenBufferEx(TokenStream input) : base(input)
		{
		}

		/// <summary>
		/// The token consumed last, or null before the first one.
		/// </summary>
		public IToken LastConsumedToken { get; private set; }

		public override void consume()
		{
			this.LastConsumedToken = this.LT(1);
			base.consume();
		}
	}
}
