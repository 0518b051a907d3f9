// Stands in for ActiproSoftware.SyntaxEditor.LexicalState: a state of a language's lexer (the
// default state, or a state such as a string or comment that a scope opens).
namespace ActiproSoftware.SyntaxEditor
{
	public abstract class LexicalState
	{
		protected LexicalState(string key)
		{
			this.Key = key;
		}

		public string Key { get; private set; }
	}
}
