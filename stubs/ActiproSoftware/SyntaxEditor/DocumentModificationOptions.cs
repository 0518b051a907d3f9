// Stands in for ActiproSoftware.SyntaxEditor.DocumentModificationOptions: how a modification made
// through code treats the views.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	[Flags]
	public enum DocumentModificationOptions
	{
		/// <summary>The caret of each view moves to the end of the text written.</summary>
		None = 0,
		/// <summary>The caret and selection of each view stay where they were.</summary>
		PreserveCaretOrWritingCaretOffsets = 1,
	}
}
