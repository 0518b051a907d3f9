// Stands in for ActiproSoftware.SyntaxEditor.EditorViewMouseEventArgs and its handler: a mouse
// event in a view, with what lies under the mouse; a mouse-down handler may cancel the view's own
// handling, a hover handler may give the tooltip text.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Windows.Forms;

	public delegate void EditorViewMouseEventHandler(object sender, EditorViewMouseEventArgs e);

	public class EditorViewMouseEventArgs : MouseEventArgs
	{
		internal EditorViewMouseEventArgs(EditorView view, MouseButtons button, int clicks, int x, int y, HitTestResult hitTestResult)
			: base(button, clicks, x, y, 0)
		{
			this.View = view;
			this.HitTestResult = hitTestResult;
		}

		public EditorView View { get; private set; }

		public HitTestResult HitTestResult { get; private set; }

		/// <summary>Stops the view's own handling of the mouse event.</summary>
		public bool Cancel { get; set; }

		/// <summary>Makes the next click count as a first click.</summary>
		public bool ResetClickCount { get; set; }

		/// <summary>The text of the tooltip shown on hover (markup), or null for none.</summary>
		public string ToolTipText { get; set; }
	}
}
