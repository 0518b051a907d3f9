/*
 * Shows a tree of stored code snippet folders with a toolbar and a context menu, and opens, copies
 * or hands out snippets for query windows. On load, LoadSettings points the tree at the snippet
 * settings' store manager and starts loading each store. Store_LoadFinished then decrypts the
 * loaded object, hooks its item events, and reloads and expands the tree. Toolbar clicks reach the
 * methods marked UltraToolHandler through HandleToolClick, and UpdateTools shows or enables each
 * tool by the kind of object in the first selected node. Item events save every store through
 * SaveSettings unless ignoreItemEvents is set during bulk work, and GetCodeSnippetFolder gives the
 * editor a cached merge of all root folders.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using PeltaVik.UI.Editor;

namespace PeltaVik.Combine
{
    /// <summary>
    /// Tree of code snippet folders that opens snippets in query windows.
    /// </summary>
	public partial class SnippetManagerControl : BaseUserControl, ICodeSnippetFolderProvider
    {
        /// <summary>
        /// Where OpenSnippet sends a snippet; the three open handlers and the double-click and
        /// Enter paths each pick one of these values.
        /// </summary>
        protected enum OpenTargetType
        {
            NewConnectedQuery,
            NewQuery,
            CurrentQuery,
            Clipboard
        }

        /// <summary>
        /// Logger for this type, passed to every Lawg call below so errors are logged under this
        /// class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Cache returned by GetCodeSnippetFolder; it is set back to null after a root folder is
        /// removed and after any store finishes loading, so the next call rebuilds it from the
        /// current tree.
        /// </summary>
        private CodeSnippetFolder codeSnippetFolder = null;

        /// <summary>
        /// Set to true around deletes, refreshes and store loads so the ItemAdded, ItemModified and
        /// ItemRemoved handlers return early and do not call SaveSettings once for each item
        /// touched.
        /// </summary>
        private bool ignoreItemEvents = false;

        /// <summary>
        /// The original appearance object, used to restore the original
        /// colors when the 256 color display setting is off.
        /// </summary>
        protected Infragistics.Win.Appearance origAppearance = null;

        /// <summary>
        /// Builds the control and registers it as the snippet folder provider for the editor.
        /// </summary>
        public SnippetManagerControl()
        {
            // Must run first: the tree whose appearance is cloned below is created here.
            InitializeComponent();

            // Taken after InitializeComponent so the saved copy holds the designer's appearance,
            // which Colors256 puts back when the 256 color mode is turned off.
            this.origAppearance = this.ultraTree1.Appearance.Clone() as Infragistics.Win.Appearance;

            // Registers this control with EditorControl so that GetCodeSnippetFolder below
            // supplies the snippets it asks for.
            EditorControl.CodeSnippetFolderProvider = this;
        }

        /// <summary>
        /// Switches the tree and the toolbars between a reduced look for 256 color displays and
        /// their normal look.
        /// </summary>
        protected override void Colors256(bool is256)
        {
            if (is256)
            {
                // Resets the tree's current Appearance object in place; because the restore branch
                // assigns a clone, this reset never touches origAppearance itself.
                this.ultraTree1.Appearance.Reset();
                this.ultraTree1.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;

                // In 256 color mode the toolbars use the VisualStudio2005 style and alpha blending
                // is turned off.
                this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.VisualStudio2005;
                this.toolbarsManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
            }
            else
            {
                // Assigns a fresh clone each time, so a later Reset in the 256 color branch cannot
                // wipe the saved original.
                this.ultraTree1.Appearance = this.origAppearance.Clone() as Infragistics.Win.Appearance;
                this.ultraTree1.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Default;

                // Office2003 is the style InitializeComponent gives the toolbars, so this branch
                // returns them to their starting look.
                this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
                this.toolbarsManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Default;
            }
        }

        /// <summary>
        /// Get text of the code snippet stored in a file.
        /// </summary>
        /// <param name="snippetFile">Path to the snippet file.</param>
        /// <returns>Text of the snippet.</returns>
        public string GetSnippetText(string snippetFile)
        {
            // Reads only the first snippet in the file. It returns an empty string for a null or
            // empty path, a missing file, a file with no snippets, or any error while loading.
            try
            {
                // Checking first keeps LoadFromXml from being called for a path that cannot be
                // opened; the caller then sees an empty string and no message.
                if (null == snippetFile || 0 == snippetFile.Length || !File.Exists(snippetFile))
                {
                    return string.Empty;
                }

                // The file may hold several snippets; only the CodeText of the first one is
                // returned.
                CodeSnippet[] codeSnippets = CodeSnippet.LoadFromXml(snippetFile, false);
                if (0 < codeSnippets.Length)
                {
                    return codeSnippets[0].CodeText;
                }
            }
            catch (XmlException xe)
            {
                // XmlException is caught before the general Exception so a malformed file is
                // reported with its own message.
                Lawg.StdExceptionProcessing(string.Format("Structure of the selected snippet file '{0}' is invalid.", snippetFile),
                    this, log, xe);
            }
            catch (Exception te)
            {
                Lawg.StdExceptionProcessing(string.Format("Could not open snippet '{0}'.", snippetFile),
                    this, log, te);
            }

            // Reached when the file loaded but held no snippets, or after an error has been
            // reported.
            return string.Empty;
        }

        /// <summary>
        /// Load code snippet settings.
        /// </summary>
        public void LoadSettings()
        {
            // BeginUpdate holds back repainting while every store starts loading; the finally
            // block always calls EndUpdate, even if a step throws.
            this.ultraTree1.BeginUpdate();
            try
            {
                // The tree shares the settings' store manager, so the stores loaded here are the
                // ones SaveSettings later walks through.
                this.ultraTree1.StoreManager = Snippets.SnippetSettings.Instance.StoreManager;

                foreach (Stores.StoreBase sb in this.ultraTree1.StoreManager.Stores)
                {
                    // Each store loads through LoadStore, which skips stores that are already
                    // loading; the tree is filled later, when each store raises LoadFinished.
                    LoadStore(sb);
                }

                // With these handlers, a settings save first writes the snippet stores
                // (SaveSettings), and a settings change reloads the tree.
                Snippets.SnippetSettings.Instance.BeforeSave += new PeltaVik.Configuration.Settings.BeforeSaveHandler(SnippetSettings_BeforeSave);
                Snippets.SnippetSettings.Instance.SettingsChanged += new PeltaVik.Configuration.Settings.SettingsChangedHandler(SnippetSettings_SettingsChanged);

                this.ultraTree1.Reload();
            }
            finally
            {
                this.ultraTree1.EndUpdate();
            }
        }

        /// <summary>
        /// Starts loading one store; it does nothing for null or for a store that is already
        /// loading, so repeated refreshes of the same store do not start a second load.
        /// </summary>
        protected void LoadStore(PeltaVik.Stores.StoreBase sb)
        {
            if (null == sb || sb.IsLoading)
            {
                return;
            }

            try
            {
                // Remove and reset events just in a case, 
                // if we have multiple stores loading of the same store object
                sb.LoadFinished -= new EventHandler<EventArgs>(Store_LoadFinished);
                sb.LoadFinished += new EventHandler<EventArgs>(Store_LoadFinished);
                // Store_LoadFinished does the rest of the work once this load finishes.
                sb.BeginLoad(true);
            }
            catch (Exception e)
            {
                // A failure to start loading is reported with the store's display name, and the
                // other stores still load.
                Lawg.StdExceptionProcessing(string.Format("An error occurred while loading the '{0}' snippets.", sb.DisplayName),
                    this, log, e);
            }
        }

        /// <summary>
        /// Copies the text of the first selected snippet to the clipboard.
        /// </summary>
        [UltraToolHandler("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e)
        {
            try
            {
                // Ends any label edit before the selection is read.
                this.ultraTree1.EndLabelEdit();

                // With extended selection only the first selected node is used; folders and other
                // objects leave the clipboard as it was.
                if (0 == this.ultraTree1.SelectedNodes.Count)
                {
                    return;
                }

                ObjectBaseTreeNodeEx ute = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx;
                if (null == ute)
                {
                    return;
                }

                PeltaVik.Snippets.Snippet snippet = ute.ObjectBase as PeltaVik.Snippets.Snippet;
                // Casting to object makes this a plain reference check, so no == operator defined
                // on the snippet type is used.
                if (null == (object)snippet)
                {
                    return;
                }

                // Code already held in memory is preferred; only when it is empty is the snippet
                // file read. If both are empty, nothing is copied.
                if (0 < snippet.SnippetCode.Length)
                {
                    // The true argument keeps the text on the clipboard after the application
                    // exits.
                    Clipboard.SetDataObject(snippet.SnippetCode, true);
                }
                else
                {
                    string text = GetSnippetText(snippet.SnippetFile);
                    if (0 < text.Length)
                    {
                        Clipboard.SetDataObject(text, true);
                    }
                }

                // Called again after copying so each tool's enabled and visible state matches the
                // current selection.
                UpdateTools();
            }
            catch (Exception te)
            {
                Lawg.StdExceptionProcessing("An error occurred while copying snippet.", this, log, te);
            }
        }

        /// <summary>
        /// Removes the selected root snippet folder from the Code Snippets window after the user
        /// confirms; the folder on disk is left in place, as the prompt says.
        /// </summary>
        [UltraToolHandler("editDelete")]
        public void OnEditDelete(ToolClickEventArgs e)
        {
            try
            {
                this.ultraTree1.EndLabelEdit();

                if (0 == this.ultraTree1.SelectedNodes.Count)
                {
                    return;
                }

                ObjectBaseTreeNodeEx ute = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx;
                if (null == ute)
                {
                    return;
                }

                // Only root folders can be removed here; any other selected object makes the
                // method stop without a prompt.
                PeltaVik.Snippets.SnippetRootFolder rootFolder = ute.ObjectBase as PeltaVik.Snippets.SnippetRootFolder;

                if (null == (object)rootFolder)
                {
                    return;
                }

                string message = "Are you sure you would like to remove the selected snippets folder?\n" +
                "If you press Yes, the folder will not be deleted from the file system, " +
                "and will only be removed from the Code Snippets window.";

                DialogResult result = MessageBox.Show(this, message, "Combine",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);

                if (DialogResult.Yes == result)
                {
                    this.ultraTree1.BeginUpdate();
                    // While the removal runs, ItemRemoved is told to skip its own SaveSettings
                    // call; the store is saved once, below, instead.
                    this.ignoreItemEvents = true;
                    try
                    {                       
                        // The ancestor is looked up before the folder is removed, while the folder
                        // still sits under it.
                        PeltaVik.Snippets.StoredSnippets ss = rootFolder.FindAncestor<PeltaVik.Snippets.StoredSnippets>(true);

                        // The model object is removed first, then the node's link to it is
                        // cleared, then the node leaves the tree.
                        ute.ObjectBase.Remove();
                        ute.ObjectBase = null;
                        ute.Remove();

                        // The cached folder list still holds the removed folder's snippets, so it
                        // is dropped here to be rebuilt on the next request.
                        this.codeSnippetFolder = null;
                        if (null != ss)
                        {
                            ss.Save();
                        }
                    }
                    finally
                    {
                        this.ignoreItemEvents = false;
                        this.ultraTree1.EndUpdate();
                    }
                }
            }
            catch (Exception op)
            {
                Lawg.StdExceptionProcessing("An error occurred while removing snippets folder.", this, log, op);
            }

            // Runs in every case, whether the user confirmed, declined or an error was caught, so
            // the property window never shows the removed object.
            UpdatePropertyWindow();
        }

        protected override void OnEnter(EventArgs e)
        {
            // The property window is synced with the selection before base.OnEnter raises the
            // Enter event.
            UpdatePropertyWindow();

            base.OnEnter(e);
        }

        [UltraToolHandler("generalCollapseAll")]
        public void OnGeneralCollapseAll(ToolClickEventArgs e)
        {
            // Collapses the selected nodes and their descendants; the tool is shown only for
            // folder-like selections (see UpdateTools).
            this.ultraTree1.CollapseAllSelected();
        }

        [UltraToolHandler("generalExpandAll")]
        public void OnGeneralExpandAll(ToolClickEventArgs e)
        {
            this.ultraTree1.ExpandAllSelected();
        }

        /// <summary>
        /// Adds a file system folder, picked by the user, as a new root snippet folder under the
        /// first top-level node, which must hold the StoredSnippets object.
        /// </summary>
        [UltraToolHandler("generalNewFolder")]
        public void OnGeneralNewFolder(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            try
            {
                // With an empty tree there is no node to add the folder under, so no dialog is
                // shown.
                if (0 == this.ultraTree1.Nodes.Count)
                {
                    return;
                }

                ObjectBaseTreeNodeEx ute = this.ultraTree1.Nodes[0] as ObjectBaseTreeNodeEx;

                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

                // The user may only pick a folder that already exists.
                folderBrowserDialog.ShowNewFolderButton = false;
                if (DialogResult.OK == folderBrowserDialog.ShowDialog(this))
                {
                    this.ultraTree1.EndLabelEdit();
                    // Lets pending window messages, such as repaints after the dialog closes, run
                    // before the tree is changed.
                    Application.DoEvents();
                    
                    string selectedPath = folderBrowserDialog.SelectedPath;

                    foreach (UltraTreeNodeEx childNode in ute.Nodes)
                    {
                        ObjectBaseTreeNodeEx objectNode = childNode as ObjectBaseTreeNodeEx;
                        if (null != objectNode && (objectNode.ObjectBase is PeltaVik.Snippets.SnippetRootFolder))
                        {
                            PeltaVik.Snippets.SnippetRootFolder existingRootFolder = objectNode.ObjectBase as PeltaVik.Snippets.SnippetRootFolder;
                            // Paths are compared without regard to case, so "C:\Snippets" and
                            // "c:\snippets" count as the same folder and the add stops with a
                            // message.
                            if (null != (object)existingRootFolder && 0 == String.Compare(selectedPath, existingRootFolder.FolderName, true))
                            {
                                MessageBox.Show(this, string.Format("Cannot add snippets folder: A snippets folder with that name already exists (folder names must be unique)."), "Cannot Add new Snippets Folder",
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                        }
                    }

                    PeltaVik.Snippets.SnippetRootFolder rfsf = new PeltaVik.Snippets.SnippetRootFolder();
                    rfsf.FolderName = selectedPath;

                    // The folder's display name is the last path part with any extension dropped:
                    // "D:\Work\Snippets" gives "Snippets", and "D:\Work\v1.2" gives "v1".
                    string entityname = Path.GetFileNameWithoutExtension(selectedPath);
                    if (null == entityname || 0 == entityname.Length)
                    {
                        // For a drive root such as "C:\" there is no last part, so the full path
                        // is used as the name.
                        entityname = selectedPath;
                    }
                    rfsf.Name = entityname;

                    PeltaVik.Snippets.StoredSnippets ss = ute.ObjectBase as PeltaVik.Snippets.StoredSnippets;
                    if ((object)ss == null)
                    {
                        return;
                    }
                     
                    try
                    {
                        // A folder whose key is already present is skipped without a message.
                        if (!ss.Items.ContainsKey(rfsf.Key))
                        {
                            ss.Items.Add(rfsf);
                        }
                    }
                    catch (ArgumentException te)
                    {
                        string message;

                        // The duplicate name case is recognized only by this exact exception text;
                        // any other ArgumentException gets the general message.
                        if (0 == String.Compare(te.Message, "This object cannot be added as a child for the following reason: DuplicateName.", true))
                        {
                            message = "Cannot add snippets folder: A snippets folder with that name already exists (folder names must be unique).";
                        }
                        else
                        {
                            message = "An error occurred while adding root Snippets Folder.";
                        }

                        Lawg.StdExceptionProcessing(message, this, log, te);
                    }
                    catch (Exception te)
                    {
                        Lawg.StdExceptionProcessing("An error occurred while adding root Snippets Folder.", this, log, te);
                    }
                    // Runs after the add attempt whether or not it threw: the store is saved,
                    // loaded again and the tree reloaded so the new folder's contents appear.
                    if (null != ss.Store)
                    {
                        ss.Store.Save();

                        this.LoadStore(ss.Store);

                        this.ultraTree1.Reload();
                    }
                }
            }
            catch (Exception te)
            {
                Lawg.StdExceptionProcessing("An error occurred while adding root Snippet Folder.", this, log, te);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad runs first; the stores are then loaded once, when the control is first
            // loaded.
            base.OnLoad(e);

            LoadSettings();
        }

        [UltraToolHandler("snippetOpenInCurrentQuery")]
        public void OnSnippetOpenInCurrentQuery(ToolClickEventArgs e)
        {
            // The tool key in the attribute selects this method; all three open tools go through
            // OpenSelectedSnippet with a different target.
            OpenSelectedSnippet(OpenTargetType.CurrentQuery);
        }

        [UltraToolHandler("snippetOpenInNewConnectedQuery")]
        public void OnSnippetOpenInNewConnectedQuery(ToolClickEventArgs e)
        {
            OpenSelectedSnippet(OpenTargetType.NewConnectedQuery);
        }

        [UltraToolHandler("snippetOpenInNewQuery")]
        public void OnSnippetOpenInNewQuery(ToolClickEventArgs e)
        {
            OpenSelectedSnippet(OpenTargetType.NewQuery);
        }

        [UltraToolHandler("viewPropertiesWindow")]
        public void OnViewPropertiesWindow(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            // Ends any label edit so the property window shows committed values.
            PropertyMgr.Instance.Show();
        }

        [UltraToolHandler("viewRefresh")]
        public void OnViewRefresh(ToolClickEventArgs e)
        {
            // Loads again the store behind each selected stored object, then reloads the tree.
            Cursor.Current = Cursors.WaitCursor;
            // Item events raised while the stores reload must not trigger SaveSettings; the
            // finally block clears the flag and restores the cursor even on error.
            this.ignoreItemEvents = true;

            try
            {
                this.ultraTree1.EndLabelEdit();

                foreach (UltraTreeNode utn in this.ultraTree1.SelectedNodes)
                {
                    ObjectBaseTreeNodeEx ute = utn as ObjectBaseTreeNodeEx;
                    if (null != ute)
                    {
                        PeltaVik.Stores.StoredObjectBase sob = ute.ObjectBase as PeltaVik.Stores.StoredObjectBase;
                        if (null != sob)
                        {
                            // Several selected nodes may share one store; LoadStore skips a store
                            // that is already loading, so it starts at most one load at a time.
                            this.LoadStore(sob.Store);
                        }
                    }
                }

                this.ultraTree1.Reload();
                UpdatePropertyWindow();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.ignoreItemEvents = false;
            }
        }

        /// <summary>
        /// Opens the selected snippet in the given target; errors are only logged, without a
        /// message to the user.
        /// </summary>
        protected void OpenSelectedSnippet(OpenTargetType targetType)
        {
            try
            {
                this.ultraTree1.EndLabelEdit();

                // Exactly one node must be selected; with zero or several, nothing opens.
                if (1 != this.ultraTree1.SelectedNodes.Count)
                {
                    return;
                }

                ObjectBaseTreeNodeEx ute = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx;
                if (null == ute)
                {
                    return;
                }

                // A non-snippet object turns into null through the cast, and OpenSnippet then
                // returns at once.
                OpenSnippet(ute.ObjectBase as PeltaVik.Snippets.Snippet, targetType);
            }
            catch (Exception e)
            {
                Lawg.Error(log, e);
            }
        }

        /// <summary>
        /// Sends one snippet to the chosen target; null does nothing, and a missing file is
        /// reported and stops the call.
        /// </summary>
        protected void OpenSnippet(PeltaVik.Snippets.Snippet snippet, OpenTargetType targetType)
        {
            if (null == (object)snippet)
            {
                return;
            }

            // The file must exist even when the snippet already holds its code in memory.
            if (!System.IO.File.Exists(snippet.SnippetFile))
            {
                string sepMessage = string.Format("The file for the given code snippet cannot be found.\n\n{0}", snippet.SnippetFile);
                MessageBox.Show(this, sepMessage, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // In-memory code is preferred and the file is read only as a fallback; if both are
            // empty nothing opens, though only the Clipboard target uses the text itself.
            string snippetCode = snippet.SnippetCode;
            if (null == snippetCode || 0 == snippetCode.Length)
            {
                snippetCode = GetSnippetText(snippet.SnippetFile);
            }

            if (null == snippetCode || 0 == snippetCode.Length)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (OpenTargetType.NewConnectedQuery == targetType)
                {
                    // Read before Create so the connection details come from the child window that
                    // was active when the command was given.
                    PeltaVik.Containers.MsSqlDatabaseInfo mdsso = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();

                    SqlScriptChildForm cf = SqlScriptChildForm.Create();
                    // New query forms save through the main form's handler.
                    cf.saveDocumentDelegate = new SqlScriptChildForm.SaveDocumentDelegate(MainForm.Instance.OnSaveChildScriptFormDoc);
                    cf.InsertSnippet(snippet);
                    cf.SelectEditorControl(true);

                    if (null != mdsso)
                    {
                        // When the active window had database details, the new query connects to
                        // the same database; the return still runs the finally block that restores
                        // the cursor.
                        cf.Connect(mdsso, true);
                        return;
                    }
                    // Without database details from the active window, OnQueryConnect is called
                    // with null.
                    cf.OnQueryConnect(null);
                }
                else if (OpenTargetType.NewQuery == targetType)
                {
                    SqlScriptChildForm cf = SqlScriptChildForm.Create();
                    cf.saveDocumentDelegate = new SqlScriptChildForm.SaveDocumentDelegate(MainForm.Instance.OnSaveChildScriptFormDoc);
                    cf.InsertSnippet(snippet);
                    cf.SelectEditorControl(true);
                }
                else if (OpenTargetType.CurrentQuery == targetType)
                {
                    // Inserts into whichever SQL script child is active; UpdateTools enables this
                    // tool only when one is active.
                    SqlScriptChildForm.InsertSnippetIntoActiveMdiChild(snippet, true);
                }
                else if (OpenTargetType.Clipboard == targetType)
                {
                    Clipboard.SetDataObject(snippetCode, true);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves every store whose object is present and whose State is not "error". The clone, not
        /// the live store, is the one encrypted and saved.
        /// </summary>
        public void SaveSettings()
        {
            foreach (PeltaVik.Stores.StoreBase sb in this.ultraTree1.StoreManager.Stores)
            {
                // Each store has its own try block, so a failure is reported with that store's
                // name and the remaining stores are still saved.
                try
                {
                    bool hasPermissions = false;
                    if (null != sb.StoredObjectBase && "error" != sb.StoredObjectBase.State)
                    {
                        hasPermissions = true;
                    }

                    if (hasPermissions)
                    {
                        PeltaVik.Stores.StoreBase sbClone = sb.Clone(true) as PeltaVik.Stores.StoreBase;

                        sbClone.StoredObjectBase.Encrypt(PeltaVik.Security.Cryptography.EncryptionType.DataProtection, string.Empty);

                        sbClone.Save();
                    }
                }
                catch (Exception e)
                {
                    Lawg.StdExceptionProcessing(string.Format("An error occurred while saving the '{0}' snippets.", sb.DisplayName),
                        this, log, e);
                }
            }

            // Repaints the tree after all stores have been handled.
            this.ultraTree1.Refresh();
        }

        private void SnippetSettings_BeforeSave(object sender, EventArgs e)
        {
            // Runs before the snippet settings are saved, so the stores are written first.
            SaveSettings();
        }

        private void SnippetSettings_SettingsChanged(object sender, EventArgs e)
        {
            this.ultraTree1.Reload();
        }

        /// <summary>
        /// Finishes a load begun by LoadStore: it ends the load, then decrypts the loaded object,
        /// hooks its item events, and reloads and expands the tree.
        /// </summary>
        private void Store_LoadFinished(object sender, EventArgs e)
        {
            PeltaVik.Stores.StoreBase sb = sender as PeltaVik.Stores.StoreBase;
            if (null == sb)
            {
                return;
            }

            // Any load can change the folders, so the cached folder list is dropped.
            this.codeSnippetFolder = null;

            try
            {
                // An EndLoad failure is reported, but the steps below still run for whatever
                // object the store holds.
                sb.EndLoad();
            }
            catch (Exception ex)
            {
                Lawg.StdExceptionProcessing(string.Format("An error occurred while loading the '{0}' snippets.", sb.DisplayName), this, log, ex);
            }

            // Decrypting and hooking the object must not raise saves through the item handlers;
            // the flag, the update lock and the cursor are all reset in finally.
            this.ignoreItemEvents = true;
            this.ultraTree1.BeginUpdate();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (null != sb.StoredObjectBase)
                {
                    sb.StoredObjectBase.Decrypt(string.Empty);
                    // From here on, adding, changing or removing an item in this store saves the
                    // stores, unless ignoreItemEvents is set.
                    sb.StoredObjectBase.ItemAdded += new ObjectBase.ItemAddedHandler(StoredObjectBase_ItemAdded);
                    sb.StoredObjectBase.ItemModified += new ObjectBase.ItemModifiedHandler(StoredObjectBase_ItemModified);
                    sb.StoredObjectBase.ItemRemoved += new ObjectBase.ItemRemovedHandler(StoredObjectBase_ItemRemoved);
                    this.ultraTree1.Reload();

                    // Looks up the tree node for the store's object by its key text, then expands
                    // it and its direct children only; deeper levels keep their state.
                    UltraTreeNode node = this.ultraTree1.GetNodeByKey(sb.StoredObjectBase.Key.ToString());
                    if (null != node)
                    {
                        node.Expanded = true;
                        foreach (UltraTreeNode childNode in node.Nodes)
                        {
                            childNode.Expanded = true;
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.ultraTree1.EndUpdate();
                this.ignoreItemEvents = false;
            }
        }

        /// <summary>
        /// Saves every store whenever an item is added, unless a bulk operation has set
        /// ignoreItemEvents.
        /// </summary>
        private void StoredObjectBase_ItemAdded(object sender, ItemAffectedEventArgs e)
        {
            if (this.ignoreItemEvents)
            {
                return;
            }

            SaveSettings();
        }

        private void StoredObjectBase_ItemModified(object sender, ItemAffectedEventArgs e)
        {
            if (this.ignoreItemEvents)
            {
                return;
            }

            // ItemModified is raised when an item's properties change (its ItemAffectedType says
            // where the item is, not what changed), so the tree and property window are refreshed
            // and the store is saved for every change.
            this.ultraTree1.Refresh();
            UpdatePropertyWindow();

            SaveSettings();
        }

        /// <summary>
        /// Saves every store when an item is removed; OnEditDelete sets ignoreItemEvents and saves
        /// only the affected store itself.
        /// </summary>
        private void StoredObjectBase_ItemRemoved(object sender, ItemAffectedEventArgs e)
        {
            if (this.ignoreItemEvents)
            {
                return;
            }

            SaveSettings();
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Passes every toolbar and context menu click to HandleToolClick; the methods marked
            // UltraToolHandler carry the matching tool keys.
            HandleToolClick(e);
        }

        private void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
        {
            // Each selection change updates the property window and then asks UIManager to update.
            UpdatePropertyWindow();
            UIManager.Instance.Update();
        }

        /// <summary>
        /// Double-clicking a snippet opens it in a new connected query; double-clicking any other
        /// node switches it between expanded and collapsed.
        /// </summary>
        private void ultraTree1_NodeDoubleClicked(object sender, PeltaVik.UI.UltraTreeExs.NodeDoubleClickedEventArgs e)
        {
            ObjectBaseTreeNodeEx ute = e.Node as ObjectBaseTreeNodeEx;
            if (null != ute)
            {
                PeltaVik.Snippets.Snippet snippet = ute.ObjectBase as PeltaVik.Snippets.Snippet;
                if (null != (object)snippet)
                {
                    OpenSnippet(snippet, OpenTargetType.NewConnectedQuery);
                    return;
                }
            }

            if (null != (object)e.Node)
            {
                e.Node.Expanded = !e.Node.Expanded;
            }
        }

        private void ultraTree1_Enter(object sender, EventArgs e)
        {
            // Tool states are set when the tree gets focus, since the toolbars reflect this tree's
            // selection.
            UpdateTools();
        }

        private void ultraTree1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyData includes modifier keys, so only a plain Enter passes; Ctrl+Enter or
                // Shift+Enter does not match and is ignored.
                if (Keys.Enter != e.KeyData || 0 == this.ultraTree1.Nodes.Count || null == this.ultraTree1.ActiveNode)
                {
                    return;
                }

                ObjectBaseTreeNodeEx ute = this.ultraTree1.ActiveNode as ObjectBaseTreeNodeEx;
                // While a node is being renamed, Enter belongs to the label edit and does not open
                // the snippet.
                if (null == ute || ute.IsEditing)
                {
                    return;
                }

                PeltaVik.Snippets.Snippet snippet = ute.ObjectBase as PeltaVik.Snippets.Snippet;
                if (null == (object)snippet)
                {
                    return;
                }

                OpenSnippet(snippet, OpenTargetType.NewConnectedQuery);
            }
            catch (Exception te)
            {
                Lawg.Error(log, te);
            }
        }

        /// <summary>
        /// Points the property window at the selection: one node shows its object, several show all
        /// their objects together, and no selection clears the window.
        /// </summary>
        private void UpdatePropertyWindow()
        {
            bool clear = true;

            if (1 == this.ultraTree1.SelectedNodes.Count)
            {
                // With a single selection the active node is used, not SelectedNodes[0]; if it is
                // not an object node, the window is cleared.
                ObjectBaseTreeNodeEx ute = this.ultraTree1.ActiveNode as ObjectBaseTreeNodeEx;
                if (null != ute)
                {
                    clear = false;

                    PropertyMgr.Instance.SelectedObject = ute.ObjectBase;
                }
            }
            else if (1 < this.ultraTree1.SelectedNodes.Count)
            {
                clear = false;

                ArrayList alObjects = new ArrayList();
                for (int i = 0; i < this.ultraTree1.SelectedNodes.Count; i++)
                {
                    // Nodes with no object are skipped: selecting three nodes where one has no
                    // object gives an array of two.
                    ObjectBaseTreeNodeEx ute = this.ultraTree1.SelectedNodes[i] as ObjectBaseTreeNodeEx;
                    if (null != ute && null != ute.ObjectBase)
                    {
                        alObjects.Add(ute.ObjectBase);
                    }
                }

                object[] oobjs = new object[alObjects.Count];
                alObjects.CopyTo(oobjs);
                PropertyMgr.Instance.SelectedObjects = oobjs;
            }

            if (clear)
            {
                PropertyMgr.Instance.SelectedObject = null;
            }
        }

        #region IToolStateHandler methods

        /// <summary>
        /// Sets each tool's enabled and visible state from the type of object in the first selected
        /// node; the remaining selected nodes are not examined. Always returns true.
        /// </summary>
        public override bool UpdateTools()
        {
            ToolManager tm = ToolManager.Instance;
            tm.BeginUpdate();
            try
            {
                bool anyNodesSelected = 0 < this.ultraTree1.SelectedNodes.Count;

                bool newFolderEnabled = false;
                bool deleteEnabled = false;
                bool copyEnabled = false;
                bool expandAllInvisible = false;
                bool expandAllEnabled = false;
                bool collapseAllInvisible = false;
                bool collapseAllEnabled = false;

                bool treeNodeSelected = false;
                bool sqlContextAvailable = SqlScriptChildForm.IsActiveMdiChild();
                // Refresh starts enabled for any selection; every branch below turns it off except
                // the StoredSnippets branch, so only a StoredSnippets node or another kind of
                // object keeps it on.
                bool refreshEnabled = anyNodesSelected;

                if (anyNodesSelected)
                {
                    ObjectBaseTreeNodeEx ute = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx;

                    if (null != ute)
                    {
                        // The first matching type wins, so the order of these checks decides which
                        // tools a node gets.
                        if (ute.ObjectBase is PeltaVik.Snippets.SnippetFolder)
                        {
                            expandAllEnabled = true;
                            expandAllInvisible = true;
                            collapseAllEnabled = true;
                            collapseAllInvisible = true;
                            refreshEnabled = false;
                        }
                        else if (ute.ObjectBase is PeltaVik.Snippets.SnippetRootFolder)
                        {
                            // Remove is offered only for root folders, matching the check in
                            // OnEditDelete.
                            deleteEnabled = true;
                            expandAllEnabled = true;
                            expandAllInvisible = true;
                            collapseAllEnabled = true;
                            collapseAllInvisible = true;
                            refreshEnabled = false;
                        }
                        else if (ute.ObjectBase is PeltaVik.Snippets.Snippet)
                        {
                            expandAllEnabled = false;
                            expandAllInvisible = false;
                            collapseAllEnabled = false;
                            collapseAllInvisible = false;
                            copyEnabled = true;
                            // The three open tools are shown only when a snippet is selected.
                            treeNodeSelected = true;
                            refreshEnabled = false;
                        }
                        else if (ute.ObjectBase is PeltaVik.Snippets.StoredSnippets)
                        {
                            // A new root folder can be added only when the StoredSnippets node is
                            // selected; OnGeneralNewFolder itself always adds under the first
                            // top-level node.
                            newFolderEnabled = true;
                            expandAllEnabled = true;
                            expandAllInvisible = true;
                            collapseAllEnabled = true;
                            collapseAllInvisible = true;
                        }
                    }
                }


                // Each tool is hidden whenever it is disabled, so the context menu shows only the
                // commands that apply to the selection.
                tm.SetToolEnabled("generalNewFolder", newFolderEnabled, this.toolbarsManager);
                tm.SetToolVisible("generalNewFolder", newFolderEnabled, this.toolbarsManager);
                tm.SetToolEnabled("editCopy", copyEnabled, this.toolbarsManager);
                tm.SetToolVisible("editCopy", copyEnabled, this.toolbarsManager);
                tm.SetToolEnabled("editDelete", deleteEnabled, this.toolbarsManager);
                tm.SetToolVisible("editDelete", deleteEnabled, this.toolbarsManager);
                tm.SetToolVisible("generalExpandAll", expandAllInvisible, this.toolbarsManager);
                tm.SetToolEnabled("generalExpandAll", expandAllEnabled, this.toolbarsManager);
                tm.SetToolVisible("generalCollapseAll", collapseAllInvisible, this.toolbarsManager);
                tm.SetToolEnabled("generalCollapseAll", collapseAllEnabled, this.toolbarsManager);
                tm.SetToolEnabled("snippetOpenInNewConnectedQuery", treeNodeSelected, this.toolbarsManager, false);
                tm.SetToolVisible("snippetOpenInNewConnectedQuery", treeNodeSelected, this.toolbarsManager, false);
                tm.SetToolEnabled("snippetOpenInNewQuery", treeNodeSelected, this.toolbarsManager, false);
                tm.SetToolVisible("snippetOpenInNewQuery", treeNodeSelected, this.toolbarsManager, false);
                // Open in Current Query stays visible for any snippet but is enabled only while a
                // SQL script child is active.
                tm.SetToolEnabled("snippetOpenInCurrentQuery", treeNodeSelected && sqlContextAvailable, this.toolbarsManager, false);
                tm.SetToolVisible("snippetOpenInCurrentQuery", treeNodeSelected, this.toolbarsManager, false);
                tm.SetToolEnabled("viewRefresh", refreshEnabled, this.toolbarsManager, true, false);
            }
            finally
            {
                // In finally, so EndUpdate is paired with BeginUpdate even if a step above throws.
                tm.EndUpdate();
            }

            return true;
        }

        #endregion

        #region ICodeSnippetFolderProvider methods

        /// <summary>
        /// Returns the cached folder if there is one; otherwise it merges the child folders and
        /// snippets of every root folder under the first top-level node into one new folder and
        /// caches it.
        /// </summary>
        public CodeSnippetFolder GetCodeSnippetFolder()
        {
            if (null != this.codeSnippetFolder)
            {
                return this.codeSnippetFolder;
            }

            this.codeSnippetFolder = new CodeSnippetFolder(string.Empty);

            // An empty tree, or a first node with no children, gives an empty folder, and that
            // empty folder is cached too.
            if (0 != this.ultraTree1.Nodes.Count)
            {
                UltraTreeNodeEx storedSnippetsNode = this.ultraTree1.Nodes[0] as UltraTreeNodeEx;
                if (0 != storedSnippetsNode.Nodes.Count)
                {
                    foreach (UltraTreeNodeEx snippetNode in storedSnippetsNode.Nodes)
                    {
                        ObjectBaseTreeNodeEx ute = snippetNode as ObjectBaseTreeNodeEx;
                        if (null != ute && ute.ObjectBase is PeltaVik.Snippets.SnippetRootFolder)
                        {
                            PeltaVik.Snippets.SnippetRootFolder f = ute.ObjectBase as PeltaVik.Snippets.SnippetRootFolder;
                            // A folder object is built from the root folder's path, then its child
                            // folders and snippets are moved up one level: two root folders with 2
                            // and 3 child folders give a result with 5 child folders.
                            CodeSnippetFolder cs = new CodeSnippetFolder(string.Empty, f.FolderName);
                            foreach (CodeSnippetFolder folder in cs.ChildFolders)
                            {
                                this.codeSnippetFolder.ChildFolders.Add(folder);
                            }
                            foreach (CodeSnippet snippet in cs.CodeSnippets)
                            {
                                this.codeSnippetFolder.CodeSnippets.Add(snippet);
                            }
                        }
                    }
                }
            }

            return this.codeSnippetFolder;
        }

        #endregion
	}
}
