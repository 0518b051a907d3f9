// Stands in for ActiproSoftware.SyntaxEditor.Document: the text that the editor's views show,
// with its lines, tokens (from the syntax language), undo and redo, indicators and outlining.
// The text is held with "\n" line ends; GetText writes the line terminator asked for.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
	using System.Collections.Generic;
	using System.Text;

	public class Document
	{
		#region Fields

		private string text = string.Empty;
		private readonly List<int> lineStarts = new List<int> { 0 };
		private readonly DocumentLineCollection lines;
		private SyntaxLanguage language;
		private TokenCollection tokens;
		private readonly UndoRedoManager undoRedo;
		private readonly OutliningManager outlining;
		private readonly LineIndicatorCollection lineIndicators;
		private readonly SpanIndicatorLayerCollection spanIndicatorLayers;
		private readonly HashSet<int> modifiedLineStarts = new HashSet<int>();
		private bool lineModificationMarkingEnabled;
		private bool modified;
		private int modifying;

		#endregion

		public Document()
		{
			lines = new DocumentLineCollection(this);
			undoRedo = new UndoRedoManager(this);
			outlining = new OutliningManager(this);
			lineIndicators = new LineIndicatorCollection(this, -1);
			spanIndicatorLayers = new SpanIndicatorLayerCollection(this);
			tokens = new TokenCollection(this, SyntaxLanguage.LexPlain(text));
			TabSize = 4;
		}

		#region Events

		/// <summary>Raised before the text changes; a handler may cancel the change.</summary>
		public event DocumentModificationEventHandler TextChanging;

		/// <summary>Raised after the text changed and the tokens were updated.</summary>
		public event DocumentModificationEventHandler TextChanged;

		/// <summary>Raised when whether an undo or a redo can be made changes.</summary>
		public event UndoRedoStateChangedEventHandler UndoRedoStateChanged;

		/// <summary>Raised when the language is about to be used by the document.</summary>
		public event SyntaxLanguageEventHandler SyntaxLanguageLoading;

		/// <summary>Raised when indicators, outlining or marks change, so that views repaint.</summary>
		internal event EventHandler MarkersChanged;

		/// <summary>Raised when the language's patterns changed, so views recolour everything.</summary>
		internal event EventHandler TokensRelexed;

		#endregion

		#region Properties

		public string Text
		{
			get { return text; }
			set
			{
				string newText = Normalize(value);
				DocumentModification modification = new DocumentModification(DocumentModificationType.Replace, 0, text, newText, DocumentModificationOptions.None);
				modification.IsProgrammaticTextReplacement = true;
				if (Modify(modification, false))
					undoRedo.Clear();
			}
		}

		public int Length
		{
			get { return text.Length; }
		}

		public bool HasContent
		{
			get { return text.Length > 0; }
		}

		public DocumentLineCollection Lines
		{
			get { return lines; }
		}

		public TokenCollection Tokens
		{
			get { return tokens; }
		}

		public UndoRedoManager UndoRedo
		{
			get { return undoRedo; }
		}

		public OutliningManager Outlining
		{
			get { return outlining; }
		}

		/// <summary>The line indicators of every line (bookmarks).</summary>
		public LineIndicatorCollection LineIndicators
		{
			get { return lineIndicators; }
		}

		public SpanIndicatorLayerCollection SpanIndicatorLayers
		{
			get { return spanIndicatorLayers; }
		}

		/// <summary>Whether the text has changed since the flag was last cleared.</summary>
		public bool Modified
		{
			get { return modified; }
			set
			{
				if (modified == value)
					return;
				modified = value;
				// Saving turns the unsaved marks of the changed lines into saved ones.
				if (!modified)
					OnMarkersChanged();
			}
		}

		/// <summary>Whether the views refuse edits; changes made through code still apply.</summary>
		public bool ReadOnly { get; set; }

		public bool LineModificationMarkingEnabled
		{
			get { return lineModificationMarkingEnabled; }
			set
			{
				lineModificationMarkingEnabled = value;
				if (!value)
				{
					// Turning marking off forgets every mark.
					modifiedLineStarts.Clear();
					OnMarkersChanged();
				}
			}
		}

		/// <summary>Whether a Tab typed in a view writes spaces up to the next tab stop.</summary>
		public bool AutoConvertTabsToSpaces { get; set; }

		public int TabSize { get; set; }

		/// <summary>Whether words of the language's auto-correct pattern groups are re-cased as they are typed.</summary>
		public bool AutoCaseCorrectEnabled { get; set; }

		/// <summary>The language that splits the text into tokens.</summary>
		public SyntaxLanguage Language
		{
			get { return language; }
			set
			{
				if (language == value)
					return;
				if (language != null)
					language.PatternsChanged -= Language_PatternsChanged;
				language = value;
				if (language != null)
				{
					SyntaxLanguageLoading?.Invoke(this, new SyntaxLanguageEventArgs(language));
					language.PatternsChanged += Language_PatternsChanged;
				}
				Relex();
				outlining.Update(null);
				TokensRelexed?.Invoke(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Text

		/// <summary>Appends text at the end of the document.</summary>
		public void AppendText(string text)
		{
			AppendText(text, DocumentModificationOptions.None);
		}

		/// <summary>Appends text at the end of the document.</summary>
		public void AppendText(string text, DocumentModificationOptions options)
		{
			ReplaceText(DocumentModificationType.Replace, this.text.Length, 0, text, options);
		}

		/// <summary>Returns the text with the line terminator asked for.</summary>
		public string GetText(LineTerminator lineTerminator)
		{
			if (lineTerminator == LineTerminator.CarriageReturnNewline)
				return text.Replace("\n", "\r\n");
			return text;
		}

		public string GetSubstring(int offset, int length)
		{
			return text.Substring(offset, length);
		}

		public string GetSubstring(TextRange textRange)
		{
			return text.Substring(textRange.FirstOffset, textRange.Length);
		}

		public string GetTokenText(IToken token)
		{
			int start = Math.Max(0, Math.Min(token.StartOffset, text.Length));
			int end = Math.Max(start, Math.Min(token.EndOffset, text.Length));
			return text.Substring(start, end - start);
		}

		/// <summary>Returns a stream of the tokens that starts at <paramref name="token"/>.</summary>
		public TokenStream GetTokenStream(IToken token)
		{
			int index = tokens.IndexOfToken(token);
			if (index < 0)
				index = tokens.IndexOf(token.StartOffset);
			return new TokenStream(tokens, Math.Max(0, index));
		}

		/// <summary>Returns the range of the word at, or ending at, <paramref name="offset"/>.</summary>
		public TextRange GetWordTextRange(int offset)
		{
			offset = Math.Max(0, Math.Min(offset, text.Length));
			int start = offset;
			int end = offset;
			while ((start > 0) && IsWordChar(text[start - 1]))
				start--;
			while ((end < text.Length) && IsWordChar(text[end]))
				end++;
			return new TextRange(start, end);
		}

		public DocumentPosition OffsetToPosition(int offset)
		{
			offset = Math.Max(0, Math.Min(offset, text.Length));
			int line = LineIndexOf(offset);
			return new DocumentPosition(line, offset - lineStarts[line]);
		}

		/// <summary>Returns the offset of a position; the character is kept within its line.</summary>
		public int PositionToOffset(DocumentPosition position)
		{
			if ((position.Line < 0) || (position.Line >= lineStarts.Count) || (position.Character < 0))
				throw new ArgumentOutOfRangeException("position");
			int lineLength = LineEndOffset(position.Line) - lineStarts[position.Line];
			return lineStarts[position.Line] + Math.Min(position.Character, lineLength);
		}

		/// <summary>Re-cases the words of auto-correct pattern groups on the lines given.</summary>
		public void CaseCorrectText(int startLineIndex, int endLineIndex)
		{
			if ((lineStarts.Count == 0) || (endLineIndex < startLineIndex))
				return;
			startLineIndex = Math.Max(0, startLineIndex);
			endLineIndex = Math.Min(lineStarts.Count - 1, endLineIndex);
			CaseCorrect(lineStarts[startLineIndex], LineEndOffset(endLineIndex));
		}

		#endregion

		#region Internal

		internal static string Normalize(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;
			return value.Replace("\r\n", "\n").Replace('\r', '\n');
		}

		internal static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || (c == '_');
		}

		internal int LineIndexOf(int offset)
		{
			int index = lineStarts.BinarySearch(offset);
			if (index < 0)
				index = ~index - 1;
			return Math.Max(0, Math.Min(index, lineStarts.Count - 1));
		}

		internal int LineCount
		{
			get { return lineStarts.Count; }
		}

		internal int LineStartOffset(int lineIndex)
		{
			return lineStarts[lineIndex];
		}

		/// <summary>The offset of the line's end, before its terminator.</summary>
		internal int LineEndOffset(int lineIndex)
		{
			return (lineIndex + 1 < lineStarts.Count) ? lineStarts[lineIndex + 1] - 1 : text.Length;
		}

		internal bool IsLineModified(int lineIndex)
		{
			return modifiedLineStarts.Contains(lineStarts[lineIndex]);
		}

		/// <summary>Replaces <paramref name="length"/> characters at <paramref name="offset"/> by <paramref name="insertText"/> as one undoable change.</summary>
		internal bool ReplaceText(DocumentModificationType type, int offset, int length, string insertText, DocumentModificationOptions options)
		{
			offset = Math.Max(0, Math.Min(offset, text.Length));
			length = Math.Max(0, Math.Min(length, text.Length - offset));
			string inserted = Normalize(insertText);
			if ((length == 0) && (inserted.Length == 0))
				return false;
			DocumentModification modification = new DocumentModification(type, offset, text.Substring(offset, length), inserted, options);
			return Modify(modification, true);
		}

		/// <summary>Applies a modification: raises TextChanging, changes the text, moves markers, relexes, records undo and raises TextChanged.</summary>
		internal bool Modify(DocumentModification modification, bool recordUndo)
		{
			DocumentModificationEventArgs e = new DocumentModificationEventArgs(this, modification);
			TextChanging?.Invoke(this, e);
			if (e.Cancel)
				return false;

			bool couldUndo = undoRedo.CanUndo;
			bool couldRedo = undoRedo.CanRedo;

			modifying++;
			try
			{
				ApplyModification(modification);
				if (recordUndo)
					undoRedo.Record(modification);
				modified = true;
				outlining.Update(e);
			}
			finally
			{
				modifying--;
			}

			TextChanged?.Invoke(this, e);
			if ((couldUndo != undoRedo.CanUndo) || (couldRedo != undoRedo.CanRedo))
				OnUndoRedoStateChanged(modification);
			return true;
		}

		/// <summary>Changes the text and moves the lines, markers and tokens with it.</summary>
		private void ApplyModification(DocumentModification modification)
		{
			int offset = modification.Offset;
			int deleted = modification.DeletionLength;
			string inserted = modification.InsertedText;
			text = text.Substring(0, offset) + inserted + text.Substring(offset + deleted);

			// Move markers held as offsets
			List<int> marks = new List<int>(modifiedLineStarts);
			modifiedLineStarts.Clear();
			foreach (int mark in marks)
				modifiedLineStarts.Add(MapOffset(mark, offset, deleted, inserted.Length, false));
			lineIndicators.MapOffsets(offset, deleted, inserted.Length);
			spanIndicatorLayers.MapOffsets(offset, deleted, inserted.Length);
			outlining.MapOffsets(offset, deleted, inserted.Length);

			ComputeLineStarts();

			// Mark the lines changed
			if (lineModificationMarkingEnabled && !modification.IsProgrammaticTextReplacement)
			{
				int first = LineIndexOf(offset);
				int last = LineIndexOf(offset + inserted.Length);
				for (int i = first; i <= last; i++)
					modifiedLineStarts.Add(lineStarts[i]);
			}
			else if (modification.IsProgrammaticTextReplacement)
				modifiedLineStarts.Clear();

			Relex();
		}

		internal void OnUndoRedoStateChanged(DocumentModification modification)
		{
			UndoRedoStateChanged?.Invoke(this, new UndoRedoStateChangedEventArgs(this, modification));
		}

		internal void OnMarkersChanged()
		{
			// During a change the views show the markers with the new text
			if (modifying > 0)
				return;
			MarkersChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Maps an offset across a change of <paramref name="deleted"/> characters replaced by <paramref name="inserted"/> at <paramref name="offset"/>.</summary>
		internal static int MapOffset(int value, int offset, int deleted, int inserted, bool isEnd)
		{
			if (value < offset)
				return value;
			if (value == offset)
				return ((deleted == 0) && isEnd) ? value + inserted : value;
			if (value >= offset + deleted)
				return value - deleted + inserted;
			return isEnd ? offset + inserted : offset;
		}

		private void ComputeLineStarts()
		{
			lineStarts.Clear();
			lineStarts.Add(0);
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\n')
					lineStarts.Add(i + 1);
			}
		}

		private void Relex()
		{
			List<DynamicToken> list = (language != null) ? language.Lex(text) : SyntaxLanguage.LexPlain(text);
			tokens = new TokenCollection(this, list);
		}

		private void Language_PatternsChanged(object sender, EventArgs e)
		{
			Relex();
			TokensRelexed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Re-cases, between two offsets, every token matched by a pattern of an auto-correct group.</summary>
		internal void CaseCorrect(int startOffset, int endOffset)
		{
			// Work from the end so that earlier offsets stay valid
			for (int i = tokens.Count - 1; i >= 0; i--)
			{
				DynamicToken token = (DynamicToken)tokens[i];
				if ((token.EndOffset <= startOffset) || (token.StartOffset >= endOffset))
					continue;
				string corrected = token.CaseCorrectedText;
				if (corrected == null)
					continue;
				string current = GetTokenText(token);
				if ((corrected.Length == current.Length) && (corrected != current))
					ReplaceText(DocumentModificationType.Replace, token.StartOffset, token.Length, corrected, DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);
			}
		}

		#endregion
	}
}
