// Stands in for ActiproSoftware.SyntaxEditor.Addons.Dynamic.DynamicLexicalState: a lexical state of
// a dynamic language: its pattern groups, the child states that can open inside it, and (for a
// child state) the scope patterns that open and close it.
namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
	using System.Collections.Generic;

	public class DynamicLexicalState : LexicalState
	{
		public DynamicLexicalState(string key) : base(key)
		{
			this.DefaultTokenKey = key + "DefaultToken";
			this.LexicalPatternGroups = new List<LexicalPatternGroup>();
			this.ChildLexicalStates = new List<DynamicLexicalState>();
		}

		/// <summary>The key of the tokens made of text that no pattern matches.</summary>
		public string DefaultTokenKey { get; set; }

		/// <summary>The style of the tokens made of text that no pattern matches, or null.</summary>
		public HighlightingStyle DefaultHighlightingStyle { get; set; }

		public List<LexicalPatternGroup> LexicalPatternGroups { get; private set; }

		/// <summary>The states whose scope start may open inside this state.</summary>
		public List<DynamicLexicalState> ChildLexicalStates { get; private set; }

		/// <summary>The pattern group that opens this state, or null for the default state.</summary>
		public LexicalPatternGroup ScopeStart { get; set; }

		/// <summary>The pattern group that closes this state, or null when only the end of the document does.</summary>
		public LexicalPatternGroup ScopeEnd { get; set; }
	}
}
