// Stands in for the code snippets part of ActiproSoftware.SyntaxEditor.IntelliPrompt: it puts a
// snippet into the document (its literals take their defaults, $selected$ the selected text), then
// while it is active Tab and Shift+Tab select its literals in turn and Enter or Escape ends it
// (Enter moves the caret to $end$). Its insert-snippet popup lists the folders and snippets of a
// folder; choosing a folder opens it, choosing a snippet puts it in.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Windows.Forms;

	public class IntelliPromptCodeSnippets
	{
		private readonly SyntaxEditor editor;
		private readonly List<int[]> fields = new List<int[]>();
		private int fieldIndex;
		private int endOffset = -1;
		private PopupList popup;
		private MarkupLabel titleLabel;
		private CodeSnippetTypes popupTypes;
		private int popupOffset;

		internal IntelliPromptCodeSnippets(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>Whether the descriptions shown in the insert-snippet popup are escaped before they are shown as markup.</summary>
		public bool AutoEscapeInsertSnippetDescriptions { get; set; }

		/// <summary>The snippet whose literals are being filled in, or null.</summary>
		public CodeSnippet ActiveCodeSnippet { get; private set; }

		public bool IsActive
		{
			get { return ActiveCodeSnippet != null; }
		}

		/// <summary>Puts a snippet in place of the selection.</summary>
		public void Activate(CodeSnippet snippet)
		{
			Selection selection = editor.SelectedView.Selection;
			Activate(snippet, selection.FirstOffset, selection.Length);
		}

		/// <summary>Puts a snippet in place of the <paramref name="length"/> characters at <paramref name="offset"/> (its shortcut, or the text it surrounds).</summary>
		public void Activate(CodeSnippet snippet, int offset, int length)
		{
			Deactivate(false);
			EditorView view = editor.SelectedView;
			Document document = editor.Document;
			if (document.ReadOnly)
				return;
			offset = Math.Max(0, Math.Min(offset, document.Length));
			length = Math.Max(0, Math.Min(length, document.Length - offset));
			string selected = ((snippet.SnippetTypes & CodeSnippetTypes.SurroundsWith) != 0) ? document.GetSubstring(offset, length) : string.Empty;

			// Expand the placeholders, noting where the literals go
			StringBuilder text = new StringBuilder();
			List<KeyValuePair<string, int[]>> found = new List<KeyValuePair<string, int[]>>();
			int end = -1;
			string code = snippet.CodeText;
			int position = 0;
			while (position < code.Length)
			{
				int open = code.IndexOf('$', position);
				int close = (open >= 0) ? code.IndexOf('$', open + 1) : -1;
				if ((open < 0) || (close < 0))
				{
					text.Append(code, position, code.Length - position);
					break;
				}
				text.Append(code, position, open - position);
				string id = code.Substring(open + 1, close - open - 1);
				string value;
				if (id.Length == 0)
					text.Append('$');
				else if (id == "end")
					end = text.Length;
				else if (id == "selected")
					text.Append(selected);
				else if (snippet.Literals.TryGetValue(id, out value))
				{
					found.Add(new KeyValuePair<string, int[]>(id, new int[] { text.Length, value.Length }));
					text.Append(value);
				}
				else
					text.Append(code, open, close - open + 1);
				position = close + 1;
			}

			if (!document.ReplaceText(DocumentModificationType.Paste, offset, length, text.ToString(), DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets))
				return;

			// One field for each literal, at its first place
			List<string> ids = new List<string>();
			foreach (KeyValuePair<string, int[]> pair in found)
			{
				if (ids.Contains(pair.Key))
					continue;
				ids.Add(pair.Key);
				fields.Add(new int[] { offset + pair.Value[0], offset + pair.Value[0] + pair.Value[1] });
			}
			endOffset = (end >= 0) ? offset + end : offset + text.Length;
			if (fields.Count == 0)
			{
				view.SetSelection(endOffset, endOffset);
				fields.Clear();
				return;
			}
			ActiveCodeSnippet = snippet;
			document.TextChanged += Document_TextChanged;
			fieldIndex = 0;
			SelectField(view);
		}

		/// <summary>Shows the insert-snippet popup at <paramref name="offset"/> with the folders and snippets (of the types given) of <paramref name="folder"/>.</summary>
		public void ShowInsertSnippetPopup(int offset, string title, CodeSnippetFolder folder, CodeSnippetTypes types)
		{
			if (folder == null)
				return;
			popupTypes = types;
			popupOffset = offset;
			if (popup == null)
			{
				popup = new PopupList();
				popup.Chosen += (s, e) => ChooseFromPopup();
				titleLabel = new MarkupLabel();
			}
			if (titleLabel.Parent != editor)
				editor.Controls.Add(titleLabel);
			titleLabel.Font = editor.Font;
			titleLabel.SetMarkup("<b>" + IntelliPrompt.EscapeMarkupText(title ?? string.Empty) + "</b>");
			FillPopup(folder);
			popup.ShowAt(editor, editor.SelectedView, offset);
			titleLabel.Location = new System.Drawing.Point(popup.Left, Math.Max(0, popup.Top - titleLabel.Height));
			titleLabel.Visible = true;
			titleLabel.BringToFront();
		}

		private void FillPopup(CodeSnippetFolder folder)
		{
			popup.BeginUpdate();
			popup.Items.Clear();
			foreach (CodeSnippetFolder child in folder.ChildFolders)
				popup.Items.Add(child);
			foreach (CodeSnippet snippet in folder.CodeSnippets)
			{
				if ((snippet.SnippetTypes & popupTypes) != 0)
					popup.Items.Add(snippet);
			}
			popup.EndUpdate();
			if (popup.Items.Count > 0)
				popup.SelectedIndex = 0;
		}

		private void HidePopup()
		{
			if (popup != null)
				popup.Visible = false;
			if (titleLabel != null)
				titleLabel.Visible = false;
		}

		private void ChooseFromPopup()
		{
			object chosen = popup.SelectedItem;
			if (chosen is CodeSnippetFolder)
			{
				FillPopup((CodeSnippetFolder)chosen);
				return;
			}
			HidePopup();
			CodeSnippet snippet = chosen as CodeSnippet;
			if (snippet == null)
				return;
			Selection selection = editor.SelectedView.Selection;
			if ((popupTypes & CodeSnippetTypes.SurroundsWith) != 0)
				Activate(snippet, selection.FirstOffset, selection.Length);
			else
				Activate(snippet, popupOffset, 0);
			editor.SelectedView.TextBox.Focus();
		}

		internal bool ProcessKey(EditorView view, Keys keyData)
		{
			if ((popup != null) && popup.Visible)
			{
				switch (keyData)
				{
					case Keys.Up:
						popup.Move(-1);
						return true;
					case Keys.Down:
						popup.Move(1);
						return true;
					case Keys.Enter:
					case Keys.Tab:
						ChooseFromPopup();
						return true;
					case Keys.Escape:
						HidePopup();
						return true;
				}
				return false;
			}
			if (!IsActive)
				return false;
			switch (keyData)
			{
				case Keys.Tab:
					fieldIndex = (fieldIndex + 1) % fields.Count;
					SelectField(view);
					return true;
				case Keys.Shift | Keys.Tab:
					fieldIndex = (fieldIndex + fields.Count - 1) % fields.Count;
					SelectField(view);
					return true;
				case Keys.Enter:
					Deactivate(true);
					return true;
				case Keys.Escape:
					Deactivate(false);
					return true;
			}
			return false;
		}

		private void SelectField(EditorView view)
		{
			int[] field = fields[fieldIndex];
			view.SetSelection(field[0], field[1]);
		}

		/// <summary>Ends the active snippet; the caret goes to its end when asked.</summary>
		private void Deactivate(bool moveToEnd)
		{
			if (IsActive)
			{
				editor.Document.TextChanged -= Document_TextChanged;
				if (moveToEnd)
					editor.SelectedView.SetSelection(endOffset, endOffset);
			}
			ActiveCodeSnippet = null;
			fields.Clear();
		}

		private void Document_TextChanged(object sender, DocumentModificationEventArgs e)
		{
			// The fields and the end follow the text typed into and around them
			DocumentModification m = e.Modification;
			foreach (int[] field in fields)
			{
				field[0] = Document.MapOffset(field[0], m.Offset, m.DeletionLength, m.InsertionLength, false);
				field[1] = Document.MapOffset(field[1], m.Offset, m.DeletionLength, m.InsertionLength, true);
			}
			endOffset = Document.MapOffset(endOffset, m.Offset, m.DeletionLength, m.InsertionLength, false);
			if (m.IsProgrammaticTextReplacement)
				Deactivate(false);
		}
	}
}
