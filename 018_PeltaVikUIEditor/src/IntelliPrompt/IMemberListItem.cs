using ActiproSoftware.SyntaxEditor;

namespace PeltaVik.UI.Editor.IntelliPrompt
{
	/// <summary>
	/// One entry of a completion list, converted to the editor's own item when the list is shown.
	/// </summary>
	public interface IMemberListItem
	{
		string AutoCompletePreText { get; set; }

		string Description { get; set; }

		int ImageIndex { get; set; }

		string Text { get; set; }

		IntelliPromptMemberListItem ConvertToIntelliPromptMemberListItem();
	}
}
