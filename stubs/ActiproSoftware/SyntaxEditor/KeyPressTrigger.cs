// Stands in for ActiproSoftware.SyntaxEditor.KeyPressTrigger: a trigger fired when its character
// is typed (outside the lexical states it excludes, when any are named).
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections.Generic;

	public class KeyPressTrigger : Trigger
	{
		public KeyPressTrigger(string key, char character) : base(key)
		{
			this.Character = character;
			this.ValidLexicalStates = new List<string>();
		}

		public char Character { get; private set; }

		/// <summary>The keys of the lexical states in which the trigger fires; empty for all.</summary>
		public IList<string> ValidLexicalStates { get; private set; }
	}
}
