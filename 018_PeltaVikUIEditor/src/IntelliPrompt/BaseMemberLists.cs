/*
 * Integer ids for member lists held in marker bit sets: 0 to 2 are control values read by
 * BaseParser.GetMemberListData, 100 to 104 are options.
 */
namespace PeltaVik.UI.Editor.IntelliPrompt
{
	public class BaseMemberLists
	{
		public const int None = 0;
		public const int Error = 1;
		public const int ForceNone = 2;

		public const int OptionWrapInDoubleQuotes = 100;
		public const int OptionWrapInParenthesis = 101;
		public const int OptionWrapInSingleQuotes = 102;
		public const int OptionFilterUserObjects = 103;
		public const int OptionFilterSystemObjects = 104;

		public const int Reserved = 1000;
	}
}
