// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the lexer base that generated lexers derive
// from (CharScanner), its character input buffer and its shared input state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using antlr.collections.impl;

namespace antlr
{
	/// <summary>
	/// Characters read ahead from a source as far as the lexer looks. LA(1) is the next character;
	/// past the end it is CharScanner.EOF_CHAR. While marks are open, consumed characters are kept so
	/// that rewind can go back to a mark.
	/// </summary>
	public abstract class InputBuffer
	{
		private List<char> queue = new List<char>();
		private int offset;
		private int markers;

		/// <summary>Reads the next character of the source, or -1 at its end.</summary>
		protected abstract int read();

		public virtual char LA(int i)
		{
			this.fill(i);
			return this.queue[this.offset + i - 1];
		}

		public virtual void consume()
		{
			this.fill(1);
			this.offset++;
			if ((this.markers == 0) && (this.offset >= 1024))
			{
				this.queue.RemoveRange(0, this.offset);
				this.offset = 0;
			}
		}

		public virtual int mark()
		{
			this.markers++;
			return this.offset;
		}

		public virtual void rewind(int mark)
		{
			this.offset = mark;
			if (this.markers > 0)
			{
				this.markers--;
			}
		}

		private void fill(int amount)
		{
			while (this.queue.Count < this.offset + amount)
			{
				int c = this.read();
				this.queue.Add((c < 0) ? CharScanner.EOF_CHAR : (char)c);
			}
		}
	}

	/// <summary>
	/// Characters read from a TextReader.
	/// </summary>
	public class CharBuffer : InputBuffer
	{
		protected TextReader input;

		public CharBuffer(TextReader input)
		{
			this.input = input;
		}

		protected override int read()
		{
			try
			{
				return this.input.Read();
			}
			catch (IOException e)
			{
				throw new CharStreamIOException(e);
			}
		}
	}

	/// <summary>
	/// What a lexer and the lexers sharing its input have in common: the characters, where the next
	/// character and the current token start (line and column from 1), the depth of
	/// syntactic-predicate guessing (0 when not guessing) and the name of the file read.
	/// </summary>
	public class LexerSharedInputState
	{
		public InputBuffer input;
		public int line = 1;
		public int column = 1;
		public int tokenStartLine = 1;
		public int tokenStartColumn = 1;
		public int guessing;
		public string filename;

		public LexerSharedInputState(InputBuffer inbuf)
		{
			this.input = inbuf;
		}

		public LexerSharedInputState(TextReader inStream) : this(new CharBuffer(inStream))
		{
		}
	}

	/// <summary>
	/// The lexer base: reads characters, matches them, collects the text of the current token and
	/// makes tokens. A generated lexer implements nextToken with its rules.
	/// </summary>
	public abstract class CharScanner : TokenStream
	{
		public const char EOF_CHAR = (char)0xFFFF;

		protected LexerSharedInputState inputState;

		/// <summary>Text of the token being read.</summary>
		protected StringBuilder text = new StringBuilder();

		/// <summary>The token the last rule called with _createToken made, or null.</summary>
		protected IToken returnToken_;

		/// <summary>Keywords and other fixed token texts, mapped to their token types.</summary>
		protected Hashtable literals;

		protected bool caseSensitiveLiterals = true;
		protected bool caseSensitive = true;

		/// <summary>LA(1) and LA(2), kept up to date as characters are consumed.</summary>
		protected char cached_LA1;
		protected char cached_LA2;

		private TokenCreator tokenCreator;

		protected CharScanner(InputBuffer cb) : this(new LexerSharedInputState(cb))
		{
		}

		protected CharScanner(LexerSharedInputState sharedState)
		{
			this.inputState = sharedState;
			this.refreshCache();
		}

		public abstract IToken nextToken();

		public virtual char LA(int i)
		{
			char c = this.inputState.input.LA(i);
			return this.caseSensitive ? c : this.toLower(c);
		}

		/// <summary>
		/// Moves past the next character. Unless guessing, the character (as read, whatever the case
		/// setting) is added to the token text and the column advances; newline() moves the line.
		/// </summary>
		public virtual void consume()
		{
			if (this.inputState.guessing == 0)
			{
				this.text.Append(this.inputState.input.LA(1));
				this.inputState.column++;
			}
			this.inputState.input.consume();
			this.refreshCache();
		}

