// Stands in for ActiproSoftware.SyntaxEditor.SyntaxEditor: the code editor control. It shows its
// document in one view, or in two or four when split, each a rich text box with a margin; it
// raises the document and view events its users handle and holds the IntelliPrompt popups, the
// command links of its keys, the print settings and its display settings.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
	using ActiproSoftware.WinUICore.Commands;

	public class SyntaxEditor : Control
	{
		#region Fields

		private Document document;
		private readonly List<EditorView> views = new List<EditorView>();
		private EditorView selectedView;
		private readonly Caret caret;
		private readonly IntelliPrompt intelliPrompt;
		private readonly SyntaxEditorRenderer renderer;
		private readonly CommandLinkCollection commandLinks = new CommandLinkCollection();
		private readonly ColumnGuideCollection columnGuides = new ColumnGuideCollection();
		private readonly PrintSettings printSettings;
		private List<DynamicToken> tokensBeforeChange;
		private ContextMenuStrip defaultContextMenu;
		private WordWrapType wordWrap = WordWrapType.None;
		private bool overwriteMode;
		private bool lineNumberMarginVisible;
		private bool indicatorMarginVisible = true;
		private SyntaxEditorSplitType splitType = SyntaxEditorSplitType.FourWay;
		private int horizontalSplitPosition;
		private int verticalSplitPosition;

		#endregion

		public SyntaxEditor()
		{
			caret = new Caret(this);
			intelliPrompt = new IntelliPrompt(this);
			renderer = new SyntaxEditorRenderer(this);
			printSettings = new PrintSettings(this);
			AcceptsTab = true;
			KeyPressTriggersEnabled = true;
			IndentType = IndentType.Block;
			Font = new Font(FontFamily.GenericMonospace, 10f);
			BackColor = SystemColors.Window;
			ForeColor = SystemColors.WindowText;
			commandLinks.Add(new CommandLink(new ActiproSoftware.WinUICore.Input.KeyBinding(Keys.Return, ActiproSoftware.WinUICore.Input.ModifierKeys.None), new Commands.InsertLineBreakCommand()));
			Document = new Document();
			DefaultContextMenuEnabled = true;
		}

		#region Events

		public event KeyTypingEventHandler KeyTyping;

		public event SelectionEventHandler SelectionChanged;

		public event DocumentModificationEventHandler DocumentTextChanging;

		public event DocumentModificationEventHandler DocumentTextChanged;

		public event UndoRedoStateChangedEventHandler DocumentUndoRedoStateChanged;

		public event SyntaxLanguageEventHandler DocumentSyntaxLanguageLoading;

		public event TriggerEventHandler TriggerActivated;

		public event EditorViewMouseEventHandler ViewMouseHover;

		public event EditorViewMouseEventHandler ViewMouseDown;

		public event SyntaxEditorSplitEventHandler ViewSplitAdded;

		public event SyntaxEditorSplitEventHandler ViewSplitRemoved;

		public event EventHandler OverwriteModeChanged;

		public event PasteDragDropEventHandler PasteDragDrop;

		/// <summary>Raised when a view scrolls.</summary>
		public event ScrollEventHandler Scroll;

		#endregion

		#region Document and Views

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Document Document
		{
			get { return document; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (document == value)
					return;
				if (document != null)
				{
					document.TextChanging -= Document_TextChanging;
					document.TextChanged -= Document_TextChanged;
					document.UndoRedoStateChanged -= Document_UndoRedoStateChanged;
					document.SyntaxLanguageLoading -= Document_SyntaxLanguageLoading;
					document.MarkersChanged -= Document_MarkersChanged;
					document.TokensRelexed -= Document_TokensRelexed;
				}
				document = value;
				document.TextChanging += Document_TextChanging;
				document.TextChanged += Document_TextChanged;
				document.UndoRedoStateChanged += Document_UndoRedoStateChanged;
				document.SyntaxLanguageLoading += Document_SyntaxLanguageLoading;
				document.MarkersChanged += Document_MarkersChanged;
				document.TokensRelexed += Document_TokensRelexed;
				if (views.Count == 0)
				{
					selectedView = new EditorView(this);
					views.Add(selectedView);
					Controls.Add(selectedView.Host);
					LayoutViews();
				}
				else
				{
					foreach (EditorView view in views)
						view.LoadText();
				}
			}
		}

		/// <summary>The view that last had the focus.</summary>
		[Browsable(false)]
		public EditorView SelectedView
		{
			get { return selectedView; }
		}

		[Browsable(false)]
		public Caret Caret
		{
			get { return caret; }
		}

		[Browsable(false)]
		public IntelliPrompt IntelliPrompt
		{
			get { return intelliPrompt; }
		}

		/// <summary>The document's text.</summary>
		public override string Text
		{
			get { return document.Text; }
			set { document.Text = value; }
		}

		#endregion

		#region Settings

		/// <summary>The key bindings of the editor's commands.</summary>
		[Browsable(false)]
		public CommandLinkCollection CommandLinks
		{
			get { return commandLinks; }
		}

		[Browsable(false)]
		public ISyntaxEditorRenderer RendererResolved
		{
			get { return renderer; }
		}

		public ColumnGuideCollection ColumnGuides
		{
			get { return columnGuides; }
		}

		public PrintSettings PrintSettings
		{
			get { return printSettings; }
		}

		/// <summary>Whether the Tab key types into the document (else it moves the focus on).</summary>
		public bool AcceptsTab { get; set; }

		/// <summary>Whether typed characters fire the language's key press triggers.</summary>
		public bool KeyPressTriggersEnabled { get; set; }

		public IndentType IndentType { get; set; }

		public bool OverwriteMode
		{
			get { return overwriteMode; }
			set
			{
				if (overwriteMode == value)
					return;
				overwriteMode = value;
				OverwriteModeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public WordWrapType WordWrap
		{
			get { return wordWrap; }
			set
			{
				wordWrap = value;
				foreach (EditorView view in views)
					view.TextBox.WordWrap = value != WordWrapType.None;
			}
		}

		public bool LineNumberMarginVisible
		{
			get { return lineNumberMarginVisible; }
			set
			{
				lineNumberMarginVisible = value;
				RefreshMargins();
			}
		}

		public bool IndicatorMarginVisible
		{
			get { return indicatorMarginVisible; }
			set
			{
				indicatorMarginVisible = value;
				RefreshMargins();
			}
		}

		/// <summary>Whether the editor's own context menu (cut, copy, paste) shows on a right click.</summary>
		public bool DefaultContextMenuEnabled
		{
			get { return defaultContextMenu != null; }
			set
			{
				if (value == DefaultContextMenuEnabled)
					return;
				defaultContextMenu = value ? CreateDefaultContextMenu() : null;
				foreach (EditorView view in views)
					view.TextBox.ContextMenuStrip = defaultContextMenu;
			}
		}

		internal ContextMenuStrip DefaultContextMenu
		{
			get { return defaultContextMenu; }
		}

		public bool WordWrapGlyphVisible { get; set; }

		public bool ContentDividersVisible { get; set; }

		public bool CurrentLineHighlightingVisible { get; set; }

		public bool BracketHighlightingVisible { get; set; }

		public bool BracketHighlightingInclusive { get; set; }

		/// <summary>Whether selecting all scrolls to the caret (the stand-in never scrolls on select all).</summary>
		public bool ScrollToCaretOnSelectAll { get; set; }

		public bool WhitespaceSpacesVisible { get; set; }

		public bool WhitespaceTabsVisible { get; set; }

		public bool WhitespaceLineEndsVisible { get; set; }

		/// <summary>Whether cut, copy and drag put rich text on the clipboard (the stand-in always puts plain text).</summary>
		public bool CutCopyDragWithRtf { get; set; }

		public bool UnicodeEnabled { get; set; }

		#endregion

		#region Splits

		/// <summary>Which splits the editor allows; splits it no longer allows are removed.</summary>
		public SyntaxEditorSplitType SplitType
		{
			get { return splitType; }
			set
			{
				splitType = value;
				if (!AllowsHorizontalSplit)
					HorizontalSplitPosition = 0;
				if (!AllowsVerticalSplit)
					VerticalSplitPosition = 0;
			}
		}

		[Browsable(false)]
		public bool HasHorizontalSplit
		{
			get { return horizontalSplitPosition > 0; }
		}

		[Browsable(false)]
		public bool HasVerticalSplit
		{
			get { return verticalSplitPosition > 0; }
		}

		/// <summary>The height of the upper views; 0 for no horizontal split.</summary>
		[Browsable(false)]
		public int HorizontalSplitPosition
		{
			get { return horizontalSplitPosition; }
			set
			{
				int position = AllowsHorizontalSplit ? Math.Max(0, value) : 0;
				bool had = HasHorizontalSplit;
				horizontalSplitPosition = position;
				UpdateViews();
				if (had != HasHorizontalSplit)
					RaiseSplitChange(had, true);
			}
		}

		/// <summary>The width of the left views; 0 for no vertical split.</summary>
		[Browsable(false)]
		public int VerticalSplitPosition
		{
			get { return verticalSplitPosition; }
			set
			{
				int position = AllowsVerticalSplit ? Math.Max(0, value) : 0;
				bool had = HasVerticalSplit;
				verticalSplitPosition = position;
				UpdateViews();
				if (had != HasVerticalSplit)
					RaiseSplitChange(had, false);
			}
		}

		private bool AllowsHorizontalSplit
		{
			get { return (splitType == SyntaxEditorSplitType.DualHorizontal) || (splitType == SyntaxEditorSplitType.FourWay); }
		}

		private bool AllowsVerticalSplit
		{
			get { return (splitType == SyntaxEditorSplitType.DualVertical) || (splitType == SyntaxEditorSplitType.FourWay); }
		}

		private void RaiseSplitChange(bool removed, bool horizontal)
		{
			SyntaxEditorSplitEventArgs e = new SyntaxEditorSplitEventArgs(horizontal);
			if (removed)
				ViewSplitRemoved?.Invoke(this, e);
			else
				ViewSplitAdded?.Invoke(this, e);
		}

		/// <summary>Makes as many views as the splits need, each showing the document.</summary>
		private void UpdateViews()
		{
			int needed = (HasHorizontalSplit ? 2 : 1) * (HasVerticalSplit ? 2 : 1);
			while (views.Count < needed)
			{
				EditorView view = new EditorView(this);
				view.SetSelection(selectedView.AnchorOffset, selectedView.CaretOffset);
				views.Add(view);
				Controls.Add(view.Host);
			}
			while (views.Count > needed)
			{
				EditorView view = views[views.Count - 1];
				views.RemoveAt(views.Count - 1);
				Controls.Remove(view.Host);
				view.Host.Dispose();
				if (selectedView == view)
					selectedView = views[0];
			}
			LayoutViews();
		}

		private void LayoutViews()
		{
			Rectangle client = ClientRectangle;
			int top = HasHorizontalSplit ? Math.Min(horizontalSplitPosition, Math.Max(0, client.Height - 4)) : client.Height;
			int left = HasVerticalSplit ? Math.Min(verticalSplitPosition, Math.Max(0, client.Width - 4)) : client.Width;
			int columns = HasVerticalSplit ? 2 : 1;
			for (int i = 0; i < views.Count; i++)
			{
				int row = i / columns;
				int column = i % columns;
				int x = (column == 0) ? 0 : left + 4;
				int y = (row == 0) ? 0 : top + 4;
				int width = (column == 0) ? left : client.Width - x;
				int height = (row == 0) ? top : client.Height - y;
				views[i].Host.Bounds = new Rectangle(x, y, Math.Max(0, width), Math.Max(0, height));
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutViews();
		}

		#endregion

		#region Methods

		/// <summary>Repaints the views after a change of the outlining.</summary>
		public void RefreshOutlining()
		{
			RefreshMargins();
		}

		/// <summary>Repaints the views after a change of the outlining in a range.</summary>
		public void RefreshOutlining(TextRange textRange)
		{
			RefreshMargins();
		}

		/// <summary>Prints the document, after the print dialog when asked (and not cancelled).</summary>
		public void Print(bool showDialog)
		{
			if (showDialog)
			{
				using (PrintDialog dialog = new PrintDialog())
				{
					dialog.Document = printSettings.PrintDocument;
					dialog.UseEXDialog = true;
					if (dialog.ShowDialog(this) != DialogResult.OK)
						return;
				}
			}
			printSettings.PrintDocument.Print();
		}

		/// <summary>Shows the print preview of the document.</summary>
		public void PrintPreview()
		{
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = printSettings.PrintDocument;
				dialog.ShowDialog(this);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			selectedView?.TextBox.Focus();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			foreach (EditorView view in views)
				view.RecolourAll();
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			foreach (EditorView view in views)
			{
				view.TextBox.BackColor = BackColor;
				view.RecolourAll();
			}
		}

		private ContextMenuStrip CreateDefaultContextMenu()
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("Cut", null, (s, e) => selectedView.CutToClipboard());
			menu.Items.Add("Copy", null, (s, e) => selectedView.CopyToClipboard());
			menu.Items.Add("Paste", null, (s, e) => selectedView.PasteFromClipboard());
			menu.Items.Add("Delete", null, (s, e) => selectedView.Delete());
			menu.Items.Add(new ToolStripSeparator());
			menu.Items.Add("Select All", null, (s, e) => selectedView.Selection.SelectAll());
			return menu;
		}

		#endregion

		#region Internal

		internal void RefreshMargins()
		{
			foreach (EditorView view in views)
				view.Margin.UpdateWidth();
		}

		internal void OnViewEntered(EditorView view)
		{
			if (selectedView == view)
				return;
			intelliPrompt.HideAll();
			selectedView = view;
		}

		internal void RaiseKeyTyping(KeyTypingEventArgs e)
		{
			KeyTyping?.Invoke(this, e);
		}

		internal void RaiseSelectionChanged(EditorView view)
		{
			SelectionChanged?.Invoke(this, new SelectionEventArgs(view));
		}

		internal void RaiseTriggerActivated(TriggerEventArgs e)
		{
			TriggerActivated?.Invoke(this, e);
		}

		internal void RaiseViewMouseHover(EditorViewMouseEventArgs e)
		{
			ViewMouseHover?.Invoke(this, e);
		}

		internal void RaiseViewMouseDown(EditorViewMouseEventArgs e)
		{
			ViewMouseDown?.Invoke(this, e);
		}

		internal void RaisePasteDragDrop(PasteDragDropEventArgs e)
		{
			PasteDragDrop?.Invoke(this, e);
		}

		internal void RaiseScroll(ScrollEventArgs e)
		{
			Scroll?.Invoke(this, e);
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		internal void RaiseMouseDown(MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		internal void RaiseMouseUp(MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		internal void RaiseMouseMove(MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		internal void RaiseMouseDoubleClick(MouseEventArgs e)
		{
			OnMouseDoubleClick(e);
		}

		private void Document_TextChanging(object sender, DocumentModificationEventArgs e)
		{
			DocumentTextChanging?.Invoke(this, e);
			if (!e.Cancel)
				tokensBeforeChange = document.Tokens.List;
		}

		private void Document_TextChanged(object sender, DocumentModificationEventArgs e)
		{
			List<DynamicToken> oldTokens = tokensBeforeChange ?? new List<DynamicToken>();
			tokensBeforeChange = null;
			foreach (EditorView view in views)
				view.OnDocumentChanged(e.Modification, oldTokens);
			DocumentTextChanged?.Invoke(this, e);
		}

		private void Document_UndoRedoStateChanged(object sender, UndoRedoStateChangedEventArgs e)
		{
			DocumentUndoRedoStateChanged?.Invoke(this, e);
		}

		private void Document_SyntaxLanguageLoading(object sender, SyntaxLanguageEventArgs e)
		{
			DocumentSyntaxLanguageLoading?.Invoke(this, e);
		}

		private void Document_MarkersChanged(object sender, EventArgs e)
		{
			foreach (EditorView view in views)
				view.RefreshIndicators();
		}

		private void Document_TokensRelexed(object sender, EventArgs e)
		{
			foreach (EditorView view in views)
				view.RecolourAll();
		}

		#endregion
	}
}
