// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the lexer base that lexers derive from
// (CharScanner), its character input buffer and its shared input state.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace antlr
{
	/// <summary>
	/// Characters read ahead from a source as far as the lexer looks. LA(1) is the next character;
	/// past the end it is CharScanner.EOF_CHAR.
	/// </summary>
	public abstract class InputBuffer
	{
		private List<char> queue = new List<char>();
		private int offset;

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
			// Consumed characters are not read again, so they are dropped now and then.
			if (this.offset >= 1024)
			{
				this.queue.RemoveRange(0, this.offset);
				this.offset = 0;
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
			return this.input.Read();
		}
	}

	/// <summary>
	/// What a lexer and the lexers sharing its input have in common: the characters, and where the
	/// next character and the current token start (line and column from 1).
	/// </summary>
	public class LexerSharedInputState
	{
		public InputBuffer input;
		public int line = 1;
		public int column = 1;
		public int tokenStartLine = 1;
		public int tokenStartColumn = 1;

		public LexerSharedInputState(InputBuffer inbuf)
		{
			this.input = inbuf;
		}
	}

	/// <summary>
	/// The lexer base: reads characters, collects the text of the current token and makes tokens.
	/// A lexer implements nextToken with its rules.
	/// </summary>
	public abstract class CharScanner : TokenStream
	{
		public const char EOF_CHAR = (char)0xFFFF;

		protected LexerSharedInputState inputState;

		private StringBuilder text = new StringBuilder();
		private TokenCreator tokenCreator;

		protected CharScanner(InputBuffer cb)
		{
			this.inputState = new LexerSharedInputState(cb);
		}

		public abstract IToken nextToken();

		/// <summary>The i-th character ahead (1 is the next).</summary>
		public virtual char LA(int i)
		{
			return this.inputState.input.LA(i);
		}

		/// <summary>
		/// Moves past the next character, adding it to the token text; the column advances, and
		/// newline() moves to the next line.
		/// </summary>
		public virtual void consume()
		{
			this.text.Append(this.inputState.input.LA(1));
			this.inputState.column++;
			this.inputState.input.consume();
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

		public virtual void setTokenCreator(TokenCreator tokenCreator)
		{
			this.tokenCreator = tokenCreator;
		}

		/// <summary>
		/// Makes a token of type t starting where the current token started; the lexer sets its
		/// text.
		/// </summary>
		protected virtual IToken makeToken(int t)
		{
			IToken token = (this.tokenCreator != null) ? this.tokenCreator.Create() : new CommonToken();
			token.Type = t;
			token.setLine(this.inputState.tokenStartLine);
			token.setColumn(this.inputState.tokenStartColumn);
			return token;
		}

		/// <summary>
		/// Starts reading a new source from its first character (line 1, column 1), keeping the
		/// token creator.
		/// </summary>
		public virtual void resetState(TextReader reader)
		{
			this.inputState.input = new CharBuffer(reader);
			this.inputState.line = 1;
			this.inputState.column = 1;
			this.resetText();
		}
	}
}
