// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the exceptions for input a parser cannot
// match, and the one a token stream throws for them.
using System;

namespace antlr
{
	public class ANTLRException : Exception
	{
		public ANTLRException(string s) : base(s)
		{
		}
	}

	/// <summary>
	/// Input that does not fit the grammar, with where it was met (line and column from 1).
	/// </summary>
	public class RecognitionException : ANTLRException
	{
		public string fileName;
		public int line = -1;
		public int column = -1;

		public RecognitionException(string s, string fileName, int line, int column) : base(s)
		{
			this.fileName = fileName;
			this.line = line;
			this.column = column;
		}

		public virtual int getLine()
		{
			return this.line;
		}

		public virtual int getColumn()
		{
			return this.column;
		}
	}

	/// <summary>
	/// No alternative of a parser rule starts with the given token.
	/// </summary>
	public class NoViableAltException : RecognitionException
	{
		public IToken token;

		public NoViableAltException(IToken t, string fileName) : base("NoViableAlt", fileName, t.getLine(), t.getColumn())
		{
			this.token = t;
		}

		public override string Message
		{
			get { return (this.token.Type == Token.EOF_TYPE) ? "unexpected end of file" : "unexpected token: " + this.token.getText(); }
		}
	}

	/// <summary>
	/// The next token is not of the type the parser must match.
	/// </summary>
	public class MismatchedTokenException : RecognitionException
	{
		public IToken token;
		public int expecting;

		public MismatchedTokenException(IToken token, int expecting) : base("Mismatched Token", null, token.getLine(), token.getColumn())
		{
			this.token = token;
			this.expecting = expecting;
		}

		public override string Message
		{
			get
			{
				string found = (this.token.Type == Token.EOF_TYPE) ? "end of file" : "'" + this.token.getText() + "'";
				return string.Format("expecting token type {0}, found {1}", this.expecting, found);
			}
		}
	}

	/// <summary>
	/// A semantic check of the parser failed.
	/// </summary>
	public class SemanticException : RecognitionException
	{
		public SemanticException(string s, string fileName, int line, int column) : base(s, fileName, line, column)
		{
		}
	}

	/// <summary>
	/// A token stream could not give its next token.
	/// </summary>
	public class TokenStreamException : ANTLRException
	{
		public TokenStreamException(string s) : base(s)
		{
		}
	}

	/// <summary>
	/// Carries a lexer's recognition error through the token stream to the parser.
	/// </summary>
	public class TokenStreamRecognitionException : TokenStreamException
	{
		public RecognitionException recog;

		public TokenStreamRecognitionException(RecognitionException re) : base(re.Message)
		{
			this.recog = re;
		}
	}
}
