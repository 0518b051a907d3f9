/*
 * Runs source-control commands on one file that lies outside a package, and deletes package files
 * and folders from disk, asking the user about unsaved edits, missing local files and
 * write-protected items. ExecuteActionOnSelectedAnyFile first settles editor changes and opens the
 * provider project. It then refreshes the file's controlled status, shows the source-control
 * dialog for every command except delete, and passes the result to
 * PerformFileOperationOnUnwrappedItem, which does work only for delete. Deletion runs through
 * DeleteFolder and DeleteFileWithPrompt, and both close any open editor for a file before removing
 * it. A caller-owned ref answer string and a dictionary of per-file answers, keyed by the
 * upper-cased full path, carry "Yes to All", "No to All" and "Cancel" choices across recursive
 * calls; ValidateDeleteOnAllReadonlyFiles can fill that dictionary beforehand so the delete pass
 * does not ask again.
 */
namespace PeltaVik.Combine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Drawing;
    using System.IO;
	using System.Windows.Forms;

    using Microsoft.Win32;

    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTree;
    
    using log4net;
    
    
	using PeltaVik.Diagnostics;
	using PeltaVik.IO;
	using PeltaVik.Packages;
	using PeltaVik.Snippets;
	using PeltaVik.UI;
    using PeltaVik.UI.MessageBoxExs;
    using PeltaVik.UI.UltraTreeExs;
    using PeltaVik.ObjectBrowser;

    using PeltaVik.CYDEBEX;

    public partial class PackageExplorerControl : BaseUserControl
    {
        /// <summary>
        /// ExecuteActionOnSelectedAnyFile
        /// </summary>
        public bool ExecuteActionOnSelectedAnyFile(SFCCIManaged.SCCCOMMAND sCCOMMAND, string fileName, SqlScriptChildForm sqlScriptChildForm, ref bool localFileChanged)
        {
            // Reset before any early return, so callers see false unless the source-control dialog
            // later reports a local change.
            localFileChanged = false;
            // Declared outside the try so the finally block can dispose the dialog on every exit
            // path, including an exception.
            SourceControlDeleteItemForm frmSourceControlDeleteItem = null;
            try
            {
                // Without an initialized provider there is nothing to do, and the method reports
                // success rather than failure.
                if (!this.SourceControlHandlerNonPackage.ProviderInitialized)
                    return true;
                // Only an open editor whose document has unsaved edits triggers a prompt; a null
                // form or a null document skips this check entirely.
                if (sqlScriptChildForm != null && sqlScriptChildForm.Document != null && sqlScriptChildForm.Document.Modified)
                {
                    // Check-in sends the file on disk, so saving is mandatory here: Cancel or a
                    // failed save ends the whole action with false.
                    if (sCCOMMAND == SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKIN)
                    {
                        System.Windows.Forms.DialogResult dr = MessageBox.Show(
                            string.Format(@"The file has changed and must be saved. Press OK to save your changes and continue, or Cancel to abort.{1}{1}{0}", fileName, System.Environment.NewLine),
                            "File Modified",
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question);
                        if (dr == DialogResult.Cancel)
                            return false;
                        if (!sqlScriptChildForm.SaveFile())
                            return false;
                    }
                    else
                    {
                        // For other commands the user may go on without saving by answering No;
                        // only Cancel or a failed save aborts.
                        System.Windows.Forms.DialogResult dr = MessageBox.Show(
                            string.Format(@"The file has changed. Would you like to save it?{1}{1}{0}", fileName, System.Environment.NewLine),
                            "File Modified",
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question);
                        if (dr == DialogResult.Cancel)
                            return false;
                        if (dr == DialogResult.Yes)
                            if (!sqlScriptChildForm.SaveFile())
                                return false;
                    }
                }
                // The provider project is opened with the file's path made relative to the
                // configured local mapping folder.
                string localPath = PathEx.GetRelativePath
                    (this.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, fileName);
                // A project is opened only if none is open yet, and failing to open it ends the
                // action with false.
                if (!this.SourceControlHandlerNonPackage.ProjectOpen && !this.SourceControlHandlerNonPackage.SccOpenProjectManaged(
                    PeltaVik.Configuration.SourceControlSettings.Instance, MainForm.Instance.Handle, localPath))
                {
                    return false;
                }
                bool checkOutAction = false;
                bool forceAction = true;
                bool recursiveAction = true;
                string[] paths = new string[] { fileName };
                // Refreshes the provider's ControlledFiles entry for this one file, so the checks
                // below use current state; a failed query aborts.
                if (!this.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(
                    paths, false, MainForm.Instance.Handle))
                {
                    return false;
                }
                // Tree status icons and toolbar buttons are updated right after the query so they
                // reflect the refreshed state.
                this.UpdateStatusIconForOpenPackageScripts(true);
                MainForm.Instance.UpdateSourceControlTools();
                // ControlledFiles is keyed by the upper-cased full path, so every lookup here and
                // below upper-cases the file name to match regardless of case.
                bool fileControlled =
                    this.SourceControlHandlerNonPackage.ProviderInitialized &&
                    this.SourceControlHandlerNonPackage.ProjectOpen &&
                    this.SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(fileName.ToUpper());
                // Check-out and get need the file to be known to source control; check-in, undo
                // check-out and delete get past this test even for files that are not controlled.
                if (!fileControlled &&
                    (sCCOMMAND == SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKOUT || sCCOMMAND == SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET))
                {
                    // Any wait cursor is reset before the message box appears.
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(
                        string.Format("Requested operation requires that the file would be under the source control.{1}Currently, the file is not under the source control.{1}{1}{0}", fileName, System.Environment.NewLine),
                        "File is not under Source Control",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
                // For a known file, ControlledFile decides from its own state whether the command
                // is allowed now; an unknown file skips this test.
                ControlledFile controlledFile = null;
                if (this.SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(fileName.ToUpper()))
                {
                    controlledFile = this.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()];
                }
                if (controlledFile != null && !(controlledFile.ShouldOperationBeEnabledForFile(sCCOMMAND)))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(
                        string.Format("File is not available for source control action '{0}'. Action cannot be executed.", ControlledFile.CommandTranslation(sCCOMMAND)),
                        "Action cannot be executed",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Asterisk);
                    return false;
                }
                // checkOutAction picks the path below: true shows the source-control dialog, false
                // (delete only) goes straight to local file processing. Only checkOutAction and
                // recursiveAction are passed on to the dialog.
                switch (sCCOMMAND)
                {
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_DELETE:
                    {
                        checkOutAction = false;
                        break;
                    }
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKIN:
                    {
                        checkOutAction = true;
                        forceAction = true;
                        recursiveAction = true;
                        break;
                    }
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKOUT:
                    {
                        checkOutAction = true;
                        forceAction = true;
                        recursiveAction = true;
                        break;
                    }
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET:
                    {
                        checkOutAction = true;
                        forceAction = true;
                        recursiveAction = true;
                        break;
                    }
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_UNCHECKOUT:
                    {
                        checkOutAction = true;
                        forceAction = true;
                        recursiveAction = true;
                        break;
                    }
                    // Any other command, for example rename, is refused with a message and false.
                    default:
                    {
                        MessageBox.Show("Selected operation is not yet implemented.");
                        return false;
                    }
                }
                // Holds the items the later loop hands to PerformFileOperationOnUnwrappedItem,
                // taken either from the dialog or from the file name alone.
                ArrayList itemsProcessed = null;
                if (checkOutAction)
                {
                    // These status maps are passed to the dialog as null.
                    Hashtable deleteStatusMap = null;
                    Hashtable deleteItemStatusMap = null;
                    System.Collections.Hashtable updateStatusMap = null;
                    // An empty file name skips the missing-file handling and goes straight to the
                    // dialog.
                    if (fileName.Length > 0)
                    {
                        // Checking in a file that no longer exists locally needs a fresh copy from
                        // source control or a newly created file before the dialog can run.
                        if (!File.Exists(fileName) && sCCOMMAND == SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKIN)
                        {
                            DialogResult reply = DialogResult.None;
                            bool processed = false;
                            bool createTheFile = false;
                            bool askToCreateTheFile = true;
                            // When the item is known to source control, can be fetched and is not
                            // deleted there, the user is offered to get it. This offer is skipped
                            // when the handler's undo-checkout-on-missing setting is on and the
                            // file is checked out by this user; then only the create prompt below
                            // is shown.
                            if (this.SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(fileName.ToUpper()) &&
                                this.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].CanBeGotten &&
                                !this.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsDeleted)
                            {
                                if (!this.SourceControlHandlerNonPackage.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally ||
                                    !this.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsCheckedOutByMe)
                                {
                                    askToCreateTheFile = false;
                                    // Yes means get the latest copy and No means create a new
                                    // local file; Cancel is handled after both prompts.
                                    reply = LocalFileMissingSCCMessageBox(fileName);
                                    if (reply == DialogResult.Yes)
                                    {
                                        processed = true;
                                    }
                                    else if (reply == DialogResult.No)
                                    {
                                        createTheFile = true;
                                    }
                                }
                            }
                            // Here the only offer is to create the file; No leaves both flags
                            // unset, which ends the action further down.
                            if (askToCreateTheFile)
                            {
                                reply = System.Windows.Forms.MessageBox.Show(
                                    string.Format(@"File is not found on the local file system. Would you like to create a new file for this item?{0}{0}{1}", System.Environment.NewLine, fileName),
                                    "File Not Found - Cannot Check In File",
                                    MessageBoxButtons.YesNoCancel,
                                    MessageBoxIcon.Question);
                                if (reply == DialogResult.Yes)
                                {
                                    createTheFile = true;
                                }
                            }
                            // Cancel from either prompt aborts with false.
                            if (reply == DialogResult.Cancel)
                            {
                                return false;
                            }
                            // The new file gets the editor's current text when the open form holds
                            // a FileOpenDocument; otherwise it is written empty.
                            if (createTheFile)
                            {
                                string text = string.Empty;
                                if (sqlScriptChildForm != null)
                                {
                                    PeltaVik.Combine.Documents.FileOpenDocument document = sqlScriptChildForm.Document as PeltaVik.Combine.Documents.FileOpenDocument;
                                    if (null != document)
                                    {
                                        text = sqlScriptChildForm.EditorDocumentText;
                                    }
                                }
                                PeltaVik.IO.EncodedFile.WriteText(fileName, text);
                            }
                            // The status panel shows progress while the single file is fetched; a
                            // failed get shows the provider's last error and aborts.
                            if (processed)
                            {
                                MainForm.Instance.UpdateMainStatusPanel(false, "Getting item from source control");
                                if (!this.SourceControlHandlerNonPackage.SccGetSingleFile(fileName, MainForm.Instance.Handle))
                                {
                                    System.Windows.Forms.MessageBox.Show(
                                        MainForm.Instance,
                                        string.Format(@"Failed to get latest version of the item from Source Control.{0}{1}{0}{0}{2}",
                                            System.Environment.NewLine, this.SourceControlHandlerNonPackage.LastError, fileName),
                                        "Unable to Get Latest",
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Exclamation);
                                    return false;
                                }
                                // A get that succeeds but still leaves no local file counts as not
                                // processed, so the action stops below.
                                if (!File.Exists(fileName))
                                {
                                    processed = false;
                                }
                            }
                            this.UpdateStatusIconForOpenPackageScripts(true);
                            // If the file was neither created nor fetched, the action ends here:
                            // focus returns to the editor, the toolbar is refreshed and false is
                            // returned.
                            if (!createTheFile && !processed)
                            {
                                if (sqlScriptChildForm != null)
                                {
                                    sqlScriptChildForm.Focus();
                                }
                                MainForm.Instance.UpdateSourceControlTools();
                                return false;
                            }
                        }
                    }
                    // The dialog carries out the source-control command itself, and its OK flag,
                    // LocalFileChanged and ProcessedNodeKeys report the outcome that is read
                    // below.
                    frmSourceControlDeleteItem = new SourceControlDeleteItemForm(
                        this, deleteStatusMap, deleteItemStatusMap, updateStatusMap,
                        checkOutAction, recursiveAction,
                        sCCOMMAND,
                        fileName, false, fileName
                        );
                    DialogResult diagReply = frmSourceControlDeleteItem.ShowDialog(this);
                    // As after the Connect dialog: under Mono closing the dialog gives the focus back neither to the
                    // editor nor to the window, whose activation updates all the tools on Windows.
                    sqlScriptChildForm?.SelectEditorControl(true);
                    // The UI refresh is queued with BeginInvoke so it runs after this handler
                    // returns, not while the dialog is still closing.
                    BeginInvoke(new MethodInvoker(UIManager.Instance.Update));
                    // Closing the dialog or an unsuccessful run ends the action with false, and
                    // localFileChanged stays false.
                    if (diagReply == DialogResult.Cancel || !frmSourceControlDeleteItem.OK)
                    {
                        frmSourceControlDeleteItem.Dispose();
                        return false;
                    }
                    // Only a successful dialog run reports back whether the local file changed.
                    localFileChanged = frmSourceControlDeleteItem.LocalFileChanged;
                    itemsProcessed = frmSourceControlDeleteItem.ProcessedNodeKeys;
                }
                else
                {
                    // Delete shows no dialog, so the file itself is the only item processed.
                    itemsProcessed = new ArrayList();
                    itemsProcessed.Add(fileName);
                }
                // One answer string and one dictionary are shared by all items, so a "Yes to All"
                // or "Cancel" given for one file applies to the rest.
                string deleteReadOnlyFileAnswer = string.Empty;
                Dictionary<string, string> deleteAnswers = new Dictionary<string, string>();
                foreach (string p in itemsProcessed)
                {
                    // A null node with a non-empty anyFileName makes
                    // PerformFileOperationOnUnwrappedItem use the path directly; for any command
                    // other than delete it returns true without touching the file.
                    if (!this.PerformFileOperationOnUnwrappedItem(null, sCCOMMAND, null, null, fileName, true,
                        ref deleteReadOnlyFileAnswer, deleteAnswers))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (System.Exception exc)
            {
                // Any exception is logged and reported through the shared handler and becomes
                // false.
                Lawg.StdExceptionProcessing("Error occurred while trying to execute the requested operation.", this, log, exc);
                return false;
            }
            finally
            {
                if (frmSourceControlDeleteItem != null)
                {
                    frmSourceControlDeleteItem.Dispose();
                }
                // Whatever the outcome, the file's status is queried again so tree icons and
                // toolbar buttons show the result; this is skipped when no provider or project is
                // available.
                if (this.SourceControlHandlerNonPackage.ProviderInitialized && this.SourceControlHandlerNonPackage.ProjectOpen)
                {
                    this.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(new string[]{fileName},false,MainForm.Instance.Handle);
                    UpdateStatusIconForOpenPackageScripts(true);
                }
                MainForm.Instance.UpdateSourceControlTools();
            }
        }

        /// <summary>
        /// Runs before a delete over a tree branch. It recurses through folders and records an
        /// answer in deleteAnswers for each script file that exists on disk. Writable files get
        /// "YES", while write-protected files raise a Yes, Yes to All, Cancel prompt unless an
        /// answer is already known. The method returns false only on Cancel, which stops the walk;
        /// a null node returns true.
        /// </summary>
        private bool ValidateDeleteOnAllReadonlyFiles(
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node,
            ref string deleteReadOnlyFileAnswer,
            Dictionary<string, string> deleteAnswers)
        {
            if (node == null)
            {
                return true;
            }
            // Folders only recurse; a node that is neither a folder nor a script is accepted
            // without checks.
            if (node.ObjectBase is PackableFolder)
            {
                foreach (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx childNode in node.Nodes)
                {
                    if (!this.ValidateDeleteOnAllReadonlyFiles(childNode, ref deleteReadOnlyFileAnswer, deleteAnswers))
                    {
                        return false;
                    }
                }
            }
            else if (node.ObjectBase is PackableSqlScript)
            {
                PackableSqlScript packableSqlScript = node.ObjectBase as PackableSqlScript;
                if (null == packableSqlScript)
                {
                    return true;
                }
                string fileName = packableSqlScript.FullPath;
                // A script with no path, or no file on disk, has nothing to delete and passes.
                if (fileName == null || fileName.Length == 0 || !File.Exists(fileName))
                {
                    return true;
                }
                FileAttributes attrs = File.GetAttributes(fileName);
                bool readOnly = (attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                // When the readScriptTextDuringRemove field is set, the script's current disk text
                // is kept in TextNotModified2 before deletion, and only for files that have no
                // recorded answer yet.
                if (this.readScriptTextDuringRemove && !deleteAnswers.ContainsKey(fileName.ToUpper()))
                {
                    packableSqlScript.TextNotModified2 = EncodedFile.ReadText(fileName);
                }
                // Writable files are recorded as "YES" without asking; DeleteFileWithPrompt looks
                // at the dictionary only for read-only files.
                if (!readOnly)
                {
                    if (!deleteAnswers.ContainsKey(fileName.ToUpper()))
                    {
                        deleteAnswers.Add(fileName.ToUpper(), "YES");
                    }
                    return true;
                }
                // A per-file answer overrides the shared one. Otherwise the shared answer applies:
                // after "Yes to All" on an earlier file it holds "Yes to All", so no prompt
                // appears for this one.
                string deleteReadOnlyFileAnswerNonNull = deleteReadOnlyFileAnswer;
                if (deleteAnswers.ContainsKey(fileName.ToUpper()))
                {
                    deleteReadOnlyFileAnswerNonNull = deleteAnswers[fileName.ToUpper()];
                }
                // An empty answer means nothing is known yet for this file, so the user is asked.
                if (deleteReadOnlyFileAnswerNonNull.Length == 0)
                {
                    string msgRO =
                        string.Format(
                            @"The package item cannot be deleted because it is write-protected. Combine can attempt to remove the write-protection and delete the package item. Would you like to remove write-protection and delete the package item?{1}{1}{0}", fileName, System.Environment.NewLine);
                    // The named MessageBoxEx returns the Value of the pressed button, and the
                    // answer is stored under this file so the delete pass does not ask again.
                    MessageBoxEx msgBox = MessageBoxExManager.CreateMessageBox("PrmptRODelete");
                    msgBox.Caption = "Delete Read-Only Item";
                    msgBox.Text = msgRO;
                    MessageBoxExButton buttonYes = new MessageBoxExButton();
                    buttonYes.Text = "&Yes";
                    buttonYes.Value = "Yes";
                    MessageBoxExButton buttonYesAll = new MessageBoxExButton();
                    buttonYesAll.Text = "Yes to &All";
                    buttonYesAll.Value = "Yes to All";
                    MessageBoxExButton buttonCancel = new MessageBoxExButton();
                    buttonCancel.Text = "&Cancel";
                    buttonCancel.Value = "Cancel";
                    msgBox.AddButton(buttonYes);
                    msgBox.AddButton(buttonYesAll);
                    msgBox.AddButton(buttonCancel);
                    buttonCancel.IsCancelButton = true;
                    msgBox.Icon = MessageBoxExIcon.Question;
                    msgBox.Font = new Font("Tahoma", 8);
                    deleteReadOnlyFileAnswerNonNull = msgBox.Show(this);
                    MessageBoxExManager.DeleteMessageBox("PrmptRODelete");
                    deleteAnswers.Add(fileName.ToUpper(), deleteReadOnlyFileAnswerNonNull);
                }
                // Cancel aborts the whole validation. "Yes to All" is copied to the shared answer
                // so the remaining read-only files are accepted without prompting, while a plain
                // "Yes" affects only this file.
                if ("Cancel" == deleteReadOnlyFileAnswerNonNull)
                {
                    return false;
                }
                else if ("Yes to All" == deleteReadOnlyFileAnswerNonNull)
                {
                    deleteReadOnlyFileAnswer = deleteReadOnlyFileAnswerNonNull;
                }
            }
            return true;
        }

		/// <summary>
		/// DeleteFolder
		/// </summary>
		public bool DeleteFolder
            (string directoryName,
            bool promptToRemoveReadOnly,
            ref string deleteReadOnlyFileAnswer,
            Dictionary<string, string> deleteAnswers,
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node)
		{
			// Deletes a directory tree bottom-up, file by file through DeleteFileWithPrompt, and
			// then removes each folder that ended up empty. A missing directory counts as success.
			if (!Directory.Exists(directoryName))
                return true;
			DirectoryInfo thisDirectoryInfo = new DirectoryInfo(directoryName);
			// The listing is taken once at the start, and each entry is checked for existence
			// again before it is used.
			FileSystemInfo[] fileSystemInfoArr = thisDirectoryInfo.GetFileSystemInfos();
			foreach (FileSystemInfo fileSystemInfo in fileSystemInfoArr)
			{
				if (fileSystemInfo is DirectoryInfo)
				{
					DirectoryInfo directoryInfo = (DirectoryInfo)fileSystemInfo;
					if (Directory.Exists(directoryInfo.FullName))
					{
					    // The recursion shares the answer string and the dictionary, so a choice
					    // made deep in the tree carries over to siblings. False from below,
					    // meaning the user declined a confirmation, is passed up. A "Cancel"
					    // answer stops the walk but returns true, so callers must check the answer
					    // string to tell a cancel from a finished delete.
					    if (!this.DeleteFolder(directoryInfo.FullName, promptToRemoveReadOnly, ref deleteReadOnlyFileAnswer, deleteAnswers, node))
                            return false;
					    if (String.Compare(deleteReadOnlyFileAnswer,"Cancel",true)==0)
						    return true;
					    // A subfolder is removed only if it is empty now; files kept because the
					    // user answered No keep their folder as well.
					    if (Directory.Exists(directoryInfo.FullName))
					    {
					        DirectoryInfo thisSubDirectoryInfo = new DirectoryInfo(directoryInfo.FullName);
					        FileSystemInfo[] subFileSystemInfoArr = thisSubDirectoryInfo.GetFileSystemInfos();
					        if (subFileSystemInfoArr.Length == 0)
					            Directory.Delete(directoryInfo.FullName, true);
					    }
					}
				}
				else if (fileSystemInfo is FileInfo)
				{					
					FileInfo fileInfo = (FileInfo)fileSystemInfo;
                    bool processDeleteFile = true;
                    // A recorded "No" for this file, compared ignoring case, skips it without
                    // asking again.
                    if (deleteAnswers.ContainsKey(fileInfo.FullName.ToUpper()))
                    {
                        string deleteThisItem = deleteAnswers[fileInfo.FullName.ToUpper()];
                        if (String.Compare(deleteThisItem, "No", true) == 0)
                            processDeleteFile = false;
                    }
                    if (processDeleteFile)
                    {
						// promptToDelete is false here, so only write-protected files can raise a
						// question.
						if (!this.DeleteFileWithPrompt(fileInfo.FullName, false, promptToRemoveReadOnly, 
						    ref deleteReadOnlyFileAnswer, deleteAnswers, node))
                            return false;
					    if (String.Compare(deleteReadOnlyFileAnswer,"Cancel",true)==0)
						    return true;
                    }
				}
			}
            
			// The folder itself is removed only if nothing is left in it, for example when no file
			// was skipped.
			if (Directory.Exists(directoryName))
			{
				thisDirectoryInfo = new DirectoryInfo(directoryName);
				fileSystemInfoArr = thisDirectoryInfo.GetFileSystemInfos();
				if (fileSystemInfoArr.Length == 0)
					Directory.Delete(directoryName);
			}
			return true;
		}
        /// <summary>
        /// Removes no files: it walks the tree and renames every subfolder whose name equals
        /// folderNameMask, ignoring case, by appending "_old" until the name is free. With the mask
        /// "bin", "C:\w\bin" becomes "C:\w\bin_old", or "C:\w\bin_old_old" if that already exists.
        /// Matching folders are not searched further, and non-matching ones are searched
        /// recursively.
        /// </summary>
        public bool DeleteFolderMasked(
            string directoryName,
            bool promptToRemoveReadOnly,
            ref string deleteReadOnlyFileAnswer,
            Dictionary<string, string> deleteAnswers,
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node,
            string folderNameMask)
        {
            // A missing root directory counts as success.
            if (!Directory.Exists(directoryName))
                return true;
            DirectoryInfo thisDirectoryInfo = new DirectoryInfo(directoryName);
            FileSystemInfo[] fileSystemInfoArr = thisDirectoryInfo.GetFileSystemInfos();
            foreach (FileSystemInfo fileSystemInfo in fileSystemInfoArr)
            {
                if (fileSystemInfo is DirectoryInfo)
                {
                    DirectoryInfo directoryInfo = (DirectoryInfo)fileSystemInfo;
                    if (Directory.Exists(directoryInfo.FullName))
                    {
                        if (String.Compare(directoryInfo.Name, folderNameMask, true) == 0)
                        {
                            string newName = directoryInfo.FullName + "_old";
                            while (Directory.Exists(newName))
                            {
                                newName += "_old";
                            }
                            Directory.Move(directoryInfo.FullName, newName);
                            // Only a "Cancel" already held in the shared answer stops the walk;
                            // this method never sets it.
                            if (String.Compare(deleteReadOnlyFileAnswer, "Cancel", true) == 0)
                                return true;
                        }
                        else
                        {

                            if (!this.DeleteFolderMasked(directoryInfo.FullName,
                                promptToRemoveReadOnly,
                                ref deleteReadOnlyFileAnswer,
                                deleteAnswers,
                                node,
                                folderNameMask))
                                return false;
                            if (String.Compare(deleteReadOnlyFileAnswer, "Cancel", true) == 0)
                                return true;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Applies a command to one item, which is either a tree node (when anyFileName is empty)
        /// or a plain path. Only delete does any work: folders go through DeleteFolder, and files
        /// go through DeleteFileWithPrompt unless "No" is recorded for them. Rename throws and is
        /// caught, and other commands return true. A true result tells the caller to go on with the
        /// remaining items.
        /// </summary>
        public bool PerformFileOperationOnUnwrappedItem(
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node,
            SFCCIManaged.SCCCOMMAND sCCCOMMAND,
            ObjectBase newParentNode,
            SelectedNodesCollection selectedNodesCollection,
            string anyFileName,
            bool promptToRemoveReadOnly,
            ref string deleteReadOnlyFileAnswer,
            Dictionary<string, string> deleteAnswers)
        {
            string operationName = sCCCOMMAND.ToString();
            string fullPath = string.Empty;
            bool isDirectory = false;
            bool isUnwrappedNode = true;
            try
            {
                // An empty anyFileName takes the path from the node, and only then can the item be
                // a folder; a given path is always treated as a file.
                if (anyFileName.Length == 0)
                {
                    fullPath = this.FullPathToUnwrappedNode(node);
                    isDirectory = node.ObjectBase is PackableFolder;
                }
                else
                {
                    fullPath = anyFileName;
                    isUnwrappedNode = false;
                }
                // Builds a readable description from the translated command, the kind of item and
                // the path.
                operationName = string.Format(
                    "{0} {2} '{1}",
                    ControlledFile.CommandTranslation(sCCCOMMAND),
                    fullPath,
                    (isDirectory ? "Folder" : "File"));
                switch (sCCCOMMAND)
                {
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_DELETE:
                    {
                        PackableSqlScript packableSqlScript = null;
                        if (isDirectory)
                        {
                            if (Directory.Exists(fullPath))
                            {
                                if (!this.DeleteFolder(
                                    fullPath,
                                    promptToRemoveReadOnly,
                                    ref deleteReadOnlyFileAnswer,
                                    deleteAnswers,
                                    node))
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            if (isUnwrappedNode)
                            {
                                // In node mode a non-folder node is cast to PackableSqlScript; any
                                // other object type would throw here and be handled by the catch
                                // below.
                                packableSqlScript = (PackableSqlScript)node.ObjectBase;
                            }
                            if (File.Exists(fullPath))
                            {
                                bool processDelete = true;
                                // As in DeleteFolder, a recorded "No" for this path skips the
                                // delete without asking.
                                if (deleteAnswers.ContainsKey(fullPath.ToUpper()))
                                {
                                    string deleteThisItem = deleteAnswers[fullPath.ToUpper()];
                                    if (String.Compare(deleteThisItem, "No", true) == 0)
                                        processDelete = false;
                                }
                                if (processDelete)
                                {
                                    if (!this.DeleteFileWithPrompt(
                                        fullPath,
                                        false,
                                        promptToRemoveReadOnly,
                                        ref deleteReadOnlyFileAnswer,
                                        deleteAnswers,
                                        node))
                                    {
                                        return false;
                                    }
                                }
                            }
                            // When the item is being moved under a new parent, the script object
                            // is saved after its old file is removed. With no multi-selection it
                            // is saved at once with Save(true), and only if the package is not
                            // wrapped; during a multi-select move Save() is used without the flag.
                            if (newParentNode != null)
                            {
                                if (selectedNodesCollection == null || selectedNodesCollection.Count == 0)
                                {
                                    if (!this.Package.Wrapped)
                                    {
                                        packableSqlScript.Save(true);
                                    }
                                }
                                else
                                {
                                    //only the last save must get saved to package immediately, so we want to avoid unnecessary saving package over and over again

                                    packableSqlScript.Save();
                                }
                            }
                        }
                        break;
                    }
                    case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_RENAME:
                    {
                        // Rename is not handled; the exception is caught below and turned into the
                        // stop-or-continue question.
                        throw new System.NotSupportedException("SCC_COMMAND_RENAME");
                    }
                    // Other commands need no local file work and count as success.
                    default:
                        return true;
                }
                return true;
            }
            catch (System.Exception exc)
            {
                // Errors are logged and the user decides: Yes stops processing (returns false),
                // and No continues with the remaining items (returns true).
                Lawg.Error(log,exc);
                DialogResult answer = MessageBox.Show(this,
                    string.Format(
                        "The requested operation cannot be completed.\n{0}\nWould you like to stop processing the remaining items?",
                        Lawg.GetExceptionMessages(exc)),
                    "Error Processing Request",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                return (answer == DialogResult.No);
            }

        }

        /// <summary>
        /// Deletes one file after handling write protection and an optional confirmation, and
        /// closes any editor showing the file first. It returns false only when the user answers No
        /// to the plain Yes/No confirmation. Skipping a file because of No, No to All or Cancel
        /// returns true, with Cancel and the "to All" answers reported through the shared answer
        /// string. A missing file counts as deleted.
        /// </summary>
        private bool DeleteFileWithPrompt
            (string fileName,
            bool promptToDelete,
            bool promptToRemoveReadOnly,
            ref string deleteReadOnlyFileAnswer,
            Dictionary<string, string> deleteAnswers,
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node)
        {
            if (!File.Exists(fileName))
                return true;
            FileAttributes attrs = File.GetAttributes(fileName);
            bool readOnly = (attrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            if (readOnly || promptToDelete)
            {
                string question = string.Empty;
                string title;
                if (readOnly)
                {
                    // The read-only prompt appears only when it is asked for and the file maps to
                    // a node in the tree; otherwise write protection is removed without asking.
                    PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx parent =
                        this.FindNodeFromUnwrappedFileName(null, fileName, true);
                    if (promptToRemoveReadOnly && parent != null)
                    {
                        // Shared answers are compared ignoring case, so the "No to All" stored
                        // from the dialog matches here. A shared "Yes to All" skips the prompt and
                        // goes on to the deletion.
                        if (String.Compare(deleteReadOnlyFileAnswer, "No to all", true) == 0)
                            return true;
                        if (String.Compare(deleteReadOnlyFileAnswer, "Yes to all", true) != 0)
                        {
                            string deleteReadOnlyFileAnswerNonNull = String.Empty;
                            // A per-file answer, such as one recorded by
                            // ValidateDeleteOnAllReadonlyFiles, is reused instead of asking again.
                            if (deleteAnswers.ContainsKey(fileName.ToUpper()))
                            {
                                deleteReadOnlyFileAnswerNonNull = deleteAnswers[fileName.ToUpper()];
                            }
                            if (deleteReadOnlyFileAnswerNonNull.Length == 0)
                            {
                                question =
                                    string.Format(@"The package item cannot be deleted because it is write-protected. Combine can attempt to remove the write-protection and delete the package item. Would you like to remove write-protection and delete the package item?{1}{1}{0}", fileName, System.Environment.NewLine);
                                // This is the same named MessageBoxEx as in the validation pass,
                                // here with No and No to All added; the Value of the pressed
                                // button is returned and recorded for this file.
                                MessageBoxEx msgBox = MessageBoxExManager.CreateMessageBox("PrmptRODelete");
                                msgBox.Caption = "Delete Read-Only Item";
                                msgBox.Text = question;
                                MessageBoxExButton buttonYes = new MessageBoxExButton();
                                buttonYes.Text = "&Yes";
                                buttonYes.Value = "Yes";
                                MessageBoxExButton buttonYesAll = new MessageBoxExButton();
                                buttonYesAll.Text = "Yes to &All";
                                buttonYesAll.Value = "Yes to All";
                                MessageBoxExButton buttonNo = new MessageBoxExButton();
                                buttonNo.Text = "&No";
                                buttonNo.Value = "No";
                                MessageBoxExButton buttonNoAll = new MessageBoxExButton();
                                buttonNoAll.Text = "No to A&ll";
                                buttonNoAll.Value = "No to All";
                                MessageBoxExButton buttonCancel = new MessageBoxExButton();
                                buttonCancel.Text = "&Cancel";
                                buttonCancel.Value = "Cancel";
                                msgBox.AddButton(buttonYes);
                                msgBox.AddButton(buttonYesAll);
                                msgBox.AddButton(buttonNo);
                                msgBox.AddButton(buttonNoAll);
                                msgBox.AddButton(buttonCancel);
                                buttonCancel.IsCancelButton = true;
                                msgBox.Icon = MessageBoxExIcon.Question;
                                msgBox.Font = new Font("Tahoma", 8);
                                deleteReadOnlyFileAnswerNonNull = msgBox.Show(MainForm.Instance);
                                MessageBoxExManager.DeleteMessageBox("PrmptRODelete");

                                deleteAnswers.Add(fileName.ToUpper(), deleteReadOnlyFileAnswerNonNull);
                            }
                                
                            // Cancel and No to All are written to the shared answer so callers
                            // such as DeleteFolder stop, or skip further files; both return true
                            // without deleting. No skips only this file. Yes and Yes to All go on
                            // to the deletion, and Yes to All is also remembered.
                            if ("Cancel" == deleteReadOnlyFileAnswerNonNull)
                            {
                                deleteReadOnlyFileAnswer = deleteReadOnlyFileAnswerNonNull;
                                return true;
                            }
                            else if ("No" == deleteReadOnlyFileAnswerNonNull)
                            {
                                return true;
                            }
                            else if ("Yes to All" == deleteReadOnlyFileAnswerNonNull)
                            {
                                deleteReadOnlyFileAnswer = deleteReadOnlyFileAnswerNonNull;
                            }
                            else if ("No to All" == deleteReadOnlyFileAnswerNonNull)
                            {
                                deleteReadOnlyFileAnswer = deleteReadOnlyFileAnswerNonNull;
                                return true;
                            }
                            // Clearing the question keeps the generic Yes/No box below from asking
                            // a second time after the read-only prompt.
                            question = string.Empty;
                        }
                    }
                    title = "Package Item is Read-Only";
                }
                else
                {
                    question = string.Format(
                    @"Please confirm that you want to delete package item.{1}{1}{0}", fileName, System.Environment.NewLine);
                    title = "Confirm Item Delete";
                }
                // The generic box is shown only for a file that is not read-only when
                // promptToDelete is set; answering No there is the only case that returns false.
                if (question.Length > 0)
                {
                    if (MessageBox.Show(this,
                        question,
                        title,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
                // The read-only attribute must be cleared first, because File.Delete refuses
                // read-only files with an UnauthorizedAccessException.
                if (readOnly)
                {
                    // make the file non-readonly
                    File.SetAttributes(fileName, FileAttributes.Normal);
                }
            }
            // Editors are closed before the file goes, so no open document still refers to the
            // deleted path: first through the tree node, then by matching any MDI form whose
            // script path equals the file name.
            if (node != null)
                CloseSQLScriptDocForm(node, false);
            SqlScriptChildForm tab = this.GetSqlScriptChildFormFromFileName(fileName);
            if (tab != null)
               tab.Close(true);
            File.Delete(fileName);
            return true;
        }

        /// <summary>
        /// Closes the script editors of every selected tree node and of all nodes below them. Nodes
        /// that are not ObjectBaseTreeNodeEx are passed on as null and ignored by the overload.
        /// </summary>
        private void CloseSQLScriptDocFormForSelectedNodes()
        {
            foreach (UltraTreeNode nodeI in this.ultraTree.SelectedNodes)
            {
                PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx objNodeI =
                    nodeI as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                if (objNodeI != null && objNodeI.ObjectBase is PackableSqlScript)
                    this.CloseSQLScriptDocForm(objNodeI, false);
                this.CloseSQLScriptDocFormForSelectedNodes(objNodeI);
            }
        }
        /// <summary>
        /// Walks the node's children depth-first and closes each script editor; folders and other
        /// nodes are only recursed into, and a null node ends the walk.
        /// </summary>
        private void CloseSQLScriptDocFormForSelectedNodes(PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node)
        {
            if (node == null)
            {
                return;
            }
            foreach (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx childNode in node.Nodes)
            {
                if (childNode != null && childNode.ObjectBase is PackableSqlScript)
                    this.CloseSQLScriptDocForm(childNode, false);
                this.CloseSQLScriptDocFormForSelectedNodes(childNode);
            }
        }
        /// <summary>
        /// Returns the first open MDI child whose document is a package script with a full path
        /// equal to fileName, ignoring case, or null if there is none. Forms holding other document
        /// types never match, even for the same path.
        /// </summary>
        protected SqlScriptChildForm GetSqlScriptChildFormFromFileName(string fileName)
        {
            foreach (Form frm in MainForm.Instance.MdiChildren)
            {
                SqlScriptChildForm childForm = frm as SqlScriptChildForm;
                if (childForm != null && childForm.Document is PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument)
                {
                    PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument document = childForm.Document as PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument;
                    if (null != document && null != document.Script)
                    {
                        if (string.Compare(document.Script.FullPath, fileName, true) == 0)
                            return childForm;
                    }
                }
            }
            return null;
        }
    }
}
