// Stands in for ActiproSoftware.SyntaxEditor.IntelliPromptMemberListItem: an item of a member list
// (its text, image, description, and the text that goes in when it is chosen).
namespace ActiproSoftware.SyntaxEditor
{
	public class IntelliPromptMemberListItem
	{
		public IntelliPromptMemberListItem(string text, int imageIndex)
			: this(text, imageIndex, null, null, null)
		{
		}

		public IntelliPromptMemberListItem(string text, int imageIndex, string description)
			: this(text, imageIndex, description, null, null)
		{
		}

		public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText)
		{
			this.Text = text;
			this.ImageIndex = imageIndex;
			this.Description = description;
			this.AutoCompletePreText = autoCompletePreText;
			this.AutoCompletePostText = autoCompletePostText;
		}

		/// <summary>The text shown in the list.</summary>
		public string Text { get; set; }

		/// <summary>The index of the item's image in the list's image list, or -1.</summary>
		public int ImageIndex { get; set; }

		/// <summary>The description (markup) shown beside the selected item.</summary>
		public string Description { get; set; }

		/// <summary>The text that goes before the caret when the item is chosen; null for <see cref="Text"/>.</summary>
		public string AutoCompletePreText { get; set; }

		/// <summary>The text that goes after the caret when the item is chosen, or null.</summary>
		public string AutoCompletePostText { get; set; }

		public object Tag { get; set; }

		public override string ToString()
		{
			return Text;
		}
	}
}
