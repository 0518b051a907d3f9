namespace PeltaVik.UI.Editor
{
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ActiproSoftware.SyntaxEditor;
	using ActiproSoftware.SyntaxEditor.Commands;
	using PeltaVik.UI.Editor.IntelliPrompt;

	/// <summary>
	///		Represents a reusable control desinged to host the syntax editor control.
	/// </summary>
	public partial class EditorControl : System.Windows.Forms.UserControl
	{
		#region Private Instance Fields

		private BaseEditManager editManager;

		#endregion

		#region Public Static Properties

		public static ICodeSnippetFolderProvider CodeSnippetFolderProvider { get; set; }

		#endregion

		#region Public Instance Properties

		/// <summary>
		///		Gets or sets the document text.
		/// </summary>
		public string DocumentText
		{
			get { return GetDocumentText(); }
			set { SetDocumentText(value); }
		}

		/// <summary>
		///		Gets or sets the edit manager associated with the editor control.
		/// </summary>
		public BaseEditManager EditManager
		{
			get { return GetEditManager(); }
			set { SetEditManager(value); }
		}

		/// <summary>
		///		Gets the syntax editor.
		/// </summary>
		public ActiproSoftware.SyntaxEditor.SyntaxEditor SyntaxEditor
		{
			get { return syntaxEditor; }
		}

		#endregion

		#region Constructor

		/// <summary>
		///		Initializes a new instance of the EditorControl class.
		/// </summary>
		public EditorControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Initialize the editor
			//
			InitializeEditor();
		}

		#endregion

		#region Public Instance Methods

		/// <summary>
		///		Adds a span indicator to the document.
		/// </summary>
		/// <param name="indicator">The <c>SpanIndicator</c> to add.</param>
		/// <param name="offset">The zero-based offset to add the indicator at.</param>
		/// <param name="length">The length of the indicator.</param>
		public void AddSpanIndicator(SpanIndicator indicator, int offset, int length)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				// Posts the call to the UI thread and returns at once, so a background caller
				// never blocks. The indicator is added later, and not at all if the control is
				// disposed by then.
				this.BeginInvoke(new AddSpanIndicatorDelegate(AddSpanIndicator), new object[] {indicator, offset, length});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Any exception from the document or layer is swallowed, so a bad range or a disposed
			// document never reaches the caller.
			try
			{
				// Validate range
				if (offset < 0)
					offset = 0;
				// A zero or negative length is widened to one character so the indicator stays
				// visible as at least one highlighted character.
				if (length <= 0)
					length = 1;
				// Clamps the end to the document: offset 10, length 5 in a 12-character document
				// gives length 2. If offset is at or past the end, length drops to zero or below
				// and nothing is added.
				if (offset + length > this.SyntaxEditor.Document.Length)
					length = this.SyntaxEditor.Document.Length - offset;
				if (length <= 0)
					return;

				// Create the layer if necessary
				SpanIndicatorLayer layer = this.GetSpanIndicatorLayer("General", 1);

				// Add the indicator
				layer.Add(indicator, offset, length);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		///		Adds a syntax error to the document.
		/// </summary>
		/// <param name="message">The message associated with the error.</param>
		/// <param name="line">The line for the error.</param>
		/// <param name="column">The column for the error.</param>
		/// <param name="length">The length of the error range.</param>
		public void AddSyntaxError(string message, int line, int column, int length)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new AddSyntaxErrorDelegate(AddSyntaxError), new object[] {message, line, column, length});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			try
			{
				//
				// Create the indicator to add to the layer
				//
				
				// Create the indicator
				SyntaxErrorSpanIndicator errorIndicator = new SyntaxErrorSpanIndicator();
				// The message is held in Tag, not in a field of the indicator, so whatever reads
				// error text has to read it from Tag.
				errorIndicator.Tag = message;

				//
				// Get the position to highlight
				//
				
				// Get the offset of the indicator in the source code
				int offset = this.SyntaxEditor.Document.PositionToOffset(new DocumentPosition(line - 1, column - 1));
				
				// Validate range
				if (offset < 0)
					offset = 0;
				if (length <= 0)
					length = 1;
				// Same end clamp as AddSpanIndicator. An error reported past the last character is
				// dropped, because the length becomes zero or below.
				if (offset + length > this.SyntaxEditor.Document.Length)
					length = this.SyntaxEditor.Document.Length - offset;
				if (length <= 0)
					return;

				//
				// Get the layer to add now
				//
				
				// Create the layer if necessary
				SpanIndicatorLayer layer = this.GetSpanIndicatorLayer("SyntaxError", 2);

				// Add the indicator to the layer
				layer.Add(errorIndicator, offset, length);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		///		Appends text to the document.
		/// </summary>
		/// <param name="text">The text to append.</param>
		/// <param name="options">The modification options to use.</param>
		public void AppendText(string text, DocumentModificationOptions options)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new AppendTextDelegate(this.AppendText), new object[] {text, options});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Update text
			this.SyntaxEditor.Document.AppendText(text, options);
		}

		/// <summary>
		///		Clears all indicators.
		/// </summary>
		public void ClearIndicators()
		{
			this.ClearIndicators(null);
		}

		/// <summary>
		///		Clears all indicators with the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		public void ClearIndicators(string name)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ClearIndicatorsDelegate(ClearIndicators), new object[] { name });
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;
			
			// Clear all?
			if (string.IsNullOrEmpty(name))
			{
				// Remove all line indicators
				this.SyntaxEditor.Document.LineIndicators.Clear();
				
				// Remove all span indicators
				this.SyntaxEditor.Document.SpanIndicatorLayers.Clear();
			}
			else
			{
				// Get the layer
				SpanIndicatorLayer layer = this.GetSpanIndicatorLayer("General", 1);
				// Runs backwards so that removing an item does not shift the indices of the items
				// still to be visited.
				for (int i = layer.Count - 1; i >= 0; i--)
				{
					SpanIndicator indicator = layer[i];
					if (indicator != null)
					{
						// Only the "General" layer is searched by name. Syntax errors and line
						// indicators are left alone, unlike the null-or-empty case, which clears
						// every layer.
						if (string.CompareOrdinal(indicator.Name, name) == 0)
							layer.Remove(indicator);
					}
				}
			}
		}

		/// <summary>
		///		Clears all line modifcations.
		/// </summary>
		public void ClearLineModifications()
		{
			// Check not disposed
			if (this.IsDisposed)
				return;
			
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				// Unlike the other methods, this one checks IsDisposed before marshalling. The
				// disposed check therefore runs on the calling thread, and the queued call runs
				// without checking it again.
				this.BeginInvoke(new ClearLineModificationsDelegate(ClearLineModifications));
				return;
			}
			
			// Clear line modifications (make it unmodified)
			if (this.SyntaxEditor.Document.LineModificationMarkingEnabled)
			{
				// Turning marking off and back on resets every line to unmodified while leaving
				// marking enabled. When marking is off, nothing changes.
				this.SyntaxEditor.Document.LineModificationMarkingEnabled = false;
				this.SyntaxEditor.Document.LineModificationMarkingEnabled = true;
			}
		}

		/// <summary>
		///		Clears all syntax errors.
		/// </summary>
		public void ClearSyntaxErrors()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ClearSyntaxErrorsDelegate(ClearSyntaxErrors));
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Clear the layer
			this.GetSpanIndicatorLayer("SyntaxError", 2).Clear();
		}

		/// <summary>
		///		Expands all outlining nodes.
		/// </summary>
		public void ExpandAllOutliningNodes()
		{
			// Get the root node
			OutliningNode rootNode = this.SyntaxEditor.Document.Outlining.RootNode;
			if (rootNode != null)
				rootNode.ExpandDescendants();
		}

		/// <summary>
		///		Gets the caret position.
		/// </summary>
		/// <returns>The caret position</returns>
		public DocumentPosition GetCaretPosition()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return (DocumentPosition)this.EndInvoke(this.BeginInvoke(new GetCaretPositionDelegate(GetCaretPosition)));

			// Check not disposed
			if (this.IsDisposed)
				return DocumentPosition.Empty;

			return this.SyntaxEditor.Caret.DocumentPosition;
		}
		
		/// <summary>
		///		Gets the caret offset.
		/// </summary>
		/// <returns>The caret offset</returns>
		public int GetCaretOffset()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return (int)this.EndInvoke(this.BeginInvoke(new GetCaretOffsetDelegate(GetCaretOffset)));

			// Check not disposed
			if (this.IsDisposed)
				return 0;

			return this.SyntaxEditor.Caret.Offset;
		}

		/// <summary>
		///		Gets the document text.
		/// </summary>
		/// <returns>The document text.</returns>
		public string GetDocumentText()
		{
			// The default path allows CRLF conversion, so DocumentText follows the user's
			// line-terminator setting.
			return GetDocumentText(true);
		}

		/// <summary>
		///		Gets the document text.
		/// </summary>
		/// <returns>The document text.</returns>
		public string GetDocumentText(bool allowConvertToCRLF)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return this.EndInvoke(this.BeginInvoke(new GetDocumentTextDelegate(GetDocumentText), new object[] { allowConvertToCRLF })) as string;
			
			// Check not disposed
			if (this.IsDisposed)
				return string.Empty;
			
			// Get text
			if ((!allowConvertToCRLF) || (EditorSettings.Instance.LineTerminatorType != LineTerminatorType.CarriageReturnLineFeed))
				return this.syntaxEditor.Document.GetText(LineTerminator.Newline);
			else
				return this.syntaxEditor.Document.GetText(LineTerminator.CarriageReturnNewline);
		}
		
		/// <summary>
		///		Gets a span indicator layer with the specified key.
		/// </summary>
		/// <param name="key">The key of the layer.</param>
		/// <param name="displayPriority">The display priority to use if the layer is created.</param>
		/// <returns>The <c>SpanIndicatorLayer</c>.</returns>
		public SpanIndicatorLayer GetSpanIndicatorLayer(string key, int displayPriority)
		{
			// Creates the layer on first use, so callers never have to check that it exists. The
			// priority applies only when the layer is created. A later call with a different
			// priority keeps the existing one.
			SpanIndicatorLayer layer;
			if (!this.SyntaxEditor.Document.SpanIndicatorLayers.Contains(key))
			{
				layer = new SpanIndicatorLayer(key, displayPriority);
				this.SyntaxEditor.Document.SpanIndicatorLayers.Add(layer);
			}
			else
				layer = this.SyntaxEditor.Document.SpanIndicatorLayers[key];

			return layer;
		}

		/// <summary>
		///		Gets the token at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to retrieve the token for.</param>
		/// <returns>The <see cref="IToken"/>.</returns>
		public IToken GetToken(int offset)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return this.EndInvoke(this.BeginInvoke(new GetTokenDelegate(GetToken), new object[] {offset})) as IToken;
			
			// Check not disposed
			if (this.IsDisposed)
				return null;
			
			// Get the index of the token at the offset
			TokenCollection tokens = this.SyntaxEditor.Document.Tokens;
			int index = tokens.IndexOf(offset);
			// The document may report no token at the offset with a negative index. Such an index
			// is returned as null rather than used.
			if (index < 0)
				return null;
			
			// Return the token
			return tokens[index];
		}

		/// <summary>
		///		Gets the text for the token at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to retrieve the token text for.</param>
		/// <returns>The token text.</returns>
		public string GetTokenText(int offset)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return this.EndInvoke(this.BeginInvoke(new GetTokenTextDelegate(GetTokenText), new object[] { offset })) as string;
			
			// Check not disposed
			if (this.IsDisposed)
				return string.Empty;
			
			// Get the token at the offset
			IToken token = GetToken(offset);
			if (token == null)
				return string.Empty;
			
			// Get the token text
			return this.SyntaxEditor.Document.GetTokenText(token);
		}

		/// <summary>
		///		Hides the member list.
		/// </summary>
		public void HideMemberList()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new HideMemberListDelegate(this.HideMemberList));
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Hide the member list
			this.SyntaxEditor.IntelliPrompt.MemberList.Abort();
		}

		/// <summary>
		///		Hides the parameter info popup.
		/// </summary>
		public void HideParameterInfo()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new HideParameterInfoDelegate(this.HideParameterInfo));
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Hide the parameter info
			this.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
		}

		/// <summary>
		///		Determines whether the caret is at the end of the document.
		/// </summary>
		/// <returns>
		///		A value of <c>true</c> if the caret is at the end of the document; otherwise, <c>false</c>.
		///	</returns>
		public bool IsCaretAtEnd()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				IAsyncResult result = this.BeginInvoke(new IsCaretAtEndDelegate(this.IsCaretAtEnd));
				return (bool)this.EndInvoke(result);
			}

			// Check not disposed
			if (this.IsDisposed)
				return false;
			
			// True when the caret sits after the last character. In an empty document this means
			// offset 0.
			return (this.SyntaxEditor.Caret.Offset == this.SyntaxEditor.Document.Length);
		}

		/// <summary>
		///		Gets the zero-based line number at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to retrieve the line for.</param>
		/// <returns>The zero-based line number at the offset.</returns>
		public int OffsetToLine(int offset)
		{
			return this.OffsetToPosition(offset).Line;
		}
		
		/// <summary>
		///		Gets the position at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to retrieve the position for.</param>
		/// <returns>The <c>DocumentPosition</c> at the offset.</returns>
		public DocumentPosition OffsetToPosition(int offset)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return (DocumentPosition)this.EndInvoke(this.BeginInvoke(new OffsetToPositionDelegate(OffsetToPosition), new object[] {offset}));

			// Check not disposed
			if (this.IsDisposed)
				return DocumentPosition.Empty;

			return this.SyntaxEditor.Document.OffsetToPosition(offset);
		}

		/// <summary>
		///		Converts a position in the document to a zero-based offset in the document.
		/// </summary>
		/// <param name="position">The position to convert.</param>
		/// <returns>
		///		The zero-based offset in the document.  If the offset cannot be determined, -1 is returned.
		/// </returns>
		public int PositionToOffset(DocumentPosition position)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				IAsyncResult result = this.BeginInvoke(new PositionToOffsetDelegate(PositionToOffset), new object[] {position});
				return (int)this.EndInvoke(result);
			}
			
			// Check not disposed
			if (this.IsDisposed)
				return -1;
			
			// A position outside the document is turned into -1 instead of an exception, as the
			// summary promises.
			try
			{
				return this.SyntaxEditor.Document.PositionToOffset(position);
			}
			catch (Exception)
			{
			}

			return -1;
		}

		/// <summary>
		///		Converts a position in the document to a zero-based offset in the document.
		/// </summary>
		/// <param name="position">The position to convert.</param>
		/// <returns>
		///		The zero-based offset in the document.  If the offset cannot be determined, -1 is returned.
		/// </returns>
		public int PositionToOffset(CharacterPosition position)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return (int)this.EndInvoke(this.BeginInvoke(new CharacterPositionToOffsetDelegate(PositionToOffset), new object[] { position }));
			
			// Check not disposed
			if (this.IsDisposed)
				return -1;
			
			// CharacterPosition is one-based. Here it is converted to the zero-based
			// DocumentPosition, so (1, 1) maps to offset 0.
			return this.PositionToOffset(new DocumentPosition(position.Line - 1, position.Column - 1));
		}

		/// <summary>
		///		Selects the specified line in the document.
		/// </summary>
		/// <param name="line">The zero-based line number to select.</param>
		public void SelectLine(int line)
		{
			// Check line is valid
			if ((line >= 0) && (line < this.SyntaxEditor.Document.Lines.Count))
			{
				// Get the line
				DocumentLine documentLine = this.SyntaxEditor.Document.Lines[line];
				
				// Set the position at the end of the line and select all the way to the start of the line
				this.SyntaxEditor.SelectedView.Selection.SelectRange(documentLine.EndOffset, 0);
				this.SyntaxEditor.SelectedView.Selection.SelectToLineStart();
			}
		}

		/// <summary>
		///		Selects the line containing the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to select the line for.</param>
		public void SelectLineAtOffset(int offset)
		{
			// Determine the line
			this.SelectLine(this.OffsetToLine(offset));
		}
		
		/// <summary>
		///		Sets or removes a bookmark at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to add the bookmark at.</param>
		/// <param name="enable">Whether to enable or disable the bookmark.</param>
		public void SetBookmarkAtOffset(int offset, bool enable)
		{
			// A disposed control yields DocumentPosition.Empty here, and SetBookmarkOnLine then
			// ignores whatever line that gives if it is out of range.
			SetBookmarkOnLine(OffsetToLine(offset), enable);
		}
		
		/// <summary>
		///		Sets or removes a bookmark on the specified line.
		/// </summary>
		/// <param name="line">The zero-based line number to add the bookmark at.</param>
		/// <param name="enable">Whether to enable or disable the bookmark.</param>
		public void SetBookmarkOnLine(int line, bool enable)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new SetBookmarkOnLineDelegate(this.SetBookmarkOnLine), new object[] {line, enable});
				return;
			}
			
			// Check not disposed
			if (this.IsDisposed)
				return;
			
			// Ensure valid line
			Document document = this.SyntaxEditor.Document;
			DocumentLineCollection lines = document.Lines;
			if ((line < 0) || (line >= lines.Count))
				return;
			
			// See if bookmark is on line
			if (lines[line].LineIndicators.Contains(BookmarkLineIndicator.DefaultName))
			{
				// Remove?
				if (!enable)
					lines[line].LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
			}
			else
			{
				// Add?
				if (enable)
					document.LineIndicators.Add(new BookmarkLineIndicator(), line);
			}
		}

		/// <summary>
		///		Sets the caret position in the editor content.
		/// </summary>
		/// <param name="position">A <see cref="DocumentPosition"/> containing the position.</param>
		public void SetCaretPosition(DocumentPosition position)
		{
			SetCaretPosition(position, false);
		}
		
		/// <summary>
		///		Sets the caret position in the editor content.
		/// </summary>
		/// <param name="position">A <see cref="DocumentPosition"/> containing the position.</param>
		/// <param name="asynchronous">A value indicating whether to set the offset asynchronously.</param>
		public void SetCaretPosition(DocumentPosition position, bool asynchronous)
		{
			// Check that safe to interact with control
			if (asynchronous || this.InvokeRequired)
			{
				// The false argument makes the queued call run synchronously on the UI thread, so
				// it does not post itself again.
				this.BeginInvoke(new SetCaretPositionDelegate(this.SetCaretPosition), new object[] {position, false});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Get offset
			int offset = this.PositionToOffset(position);
			// A position that cannot be converted returns -1 and leaves the caret where it is.
			if (offset >= 0)
				this.SetCaretOffset(offset);
		}

		/// <summary>
		///		Sets the caret offset in the editor content.
		/// </summary>
		/// <param name="caretOffset">An integer containing the caret offset.</param>
		public void SetCaretOffset(int caretOffset)
		{
			SetCaretOffset(caretOffset, false);
		}
		
		/// <summary>
		///		Sets the caret offset in the editor content.
		/// </summary>
		/// <param name="caretOffset">An integer containing the caret offset.</param>
		/// <param name="asynchronous">A value indicating whether to set the offset asynchronously.</param>
		public void SetCaretOffset(int caretOffset, bool asynchronous)
		{
			// Check that safe to interact with control
			if (asynchronous || this.InvokeRequired)
			{
				// Passes false for the same reason as SetCaretPosition: to keep the queued call
				// from posting itself again.
				this.BeginInvoke(new SetCaretOffsetDelegate(this.SetCaretOffset), new object[] {caretOffset, false});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Validate offset
			if (caretOffset < 0)
				caretOffset = 0;
			else if (caretOffset > this.SyntaxEditor.Document.Length)
				caretOffset = this.SyntaxEditor.Document.Length;

			// Set caret offset
			this.SyntaxEditor.Caret.Offset = caretOffset;
		}

		/// <summary>
		///		Sets the document text.
		/// </summary>
		/// <param name="text">The text to put in the document.</param>
		public void SetDocumentText(string text)
		{
			SetDocumentText(text, false);
		}

		/// <summary>
		///		Sets the document text.
		/// </summary>
		/// <param name="text">The text to put in the document.</param>
		/// <param name="asynchronous">A value indicating whether to set the document text asynchronously.</param>
		public void SetDocumentText(string text, bool asynchronous)
		{
			// Check that safe to interact with control
			if (asynchronous || this.InvokeRequired)
			{
				// Even when asynchronous is requested on the UI thread, the text is set later
				// through the message queue. A GetDocumentText call straight afterwards may still
				// return the old text.
				this.BeginInvoke(new SetDocumentTextDelegate(this.SetDocumentText), new object[] {text, false});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;
			
			this.syntaxEditor.Text = text;
		}

		/// <summary>
		///		Determines whether to serialize the <c>DocumentText</c> property to the designer.
		/// </summary>
		/// <returns>
		///		A value of <c>true</c> if the property needs to be serialized; otherwise, <c>false</c>.
		///	</returns>
		public bool ShouldSerializeDocumentText()
		{
			// The designer never serializes the text, so the document content is not written into
			// form designer code.
			return false;
		}

		/// <summary>
		///		Determines whether to serialize the <c>EditManager</c> property to the designer.
		/// </summary>
		/// <returns>
		///		A value of <c>true</c> if the property needs to be serialized; otherwise, <c>false</c>.
		///	</returns>
		public bool ShouldSerializeEditManager()
		{
			// The edit manager is supplied at run time and is never serialized by the designer.
			return false;
		}

		/// <summary>
		///		Shows the Insert Snippet popup.
		/// </summary>
		public void ShowInsertSnippet()
		{
			// Get the folder provider
			ICodeSnippetFolderProvider provider = CodeSnippetFolderProvider;
			if (provider == null)
				return;
			
			// Show code snippet popup
			this.SyntaxEditor.IntelliPrompt.CodeSnippets.ShowInsertSnippetPopup(this.SyntaxEditor.Caret.Offset, "Insert Snippet:", provider.GetCodeSnippetFolder(), CodeSnippetTypes.Expansion);
		}

		/// <summary>
		///		Shows the member list at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to show the member list at.</param>
		/// <param name="length">The length to highlight.</param>
		/// <param name="items">The member list items to use.</param>
		/// <param name="imageList">The image list to show member icons from.</param>
		/// <param name="adjustOffsetAndLength">Whether to adjust the <paramref name="offset"/> and <paramref name="length"/> before displaying the member list.</param>
		public void ShowMemberList(int offset, int length, IntelliPromptMemberListItem[] items, ImageList imageList, bool adjustOffsetAndLength)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ShowMemberListDelegate(this.ShowMemberList), new object[] {offset, length, items, imageList, adjustOffsetAndLength});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Check we have control focus
			if (!this.ContainsFocus)
				return;

			// Show the member list
			IntelliPromptMemberList memberList = this.SyntaxEditor.IntelliPrompt.MemberList;
			memberList.Abort();
			memberList.Clear();
			memberList.ImageList = imageList;
			memberList.AddRange(items);
			// Nothing is shown when the items are empty. The list has already been aborted and
			// cleared, so an empty call simply hides any open list.
			if (memberList.Count > 0)
			{
				// Adjust?
				if ((adjustOffsetAndLength) && (this.EditManager != null))
				{
					// Check for last character remaining as-is (for example, Done. or Done, auto-complete should still show)
					if (-1 == length)
					{
						int caretPosition = this.GetCaretOffset();
						TokenCollection tokens = this.SyntaxEditor.Document.Tokens;
						int index = tokens.IndexOf(offset);
						if (index >= 0)
						{
							IToken token = tokens[index];
							if ((caretPosition >= token.StartOffset) && (caretPosition <= token.EndOffset))
								offset = caretPosition;
						}
					}
					
					// Perform adjustement
					this.EditManager.AdjustMemberListOffsetAndLength(ref offset, ref length);
				}

				// Validate range
				if (offset < 0)
					offset = 0;
				if (offset + length > this.SyntaxEditor.Document.Length)
					length = this.SyntaxEditor.Document.Length - offset - 1;

				// A negative length, including an unadjusted -1, shows the list at the caret
				// without highlighting a range.
				if (length < 0)
					memberList.Show();
				else
					memberList.Show(offset, length);
			}
		}
		
		/// <summary>
		///		Shows the member list at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to show the member list at.</param>
		/// <param name="length">The length to highlight.</param>
		/// <param name="items">The member list items to use.</param>
		/// <param name="imageList">The image list to show member icons from.</param>
		/// <param name="adjustOffsetAndLength">Whether to adjust the <paramref name="offset"/> and <paramref name="length"/> before displaying the member list.</param>
		public void ShowMemberList(int offset, int length, List<IMemberListItem> items, ImageList imageList, bool adjustOffsetAndLength)
		{
			// Convert
			IntelliPromptMemberListItem[] convertedItems = new IntelliPromptMemberListItem[items.Count];
			// Each item is converted in list order, so the indices of the result match the indices
			// of the input.
			for (int i = 0; i < items.Count; i++)
				convertedItems[i] = items[i].ConvertToIntelliPromptMemberListItem();
			
			// Proceed
			ShowMemberList(offset, length, convertedItems, imageList, adjustOffsetAndLength);
		}

		/// <summary>
		///		Shows parameter info at the specified offset.
		/// </summary>
		/// <param name="offset">The zero-based offset to show the parameter info at.</param>
		/// <param name="items">The items to show.</param>
		/// <param name="selectedIndex">The index of the selected item.</param>
		public void ShowParameterInfo(int offset, StringCollection items, int selectedIndex)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ShowParameterInfoDelegate(this.ShowParameterInfo), new object[] {offset, items, selectedIndex});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Check we have control focus
			if (!this.ContainsFocus)
				return;

			// Show the parameter info pop-up
			IntelliPromptParameterInfo parameterInfo = this.SyntaxEditor.IntelliPrompt.ParameterInfo;
			parameterInfo.Info.Clear();
			foreach (string item in items)
				parameterInfo.Info.Add(item);

			// -1 leaves the popup's current selection unchanged.
			if (-1 != selectedIndex)
				parameterInfo.SelectedIndex = selectedIndex;

			if (parameterInfo.Info.Count > 0)
			{
				// Validate offset
				if (offset < 0)
					offset = 0;
				else if (offset >= this.SyntaxEditor.Document.Length)
					offset = this.SyntaxEditor.Document.Length - 1;

				parameterInfo.Show(offset);
			}
		}

		/// <summary>
		///		Shows parameter info at the specified position.
		/// </summary>
		/// <param name="position">The position to show the parameter info at.</param>
		/// <param name="item">The item to show.</param>
		public void ShowParameterInfo(CharacterPosition position, string item)
		{
			this.ShowParameterInfo(position, new StringCollection() { item }, -1);
		}

		/// <summary>
		///		Shows parameter info at the specified position.
		/// </summary>
		/// <param name="position">The position to show the parameter info at.</param>
		/// <param name="items">The items to show.</param>
		/// <param name="selectedIndex">The index of the selected item.</param>
		public void ShowParameterInfo(CharacterPosition position, StringCollection items, int selectedIndex)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ShowParameterInfoAtPositionDelegate(this.ShowParameterInfo), new object[] {position, items, selectedIndex});
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;

			// Check we have control focus
			if (!this.ContainsFocus)
				return;

			// Get offset
			int offset = this.PositionToOffset(position);
			// A position that cannot be converted falls back to the start of the document instead
			// of cancelling the popup.
			if (offset < 0)
				offset = 0;

			// Show the parameter info pop-up
			this.ShowParameterInfo(offset, items, selectedIndex);
		}
		
		/// <summary>
		///		Shows the Surround With popup.
		/// </summary>
		public void ShowSurroundWith()
		{
			// Get the folder provider
			ICodeSnippetFolderProvider provider = CodeSnippetFolderProvider;
			if (provider == null)
				return;
			
			// Show code snippet popup
			this.SyntaxEditor.IntelliPrompt.CodeSnippets.ShowInsertSnippetPopup(this.SyntaxEditor.Caret.Offset, "Surround With:", provider.GetCodeSnippetFolder(), CodeSnippetTypes.SurroundsWith);
		}

		#endregion
		
		#region Protected Instance Methods

		/// <summary>
		///		Gets the edit manager.
		/// </summary>
		protected BaseEditManager GetEditManager()
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
				return this.EndInvoke(this.BeginInvoke(new GetEditManagerDelegate(GetEditManager))) as BaseEditManager;
			
			// Check not disposed
			if (this.IsDisposed)
				return null;
			
			// Get manager
			return this.editManager;
		}

		/// <summary>
		///		Initializes the editor.
		/// </summary>
		protected void InitializeEditor()
		{
			// Get the command link for the Return key and disable the built-in referencing of CodeAreaScope.TypeLevelDeclaration
			for (int i = 0; i < this.SyntaxEditor.CommandLinks.Count; i++)
			{
				ActiproSoftware.WinUICore.Commands.CommandLink commandLink = this.SyntaxEditor.CommandLinks[i];
				if ((commandLink.KeyBinding.Key == Keys.Return) && (commandLink.KeyBinding.Modifiers == ActiproSoftware.WinUICore.Input.ModifierKeys.None))
				{
					// Return without modifiers is rebound to a plain line-break command, which
					// replaces whatever command the editor bound to it by default. The first match
					// ends the search.
					commandLink.Command = new ActiproSoftware.SyntaxEditor.Commands.InsertLineBreakCommand();
					break;
				}
			}

			// Update
			UpdateFromSettings();
			// The static settings object keeps a reference to this handler, and nothing shown here
			// removes it. The control therefore stays reachable for as long as the settings
			// instance lives.
			EditorSettings.Instance.SettingsChanged += new PeltaVik.Configuration.Settings.SettingsChangedHandler(SettingsChanged);

			// Add event handlers
			this.syntaxEditor.MouseDown += new MouseEventHandler(SyntaxEditor_MouseDown);
			this.syntaxEditor.KeyTyping += new KeyTypingEventHandler(SyntaxEditor_KeyTyping);
			this.syntaxEditor.OverwriteModeChanged += new EventHandler(SyntaxEditor_OverwriteModeChanged);
			
			// Set some settings
			this.syntaxEditor.ScrollToCaretOnSelectAll = false;
		}

		/// <summary>
		///		Sets the edit manager.
		/// </summary>
		protected void SetEditManager(BaseEditManager manager)
		{
			// Check that safe to interact with control
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new SetEditManagerDelegate(SetEditManager), new object[] { manager });
				return;
			}

			// Check not disposed
			if (this.IsDisposed)
				return;
			
			// Save manager
			this.editManager = manager;
			// Setting null detaches the manager without notifying the old one. A non-null manager
			// is initialized against this control every time it is assigned.
			if (this.editManager != null)
				this.editManager.InitializeEditor(this);
		}
		
		/// <summary>
		///		Updates the editor from settings.
		/// </summary>
		protected void UpdateFromSettings()
		{
			// Ensure not disposed
			if ((this.SyntaxEditor == null) || (this.SyntaxEditor.Document == null))
				return;
			
			// Get the renderer
			ISyntaxEditorRenderer renderer = this.SyntaxEditor.RendererResolved;

			// Outlining
			this.SyntaxEditor.Document.Outlining.Mode = OutliningMode.Manual;

			// Line modification marking
			this.SyntaxEditor.Document.LineModificationMarkingEnabled = EditorSettings.Instance.LineModificationMarkingEnabled;
			// The unsaved-change marker colour is fixed here rather than read from the settings.
			renderer.LineModificationMarkingUnsavedColor = Color.Khaki;
			
			// Appearance
			this.SyntaxEditor.Font = EditorSettings.Instance.Font;
			this.SyntaxEditor.ContentDividersVisible = EditorSettings.Instance.ContentDividersVisible;
			this.SyntaxEditor.LineNumberMarginVisible = EditorSettings.Instance.LineNumberMarginVisible;
			// Setting this raises OverwriteModeChanged, which writes the same value back to the
			// settings.
			this.SyntaxEditor.OverwriteMode = EditorSettings.Instance.OverwriteMode;
			this.SyntaxEditor.WordWrap = EditorSettings.Instance.WordWrap;
			this.SyntaxEditor.BackColor = EditorSettings.Instance.BackColor;
			
			// Tabs
			this.SyntaxEditor.Document.AutoConvertTabsToSpaces = EditorSettings.Instance.ConvertTabsToSpaces;
			// The tab size is applied only when tabs are converted. Otherwise the document keeps
			// its current tab size.
			if (this.SyntaxEditor.Document.AutoConvertTabsToSpaces)
				this.SyntaxEditor.Document.TabSize = EditorSettings.Instance.SpacesInTab;

			// Column guides
			this.SyntaxEditor.ColumnGuides.Clear();
			if (EditorSettings.Instance.ColumnGuideVisible)
				this.SyntaxEditor.ColumnGuides.Add(new ActiproSoftware.SyntaxEditor.ColumnGuide(ActiproSoftware.SyntaxEditor.ColumnGuideValueType.Default, EditorSettings.Instance.ColumnGuideLocation, EditorSettings.Instance.ColumnGuideColor));

			// Line highlighting
			this.SyntaxEditor.CurrentLineHighlightingVisible = EditorSettings.Instance.CurrentLineHighlightingVisible;
			renderer.CurrentLineHighlightBackColor = EditorSettings.Instance.CurrentLineHighlightBackColor;
			renderer.CurrentLineHighlightBorderColor = EditorSettings.Instance.CurrentLineHighlightBorderColor;
			
			// AutoIndent
			this.SyntaxEditor.IndentType = (EditorSettings.Instance.AutoIndentEnabled ? IndentType.Smart : IndentType.None);
			
			// Turn bracketing on
			this.SyntaxEditor.BracketHighlightingVisible = true;
			this.SyntaxEditor.BracketHighlightingInclusive = false;
		}

		#endregion

		#region Private Instance Event Handlers

		/// <summary>
		///		Handles the event when the settings are changed.
		/// </summary>
		private void SettingsChanged(object sender, EventArgs e)
		{
			// Update
			UpdateFromSettings();
		}

		/// <summary>
		///		Handles the event when the editor triggers a key typing characteristic event.
		/// </summary>
		private void SyntaxEditor_KeyTyping(object sender, KeyTypingEventArgs e)
		{
			// Ensure not cancelled already
			if (e.Cancel)
				return;

			// See if tab expands code snippets
			if (!EditorSettings.Instance.TabExpandsCodeSnippets)
				return;
			
			// Get the folder provider
			ICodeSnippetFolderProvider provider = CodeSnippetFolderProvider;
			if (provider == null)
				return;
			
			// Tab key?
			if (Keys.Tab == e.KeyData)
			{
				// Is word at selection?
				Selection sel = this.SyntaxEditor.SelectedView.Selection;
				// Expansion is attempted only for Tab with no selection, something before the
				// caret, and no snippet already active, so Tab inside an active snippet keeps its
				// own behaviour.
				if ((sel.EndOffset > 0) && (sel.Length == 0) && (!this.SyntaxEditor.IntelliPrompt.CodeSnippets.IsActive))
				{
					// A failure while finding the word or the snippet is swallowed, and the Tab
					// key goes through unchanged.
					try
					{
						// Get word text range
						TextRange range = this.SyntaxEditor.Document.GetWordTextRange(sel.EndOffset);
						
						// Get text
						string text = this.SyntaxEditor.Document.GetSubstring(range.FirstOffset, range.Length);
						
						// Get snippet
						CodeSnippetFolder folder = provider.GetCodeSnippetFolder();
						// A missing folder or an unknown shortcut leaves the event untouched, so
						// Tab is typed normally.
						CodeSnippet snippet = null;
						if (folder != null)
							snippet = folder.FindCodeSnippetWithShortcut(text, false);
						if (snippet != null)
						{
							// Show
							e.Cancel = true;
							this.SyntaxEditor.IntelliPrompt.CodeSnippets.Activate(snippet, range.FirstOffset, range.Length);
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}
		
		/// <summary>
		///		Handles the event when the editor <c>OverwriteMode</c> has changed.
		/// </summary>
		private void SyntaxEditor_OverwriteModeChanged(object sender, EventArgs e)
		{
			// Update overwrite mode
			EditorSettings.Instance.OverwriteMode = this.SyntaxEditor.OverwriteMode;
		}

		/// <summary>
		///		Handles the event when the editor control has been clicked.
		/// </summary>
		private void SyntaxEditor_MouseDown(object sender, MouseEventArgs e)
		{
			// Hide the member list
			this.HideMemberList();
		}

		#endregion
		
		#region Delegates
		
		/// <summary>
		/// One delegate per marshalled method. Each signature must match its method exactly, or
		/// BeginInvoke fails at run time.
		/// </summary>
		private delegate void AddSpanIndicatorDelegate(SpanIndicator indicator, int offset, int length);
		private delegate void AddSyntaxErrorDelegate(string message, int line, int column, int length);
		private delegate void AppendTextDelegate(string text, DocumentModificationOptions options);
		private delegate void ClearIndicatorsDelegate(string name);
		private delegate void ClearLineModificationsDelegate();
		private delegate void ClearSyntaxErrorsDelegate();
		private delegate int GetCaretOffsetDelegate();
		private delegate DocumentPosition GetCaretPositionDelegate();
		private delegate string GetDocumentTextDelegate(bool allowConvertToCRLF);
		private delegate BaseEditManager GetEditManagerDelegate();
		private delegate IToken GetTokenDelegate(int offset);
		private delegate string GetTokenTextDelegate(int offset);
		private delegate void HideMemberListDelegate();
		private delegate void HideParameterInfoDelegate();
		private delegate bool IsCaretAtEndDelegate();
		private delegate DocumentPosition OffsetToPositionDelegate(int offset);
		private delegate int PositionToOffsetDelegate(DocumentPosition position);
		private delegate int CharacterPositionToOffsetDelegate(CharacterPosition position);
		private delegate void SetBookmarkOnLineDelegate(int line, bool enable);
		private delegate void SetCaretOffsetDelegate(int caretOffset, bool asynchronous);
		private delegate void SetCaretPositionDelegate(DocumentPosition position, bool asynchronous);
		private delegate void SetDocumentTextDelegate(string text, bool asynchronous);
		private delegate void SetEditManagerDelegate(BaseEditManager manager);
		private delegate void ShowMemberListDelegate(int offset, int length, IntelliPromptMemberListItem[] items, ImageList imageList, bool adjustOffsetAndLength);
		private delegate void ShowParameterInfoDelegate(int offset, StringCollection items, int selectedIndex);
		private delegate void ShowParameterInfoAtPositionDelegate(CharacterPosition position, StringCollection items, int selectedIndex);

		#endregion
	}
}
