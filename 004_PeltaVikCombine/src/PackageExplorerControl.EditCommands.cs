/*
 * Handles the edit, save and tree-navigation toolbar commands of the package explorer tree, and
 * resolves the on-disk path behind each tree node. Each handler first commits any in-progress
 * label edit, checks the package out, and then takes one of two paths depending on
 * Package.Wrapped. For a wrapped package, objects are removed straight from the tree after closing
 * their editor windows. For an unwrapped package, a source-control get-version runs first, and
 * ConfirmDeletedNodes then compares the tree against the file system through
 * FullPathToUnwrappedNode. The readScriptTextDuringRemove flag is raised only for the duration of
 * a cut.
 */
namespace PeltaVik.Combine
{
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTree;
    using Microsoft.SqlServer.MessageBox;
    using PeltaVik.Diagnostics;
    using PeltaVik.ObjectBrowser;
    using PeltaVik.Packages;
    using PeltaVik.Packages.UI;
    using PeltaVik.Scheduling;
    using PeltaVik.CYDEBEX;
    using PeltaVik.ExecutionPlan.UI;
    using PeltaVik.Snippets;
    using PeltaVik.UI;
    using PeltaVik.UI.MessageBoxExs;
    using PeltaVik.UI.UltraToolbarExs;
    using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using PeltaVik.Containers;
    using Infragistics.Win.UltraWinDock;

    public partial class PackageExplorerControl : BaseUserControl
    {
        /// <summary>
        /// Displays a message box with Yes, Yes to All, and Cancel buttons.
        /// </summary>
        /// 
        /// <param name="caption">
        /// Specifies the title bar caption to display.
        /// </param>
        /// 
        /// <param name="message">
        /// Specifies the text to display.
        /// </param>
        /// 
        /// <returns>
        /// Yes, Yes to All or Cancel if the user clicked Yes, YesAll, or Cancel respectively.
        /// </returns>
        /// 
        public string YesAllCancelMessageBox(string caption, string message, bool showCancelOption)
        {
            // Builds a named MessageBoxEx whose buttons carry Value strings, shows it modally and
            // returns the Value of the clicked button: "Yes", "Yes to All" or, when
            // showCancelOption is true, "Cancel". Any exception is reported through Lawg and
            // yields an empty string, which matches none of the three values, so callers treat it
            // as no recognised answer.
            try
            {
                // The name registered here must match the one passed to DeleteMessageBox after
                // Show.
                MessageBoxEx messageBox = MessageBoxExManager.CreateMessageBox("YesAllCancelMessageBox");
                messageBox.Caption = caption;
                messageBox.Text = message;

				MessageBoxExButton yesButton = new MessageBoxExButton();
				yesButton.Text = "&Yes";
                // Text is the visible label with an ampersand mnemonic, while Value is the string
                // Show hands back and that callers compare against.
                yesButton.Value = "Yes";

				MessageBoxExButton yesToAllButton = new MessageBoxExButton();
                yesToAllButton.Text = "Yes to &All";
                yesToAllButton.Value = "Yes to All";

                messageBox.AddButton(yesButton);
                messageBox.AddButton(yesToAllButton);

                // When showCancelOption is false, only the Yes and Yes to All buttons are offered.
                if (showCancelOption)
                {
					MessageBoxExButton cancelButton = new MessageBoxExButton();
					cancelButton.Text = "&Cancel";
                    cancelButton.Value = "Cancel";
					messageBox.AddButton(cancelButton);
					cancelButton.IsCancelButton = true;
				}

                //Show question icon, ala Message Box.
                messageBox.Icon = MessageBoxExIcon.Question;
                
                //Set font to tahoma.
                messageBox.Font = new Font("Tahoma", 8.0f);

                // Show is modal with this control as owner, and its result is the Value of the
                // chosen button, for example "Yes to All".
                string buttonClicked = messageBox.Show(this);
                MessageBoxExManager.DeleteMessageBox("YesAllCancelMessageBox");

                return buttonClicked;
            }
            catch (System.Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error!", this, log, exc);
                return string.Empty;
            }
        }

