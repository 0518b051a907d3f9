// Stands in for ActiproSoftware.SyntaxEditor.LexicalStateCollection: a language's lexical states
// by key; the first added is the default state.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections;
	using System.Collections.Generic;

	public class LexicalStateCollection : IEnumerable<LexicalState>
	{
		private readonly List<LexicalState> states = new List<LexicalState>();

		internal LexicalStateCollection()
		{
		}

		public LexicalState this[string key]
		{
			get { return states.Find(s => s.Key == key); }
		}

		public LexicalState this[int index]
		{
			get { return states[index]; }
		}

		public int Count
		{
			get { return states.Count; }
		}

		public void Add(LexicalState state)
		{
			states.Add(state);
		}

		public IEnumerator<LexicalState> GetEnumerator()
		{
			return states.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
