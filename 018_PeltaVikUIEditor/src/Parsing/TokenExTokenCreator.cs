using antlr;

namespace PeltaVik.Parsing
{
	/// <summary>
	/// Makes the lexer create <see cref="TokenEx"/> tokens.
	/// </summary>
	public class TokenExTokenCreator : TokenCreator
	{
		public override IToken Create()
		{
			return new TokenEx();
		}
	}
}
