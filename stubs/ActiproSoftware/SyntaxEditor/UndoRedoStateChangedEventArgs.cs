// Stands in for ActiproSoftware.SyntaxEditor.UndoRedoStateChangedEventArgs and its handler: raised
// when whether an undo or a redo can be made changes.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public delegate void UndoRedoStateChangedEventHandler(object sender, UndoRedoStateChangedEventArgs e);

	public class UndoRedoStateChangedEventArgs : EventArgs
	{
		internal UndoRedoStateChangedEventArgs(Document document, DocumentModification modification)
		{
			this.Document = document;
			this.Modification = modification;
		}

		public Document Document { get; private set; }

		/// <summary>The change that altered the state, or null when the stacks were cleared.</summary>
		public DocumentModification Modification { get; private set; }
	}
}
