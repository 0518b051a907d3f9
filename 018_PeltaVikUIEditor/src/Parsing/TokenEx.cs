using antlr;

namespace PeltaVik.Parsing
{
	/// <summary>
	/// Token that also knows where it ends, so a parser can give its contexts a range up to the
	/// end of their last token. The end column is one past the token's last character.
	/// </summary>
	public class TokenEx : CommonToken
	{
		public TokenEx()
		{
		}

		public virtual int EndColumn { get; set; }

		public virtual int EndLine { get; set; }
	}
}
