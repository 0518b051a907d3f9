// Stands in for ActiproSoftware.SyntaxEditor.LexicalPattern: one pattern of a pattern group (a
// literal word or a regular expression); changing it re-lexes the documents of the language.
namespace ActiproSoftware.SyntaxEditor
{
	public class LexicalPattern
	{
		private string pattern;

		public LexicalPattern(string pattern)
		{
			this.pattern = pattern;
		}

		public string Pattern
		{
			get { return pattern; }
			set
			{
				if (pattern == value)
					return;
				pattern = value;
				Group?.OnPatternChanged();
			}
		}

		/// <summary>Data that the caller keeps with the pattern.</summary>
		public object Tag { get; set; }

		internal LexicalPatternGroup Group { get; set; }
	}
}
