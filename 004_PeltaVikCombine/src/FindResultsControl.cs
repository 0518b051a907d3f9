/*
 * Runs a text search over the open package in the background and shows the results as numbered
 * lines in a read-only editor, which the user can step through. BeginFind clones the package,
 * writes a header and starts a PackageFinder. Progress events pass batches to AddFindItems, which
 * stores them in items and appends one numbered line per item. The completion event clears
 * packageFinder and EndFind appends the summary. scrollingEvent is reset while the user drags the
 * scroll thumb, and appends wait for it. The Goto tools mark an item line with a "current"
 * indicator and raise FindItemSelectionChanged with the matching item, found from the line's
 * number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using log4net;
using PeltaVik.Packages;
using PeltaVik.Packages.Find;
using PeltaVik.Text.Find;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine
{
    public partial class FindResultsControl : BaseUserControl, IFindReplaceHandler
    {
        #region Constructors

        public FindResultsControl()
        {
            InitializeComponent();

            
            if (false == DesignMode)
            {
                // This handler serves Find, GetSelectedText and UpdateOptions below, and supplies
                // the selected text for OnEditFindReplaceFind.
                editorFindReplaceHandler = new SyntaxEditorFindReplaceHandler(editor.SyntaxEditor, false);

                // Users cannot edit the results; the code itself adds text through the editor and
                // document AppendText calls.
                editor.SyntaxEditor.Document.ReadOnly = true;

                // Both stacks get zero capacity, so appended result text is never kept for undo or
                // redo; UpdateTools also keeps the Undo and Redo tools disabled.
                editor.SyntaxEditor.Document.UndoRedo.RedoStack.Capacity = 0;
                editor.SyntaxEditor.Document.UndoRedo.UndoStack.Capacity = 0;

                editor.SyntaxEditor.SplitType = SyntaxEditorSplitType.None;

                // Enter and double-click both lead to GotoCurrent, and scroll events drive
                // scrollingEvent.
                editor.SyntaxEditor.KeyDown += SyntaxEditor_KeyDown;
                editor.SyntaxEditor.MouseDoubleClick += SyntaxEditor_MouseDoubleClick;
                editor.SyntaxEditor.Scroll += SyntaxEditor_Scroll;

                editor.EditManager = new FindResultEditManager();

                // Matches item lines such as "    7. File: ..." or "   12. Package: ...", with any
                // case, and captures the number ("7" or "12") as group 1. SetCurrentLine turns
                // that number back into an index in items.
                findItemRegex = new Regex(
                    "^\\s*([0-9]+)\\.\\s*(?:Package|File):",
                    RegexOptions.Compiled | RegexOptions.IgnoreCase);

                // Force handle creation because otherwise invoking would break before the control is shown
                CreateHandle();
            }


        }

        #endregion

        #region Variables

        private static readonly ILog log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private SyntaxEditorFindReplaceHandler editorFindReplaceHandler;

        private Regex findItemRegex;

        /// <summary>
        /// All items of the current search, in order, so the line printed with number n holds
        /// items[n - 1]. It is a new list for each search and null after Clear All.
        /// </summary>
        private List<FindItemBase> items;

        /// <summary>
        /// Starts signaled and is signaled whenever the user is not dragging the scroll thumb;
        /// AddFindItems and EndFind wait on it before they append.
        /// </summary>
        private ManualResetEvent scrollingEvent = new ManualResetEvent(true);

        /// <summary>
        /// Signaled by the Stop tool and cleared by BeginFind; AddFindItems reads it through
        /// IsStopping after each flush.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent(false);

        /// <summary>
        /// Kept after Clear All so Refresh Find can repeat the last search.
        /// </summary>
        private FindOptions lastFindOptions;

        /// <summary>
        /// Set in BeginFind and set back to null in the completion handler. While it is non-null,
        /// the tool logic treats a search as running.
        /// </summary>
        private PackageFinder packageFinder;

        #endregion

        #region Properties

        private bool IsStopping
        {
            // A zero timeout tests the event without blocking.
            get { return stopEvent.WaitOne(0, false); }
            set
            {
                if (value)
                {
                    stopEvent.Set();
                }
                else
                {
                    stopEvent.Reset();
                }
            }
        }

        #endregion

        #region Methods

        private void AddFindItems(IList<FindItemBase> items)
        {
            StringBuilder sb = new StringBuilder();

            // The index is read before AddRange so numbering continues from earlier batches; with
            // 30 items already stored, this batch starts at 31.
            int index = this.items.Count + 1;

            this.items.AddRange(items);

            int scrollStep = 0;

            foreach (FindItemBase item in items)
            {
                // The number is right-aligned in five columns, e.g. 7 gives "    7. ", which
                // findItemRegex accepts through its leading \s*.
                sb.AppendFormat("{0,5}. ", index++);
                sb.AppendLine(item.ToString());

                bool doAppend = false;

                scrollStep++;

                // The last item always flushes. The wait gives a thumb drag up to 5000 ms to end,
                // and the append goes ahead after that time even if the drag goes on.
                if (scrollStep == items.Count)
                {
                    doAppend = true;

                    scrollingEvent.WaitOne(5000, false);
                }
                else if (0 == scrollStep % 25)
                {
                    // At every 25th item the loop pauses 100 ms and flushes only if no drag is in
                    // progress; otherwise the text waits for a later checkpoint.
                    Thread.Sleep(100);

                    if (scrollingEvent.WaitOne(0, false))
                    {
                        doAppend = true;
                    }
                }

                if (doAppend)
                {
                    DocumentModificationOptions options = DocumentModificationOptions.None;

                    // The preserve flag is added only when the caret is not at the end, so a user
                    // reading earlier results keeps their place.
                    if (false == editor.IsCaretAtEnd())
                    {
                        options |= DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets;
                    }

                    editor.AppendText(sb.ToString(), options);

                    sb.Length = 0;

                    // A stop quits right after a flush. The whole batch is already in items, but
                    // the printed lines are still its first part, so line numbers keep matching
                    // items indexes.
                    if (IsStopping)
                        break;
                }
            }

            editor.ClearLineModifications();
        }

        /// <summary>
        /// Returns without any change when no package is open or the clone is not a Package. The
        /// search runs on a clone rather than on the package itself.
        /// </summary>
        private void BeginFind(FindOptions findOptions)
        {
            Package package = MainForm.Instance.PackageExplorer.Package;

            if (null == package) return;

            package = package.Clone(true, true) as Package;

            if (null == package) return;

            packageFinder = new PackageFinder(package);
            packageFinder.FindOptions = findOptions;
            packageFinder.FindCompleted += packageFinder_FindCompleted;
            packageFinder.FindProgress += packageFinder_FindProgress;

            StringBuilder sb = new StringBuilder();

            // The header is the options text followed by an 80-dash separator, replacing any
            // previous results.
            sb.AppendLine(findOptions.ToString());

            sb.Append('-', 80);

            sb.AppendLine();

            editor.DocumentText = string.Empty;
            editor.SyntaxEditor.Document.AppendText(sb.ToString(), DocumentModificationOptions.None);
            editor.ClearLineModifications();

            // All per-search state is reset before StartFind, so progress events meet a set
            // scrollingEvent, an empty items list and a cleared stop flag.
            scrollingEvent.Set();

            items = new List<FindItemBase>();

            lastFindOptions = findOptions;

            IsStopping = false;

            MainForm.Instance.OnViewFindResults(null);

            packageFinder.StartFind();

            // true posts the tool update through BeginInvoke instead of running it now.
            UpdateTools(true);
        }

        /// <summary>
        /// Appends "Stopped" for a stopped search, then a separator and a "Summary: " line built
        /// from the results.
        /// </summary>
        private void EndFind(FindResults results)
        {
            StringBuilder sb = new StringBuilder();

            if (results.Stopped)
            {
                sb.AppendLine("       Stopped");
            }

            sb.Append('-', 80);
            sb.AppendLine();

            sb.Append("Summary: ");
            sb.AppendLine(results.ToString());

            // Like the final flush in AddFindItems, this waits up to 5000 ms for a thumb drag to
            // end before it appends.
            scrollingEvent.WaitOne(5000, false);

            bool isCaretAtEnd = editor.IsCaretAtEnd();

            DocumentModificationOptions options = DocumentModificationOptions.None;

            if (false == isCaretAtEnd)
            {
                options |= DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets;
            }

            editor.AppendText(sb.ToString(), options);
            editor.ClearLineModifications();

            // If the caret was at the end before the summary was added, it is moved to offset 0
            // afterwards; a caret placed elsewhere stays where it is.
            if (isCaretAtEnd)
            {
                editor.SetCaretOffset(0);
            }
        }

        /// <summary>
        /// Finds the line that holds the "current" indicator set by SetCurrentLine. Returns null
        /// for an empty document, when no line is marked, or when the indicator's offset maps to no
        /// line.
        /// </summary>
        private DocumentLine GetCurrentLine()
        {
            SyntaxEditor syntaxEditor = editor.SyntaxEditor;

            if (0 != syntaxEditor.Document.Lines.Count)
            {
                SpanIndicatorLayer layer = editor.GetSpanIndicatorLayer("General", 0);

                int currentIndex = layer.IndexOf("current");

                if (-1 != currentIndex)
                {
                    SpanIndicator currentIndicator = layer[currentIndex];

                    int lineIndex = syntaxEditor.Document.Lines.IndexOf(currentIndicator.TextRange.FirstOffset);

                    if (-1 != lineIndex)
                    {
                        return syntaxEditor.Document.Lines[lineIndex];
                    }
                }

            }

            return null;
        }

        /// <summary>
        /// The separator, "Stopping", "Stopped" and "Summary:" lines written here don't match, so
        /// the Goto tools skip them.
        /// </summary>
        private bool IsFindItem(DocumentLine line)
        {
            return findItemRegex.IsMatch(line.Text);
        }

        [UltraToolHandler("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e)
        {
            editor.SyntaxEditor.SelectedView.CopyToClipboard();
        }

        [UltraToolHandler("editFindAndReplaceFind")]
        public void OnEditFindReplaceFind(ToolClickEventArgs e)
        {
            // Starts the shared find with the text selected in the results.
            FindReplaceManager.Instance.Find(editorFindReplaceHandler.GetSelectedText());
        }

        /// <summary>
        /// Allows only one search at a time and needs an open package. Cancelling the dialog leaves
        /// the current results as they are.
        /// </summary>
        [UltraToolHandler("editFindAndReplaceFindInPackage")]
        public void OnEditFindAndReplaceFindInPackage(ToolClickEventArgs e)
        {
            if (null != packageFinder)
            {
                MessageBox.Show(
                    this,
                    "Cannot search for text because an existing find operation is currently running",
                    "Combine",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            if (null == MainForm.Instance.PackageExplorer.Package)
            {
                MessageBox.Show(
                    this,
                    "Cannot search for text because there is no Package open",
                    "Combine",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return;
            }

            FindInDialog dialog = new FindInDialog();

            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                BeginFind(dialog.Options);
            }
        }

        [UltraToolHandler("editFindAndReplaceFindResultsClearAll")]
        public void OnEditFindAndReplaceFindResultsClearAll(ToolClickEventArgs e)
        {
            // Clears the text and the "current" marker. The items list is dropped too, but
            // lastFindOptions stays, so Refresh is still possible.
            editor.DocumentText = string.Empty;
            editor.ClearIndicators();

            items = null;

            UpdateTools(true);
        }

        /// <summary>
        /// Marks the caret's line. SetCurrentLine ignores lines that are not items, so on a header
        /// or summary line this only clears the marker.
        /// </summary>
        [UltraToolHandler("editFindAndReplaceFindResultsGotoCurrent")]
        public void OnEditFindAndReplaceFindResultsGotoCurrent(ToolClickEventArgs e)
        {
            editor.ClearIndicators();

            SyntaxEditor syntaxEditor = editor.SyntaxEditor;

            if (0 != syntaxEditor.Document.Lines.Count)
            {
                DocumentPosition position = syntaxEditor.Caret.DocumentPosition;

                if (0 <= position.Line &&
                    position.Line < syntaxEditor.Document.Lines.Count)
                {
                    DocumentLine line = syntaxEditor.Document.Lines[position.Line];

                    SetCurrentLine(line);
                }
            }
        }

        [UltraToolHandler("editFindAndReplaceFindResultsGotoNext")]
        public void OnEditFindAndReplaceFindResultsGotoNext(ToolClickEventArgs e)
        {
            // The current line is read before ClearIndicators, because clearing removes the marker
            // it is found by.
            DocumentLine currentLine = GetCurrentLine();

            editor.ClearIndicators();

            SyntaxEditor syntaxEditor = editor.SyntaxEditor;

            if (0 != syntaxEditor.Document.Lines.Count)
            {
                int currentIndex = 0;

                if (null != currentLine)
                {
                    currentIndex = currentLine.Index + 1;

                    if (currentIndex >= syntaxEditor.Document.Lines.Count)
                    {
                        currentIndex = 0;
                    }
                }

                for (int i = currentIndex; i < syntaxEditor.Document.Lines.Count; i++)
                {
                    DocumentLine line = syntaxEditor.Document.Lines[i];

                    if (IsFindItem(line))
                    {
                        SetCurrentLine(line);
                        return;
                    }
                }

                for (int i = 0; i < currentIndex; i++)
                {
                    DocumentLine line = syntaxEditor.Document.Lines[i];

                    if (IsFindItem(line))
                    {
                        SetCurrentLine(line);
                        return;
                    }
                }
            }
        }

        [UltraToolHandler("editFindAndReplaceFindResultsGotoPrevious")]
        public void OnEditFindAndReplaceFindResultsGotoPrevious(ToolClickEventArgs e)
        {
            DocumentLine currentLine = GetCurrentLine();

            editor.ClearIndicators();

            SyntaxEditor syntaxEditor = editor.SyntaxEditor;

            if (0 != syntaxEditor.Document.Lines.Count)
            {
                int currentIndex = 0;

                if (null != currentLine)
                {
                    currentIndex = currentLine.Index - 1;

                    if (0 > currentIndex)
                    {
                        currentIndex = syntaxEditor.Document.Lines.Count - 1;
                    }
                }

                for (int i = currentIndex; i >= 0; i--)
                {
                    DocumentLine line = syntaxEditor.Document.Lines[i];

                    if (IsFindItem(line))
                    {
                        SetCurrentLine(line);
                        return;
                    }
                }

                for (int i = syntaxEditor.Document.Lines.Count - 1; i > currentIndex; i--)
                {
                    DocumentLine line = syntaxEditor.Document.Lines[i];

                    if (IsFindItem(line))
                    {
                        SetCurrentLine(line);
                        return;
                    }
                }
            }
        }

        [UltraToolHandler("editFindAndReplaceRefreshFind")]
        public void OnEditFindAndReplaceRefreshFind(ToolClickEventArgs e)
        {
            // Only when idle and after an earlier search; BeginFind clears the old results and
            // runs the search again.
            if (null == packageFinder && null != lastFindOptions)
            {
                BeginFind(lastFindOptions);
            }
        }

        [UltraToolHandler("editFindAndReplaceStopFind")]
        public void OnEditFindAndReplaceStopFind(ToolClickEventArgs e)
        {
            // The flag is set first so AddFindItems quits at its next flush even before the finder
            // reacts.
            IsStopping = true;

            if (null != packageFinder)
            {
                // The "Stopping" line is written only if the finder is not already stopping, so
                // repeated clicks add it once.
                if (false == packageFinder.IsStopping)
                {
                    editor.SyntaxEditor.Document.AppendText("       Stopping\n", DocumentModificationOptions.PreserveCaretOrWritingCaretOffsets);

                    editor.ClearLineModifications();
                }

                packageFinder.Stop();
            }
        }

        [UltraToolHandler("editSelectAll")]
        public void OnEditSelectAll(ToolClickEventArgs e)
        {
            // Select All would scroll the view, so the first visible line is saved and then
            // restored.
            int firstIndex = editor.SyntaxEditor.SelectedView.FirstVisibleDisplayLineIndex;

            editor.SyntaxEditor.SelectedView.Selection.SelectAll();

            editor.SyntaxEditor.SelectedView.FirstVisibleDisplayLineIndex = firstIndex;
        }

        private void packageFinder_FindCompleted(object sender, FindCompletedEventArgs e)
        {
            // Cleared before EndFind and UpdateTools so the tool states see the search as
            // finished: Stop turns off and Refresh and Clear All can turn on.
            packageFinder = null;

            EndFind(e.Results);
            UpdateTools(false);
        }

        private void packageFinder_FindProgress(object sender, FindProgressEventArgs e)
        {
            AddFindItems(e.Items);
            UpdateTools(true);
        }

        /// <summary>
        /// Marks an item line and reports its item. The indicator must be named "current" because
        /// GetCurrentLine finds it by that key. For "   12. File: ..." the number 12 gives
        /// items[11]. If the number does not parse (e.g. too many digits) or falls outside items,
        /// the line is still marked but no event is raised.
        /// </summary>
        private void SetCurrentLine(DocumentLine line)
        {
            editor.ClearIndicators();

            Match match = findItemRegex.Match(line.Text);

            if (match.Success)
            {
                ArrowOutlineSpanIndicator indicator = new ArrowOutlineSpanIndicator(
                    "current", SystemColors.Highlight, HighlightingStyleLineStyle.Default);

                editor.AddSpanIndicator(indicator, line.StartOffset, line.Length);

                int index = -1;

                if (int.TryParse(match.Groups[1].Value, out index))
                {
                    index--;

                    if (index >= 0 && index < items.Count)
                    {
                        OnFindItemSelectionChanged(items[index]);
                    }
                }
            }
        }

        private void SyntaxEditor_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                OnEditFindAndReplaceFindResultsGotoCurrent(null);
            }
        }

        private void SyntaxEditor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnEditFindAndReplaceFindResultsGotoCurrent(null);
        }

        private void SyntaxEditor_Scroll(object sender, ScrollEventArgs e)
        {
            // A thumb drag holds back appends until the matching EndScroll; other scroll types
            // leave the event unchanged.
            if (ScrollEventType.ThumbTrack == e.Type)
            {
                scrollingEvent.Reset();
            }
            else if (ScrollEventType.EndScroll == e.Type)
            {
                scrollingEvent.Set();
            }
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            HandleToolClick(e);
        }

        #endregion

        #region BaseUserControl Members

        /// <summary>
        /// Returns false once disposed; otherwise refreshes the tools at once.
        /// </summary>
        public override bool UpdateTools()
        {
            if (IsDisposed) return false;

            UpdateTools(false);
            return true;
        }

        #endregion

        #region FindResultsControl Members

        private delegate void UpdateEditFindAndReplaceToolsDelegate(bool asynchronous);

        private delegate void UpdateToolsDelegate(bool asynchronous);

        /// <summary>
        /// Does nothing before the handle exists or after disposal. An asynchronous request or a
        /// call from another thread posts this method with false through BeginInvoke, so the update
        /// itself always runs on the UI thread. Copy and Select All depend on the editor having
        /// text; Undo and Redo are always off.
        /// </summary>
        public void UpdateTools(bool asynchronous)
        {
            if (IsDisposed || false == IsHandleCreated) return;

            if (asynchronous || InvokeRequired)
            {
                BeginInvoke(new UpdateToolsDelegate(UpdateTools), new object[] { false });

                return;
            }

            base.UpdateTools();

            ToolManager tm = ToolManager.Instance;

            // BeginUpdate is matched by EndUpdate in finally, even if a tool update throws.
            tm.BeginUpdate();
            try
            {
                bool isDocumentNotEmpty = (0 != editor.DocumentText.Length);

                bool copyEnabled = isDocumentNotEmpty;

                bool selectAllEnabled = isDocumentNotEmpty;

                tm.SetToolEnabled("editPopup", true);

                tm.SetToolEnabled("editUndo", false);
                tm.SetToolEnabled("editRedo", false);

                tm.SetToolEnabled("editCopy", copyEnabled, toolbarsManager);

                tm.SetToolEnabled("editSelectAll", selectAllEnabled, toolbarsManager);

                UpdateEditFindAndReplaceTools(false);
            }
            finally
            {
                tm.EndUpdate();
            }
        }

        /// <summary>
        /// While a search runs, Stop is the only one of the four search tools enabled. When idle,
        /// Clear All needs text, Find In Package needs an open package, and Refresh needs both a
        /// package and an earlier search. The Goto tools depend only on the editor having text.
        /// </summary>
        public void UpdateEditFindAndReplaceTools(bool asynchronous)
        {
            if (IsDisposed || false == IsHandleCreated) return;

            if (asynchronous || InvokeRequired)
            {
                BeginInvoke(new UpdateEditFindAndReplaceToolsDelegate(UpdateEditFindAndReplaceTools), new object[] { false });

                return;
            }

            ToolManager tm = ToolManager.Instance;

            tm.BeginUpdate();
            try
            {
                bool isDocumentNotEmpty = (0 != editor.DocumentText.Length);

                tm.SetToolEnabled("editPopup", true);

                tm.SetToolEnabled("editFindAndReplaceFindResultsGotoCurrent", isDocumentNotEmpty, toolbarsManager);
                tm.SetToolEnabled("editFindAndReplaceFindResultsGotoNext", isDocumentNotEmpty, toolbarsManager);
                tm.SetToolEnabled("editFindAndReplaceFindResultsGotoPrevious", isDocumentNotEmpty, toolbarsManager);

                bool findInPackage = false;
                bool clearAll = false;
                bool refreshFind = false;
                bool stopFind = false;

                if (null != this.packageFinder)
                {
                    stopFind = true;
                }
                else
                {
                    clearAll = isDocumentNotEmpty;

                    if (null != MainForm.Instance.PackageExplorer.Package)
                    {
                        findInPackage = true;

                        if (null != lastFindOptions)
                        {
                            refreshFind = true;
                        }
                    }
                }

                // This call passes no toolbarsManager, as Find In Package is not one of this
                // control's toolbar tools.
                tm.SetToolEnabled("editFindAndReplaceFindInPackage", findInPackage);
                tm.SetToolEnabled("editFindAndReplaceFindResultsClearAll", clearAll, toolbarsManager);
                tm.SetToolEnabled("editFindAndReplaceRefreshFind", refreshFind, toolbarsManager);
                tm.SetToolEnabled("editFindAndReplaceStopFind", stopFind, toolbarsManager);
            }
            finally
            {
                tm.EndUpdate();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by SetCurrentLine with the item of the newly marked line. NonSerialized on the
        /// field keeps subscribers out of serialization.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<FindItemSelectionChangedEventArgs> FindItemSelectionChanged;

        protected virtual void OnFindItemSelectionChanged(FindItemBase item)
        {
            FindItemSelectionChangedEventArgs e = new FindItemSelectionChangedEventArgs(item);
            OnFindItemSelectionChanged(e);
        }

        protected virtual void OnFindItemSelectionChanged(FindItemSelectionChangedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe after the null check
            // cannot leave a null delegate to call.
            EventHandler<FindItemSelectionChangedEventArgs> eventDelegate = FindItemSelectionChanged;

            if (null != eventDelegate)
            {
                eventDelegate(this, e);
            }
        }

        #endregion

        #region IFindReplaceHandler Members

        /// <summary>
        /// Find and the selection come from the handler built on the results editor.
        /// </summary>
        public FindReplaceResult Find(FindReplaceDirection direction)
        {
            return editorFindReplaceHandler.Find(direction);
        }

        public string GetSelectedText()
        {
            return editorFindReplaceHandler.GetSelectedText();
        }

        public FindReplaceResult MarkAll()
        {
            // not implemented
            return FindReplaceResult.NotSupported;
        }

        public FindReplaceResult Replace(FindReplaceDirection direction)
        {
            // not implemented
            return FindReplaceResult.NotSupported;
        }

        public FindReplaceResult ReplaceAll()
        {
            // not implemented
            return FindReplaceResult.NotSupported;
        }

        public bool UpdateOptions()
        {
            return editorFindReplaceHandler.UpdateOptions();
        }

        #endregion
    }
}
