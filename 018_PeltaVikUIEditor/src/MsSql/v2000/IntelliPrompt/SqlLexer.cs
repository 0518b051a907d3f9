using System;
using System.IO;
using System.Text;

using antlr;

using PeltaVik.Parsing;

namespace PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt
{
	/// <summary>
	/// Lexer of T-SQL scripts for the IntelliPrompt parser. Whitespace and comments are skipped;
	/// keywords come out as identifiers, which the parser compares by text. It reads any text:
	/// an unterminated string, name or comment runs to the end, and an unknown character becomes
	/// an Other token.
	/// </summary>
	public class SqlLexer : CharScanner
	{
		#region Token Types

		public const int EOF = Token.EOF_TYPE;
		public const int Identifier = 4;
		public const int QuotedIdentifier = 5;
		public const int Variable = 6;
		public const int SystemVariable = 7;
		public const int TempTable = 8;
		public const int StringLiteral = 9;
		public const int Number = 10;
		public const int LeftParen = 11;
		public const int RightParen = 12;
		public const int Comma = 13;
		public const int Dot = 14;
		public const int Semicolon = 15;
		public const int EqualsSign = 16;
		public const int Other = 17;

		#endregion

		#region Constructors

		public SqlLexer(TextReader reader) : base(new CharBuffer(reader))
		{
		}

		#endregion

		#region Methods

		public override IToken nextToken()
		{
			for (; ; )
			{
				this.resetText();
				char c = this.LA(1);

				if (EOF_CHAR == c)
					return this.CreateToken(EOF);

				// Consumed with newline() so that token lines stay counted.
				if ('\n' == c)
				{
					this.consume();
					this.newline();
					continue;
				}

				if (char.IsWhiteSpace(c))
				{
					this.consume();
					continue;
				}

				// The comment stops before its newline, so the newline branch above still counts
				// that line.
				if ('-' == c && '-' == this.LA(2))
				{
					while (EOF_CHAR != this.LA(1) && '\n' != this.LA(1))
						this.consume();
					continue;
				}

				if ('/' == c && '*' == this.LA(2))
				{
					this.consume();
					this.consume();
					// ConsumeAny, not consume, so line breaks inside the comment are counted. An
					// unterminated comment runs to the end.
					while (EOF_CHAR != this.LA(1) && !('*' == this.LA(1) && '/' == this.LA(2)))
						this.ConsumeAny();
					if (EOF_CHAR != this.LA(1))
					{
						this.consume();
						this.consume();
					}
					continue;
				}

				return this.ReadToken(c);
			}
		}

		private IToken ReadToken(char c)
		{
			// N'...' is one string literal. The N is consumed first so ReadDelimited starts at the
			// quote.
			if (('N' == c || 'n' == c) && '\'' == this.LA(2))
			{
				this.consume();
				this.ReadDelimited('\'', '\'');
				return this.CreateToken(StringLiteral);
			}

			if ('\'' == c)
			{
				this.ReadDelimited('\'', '\'');
				return this.CreateToken(StringLiteral);
			}

			if ('[' == c)
			{
				this.ReadDelimited('[', ']');
				return this.CreateToken(QuotedIdentifier);
			}

			if ('"' == c)
			{
				this.ReadDelimited('"', '"');
				return this.CreateToken(QuotedIdentifier);
			}

			if ('@' == c)
			{
				this.consume();
				int type = Variable;
				if ('@' == this.LA(1))
				{
					this.consume();
					type = SystemVariable;
				}
				this.ReadNameCharacters();
				return this.CreateToken(type);
			}

			if ('#' == c)
			{
				this.consume();
				if ('#' == this.LA(1))
					this.consume();
				this.ReadNameCharacters();
				return this.CreateToken(TempTable);
			}

			if (char.IsLetter(c) || '_' == c)
			{
				this.ReadNameCharacters();
				return this.CreateToken(Identifier);
			}

			if (char.IsDigit(c))
			{
				// Letters and dots are taken too, so 1.5e3 or 0x1F each come out as one token.
				while (char.IsLetterOrDigit(this.LA(1)) || '.' == this.LA(1))
					this.consume();
				return this.CreateToken(Number);
			}

			// Consumed before the switch so the token text holds the character.
			this.consume();
			switch (c)
			{
				case '(':
					return this.CreateToken(LeftParen);
				case ')':
					return this.CreateToken(RightParen);
				case ',':
					return this.CreateToken(Comma);
				case '.':
					return this.CreateToken(Dot);
				case ';':
					return this.CreateToken(Semicolon);
				case '=':
					return this.CreateToken(EqualsSign);
				default:
					return this.CreateToken(Other);
			}
		}

		/// <summary>
		/// Reads a string or quoted name; a doubled closing character stands for itself.
		/// </summary>
		private void ReadDelimited(char open, char close)
		{
			this.consume();
			while (EOF_CHAR != this.LA(1))
			{
				if (close == this.LA(1))
				{
					this.consume();
					// A doubled close, as in 'It''s', is eaten in two steps: the first here, the
					// second by ConsumeAny, and the loop goes on.
					if (close != this.LA(1))
						return;
				}
				this.ConsumeAny();
			}
		}

		private void ReadNameCharacters()
		{
			for (char c = this.LA(1); char.IsLetterOrDigit(c) || '_' == c || '@' == c || '#' == c || '$' == c; c = this.LA(1))
				this.consume();
		}

		/// <summary>
		/// Consumes one character, counting lines inside strings, names and comments.
		/// </summary>
		private void ConsumeAny()
		{
			bool isNewline = '\n' == this.LA(1);
			this.consume();
			if (isNewline)
				this.newline();
		}

		private IToken CreateToken(int type)
		{
			IToken token = this.makeToken(type);
			token.setText(this.getText());
			TokenEx tokenEx = token as TokenEx;
			if (null != tokenEx)
			{
				// The end is taken after the last character, which is what the parser's EndOf
				// reads.
				tokenEx.EndLine = this.getLine();
				tokenEx.EndColumn = this.getColumn();
			}
			return token;
		}

		#endregion
	}
}
