/*
 * Keeps the main window's Tools, View, Window and Help menu entries enabled or visible to match
 * the current state, through the shared ToolManager singleton, with each batch wrapped in
 * BeginUpdate and EndUpdate. It also handles events from settings objects, the container picker
 * popup, find results and the package explorer, and passes container choices and execution-plan
 * changes on to the active SQL script form or the package executioner. ShowMsdnHelp turns the
 * token under the caret into an online help address. ChangeWrappedPackageProperty converts the
 * open package between its wrapped and unwrapped forms by writing it to a new package file, then
 * closes it and reopens the new file. The shared state includes PackageExplorer, the executioner
 * field, onlineHelpUrl, and statusResetTimer, which is guarded by statusResetLock.
 */
using System;
using System.Collections;
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Web;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using log4net;


using ActiproSoftware.SyntaxEditor;

using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Combine.Documents;
using PeltaVik.Diagnostics;
using PeltaVik.Harvest.Engine;
using PeltaVik.IO;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Packages.Find;
using PeltaVik.Packages.UI;
using PeltaVik.Snippets;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.Combine
{
    public partial class MainForm : BaseForm
    {
        #region Public Instance Methods

        /// <summary>
        /// Updates the tools tools.
        /// </summary>
        protected void UpdateToolsTools()
        {
            // Only two Tools entries are touched: the popup itself is always enabled, and change
            // history is enabled only when PackageSettings reports a defined repository.
            ToolManager toolManager = ToolManager.Instance;

            // BeginUpdate and EndUpdate bracket the batch, and the finally block matches every
            // BeginUpdate with an EndUpdate even if a SetToolEnabled call throws.
            toolManager.BeginUpdate();
            try
            {
                // Tools - parent
                toolManager.SetToolEnabled("toolsPopup", true);

                // Tools - operations
                toolManager.SetToolEnabled("toolsChangeHistory", PackageSettings.Instance.IsRepositoryDefined);
            }
            finally
            {
                toolManager.EndUpdate();
            }


        }


        /// <summary>
        /// Updates tools.
        /// </summary>
        protected void UpdateViewTools()
        {
            // Every View window entry is enabled unconditionally, because no form or package state
            // is consulted here.
            ToolManager toolManager = ToolManager.Instance;

            // This is the same BeginUpdate/try/finally EndUpdate pattern used by the other
            // Update*Tools methods.
            toolManager.BeginUpdate();
            try
            {
                // View - parent
                toolManager.SetToolEnabled("viewPopup", true);

                // View - windows
                toolManager.SetToolEnabled("viewCodeSnippets", true);
                toolManager.SetToolEnabled("viewContainerManager", true);
                toolManager.SetToolEnabled("viewFindResults", true);
                toolManager.SetToolEnabled("viewObjectBrowser", true);
                toolManager.SetToolEnabled("viewPackageExplorer", true);
                toolManager.SetToolEnabled("viewPackageOutput", true);
                toolManager.SetToolEnabled("viewPackageResults", true);
                toolManager.SetToolEnabled("viewPropertiesWindow", true);
                toolManager.SetToolEnabled("viewExecutionStatus", true);
            }
            finally
            {
                toolManager.EndUpdate();

            }

        }

        /// <summary>
        /// Updates window tools.
        /// </summary>
        protected void UpdateWindowTools()
        {
            // Returns without touching any tool while UIManager reports that an update is in
            // progress, so no BeginUpdate is started in that case.
            if (UIManager.Instance.IsUpdating) return;

            ToolManager toolManager = ToolManager.Instance;

            toolManager.BeginUpdate();
            try
            {
                // Window - parent
                toolManager.SetToolEnabled("windowPopup", true);
                toolManager.SetToolEnabled("windowTabbedDocuments", true);
                // Close All Documents is enabled only when at least one MDI child form exists.
                toolManager.SetToolEnabled("windowCloseAllDocuments", this.MdiChildren.Length != 0);
                toolManager.SetToolEnabled("windowMDIList", true);

                // window - dropdown button
                // enable whenever we have room to create another group and we have more than 1 document.
                bool enableNewButton = tabbedMdiManager.Enabled && tabbedMdiManager.CanCreateNewGroup;

                // check if we've exceed the maximum allowed tabgroups or the number of documents
                if (((tabbedMdiManager.TabGroups.Count >= tabbedMdiManager.MaxTabGroups) && (tabbedMdiManager.MaxTabGroups != 0)) ||
                (((tabbedMdiManager.TabGroups.Count >= this.MdiChildren.Length) || (this.MdiChildren.Length <= 1))))
                {
                    // The new-group buttons are cleared when the group count has reached
                    // MaxTabGroups (a MaxTabGroups of 0 skips this limit), when there are already
                    // as many groups as documents, or when there is at most one document. For
                    // example, 3 documents in 1 group with no limit leaves them enabled, while 2
                    // documents in 2 groups disables them.
                    enableNewButton = false;
                }

                // Both flags start false, so with no active tab, or a tab outside any group, both
                // move entries end up hidden.
                bool moveNext = false;
                bool movePrev = false;

                // get the active tab
                MdiTab activeTab = tabbedMdiManager.ActiveTab;

                // see if there is a tabgroup
                if (activeTab != null && activeTab.TabGroup != null)
                {
                    // determine if there are any other tab groups after this one.
                    moveNext = activeTab.TabGroup.Index < tabbedMdiManager.TabGroups.Count - 1;
                    // Next is possible when the active group is not the last one, and previous
                    // when it is not the first. With 3 groups and the active tab in group index 1,
                    // both are true; at index 0 only next is true.
                    movePrev = activeTab.TabGroup.Index > 0;
                }

                // When a move is possible the entry is enabled; otherwise it is hidden rather than
                // disabled.
                if (moveNext)
                    toolManager.SetToolEnabled("windowMovetoNextTabGroup", true);
                else
                    toolManager.SetToolVisible("windowMovetoNextTabGroup", false);

                if (movePrev)
                    toolManager.SetToolEnabled("windowMovetoPreviousTabGroup", true);
                else
                    toolManager.SetToolVisible("windowMovetoPreviousTabGroup", false);


                // enable or disable
                if (enableNewButton)
                {
                    // Both orientations share the single enableNewButton decision made above.
                    toolManager.SetToolEnabled("windowNewHorizontalTabGroup", true);
                    toolManager.SetToolEnabled("windowNewVerticalTabGroup", true);
                }

                // enable or disable
                else
                {
                    // When a new group cannot be created, both new-group entries are hidden
                    // instead of being greyed out.
                    toolManager.SetToolVisible("windowNewHorizontalTabGroup", false);
                    toolManager.SetToolVisible("windowNewVerticalTabGroup", false);
                }

                // Set begin group divider
                toolManager.SetToolsBeginGroup(new string[] { "windowNewHorizontalTabGroup", "windowNewVerticalTabGroup", "windowMovetoPreviousTabGroup", "windowMovetoNextTabGroup" });

            }
            finally
            {
                // EndUpdate runs here even when the early checks above throw.
                toolManager.EndUpdate();
            }

            return;
        }

        /// <summary>
        /// Updates help tools.
        /// </summary>
        protected void UpdateHelpTools()
        {
            // All Help entries are enabled unconditionally inside one update batch.
            ToolManager toolManager = ToolManager.Instance;

            toolManager.BeginUpdate();
            try
            {
                // Help - parent
                toolManager.SetToolEnabled("helpPopup", true);
                toolManager.SetToolEnabled("helpContents", true);
                toolManager.SetToolEnabled("helpIndex", true);
                toolManager.SetToolEnabled("helpAbout", true);
                toolManager.SetToolEnabled("helpLicense", true);
                toolManager.SetToolEnabled("helpPrimaryContextSensitive", true);

            }
            finally
            {
                toolManager.EndUpdate();
            }


        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the SettingsChanged event of the ContainerSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void ContainerSettings_SettingsChanged(object sender, EventArgs e)
        {
            // A change to the container settings can alter the available environments, so the
            // active environment combo is rebuilt.
            PopulateActiveEnvironmentCombo();
        }

        /// <summary>
        /// Handles the Opening event of the containerTreePopup control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void containerTreePopup_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The tree is rebound to the current StoreManager and fully expanded each time the
            // popup opens. The height measured below depends on every node being expanded.
            this.containerTree.StoreManager = ContainerSettings.Instance.StoreManager;
            this.containerTree.ExpandAll();

            SqlScriptChildForm activeScriptForm = this.ActiveMdiChild as SqlScriptChildForm;
            if (activeScriptForm != null)
            {
                // Only a SQL script child preselects its container; with any other active child,
                // the tree keeps its previous selection.
                this.containerTree.SelectedContainer = activeScriptForm.SelectedContainer;
            }

            // The popup height is the total node height plus 30, capped at 216. For example, nodes
            // measuring 150 give 180, while nodes measuring 300 give 330, which is capped to 216.
            int height = this.containerTree.GetHeightOfNodes() + 30;
            this.containerTree.Height = height < 216 ? height : 216;
        }

        /// <summary>
        /// Handles the SelectedContainerChanged event of the containerTree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void containerTree_SelectedContainerChanged(object sender, System.EventArgs e)
        {
            // The popup is closed first. The chosen container is then pushed to the query
            // container combo and to the active script form, if one exists.
            this.containerTreePopup.Close();

            PeltaVik.Containers.Container container = this.containerTree.SelectedContainer;
            this.SetQueryContainerCombo(container);

            SqlScriptChildForm activeScriptForm = this.ActiveMdiChild as SqlScriptChildForm;
            if (activeScriptForm != null)
            {
                activeScriptForm.SelectedContainer = container;
                activeScriptForm.SelectEditorControl(true);  // re-focus on control after changing container
            }
        }

        /// <summary>
        /// Handles the SelectionCancelled event of the containerTree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void containerTree_SelectionCancelled(object sender, System.EventArgs e)
        {
            // Cancelling only closes the popup; neither the combo nor the active script's
            // container changes.
            this.containerTreePopup.Close();
        }

        /// <summary>
        /// Handles the SettingsChanged event of the EditorSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void EditorSettings_SettingsChanged(object sender, EventArgs e)
        {
            // A change to the editor settings refreshes the overwrite-mode status panel, passing
            // false as its first argument.
            this.UpdateOverwriteModePanel(false);
        }

        /// <summary>
        /// Opens the selected package find item from the package explorer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void findResults1Control_FindItemSelectionChanged(object sender, FindItemSelectionChangedEventArgs e)
        {
            // Only PackageFindItem results are opened in the package explorer; any other find item
            // type is ignored.
            PackageFindItem fItem = e.Item as PackageFindItem;
            if (fItem != null)
            {
                this.PackageExplorer.OpenFindItem(fItem);
            }
        }

        /// <summary>
        /// Handles the SettingsChanged event of the GeneralSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void GeneralSettings_SettingsChanged(object sender, EventArgs e)
        {
            // A change to the general settings is applied by reconfiguring the tabbed MDI and dock
            // managers.
            this.UpdateTabbedMdiAndDockManagers();
        }

        /// <summary>
        /// This method takes a single object argument in the timer callback style. It sets the main
        /// status panel back to "Ready", then disposes of statusResetTimer and clears it.
        /// </summary>
        private void InternalResetStatusPanel(object state)
        {
            this.UpdateMainStatusPanel(false, "Ready");

            // The lock serializes disposal with any other code that creates or replaces the timer
            // under statusResetLock. The null check covers a timer that was already cleared.
            lock (this.statusResetLock)
            {
                if (this.statusResetTimer != null)
                {
                    this.statusResetTimer.Dispose();
                    this.statusResetTimer = null;
                }
            }
        }

        /// <summary>
        /// Does nothing when no executioner exists. Otherwise it asks for confirmation, choosing
        /// "add" wording when any scripts were checked and "remove" wording when none were.
        /// </summary>
        void PackageExplorer_ChangeCheckingItems(PackageExplorerControl.ChangeCheckingEventArgs e)
        {
            if (executioner != null)
            {
                string confirmMsg;
                if (e.CheckedScripts.Count > 0)
                    confirmMsg = "Are you sure to add selected scripts to the execution plan?";
                else
                    confirmMsg = "Are you sure to remove selected scripts from the execution plan?";

                DialogResult dr = MessageBox.Show(confirmMsg, "Confirmation", MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    // The field is read once into a local and checked again, so the call uses a
                    // single reference even if executioner changed while the modal dialog was
                    // open.
                    PackageExecutioner localExecutioner = executioner;
                    if (localExecutioner != null)
                    {
                        try
                        {
                            localExecutioner.ChangeExecutionPlan(e.CheckedScripts, e.UncheckedScripts);
                        }
                        catch (ApplicationException ex)
                        {
                            // An ApplicationException from the executioner undoes the check marks
                            // in the explorer and shows its message. Other exception types are not
                            // caught here.
                            this.PackageExplorer.CancelScriptSelection(e.CheckedScripts,
                                                       e.UncheckedScripts);
                            MessageBox.Show(ex.Message, "Info", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    }
                }
                else
                    this.PackageExplorer.CancelScriptSelection(e.CheckedScripts, e.UncheckedScripts);
            }
        }

        /// <summary>
        /// Every help trigger is switched off while the lookup runs, and the finally block switches
        /// them all back on whether the lookup succeeds, returns early or fails.
        /// </summary>
        private void ShowMsdnHelp()
        {
            try
            {
                helpProvider.Enabled = false;
                foreach (Form f in this.MdiChildren)
                {
                    SqlScriptChildForm chld = f as SqlScriptChildForm;
                    if (chld != null)
                        chld.EnableHelp(false);
                }

                SqlScriptChildForm activeForm = this.ActiveMdiChild as SqlScriptChildForm;
                // The token comes from the active script form. Without one, a "TSQL" token with
                // empty text is used, which takes the empty-token branch below.
                HelpToken helpToken = (activeForm != null) ? activeForm.GetCurrentToken() : new HelpToken("TSQL",
                        string.Empty);
                // A null token from the child form throws here. The outer catch then reports it
                // through Lawg, and the finally block still restores help.
                if (helpToken == null)
                    throw new ArgumentNullException("helpToken");

                if (helpToken.Token == "")
                {
                    // An empty token opens the general help page. The "Help.URL" app setting is
                    // used when it is present, otherwise a built-in default address.
                    Process.Start(ConfigurationManager.AppSettings.Get("Help.URL") != null
                        ? ConfigurationManager.AppSettings["Help.URL"]
                        : "http://msdn.microsoft.com/en-us/library/ms189826(SQL.90).aspx");
                    return;
                }

                string helpTopic = "";
                // A failed lookup is logged and leaves helpTopic empty, so the code falls through
                // to the search address below instead of aborting.
                try
                {
                    helpTopic = BingUtil.GetHelpUrl(helpToken);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                if (!string.IsNullOrEmpty(helpTopic))
                {
                    // The chosen address is stored in the onlineHelpUrl field before it is opened.
                    onlineHelpUrl = helpTopic;
                }
                else
                {
                    // The fallback is a search query with the token URL-encoded by HttpUtility, so
                    // a token such as "SELECT INTO" becomes "SELECT+INTO".
                    onlineHelpUrl = string.Format("http://social.msdn.microsoft.com/search/en-US?query={0}&refinement=117",
                        HttpUtility.UrlEncode(helpToken.Token));
                }

                Process p = Process.Start(onlineHelpUrl);
            }
            catch (Exception ex)
            {
                // Any failure, including one from Process.Start, is reported through
                // Lawg.StdExceptionProcessing with this form and the class logger.
                Lawg.StdExceptionProcessing("Failed to display Help topic.", this, log, ex);
            }
            finally
            {
                helpProvider.Enabled = true;
                foreach (Form f in this.MdiChildren)
                {
                    SqlScriptChildForm chld = f as SqlScriptChildForm;
                    if (chld != null)
                        chld.EnableHelp(true);
                }
            }

        }

        /// <summary>
        /// Calls the seven-argument overload and returns its path only when the isOpen variable
        /// comes back true; otherwise it returns an empty string. The form and mapped-folder values
        /// are discarded.
        /// </summary>
        private string FindActiveFocusedOpenNonPackageDocument(ref string shortItemName)
        {
            bool isOpen = false;
            BaseForm doc = null;
            bool fileIsUnderMappedFolder = false;
            string file = FindActiveFocusedOpenNonPackageDocument(ref shortItemName, ref isOpen, ref doc, true, ref fileIsUnderMappedFolder, false, false);
            if (isOpen)
            {
                return file;
            }
            return string.Empty;
        }

        /// <summary>
        /// Passes false for the save flag and returns the overload's path whatever the open state,
        /// handing the mapped-folder flag back to the caller.
        /// </summary>
        private string FindActiveFocusedOpenNonPackageDocument(ref string shortItemName, ref bool fileIsUnderMappedFolder)
        {
            BaseForm doc = null;
            bool isOpen = false;
            bool saveFile = false;
            return FindActiveFocusedOpenNonPackageDocument(ref shortItemName, ref fileIsUnderMappedFolder, ref doc, true, ref isOpen, false, saveFile);
        }

        /// <summary>
        /// Same as the previous overload, but the matching form is also handed back through the
        /// form argument.
        /// </summary>
        private string FindActiveFocusedOpenNonPackageDocument(ref string shortItemName, ref bool fileIsUnderMappedFolder, ref BaseForm form)
        {
            bool isOpen = false;
            bool saveFile = false;
            string fullPath = FindActiveFocusedOpenNonPackageDocument(ref shortItemName, ref fileIsUnderMappedFolder, ref form, true, ref isOpen, false, saveFile);

            return fullPath;
        }

        /// <summary>
        /// Returns immediately when no package is loaded, or when the package already has the
        /// requested Wrapped value.
        /// </summary>
        private void ChangeWrappedPackageProperty(bool makeWrapped)
        {
            if (this.PackageExplorer.Package == null || this.PackageExplorer.Package.Wrapped == makeWrapped)
                return;

            // toProperty and verb only shape the text of the user messages.
            string toProperty = makeWrapped ? "wrapped" : "unwrapped";
            string verb = makeWrapped ? "wrapping" : "unwrapping";
            string pkgFile = this.PackageExplorer.PackageFile;
            string newWrappedPkgFile = string.Empty;
            // originallyWrapped, pkgFile and origPackageFile are snapshots taken before any
            // change. The cancel, failure and exception paths use them to restore the package.
            bool originallyWrapped = this.PackageExplorer.Package.Wrapped;
            bool packageChanged = false;
            bool wasBoundToSCC = false;
            string origPackageFile = PackageExplorer.PackageFile;

            this.ShowPackageExplorer(true);
            try
            {
                // The conversion is refused while there are unsaved package changes. For an
                // unwrapped package, scripts modified in open editors also count as unsaved.
                bool isModified = this.PackageExplorer.Package.Modified;
                if (!isModified && !PackageExplorer.Package.Wrapped)
                {
                    isModified = PackageExplorer.PackageContainsModifiedScriptsOpenedInEditor;
                }
                if (isModified)
                {
                    MessageBox.Show(this,
                        string.Format("All package changes must be saved before package {0}. Please save all changed items and try again.", verb),
                        "Combine",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                // Every node is flattened into one table. Both loops cast each value to
                // PackableSqlScript, so an entry of any other type throws into the catch below.
                Hashtable allNodesNestedTable = new Hashtable();
                this.PackageExplorer.CreateFlatCollectionOfNodes(null, allNodesNestedTable, true);

                string msgChoice = string.Empty;

                // before we do all this work let's see if the items exist
                if (makeWrapped)
                {
                    // When wrapping, each script file is checked on disk, and the user is prompted
                    // once per missing file. Cancel aborts, "Yes to All" stops the checking, and
                    // any other answer moves on to the next script.
                    foreach (string key in allNodesNestedTable.Keys)
                    {
                        PackableSqlScript psqlscript = (PackableSqlScript)allNodesNestedTable[key];
                        if (!File.Exists(psqlscript.FullPath))
                        {
                            string msg = string.Format("Some items in the package were deleted from the local file system and cannot be found. Do you wish to continue and wrap the package without the content of those files? (This is not recommended).{0}{0}{1}", System.Environment.NewLine, psqlscript.FullPath);
                            string result = this.PackageExplorer.YesAllCancelMessageBox("Confirm", msg, true);
                            if (string.Compare(result, "cancel", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return;
                            }
                            if (string.Compare(result, "Yes to All", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                break;
                            }
                        }
                    }
                }

                // The loop repeats only through continue, when the user chooses to pick another
                // file name. Every pass that gets past the dialogs ends at the return below, so at
                // most one conversion is attempted.
                DialogResult dr = DialogResult.Yes;
                while (dr == DialogResult.Yes)
                {
                    // The wrap branch suggests the current name with "Wrapped" appended, so
                    // Orders.cpa becomes OrdersWrapped.cpa. Overwrite confirmation is left to the
                    // code below, because OverwritePrompt is false.
                    if (makeWrapped)
                    {
                        // make sure the name we select is valid i.e. not the same as the current package name
                        SaveFileDialog sfd = new SaveFileDialog
                        {
                            AddExtension = true,
                            CheckPathExists = true,
                            CreatePrompt = false,
                            OverwritePrompt = false,
                            Filter = PackageFilter,
                            FileName = string.Format("{0}Wrapped.cpa", Path.GetFileNameWithoutExtension(PackageExplorer.PackageFile)),
                            Title = "Please select a new file name to hold the wrapped version of this package."
                        };

                        // Cancelling the dialog returns before any package state changes. The
                        // finally block still runs.
                        if (sfd.ShowDialog(this) != DialogResult.OK)
                        {
                            return; // don't fall through
                        }

                        newWrappedPkgFile = sfd.FileName;

                        // see if the user is trying to save the file with the same name as the current package
                        if (string.Compare(pkgFile, newWrappedPkgFile, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // If the chosen path matches the current package file (compared
                            // case-insensitively), Yes keeps dr at Yes and loops back to the
                            // dialog, while No aborts.
                            dr = MessageBox.Show(this, "Selected package file is identical to the file containing current package. Would you like to select another file?", "Incorrect File",
                                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (dr == DialogResult.No)
                            {
                                return; // We are in a loop and don't want to fall through.
                            }
                            continue;
                        }

                        // check to see if the package already exists
                        if (File.Exists(newWrappedPkgFile))
                        {
                            // An existing target file prompts again, with No as the default
                            // button. Cancel aborts, No loops back to the dialog, and Yes falls
                            // through to deleting the file.
                            DialogResult overwriteResult = MessageBox.Show(this, String.Format("Selected package file already exists. Would you like to overwrite the selected package?{0}{1}{0}{0}Please select Yes to overwrite the package, No to enter another package file name, or Cancel to stop package conversion.", System.Environment.NewLine, newWrappedPkgFile), "File Exists", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (overwriteResult == DialogResult.Cancel)
                            {
                                return; // We are in a loop and don't want to fall through.
                            }
                            if (overwriteResult == DialogResult.No)
                            {
                                continue;
                            }

                            // Attributes are reset to Normal first, so a read-only target file can
                            // still be deleted.
                            File.SetAttributes(newWrappedPkgFile, FileAttributes.Normal);
                            File.Delete(newWrappedPkgFile);
                        }
                    }
                    else
                    {
                        // Unlike the wrap branch, the unwrap dialog itself asks before
                        // overwriting, because OverwritePrompt is true.
                        SaveFileDialog sfd = new SaveFileDialog()
                        {
                            AddExtension = true,
                            CheckPathExists = true,
                            CreatePrompt = false,
                            OverwritePrompt = true,
                            Filter = PackageFilter
                        };

                        // A trailing "wrapped" (any case) is stripped from the suggested name when
                        // the name is longer than 7 characters and is not exactly "unwrapped". For
                        // example, OrdersWrapped becomes Orders.cpa, while a file named just
                        // Wrapped keeps its name.
                        string tmpNewFileName = Path.GetFileNameWithoutExtension(PackageExplorer.PackageFile);
                        if (!(string.Compare(tmpNewFileName, "unwrapped", StringComparison.OrdinalIgnoreCase) == 0)
                            && tmpNewFileName.Length > 7
                            && string.Compare(tmpNewFileName.Substring(tmpNewFileName.Length - 7, 7), "wrapped", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            tmpNewFileName = tmpNewFileName.Substring(0, tmpNewFileName.Length - 7);
                        }
                        sfd.FileName = string.Format("{0}.cpa", tmpNewFileName);
                        sfd.Title = "Please select a new file name to hold the unwrapped version of this package.";

                        if (sfd.ShowDialog(this) != DialogResult.OK)
                        {
                            return; // don't fall through
                        }

                        // see if the user is trying to save the file with the same name as the current package file
                        if (string.Compare(pkgFile, sfd.FileName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Choosing the current package file again offers a retry, which loops
                            // back, or an abort.
                            dr = MessageBox.Show(this, String.Format("Selected package file is identical to the file containing current package. Would you like to select another file{0}{0}{1}", System.Environment.NewLine, sfd.FileName), "Incorrect File",
                                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (dr == DialogResult.No)
                            {
                                return; // We are in a loop and don't want to fall through.
                            }
                            continue;
                        }
                        else
                        {
                            string shortFile = Path.GetFileName(PackageExplorer.PackageFile);
                            newWrappedPkgFile = sfd.FileName;
                        }
                    }

                    // From here the package object is modified. packageChanged tells the catch
                    // block that the state must be restored.
                    Cursor.Current = Cursors.WaitCursor;
                    packageChanged = true;

                    // The explorer's file and the package's file name are pointed at the new path,
                    // and only reassigned when they differ, before Wrapped is flipped.
                    if (string.Compare(this.PackageExplorer.PackageFile, newWrappedPkgFile, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        this.PackageExplorer.PackageFile = newWrappedPkgFile;
                    }
                    this.PackageExplorer.Package.Wrapped = makeWrapped;
                    if (string.Compare(this.PackageExplorer.Package.FullPath, newWrappedPkgFile, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        this.PackageExplorer.Package.PackageFileName = newWrappedPkgFile;
                    }

                    // walk all the scripts and save the files in the appropriate format
                    string destPath = PathEx.AppendDirectorySeparator(Path.GetDirectoryName(pkgFile));
                    // destPath is the original package's folder and srcPath the new package's
                    // folder, because PackageFile was just reassigned. Both end with a separator,
                    // so the Replace below swaps whole folder prefixes.
                    string srcPath = PathEx.AppendDirectorySeparator(Path.GetDirectoryName(this.PackageExplorer.PackageFile));

                    foreach (string key in allNodesNestedTable.Keys)
                    {
                        PackableSqlScript psqlscript = (PackableSqlScript)allNodesNestedTable[key];
                        // The status bar shows the name of each script as it is processed.
                        this.UpdateMainStatusPanel(false, string.Format("Processing {0}", psqlscript.Name));

                        // Unwrapping writes each script out as its own file at its FullPath, so
                        // any file already at that path needs the user's consent first.
                        if (originallyWrapped)
                        {
                            // check to see if the file exists and overwrite it if the user tells us to do so
                            string wrappedFile = psqlscript.FullPath;
                            if (File.Exists(wrappedFile))
                            {
                                FileAttributes myAttributes = File.GetAttributes(wrappedFile);
                                bool readOnly = (myAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                                // The prompt is shown only until the user picks "Yes to All" or
                                // "No to All". Because msgChoice carries over between scripts,
                                // later scripts reuse that answer. The cursor is reset around the
                                // dialog.
                                if (!(string.Compare(msgChoice, "Yes to All", StringComparison.OrdinalIgnoreCase) == 0 ||
                                      string.Compare(msgChoice, "No to All", StringComparison.OrdinalIgnoreCase) == 0))
                                {
                                    string msgText = string.Format(readOnly
                                        ? "Another package item with the same name already exists on the file system and is write-protected.{1}Would you like to remove the write-protection and overwrite the existing file?{1}{1}{0}"
                                        : "Another file with the same name already exists on the file system.{1}Would you like to overwrite the existing file?{1}{1}{0}"
                                        , wrappedFile, System.Environment.NewLine
                                        );
                                    Cursor.Current = Cursors.Default;
                                    msgChoice = this.PackageExplorer.YesNoAllCancelMessageBox("Confirm File Replace", msgText, true);
                                    Cursor.Current = Cursors.WaitCursor;
                                }
                                // Cancel puts back the file names, flips Wrapped back, clears
                                // Modified, refreshes both sets of tools and returns.
                                if (string.Compare(msgChoice, "Cancel", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    //make changes to restore the package to its original state
                                    if (string.Compare(this.PackageExplorer.PackageFile, pkgFile, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        this.PackageExplorer.PackageFile = pkgFile;
                                    }
                                    if (string.Compare(this.PackageExplorer.Package.FullPath, pkgFile, StringComparison.OrdinalIgnoreCase) != 0)
                                    {
                                        this.PackageExplorer.Package.PackageFileName = pkgFile;
                                    }
                                    this.PackageExplorer.Package.Wrapped = !makeWrapped;
                                    this.PackageExplorer.Package.Modified = false;
                                    this.UpdateTools();
                                    this.PackageExplorer.UpdateTools();
                                    return;
                                }
                                // Yes and "Yes to All" delete the existing file, clearing
                                // read-only first, so it can be rewritten. No and "No to All"
                                // leave it in place.
                                if (string.Compare(msgChoice, "Yes to All", StringComparison.OrdinalIgnoreCase) == 0 ||
                                    string.Compare(msgChoice, "Yes", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    if (readOnly)
                                    {
                                        File.SetAttributes(wrappedFile, FileAttributes.Normal);
                                    }
                                    File.Delete(wrappedFile);
                                }
                            }
                            // Save runs only when no file remains at the path, so a file the user
                            // chose to keep is not overwritten.
                            if (!File.Exists(wrappedFile))
                            {
                                psqlscript.Save();
                            }
                        }
                        else
                        {
                            // Wrapping maps each script path from the new folder back to the
                            // original folder and reads that file into TextNotModified2. For
                            // example, Out\x.sql becomes Src\x.sql. A missing file stores a "--
                            // File ... not found" line instead.
                            string origPkgScript = psqlscript.FullPath.Replace(srcPath, destPath);
                            psqlscript.TextNotModified2 = File.Exists(origPkgScript) ? EncodedFile.ReadText(origPkgScript) : string.Format("-- File {0} not found",origPkgScript);
                        }
                    }

                    // Source control binding is removed before the save, and wasBoundToSCC records
                    // this so that a failed save can rebind.
                    if (PackageExplorer.SourceControlHandler.ProviderInitialized && PackageExplorer.SourceControlHandler.ProjectOpen)
                    {
                        wasBoundToSCC = true;

                        this.PackageExplorer.UnbindPackage(true, false, false);
                    }

                    // After a successful save, the old package is closed and its source control
                    // data deleted, any stale .csc file next to the new package is removed, and
                    // the new file is opened and announced.
                    if (this.PackageExplorer.SavePackage())
                    {
                        this.PackageExplorer.ClosePackage();

                        this.PackageExplorer.DeletePackageSCC();
                        // The source control file name is derived by extension swap, so Orders.cpa
                        // maps to Orders.csc. Read-only is cleared before the delete.
                        string sccPkgFile = newWrappedPkgFile.Replace(".cpa", ".csc");
                        if (File.Exists(sccPkgFile))
                        {
                            FileAttributes myAttributes = File.GetAttributes(sccPkgFile);
                            bool readOnly = (myAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                            if (readOnly)
                            {
                                File.SetAttributes(sccPkgFile, FileAttributes.Normal);
                            }

                            File.Delete(sccPkgFile);
                        }

                        PackageExplorer.OpenPackage(newWrappedPkgFile, OnSaveChildScriptFormDoc);

                        UIManager.Instance.Update();

                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this, string.Format("A new {0} package was created successfully at the following location:{1}{2}", toProperty, System.Environment.NewLine, newWrappedPkgFile), "Package Wrap / Unwrap", MessageBoxButtons.OK,
                                                     MessageBoxIcon.Information);
                    }
                    else
                    {
                        // there was an error so restore the original package
                        this.PackageExplorer.PackageFile = pkgFile;
                        // A failed save restores the original file names and Wrapped flag, and
                        // reopens source control when it had been bound. No message is shown here.
                        this.PackageExplorer.Package.PackageFileName = origPackageFile;
                        this.PackageExplorer.Package.Wrapped = originallyWrapped;
                        if (wasBoundToSCC)
                        {
                            PackageExplorer.OpenPackageSCC(pkgFile, false);
                        }
                    }
                    // This return ends the loop after the single conversion attempt.
                    return;
                }
            }
            catch (Exception ex)
            {
                // The state is restored only if the package object was already modified; earlier
                // failures need no restore.
                if (packageChanged)
                {
                    //we changed something so restore the original state
                    this.PackageExplorer.PackageFile = pkgFile;
                    this.PackageExplorer.Package.PackageFileName = origPackageFile;
                    this.PackageExplorer.Package.Wrapped = originallyWrapped;
                    if (wasBoundToSCC)
                    {
                        PackageExplorer.OpenPackageSCC(pkgFile, false);
                    }
                }
                Cursor.Current = Cursors.Default;
                Lawg.StdExceptionProcessing("Error occurred during package conversion. Package state was not modified.", this, log, ex);
            }
            finally
            {
                // This cleanup runs on every exit, including early returns: it refreshes the
                // source control icons, shows the explorer, resets the status text to "Ready" and
                // restores the cursor.
                this.PackageExplorer.GetMenuIconStatusForSCCItem();

                this.ShowPackageExplorer(true);

                this.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Does nothing unless localFileChanged is true, though the finally block still sets the
        /// status to "Ready".
        /// </summary>
        private void ReopenItemAfterSCCOperation(SqlScriptChildForm sForm, bool localFileChanged, string fileName)
        {
            try
            {
                if (!localFileChanged) return;

                this.UpdateMainStatusPanel(false, "Reloading File");

                // it isn't open as a script document so check to see if it is an open document
                if (sForm == null)
                {
                    // Without a form argument, the open MDI child for the file is looked up. A
                    // child that is not a script form yields null and is not reloaded.
                    sForm = GetMDIChildFromFileName(fileName) as SqlScriptChildForm;
                }
                DocumentPosition oldpos = DocumentPosition.Empty;
                if (sForm != null)
                {
                    // The caret position is captured before the reload and passed back in, and the
                    // reopened file is marked unmodified, so the reload restores the position
                    // without flagging changes.
                    oldpos = sForm.GetCaretPosition();

                    FileOpenDocument file = new FileOpenDocument(fileName);
                    file.Modified = false;
                    sForm.Reload(oldpos, file);
                    sForm.Focus();
                }

                // update SCC status
                if (PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen)
                {
                    // The non-package source control status is refreshed for this one file. A
                    // failure shows LastError but still goes on to update the source control
                    // tools.
                    if (!PackageExplorer.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(new[] { fileName }, true, this.Handle))
                    {
                        MessageBox.Show(this,
                            string.Format("Failed to refresh source control status for the file.{0}Error: {1}{0}{0}{2}", System.Environment.NewLine,
                                PackageExplorer.SourceControlHandlerNonPackage.LastError, fileName),
                            "Combine",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                    this.UpdateSourceControlTools();
                }
            }
            catch (Exception ex)
            {
                // Reload and status errors are reported through Lawg and not rethrown.
                Lawg.StdExceptionProcessing("Error occurred during item reload.", this, log, ex);
            }
            finally
            {
                this.UpdateMainStatusPanel(false, "Ready");
            }
        }

        /// <summary>
        /// Updates the status panel.
        /// </summary>
        /// <param name="text">The text.</param>
        private void UpdateStatusPanel(string text)
        {
            // The text goes to the active script form's own status panel. Nothing happens when
            // another kind of child, or no child, is active.
            SqlScriptChildForm childForm = this.ActiveMdiChild as SqlScriptChildForm;
            if (childForm != null)
            {
                childForm.UpdateStatusPanel(false, text);
            }
        }
        #endregion
    }

}
