// Stands in for ActiproSoftware.SyntaxEditor.IntelliPromptMemberList: the completion list. Shown
// under the caret, it selects the item that best matches the text typed since its start; Enter,
// Tab or a double click puts the chosen item's text in place of that text, Escape closes it.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	public class IntelliPromptMemberList
	{
		private readonly SyntaxEditor editor;
		private readonly List<IntelliPromptMemberListItem> items = new List<IntelliPromptMemberListItem>();
		private readonly List<char> allowedCharacters = new List<char>();
		private PopupList popup;
		private EditorView view;
		private int startOffset;
		private int endOffset;

		internal IntelliPromptMemberList(SyntaxEditor editor)
		{
			this.editor = editor;
			MatchBasedOnItemPreText = true;
		}

		/// <summary>The images of the items, by their image index.</summary>
		public ImageList ImageList { get; set; }

		/// <summary>Characters besides letters, digits and "_" that may be typed while the list stays open.</summary>
		public List<char> AllowedCharacters
		{
			get { return allowedCharacters; }
		}

		/// <summary>Whether the typed text is matched against the items' pre-text (else against their text).</summary>
		public bool MatchBasedOnItemPreText { get; set; }

		public bool Visible
		{
			get { return (popup != null) && popup.Visible; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public IntelliPromptMemberListItem this[int index]
		{
			get { return items[index]; }
		}

		public void Add(IntelliPromptMemberListItem item)
		{
			items.Add(item);
		}

		public void AddRange(IEnumerable<IntelliPromptMemberListItem> newItems)
		{
			items.AddRange(newItems);
		}

		public void Clear()
		{
			items.Clear();
		}

		/// <summary>Closes the list without putting anything in.</summary>
		public void Abort()
		{
			if (popup != null)
				popup.Visible = false;
			view = null;
		}

		/// <summary>Shows the list at the caret; it completes the text typed from the caret on.</summary>
		public void Show()
		{
			int caret = editor.SelectedView.CaretOffset;
			Show(caret, 0);
		}

		/// <summary>Shows the list for the <paramref name="length"/> characters at <paramref name="offset"/>, which the chosen item replaces.</summary>
		public void Show(int offset, int length)
		{
			if (items.Count == 0)
				return;
			view = editor.SelectedView;
			startOffset = Math.Max(0, Math.Min(offset, editor.Document.Length));
			endOffset = Math.Max(startOffset, Math.Min(offset + Math.Max(0, length), editor.Document.Length));
			if (popup == null)
			{
				popup = new PopupList();
				popup.Chosen += (s, e) => Complete();
				popup.ImageIndexOf = item => ((IntelliPromptMemberListItem)item).ImageIndex;
			}
			popup.Images = ImageList;
			popup.BeginUpdate();
			popup.Items.Clear();
			popup.Items.AddRange(items.ToArray());
			popup.EndUpdate();
			popup.ShowAt(editor, view, startOffset);
			SelectBestMatch();
		}

		/// <summary>Puts the selected item in place of the text from the list's start to the end of its range or the caret.</summary>
		internal void Complete()
		{
			if (!Visible || (popup.SelectedIndex < 0))
			{
				Abort();
				return;
			}
			IntelliPromptMemberListItem item = (IntelliPromptMemberListItem)popup.SelectedItem;
			EditorView target = view;
			Abort();
			string pre = item.AutoCompletePreText ?? item.Text;
			string post = item.AutoCompletePostText ?? string.Empty;
			int end = Math.Min(Math.Max(endOffset, target.CaretOffset), editor.Document.Length);
			if (editor.Document.ReplaceText(DocumentModificationType.Typing, startOffset, end - startOffset, pre + post, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets))
				target.SetSelection(startOffset + pre.Length, startOffset + pre.Length);
			target.TextBox.Focus();
		}

		internal bool ProcessKey(Keys keyData)
		{
			if (!Visible)
				return false;
			switch (keyData)
			{
				case Keys.Up:
					popup.Move(-1);
					return true;
				case Keys.Down:
					popup.Move(1);
					return true;
				case Keys.PageUp:
					popup.Move(-popup.PageSize);
					return true;
				case Keys.PageDown:
					popup.Move(popup.PageSize);
					return true;
				case Keys.Enter:
				case Keys.Tab:
					Complete();
					return true;
				case Keys.Escape:
					Abort();
					return true;
			}
			return false;
		}

		internal void OnCharacterTyped(char c)
		{
			if (!Visible)
				return;
			if (Document.IsWordChar(c) || allowedCharacters.Contains(c))
			{
				endOffset = Math.Max(endOffset, view.CaretOffset);
				SelectBestMatch();
			}
			else
				Abort();
		}

		internal void OnCaretMoved()
		{
			if (!Visible)
				return;
			int caret = view.CaretOffset;
			Document document = editor.Document;
			if ((caret < startOffset) || (document.LineIndexOf(caret) != document.LineIndexOf(startOffset)))
				Abort();
			else
			{
				endOffset = Math.Min(Math.Max(endOffset, startOffset), document.Length);
				SelectBestMatch();
			}
		}

		/// <summary>Selects the first item that starts with the typed text, or else the first that contains it.</summary>
		private void SelectBestMatch()
		{
			int caret = Math.Max(startOffset, Math.Min(view.CaretOffset, editor.Document.Length));
			string typed = editor.Document.GetSubstring(startOffset, caret - startOffset);
			if (typed.Length == 0)
			{
				if ((popup.SelectedIndex < 0) && (popup.Items.Count > 0))
					popup.SelectedIndex = 0;
				return;
			}
			int contains = -1;
			for (int i = 0; i < items.Count; i++)
			{
				string text = (MatchBasedOnItemPreText && (items[i].AutoCompletePreText != null)) ? items[i].AutoCompletePreText : items[i].Text;
				if (text == null)
					continue;
				if (text.StartsWith(typed, StringComparison.OrdinalIgnoreCase))
				{
					popup.SelectedIndex = i;
					return;
				}
				if ((contains < 0) && (text.IndexOf(typed, StringComparison.OrdinalIgnoreCase) >= 0))
					contains = i;
			}
			popup.SelectedIndex = contains;
		}
	}
}
