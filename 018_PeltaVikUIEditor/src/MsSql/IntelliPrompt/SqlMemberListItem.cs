using ActiproSoftware.SyntaxEditor;

using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt
{
	/// <summary>
	/// Completion list entry of the SQL editor. The text inserted is AutoCompletePreText when set,
	/// else the shown text.
	/// </summary>
	public class SqlMemberListItem : IMemberListItem
	{
		public SqlMemberListItem()
		{
		}

		public SqlMemberListItem(string text, int imageIndex, string description)
		{
			this.Text = text;
			this.ImageIndex = imageIndex;
			this.Description = description;
		}

		public string AutoCompletePreText { get; set; }

		public string Description { get; set; }

		public int ImageIndex { get; set; }

		public string Text { get; set; }

		public IntelliPromptMemberListItem ConvertToIntelliPromptMemberListItem()
		{
			return new IntelliPromptMemberListItem(this.Text, this.ImageIndex, this.Description, this.AutoCompletePreText, null);
		}
	}
}
