// Stands in for ActiproSoftware.SyntaxEditor.EditorView: one view of the editor's document (the
// editor shows one to four of them when split). The view is a rich text box kept equal to the
// document: typing goes to the document, and each change of the document is written back into
// every view, with its tokens coloured by their highlighting styles and its span indicators
// shown. It holds the view's selection and the editing commands that work on it. A collapsed
// outlining node shows as its collapsed text: the text box then holds the document without the
// node's text, and its offsets are mapped to the document's (ToBox, ToDocument).
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

	public class EditorView
	{
		#region Fields

		private readonly SyntaxEditor editor;
		private readonly Panel host;
		private readonly MarginPanel margin;
		private readonly ViewTextBox box;
		private readonly Selection selection;
		private readonly FindReplace findReplace;
		private readonly ToolTip toolTip = new ToolTip();
		private readonly Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
		private List<TextRange> indicatorRanges = new List<TextRange>();
		private int anchor;
		private int caret;
		private int updating;
		private DateTime lastClick = DateTime.MinValue;
		private Point lastClickPoint;
		private int clickCount;
		private int hoverOffset = -1;
		private List<OutliningNode> collapsed = new List<OutliningNode>();
		private string collapsedShown = string.Empty;

		#endregion

		internal EditorView(SyntaxEditor editor)
		{
			this.editor = editor;
			selection = new Selection(this);
			findReplace = new FindReplace(this);

			host = new Panel();
			box = new ViewTextBox(this);
			box.Dock = DockStyle.Fill;
			margin = new MarginPanel(this);
			margin.Dock = DockStyle.Left;
			host.Controls.Add(box);
			host.Controls.Add(margin);

			box.Font = editor.Font;
			box.BackColor = editor.BackColor;
			box.WordWrap = editor.WordWrap != WordWrapType.None;
			box.ContextMenuStrip = editor.DefaultContextMenu;
			box.SelectionChanged += Box_SelectionChanged;
			box.TextChanged += Box_TextChanged;
			box.MouseDown += Box_MouseDown;
			box.MouseUp += (s, e) => editor.RaiseMouseUp(Translate(e));
			box.MouseDoubleClick += (s, e) => editor.RaiseMouseDoubleClick(Translate(e));
			box.MouseMove += Box_MouseMove;
			box.MouseHover += Box_MouseHover;
			box.KeyDown += (s, e) => editor.RaiseKeyDown(e);
			box.KeyUp += (s, e) => editor.RaiseKeyUp(e);
			box.Enter += (s, e) => editor.OnViewEntered(this);
			box.VScroll += (s, e) => OnScrolled(ScrollOrientation.VerticalScroll);
			box.HScroll += (s, e) => OnScrolled(ScrollOrientation.HorizontalScroll);
			box.DragEnter += Box_DragEnter;
			box.DragDrop += Box_DragDrop;
			box.Resize += (s, e) => margin.Invalidate();

			LoadText();
		}

		#region Public Properties

		public SyntaxEditor SyntaxEditor
		{
			get { return editor; }
		}

		public Selection Selection
		{
			get { return selection; }
		}

		public FindReplace FindReplace
		{
			get { return findReplace; }
		}

		/// <summary>The selected text; setting it replaces the selection (or inserts at the caret).</summary>
		public string SelectedText
		{
			get { return Document.GetSubstring(selection.FirstOffset, selection.Length); }
			set { ReplaceSelectedText(DocumentModificationType.Replace, value); }
		}

		/// <summary>Whether the clipboard holds text that can be pasted into the document.</summary>
		public bool CanPaste
		{
			get
			{
				try
				{
					return !Document.ReadOnly && Clipboard.ContainsText();
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		public DocumentLine CurrentDocumentLine
		{
			get { return Document.Lines[Document.LineIndexOf(caret)]; }
		}

		/// <summary>The index of the first line shown at the top of the view; setting it scrolls the view.</summary>
		public int FirstVisibleDisplayLineIndex
		{
			get
			{
				if (!box.IsHandleCreated)
					return 0;
				return box.GetLineFromCharIndex(box.GetCharIndexFromPosition(new Point(1, 1)));
			}
			set
			{
				ScrollLineToTop(value);
			}
		}

		#endregion

		#region Internal Properties

		internal Document Document
		{
			get { return editor.Document; }
		}

		internal SyntaxEditor Editor
		{
			get { return editor; }
		}

		internal Control Host
		{
			get { return host; }
		}

		internal ViewTextBox TextBox
		{
			get { return box; }
		}

		internal MarginPanel Margin
		{
			get { return margin; }
		}

		internal int AnchorOffset
		{
			get { return anchor; }
		}

		internal int CaretOffset
		{
			get { return caret; }
		}

		#endregion

		#region Editing Commands

		/// <summary>Replaces the selection (or inserts at the caret) with <paramref name="text"/> as one change; the caret ends after it.</summary>
		public void ReplaceSelectedText(DocumentModificationType type, string text)
		{
			int first = selection.FirstOffset;
			int length = selection.Length;
			string inserted = Document.Normalize(text);
			if (Document.ReplaceText(type, first, length, inserted, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets))
				SetSelection(first + inserted.Length, first + inserted.Length);
		}

		public void CopyToClipboard()
		{
			string text = SelectedText;
			if (text.Length == 0)
				return;
			Clipboard.SetDataObject(text.Replace("\n", Environment.NewLine), true);
		}

		public void CutToClipboard()
		{
			if (Document.ReadOnly || (selection.Length == 0))
				return;
			CopyToClipboard();
			ReplaceSelectedText(DocumentModificationType.Delete, string.Empty);
		}

		public void PasteFromClipboard()
		{
			if (Document.ReadOnly)
				return;
			IDataObject data = Clipboard.GetDataObject();
			if ((data == null) || !data.GetDataPresent(DataFormats.UnicodeText, true))
				return;
			string text = data.GetData(DataFormats.UnicodeText, true) as string;
			PasteDragDropEventArgs e = new PasteDragDropEventArgs(data, PasteDragDropSource.Clipboard, text);
			editor.RaisePasteDragDrop(e);
			if (!string.IsNullOrEmpty(e.Text))
				ReplaceSelectedText(DocumentModificationType.Paste, e.Text);
		}

		/// <summary>Deletes the selection, or the character after the caret.</summary>
		public void Delete()
		{
			if (Document.ReadOnly)
				return;
			if (selection.Length > 0)
				ReplaceSelectedText(DocumentModificationType.Delete, string.Empty);
			else if (caret < Document.Length)
				Document.ReplaceText(DocumentModificationType.Delete, caret, 1, string.Empty, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
		}

		/// <summary>Indents the lines of the selection by one tab (spaces when the document converts tabs).</summary>
		public void Indent()
		{
			string indent = Document.AutoConvertTabsToSpaces ? new string(' ', Math.Max(1, Document.TabSize)) : "\t";
			ChangeLines(line => (line.Length == 0) ? line : indent + line);
		}

		/// <summary>Takes one tab, or up to a tab's width of spaces, from the start of the lines of the selection.</summary>
		public void Outdent()
		{
			int tabSize = Math.Max(1, Document.TabSize);
			ChangeLines(line =>
			{
				if (line.StartsWith("\t"))
					return line.Substring(1);
				int spaces = 0;
				while ((spaces < tabSize) && (spaces < line.Length) && (line[spaces] == ' '))
					spaces++;
				return line.Substring(spaces);
			});
		}

		/// <summary>Puts <paramref name="prefix"/> at the start of each line of the selection.</summary>
		public void CommentLines(string prefix)
		{
			ChangeLines(line => prefix + line);
		}

		/// <summary>Takes <paramref name="prefix"/> (or the prefix without its trailing spaces) from the start of each line of the selection, after its indentation.</summary>
		public void UncommentLines(string prefix)
		{
			string shortPrefix = prefix.TrimEnd();
			ChangeLines(line =>
			{
				int indent = 0;
				while ((indent < line.Length) && ((line[indent] == ' ') || (line[indent] == '\t')))
					indent++;
				string rest = line.Substring(indent);
				if (rest.StartsWith(prefix))
					return line.Substring(0, indent) + rest.Substring(prefix.Length);
				if ((shortPrefix.Length > 0) && rest.StartsWith(shortPrefix))
					return line.Substring(0, indent) + rest.Substring(shortPrefix.Length);
				return line;
			});
		}

		/// <summary>Changes the case of the selected text.</summary>
		public void ChangeCharacterCasing(CharacterCasing casing)
		{
			if ((selection.Length == 0) || Document.ReadOnly || (casing == CharacterCasing.Normal))
				return;
			int start = selection.StartOffset;
			int end = selection.EndOffset;
			string text = SelectedText;
			string changed = (casing == CharacterCasing.Upper) ? text.ToUpper() : text.ToLower();
			if (changed == text)
				return;
			Document.ReplaceText(DocumentModificationType.Replace, selection.FirstOffset, selection.Length, changed, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
			SetSelection(start, end);
		}

		/// <summary>Deletes the spaces and tabs of the selection, or those around the caret.</summary>
		public void DeleteHorizontalWhitespace()
		{
			if (Document.ReadOnly)
				return;
			string text = Document.Text;
			if (selection.Length > 0)
			{
				string selected = SelectedText;
				string stripped = selected.Replace(" ", string.Empty).Replace("\t", string.Empty);
				if (stripped != selected)
					ReplaceSelectedText(DocumentModificationType.Delete, stripped);
				return;
			}
			int start = caret;
			int end = caret;
			while ((start > 0) && ((text[start - 1] == ' ') || (text[start - 1] == '\t')))
				start--;
			while ((end < text.Length) && ((text[end] == ' ') || (text[end] == '\t')))
				end++;
			if (end > start)
			{
				Document.ReplaceText(DocumentModificationType.Delete, start, end - start, string.Empty, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
				SetSelection(start, start);
			}
		}

		/// <summary>Moves the caret to the next line (after the caret's, wrapping round) that has a line indicator of the name given.</summary>
		public void GotoNextLineIndicator(string name)
		{
			GotoLineIndicator(name, 1);
		}

		/// <summary>Moves the caret to the previous line (before the caret's, wrapping round) that has a line indicator of the name given.</summary>
		public void GotoPreviousLineIndicator(string name)
		{
			GotoLineIndicator(name, -1);
		}

		/// <summary>Moves the caret to the start of a line and scrolls to it.</summary>
		public void GoToLine(int lineIndex)
		{
			lineIndex = Math.Max(0, Math.Min(lineIndex, Document.Lines.Count - 1));
			int offset = Document.LineStartOffset(lineIndex);
			SetSelection(offset, offset);
			ScrollToCaret();
		}

		/// <summary>Makes an outlining node over the selected text; returns null when nothing is selected.</summary>
		public OutliningNode CreateOutliningNodeFromSelection(string key)
		{
			if (selection.Length == 0)
				return null;
			return Document.Outlining.Add(selection.FirstOffset, selection.LastOffset);
		}

		#endregion

		#region Selection

		/// <summary>Selects from <paramref name="anchorOffset"/> to <paramref name="caretOffset"/>.</summary>
		internal void SetSelection(int anchorOffset, int caretOffset)
		{
			int length = Document.Length;
			anchor = Math.Max(0, Math.Min(anchorOffset, length));
			caret = Math.Max(0, Math.Min(caretOffset, length));
			updating++;
			try
			{
				SelectInBox();
			}
			finally
			{
				updating--;
			}
			OnSelectionChanged();
		}

		internal void ScrollToCaret()
		{
			box.ScrollToCaret();
		}

		/// <summary>Shows the view's selection in the text box (a failure of the text box leaves its own).</summary>
		private void SelectInBox()
		{
			try
			{
				SelectInBox(Math.Min(anchor, caret), Math.Max(anchor, caret));
			}
			catch (Exception)
			{
				// The text box of Mono can fail to select around empty last lines; it keeps its selection
			}
		}

		private void ScrollLineToTop(int lineIndex)
		{
			if (!box.IsHandleCreated || (box.TextLength == 0))
				return;
			int lines = box.GetLineFromCharIndex(box.TextLength);
			lineIndex = Math.Max(0, Math.Min(lineIndex, lines));
			updating++;
			try
			{
				// Scrolling to the end and back up leaves the line at the top
				box.Select(box.TextLength, 0);
				box.ScrollToCaret();
				box.Select(box.GetFirstCharIndexFromLine(lineIndex), 0);
				box.ScrollToCaret();
			}
			catch (Exception)
			{
				// As in SelectInBox: the view then stays where it was
			}
			finally
			{
				SelectInBox();
				updating--;
			}
			margin.Invalidate();
		}

		private void Box_SelectionChanged(object sender, EventArgs e)
		{
			if (updating > 0)
				return;
			int start = ToDocument(box.SelectionStart);
			// Mono's rich text box counts two for each line break in SelectionLength (one in SelectionStart and Select)
			int end = ToDocument(box.SelectionStart + box.SelectedText.Length);
			if (start == end)
				anchor = caret = start;
			else if (anchor == end)
				caret = start;
			else
			{
				anchor = start;
				caret = end;
			}
			OnSelectionChanged();
		}

		private void OnSelectionChanged()
		{
			editor.IntelliPrompt.OnCaretMoved(this);
			editor.RaiseSelectionChanged(this);
		}

		#endregion

		#region Keys and Typing

		/// <summary>Handles the keys the view takes over from the text box; returns whether it did.</summary>
		internal bool ProcessKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			Keys modifiers = keyData & Keys.Modifiers;

			// Open popups take their keys first
			if (editor.IntelliPrompt.ProcessKey(this, keyData))
				return true;

			switch (keyData)
			{
				case Keys.Control | Keys.Z:
				case Keys.Alt | Keys.Back:
					if (!Document.ReadOnly)
						Document.UndoRedo.Undo();
					return true;
				case Keys.Control | Keys.Y:
				case Keys.Control | Keys.Shift | Keys.Z:
					if (!Document.ReadOnly)
						Document.UndoRedo.Redo();
					return true;
				case Keys.Control | Keys.C:
				case Keys.Control | Keys.Insert:
					CopyToClipboard();
					return true;
				case Keys.Control | Keys.X:
				case Keys.Shift | Keys.Delete:
					CutToClipboard();
					return true;
				case Keys.Control | Keys.V:
				case Keys.Shift | Keys.Insert:
					PasteFromClipboard();
					return true;
				case Keys.Control | Keys.A:
					selection.SelectAll();
					return true;
				case Keys.Insert:
					editor.OverwriteMode = !editor.OverwriteMode;
					return true;
				case Keys.Control | Keys.Space:
					if ((Document.Language != null) && Document.Language.IntelliPromptMemberListSupported)
						Document.Language.IntelliPromptCompleteWord(editor);
					return true;
				case Keys.Control | Keys.Shift | Keys.Space:
					if ((Document.Language != null) && Document.Language.IntelliPromptParameterInfoSupported)
						Document.Language.ShowIntelliPromptParameterInfo(editor);
					return true;
			}

			if ((key != Keys.Enter) && (key != Keys.Tab) && (key != Keys.Back) && (key != Keys.Delete))
				return false;
			if ((key == Keys.Tab) && !editor.AcceptsTab)
				return false;
			if ((modifiers & (Keys.Control | Keys.Alt)) != 0)
				return false;

			// The editor's own key handlers see the key first
			KeyEventArgs keyEvent = new KeyEventArgs(keyData);
			editor.RaiseKeyDown(keyEvent);
			if (keyEvent.Handled)
				return true;

			KeyTypingEventArgs typing = new KeyTypingEventArgs(keyData, '\0');
			editor.RaiseKeyTyping(typing);
			if (typing.Cancel || Document.ReadOnly)
				return true;

			// A command bound to the key
			foreach (ActiproSoftware.WinUICore.Commands.CommandLink link in editor.CommandLinks)
			{
				if ((link.KeyBinding.Key == key) && (link.KeyBinding.Modifiers == ActiproSoftware.WinUICore.Input.ModifierKeysHelper.FromKeys(modifiers)) && (link.Command != null))
				{
					link.Command.Execute(this);
					return true;
				}
			}

			switch (key)
			{
				case Keys.Tab:
					if (Document.LineIndexOf(selection.FirstOffset) != Document.LineIndexOf(selection.LastOffset))
					{
						if (modifiers == Keys.Shift)
							Outdent();
						else
							Indent();
					}
					else if (modifiers == Keys.Shift)
						Outdent();
					else
						InsertTab();
					break;
				case Keys.Back:
					if (selection.Length > 0)
						ReplaceSelectedText(DocumentModificationType.Delete, string.Empty);
					else if (caret > 0)
					{
						int offset = caret - 1;
						Document.ReplaceText(DocumentModificationType.Delete, offset, 1, string.Empty, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
						SetSelection(offset, offset);
					}
					break;
				case Keys.Delete:
					Delete();
					break;
				case Keys.Enter:
					InsertLineBreak();
					break;
			}
			return true;
		}

		/// <summary>Inserts a line break, indenting the new line as the editor's indent type says.</summary>
		internal void InsertLineBreak()
		{
			string indent = string.Empty;
			if (editor.IndentType != IndentType.None)
			{
				string text = Document.Text;
				int lineStart = Document.LineStartOffset(Document.LineIndexOf(selection.FirstOffset));
				int end = lineStart;
				while ((end < selection.FirstOffset) && ((text[end] == ' ') || (text[end] == '\t')))
					end++;
				indent = text.Substring(lineStart, end - lineStart);
			}
			ReplaceSelectedText(DocumentModificationType.Typing, "\n" + indent);
		}

		private void InsertTab()
		{
			string text = "\t";
			if (Document.AutoConvertTabsToSpaces)
			{
				int tabSize = Math.Max(1, Document.TabSize);
				int column = editor.Caret.DisplayCharacterColumn - 1;
				text = new string(' ', tabSize - (column % tabSize));
			}
			ReplaceSelectedText(DocumentModificationType.Typing, text);
		}

		/// <summary>Types a character at the caret (over the selection, or over the next character in overwrite mode).</summary>
		internal void TypeCharacter(char c)
		{
			if (char.IsControl(c))
				return;
			KeyTypingEventArgs typing = new KeyTypingEventArgs(Control.ModifierKeys | KeyFromChar(c), c);
			editor.RaiseKeyTyping(typing);
			if (typing.Cancel || Document.ReadOnly)
				return;

			int first = selection.FirstOffset;
			int length = selection.Length;
			if ((length == 0) && editor.OverwriteMode && (first < Document.Length) && (Document.Text[first] != '\n'))
				length = 1;

			// Typing a character that ends a word re-cases the word before it
			if (Document.AutoCaseCorrectEnabled && !Document.IsWordChar(c) && (first > 0))
				Document.CaseCorrect(first - 1, first);

			if (!Document.ReplaceText(DocumentModificationType.Typing, first, length, c.ToString(), DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets))
				return;
			SetSelection(first + 1, first + 1);

			editor.IntelliPrompt.OnCharacterTyped(this, c);

			// Key press triggers of the language
			if (editor.KeyPressTriggersEnabled && (Document.Language != null))
			{
				DynamicToken token = Document.Tokens.GetTokenAtOffset(first) as DynamicToken;
				foreach (Trigger trigger in Document.Language.Triggers)
				{
					KeyPressTrigger keyTrigger = trigger as KeyPressTrigger;
					if ((keyTrigger == null) || (keyTrigger.Character != c))
						continue;
					if ((keyTrigger.ValidLexicalStates.Count > 0) && ((token == null) || !keyTrigger.ValidLexicalStates.Contains(token.LexicalStateKey)))
						continue;
					editor.RaiseTriggerActivated(new TriggerEventArgs(trigger));
				}
			}
		}

		private static Keys KeyFromChar(char c)
		{
			char upper = char.ToUpperInvariant(c);
			if ((upper >= 'A') && (upper <= 'Z'))
				return (Keys)upper;
			if ((c >= '0') && (c <= '9'))
				return (Keys)c;
			if (c == ' ')
				return Keys.Space;
			return Keys.None;
		}

		private void GotoLineIndicator(string name, int step)
		{
			int count = Document.Lines.Count;
			int current = Document.LineIndexOf(caret);
			for (int i = 1; i <= count; i++)
			{
				int line = ((current + step * i) % count + count) % count;
				if (Document.Lines[line].LineIndicators.Contains(name))
				{
					GoToLine(line);
					return;
				}
			}
		}

		/// <summary>Replaces the lines the selection touches by what <paramref name="change"/> makes of each, as one change, and selects them.</summary>
		private void ChangeLines(Func<string, string> change)
		{
			if (Document.ReadOnly)
				return;
			int firstLine = Document.LineIndexOf(selection.FirstOffset);
			int lastLine = Document.LineIndexOf(selection.LastOffset);
			// A selection that ends at the start of a line does not take that line
			if ((lastLine > firstLine) && (selection.LastOffset == Document.LineStartOffset(lastLine)))
				lastLine--;
			int start = Document.LineStartOffset(firstLine);
			int end = Document.LineEndOffset(lastLine);
			string[] lines = Document.GetSubstring(start, end - start).Split('\n');
			for (int i = 0; i < lines.Length; i++)
				lines[i] = change(lines[i]);
			string changed = string.Join("\n", lines);
			if (changed != Document.GetSubstring(start, end - start))
				Document.ReplaceText(DocumentModificationType.Replace, start, end - start, changed, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
			if (firstLine == lastLine && (selection.Length == 0))
				SetSelection(start + changed.Length, start + changed.Length);
			else
				SetSelection(start, start + changed.Length);
		}

		#endregion

		#region Document Changes

		/// <summary>Loads the whole document text into the view and colours it.</summary>
		internal void LoadText()
		{
			updating++;
			try
			{
				FindCollapsed();
				box.Text = ShownText();
				anchor = caret = Math.Min(caret, Document.Length);
				ColourRange(0, Document.Length, false);
				ApplyIndicators();
				SelectInBox();
			}
			finally
			{
				updating--;
			}
			margin.UpdateWidth();
		}

		/// <summary>Writes a change of the document into the view and recolours what changed.</summary>
		internal void OnDocumentChanged(DocumentModification modification, List<DynamicToken> oldTokens)
		{
			int offset = modification.Offset;
			int deleted = modification.DeletionLength;
			int inserted = modification.InsertionLength;
			updating++;
			try
			{
				bool hiding = collapsed.Count > 0;
				FindCollapsed();
				bool reloaded = hiding || (collapsed.Count > 0) || modification.IsProgrammaticTextReplacement || !ReplaceInBox(offset, deleted, modification.InsertedText);
				if (reloaded)
				{
					// The whole text goes in again and is coloured throughout
					box.Text = ShownText();
					ColourRange(0, Document.Length, false);
					indicatorRanges.Clear();
				}
				else
				{
					ColourChange(oldTokens, offset, deleted, inserted);
					// The look of the indicators shown moved with the text
					for (int i = 0; i < indicatorRanges.Count; i++)
						indicatorRanges[i] = new TextRange(Document.MapOffset(indicatorRanges[i].FirstOffset, offset, deleted, inserted, false), Document.MapOffset(indicatorRanges[i].LastOffset, offset, deleted, inserted, true));
				}
				ApplyIndicators();

				// Where the caret goes
				if (modification.IsProgrammaticTextReplacement)
					anchor = caret = Math.Min(caret, Document.Length);
				else if ((modification.Options & DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets) != 0)
				{
					anchor = Document.MapOffset(anchor, offset, deleted, inserted, false);
					caret = Document.MapOffset(caret, offset, deleted, inserted, false);
				}
				else
					anchor = caret = offset + inserted;
				SelectInBox();
				if ((modification.Options & DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets) == 0)
					box.ScrollToCaret();
			}
			finally
			{
				updating--;
			}
			margin.UpdateWidth();
		}

		/// <summary>Recolours the tokens from the first that differs after a change to the last that differs.</summary>
		private void ColourChange(List<DynamicToken> oldTokens, int offset, int deleted, int inserted)
		{
			// Recolour from the first token that differs to the last one
			List<DynamicToken> newTokens = Document.Tokens.List;
			int shift = inserted - deleted;
			int from = 0;
			while ((from < oldTokens.Count) && (from < newTokens.Count) && (oldTokens[from].EndOffset <= offset) && Same(oldTokens[from], newTokens[from], 0))
				from++;
			int oldIndex = oldTokens.Count - 1;
			int newIndex = newTokens.Count - 1;
			while ((oldIndex > from) && (newIndex > from) && (oldTokens[oldIndex].StartOffset >= offset + deleted) && Same(newTokens[newIndex], oldTokens[oldIndex], shift))
			{
				oldIndex--;
				newIndex--;
			}
			int start = (from < newTokens.Count) ? newTokens[from].StartOffset : Document.Length;
			int end = (newIndex >= 0) ? newTokens[Math.Max(from, newIndex)].EndOffset : Document.Length;
			start = Math.Min(start, offset);
			end = Math.Max(end, Math.Min(Document.Length, offset + inserted));
			ColourRange(start, end, true);
		}

		/// <summary>Writes a change into the text box; returns false when the box failed (the text box of Mono can fail on some replacements), so the caller reloads the text.</summary>
		private bool ReplaceInBox(int offset, int deleted, string inserted)
		{
			try
			{
				box.Select(offset, deleted);
				box.SelectedText = inserted;
				return Document.Normalize(box.Text).Length == Document.Length;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool Same(DynamicToken a, DynamicToken b, int shift)
		{
			return (a.Key == b.Key) && (a.StartOffset == b.StartOffset + shift) && (a.EndOffset == b.EndOffset + shift) && (a.HighlightingStyle == b.HighlightingStyle);
		}

		/// <summary>Recolours the whole text (after a language or font change).</summary>
		internal void RecolourAll()
		{
			updating++;
			try
			{
				box.Font = editor.Font;
				fonts.Clear();
				ColourRange(0, Document.Length, true);
				indicatorRanges.Clear();
				ApplyIndicators();
				SelectInBox();
			}
			finally
			{
				updating--;
			}
			margin.UpdateWidth();
		}

		/// <summary>Shows the document's span indicators again (after they changed).</summary>
		internal void RefreshIndicators()
		{
			updating++;
			try
			{
				string shown = collapsedShown;
				FindCollapsed();
				if (shown != collapsedShown)
				{
					// A node was collapsed or expanded: the text goes in again
					box.Text = ShownText();
					ColourRange(0, Document.Length, false);
					indicatorRanges.Clear();
				}
				ApplyIndicators();
				SelectInBox();
			}
			finally
			{
				updating--;
			}
			margin.UpdateWidth();
		}

		/// <summary>Gives the tokens between two offsets the look of their styles; the default look is written first when asked.</summary>
		private void ColourRange(int start, int end, bool resetFirst)
		{
			end = Math.Min(end, ToDocument(box.TextLength));
			if (end <= start)
				return;
			if (resetFirst)
				Format(start, end, Color.Empty, Color.Empty, FontStyle.Regular);

			// Join neighbouring tokens of one look into one run
			int runStart = -1;
			int runEnd = -1;
			HighlightingStyle runStyle = null;
			foreach (DynamicToken token in Document.Tokens.List)
			{
				if ((token.EndOffset <= start) || token.IsDocumentEnd)
					continue;
				if (token.StartOffset >= end)
					break;
				HighlightingStyle style = token.HighlightingStyle;
				if ((style == runStyle) && (runEnd == token.StartOffset))
				{
					runEnd = token.EndOffset;
					continue;
				}
				if (runStyle != null)
					FormatStyle(Math.Max(runStart, start), Math.Min(runEnd, end), runStyle);
				runStyle = style;
				runStart = token.StartOffset;
				runEnd = token.EndOffset;
			}
			if (runStyle != null)
				FormatStyle(Math.Max(runStart, start), Math.Min(runEnd, end), runStyle);
		}

		private void FormatStyle(int start, int end, HighlightingStyle style)
		{
			FontStyle fontStyle = (style.Bold ? FontStyle.Bold : FontStyle.Regular) | (style.Italic ? FontStyle.Italic : FontStyle.Regular) | (style.Underline ? FontStyle.Underline : FontStyle.Regular);
			Format(start, end, style.ForeColor, style.BackColor, fontStyle);
		}

		private void Format(int start, int end, Color foreColor, Color backColor, FontStyle fontStyle)
		{
			if (end <= start)
				return;
			try
			{
				if (!SelectInBox(start, end))
					return;
				box.SelectionColor = foreColor.IsEmpty ? editor.ForeColor : foreColor;
				box.SelectionBackColor = backColor.IsEmpty ? editor.BackColor : backColor;
				box.SelectionFont = GetFont(fontStyle);
			}
			catch (Exception)
			{
				// The text box of Mono can fail to format some ranges (around empty last lines);
				// the text then keeps the look it had
			}
		}

		private Font GetFont(FontStyle style)
		{
			Font font;
			if (!fonts.TryGetValue(style, out font))
				fonts[style] = font = (style == FontStyle.Regular) ? editor.Font : new Font(editor.Font, style);
			return font;
		}

		/// <summary>Takes back the look of the indicators shown last, then shows those of the document now.</summary>
		private void ApplyIndicators()
		{
			foreach (TextRange range in indicatorRanges)
				ColourRange(range.FirstOffset, range.LastOffset, true);
			indicatorRanges = new List<TextRange>();
			foreach (SpanIndicator indicator in Document.SpanIndicatorLayers.GetIndicatorsForTextRange(new TextRange(0, Document.Length), false))
			{
				HighlightingStyleResolver resolver = new HighlightingStyleResolver();
				indicator.ApplyAdornments(resolver);
				int start = indicator.TextRange.FirstOffset;
				int end = Math.Min(indicator.TextRange.LastOffset, ToDocument(box.TextLength));
				if (end <= start)
					continue;
				indicatorRanges.Add(new TextRange(start, end));
				try
				{
					if (!SelectInBox(start, end))
						continue;
					if (!resolver.BackColor.IsEmpty)
						box.SelectionBackColor = resolver.BackColor;
					if (!resolver.ForeColor.IsEmpty)
						box.SelectionColor = resolver.ForeColor;
					if (resolver.Underline)
						box.SelectionFont = GetFont(FontStyle.Underline);
				}
				catch (Exception)
				{
					// As in Format: a range the text box cannot format keeps its look
				}
			}
		}

		private void Box_TextChanged(object sender, EventArgs e)
		{
			if (updating > 0)
				return;
			// Text that the box changed by itself (e.g. a drop): take the difference into the document
			string boxText = Document.Normalize(box.Text);
			string text = ShownText();
			if (boxText == text)
				return;
			int prefix = 0;
			while ((prefix < boxText.Length) && (prefix < text.Length) && (boxText[prefix] == text[prefix]))
				prefix++;
			int suffix = 0;
			while ((suffix < boxText.Length - prefix) && (suffix < text.Length - prefix) && (boxText[boxText.Length - 1 - suffix] == text[text.Length - 1 - suffix]))
				suffix++;
			if (Document.ReadOnly)
			{
				LoadText();
				return;
			}
			int start = ToDocument(prefix);
			Document.ReplaceText(DocumentModificationType.Paste, start, ToDocument(text.Length - suffix) - start, boxText.Substring(prefix, boxText.Length - prefix - suffix), DocumentModificationOptions.None);
		}

		#endregion

		#region Outlining

		/// <summary>Finds the outermost collapsed outlining nodes, in the order of the text.</summary>
		private void FindCollapsed()
		{
			collapsed = new List<OutliningNode>();
			FindCollapsed(Document.Outlining.RootNode);
			StringBuilder shown = new StringBuilder();
			foreach (OutliningNode node in collapsed)
				shown.Append(node.StartOffset).Append(':').Append(node.EndOffset).Append(':').Append(node.CollapsedText).Append('\n');
			collapsedShown = shown.ToString();
		}

		private void FindCollapsed(OutliningNode parent)
		{
			int last = 0;
			foreach (OutliningNode node in parent.Children)
			{
				if (!node.Expanded && (node.StartOffset >= last) && (node.EndOffset > node.StartOffset) && (node.EndOffset <= Document.Length))
				{
					collapsed.Add(node);
					last = node.EndOffset;
				}
				else if (node.StartOffset >= last)
					FindCollapsed(node);
			}
		}

		/// <summary>The text the text box shows: the document with each collapsed node's text replaced by its collapsed text.</summary>
		private string ShownText()
		{
			if (collapsed.Count == 0)
				return Document.Text;
			StringBuilder text = new StringBuilder();
			int offset = 0;
			foreach (OutliningNode node in collapsed)
			{
				text.Append(Document.GetSubstring(offset, node.StartOffset - offset)).Append(node.CollapsedText);
				offset = node.EndOffset;
			}
			return text.Append(Document.GetSubstring(offset, Document.Length - offset)).ToString();
		}

		/// <summary>The text box's offset of a document offset; an offset in a collapsed node is at the node's start.</summary>
		internal int ToBox(int offset)
		{
			int shift = 0;
			foreach (OutliningNode node in collapsed)
			{
				if (offset <= node.StartOffset)
					break;
				if (offset < node.EndOffset)
					return node.StartOffset + shift;
				shift += (node.CollapsedText ?? string.Empty).Length - (node.EndOffset - node.StartOffset);
			}
			return offset + shift;
		}

		/// <summary>The document's offset of a text box offset; an offset in a node's collapsed text is after the node.</summary>
		internal int ToDocument(int boxOffset)
		{
			int shift = 0;
			foreach (OutliningNode node in collapsed)
			{
				int start = node.StartOffset + shift;
				if (boxOffset <= start)
					break;
				int length = (node.CollapsedText ?? string.Empty).Length;
				if (boxOffset <= start + length)
					return node.EndOffset;
				shift += length - (node.EndOffset - node.StartOffset);
			}
			return boxOffset - shift;
		}

		/// <summary>Selects in the text box what the document range shows as; returns false when that is nothing.</summary>
		private bool SelectInBox(int start, int end)
		{
			int boxStart = ToBox(start);
			int boxEnd = ToBox(end);
			box.Select(boxStart, boxEnd - boxStart);
			return (boxEnd > boxStart) || (end == start);
		}

		#endregion

		#region Mouse

		private MouseEventArgs Translate(MouseEventArgs e)
		{
			Point point = editor.PointToClient(box.PointToScreen(e.Location));
			return new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta);
		}

		internal HitTestResult HitTest(Point point)
		{
			if (box.TextLength == 0)
				return new HitTestResult(0, null);
			int offset = ToDocument(box.GetCharIndexFromPosition(point));
			return new HitTestResult(offset, Document.Tokens.GetTokenAtOffset(offset));
		}

		private void Box_MouseDown(object sender, MouseEventArgs e)
		{
			editor.OnViewEntered(this);
			// Count clicks made quickly at one place (a triple click selects a line)
			DateTime now = DateTime.Now;
			Size slop = SystemInformation.DoubleClickSize;
			if (((now - lastClick).TotalMilliseconds <= SystemInformation.DoubleClickTime) && (Math.Abs(e.X - lastClickPoint.X) <= slop.Width) && (Math.Abs(e.Y - lastClickPoint.Y) <= slop.Height))
				clickCount++;
			else
				clickCount = 1;
			lastClick = now;
			lastClickPoint = e.Location;

			editor.RaiseMouseDown(Translate(e));
			EditorViewMouseEventArgs args = new EditorViewMouseEventArgs(this, e.Button, clickCount, e.X, e.Y, HitTest(e.Location));
			editor.RaiseViewMouseDown(args);
			if (args.ResetClickCount)
				clickCount = 0;
			if (!args.Cancel && (e.Button == MouseButtons.Left) && (clickCount == 3))
			{
				// Triple click selects the line
				int line = Document.LineIndexOf(args.HitTestResult.Offset);
				int lineEnd = (line + 1 < Document.Lines.Count) ? Document.LineStartOffset(line + 1) : Document.Length;
				SetSelection(Document.LineStartOffset(line), lineEnd);
			}
		}

		private void Box_MouseMove(object sender, MouseEventArgs e)
		{
			editor.RaiseMouseMove(Translate(e));
			if (box.TextLength == 0)
				return;
			int offset = box.GetCharIndexFromPosition(e.Location);
			if (offset != hoverOffset)
			{
				hoverOffset = offset;
				toolTip.Hide(box);
				box.ResetHover();
			}
		}

		private void Box_MouseHover(object sender, EventArgs e)
		{
			Point point = box.PointToClient(Control.MousePosition);
			EditorViewMouseEventArgs args = new EditorViewMouseEventArgs(this, MouseButtons.None, 0, point.X, point.Y, HitTest(point));
			editor.RaiseViewMouseHover(args);
			if (!string.IsNullOrEmpty(args.ToolTipText))
				toolTip.Show(IntelliPrompt.MarkupToPlainText(args.ToolTipText), box, point.X, point.Y + editor.Font.Height + 4);
		}

		private void OnScrolled(ScrollOrientation orientation)
		{
			margin.Invalidate();
			editor.RaiseScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, FirstVisibleDisplayLineIndex, orientation));
		}

		private void Box_DragEnter(object sender, DragEventArgs e)
		{
			bool accepted = !Document.ReadOnly && (e.Data.GetDataPresent(DataFormats.UnicodeText, true) || e.Data.GetDataPresent(DataFormats.FileDrop));
			e.Effect = accepted ? DragDropEffects.Copy : DragDropEffects.None;
		}

		private void Box_DragDrop(object sender, DragEventArgs e)
		{
			if (Document.ReadOnly)
				return;
			string text = e.Data.GetDataPresent(DataFormats.UnicodeText, true) ? e.Data.GetData(DataFormats.UnicodeText, true) as string : null;
			PasteDragDropEventArgs args = new PasteDragDropEventArgs(e.Data, PasteDragDropSource.External, text);
			editor.RaisePasteDragDrop(args);
			if (string.IsNullOrEmpty(args.Text))
				return;
			Point point = box.PointToClient(new Point(e.X, e.Y));
			int offset = (box.TextLength == 0) ? 0 : ToDocument(box.GetCharIndexFromPosition(point));
			SetSelection(offset, offset);
			ReplaceSelectedText(DocumentModificationType.Paste, args.Text);
		}

		#endregion
	}
}
