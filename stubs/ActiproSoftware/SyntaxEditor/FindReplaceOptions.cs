// Stands in for ActiproSoftware.SyntaxEditor.FindReplaceOptions: what a find or replace looks for.
namespace ActiproSoftware.SyntaxEditor
{
	public class FindReplaceOptions
	{
		public FindReplaceOptions()
		{
			FindText = string.Empty;
			ReplaceText = string.Empty;
		}

		public string FindText { get; set; }

		public string ReplaceText { get; set; }

		public bool MatchCase { get; set; }

		public bool MatchWholeWord { get; set; }

		public bool SearchUp { get; set; }

		/// <summary>Whether collapsed text is searched (the views show all text, so all of it is).</summary>
		public bool SearchHiddenText { get; set; }

		/// <summary>Whether only the selection is searched (mark all and replace all).</summary>
		public bool SearchInSelection { get; set; }

		public FindReplaceSearchType SearchType { get; set; }
	}
}
