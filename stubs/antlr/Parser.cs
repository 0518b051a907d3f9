// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the parser base that generated parsers
// derive from (LLkParser), its shared input state, and the match, lookahead and recovery calls
// generated rules make.
using System;
using antlr.collections.impl;

namespace antlr
{
	/// <summary>
	/// What a parser and the parsers sharing its input have in common: the token buffer, the depth
	/// of syntactic-predicate guessing (0 when not guessing) and the name of the file read.
	/// </summary>
	public class ParserSharedInputState
	{
		public TokenBuffer input;
		public int guessing;
		public string filename;
	}

	public abstract class Parser
	{
		protected ParserSharedInputState inputState;
		protected string[] tokenNames;

		protected Parser() : this(new ParserSharedInputState())
		{
		}

		protected Parser(ParserSharedInputState state)
		{
			this.inputState = state;
		}

		/// <summary>Type of the i-th token ahead (1 is the next).</summary>
		public abstract int LA(int i);

		/// <summary>The i-th token ahead (1 is the next).</summary>
		public abstract IToken LT(int i);

		public abstract void consume();

		public virtual string getFilename()
		{
			return this.inputState.filename;
		}

		public virtual void setTokenBuffer(TokenBuffer t)
		{
			this.inputState.input = t;
		}

		public virtual int mark()
		{
			return this.inputState.input.mark();
		}

		public virtual void rewind(int pos)
		{
			this.inputState.input.rewind(pos);
		}

		/// <summary>Consumes the next token if it has type t, else throws.</summary>
		public virtual void match(int t)
		{
			if (this.LA(1) != t)
			{
				throw new MismatchedTokenException(this.tokenNames, this.LT(1), t, false, this.getFilename());
			}
			this.consume();
		}

		/// <summary>Consumes the next token if its type is in the set, else throws.</summary>
		public virtual void match(BitSet b)
		{
			if (!b.member(this.LA(1)))
			{
				throw new MismatchedTokenException(this.tokenNames, this.LT(1), b, false, this.getFilename());
			}
			this.consume();
		}

		/// <summary>Consumes the next token unless it has type t, in which case it throws.</summary>
		public virtual void matchNot(int t)
		{
			if (this.LA(1) == t)
			{
				throw new MismatchedTokenException(this.tokenNames, this.LT(1), t, true, this.getFilename());
			}
			this.consume();
		}

		/// <summary>Consumes tokens up to (not including) one of type tokenType or the end of file.</summary>
		public virtual void consumeUntil(int tokenType)
		{
			while ((this.LA(1) != Token.EOF_TYPE) && (this.LA(1) != tokenType))
			{
				this.consume();
			}
		}

		/// <summary>Consumes tokens up to (not including) one whose type is in the set, or the end of file.</summary>
		public virtual void consumeUntil(BitSet set)
		{
			while ((this.LA(1) != Token.EOF_TYPE) && !set.member(this.LA(1)))
			{
				this.consume();
			}
		}

		/// <summary>
		/// After an error in a rule, skips the offending token and then every token that cannot
		/// follow the rule (the set holds those that can), so parsing goes on after it.
		/// </summary>
		public virtual void recover(RecognitionException ex, BitSet tokenSet)
		{
			if (this.LA(1) != Token.EOF_TYPE)
			{
				this.consume();
			}
			this.consumeUntil(tokenSet);
		}

		public virtual void reportError(RecognitionException ex)
		{
			Console.Error.WriteLine(ex);
		}
	}

	/// <summary>
	/// A parser with k tokens of lookahead, read through its token buffer.
	/// </summary>
	public class LLkParser : Parser
	{
		protected int k;

		public LLkParser(int k_)
		{
			this.k = k_;
		}

		public LLkParser(ParserSharedInputState state, int k_) : base(state)
		{
			this.k = k_;
		}

		public LLkParser(TokenBuffer tokenBuf, int k_)
		{
			this.k = k_;
			this.setTokenBuffer(tokenBuf);
		}

		public LLkParser(TokenStream lexer, int k_) : this(new TokenBuffer(lexer), k_)
		{
		}

		public override int LA(int i)
		{
			return this.inputState.input.LA(i);
		}

		public override IToken LT(int i)
		{
			return this.inputState.input.LT(i);
		}

		public override void consume()
		{
			this.inputState.input.consume();
		}
	}
}
