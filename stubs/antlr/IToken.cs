// Stand-in for the ANTLR 2 runtime (antlr.runtime.dll): the token interface, the token base with the
// reserved token types, the token class the lexer makes by default and the token creator.
namespace antlr
{
	/// <summary>
	/// A token read by a lexer: its type, its text and where it starts (line and column, both from 1).
	/// </summary>
	public interface IToken
	{
		int Type { get; set; }

		int getLine();

		void setLine(int l);

		int getColumn();

		void setColumn(int c);

		string getText();

		void setText(string t);
	}

	/// <summary>
	/// Token types the runtime reserves; a grammar's own types come after them.
	/// </summary>
	public abstract class Token : IToken
	{
		public const int INVALID_TYPE = 0;
		public const int EOF_TYPE = 1;

		protected int type = INVALID_TYPE;

		public virtual int Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public abstract int getLine();

		public abstract void setLine(int l);

		public abstract int getColumn();

		public abstract void setColumn(int c);

		public abstract string getText();

		public abstract void setText(string t);
	}

	/// <summary>
	/// A token holding its own text, line and column.
	/// </summary>
	public class CommonToken : Token
	{
		protected int line;
		protected int col;
		protected string text;

		public override int getLine()
		{
			return this.line;
		}

		public override void setLine(int l)
		{
			this.line = l;
		}

		public override int getColumn()
		{
			return this.col;
		}

		public override void setColumn(int c)
		{
			this.col = c;
		}

		public override string getText()
		{
			return this.text;
		}

		public override void setText(string t)
		{
			this.text = t;
		}
	}

	/// <summary>
	/// Makes the token objects a lexer returns, so a program can have its own token class made.
	/// </summary>
	public abstract class TokenCreator
	{
		public abstract IToken Create();
	}
}
