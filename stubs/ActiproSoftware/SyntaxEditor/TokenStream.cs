// Stands in for ActiproSoftware.SyntaxEditor.TokenStream: reads a document's tokens forward from
// a starting token, and backward from it.
namespace ActiproSoftware.SyntaxEditor
{
	public class TokenStream
	{
		private readonly TokenCollection tokens;
		private int position;

		internal TokenStream(TokenCollection tokens, int position)
		{
			this.tokens = tokens;
			this.position = position;
		}

		/// <summary>Returns the next token and moves past it, or null at the end.</summary>
		public IToken Read()
		{
			if (position >= tokens.Count)
				return null;
			return tokens[position++];
		}

		/// <summary>Moves back one token and returns it, or null at the start.</summary>
		public IToken ReadReverse()
		{
			if (position <= 0)
				return null;
			return tokens[--position];
		}

		/// <summary>Returns the next token without moving, or null at the end.</summary>
		public IToken Peek()
		{
			return (position < tokens.Count) ? tokens[position] : null;
		}

		public int Position
		{
			get { return position; }
		}
	}
}
