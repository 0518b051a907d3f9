// Stands in for ActiproSoftware.SyntaxEditor.CodeSnippetTypes: how a code snippet is used.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	[Flags]
	public enum CodeSnippetTypes
	{
		None = 0,
		/// <summary>Inserted at the caret (or in place of its shortcut).</summary>
		Expansion = 1,
		/// <summary>Put around the selected text ($selected$).</summary>
		SurroundsWith = 2,
	}
}
