// Part of the ActiproSoftware.SyntaxEditor stand-in: the rich text box that shows a view's text;
// it hands keys, typed characters and mouse events to its view.
namespace ActiproSoftware.SyntaxEditor
{
	using System.Windows.Forms;

	internal class ViewTextBox : RichTextBox
	{
		private readonly EditorView view;

		internal ViewTextBox(EditorView view)
		{
			this.view = view;
			this.BorderStyle = BorderStyle.None;
			this.HideSelection = false;
			this.DetectUrls = false;
			this.AcceptsTab = true;
			this.ShortcutsEnabled = false;
			this.AllowDrop = true;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (view.ProcessKey(keyData))
				return true;
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Tab and the arrows stay in the view while the editor takes tabs or a popup is open
			if ((keyData & Keys.KeyCode) == Keys.Tab)
				return view.Editor.AcceptsTab;
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
			{
				view.TypeCharacter(e.KeyChar);
				e.Handled = true;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A click gives the view the keyboard focus, as the editor's views take it; Mono's rich text box does not
			// take it back on a click once a modal dialog has closed while it was the active control
			if (!Focused)
				Focus();
			base.OnMouseDown(e);
		}

		internal void ResetHover()
		{
			ResetMouseEventArgs();
		}
	}
}
