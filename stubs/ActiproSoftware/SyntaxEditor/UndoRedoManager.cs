// Stands in for ActiproSoftware.SyntaxEditor.UndoRedoManager: a document's undo and redo stacks.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;

	public class UndoRedoManager
	{
		private readonly Document document;
		private readonly UndoRedoStack undoStack = new UndoRedoStack();
		private readonly UndoRedoStack redoStack = new UndoRedoStack();
		private ModificationGroup group;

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

		/// <summary>Reverts the last change (a group's changes from the last to the first).</summary>
		public void Undo()
		{
			if (!CanUndo)
				return;
			DocumentModification modification = undoStack.Pop();
			List<DocumentModification> steps = Steps(modification);
			DocumentModification inverse = null;
			int undone = 0;
			for (; undone < steps.Count; undone++)
			{
				DocumentModification step = steps[steps.Count - 1 - undone];
				inverse = new DocumentModification(DocumentModificationType.UndoRedo, step.Offset, step.InsertedText, step.DeletedText, DocumentModificationOptions.None);
				if (!document.Modify(inverse, false))
					break;
			}
			if (undone > 0)
				redoStack.Push(modification);
			else
				undoStack.Push(modification);
			document.OnUndoRedoStateChanged(inverse);
		}

		/// <summary>Makes again the last change undone (a group's changes from the first to the last).</summary>
		public void Redo()
		{
			if (!CanRedo)
				return;
			DocumentModification modification = redoStack.Pop();
			List<DocumentModification> steps = Steps(modification);
			DocumentModification again = null;
			int redone = 0;
			for (; redone < steps.Count; redone++)
			{
				again = new DocumentModification(DocumentModificationType.UndoRedo, steps[redone].Offset, steps[redone].DeletedText, steps[redone].InsertedText, DocumentModificationOptions.None);
				if (!document.Modify(again, false))
					break;
			}
			if (redone > 0)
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

		/// <summary>Keeps the changes recorded until <see cref="EndGroup"/> as one step of the undo stack.</summary>
		internal void BeginGroup()
		{
			group = new ModificationGroup();
		}

		internal void EndGroup()
		{
			group = null;
		}

		/// <summary>Records a change; typing that continues the last typed run joins it, so undo takes back a word at a time; in a group, the group takes it.</summary>
		internal void Record(DocumentModification modification)
		{
			redoStack.Clear();
			if (group != null)
			{
				if (group.Modifications.Count == 0)
					undoStack.Push(group);
				group.Modifications.Add(new DocumentModification(modification.Type, modification.Offset, modification.DeletedText, modification.InsertedText, modification.Options));
				return;
			}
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

		/// <summary>The changes that a step of the stacks makes, in the order they were made.</summary>
		private static List<DocumentModification> Steps(DocumentModification modification)
		{
			return (modification as ModificationGroup)?.Modifications ?? new List<DocumentModification> { modification };
		}

		/// <summary>Changes kept as one step of the undo stack.</summary>
		private class ModificationGroup : DocumentModification
		{
			internal readonly List<DocumentModification> Modifications = new List<DocumentModification>();

			internal ModificationGroup() : base(DocumentModificationType.Replace, 0, null, null, DocumentModificationOptions.None)
			{
			}
		}
	}
}
