// Stands in for ActiproSoftware.SyntaxEditor.DocumentModificationType: what kind of edit a
// document modification is.
namespace ActiproSoftware.SyntaxEditor
{
	public enum DocumentModificationType
	{
		/// <summary>A character typed in a view.</summary>
		Typing,
		/// <summary>Text deleted in a view (Backspace, Delete, cut).</summary>
		Delete,
		/// <summary>Text pasted or dropped into a view.</summary>
		Paste,
		/// <summary>Text replaced through code (document text, append, case correction, find and replace).</summary>
		Replace,
		/// <summary>An undo or a redo.</summary>
		UndoRedo,
		/// <summary>A change of markers only (indicators), not of the text.</summary>
		InternalMarkerUpdate,
	}
}
