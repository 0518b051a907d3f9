// Stands in for ActiproSoftware.SyntaxEditor.SyntaxEditorSplitEventArgs and its handler: raised
// when a split of the editor's views is added or removed.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public delegate void SyntaxEditorSplitEventHandler(object sender, SyntaxEditorSplitEventArgs e);

	public class SyntaxEditorSplitEventArgs : EventArgs
	{
		internal SyntaxEditorSplitEventArgs(bool horizontal)
		{
			this.IsHorizontalSplit = horizontal;
		}

		/// <summary>Whether the split is the horizontal one (views above and below).</summary>
		public bool IsHorizontalSplit { get; private set; }
	}
}
