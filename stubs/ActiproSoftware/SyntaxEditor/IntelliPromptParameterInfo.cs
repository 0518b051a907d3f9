// Stands in for ActiproSoftware.SyntaxEditor.IntelliPromptParameterInfo: the popup that shows the
// parameters of the call at the caret (markup), with "n of m" and Up/Down when there are several
// signatures; Escape, or the caret moving before it, hides it.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Specialized;
	using System.Windows.Forms;

	public class IntelliPromptParameterInfo
	{
		private readonly SyntaxEditor editor;
		private readonly StringCollection info = new StringCollection();
		private MarkupLabel label;
		private EditorView view;
		private int offset;
		private int selectedIndex;

		internal IntelliPromptParameterInfo(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>The signatures shown (markup), one an entry.</summary>
		public StringCollection Info
		{
			get { return info; }
		}

		/// <summary>The index of the signature shown.</summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				selectedIndex = Math.Max(0, value);
				if (Visible)
					UpdateLabel();
			}
		}

		public bool Visible
		{
			get { return (label != null) && label.Visible; }
		}

		/// <summary>Shows the selected signature above the line of <paramref name="offset"/>.</summary>
		public void Show(int offset)
		{
			if (info.Count == 0)
				return;
			this.view = editor.SelectedView;
			this.offset = Math.Max(0, Math.Min(offset, editor.Document.Length));
			if (label == null)
				label = new MarkupLabel();
			if (label.Parent != editor)
				editor.Controls.Add(label);
			label.Font = editor.Font;
			UpdateLabel();
			label.Visible = true;
			label.BringToFront();
		}

		public void Hide()
		{
			if (label != null)
				label.Visible = false;
		}

		private void UpdateLabel()
		{
			int index = Math.Min(selectedIndex, info.Count - 1);
			string text = info[index];
			if (info.Count > 1)
				text = (index + 1) + " of " + info.Count + "  " + text;
			label.SetMarkup(text);
			label.Location = PopupPlacement.Above(editor, view, offset, label.Size);
		}

		internal bool ProcessKey(Keys keyData)
		{
			if (!Visible)
				return false;
			switch (keyData)
			{
				case Keys.Escape:
					Hide();
					return true;
				case Keys.Up:
				case Keys.Down:
					if (info.Count < 2)
						return false;
					int count = info.Count;
					SelectedIndex = (Math.Min(selectedIndex, count - 1) + ((keyData == Keys.Up) ? count - 1 : 1)) % count;
					return true;
			}
			return false;
		}

		internal void OnCaretMoved()
		{
			if (Visible && (view != null) && (view.CaretOffset < offset))
				Hide();
		}
	}
}
