// Stands in for ActiproSoftware.SyntaxEditor.FindReplaceSearchType: how the find text is read.
namespace ActiproSoftware.SyntaxEditor
{
	public enum FindReplaceSearchType
	{
		/// <summary>Literal text.</summary>
		Normal,
		/// <summary>A regular expression; the replace text may use $1 and the like.</summary>
		RegularExpression,
		/// <summary>Literal text in which * stands for any characters and ? for one.</summary>
		Wildcard,
	}
}
