// Stands in for ActiproSoftware.SyntaxEditor.SelectionEventArgs and its handler: raised when the
// selection or caret of a view changes.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

	public class SelectionEventArgs : EventArgs
	{
		internal SelectionEventArgs(EditorView view)
		{
			this.View = view;
		}

		public EditorView View { get; private set; }

		public Selection Selection
		{
			get { return View.Selection; }
		}
	}
}
