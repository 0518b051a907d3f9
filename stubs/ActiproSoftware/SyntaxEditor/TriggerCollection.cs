// Stands in for ActiproSoftware.SyntaxEditor.TriggerCollection: the triggers of a language.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections;
	using System.Collections.Generic;

	public class TriggerCollection : IEnumerable<Trigger>
	{
		private readonly List<Trigger> triggers = new List<Trigger>();

		internal TriggerCollection()
		{
		}

		public int Count
		{
			get { return triggers.Count; }
		}

		public Trigger this[int index]
		{
			get { return triggers[index]; }
		}

		public void Add(Trigger trigger)
		{
			triggers.Add(trigger);
		}

		public IEnumerator<Trigger> GetEnumerator()
		{
			return triggers.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