		public virtual void match(char c)
		{
			if (this.cached_LA1 != c)
			{
				throw new MismatchedCharException(this.cached_LA1, RecognitionException.Describe(c), false, this);
			}
			this.consume();
		}

		public virtual void match(string s)
		{
			foreach (char c in s)
			{
				if (this.cached_LA1 != c)
				{
					throw new MismatchedCharException(this.cached_LA1, "\"" + s + "\"", false, this);
				}
				this.consume();
			}
		}

		public virtual void match(BitSet b)
		{
			if (!b.member(this.cached_LA1))
			{
				throw new MismatchedCharException(this.cached_LA1, "a character of the set", false, this);
			}
			this.consume();
		}

		public virtual void matchNot(char c)
		{
			if (this.cached_LA1 == c)
			{
				throw new MismatchedCharException(this.cached_LA1, RecognitionException.Describe(c), true, this);
			}
			this.consume();
		}

		public virtual void matchRange(char c1, char c2)
		{
			if ((this.cached_LA1 < c1) || (this.cached_LA1 > c2))
			{
				throw new MismatchedCharException(this.cached_LA1, RecognitionException.Describe(c1) + ".." + RecognitionException.Describe(c2), false, this);
			}
			this.consume();
		}

		public virtual int mark()
		{
			return this.inputState.input.mark();
		}

		public virtual void rewind(int pos)
		{
			this.inputState.input.rewind(pos);
			this.refreshCache();
		}

		/// <summary>Starts the text of a new token at the current line and column.</summary>
		public virtual void resetText()
		{
			this.text.Length = 0;
			this.inputState.tokenStartLine = this.inputState.line;
			this.inputState.tokenStartColumn = this.inputState.column;
		}

		public virtual string getText()
		{
			return this.text.ToString();
		}

		public virtual void setText(string s)
		{
			this.text.Length = 0;
			this.text.Append(s);
		}

		public virtual void newline()
		{
			this.inputState.line++;
			this.inputState.column = 1;
		}

		public virtual int getLine()
		{
			return this.inputState.line;
		}

		public virtual int getColumn()
		{
			return this.inputState.column;
		}

		public virtual string getFilename()
		{
			return this.inputState.filename;
		}

		public virtual void setCaseSensitive(bool t)
		{
			this.caseSensitive = t;
			this.refreshCache();
		}

		public virtual void setTokenCreator(TokenCreator tokenCreator)
		{
			this.tokenCreator = tokenCreator;
		}

		/// <summary>
		/// Makes a token of type t starting where the current token started; its text is set by the
		/// rule that makes it.
		/// </summary>
		protected virtual IToken makeToken(int t)
		{
			IToken token = (this.tokenCreator != null) ? this.tokenCreator.Create() : new CommonToken();
			token.Type = t;
			token.setLine(this.inputState.tokenStartLine);
			token.setColumn(this.inputState.tokenStartColumn);
			return token;
		}

		/// <summary>The literal's token type when the current token text is a literal, else ttype.</summary>
		public virtual int testLiteralsTable(int ttype)
		{
			return this.testLiteralsTable(this.text.ToString(), ttype);
		}

		public virtual int testLiteralsTable(string someText, int ttype)
		{
			if (this.literals == null)
			{
				return ttype;
			}
			object literal = this.literals[someText];
			if ((literal == null) && !this.caseSensitiveLiterals)
			{
				literal = this.literals[someText.ToLowerInvariant()] ?? this.literals[someText.ToUpperInvariant()];
			}
			return (literal == null) ? ttype : (int)literal;
		}

		public virtual char toLower(char c)
		{
			return (c == EOF_CHAR) ? c : char.ToLower(c, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Starts reading a new source from its first character (line 1, column 1), keeping the
		/// token creator, literals and case settings.
		/// </summary>
		public virtual void resetState(TextReader reader)
		{
			this.inputState.input = new CharBuffer(reader);
			this.inputState.line = 1;
			this.inputState.column = 1;
			this.inputState.guessing = 0;
			this.resetText();
			this.refreshCache();
		}

		private void refreshCache()
		{
			if (this.inputState.input == null)
			{
				return;
			}
			this.cached_LA1 = this.LA(1);
			this.cached_LA2 = this.LA(2);
		}
	}
}
