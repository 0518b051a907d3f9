// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the parser base that parsers derive from
// (LLkParser) with its shared input state: lookahead, consume and match over a token buffer.
using System;

namespace antlr
{
	/// <summary>
	/// What a parser and the parsers sharing its input have in common: the token buffer.
	/// </summary>
	public class ParserSharedInputState
	{
		public TokenBuffer input;
	}

	/// <summary>
	/// A parser with k tokens of lookahead, read through its token buffer.
	/// </summary>
	public class LLkParser
	{
		protected ParserSharedInputState inputState;
		protected int k;

		public LLkParser(ParserSharedInputState state, int k_)
		{
			this.inputState = state;
			this.k = k_;
		}

		public LLkParser(TokenBuffer tokenBuf, int k_) : this(new ParserSharedInputState(), k_)
		{
			this.setTokenBuffer(tokenBuf);
		}

		public LLkParser(TokenStream lexer, int k_) : this(new TokenBuffer(lexer), k_)
		{
		}

		/// <summary>Type of the i-th token ahead (1 is the next).</summary>
		public virtual int LA(int i)
		{
			return this.inputState.input.LA(i);
		}

		/// <summary>The i-th token ahead (1 is the next).</summary>
		public virtual IToken LT(int i)
		{
			return this.inputState.input.LT(i);
		}

		public virtual void consume()
		{
			this.inputState.input.consume();
		}

		/// <summary>Consumes the next token if it has type t, else throws.</summary>
		public virtual void match(int t)
		{
			if (this.LA(1) != t)
			{
				throw new MismatchedTokenException(this.LT(1), t);
			}
			this.consume();
		}

		public virtual void setTokenBuffer(TokenBuffer t)
		{
			this.inputState.input = t;
		}

		public virtual void reportError(RecognitionException ex)
		{
			Console.Error.WriteLine(ex);
		}
	}
}
