/*
 * Runs a source control or plain file command (Delete, Edit, Check Out, Check In, Get Latest, Undo
 * Check Out, Diff) on the package items selected in the explorer tree, or on the item that matches
 * a focused script. When asked, the method opens the project or checks out the package, then
 * refreshes provider status. It sorts each selected node into items for the source control dialog
 * and items that become plain file operations, then shows the dialog and runs
 * PerformFileOperationOnUnwrappedItem on the rest. A wrapped package is handled as a single file,
 * its root node, while an unwrapped package maps each node to a file or folder on disk. The shared
 * flag userCancelledSCCOperation is set on any user cancel, and the finally block reads it to
 * choose between querying statuses again and only refreshing menu icons.
 */
namespace PeltaVik.Combine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Security.AccessControl;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTree;
    using log4net;
    using PeltaVik.Configuration;
    using PeltaVik.Diagnostics;
    using PeltaVik.IO;
    using PeltaVik.UI;
    using PeltaVik.UI.UltraTreeExs;
    using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
    using PeltaVik.Packages;
    using PeltaVik.Packages.UI;
    using PeltaVik.CYDEBEX;

    public partial class PackageExplorerControl : BaseUserControl
    {
        #region Other Public Functions 
        /// <summary>
        /// Returns true when the command ran or there was nothing to do, and false on refusal,
        /// cancel, failure or exception. localFileChanged and filesModifiedInLocalFolder are
        /// assigned only after the source control dialog closes with OK; otherwise the caller's
        /// values stay as passed. A non-empty nodesToBeProcessed replaces the tree selection for an
        /// unwrapped package and also skips the pre-delete validation.
        /// </summary>
        public bool ExecuteActionOnSelectedObjectBases(SFCCIManaged.SCCCOMMAND sCCOMMAND, bool ultraTreeRequiresUpdate,
            bool needToCheckoutPackage, bool savePackagePriorToAction, ObjectBase newParentNode,
            Dictionary<string, ObjectBaseTreeNodeEx> nodesToBeProcessed,
            ref bool localFileChanged, ref Hashtable filesModifiedInLocalFolder,
            bool allowOperationWhenNotUnderSCC, bool promptToRemoveReadOnly,
            string fileNameOfSelectedFocusedScript)
        {            
            // Reset before any exit path, because the finally block reads this flag to choose
            // between a full status refresh and only a menu icon update.
            this.userCancelledSCCOperation = false;
            // With nothing selected and no focused script there is nothing to act on. That return
            // sits outside the try block, so none of the refresh work in finally runs. With no
            // selection but a focused script name, execution goes on.
            if (this.ultraTree.SelectedNodes == null || this.ultraTree.SelectedNodes.Count == 0)
            {
                if (fileNameOfSelectedFocusedScript.Length == 0)
                {
                    // We use this if when Diff menu is clicked. If we are using 
                    // the focused text window to compare, no tree node will be selected
                    return true;
                }
            }

            // Declared outside the try so that the finally block can dispose the dialog whichever
            // path leaves the method.
            SourceControlDeleteItemForm deleteForm = null;
            // Keyed by node key. It holds the nodes the command targets and is trimmed as nodes
            // prove ineligible. The finally block walks what remains to find the package files
            // whose status must be queried again.
            Hashtable htSelectedBases = new Hashtable();
            try
            {
                // Without an initialized provider the command can only run as a file operation, so
                // the caller must have allowed that or the method returns false.
                if (!this.SourceControlHandler.ProviderInitialized)
                {
                    if (!allowOperationWhenNotUnderSCC) return false;
                }
                else
                {
                    // A closed project is opened here only when file-only operation is not
                    // allowed. A failed open aborts, and the finally block still refreshes status
                    // because the cancel flag stays false.
                    if (!this.SourceControlHandler.ProjectOpen && !allowOperationWhenNotUnderSCC)
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Opening source control project");
                        bool bopen = this.SourceControlHandler.SccOpenProjectManaged(SourceControlSettings.Instance, MainForm.Instance.Handle, string.Empty);
                        if (bopen == false) return false;
                    }
                }

                if (needToCheckoutPackage)
                {
                    bool bPackageCheckedout = false;
                    // ControlledFiles is keyed by upper-cased full path, so the package file is
                    // upper-cased for the lookup. CheckoutPackage is called only when the package
                    // is not already checked out by the current user.
                    if (this.PackageFile != null &&
                        this.SourceControlHandler.ControlledFiles != null &&
                        this.SourceControlHandler.ControlledFiles.ContainsKey(this.PackageFile.ToUpper()) &&
                        this.SourceControlHandler.ControlledFiles[this.PackageFile.ToUpper()].IsCheckedOutByMe)
                    {
                        bPackageCheckedout = true;
                    }

                    if (bPackageCheckedout == false)
                    {
                        // The description passed is the command name from CommandTranslation
                        // followed by the words on package items. The two false arguments are
                        // passed as they stand.
                        bPackageCheckedout = this.CheckoutPackage(string.Format("{0} on package items", 
                            ControlledFile.CommandTranslation(sCCOMMAND)),false,false);
                    }

                    // A failed or refused checkout stops the command before any item is touched,
                    // and no cancel is recorded.
                    if (bPackageCheckedout == false)
                    {
                        return false;
                    }
                }

                // The status panel wording follows whether the project is open, since without it
                // the command runs as a file operation.
                if (this.SourceControlHandler.ProjectOpen == false)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Preparing items for file operation");
                }
                else
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Preparing items for source control operation");
                }

                // bSccApplicable decides whether the source control dialog path runs at all.
                // bNodesIncluded and bSFIncluded are passed on unchanged to the dialog's InitForm.
                bool bSccApplicable = false;
                bool bNodesIncluded = false;
                bool bSFIncluded = false;
                // Both the provider and the project must be up for the command to count as source
                // control here.
                bool bSccProjectOpen = this.SourceControlHandler.ProviderInitialized && this.SourceControlHandler.ProjectOpen;
                // Only the Delete case sets this, so only Delete sends a folder without controlled
                // items straight to the file operation list in the per-node loop.
                bool bIsEditOperationAllowed = false;

                // Check if the source control operation is allowed on the package
                if (!bSccProjectOpen)
                {
                    // Edit, CheckOut and CheckIn (and Get Latest and Undo Check Out, which go the same way) have no
                    // file-only fallback, so they are refused outright when no project is open. Delete and Diff can
                    // still proceed as file operations.
                    if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Edit || sCCOMMAND == SFCCIManaged.SCCCOMMAND.CheckOut ||
                        sCCOMMAND == SFCCIManaged.SCCCOMMAND.CheckIn || sCCOMMAND == SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET ||
                        sCCOMMAND == SFCCIManaged.SCCCOMMAND.SCC_COMMAND_UNCHECKOUT)
                    {
                        MessageBox.Show(MainForm.Instance, "Requested operation requires that the package would be under the source control. Currently, the package is not under the source control.", "Package is not under Source Control", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // The cancel flag is not set on this refusal, so the finally block still
                        // refreshes status.
                        return false;
                    }
                }

                // Check if selected operation is one that can be executed on any selected node or only one at a time
                switch (sCCOMMAND)
                {
                    // Delete goes through source control only for an unwrapped package with an
                    // open project; in every other case it is a plain file delete. For example,
                    // Delete on a wrapped package leaves bSccApplicable false, so the root node
                    // key goes to the file operation loop.
                    case SFCCIManaged.SCCCOMMAND.Delete:
                        bSccApplicable = (Package.Wrapped == false) && bSccProjectOpen;
                        bIsEditOperationAllowed = true;
                        break;
                    // For every other supported command the dialog gets all nodes when the package
                    // is wrapped or when the root node itself is selected, and bSFIncluded mirrors
                    // the wrapped state.
                    case SFCCIManaged.SCCCOMMAND.Edit:
                        bSccApplicable = true;
                        bNodesIncluded = this.Package.Wrapped || 
                            this.ultraTree.SelectedNodes.Contains(this.ultraTree.Nodes[0]);
                        bSFIncluded = (Package.Wrapped == true);
                        break;
                    // Get Latest and Undo Check Out, which the main window's tools pass here, go
                    // through the dialog as Check Out does.
                    case SFCCIManaged.SCCCOMMAND.CheckOut:
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET:
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_UNCHECKOUT:
                        bSccApplicable = true;
                        bNodesIncluded = this.Package.Wrapped || this.ultraTree.SelectedNodes.Contains(this.ultraTree.Nodes[0]);
                        bSFIncluded = (Package.Wrapped == true);
                       break;
                    case SFCCIManaged.SCCCOMMAND.CheckIn:
                        bSccApplicable = true;
                        bNodesIncluded = this.Package.Wrapped || this.ultraTree.SelectedNodes.Contains(this.ultraTree.Nodes[0]);
                        bSFIncluded = (Package.Wrapped == true);
                        break;
                    case SFCCIManaged.SCCCOMMAND.Diff:
                        bSccApplicable = true;
                        bNodesIncluded = this.Package.Wrapped || this.ultraTree.SelectedNodes.Contains(this.ultraTree.Nodes[0]);
                        bSFIncluded = (Package.Wrapped == true);
                        break;
                    // Any other command is refused before any collection is built.
                    default:
                        MessageBox.Show("Selected operation is not yet implemented.");
                        return false;
                }

                Cursor.Current = Cursors.WaitCursor;

                // Created only when bSccApplicable is set. It maps each node key to the
                // ControlledFile the dialog should act on.
                Hashtable htSelectedSccControlledFiles = null;
                // Nodes that will be handled as plain file operations even though the source
                // control path runs. After the dialog their keys are appended to the list of
                // processed nodes.
                Hashtable htOriginalUnwrappedBases = new Hashtable();
                ControlledFile packageControlledFile = null;
                ObjectBaseTreeNodeEx packageBaseNode = null;
                // Reset on each call. A successful dialog replaces it with the files it changed
                // locally that need not be reopened.
                this.htSCCChangedFilesThatDoNotHaveToBeReopened = new Hashtable();

                if (bSccApplicable)
                {
                    // We need to update status for selected bases only prior to giving menu options to the
                    // user. We will not execute any source control action on those items. 
                    htSelectedSccControlledFiles = new Hashtable();
                }

                Hashtable htObjectBases = null;
                // For an unwrapped package each selected node maps to a file or folder on disk,
                // while a wrapped package is only ever represented by the root node.
                if (Package.Wrapped == false)
                {
                    if (fileNameOfSelectedFocusedScript.Length == 0)
                    {
                        // If there are already nodes to be processed, we will use them because
                        // this function might have been called due to an error showed to user
                        // and the user might have corrected the source selection by choosing
                        // the overriten version from the user
                        if(nodesToBeProcessed == null || nodesToBeProcessed.Count == 0)
                        {
                            // Load selected objectbase contents into htObjectBases.
                            // Delete command only applies to selected objects in the tree,
                            // including files/folders inside them.
                            ultraTree.CollectAllSelectedBranches(ref htObjectBases, ref htSelectedBases,
                                Package.Wrapped == true);
                        }
                        else
                        {
                            // Both tables get the same entries. Because the dictionary's keys are
                            // unique, Add cannot meet a duplicate key in these fresh tables.
                            htObjectBases = new Hashtable();
                            foreach (KeyValuePair<string, ObjectBaseTreeNodeEx> pair in nodesToBeProcessed)
                            {
                                htObjectBases.Add(pair.Key, pair.Value);
                                htSelectedBases.Add(pair.Key,pair.Value);
                            }
                        }
                    }
                    else // User wants to execute a commment on the focused sql file within text editor
                    {
                        // Get the objectbase node that has a file name equal to fileNameOfSelectedFocusedScript or contains
                        // this file in its subnodes (In this case, first match will be the valid match) starting
                        // from the tree root node
                        ObjectBaseTreeNodeEx foundNode = FindNodeFromUnwrappedFileName(null,
                            fileNameOfSelectedFocusedScript, true); // true = search subnodes

                        // If no node matches the focused script file, htObjectBases stays null and
                        // htSelectedBases stays empty.
                        if (foundNode != null) // Should always enter here
                        {
                            // Fresh single-entry tables replace the earlier ones, so only the
                            // focused script's node is acted on.
                            htObjectBases = new Hashtable(1);
                            htSelectedBases = new Hashtable(1);
                            htObjectBases.Add(foundNode.Key, foundNode);
                            htSelectedBases.Add(foundNode.Key, foundNode);
                        }
                    }
                }
                else
                {
                    // The root node stands for the whole wrapped package, and its key becomes the
                    // only entry in both tables.
                    packageBaseNode = (ObjectBaseTreeNodeEx)this.ultraTree.Nodes[0];
                    htObjectBases = new Hashtable();
                    htObjectBases.Add(packageBaseNode.Key.ToString(), packageBaseNode);
                    htSelectedBases.Add(packageBaseNode.Key.ToString(), packageBaseNode);
                }

                Cursor.Current = Cursors.WaitCursor;

                // Keys of the nodes that PerformFileOperationOnUnwrappedItem processes at the end.
                // It stays null until some node needs a plain file operation or the
                // non-source-control branch fills it.
                ArrayList alUnControlledNodes = null;
                // If project is not open, this will always be false
                if (this.SourceControlHandler.ProjectOpen == false && allowOperationWhenNotUnderSCC == true)
                {
                    // With the project closed and file-only operation allowed, the whole command
                    // drops to the file path in the else branch further down.
                    bSccApplicable = false;
                }

                if (bSccApplicable == true)
                {
                    // An empty ControlledFiles cache means bindings were never loaded, so one
                    // refresh of the whole package replaces the per-node queries.
                    if (Package.Wrapped == false &&
                        (this.SourceControlHandler.ControlledFiles == null ||
                        this.SourceControlHandler.ControlledFiles.Count == 0))
                    {
                        // If scc bindings could not be loaded, there is no need to 
                        // get it for each file. Get it all at once
                        RefreshSCCStatusOfCurrentPackage(SourceControlRefreshType.Package);
                    }
                    else
                    {
                        // A false result is taken as a user cancel, which also stops the status
                        // refresh in finally.
                        if (!RefreshSCCStatusOfSelectedNodes(htSelectedBases))
                        {
                            // User cancelled the operation
                            this.userCancelledSCCOperation = true;
                            return false;
                        }
                        // Menu icon state is recomputed from the refreshed statuses before nodes
                        // are sorted.
                        this.GetMenuIconStatusForSCCItem();
                    }

                    if (this.SourceControlHandler.ProjectOpen == false)
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Preparing items for file operation");
                    }
                    else
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Preparing items for source control operation");
                    }

                    // For a wrapped package every item shares the package file's ControlledFile.
                    if (Package.Wrapped)
                    {
                        packageControlledFile = null;
                        bool bretVal = this.GetPackageControlledFile(ref packageControlledFile);
                        // A false result from GetPackageControlledFile is handled as a cancel.
                        if (!bretVal)
                        {
                            this.userCancelledSCCOperation = true;
                            return false;
                        }

                        // When no cached entry exists, the provider is queried for the package
                        // file alone, and the cache is read again by upper-cased path.
                        if (packageControlledFile == null)
                        {
                            if (!this.SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(
                                new string[] { this.PackageFile }, false, MainForm.Instance.Handle))
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(MainForm.Instance, string.Format("Failed to retrieve Source Control status of the package.{0}{1}{0}" +
                                    "Action cannot be executed.", Environment.NewLine, this.SourceControlHandler.LastError),
                                    "Action cannot be executed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                this.userCancelledSCCOperation = true;
                                return false;
                            }

                            // If the query succeeded but the package is still not cached,
                            // packageControlledFile stays null. The root node then stays selected
                            // without a ControlledFile entry for the dialog.
                            if (this.SourceControlHandler.ControlledFiles.ContainsKey(this.PackageFile.ToUpper()))
                            {
                                packageControlledFile = this.SourceControlHandler.ControlledFiles[this.PackageFile.ToUpper()];
                            }
                        }
                    }

                    if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Delete)
                    {
                        // The pre-delete validation runs only on a fresh selection. A retry that
                        // supplies nodesToBeProcessed skips it.
                        if (nodesToBeProcessed == null || nodesToBeProcessed.Count == 0)
                        {
                            if (!this.SCCValidateSelectedNodesBeforeCut(null))
                            {
                                // User cancelled the operation
                                this.userCancelledSCCOperation = true;
                                return false;
                            }
                        }
                    }

                    // Make a copy of htSelectedBases in the orginal state
                    Hashtable htOriginalObjectBases = new Hashtable(htSelectedBases.Count);
                    // The snapshot keeps nodes that the loop below removes from htSelectedBases.
                    // The save step can then still cover modified items that are excluded from the
                    // dialog, which matters for Delete.
                    foreach (string key in htSelectedBases.Keys)
                    {
                        htOriginalObjectBases.Add(key, htSelectedBases[key]);
                    }

                    if (htSelectedBases.Count > 0)
                    {
                        // The keys are copied to an array first because the loop removes entries
                        // from htSelectedBases, and changing a Hashtable while enumerating its
                        // Keys throws.
                        string[] keys = new string[htSelectedBases.Count];
                        htSelectedBases.Keys.CopyTo(keys, 0);
                        foreach (string key in keys)
                        {
                            ObjectBaseTreeNodeEx ultraNode = (ObjectBaseTreeNodeEx)htSelectedBases[key];
                            // Only Delete asks NodeIsAFolderAndContainsControlledItems to look
                            // through subfolders as well.
                            bool bRequestedSFNodeIncludesSubFolders = 
                                (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Delete);
                            // A folder without controlled items skips the ControlledFile checks
                            // and goes straight to the file operation list.
                            // bIsEditOperationAllowed is only set for Delete, so this branch
                            // applies to Delete alone.
                            if (ultraNode.ObjectBase is PackableFolder &&
                                !NodeIsAFolderAndContainsControlledItems(ultraNode, bRequestedSFNodeIncludesSubFolders) && bIsEditOperationAllowed)
                            {
                                // If User selected the root node and if this is a folder, we will not try to find info 
                                // for the files inside the folder. We will do this kind of lookup individually. This 
                                // folder also should not have any subfolders. We will do this only when a disk
                                // artifact selection is made, because project items are always under SCC
                                if (alUnControlledNodes == null)
                                {
                                    alUnControlledNodes = new ArrayList();
                                }
                                alUnControlledNodes.Add(key);
                                htOriginalUnwrappedBases.Add(key, ultraNode);

                                // We will add it back if operation is successful. We just do not want to
                                // check info for a whole folder.
                                htSelectedBases.Remove(key);

                                if (sCCOMMAND != SFCCIManaged.SCCCOMMAND.Delete)
                                {
                                    htOriginalObjectBases.Remove(key);
                                }
                            }
                            else
                            {
                                // bIsScc decides whether the node has a ControlledFile that can
                                // gate the command. A node without one stays in htSelectedBases
                                // with no ControlledFile recorded.
                                bool bIsScc = false;
                                if (Package.Wrapped)
                                {
                                    // Any operation performed on the package bases is an SCC operation.
                                    // Either the package is under SCC or it will be included. Either way
                                    // this condition should always be true
                                    bIsScc = (packageControlledFile != null);
                                }
                                else
                                {
                                    // For an unwrapped package the lookup key is the node's full
                                    // disk path, upper-cased to match the cache keys.
                                    bIsScc = this.SourceControlHandler.ControlledFiles.ContainsKey(
                                        this.FullPathToUnwrappedNode(ultraNode).ToUpper());
                                }

                                if (bIsScc)
                                {
                                    // If it has been determined that the item
                                    // is under SCC, check if it can be deleted
                                    ControlledFile outputFile;

                                    if (Package.Wrapped)
                                    {
                                        outputFile = packageControlledFile;
                                    }
                                    else
                                    {
                                        outputFile = this.SourceControlHandler.ControlledFiles[ 
                                            this.FullPathToUnwrappedNode(ultraNode).ToUpper()];
                                    }

                                    // When the item's status does not allow the command, the node
                                    // is dropped from the dialog, unless it is a folder that still
                                    // holds controlled items.
                                    if (outputFile.ShouldOperationBeEnabledForFile(sCCOMMAND) == false)
                                    {
                                        // Files are always dropped here. A folder is dropped only
                                        // if it has no controlled items under it, because any such
                                        // items can still carry the command.
                                        bool bNodeShouldBeIncluded = !(ultraNode.ObjectBase is
                                            PackableFolder);

                                        if (!bNodeShouldBeIncluded)
                                        {
                                            bNodeShouldBeIncluded =
                                                !NodeIsAFolderAndContainsControlledItems(ultraNode,
                                                bRequestedSFNodeIncludesSubFolders);
                                        }

                                        if (bNodeShouldBeIncluded)
                                        {
                                            // We can't do it if it is under source
                                            // control (Not checked out, latest version not on local folder,
                                            // deleted...). Remove contents from the Hash Table
                                            if (!(ultraNode.ObjectBase is Package))
                                            {
                                                if (htSelectedBases.ContainsKey(key))
                                                {
                                                    htSelectedBases.Remove(key);
                                                }

                                                if (htObjectBases.ContainsKey(key))
                                                {
                                                    htObjectBases.Remove(key);
                                                }

                                                // For Delete the node stays in
                                                // htOriginalObjectBases, so the save step before the
                                                // action still covers it.
                                                if (sCCOMMAND != SFCCIManaged.SCCCOMMAND.Delete)
                                                {
                                                    if (htOriginalObjectBases.ContainsKey(key))
                                                    {
                                                        htOriginalObjectBases.Remove(key);
                                                    }
                                                }
                                            }

                                            // The provider cannot carry out a Delete on an item
                                            // that is uncontrolled, checked out by someone else,
                                            // deleted or locked. Such an item is still deleted
                                            // locally, through the file operation list.
                                            if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Delete &&
                                                (!outputFile.IsControlled
                                                || outputFile.IsCheckedOutByOther
                                                || outputFile.IsDeleted
                                                || outputFile.IsLocked))
                                            {
                                                htOriginalUnwrappedBases.Add(key, ultraNode);

                                                if (alUnControlledNodes == null)
                                                {
                                                    alUnControlledNodes = new ArrayList();
                                                }
                                                alUnControlledNodes.Add(key);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Even if it is checked in, latest version should be present in local directory.
                                        // If not, we will try to download using ssveget. This will solve the issue
                                        // when the package is contained in the store but no checked in files are present
                                        // in the local folder
                                        if (Package.Wrapped == false)
                                        {
                                            // The disk path depends on the node type. The package
                                            // node maps to the folder holding the package file,
                                            // while folders and scripts map to their FullPath. Any
                                            // other node type leaves the path empty and skips
                                            // these checks.
                                            string strFileName = string.Empty;
                                            bool bIsFolder = true;
                                            if (ultraNode.ObjectBase is Package)
                                            {
                                                strFileName = Path.GetDirectoryName(this.PackageFile);
                                            }
                                            else if (ultraNode.ObjectBase is PackableFolder)
                                            {
                                                strFileName = ((PackableFolder)ultraNode.ObjectBase).FullPath;
                                            }
                                            else if (ultraNode.ObjectBase is PackableSqlScript)
                                            {
                                                strFileName = ((PackableSqlScript)ultraNode.ObjectBase).FullPath;
                                                bIsFolder = false;
                                            }

                                            if (strFileName.Length > 0)
                                            {
                                                // For Edit, a missing folder is simply created. A
                                                // missing script file needs the user's choice
                                                // between getting it, creating it, or cancelling.
                                                if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Edit)
                                                {
                                                    if (bIsFolder)
                                                    {
                                                        if (!Directory.Exists(strFileName))
                                                        {
                                                            // We will create this directory for Edit.
                                                            Directory.CreateDirectory(strFileName);
                                                        }
                                                    }
                                                    if (!bIsFolder && !File.Exists(strFileName))
                                                    {
                                                        if (ultraNode.ObjectBase is PackableSqlScript)
                                                        {
                                                            // We will create this directory for Edit.
                                                            if (!Directory.Exists(Path.GetDirectoryName(strFileName)))
                                                            {
                                                                Directory.CreateDirectory(Path.GetDirectoryName(strFileName));
                                                            }
                                                        }
                                                        // bFastSccGet and bCreateNewFile record which choice
                                                        // was made. bUserPrompted tracks whether the first
                                                        // dialog already asked, so the second one is not
                                                        // shown as well.
                                                        DialogResult dialogResult = DialogResult.None;
                                                        bool bFastSccGet = false;
                                                        bool bCreateNewFile = false;
                                                        bool bUserPrompted = false;
                                                        // The get-latest offer is made only when the
                                                        // provider can supply an undeleted copy. It is also
                                                        // withheld when the handler would undo the user's
                                                        // own checkout on such a get.
                                                        if (this.SourceControlHandler.ControlledFiles.ContainsKey(
                                                            strFileName.ToUpper()) &&
                                                            this.SourceControlHandler.ControlledFiles[strFileName.ToUpper()].CanBeGotten &&
                                                            !this.SourceControlHandler.ControlledFiles[strFileName.ToUpper()].IsDeleted)
                                                        {
                                                            if(!(
                                                                this.SourceControlHandler.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally &&
                                                                this.SourceControlHandler.ControlledFiles[strFileName.ToUpper()].IsCheckedOutByMe))
                                                            {
                                                                // In this dialog Yes gets the file from source
                                                                // control and No creates a new local file. Cancel is
                                                                // handled further down.
                                                                dialogResult = LocalFileMissingSCCMessageBox(strFileName);
                                                                if (dialogResult == DialogResult.Yes)
                                                                {
                                                                    bFastSccGet = true;
                                                                }
                                                                else if (dialogResult == DialogResult.No)
                                                                {
                                                                    bCreateNewFile = true;
                                                                }
                                                                bUserPrompted = true;
                                                            }
                                                        }

                                                        // This is the fallback question when the first
                                                        // dialog was not shown. Here only Yes creates the
                                                        // file; No leaves the item out of the command.
                                                        if (!bUserPrompted)
                                                        {
                                                            dialogResult = MessageBox.Show(MainForm.Instance, string.Format("Item is not found on the local file system. Would you like to create a new file for " +
                                                                "this item?{0}{0}{1}", Environment.NewLine, strFileName), "File Not Found - Cannot Check In Item", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                                                            if (dialogResult == DialogResult.Yes)
                                                            {
                                                                bCreateNewFile = true;
                                                            }
                                                        }

                                                        // Cancel from either dialog stops the whole command
                                                        // and marks it as a user cancel.
                                                        if (dialogResult == DialogResult.Cancel)
                                                        {
                                                            // User cancelled the operation
                                                            this.userCancelledSCCOperation = true;
                                                            return false;
                                                        }

                                                        if (bCreateNewFile)
                                                        {
                                                            // A new file gets the script's current in-memory
                                                            // text, or an empty string when the node is not a
                                                            // script.
                                                            PackableSqlScript pkSqlScript = ultraNode.ObjectBase as PackableSqlScript;
                                                            string text = string.Empty;
                                                            if (pkSqlScript != null)
                                                            {
                                                                text = pkSqlScript.Text;
                                                            }
                                                            EncodedFile.WriteText(strFileName, text);
                                                        }

                                                        if (bFastSccGet)
                                                        {
                                                            MainForm.Instance.UpdateMainStatusPanel(false, "Getting item from source control");
                                                            // The file is fetched on its own. A failure is
                                                            // reported with the provider's LastError and ends
                                                            // the command as a cancel.
                                                            bool bSSSCCRet = this.SourceControlHandler.SccGetSingleFile(strFileName, MainForm.Instance.Handle);
                                                            if (bSSSCCRet == false)
                                                            {
                                                                MessageBox.Show(MainForm.Instance, string.Format("Failed to get latest version of the item from " +
                                                                    "Source Control.{0}{1}{0}{0}{2}", Environment.NewLine,
                                                                    this.SourceControlHandler.LastError, strFileName),
                                                                    "Unable to Get Latest", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                this.userCancelledSCCOperation = true;
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                // A successful get that still leaves no local file
                                                                // counts as no change, so the item is dropped a few
                                                                // lines below.
                                                                if (!File.Exists(strFileName))
                                                                {
                                                                    bFastSccGet = false; // file is not modified so no need to execute an action on it on Source Control
                                                                }
                                                            }
                                                        }

                                                        // Icons for the menu and for open scripts are
                                                        // refreshed, since a get or a new file can change an
                                                        // item's status.
                                                        this.GetMenuIconStatusForSCCItem();
                                                        this.UpdateStatusIconForOpenPackageScripts();

                                                        // Looks like user opted to add a file but source control status was not changed
                                                        // remove this item from the selected items so that, no source
                                                        // control actions will be executed on it
                                                        if (bFastSccGet == false && bCreateNewFile == false)
                                                        {
                                                            // If the user neither got nor created the file, the
                                                            // node leaves both tables so the dialog will not act
                                                            // on it. Its ControlledFile is still recorded below.
                                                            if (htSelectedBases.ContainsKey(key))
                                                            {
                                                                htSelectedBases.Remove(key);
                                                            }
                                                            if (htObjectBases.ContainsKey(key))
                                                            {
                                                                htObjectBases.Remove(key);
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Delete)
                                                {
                                                    // For providers that refuse to delete items that are
                                                    // not checked out, a cached item not checked out by
                                                    // the current user ends the command with a notice.
                                                    // The cancel flag is not set, so finally still
                                                    // refreshes status.
                                                    if (this.SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete)
                                                    {
                                                        ControlledFile control = null;
                                                        // TryGetValue leaves control null when the path is
                                                        // not cached, and such an item passes this check.
                                                        this.SourceControlHandler.ControlledFiles.TryGetValue(
                                                            strFileName.ToUpper(), out control);

                                                        if (control != null && !control.IsCheckedOutByMe)
                                                        {
                                                            string messageText =
                                                                string.Format("The {0} provider requires that all items be checked " +
                                                                "out before they can be removed. Please check out the items before " +
                                                                "removing them.",
                                                                SourceControlSettings.Instance.SelectedSCCProviderName);
                                                            MessageBox.Show(MainForm.Instance, messageText, "Combine",
                                                                MessageBoxButtons.OK,MessageBoxIcon.Information);
                                                            return false;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Every node whose status allows the command gets its
                                        // ControlledFile recorded for the dialog, keyed like
                                        // htSelectedBases.
                                        htSelectedSccControlledFiles.Add(key, outputFile);
                                    }
                                }
                            }
                        }
                    }

                    // Even if the package is under SCC, the file might have been modified on local file system
                    // and saved
                    if (htSelectedBases.Count == 0 && htOriginalUnwrappedBases.Count == 0)
                    {
                        // Reached when every node was dropped and none became a file operation.
                        // This return is not a cancel, so status is still refreshed in finally.
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(MainForm.Instance, string.Format("None of the selected " +
                            "package items are available for source control action '{0}'. " +
                            "Action cannot be executed.",
                            ControlledFile.CommandTranslation(sCCOMMAND)), "Action cannot be executed",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    // Saving uses the snapshot rather than the trimmed selection. A false result
                    // from the save step counts as a cancel.
                    if (savePackagePriorToAction && !this.CheckForModifiedItemsAndSaveBeforeSCCOp(
                        htOriginalObjectBases, sCCOMMAND))
                    {
                        this.userCancelledSCCOperation = true;
                        return false;
                    }

                    // SkipReload holds off tree reloads while the dialog and file operations
                    // change items. The finally block clears it and reloads once.
                    this.ultraTree.BeginUpdate();
                    if (ultraTreeRequiresUpdate)
                    {
                        this.ultraTree.SkipReload = true;
                    }

                    // The dialog runs only if some nodes remain for source control. When only
                    // plain file operations remain, it is skipped and the list built in the loop
                    // is used as is.
                    if (htSelectedBases.Count > 0)
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Initializing Source Control Dialog");
                        // The same dialog class serves every command, not only Delete; the command
                        // itself is passed to InitForm.
                        deleteForm = new SourceControlDeleteItemForm();
                        // InitForm gets both node tables, the controlled files, the inclusion
                        // flags, the command and the root node's key. A false result disposes the
                        // dialog unshown and counts as a cancel.
                        if (deleteForm.InitForm(this, htSelectedBases, htObjectBases, htSelectedSccControlledFiles,
                            bNodesIncluded, bSFIncluded, sCCOMMAND, this.ultraTree.Nodes[0].Key.ToString()
                            , true, string.Empty) == false)
                        {
                            deleteForm.Dispose();
                            this.userCancelledSCCOperation = true;
                            return false;
                        }

                        MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                        Cursor.Current = Cursors.Default;
                        DialogResult dialogResult = deleteForm.ShowDialog(MainForm.Instance);

                        // If the result was DialogResult.OK but the action was not dones, treat as Cancel
                        if (dialogResult == DialogResult.Cancel || deleteForm.OK == false)
                        {
                            // Only an explicit Cancel is recorded as a user cancel. Closing with
                            // OK when the dialog did not complete the action still returns false,
                            // and finally then refreshes status.
                            deleteForm.Dispose();
                            if (dialogResult == DialogResult.Cancel)
                            {
                                this.userCancelledSCCOperation = true;
                            }
                            return false;
                        }

                        // Take over the results of the source control dialog
                        filesModifiedInLocalFolder = deleteForm.FilesModifiedInLocalFolder;
                        // These ref outputs are written only on this successful path.
                        localFileChanged = deleteForm.LocalFileChanged;
                        this.htSCCChangedFilesThatDoNotHaveToBeReopened = deleteForm.FilesModifiedInLocalFolderThatDoNotHaveToBeReopened;
                        // The dialog's processed keys replace the list built in the loop, and the
                        // plain-file nodes from htOriginalUnwrappedBases are appended right after.
                        // For example, two keys processed by the dialog plus one uncontrolled
                        // folder give a list of three.
                        alUnControlledNodes = deleteForm.ProcessedNodeKeys;

                        if (htOriginalUnwrappedBases.Count > 0)
                        {
                            if (alUnControlledNodes == null)
                            {
                                alUnControlledNodes = new ArrayList();
                            }

                            foreach (string key in htOriginalUnwrappedBases.Keys)
                            {
                                ObjectBaseTreeNodeEx ultraNode = (ObjectBaseTreeNodeEx)htOriginalUnwrappedBases[key];
                                alUnControlledNodes.Add(key);
                            }
                        }
                    }
                }
                else
                {
                    // Even if it is checked in, latest version should be present in local directory.
                    // So, it will not be overwritten if SCC is not present
                    if (savePackagePriorToAction && !this.CheckForModifiedItemsAndSaveBeforeSCCOp(
                        htSelectedBases, sCCOMMAND))
                    {
                        // Any false result from saving is treated as a user cancel here as well.
                        this.userCancelledSCCOperation = true;
                        return false;
                    }

                    // Without source control every selected key goes to the file operation loop,
                    // since no dialog runs on this path.
                    alUnControlledNodes = new ArrayList();
                    foreach (string key in htSelectedBases.Keys)
                    {
                        alUnControlledNodes.Add(key);
                    }
                }

                if (this.SourceControlHandler.ProjectOpen == false)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Processing items changed by file operation");
                }
                else
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Processing items changed by source control operation");
                }

                // We will work with decoded file name because that is what we are able to show to
                // users
                string strRelPackageFileName = this.PackageFile;
                // For Edit with an open project, a missing binding file for the package is created
                // by SavePackageSCC. A failure is only reported, and the command goes on.
                if(sCCOMMAND == SFCCIManaged.SCCCOMMAND.Edit && 
                    this.SourceControlHandler.ProviderInitialized && 
                    this.SourceControlHandler.ProjectOpen &&
                    !File.Exists(this.GetSCCFileNameFromPackageName(strRelPackageFileName)) &&
                    !this.SavePackageSCC(true))
                {
                    MessageBox.Show(MainForm.Instance, string.Format("Failed to create Source Control store binding information file." 
                        + "{0}Specify Source Control binding for the package manually by using Source Control - Change Source Control option " 
                        + "on File menu.",
                        Environment.NewLine), "Source Control binding creation error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // feedback carries text from the file operation helpers between calls. A value of
                // Cancel stops the operation loop below.
                string feedback = string.Empty;
                // If delete operation will also delete files from file system, and
                // delete is confirmed, warn user if any of the files are read only.
                // We will not delete a read only file, so any folder containing that
                // file will also not be deleted.
                Dictionary<string, string> htFileOperationFeedback =
                    new Dictionary<string, string>();
                // The read-only check runs over all nodes before the operation loop starts, so a
                // false result stops the command before any item is processed there.
                if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.Delete & promptToRemoveReadOnly)
                {
                    // We need to check all files in htSelectedBases and htOriginalUnwrappedBases
                    string[] process = new string[alUnControlledNodes.Count];
                    alUnControlledNodes.CopyTo(process, 0);
                    foreach (string onePath in process)
                    {
                        ObjectBaseTreeNodeEx ultraNode = null;
                        // Nodes are looked up in htOriginalUnwrappedBases first and otherwise in
                        // htSelectedBases, the same order the operation loop uses.
                        if (htOriginalUnwrappedBases.Count > 0 &&
                            htOriginalUnwrappedBases.ContainsKey(onePath))
                        {
                            ultraNode = (ObjectBaseTreeNodeEx)htOriginalUnwrappedBases[onePath];
                        }
                        else
                        {
                            ultraNode = (ObjectBaseTreeNodeEx)htSelectedBases[onePath];
                        }

                        if (!this.ValidateDeleteOnAllReadonlyFiles(ultraNode, ref feedback,
                            htFileOperationFeedback))
                        {
                            return false;
                        }
                    }
                    // Cleared after the up-front check so that PerformFileOperationOnUnwrappedItem
                    // does not prompt about read-only files a second time.
                    promptToRemoveReadOnly = false;
                }
                // Feedback from the check pass is discarded so the file operations start from an
                // empty state.
                htFileOperationFeedback = new Dictionary<string, string>();
                feedback = string.Empty;
                foreach (string onePath in alUnControlledNodes)
                {
                    ObjectBaseTreeNodeEx ultraNode = null;
                    if (htOriginalUnwrappedBases.Count > 0 &&
                        htOriginalUnwrappedBases.ContainsKey(onePath))
                    {
                        ultraNode = (ObjectBaseTreeNodeEx)htOriginalUnwrappedBases[onePath];
                    }
                    else
                    {
                        ultraNode = (ObjectBaseTreeNodeEx)htSelectedBases[onePath];
                    }
                    
                    // A key found in neither table gives null and is skipped.
                    if (ultraNode != null)
                    {
                        // One failing item returns false at once, and items already processed stay
                        // processed.
                        if (!this.PerformFileOperationOnUnwrappedItem(ultraNode, sCCOMMAND, newParentNode, null,
                            string.Empty, promptToRemoveReadOnly, ref feedback, htFileOperationFeedback))
                        {
                            return false;
                        }

                        // A Cancel feedback, compared without regard to case, ends the loop early,
                        // but the method still returns true.
                        if (string.Compare(feedback, "Cancel", true) == 0)
                        {
                            break;
                        }
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                // Any exception is passed to Lawg.StdExceptionProcessing with the class logger and
                // becomes false. The cancel flag keeps its value, so finally refreshes status
                // unless a cancel was already recorded.
                Lawg.StdExceptionProcessing("Error occurred while trying to execute the requested operation.",
                    this, log, err);
                return false;
            }
            finally
            {
                // The finally block runs on every exit from inside the try, including the early
                // returns, and restores the tree, the dialog and the status display.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");

                Dictionary<string, string> packageFilesModifiedDuringOp = new Dictionary<string, string>();
                // The affected script files and the package file are gathered for a targeted
                // status query only for an unwrapped package whose command was not cancelled.
                if (this.userCancelledSCCOperation == false && this.Package.Wrapped == false)
                {
                    if (htSelectedBases != null)
                    {
                        foreach (string key in htSelectedBases.Keys)
                        {
                            ObjectBaseTreeNodeEx selectedNode =
                                (ObjectBaseTreeNodeEx)htSelectedBases[key];
                            string packageFileName = string.Empty;
                            // Scripts contribute their full disk path and the package node
                            // contributes the package file; folders contribute nothing.
                            if (selectedNode != null &&
                                selectedNode.ObjectBase is PackableSqlScript)
                            {
                                PackableSqlScript script =
                                    selectedNode.ObjectBase as PackableSqlScript;
                                if (null != script)
                                {
                                    packageFileName = this.FullPathToUnwrappedNode(script);
                                }
                            }

                            if (selectedNode != null &&
                                selectedNode.ObjectBase is Package)
                            {
                                packageFileName = this.PackageFile;
                            }

                            // Upper-cased keys remove entries that differ only in case, while the
                            // value keeps the original spelling.
                            if (packageFileName.Length > 0 &&
                                !packageFilesModifiedDuringOp.ContainsKey(packageFileName.ToUpper()))
                            {
                                packageFilesModifiedDuringOp.Add(packageFileName.ToUpper(), packageFileName);
                            }
                        }
                    }
                }

                // The tree reload held off before the dialog happens once here.
                if (ultraTreeRequiresUpdate)
                {
                    this.ultraTree.SkipReload = false;
                    this.ultraTree.Reload();
                }
                this.ultraTree.EndUpdate();

                // The dialog is disposed here on any exit where it was created.
                if (deleteForm != null)
                {
                    deleteForm.Dispose();
                }

                // If user cancelled, do not make any checks
                if (this.userCancelledSCCOperation == false)
                {
                    Cursor.Current = Cursors.WaitCursor;
   
                    // A wrapped package has a single controlled file, so the cache is reset and
                    // only that file is queried again before the tools are updated.
                    if (this.Package.Wrapped)
                    {
                        // Refresh the source control status of the package file
                        MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of the package");
                        this.SourceControlHandler.ResetControlledFiles();
                        this.SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(
                            new string[] { this.PackageFile }, false, MainForm.Instance.Handle);
                        this.GetMenuIconStatusForSCCItem();
                        MainForm.Instance.UpdateSourceControlTools();
                        UpdateTools();
                    }
                    else if (this.SourceControlHandler.ProjectOpen)
                    {
                        // Refresh the status of the package items affected by the operation
                        if (packageFilesModifiedDuringOp.Count > 0)
                        {
                            // Only the files gathered above are queried. With none gathered, no
                            // query or tool update is made.
                            MainForm.Instance.UpdateMainStatusPanel(false, "Updating status of package items affected by source control operation");
                            this.SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(
                                packageFilesModifiedDuringOp, false, this.Handle);
                            this.GetMenuIconStatusForSCCItem();
                            this.UpdateStatusIconForOpenPackageScripts();
                            MainForm.Instance.UpdateSourceControlTools();
                            UpdateTools();
                        }
                    }
                    else
                    {
                        // With no project open, the whole package status is refreshed instead.
                        this.RefreshSCCStatusOfCurrentPackage(SourceControlRefreshType.Package);
                    }
                }
                else
                {
                    // After a cancel no status query is made, and only the menu icons are
                    // recomputed.
                    this.GetMenuIconStatusForSCCItem();
                }

                // The status panel and cursor are reset last, after all the refresh work.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
