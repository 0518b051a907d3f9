// Stands in for ActiproSoftware.SyntaxEditor.UndoRedoStack: a stack of document changes holding
// at most Capacity of them (the oldest drop out; a capacity of zero keeps none).
namespace ActiproSoftware.SyntaxEditor
{
	using System.Collections.Generic;

	public class UndoRedoStack
	{
		private readonly LinkedList<DocumentModification> items = new LinkedList<DocumentModification>();
		private int capacity = 1000;

		internal UndoRedoStack()
		{
		}

		public int Capacity
		{
			get { return capacity; }
			set
			{
				capacity = (value < 0) ? 0 : value;
				while (items.Count > capacity)
					items.RemoveFirst();
			}
		}

		public int Count
		{
			get { return items.Count; }
		}

		internal void Push(DocumentModification modification)
		{
			if (capacity == 0)
				return;
			items.AddLast(modification);
			while (items.Count > capacity)
				items.RemoveFirst();
		}

		internal DocumentModification Pop()
		{
			DocumentModification modification = items.Last.Value;
			items.RemoveLast();
			return modification;
		}

		internal DocumentModification Peek()
		{
			return (items.Count > 0) ? items.Last.Value : null;
		}

		internal void Clear()
		{
			items.Clear();
		}
	}
}