        /// <summary>
        /// Loads every selected node in turn and stops at the first one whose load reports false.
        /// The foreach casts each element to ObjectBaseTreeNodeEx, so a selected node of another
        /// type throws InvalidCastException.
        /// </summary>
        private bool LoadTextForNodes(Infragistics.Win.UltraWinTree.SelectedNodesCollection selectedNodes)
        {
            foreach (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx rootNode in selectedNodes)
            {
                if (false == LoadTextForNodes(rootNode))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same short-circuit loop as the selection overload, but over an explicit node list.
        /// </summary>
        private bool LoadTextForNodes(List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx> nodes)
        {
            foreach (var rootNode in nodes)
            {
                if (false == LoadTextForNodes(rootNode))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the node's own object is loaded, not its descendants, and objects that are not
        /// PackBase are skipped. The method always returns true, so both collection overloads above
        /// also always finish with true.
        /// </summary>
        private bool LoadTextForNodes(PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx rootNode)
        {
            PackBase pb = rootNode.ObjectBase as PackBase;
            if (null != pb)
            {
                pb.Load();
            }
            return true;
        }
        /// <summary>
        /// Walks the folder recursively and sets SkipNotSelected on every script that IsItemChecked
        /// reports as unchecked. Checked scripts keep whatever ExecutionSkipType they already had,
        /// and items that are neither scripts nor folders are ignored.
        /// </summary>
        protected void MarkUncheckedScripts(PackableFolder folder)
        {
            foreach (ObjectBase item in folder.Items)
            {
                if (item is PackableSqlScript)
                {
                    if (false == IsItemChecked(item))
                    {
                        PackableSqlScript script = item as PackableSqlScript;
                        script.ExecutionSkipType = PeltaVik.Packages.ExecutionSkipType.SkipNotSelected;
                    }
                }
                else if (item is PackableFolder)
                {
                    MarkUncheckedScripts(item as PackableFolder);
                }
            }
        }


        /// <summary>
        /// Cuts the selection. The steps are: check out the package, make the working copy current
        /// (unwrapped) or offer to save edited scripts (wrapped), then cut. An unwrapped package
        /// only cuts selected nodes whose file or folder is gone from disk after the get-version.
        /// </summary>
        [UltraToolHandler("editCut")]
        public void OnEditCut(ToolClickEventArgs e)
        {
            try
            {
                // Commits any pending rename so that the cut acts on the final node text.
                ultraTree.EndLabelEdit();
                // A refused or failed checkout aborts the cut before anything changes.
                if (false == CheckoutPackage("Checkout for items cut", false))
                {
                    return;
                }
                bool sourceControlled = false;
                Hashtable htCheckout = null;

                if (ultraTree.SelectedNodes != null)
                {
                    // Sorts the selection into tree order, so the loops over SelectedNodes below
                    // visit nodes top to bottom.
                    ultraTree.SelectedNodes.SortByPosition();
                }
                if (false == Package.Wrapped)  //if flat file, load the script text
                {
                    // The flag stays raised through the get-version and the cut, and is cleared in
                    // the finally block on every exit, including the early returns.
                    readScriptTextDuringRemove = true;
                    // Runs a recursive source-control get-version on the selected objects,
                    // prompting for writable files. A false result cancels the whole cut.
                    if (false == this.ExecuteActionOnSelectedObjectBases(
                        SFCCIManaged.SCCCOMMAND.SCC_GETVERSION,
                        false,      //checkout locked
                        true,       //prompt for writable files
                        true,       //get items recursively if they are branch items
                        null,       //root node
                        null,
                        ref sourceControlled, ref htCheckout, true, true, string.Empty))
                    {
                        return;
                    }
                }
                else
                {
                    // For a wrapped package, edited scripts open in editors are offered for
                    // saving. Cancel aborts the cut, Yes aborts only if the save fails, and No
                    // continues without saving.
                    if (true == PackageSelectedNodesContainModifiedScriptsOpenedInEditor)
                    {
                        string msg = "The package has been modified, would you like to save it?";
                        DialogResult dlgRes = MessageBox.Show(this, msg, "Combine",
                                                                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        //we get here only if packgae is wrapped; just prompt to save
                        if (dlgRes == DialogResult.Cancel)
                        {
                            return;
                        }
                        else if (dlgRes == DialogResult.Yes)
                        {
                            if (!SavePackage())
                            {
                                return;
                            }
                        }
                    }
                }

                // Editor windows for the selected scripts are closed before the objects leave the
                // tree.
                if (Package.Wrapped)  //package is opened from SC provider, script contents may be shown by editor windows opened at this point
                {
                    //close all open doc windows for scripts that are selected
                    CloseSQLScriptDocFormForSelectedNodes();
                    //actually cut the objects from the package
                    ultraTree.CutSelectedObjectBases();
                }
                else
                {
                    // Collects every node under the selection whose file or folder no longer
                    // exists on disk.
                    List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx> deletedNodes = new List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx>();
                    foreach (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx rootNode in ultraTree.SelectedNodes)
                    {
                        ConfirmDeletedNodes(rootNode, deletedNodes);
                    }
                    if (deletedNodes.Count > 0)
                    {
                        List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx> selectedRootNodes = new List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx>();
                        // Keeps only the missing nodes that are themselves selected, matching Keys
                        // case-insensitively. For example, if selected folder A still exists but
                        // its script s is missing, deletedNodes holds only s, no key matches, and
                        // nothing is cut.
                        for (int i = 0; i < ultraTree.SelectedNodes.Count; i++)
                        {
                            for (int j = 0; j < deletedNodes.Count; j++)
                            {
                                if (string.Compare(deletedNodes[j].Key, ultraTree.SelectedNodes[i].Key, true) == 0)
                                {
                                    selectedRootNodes.Add(deletedNodes[j]);
                                    // Stops at the first match, so each selected node adds at most
                                    // one entry.
                                    break;
                                }
                            }
                        }
                        if (selectedRootNodes.Count > 0)
                        {
                            ultraTree.CutObjectBases(selectedRootNodes);
                        }
                    }
                }
                // Refreshes the enabled state of the toolbar tools after the tree has changed.
                UpdateTools();
            }
            catch (System.Exception exc)
            {
                // Failures are only logged here; the user gets no message.
                Lawg.Error(log, exc);
            }
            finally
            {
                readScriptTextDuringRemove = false;
            }
        }


        /// <summary>
        /// Appends to deletedNodes each node, starting at rootNode, whose folder or script path no
        /// longer exists on disk. Nodes of any other object type never count as missing, and
        /// Contains keeps every entry unique.
        /// </summary>
        void ConfirmDeletedNodes(PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx rootNode, List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx> deletedNodes)
        {
            if (null == rootNode)
            {
                return;
            }
            // Folders are tested with Directory.Exists and scripts with File.Exists against the
            // path from FullPathToUnwrappedNode.
            string fullPath = FullPathToUnwrappedNode(rootNode);
            bool pathNotExists = false;
            if (rootNode.ObjectBase is PeltaVik.Packages.PackableFolder)
            {
                pathNotExists = false == System.IO.Directory.Exists(fullPath);
            }
            else if (rootNode.ObjectBase is PeltaVik.Packages.PackableSqlScript)
            {
                pathNotExists = false == System.IO.File.Exists(fullPath);
            }
            if (pathNotExists)
            {
                if (false == deletedNodes.Contains(rootNode))
                {
                    deletedNodes.Add(rootNode);
                }
            }

            //continue down tree
            foreach (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx sbtn in rootNode.Nodes)
            {
                // Null children are skipped.
                if (null != sbtn)
                {
                    if (sbtn.ObjectBase is PeltaVik.Packages.PackableFolder)
                    {
                        ConfirmDeletedNodes(sbtn, deletedNodes);
                    }
                    fullPath = FullPathToUnwrappedNode(sbtn);
                    pathNotExists = false;
                    if (sbtn.ObjectBase is PeltaVik.Packages.PackableFolder)
                    {
                        pathNotExists = false == System.IO.Directory.Exists(fullPath);
                    }
                    else if (sbtn.ObjectBase is PeltaVik.Packages.PackableSqlScript)
                    {
                        pathNotExists = false == System.IO.File.Exists(fullPath);
                    }
                    if (pathNotExists)
                    {
                        if (false == deletedNodes.Contains(sbtn))
                        {
                            deletedNodes.Add(sbtn);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selection after asking the user. A wrapped package offers Yes or No. An
        /// unwrapped package offers Delete (file system and package), Remove Only (package only) or
        /// Cancel, and those answers set the two flags that drive everything below.
        /// </summary>
        [UltraToolHandler("editDelete")]
        public void OnEditDelete(ToolClickEventArgs e)
        {
            try
            {
                ultraTree.EndLabelEdit();
                // Both flags start false and only a recognised button Value sets them. An
                // unrecognised result therefore falls through to the guard after the dialog.
                bool deleteFromFs = false;
                bool deleteFromPackage = false;
                try
                {
                    MessageBoxEx messageBox = MessageBoxExManager.CreateMessageBox("DeleteFromPackage");
                    messageBox.Caption = "Combine";
                    messageBox.Icon = MessageBoxExIcon.Question;
                    messageBox.Font = new Font("Tahoma", 8.0f);

                    MessageBoxExButton btnItem;

                    // In a wrapped package, Yes carries the Value "Delete" and so also sets
                    // deleteFromFs. The file-system steps below, however, run only for an
                    // unwrapped package.
                    if (Package.Wrapped)
                    {
                        messageBox.Text = "Are you sure you would like to delete the selected items?";
                        btnItem = new MessageBoxExButton();
                        btnItem.Text = "&Yes";
                        btnItem.Value = "Delete";
                        messageBox.AddButton(btnItem);

                        btnItem = new MessageBoxExButton();
                        btnItem.Text = "&No";
                        btnItem.Value = "Cancel";
                        btnItem.IsCancelButton = true;
                        messageBox.AddButton(btnItem);
                    }
                    else
                    {
                        messageBox.Text = "Would you like to delete the selected items from the file system or only remove them from the Package?";
                        btnItem = new MessageBoxExButton();
                        btnItem.Text = "&Delete";
                        btnItem.Value = "Delete";
                        messageBox.AddButton(btnItem);

                        btnItem = new MessageBoxExButton();
                        btnItem.Text = "&Remove Only";
                        btnItem.Value = "Remove Only";
                        messageBox.AddButton(btnItem);

                        btnItem = new MessageBoxExButton();
                        btnItem.Text = "&Cancel";
                        btnItem.Value = "Cancel";
                        btnItem.IsCancelButton = true;
                        messageBox.AddButton(btnItem);
                    }
                    string buttonClicked = messageBox.Show(this);
                    // Button values are compared case-insensitively.
                    if (0 == string.Compare(buttonClicked, "Delete", true))
                    {
                        deleteFromFs = true;
                        deleteFromPackage = true;
                    }
                    else if (0 == string.Compare(buttonClicked, "Remove Only", true))
                    {
                        deleteFromFs = false;
                        deleteFromPackage = true;
                    }
                    else if (0 == string.Compare(buttonClicked, "Cancel", true))
                    {
                        return;
                    }
                }
                finally
                {
                    // The named box is removed in finally, so it is also released when Cancel
                    // returns early.
                    MessageBoxExManager.DeleteMessageBox("DeleteFromPackage");
                }

                // Returns when the dialog result matched none of the button values.
                if (false == deleteFromFs && false == deleteFromPackage)
                {
                    return;
                }

                // The wait cursor covers the whole delete. ResetWaitCursor is called again after
                // each prompt and each source-control step.
                using (WaitCursor defaultCursor = new WaitCursor())
                {
                    // Aborts if the package cannot be checked out.
                    if (false == CheckoutPackage("Checkout for item delete", false, false, false))
                    {
                        return;
                    }
                    defaultCursor.ResetWaitCursor();
                    // Before deleting from disk, an unwrapped package gets a recursive get-version
                    // and is then reopened through MainForm. If the items turn out to be
                    // source-controlled, deleteFromPackage is cleared and the package-removal
                    // block is skipped, although orphaned windows and tools are still refreshed.
                    if (false == Package.Wrapped && deleteFromFs)  //if flat file, load the script text
                    {
                        bool sourceControlled = false;
                        Hashtable htCheckout = null;

                        if (false == this.ExecuteActionOnSelectedObjectBases(
                            SFCCIManaged.SCCCOMMAND.SCC_GETVERSION,
                            false,      //checkout locked
                            true,       //prompt for writable files
                            true,       //get items recursively if they are branch items
                            null,       //root node
                            null,
                            ref sourceControlled, ref htCheckout, true, true, string.Empty))
                        {
                            return;
                        }
                        defaultCursor.ResetWaitCursor();
                        MainForm.Instance.ReopenPackageAfterSCCOperation(sourceControlled, htCheckout);
                        defaultCursor.ResetWaitCursor();
                        if (sourceControlled)
                        {
                            deleteFromPackage = false;
                        }
                    }
                    if (deleteFromPackage)
                    {
                        // The wrapped path uses the same save prompt as cut: Cancel aborts, Yes
                        // aborts only if the save fails, and No deletes without saving.
                        if (Package.Wrapped)  //package is opened from SC provider, script contents are shown by editor windows opened at this point
                        {
                            if (true == PackageSelectedNodesContainModifiedScriptsOpenedInEditor)
                            {
                                string msg = "The package has been modified, would you like to save it?";
                                DialogResult dlgRes = MessageBox.Show(this, msg, "Combine",
                                                                                                      MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                                defaultCursor.ResetWaitCursor();
                                if (DialogResult.Cancel == dlgRes)
                                {
                                    return;
                                }
                                if (DialogResult.Yes == dlgRes)
                                {
                                    if (false == SavePackage())
                                    {
                                        return;
                                    }
                                    defaultCursor.ResetWaitCursor();
                                }
                            }

                            //close all open doc windows for scripts that are selected
                            CloseSQLScriptDocFormForSelectedNodes();
                            //actually delete the objects from the package
                            ultraTree.DeleteSelectedObjectBases();
                        }
                        else
                        {
                            // Delete from disk: only selected nodes and descendants that
                            // ConfirmDeletedNodes finds missing after the get-version are removed
                            // from the tree.
                            if (deleteFromFs)
                            {
                                // The list is presized to the selection count, but descendants can
                                // make it grow beyond that.
                                List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx> deletedNodes = new List<PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx>(ultraTree.SelectedNodes.Count);
                                foreach (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx rootNode in ultraTree.SelectedNodes)
                                {
                                    ConfirmDeletedNodes(rootNode, deletedNodes);
                                }
                                ultraTree.DeleteObjectBases(deletedNodes);
                            }
                            else
                            {
                                // Remove Only: windows showing the selected objects are closed
                                // first, and if any refuses to close, nothing is removed.
                                ObjectBaseCollection col;
                                col = ultraTree.SelectedObjectBases;
                                if (false == MainForm.Instance.CloseWindows(false, col, false))
                                {
                                    return;
                                }
                                ultraTree.DeleteSelectedObjectBases();
                            }
                            // Saves the unwrapped package after the tree change that followed the
                            // file-system work.
                            AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();
                        }
                    }
                    // Runs after every path that gets this far, including the one where
                    // deleteFromPackage was cleared.
                    CloseOrphanedSqlScriptWindows();
                    UpdateTools();
                }
            }
            catch (System.Exception exc)
            {
                Lawg.Error(log, exc);
            }
            finally
            {
                // The status panel is reset to Ready on every exit path.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            }
        }

        /// <summary>
        /// Commits any label edit, checks the package out (aborting on failure), pastes the
        /// clipboard objects into the tree, and then refreshes the UI.
        /// </summary>
        [UltraToolHandler("editPaste")]
        public void OnEditPaste(ToolClickEventArgs e)
        {
            try
            {
                this.ultraTree.EndLabelEdit();
                if (false == this.CheckoutPackage("Checkout for item paste", false))
                {
                    return;
                }
                this.ultraTree.PasteObjectBases();
                UIManager.Instance.Update();
            }
            catch (System.Exception exc)
            {
                Lawg.Error(log, exc);
            }
        }

        /// <summary>
        /// Starts an in-place rename of the active node. When source control is active, a script's
        /// status is refreshed first, and the rename is blocked if provider rules disallow it. The
        /// package is then checked out for any node type before editing begins.
        /// </summary>
        [UltraToolHandler("editRename")]
        public void OnEditRename(ToolClickEventArgs e)
        {
            // The incoming cursor is restored in finally, as well as right after the status query.
            Cursor sc = Cursor.Current;
            try
            {
                if (null != ultraTree.ActiveNode)
                {
                    // Without an initialized provider and an open project, all checks are skipped
                    // and the rename begins at once.
                    if (SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen)
                    {
                        if (ultraTree.ActiveNode is PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx)
                        {
                            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = ultraTree.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                            bool isScript = node.ObjectBase is PackableSqlScript;
                            if (isScript)
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                MainForm.Instance.UpdateMainStatusPanel(false, "Querying Item Status");
                                // The upper-cased path is both sent to the status query and used
                                // as the key into ControlledFiles below.
                                string nodeFSPath = FullPathToUnwrappedNode(node).ToUpper();
                                bool result = SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { nodeFSPath }, false, MainForm.Instance.Handle);
                                Cursor.Current = sc;
                                // A failed status refresh shows the provider's LastError and
                                // cancels the rename.
                                if (false == result)
                                {
                                    string msg = string.Format(
                                        "Failed to update source control status of the item.{0}Error: {1}",
                                        System.Environment.NewLine, SourceControlHandler.LastError);
                                    MessageBox.Show(this, msg, "Cannot Rename Item", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }
                                GetMenuIconStatusForSCCItem();
                                // If the provider requires a checkout before deletion, an
                                // unwrapped package blocks the rename of a controlled file not
                                // checked out by this user. Otherwise only a checkout by another
                                // user blocks it.
                                if (SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete)
                                {
                                    if (null != Package && false == Package.Wrapped
                                        && SourceControlHandler.ControlledFiles.ContainsKey(nodeFSPath)
                                        && false == SourceControlHandler.ControlledFiles[nodeFSPath].IsCheckedOutByMe
                                        && SourceControlHandler.ControlledFiles[nodeFSPath].IsControlled)
                                    {
                                        MessageBox.Show(this, "This item cannot be renamed because it is not checked out. Please check out the item before renaming it.",
                                            "Combine",
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                                else
                                {
                                    if (SourceControlHandler.ControlledFiles.ContainsKey(nodeFSPath)
                                        && SourceControlHandler.ControlledFiles[nodeFSPath].IsCheckedOutByOther)
                                    {
                                        MessageBox.Show(this, "This item cannot be renamed because it is checked out by another user.",
                                        "Combine", 
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        return;
                                    }
                                }
                            }
                        }

                        // The package checkout message includes the node text, and a failed
                        // checkout cancels the rename.
                        if (false == CheckoutPackage(string.Format("Renaming Item {0}", ultraTree.ActiveNode.Text), false))
                        {
                            return;
                        }
                    }
                    // Puts the active node's label into edit mode.
                    this.ultraTree.ActiveNode.BeginEdit();
                }
            }
            catch (System.Exception exc)
            {
                Lawg.Error(log, exc);
            }
            finally
            {
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = sc;
            }
        }

        /// <summary>
        /// Replaces the selection with every sibling of the active node, or with the top-level
        /// nodes when there is no active node or it sits at the top. For example, with a script
        /// inside folder F active, all direct children of F are selected but none of their
        /// children. EndSelection runs in finally so the selection batch is always closed.
        /// </summary>
        [UltraToolHandler("editSelectAll")]
        public void OnEditSelectAll(ToolClickEventArgs e)
        {
            ultraTree.EndLabelEdit();
            ultraTree.BeginSelection();

            try
            {
                ultraTree.SelectedNodes.Clear();

                Infragistics.Win.UltraWinTree.TreeNodesCollection nodes = null;
                if ((null != ultraTree.ActiveNode) && (null != ultraTree.ActiveNode.Parent))
                {
                    nodes = ultraTree.ActiveNode.Parent.Nodes;
                }
                else
                {
                    nodes = ultraTree.Nodes;
                }

                foreach (Infragistics.Win.UltraWinTree.UltraTreeNode node in nodes)
                {
                    node.Selected = true;
                }
            }
            finally
            {
                ultraTree.EndSelection();
            }
        }

        /// <summary>
        /// Raises the <code>Enter</code> event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            // The property window is updated before the base class raises Enter, so Enter
            // subscribers already see it refreshed.
            UpdatePropertyWindow(true);

            base.OnEnter(e);
        }


        /// <summary>
        /// Saves the selected parts of the package. An unwrapped package collects the selected
        /// branches and their documents, while a wrapped package always saves only its root node.
        /// Nothing is saved when the collection comes back empty, and the cursor returns to Default
        /// in finally on every path.
        /// </summary>
        [UltraToolHandler("fileSave")]
        public void OnFileSave(ToolClickEventArgs e)
        {
            try
            {
                if (null == Package)
                {
                    return;
                }


                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                Hashtable documentsToSave = new Hashtable();
                Hashtable branchesToSave = null;
                if (false == Package.Wrapped)
                {
                    ultraTree.CollectAllSelectedBranches(ref branchesToSave, ref documentsToSave, Package.Wrapped);
                }
                else
                {
                    //package is wrapped by SCC: save the root node
                    PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx rootNode = ultraTree.Nodes[0] as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                    // The root is assumed to be the first top-level node and is stored under its
                    // Key string.
                    documentsToSave.Add(rootNode.Key.ToString(), rootNode);
                }
                if (null == documentsToSave || documentsToSave.Count == 0)
                {
                    return;
                }

                bool saveExistingOnly = false;
                bool promptBeforeOverride = true;
                bool useOpenedDocumentsToSave = true;
                bool saveSaveStatus = false;
                // The save runs through MainForm with prompting before overwrite enabled and the
                // opened documents used as sources.
                bool saveOk = MainForm.Instance.SavePackageAndDocuments(saveExistingOnly, promptBeforeOverride, documentsToSave, useOpenedDocumentsToSave, saveSaveStatus);
            }
            catch (System.Exception exc)
            {
                // Unlike the edit handlers, a save failure is both logged and shown to the user in
                // an exception dialog.
                Lawg.Error(log, exc);
                ExceptionMessageBox msgBox = new ExceptionMessageBox(exc);
                msgBox.Caption = "Could Not Save Items";
                msgBox.Show(this);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        [UltraToolHandler("fileSaveAs")]
        public void OnFileSaveAs(ToolClickEventArgs e)
        {
            // Delegates directly to SavePackageAs, passing false.
            SavePackageAs(false);
        }


        [UltraToolHandler("generalExpandAll")]
        public void OnGeneralExpandAll(ToolClickEventArgs e)
        {
            // Expands every node in the current selection.
            ultraTree.ExpandAllSelected();
        }

        [UltraToolHandler("generalCollapseAll")]
        public void OnGeneralCollapseAll(ToolClickEventArgs e)
        {
            // Collapses every node in the current selection.
            ultraTree.CollapseAllSelected();
        }

        /// <summary>
        /// A null folder yields an empty string. A non-empty Tag string takes precedence over
        /// FullPath, so a folder whose Tag holds a path reports that path instead of its package
        /// path.
        /// </summary>
        public string FullPathToUnwrappedNode(PeltaVik.Packages.PackableFolder folder)
        {
            if (folder == null)
            {
                return string.Empty;
            }
            if (folder.Tag != null && folder.Tag.ToString().Length > 0)
            {
                return folder.Tag.ToString(); //atached to wrapped node
            }
            return folder.FullPath; //native foldr in package 
        }


        /// <summary>
        /// Same rule as the folder overload: null yields empty, a non-empty Tag wins, and otherwise
        /// FullPath is returned.
        /// </summary>
        public string FullPathToUnwrappedNode(PeltaVik.Packages.PackableSqlScript script)
        {
            if (script == null)
            {
                return string.Empty;
            }
            if (script.Tag != null && script.Tag.ToString().Length > 0)
            {
                return script.Tag.ToString(); //atached to wrapped node
            }
            return script.FullPath; //native script in package 
        }
        /// <summary>
        /// For folder nodes other than the Package itself, a non-empty Tag on the tree node
        /// overrides everything. All other nodes, and folders without such a Tag, fall through to
        /// the ObjectBase overload.
        /// </summary>
        public string FullPathToUnwrappedNode(PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node)
        {
            if (null != node && node.ObjectBase is PeltaVik.Packages.PackableFolder && false == node.ObjectBase is PeltaVik.Packages.Package)
            {
                if (node.Tag != null && node.Tag.ToString().Length > 0)
                {
                    return node.Tag.ToString(); //atached to wrapped node
                }
            }
            return FullPathToUnwrappedNode(node.ObjectBase);
        }

        /// <summary>
        /// Dispatches on the object type. Package is tested before PackableFolder, so a package
        /// object resolves to PackageFile even if it also matches the folder test. Null and any
        /// other type return an empty string, which ConfirmDeletedNodes never tests against the
        /// disk because it checks only folders and scripts.
        /// </summary>
        public string FullPathToUnwrappedNode(ObjectBase node)
        {
            if (null == node)
            {
                return string.Empty;
            }
            if (node is PeltaVik.Packages.Package)
            {
                return PackageFile;
            }
            if (node is PeltaVik.Packages.PackableFolder)
            {
                PeltaVik.Packages.PackableFolder folder = node as PeltaVik.Packages.PackableFolder;
                return FullPathToUnwrappedNode(folder);
            }
            else if (node is PeltaVik.Packages.PackableSqlScript)
            {
                PeltaVik.Packages.PackableSqlScript script = node as PeltaVik.Packages.PackableSqlScript;
                return FullPathToUnwrappedNode(script);
            }
            return string.Empty;
        }
    }
}
