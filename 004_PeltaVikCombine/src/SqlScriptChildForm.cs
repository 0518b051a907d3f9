/*
 * Hosts one SQL script document as a child window of the main MDI form. The static Create and
 * OpenFile factories wrap plain text, a packaged script, a file or a dynamic container query in an
 * OpenDocument. When DocumentManager already holds a form for that document, they reactivate it;
 * otherwise they build, show and register a new form and then start its delayed load. Find,
 * replace, mark-all and option updates go to the output pane, the result pane or the editor,
 * whichever has focus, and edits to a saved, unmodified document first pass through the
 * save-document delegate. Closing runs the save prompt, asks about running queries and unregisters
 * the document, while Connect swaps in a new database executioner and points the editor's
 * IntelliPrompt at the connected server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Security.Policy;
using System.Security.Cryptography;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win;
using log4net;
using Microsoft.SqlServer.MessageBox;
using PeltaVik.Combine.Documents;
using PeltaVik.Containers;
using PeltaVik.Containers.Variables;
using PeltaVik.Containers.UI.Properties;
using PeltaVik.Data;
using PeltaVik.Data.SqlClient;
using PeltaVik.Diagnostics;
using PeltaVik.Harvest.Engine;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.Packages;
using PeltaVik.Snippets;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.IO;
using Infragistics.Win.UltraWinToolbars;

namespace PeltaVik.Combine
{
    public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
    {
        private bool      insideDocumentTextChanging = false;
        private bool      insideEditorKeyTyping = false;
        private bool      docTextChangingValidatesIfChangeIsLegal;
        readonly Hashtable htLegalToken = new Hashtable();

        #region implementation

        private const int DockVersion = 1;

        /// <summary>
        /// Create sets this when it finds and activates a form already open for the same document,
        /// so a caller can tell it did not get a fresh form.
        /// </summary>
        public bool CreateReturningExistingForm { get; private set; }

        /// <summary>
        /// Assigned by Create. Replace, ReplaceAll and CanEdit call it with the document path,
        /// whether the document is a packaged script, and two false flags, and treat a false return
        /// as a refusal to edit.
        /// </summary>
        public SqlScriptChildForm.SaveDocumentDelegate saveDocumentDelegate;

        private PeltaVik.Data.AggregationType      aggregationType;
        private PeltaVik.Harvest.Engine.DatabaseExecutioner  databaseExecutioner;
        private int                                delayExecuteCount;
        private DateTime                           delayExecuteNextTime = DateTime.MinValue;
        private DateTime                           delayExecuteStartTime = DateTime.MinValue;
        private System.Threading.Timer             delayExecuteTimer;
        private readonly object                    delayLock = new object();
        private bool                               delayLoading;
        private bool                               delayLoadModified;
        private DocumentPosition                   delayLoadCaretPosition = DocumentPosition.Empty;
        private PeltaVik.Harvest.Engine.DatabaseExecutionOptions delayOptions = DatabaseExecutionOptions.Execute;
        private bool                               delayTimerEnabled;
        private PeltaVik.Combine.Documents.OpenDocument document;
        private SyntaxEditorFindReplaceHandler     editorFindReplaceHandler;
        private PeltaVik.Harvest.Engine.PackageExecutioner executioner;
        private bool                               hasPreviewMarkers = false;
        private bool                               includeActualExecutionPlan = false;
        private Dictionary<string, Bitmap>         sccIcons;
        private bool                               skipClosingSavePrompt;
        private System.Threading.Timer             statusResetTimer;
        private readonly object                    statusResetLock = new object();
        private ExecuteOptions                     executeOptions = new ExecuteOptions();
        private bool                               useExecuteOptions;
        private bool                               preventEditing;
        private ResultControl                      resultControl;
        private OutputControl                      outputControl;
        /// <summary>
        /// The selected container is kept as a path rather than an object reference, and an empty
        /// string means none. The SelectedContainer getter resolves it afresh against the store
        /// manager on every read.
        /// </summary>
        private string                             selectedContainerPath = string.Empty;
        private bool                               updateEditToolsQueued;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.AutoHideControl _SqlScriptChildFormAutoHideControl;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SqlScriptChildFormUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SqlScriptChildFormUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SqlScriptChildFormUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SqlScriptChildFormUnpinnedTabAreaRight;
        private System.Windows.Forms.Timer executeTimer;
        private System.Windows.Forms.ImageList imageList1;
        private PeltaVik.UI.HelpProviderEx helpProvider;
        private System.Windows.Forms.Panel outputPanel;
        private System.Windows.Forms.Panel resultPanel;
        private PeltaVik.UI.Editor.EditorControl editor;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private System.Windows.Forms.ImageList imageListIntelli;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        private PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ProgressBar executeProgress;

        /// <summary>
        /// Delegates with empty text and no caret position.
        /// </summary>
        public SqlScriptChildForm(OpenDocument document)
            : this(document, string.Empty)
        {
        }

        public SqlScriptChildForm(OpenDocument document, string text)
        {
            Init(document, text, DocumentPosition.Empty);
        }

        /// <summary>
        /// The caret position is handed to Init along with the document and text.
        /// </summary>
        public SqlScriptChildForm(OpenDocument document, string text, DocumentPosition caretPosition)
        {
            Init(document, text, caretPosition);
        }

        public SqlScriptChildForm(OpenDocument document, string text, Snippet snippet)
        {
            // Init runs first so the editor content is in place before the snippet is inserted
            // into it.
            Init(document, text, DocumentPosition.Empty);
            InsertSnippet(snippet);
        }

        public static SqlScriptChildForm Create()
        {
            // Passing no document makes the main Create build a new unnamed FileOpenDocument, so
            // each call opens a new form instead of reusing one.
            return Create(string.Empty, string.Empty, null, null);
        }

        public static SqlScriptChildForm Create(SaveDocumentDelegate saveDocDelegate)
        {
            return Create(string.Empty, string.Empty, null, saveDocDelegate);
        }

        public static SqlScriptChildForm Create(string text)
        {
            // With no document, every call opens a new form holding the given text.
            return Create(text, string.Empty, null);
        }

        public static SqlScriptChildForm Create(string text, string title)
        {
            // A non-empty title becomes the name of the newly created document.
            return Create(text, title, null);
        }

        public static SqlScriptChildForm Create(string text, PeltaVik.Containers.Environment environment, ConnectionInfo connectionInfo)
        {
            // Attempt to replace any syntax-enforced variables like <!--ENV:Mips--> and <!--SVAR:SQL_SERVER-->
            VariableReplacementResult varResultEV = environment.ReplaceVariables(text);
            VariableReplacementResult varResultSV = ExecutionEngineSettings.Instance.EnableSystemVariables
                ? SystemVariable.ReplaceVariables(varResultEV.Text, null, connectionInfo, varResultEV)
                : new VariableReplacementResult { Text = varResultEV.Text };

            // The form is created before any markers are drawn, because they go into its editor. A
            // null document guarantees a new form here.
            SqlScriptChildForm form = Create(varResultSV.Text, string.Empty, null);
            // The two settings act independently: one draws outline markers and the other sets
            // bookmarks. When both are off, the form is returned with no layers touched.
            bool useBookmarksWhenPreviewing = ContainerSettings.Instance.UseBookmarksWhenPreviewing;
            bool useMarkersWhenPreviewing = ContainerSettings.Instance.UseMarkersWhenPreviewing;
            if (useBookmarksWhenPreviewing || useMarkersWhenPreviewing)
            {
                EditorControl editor = form.editor;
                SyntaxEditor synEditor = editor.SyntaxEditor;
                // Each variable source gets its own named span indicator layer, one for
                // environment variables and one for system variables. Each layer is cleared before
                // use.
                SpanIndicatorLayer layer = editor.GetSpanIndicatorLayer("PreviewMarker_EV", 0);
                layer.Clear();
                foreach (ReplacedVariable replaced in varResultEV.ReplacedVariables)
                {
                    // A replaced variable is marked over the inserted value, not over the
                    // placeholder. For example, a value of six characters at ValueOffset 120 is
                    // outlined from offset 120 through 125 in olive dots.
                    int valueLength = replaced.Value.Length;
                    foreach (ReplacedVariableLocation loc in replaced.Locations)
                    {
                        if (useMarkersWhenPreviewing)
                        {
                            OutlineSpanIndicator indicator = new OutlineSpanIndicator("PreviewMarker_EV", Color.Olive, HighlightingStyleLineStyle.Dot);
                            layer.Add(indicator, loc.ValueOffset, valueLength);
                            // Records that at least one outline marker was drawn. Bookmarks alone
                            // leave it false.
                            form.hasPreviewMarkers = true;
                        }
                        if (useBookmarksWhenPreviewing)
                        {
                            editor.SetBookmarkAtOffset(loc.ValueOffset, true);
                        }
                    }
                }
                // Missing environment variables are still present in the text as placeholders, so
                // their dark red marker uses the location's own offset and length.
                foreach (MissingVariable missing in varResultEV.MissingVariables)
                {
                    foreach (MissingVariableLocation loc in missing.Locations)
                    {
                        if (useMarkersWhenPreviewing)
                        {
                            OutlineSpanIndicator indicator = new OutlineSpanIndicator("PreviewMarker_EV", Color.DarkRed, HighlightingStyleLineStyle.Dot);
                            layer.Add(indicator, loc.Offset, loc.Length);
                            form.hasPreviewMarkers = true;
                        }
                        if (useBookmarksWhenPreviewing)
                        {
                            editor.SetBookmarkAtOffset(loc.Offset, true);
                        }
                    }
                }
                // System variable results get the same treatment on a second layer, with the same
                // olive dotted outline for replaced values.
                layer = editor.GetSpanIndicatorLayer("PreviewMarker_SV", 0);
                layer.Clear();
                foreach (ReplacedVariable replaced in varResultSV.ReplacedVariables)
                {
                    int valueLength = replaced.Value.Length;
                    foreach (ReplacedVariableLocation loc in replaced.Locations)
                    {
                        if (useMarkersWhenPreviewing)
                        {
                            OutlineSpanIndicator indicator = new OutlineSpanIndicator("PreviewMarker_SV", Color.Olive, HighlightingStyleLineStyle.Dot);
                            layer.Add(indicator, loc.ValueOffset, valueLength);
                            form.hasPreviewMarkers = true;
                        }
                        if (useBookmarksWhenPreviewing)
                        {
                            editor.SetBookmarkAtOffset(loc.ValueOffset, true);
                        }
                    }
                }
                foreach (MissingVariable missing in varResultSV.MissingVariables)
                {
                    // A missing name that is still a recognised system variable is drawn in dark
                    // green dots. An unrecognised name is drawn in dark red dashes, which tells
                    // the two cases apart.
                    bool isValidSystemVariable = SystemVariable.IsValid(missing.Name);
                    foreach (MissingVariableLocation loc in missing.Locations)
                    {
                        if (useMarkersWhenPreviewing)
                        {
                            OutlineSpanIndicator indicator = new OutlineSpanIndicator(
                                "PreviewMarker_SV",
                                isValidSystemVariable ? Color.DarkGreen : Color.DarkRed,
                                isValidSystemVariable ? HighlightingStyleLineStyle.Dot : HighlightingStyleLineStyle.Dash);
                            layer.Add(indicator, loc.Offset, loc.Length);
                            form.hasPreviewMarkers = true;
                        }
                        if (useBookmarksWhenPreviewing)
                        {
                            editor.SetBookmarkAtOffset(loc.Offset, true);
                        }
                    }
                }
            }
            return form;
        }

        public static SqlScriptChildForm Create(DynamicContainerQuery query)
        {
            // The query is wrapped in its own document type and passed as a non-null document, so
            // the main Create first looks for a form already open for it.
            DynamicContainerQueryOpenDocument doc = new DynamicContainerQueryOpenDocument(query);
            SqlScriptChildForm form = Create(string.Empty, string.Empty, doc);
            // A container is preselected only when the query's parent is a DynamicContainer that
            // has a reference. Otherwise the selection stays empty.
            DynamicContainer contain = query.Parent as DynamicContainer;
            if (contain != null && contain.Reference != null)
            {
                form.SelectedContainer = contain.Reference.Container;
            }
            return form;
        }

        public static SqlScriptChildForm Create(PackableSqlScript script, SaveDocumentDelegate saveDocDelegate)
        {
            // Opens with no caret position.
            return Create(script, saveDocDelegate, DocumentPosition.Empty);
        }

        public static SqlScriptChildForm Create(PackableSqlScript script, SaveDocumentDelegate saveDocDelegate, DocumentPosition caretPosition)
        {
            // The caret position reaches only a newly built form. It is ignored when an existing
            // form is reactivated.
            PackableSqlScriptOpenDocument doc = new PackableSqlScriptOpenDocument(script);
            return Create(string.Empty, string.Empty, doc, saveDocDelegate, caretPosition);
        }

        public static SqlScriptChildForm OpenFile(EncodedFile encodedFile)
        {
            // No save delegate and no caret position.
            return OpenFile(encodedFile, null, DocumentPosition.Empty);
        }

        public static SqlScriptChildForm OpenFile(EncodedFile encodedFile, DocumentPosition caretPosition)
        {
            return OpenFile(encodedFile, null, caretPosition);
        }

        public static SqlScriptChildForm OpenFile(EncodedFile encodedFile, SaveDocumentDelegate saveDocDelegate)
        {
            return OpenFile(encodedFile, saveDocDelegate, DocumentPosition.Empty);
        }

        public static SqlScriptChildForm OpenFile(EncodedFile encodedFile, SaveDocumentDelegate saveDocDelegate, DocumentPosition caretPosition)
        {
            // Marked unmodified so a freshly opened file does not count as having unsaved changes.
            FileOpenDocument doc = new FileOpenDocument(encodedFile) { Modified = false };
            // Only paths that exist on disk are added to the recent files history.
            if (File.Exists(encodedFile.FileName))
                GeneralSettings.Instance.AddToRecentFilesHistory(encodedFile.FileName);

            return Create(string.Empty, string.Empty, doc, saveDocDelegate, caretPosition);
        }

        /// <summary>
        /// Returns true when the file can be written: it does not exist, it is not read-only, or
        /// the user agreed to clear the protection. Returns false if the user cancels, or if any
        /// exception occurs, which is passed to Lawg.StdExceptionProcessing.
        /// </summary>
        public static bool CheckFileReadOnlyPropertyOnSave(string fileName, string itemDisplayName)
        {
            try
            {
                if (!File.Exists(fileName))
                    return true;

                FileAttributes attributes = File.GetAttributes(fileName);
                // Bit test for the ReadOnly flag among the file's attributes.
                bool isReadOnly = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                if (isReadOnly)
                {
                    // In the format string, {2} is the item display name, {1} is a newline used
                    // twice to leave a blank line, and {0} puts the full path at the end of the
                    // message.
                    string message = string.Format(
                        "The {2} cannot be saved because it is write-protected. Combine can attempt to remove the write-protection and overwrite the {2}. Would you like to do this now?{1}{1}{0}",
                        fileName, System.Environment.NewLine, itemDisplayName);
                    // The second button, Cancel, is the default, so pressing Enter leaves the file
                    // untouched.
                    if (DialogResult.Cancel == MessageBox.Show(null, message, "Saving Read-Only File", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                        return false;

                    // Setting Normal replaces the whole attribute set, so flags such as Hidden or
                    // Archive are cleared along with ReadOnly.
                    File.SetAttributes(fileName, FileAttributes.Normal);
                }
                return true;
            }
            catch (Exception ex)
            {
                Lawg.StdExceptionProcessing("Combine was unable to change document properties.", MainForm.Instance, Log, ex);
                return false;
            }
        }

        protected static SqlScriptChildForm Create(string text, string title, OpenDocument document, SaveDocumentDelegate saveDocDelegate)
        {
            // Forwards with no caret position.
            return Create(text, title, document, saveDocDelegate, DocumentPosition.Empty);
        }

        /// <summary>
        /// Central factory that every other Create and OpenFile overload reaches.
        /// </summary>
        protected static SqlScriptChildForm Create(string text, string title, OpenDocument document, SaveDocumentDelegate saveDocDelegate, DocumentPosition caretPosition)
        {
            // Without a document, a new unnamed file document is made and the existing-form lookup
            // is skipped.
            if (null == document)
            {
                document = new FileOpenDocument
                {
                    Modified = false
                };
            }
            else
            {
                // A form already registered for this document is brought to the front and returned
                // instead of opening a second one.
                Form existingForm = DocumentManager.Instance.GetForm(document);
                if (existingForm != null)
                {
                    existingForm.Activate();
                    SqlScriptChildForm scForm = existingForm as SqlScriptChildForm;
                    if (null != scForm)
                        scForm.CreateReturningExistingForm = true;

                    return scForm;
                }
            }

            // The title only renames documents that get a new form, and an empty title keeps the
            // document's own name.
            if (0 < title.Length)
                document.Name = title;

            // MdiParent is set in the initializer, before Show, so the form opens as a child of
            // the main window. Dock settings are loaded once the form is shown.
            SqlScriptChildForm form = new SqlScriptChildForm(document, text, caretPosition)
            {
                saveDocumentDelegate = saveDocDelegate,
                MdiParent = MainForm.Instance
            };
            form.Show();
            form.LoadDockSettings();
            // Registration comes before DelayLoad, so a Create call for the same document made
            // during or after loading finds this form.
            DocumentManager.Instance.AddDocument(document, form);
            Thread.Sleep(1);
            form.DelayLoad();
            return form;
        }

        protected static SqlScriptChildForm Create(string text, string title, OpenDocument document)
        {
            // No save delegate.
            return Create(text, title, document, null);
        }

        /// <summary>
        /// Routes by focus: the output and result panes handle their own searches, and any other
        /// focused control falls back to the editor.
        /// </summary>
        public FindReplaceResult Find(FindReplaceDirection direction)
        {
            if (this.ActiveControl == outputControl)
                return outputControl.Find(direction);
            if (this.ActiveControl == resultControl)
                return resultControl.Find(direction);

            return editorFindReplaceHandler.Find(direction);
        }

        /// <summary>
        /// Returns null when the active child is not a script form, or when it is connected in
        /// admin mode.
        /// </summary>
        public static PeltaVik.Containers.MsSqlDatabaseInfo GetDatabaseInfoFromActiveMdiChild()
        {
            SqlScriptChildForm form = MainForm.Instance.ActiveMdiChild as SqlScriptChildForm;
            if (form == null || form.InAdminMode)
                return null;

            return form.GetDatabaseInfo();
        }

        public string GetSelectedText()
        {
            if (this.ActiveControl == outputControl)
                return outputControl.GetSelectedText();
            if (this.ActiveControl == resultControl)
                return resultControl.GetSelectedText();

            return editorFindReplaceHandler.GetSelectedText();
        }

        public static void InsertSnippetIntoActiveMdiChild(Snippet snippet, bool selectEditor)
        {
            // Does nothing unless the active MDI child is a script form. The editor is focused
            // only on request.
            SqlScriptChildForm form = MainForm.Instance.ActiveMdiChild as SqlScriptChildForm;
            if (form == null)
                return;

            form.InsertSnippet(snippet);
            if (selectEditor)
                form.SelectEditorControl(true);
        }

        public static void InsertTextIntoActiveMdiChild(string text, bool selectEditor)
        {
            // Same rule as snippet insertion: no-op for other kinds of child windows.
            SqlScriptChildForm form = MainForm.Instance.ActiveMdiChild as SqlScriptChildForm;
            if (form == null)
                return;

            form.InsertText(text);
            if (selectEditor)
                form.SelectEditorControl(true);
        }

        /// <summary>
        /// False when there is no executioner or the executioner has no DatabaseInfo.
        /// </summary>
        public bool InAdminMode
        {
            get { return (databaseExecutioner != null) && (null != databaseExecutioner.DatabaseInfo) && databaseExecutioner.DatabaseInfo.IsAdmin; }
        }

        public static bool IsActiveMdiChild()
        {
            return MainForm.Instance.ActiveMdiChild is SqlScriptChildForm;
        }

        public PeltaVik.Combine.Documents.OpenDocument Document
        {
            get { return document; }
        }

        /// <summary>
        /// Resolves the path used for saving and edit checks. A packaged script inside a wrapped
        /// package reports the package file, because the script lives in that file. Otherwise a
        /// packaged script reports its own full path, a file document reports its FullPath, and a
        /// null document or any other document type gives an empty string.
        /// </summary>
        public string DocumentFileName
        {
            get
            {
                string retVal = string.Empty;

                if (null == document)
                    return retVal;

                if (document is PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument)
                {
                    PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument packableSqlScriptOpenDocument = (PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument)document;

                    if (null != MainForm.Instance.PackageExplorer.Package && MainForm.Instance.PackageExplorer.Package.Wrapped)
                    {
                        return MainForm.Instance.PackageExplorer.PackageFile;
                    }
                    else if (null != packableSqlScriptOpenDocument && null != packableSqlScriptOpenDocument.Script)
                    {
                        retVal = packableSqlScriptOpenDocument.Script.FullPath;
                    }
                }
                else if (document is PeltaVik.Combine.Documents.FileOpenDocument)
                {
                    retVal = ((PeltaVik.Combine.Documents.FileOpenDocument)document).FullPath;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Searches the stores in order. The first store whose root entry begins the stored path
        /// has that entry stripped off and the rest looked up. The result is null when no store
        /// manager exists, no store matches, or the item found is not a Container.
        /// </summary>
        public PeltaVik.Containers.Container SelectedContainer
        {
            get
            {
                var storeManager = ContainerSettings.Instance.StoreManager;
                if (null != storeManager)
                {
                    string path = selectedContainerPath;
                    foreach (PeltaVik.Stores.StoreBase storeBase in storeManager.Stores)
                    {
                        if (null != storeBase.StoredObjectBase
                            && storeBase.StoredObjectBase.IsRootPathEntry(path))
                        {
                            path = storeBase.StoredObjectBase.RemoveRootPathEntry(path);
                            return storeBase.StoredObjectBase.GetItem(path) as PeltaVik.Containers.Container;
                        }
                    }
                }
                return null;
            }
            // A null value clears the selection by storing an empty path.
            set { selectedContainerPath = (null != value) ? value.Path : string.Empty; }
        }

        /// <summary>
        /// Empty string while there is no editor.
        /// </summary>
        public string EditorDocumentText { get { return (null != editor) ? editor.DocumentText : string.Empty; } }

        public FindReplaceResult MarkAll()
        {
            if (this.ActiveControl == outputControl)
                return outputControl.MarkAll();
            if (this.ActiveControl == resultControl)
                return resultControl.MarkAll();

            return editorFindReplaceHandler.MarkAll();
        }

        /// <summary>
        /// Edit gate: the delegate is consulted only when the document has a file name, is still
        /// unmodified and a delegate is set. A false answer returns NotSupported without touching
        /// the text, while an already modified document is never checked again. Any exception is
        /// logged and also reported as NotSupported.
        /// </summary>
        public FindReplaceResult Replace(FindReplaceDirection direction)
        {
            try
            {
                if (this.ActiveControl == outputControl)
                    return outputControl.Replace(direction);
                if (this.ActiveControl == resultControl)
                    return resultControl.Replace(direction);

                string docFileName = DocumentFileName;
                if ((0 < docFileName.Length)
                    && (!Document.Modified)
                    && (null != saveDocumentDelegate)
                    && (!saveDocumentDelegate(docFileName, Document is PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument, false, false)))
                {
                    return FindReplaceResult.NotSupported;
                }

                return editorFindReplaceHandler.Replace(direction);
            }
            catch (Exception ex)
            {
                Lawg.Error(Log, ex);
                return FindReplaceResult.NotSupported;
            }
        }

        public FindReplaceResult ReplaceAll()
        {
            // The edit manager is switched off for the whole call, even when a pane handles the
            // replace, and the finally block turns it back on after every return path or
            // exception.
            editor.EditManager.Enabled = false;
            try
            {
                if (this.ActiveControl == outputControl)
                    return outputControl.ReplaceAll();
                if (this.ActiveControl == resultControl)
                    return resultControl.ReplaceAll();

                string docFileName = DocumentFileName;
                // Same gate as Replace, applied once before all replacements rather than once per
                // match.
                if ((0 < docFileName.Length)
                    && (!Document.Modified)
                    && (null != saveDocumentDelegate)
                    && (!saveDocumentDelegate(docFileName, Document is PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument, false, false)))
                {
                    return FindReplaceResult.NotSupported;
                }

                return editorFindReplaceHandler.ReplaceAll();
            }
            catch (Exception ex)
            {
                Lawg.Error(Log, ex);
                return FindReplaceResult.NotSupported;
            }
            finally
            {
                editor.EditManager.Enabled = true;
            }
        }

        /// <summary>
        /// Options are refreshed on whichever control would receive the next search, by the same
        /// focus routing as Find.
        /// </summary>
        public bool UpdateOptions()
        {
            if (this.ActiveControl == outputControl)
                return outputControl.UpdateOptions();
            if (this.ActiveControl == resultControl)
                return resultControl.UpdateOptions();

            return editorFindReplaceHandler.UpdateOptions();
        }

        /// <summary>
        /// Returns false once disposed, or when another child of the MDI parent is active, so only
        /// the active script form refreshes its tools. A form without an MDI parent always updates.
        /// </summary>
        public override bool UpdateTools()
        {
            if (this.IsDisposed)
                return false;

            if (this.MdiParent != null && !ReferenceEquals(this, this.MdiParent.ActiveMdiChild))
                return false;

            UpdateTools(false);

            return true;
        }

        /// <summary>
        /// Teardown order after the window closes: property window, database disconnect, release of
        /// result data, and finally unregistering the document so a later Create opens a new form
        /// for it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            UpdatePropertyWindow(false, true);
            InternalDisconnect(false);
            resultControl.SetDataSource(null, true);
            DocumentManager.Instance.RemoveDocument(document);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Skipped entirely when Close(true) requested no prompt or the document is unmodified.
            if (!skipClosingSavePrompt && (null != document) && document.Modified)
            {
                // The dialog is shown again until it records a choice other than Prompt.
                while (document.SaveOnCloseAction == SaveOnCloseAction.Prompt)
                {
                    SaveChangesForm form = new SaveChangesForm(document);
                    form.ShowDialog(this);
                }

                if (SaveOnCloseAction.Save == document.SaveOnCloseAction)
                {
                    // Choosing Save keeps the form open if saving fails.
                    e.Cancel = !SaveFile();
                }
                else if (SaveOnCloseAction.CancelClose == document.SaveOnCloseAction)
                {
                    e.Cancel = true;
                }

                // Reset so the next close of a modified document asks again.
                document.SaveOnCloseAction = SaveOnCloseAction.Prompt;
            }

            FormClosingEventArgs formClosingEventArgs = e as FormClosingEventArgs;
            // Only a close started by the user asks about a running query. Other close reasons
            // skip the question, and declining cancels the close.
            if (null != formClosingEventArgs && CloseReason.UserClosing == formClosingEventArgs.CloseReason && !AskCancelExecutingQuery())
                e.Cancel = true;

            if (!e.Cancel)
            {
                // Disable the execute timer.
                executeTimer.Enabled = false;

                if (Document is PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument)
                    Document.Modified = false;
            }
            else
            {
                // When the close is cancelled, the skip flag is cleared so a later ordinary close
                // prompts normally.
                skipClosingSavePrompt = false;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Dock pane limits are enforced on every resize, except in the designer.
            if (!this.DesignMode)
                EnforceDockPaneLimits();
        }

        public void Close(bool skipClosingSavePrompt)
        {
            // OnClosing reads this flag; passing true drops the save prompt for this close.
            this.skipClosingSavePrompt = skipClosingSavePrompt;
            Close();
        }

        /// <summary>
        /// Editing is allowed when there is no file name, no delegate, or the document is already
        /// modified. Otherwise the delegate decides, by the same rule as the replace gate.
        /// </summary>
        public bool CanEdit()
        {
            string docFileName = DocumentFileName;
            return (0 >= docFileName.Length)
                   || (null == saveDocumentDelegate)
                   || Document.Modified
                   || saveDocumentDelegate(docFileName, Document is PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument, false, false);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // The property window is refreshed each time focus enters the form.
            UpdatePropertyWindow(true, false);
        }

        #endregion implementation

        #region connect

        public void Connect(PeltaVik.Containers.MsSqlDatabaseInfo dbInfo, bool asynchronous)
        {
            // A null connection target is silently ignored.
            if (null == dbInfo) return;

            // Asynchronous requests and calls from other threads are queued to the UI thread with
            // asynchronous set to false, so the queued call runs the body below directly.
            if (asynchronous || InvokeRequired)
            {
                BeginInvoke(new ConnectDelegate(Connect), new object[] { dbInfo, false });
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                try
                {
                    // Any previous connection is dropped first. Its failures are swallowed so a
                    // broken old connection cannot block the new one.
                    InternalDisconnect(true);
                }
                catch (Exception) { }

                try
                {
                    UpdateStatusPanel(false, "Connecting");
                    // Event handlers are attached before Connect, so they are in place before the
                    // connection is made.
                    databaseExecutioner = new PeltaVik.Harvest.Engine.DatabaseExecutioner(ServerLimitCheck.TrackAndValidate, null) { DatabaseInfo = dbInfo };
                    databaseExecutioner.AfterExecute += databaseExecutioner_AfterExecute;
                    databaseExecutioner.BeforeExecute += databaseExecutioner_BeforeExecute;
                    databaseExecutioner.PrepareScript += databaseExecutioner_PrepareScript;
                    databaseExecutioner.ServerLimitViolation += databaseExecutioner_ServerLimitViolation;
                    databaseExecutioner.Connect();

                    // Admin connections get no server history entry and no IntelliPrompt provider.
                    if (null != databaseExecutioner && !dbInfo.IsAdmin)
                    {
                        ObjectBrowserUISettings.Instance.AddToServerHistory(dbInfo.DataSource);

                        // The server object serves as the editor's IntelliPrompt source, with
                        // property retrieval switched off.
                        Server server = new Server(dbInfo.ConnectionProperties, false) { ShouldRetrieveProperties = DefaultableBoolean.False };
                        editor.EditManager.IntelliPromptProvider = server;

                        if (null != databaseExecutioner.ConnectionInfo)
                        {
                            // The editor's current database is set only when connection details
                            // are available.
                            editor.EditManager.CurrentDatabase = databaseExecutioner.ConnectionInfo.DatabaseName;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    UpdateStatusPanel(false, "Ready");
                    Cursor.Current = Cursors.Default;

                    // Clearing the executioner leaves the form disconnected, so InAdminMode reads
                    // false. The failure is logged and shown with the data source in the message.
                    databaseExecutioner = null;
                    ApplicationException exception = new ApplicationException(
                        (null != dbInfo)
                        ? string.Format("Could not connect to {0}", dbInfo.DataSource)
                        : "Could not connect to server",
                        ex);
                    Lawg.Error(Log, ex);
                    ExceptionMessageBox box = new ExceptionMessageBox(exception) { Caption = "Combine", Symbol = ExceptionMessageBoxSymbol.Error };
                    box.Show(this);
                }

                // Title, icon, connection panels and query tools are refreshed whether the
                // connection succeeded or failed.
                UpdateTitle(true);
                UpdateIcon(true);
                UpdateConnectionInfoPanels(true);
                UpdateQueryTools(true);
            }
            finally
            {
                // The status text and cursor are also reset if an exception escapes the inner
                // handlers.
                UpdateStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }

            return;
        }

        #endregion connect
    }
}
