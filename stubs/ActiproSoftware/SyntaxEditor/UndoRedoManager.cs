// Stands in for ActiproSoftware.SyntaxEditor.UndoRedoManager: a document's undo and redo stacks.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public class UndoRedoManager
	{
		private readonly Document document;
		private readonly UndoRedoStack undoStack = new UndoRedoStack();
		private readonly UndoRedoStack redoStack = new UndoRedoStack();

		internal UndoRedoManager(Document document)
		{
			this.document = document;
		}

		public UndoRedoStack UndoStack
		{
			get { return undoStack; }
		}

		public UndoRedoStack RedoStack
		{
			get { return redoStack; }
		}

		public bool CanUndo
		{
			get { return undoStack.Count > 0; }
		}

		public bool CanRedo
		{
			get { return redoStack.Count > 0; }
		}

		/// <summary>Reverts the last change.</summary>
		public void Undo()
		{
			if (!CanUndo)
				return;
			DocumentModification modification = undoStack.Pop();
			DocumentModification inverse = new DocumentModification(DocumentModificationType.UndoRedo, modification.Offset, modification.InsertedText, modification.DeletedText, DocumentModificationOptions.None);
			if (document.Modify(inverse, false))
				redoStack.Push(modification);
			else
				undoStack.Push(modification);
			document.OnUndoRedoStateChanged(inverse);
		}

		/// <summary>Makes again the last change undone.</summary>
		public void Redo()
		{
			if (!CanRedo)
				return;
			DocumentModification modification = redoStack.Pop();
			DocumentModification again = new DocumentModification(DocumentModificationType.UndoRedo, modification.Offset, modification.DeletedText, modification.InsertedText, DocumentModificationOptions.None);
			if (document.Modify(again, false))
				undoStack.Push(modification);
			else
				redoStack.Push(modification);
			document.OnUndoRedoStateChanged(again);
		}

		internal void Clear()
		{
			bool changed = CanUndo || CanRedo;
			undoStack.Clear();
			redoStack.Clear();
			if (changed)
				document.OnUndoRedoStateChanged(null);
		}

		/// <summary>Records a change; typing that continues the last typed run joins it, so undo takes back a word at a time.</summary>
		internal void Record(DocumentModification modification)
		{
			redoStack.Clear();
			DocumentModification last = undoStack.Peek();
			if ((last != null) && (modification.Type == DocumentModificationType.Typing) && (last.Type == DocumentModificationType.Typing)
				&& (modification.DeletionLength == 0) && (last.DeletionLength == 0)
				&& (modification.Offset == last.Offset + last.InsertionLength)
				&& (char.IsWhiteSpace(modification.InsertedText[0]) == char.IsWhiteSpace(last.InsertedText[last.InsertionLength - 1])))
			{
				last.InsertedText += modification.InsertedText;
				return;
			}
			undoStack.Push(new DocumentModification(modification.Type, modification.Offset, modification.DeletedText, modification.InsertedText, modification.Options));
		}
	}
}
