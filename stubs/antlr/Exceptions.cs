// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the exceptions that lexers and parsers throw
// on input they cannot match, and those a token stream throws for them.
using System;
using System.IO;
using System.Text;
using antlr.collections.impl;

namespace antlr
{
	public class ANTLRException : Exception
	{
		public ANTLRException()
		{
		}

		public ANTLRException(string s) : base(s)
		{
		}
	}

	/// <summary>
	/// Input that does not fit the grammar, with where it was met (line and column from 1, -1 when
	/// unknown).
	/// </summary>
	public class RecognitionException : ANTLRException
	{
		public string fileName;
		public int line = -1;
		public int column = -1;

		public RecognitionException() : base("parsing error")
		{
		}

		public RecognitionException(string s) : base(s)
		{
		}

		public RecognitionException(string s, string fileName, int line, int column) : base(s)
		{
			this.fileName = fileName;
			this.line = line;
			this.column = column;
		}

		public virtual string getFilename()
		{
			return this.fileName;
		}

		public virtual int getLine()
		{
			return this.line;
		}

		public virtual int getColumn()
		{
			return this.column;
		}

		public override string ToString()
		{
			return string.Format("{0}line {1}:{2}: {3}", (this.fileName == null) ? string.Empty : this.fileName + ":", this.line, this.column, this.Message);
		}

		internal static string Describe(string[] tokenNames, int tokenType)
		{
			if ((tokenNames != null) && (tokenType >= 0) && (tokenType < tokenNames.Length))
			{
				return tokenNames[tokenType];
			}
			return "<" + tokenType + ">";
		}

		internal static string Describe(char c)
		{
			return (c == CharScanner.EOF_CHAR) ? "EOF" : "'" + c + "'";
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
			get
			{
				if (this.token.Type == Token.EOF_TYPE)
				{
					return "unexpected end of file";
				}
				return "unexpected token: " + this.token.getText();
			}
		}
	}

	/// <summary>
	/// The next token is not the one (or not in the set) the parser must match, or is the one it must
	/// not match.
	/// </summary>
	public class MismatchedTokenException : RecognitionException
	{
		public IToken token;
		public int expecting;
		public BitSet set;
		public bool matchNot;
		private string[] tokenNames;

		public MismatchedTokenException(string[] tokenNames, IToken token, int expecting, bool matchNot, string fileName)
			: base("Mismatched Token", fileName, token.getLine(), token.getColumn())
		{
			this.tokenNames = tokenNames;
			this.token = token;
			this.expecting = expecting;
			this.matchNot = matchNot;
		}

		public MismatchedTokenException(string[] tokenNames, IToken token, BitSet set, bool matchNot, string fileName)
			: base("Mismatched Token", fileName, token.getLine(), token.getColumn())
		{
			this.tokenNames = tokenNames;
			this.token = token;
			this.set = set;
			this.matchNot = matchNot;
		}

		public override string Message
		{
			get
			{
				string found = (this.token.Type == Token.EOF_TYPE) ? "end of file" : "'" + this.token.getText() + "'";
				StringBuilder expected = new StringBuilder();
				if (this.set != null)
				{
					foreach (int type in this.set.toArray())
					{
						expected.Append(expected.Length == 0 ? string.Empty : ", ").Append(Describe(this.tokenNames, type));
					}
				}
				else
				{
					expected.Append(Describe(this.tokenNames, this.expecting));
				}
				return string.Format(this.matchNot ? "expecting anything but {0}; got it anyway" : "expecting {0}, found {1}", expected, found);
			}
		}
	}

	/// <summary>
	/// A semantic predicate of the grammar failed.
	/// </summary>
	public class SemanticException : RecognitionException
	{
		public SemanticException(string s) : base(s)
		{
		}

		public SemanticException(string s, string fileName, int line, int column) : base(s, fileName, line, column)
		{
		}
	}

	/// <summary>
	/// No alternative of a lexer rule starts with the given character.
	/// </summary>
	public class NoViableAltForCharException : RecognitionException
	{
		public char foundChar;

		public NoViableAltForCharException(char c, string fileName, int line, int column) : base("NoViableAlt", fileName, line, column)
		{
			this.foundChar = c;
		}

		public override string Message
		{
			get { return "unexpected char: " + Describe(this.foundChar); }
		}
	}

	/// <summary>
	/// The next character is not the one (or not in the range or set) the lexer must match.
	/// </summary>
	public class MismatchedCharException : RecognitionException
	{
		public char foundChar;
		private string expected;
		private bool matchNot;

		public MismatchedCharException(char foundChar, string expected, bool matchNot, CharScanner scanner)
			: base("Mismatched char", scanner.getFilename(), scanner.getLine(), scanner.getColumn())
		{
			this.foundChar = foundChar;
			this.expected = expected;
			this.matchNot = matchNot;
		}

		public override string Message
		{
			get { return string.Format(this.matchNot ? "expecting anything but {0}; got it anyway" : "expecting {0}, found {1}", this.expected, Describe(this.foundChar)); }
		}
	}

	/// <summary>
	/// Reading characters for a lexer failed.
	/// </summary>
	public class CharStreamException : ANTLRException
	{
		public CharStreamException(string s) : base(s)
		{
		}
	}

	public class CharStreamIOException : CharStreamException
	{
		public IOException io;

		public CharStreamIOException(IOException io) : base(io.Message)
		{
			this.io = io;
		}
	}

	/// <summary>
	/// A token stream could not give its next token.
	/// </summary>
	public class TokenStreamException : ANTLRException
	{
		public TokenStreamException()
		{
		}

		public TokenStreamException(string s) : base(s)
		{
		}
	}

	public class TokenStreamIOException : TokenStreamException
	{
		public IOException io;

		public TokenStreamIOException(IOException io) : base(io.Message)
		{
			this.io = io;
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

		public override string ToString()
		{
			return this.recog.ToString();
		}
	}
}
