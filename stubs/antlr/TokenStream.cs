// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the token stream a lexer offers and the
// token buffer that gives a parser its lookahead over it.
using System.Collections.Generic;

namespace antlr
{
	/// <summary>
	/// A source of tokens; after the last one it keeps returning end-of-file tokens.
	/// </summary>
	public interface TokenStream
	{
		IToken nextToken();
	}

	/// <summary>
	/// Reads tokens from a stream as far ahead as the parser looks. LT(1) is the next token.
	/// </summary>
	public class TokenBuffer
	{
		protected TokenStream input;

		private List<IToken> queue = new List<IToken>();
		private int offset;

		public TokenBuffer(TokenStream input)
		{
			this.input = input;
		}

		public virtual int LA(int i)
		{
			return this.LT(i).Type;
		}

		public virtual IToken LT(int i)
		{
			this.fill(i);
			return this.queue[this.offset + i - 1];
		}

		public virtual void consume()
		{
			this.fill(1);
			this.offset++;
			// Consumed tokens are not read again, so they are dropped now and then.
			if (this.offset >= 64)
			{
				this.queue.RemoveRange(0, this.offset);
				this.offset = 0;
			}
		}

		private void fill(int amount)
		{
			while (this.queue.Count < this.offset + amount)
			{
				this.queue.Add(this.input.nextToken());
			}
		}
	}
}
