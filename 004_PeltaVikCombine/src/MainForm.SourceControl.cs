/*
 * Runs the main window's source control commands: check-in, undo checkout, status refresh,
 * changing or launching the provider, opening a package from source control, and history and
 * compare. It also keeps the status bar text up to date. Check-in, undo checkout and history first
 * call FindActiveFocusedOpenNonPackageDocument to learn which file has focus and whether the
 * package explorer has it. A standalone file then goes through
 * PackageExplorer.SourceControlHandlerNonPackage, while package items go through
 * PackageExplorer.SourceControlHandler. Check-in must initialize the provider, open the project,
 * copy outside files into the mapped folder and refresh the controlled-file status, in that order,
 * before it issues the command. Status text flows through UpdateMainStatusPanel, which moves to
 * the UI thread and cancels any reset timer that ResetStatusPanel scheduled under statusResetLock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine
{
    public partial class MainForm : BaseForm
    {

        /// <summary>
        /// Takes one of two routes. When a standalone file path is found and the package lacks
        /// focus, the file is checked in through the non-package handler, and the method always
        /// returns at the end of that branch. Otherwise, and only when the package explorer has
        /// focus and a package is open, the selected package nodes are checked in through the
        /// package handler and the package is reopened with its selection restored.
        /// </summary>
        public void HandleOnFileSCCCheckIn(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, bool invokedFromPackageContextMenu)
        {
            // Set to true only after a successful check-in is followed by a reopen. While it stays
            // false, the finally block calls UpdateSourceControlTools so the toolbar reflects the
            // unchanged state.
            bool success = false;

            try
            {
                //Find out the active document which can be either standalone or printable SQL Script
                BaseForm formActive = null;

                string tsqlFilePath = string.Empty;
                bool isUnderLocalProjectFolder = false;
                bool hasPackageFocus = false;
                // The ref values come back filled. The returned path and hasPackageFocus choose
                // the branch below, and isUnderLocalProjectFolder later decides whether the file
                // must first be copied into the mapped folder.
                string sccfullPath = FindActiveFocusedOpenNonPackageDocument(ref tsqlFilePath, ref isUnderLocalProjectFolder, ref formActive,
                    false, ref hasPackageFocus, true, false);

                SqlScriptChildForm activeTSqlDocumentForm = null;
                // Passed by ref into the source control action and then into the reopen call, so a
                // choice the user makes in the action's prompts carries over to the reopen.
                bool applyToAllHasBeenClicked = false;
                // Becomes true only after the copy into the mapped folder has been written. It
                // then triggers a fresh status query on the copy before the check-in command runs.
                bool checkInCompleted = false;

                // Every path through this block ends in a return, so the package code further down
                // runs only when no standalone path was found or the package has focus.
                if (sccfullPath.Length > 0 && !hasPackageFocus)
                {
                    // This is null when the focused form is not a script editor, and the later
                    // steps test for null before they use it.
                    activeTSqlDocumentForm = formActive as SqlScriptChildForm;

                    //Make sure SCC works, unless no source control system has been selected.
                    if (!this.PackageExplorer.SourceControlHandlerNonPackage.ProviderInitialized)
                    {
                        // This text stays until the finally block sets "Ready", which also happens
                        // after each early return below.
                        this.UpdateMainStatusPanel(false, "Intializing source control");

                        // If initialization fails, the provider's LastError is shown and the
                        // command stops. The finally block still restores the status panel and
                        // cursor.
                        if (!PackageExplorer.SourceControlHandlerNonPackage.SccInitializeManaged())
                        {
                            MessageBox.Show(this, string.Format("Failed to initialize source control." +
                                "{0}To modify your source control options, please go to Tools and open the Options dialog." +
                                "{0}Error description: {1}", Environment.NewLine, PackageExplorer.SourceControlHandlerNonPackage.LastError), "Combine",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }

                    string localFolder = PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCProject;

                    // This guard applies only when the provider refuses check-ins to its root
                    // project and the mapped project is that root. For a mapped folder M, a file
                    // directly in M is refused by the first test, a file outside M is refused by
                    // the second, and a file in M\sub passes both.
                    if (!PackageExplorer.SourceControlHandlerNonPackage.ProviderAllowsCheckInToRootProject && PackageExplorer.SourceControlHandlerNonPackage.IsRootProject(localFolder))
                    {
                        string mappedLocalFolder = PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
                        string fileDirectory = System.IO.Path.GetDirectoryName(sccfullPath);

                        // ComparePaths returns 0 when both paths name the same folder, so only
                        // files sitting directly in the mapped folder match.
                        if (IO.PathEx.ComparePaths(mappedLocalFolder,
                            fileDirectory) == 0)
                        {
                            string message = "This file cannot be checked-in because it resides in the local folder specified in Folder Mapping.\n\n" +
                                "The local folder is mapped to the root project of your source control system, which does not allow files " +
                                "to be checked-in to the root project. To check the file in, you must copy the file to a sub-folder under the " +
                                "local mapped folder.";
                            MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        else if (!isUnderLocalProjectFolder)
                        {
                            string message = "This file cannot be checked-in because it does not reside under a sub-folder of the local folder specified in Folder Mapping." +
                                "\n\nTo check the file in you must copy it to a sub-folder under the local mapped folder.";
                            MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    // The project is opened lazily on the first check-in. The file's path relative
                    // to the mapped local folder is what the provider gets to locate the project.
                    if (!PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        this.UpdateMainStatusPanel(false, "Opening source control project");
                        // For example, with mapped folder M and file M\sub\a.sql, the relative
                        // path passed to SccOpenProjectManaged is sub\a.sql.
                        string relativePath = IO.PathEx.GetRelativePath(PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, sccfullPath);

                        if (!PackageExplorer.SourceControlHandlerNonPackage.SccOpenProjectManaged(PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings,
                            this.Handle, relativePath))
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show(this, string.Format("Failed to open source control project.{0}Error: {1}", Environment.NewLine, PackageExplorer.SourceControlHandlerNonPackage.LastError), "Combine",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }

                    // A file outside the mapped folder cannot be checked in where it is. The user
                    // confirms a copy, picks a target under the mapped folder, conflicting windows
                    // are closed, any existing target is replaced, and sccfullPath is redirected
                    // to the copy.
                    if (!isUnderLocalProjectFolder)
                    {
                        if (MessageBox.Show(this, string.Format("The file does not reside under the local folder specified in Folder Mapping{2}{1}.{2}In order to check in the file to source control, the file must be copied to the mapped local folder." +
                            "{2}Would you like to do this now?{2}{2}{0}",
                            sccfullPath, PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, Environment.NewLine), "Confirm File Copy", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                            return;

                        // Make sure the file is saved before we copy it
                        if (activeTSqlDocumentForm != null && activeTSqlDocumentForm.Document.Modified)
                        {
                            // Declining the save cancels the whole check-in, and a failed SaveFile
                            // also stops here without a message.
                            if (MessageBox.Show(this, string.Format("The file had been modified and must be saved before it can be checked in.{0}{0}{1}", Environment.NewLine, sccfullPath), "Confirm File Save", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                                return;

                            if (!activeTSqlDocumentForm.SaveFile())
                                return;
                        }

                        // Restores the normal cursor before the modal save dialog is shown.
                        Cursor.Current = Cursors.Default;

                        // The dialog opens in the mapped folder with the original file name.
                        // OverwritePrompt makes the user confirm picking an existing file, because
                        // that file is deleted further down.
                        SaveFileDialog dlg = new SaveFileDialog()
                        {
                            AddExtension = true,
                            CheckPathExists = true,
                            CreatePrompt = false,
                            OverwritePrompt = true,
                            Filter = OpenFileFilter,
                            FileName = System.IO.Path.GetFileName(sccfullPath),
                            Title = string.Format("Please select a new file name under the mapped folder {0}.", PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder),
                            InitialDirectory = PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder
                        };

                        // Cancelling the dialog ends the check-in with no change made.
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                            return;

                        string newFullPath = dlg.FileName;

                        // The user can browse anywhere in the dialog, so the chosen directory is
                        // checked again with a case-insensitive prefix match against the mapped
                        // folder. A target outside it is rejected with a warning.
                        if (!System.IO.Path.GetDirectoryName(newFullPath).StartsWith(PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, true, System.Globalization.CultureInfo.CurrentCulture))
                        {
                            MessageBox.Show(this, string.Format("Cannot check in the file. Selected file does not reside under the source control mapped folder '{1}'.{0}{0}{2}", Environment.NewLine,
                                PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, newFullPath), "Combine",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        this.UpdateMainStatusPanel(false, "Updating source control status of the file");
                        Cursor.Current = Cursors.WaitCursor;
                        // Queries the provider about the target path first, so ControlledFiles
                        // shows whether an item already exists there before the copy would
                        // overwrite it.
                        if (!PackageExplorer.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(new string[] { newFullPath }, false, this.Handle))
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show(this, string.Format("Failed to update source control status of the file.{0}Error: {1}", Environment.NewLine, PackageExplorer.SourceControlHandlerNonPackage.LastError), "Combine",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // ControlledFiles is keyed by the upper-cased full path, so each lookup
                        // here and below upper-cases the path first.
                        if (PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(newFullPath.ToUpper()))
                        {
                            CYDEBEX.ControlledFile cf = PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[newFullPath.ToUpper()];

                            // An existing target checked out by another user blocks the copy
                            // outright. A target that is only controlled asks the user to let the
                            // copy take over that item's identity.
                            if (cf.IsCheckedOutByOther)
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(this, string.Format("Cannot check in the file. File already exists and is checked out by another user.{0}{0}{1}", Environment.NewLine, newFullPath), "Combine",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            if (cf.IsControlled)
                            {
                                // StatusStrings[0] supplies the item's current status text, which
                                // is shown inside the confirmation message.
                                string msg = string.Format("An item with the same name already exists in source control and is {2}. "
                                    + "If you continue, this item will automatically assume the identity of the item under source control. "
                                    + "Do you wish to proceed anyway?{0}{0}{1}", Environment.NewLine, newFullPath, cf.StatusStrings[0]);
                                if (MessageBox.Show(this, msg, "Confirm File Save", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                                    return;
                            }
                        }

                        //Handle MDI children
                        bool discardEditedChildVersion = false;
                        // Unicode is only the fallback. It is replaced by the source file's own
                        // encoding when an editor for the source file is found in the loop below.
                        System.Text.Encoding discardEditedChildVersionEncoding = System.Text.Encoding.Unicode;
                        SqlScriptChildForm discardEditedChildForm = null;

                        // Goes through every MDI child before the target is replaced. Package
                        // script editors showing the target path are closed with Close(true). A
                        // file editor showing the source is remembered so its content can be
                        // written to the target. A file editor already showing the target is
                        // marked unmodified and closed so no save prompt appears. Results windows
                        // for either path are closed too. All path comparisons ignore case.
                        foreach (System.Windows.Forms.Form mdiChild in this.MdiChildren)
                        {
                            SqlScriptChildForm childTSqlDocumentForm = mdiChild as SqlScriptChildForm;

                            if (childTSqlDocumentForm != null)
                            {
                                Documents.FileOpenDocument fileOpenDocument = childTSqlDocumentForm.Document as Documents.FileOpenDocument;

                                if (fileOpenDocument == null)
                                {
                                    Documents.PackableSqlScriptOpenDocument packableSqlScriptDocument = childTSqlDocumentForm.Document as Documents.PackableSqlScriptOpenDocument;

                                    if (null != packableSqlScriptDocument && null != packableSqlScriptDocument.Script &&
                                        string.Compare(packableSqlScriptDocument.Script.FullPath, newFullPath, true) == 0)
                                    {
                                        // Close the editor if a SQL script with the same name existed in the package,
                                        // in such case we will need to save the copy of the newly added file to this file name
                                        childTSqlDocumentForm.Close(true);
                                    }
                                }
                                else if (string.Compare(fileOpenDocument.FullPath, sccfullPath, true) == 0)
                                {
                                    // This is the file we are going checkin
                                    discardEditedChildVersion = true;
                                    // Keeps the source file's encoding, so the copy written
                                    // through the editor matches the original's encoding.
                                    discardEditedChildVersionEncoding = fileOpenDocument.EncodedFile.Encoding;
                                    discardEditedChildForm = childTSqlDocumentForm;
                                }
                                else if (string.Compare(fileOpenDocument.FullPath, newFullPath, true) == 0)
                                {
                                    // had we saved the child to this file after selecting 'Save As ...'?
                                    // we might need to reload the content of the child

                                    // mark as not modified so that we don't get a confirm save message
                                    fileOpenDocument.Modified = false;

                                    // Close both the document and the child
                                    fileOpenDocument.Close();
                                    // The document is closed before the form, and because Modified
                                    // was cleared first, closing neither one asks to save content
                                    // that is about to be replaced.
                                    childTSqlDocumentForm.Close();
                                }
                            }
                            else
                            {
                                ResultsChildForm childResultsForm = mdiChild as ResultsChildForm;

                                if (childResultsForm != null)
                                {
                                    if (string.Compare(childResultsForm.FileName, sccfullPath, true) == 0 ||
                                        string.Compare(childResultsForm.FileName, newFullPath, true) == 0)
                                    {
                                        // close results window because its content is derived from the script we were copying
                                        childResultsForm.Close();
                                    }
                                }
                            }
                        }

                        // At this point the file is open in the editor, and is no longer needed for the checkin process
                        // we will save it in the new location, and close its document

                        // Before any new file is saved, delete the old file, if existed
                        if (System.IO.File.Exists(newFullPath)) // The check is made here because the file may have been deleted when children forms are closed above
                        {
                            // Erase currently existing file
                            // BK:576 - must unset 'read-only' flag
                            System.IO.FileAttributes attributes = System.IO.File.GetAttributes(newFullPath);

                            // File.Delete throws on a read-only file, so the ReadOnly flag is
                            // cleared first by resetting the attributes to Normal.
                            bool isReadOnly = (attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly;
                            if (isReadOnly)
                                System.IO.File.SetAttributes(newFullPath, System.IO.FileAttributes.Normal);

                            // Deleting first means the SaveDocument or File.Copy that follows
                            // never meets an existing file. File.Copy without an overwrite flag
                            // would throw if the target were still there.
                            System.IO.File.Delete(newFullPath);
                        }

                        // Save the copy to the new path, ignore the possibility that the file which is being copied is modified in the editor
                        if (discardEditedChildVersion && discardEditedChildForm != null)
                        {
                            // When the source is open in an editor, the editor writes its content
                            // to the new path in the remembered encoding. That editor now shows
                            // the copy, and UpdateTitle(false) refreshes its caption.
                            discardEditedChildForm.SaveDocument(newFullPath, discardEditedChildVersionEncoding);
                            discardEditedChildForm.UpdateTitle(false);
                        }
                        else
                        {
                            // With no editor on the source, the file is copied on disk, and the
                            // copy is opened so an editor is attached to it during the check-in.
                            System.IO.File.Copy(sccfullPath, newFullPath);

                            // Open the new file so that editor can handle updates while we are checking it into source control
                            if (System.IO.File.Exists(newFullPath))
                            {
                                this.OpenFile(newFullPath, null);
                            }
                        }

                        // Reset file full path to point to the copy; this will be our target file to add to source control
                        sccfullPath = newFullPath;

                        // From here on, the check-in targets the copy. Clearing
                        // activeTSqlDocumentForm means no editor form is passed to the check-in
                        // action below and no item reopen follows, so success stays false and the
                        // finally block refreshes the tools.
                        checkInCompleted = true;
                        activeTSqlDocumentForm = null;
                    }

                    // Let us update the source control database so that we know the most recent status of the file; this is needed so that check in can work
                    if (checkInCompleted)
                    {
                        // This second status query runs only after a copy, so the provider's view
                        // of the new file is current before the check-in. A file already under the
                        // mapped folder keeps the status gathered earlier.
                        if (!PackageExplorer.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(new string[] { sccfullPath }, false, this.Handle))
                        {
                            MessageBox.Show(this, string.Format("Failed to retrieve source control status of the item.{0}Error: {1}",
                                Environment.NewLine, PackageExplorer.SourceControlHandlerNonPackage.LastError), "Combine");
                            return;
                        }
                    }

                    // Refreshes the status icons of open package scripts before the check-in is
                    // attempted.
                    PackageExplorer.UpdateStatusIconForOpenPackageScripts(true);

                    // Defaults to true, so a file with no entry in ControlledFiles, or a null
                    // entry, still goes to the check-in command. Only a known entry can block it
                    // through CanBeCheckedIn.
                    bool canBeCheckedIn = true;
                    CYDEBEX.ControlledFile cFileToCheckIn = null;

                    // Perform validity check on the checkin operation
                    if (PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(sccfullPath.ToUpper()))
                    {
                        cFileToCheckIn = PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[sccfullPath.ToUpper()];

                        if (null != cFileToCheckIn)
                            canBeCheckedIn = cFileToCheckIn.CanBeCheckedIn;
                    }

                    if (canBeCheckedIn)
                    {
                        // ExecuteActionOnSelectedAnyFile runs SCC_CHECKIN on the single path and
                        // returns true when the action went through. Only then does the editor
                        // reopen follow.
                        if (PackageExplorer.ExecuteActionOnSelectedAnyFile(PeltaVik.CYDEBEX.SFCCIManaged.SCCCOMMAND.SCC_CHECKIN, sccfullPath, activeTSqlDocumentForm, ref applyToAllHasBeenClicked))
                        {
                            if (checkInCompleted)
                            {
                                //ApplyToAll clearly indicates application of the function for all ... 
                                applyToAllHasBeenClicked = true;
                            }

                            // The check-in may take focus away from the editor, so the form is
                            // reopened on sccfullPath to show the file's new state.
                            if (activeTSqlDocumentForm != null)
                            {
                                //At this point we expect the student to have a new focus which is not an TSQL window.
                                //Therefore we need to reopen that document.
                                this.ReopenItemAfterSCCOperation(activeTSqlDocumentForm, applyToAllHasBeenClicked, sccfullPath);
                                success = true;
                            }
                        }
                    }
                    else
                        UIManager.Instance.Update();

                    return;
                }

                // The package route needs the package explorer to have focus, and the next check
                // needs a package to be open.
                if (!hasPackageFocus)
                    return;

                if (null == this.PackageExplorer.Package)
                    return;

                // Otherwise not, because the project might not be opened yet
                if (!this.PackageExplorer.SourceControlHandler.ProjectOpen && !HandleOnFileSCCChangeSCC(false))
                    return;

                if (!this.PackageExplorer.SourceControlHandler.ProjectOpen)
                {
                    MessageBox.Show(this, "Source Control project is not open. Package cannot be checked in.", "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Filled by ExecuteActionOnSelectedObjectBases through its ref parameter, and used
                // by ReopenPackageAfterSCCOperation to restore the tree selection.
                Hashtable selectedNodeStrings = null;

                if (this.PackageExplorer.ExecuteActionOnSelectedObjectBases(PeltaVik.CYDEBEX.SFCCIManaged.SCCCOMMAND.SCC_CHECKIN,
                    false, false, true, null, null, ref applyToAllHasBeenClicked, ref selectedNodeStrings, sccfullPath))
                {
                    this.ReopenPackageAfterSCCOperation(applyToAllHasBeenClicked, selectedNodeStrings);
                    success = true;
                }
            }
            catch (Exception exc)
            {
                // Any exception is handed to StdExceptionProcessing together with the log. The
                // finally block below still runs after it.
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred during item checkin.", this, log, exc);
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions. It refreshes the
                // tools unless the operation succeeded, refreshes the package script icons and the
                // UI, and resets the status text and cursor.
                if (!success)
                    this.UpdateSourceControlTools();

                this.PackageExplorer.UpdateStatusIconForOpenPackageScripts();
                UIManager.Instance.Update();

                // make sure the workspace cursor is back to normal and that the main status is pointed to the nornmal image too

                this.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The attribute routes the "UndoCheckout" toolbar tool here. The toolbar call always
        /// passes false for invokedFromPackageContextMenu.
        /// </summary>
        [UltraToolHandler("UndoCheckout")]
        public void OnFileSCCUndoCheckout(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            this.HandleOnFileSCCUndoCheckout(e, false);
        }

        /// <summary>
        /// Follows the same two-route shape as check-in, but with no provider initialization and no
        /// copy step. A standalone file gets SCC_UNDOCHECKOUT through the non-package handler and
        /// then gets focus back. Otherwise, the selected package nodes get the command and the
        /// package is reopened, or on failure the package script form for the path is focused.
        /// </summary>
        public void HandleOnFileSCCUndoCheckout(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, bool invokedFromPackageContextMenu)
        {
            try
            {
                string tsqlFilePath = string.Empty;
                BaseForm formActive = null;
                bool isUnderLocalProjectFolder = false;
                bool applyToAllHasBeenClicked = false;
                bool hasPackageFocus = false;
                // Unlike check-in, the sixth argument here is false, so the lookup is made with
                // different options than in HandleOnFileSCCCheckIn.
                string sccfulPath = this.FindActiveFocusedOpenNonPackageDocument(ref tsqlFilePath, ref isUnderLocalProjectFolder, ref formActive, false,
                    ref hasPackageFocus, false, false);

                SqlScriptChildForm activeTSqlDocumentForm = formActive as SqlScriptChildForm;

                // The test order differs from check-in, but the condition is the same: a
                // standalone path exists and the package lacks focus. This branch always returns.
                if (!hasPackageFocus && sccfulPath.Length > 0)
                {
                    if (this.PackageExplorer.ExecuteActionOnSelectedAnyFile(PeltaVik.CYDEBEX.SFCCIManaged.SCCCOMMAND.SCC_UNDOCHECKOUT, sccfulPath, activeTSqlDocumentForm, ref applyToAllHasBeenClicked))
                    {
                        //At this point we expect the student to have a new focus which is not an TSQL window.
                        //Therefore we need to reopen that document.
                        this.ReopenItemAfterSCCOperation(activeTSqlDocumentForm, applyToAllHasBeenClicked, sccfulPath);
                    }

                    // When the focused form was not a script editor, any MDI child showing the
                    // same file name gets focus instead. If none exists, focus is left alone.
                    if (activeTSqlDocumentForm == null)
                    {
                        Form form = this.GetMDIChildFromFileName(sccfulPath);

                        if (form != null)
                            form.Focus();
                    }
                    else
                        activeTSqlDocumentForm.Focus();

                    this.UpdateSourceControlTools();
                    return;
                }

                // With no standalone file and no open package, there is nothing to undo.
                if (null == this.PackageExplorer.Package)
                    return;

                Hashtable selectedNodeStrings = null;

                // The same package action as check-in, with SCC_UNDOCHECKOUT. selectedNodeStrings
                // is returned so the reopen can restore the earlier selection.
                if (this.PackageExplorer.ExecuteActionOnSelectedObjectBases(PeltaVik.CYDEBEX.SFCCIManaged.SCCCOMMAND.SCC_UNDOCHECKOUT, false, false, true,
                    null, null, ref applyToAllHasBeenClicked, ref selectedNodeStrings, sccfulPath))
                {
                    // Reopen the package and select items previously selected in the packablescript-package tree, but the script
                    this.ReopenPackageAfterSCCOperation(applyToAllHasBeenClicked, selectedNodeStrings);
                    this.UpdateSourceControlTools();
                    this.PackageExplorer.UpdateStatusIconForOpenPackageScripts();
                }
                else
                {
                    // When the package action fails, focus returns to the package script editor
                    // for that path, if one is open. Otherwise nothing is refreshed.
                    SqlScriptChildForm form = this.GetPackageFormFromFileName(sccfulPath);

                    if (form != null)
                    {
                        form.Focus();
                        this.UpdateSourceControlTools();
                        this.PackageExplorer.UpdateStatusIconForOpenPackageScripts();
                    }
                }
            }
            catch (Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while executing Source Control operation.", this, log, exc);
            }
        }

        /// <summary>
        /// Schedules the status panel reset. A positive delay creates a one-shot
        /// System.Threading.Timer, where a period of -1 turns off repeats: 5 seconds becomes a
        /// callback to InternalResetStatusPanel after 5000 ms. Any pending timer is disposed first
        /// under statusResetLock, so at most one reset waits at a time. A delay of zero or less
        /// resets at once on the calling thread.
        /// </summary>
        public void ResetStatusPanel(int secondsDelay)
        {
            if (secondsDelay > 0)
            {
                lock (statusResetLock)
                {
                    if (null != statusResetTimer)
                    {
                        statusResetTimer.Dispose();
                        statusResetTimer = null;
                    }

                    // The timer callback runs on a thread pool thread, not the UI thread, so
                    // InternalResetStatusPanel gets no UI thread guarantee from this call.
                    statusResetTimer = new System.Threading.Timer(
                        new System.Threading.TimerCallback(InternalResetStatusPanel), null, secondsDelay * 1000, -1);
                }
            }
            else
                InternalResetStatusPanel(null);
        }

        /// <summary>
        /// Will set this application as a foreground window
        /// </summary>
        public void SetAsForegroundWindow()
        {
            try
            {
                // HandleRef keeps this form reachable during the native call. Any exception from
                // bringing the window forward is swallowed.
                PeltaVik.Windows.Win32Api.SetForegroundWindow(new System.Runtime.InteropServices.HandleRef(this, this.Handle));
            }
            catch (Exception)
            { }
        }

        public void UpdateMainStatusPanel(bool asynchronous, string status)
        {
            // A delay of -1 means the text stays until the next update, with no reset scheduled.
            UpdateMainStatusPanel(asynchronous, status, -1);
        }

        /// <summary>
        /// Sets the text of the first status panel. A call made with asynchronous set, or from a
        /// non-UI thread, is posted with BeginInvoke and re-enters with asynchronous false, so the
        /// real work always happens on the UI thread. For example, (false, "Saved", 3) shows
        /// "Saved" at once and clears it after 3 seconds.
        /// </summary>
        public void UpdateMainStatusPanel(bool asynchronous, string status, int resetSecondsDelay)
        {
            if (asynchronous || this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateStatusPanelDelegate(this.UpdateMainStatusPanel), new object[] { false, status, resetSecondsDelay } );
                return;
            }

            // A posted call can arrive after the form has started closing, so the panel is left
            // alone then.
            if (this.IsDisposed || this.Disposing)
                return;

            try
            {
                // Any pending reset is cancelled so an older timer cannot wipe out the new text.
                // The unlocked null test skips the lock in the common case, and the test inside
                // the lock guards against the timer being cleared in between.
                if (null != this.statusResetTimer)
                {
                    lock (this.statusResetLock)
                    {
                        if (null != this.statusResetTimer)
                        {
                            this.statusResetTimer.Dispose();
                            this.statusResetTimer = null;
                        }
                    }
                }

                Infragistics.Win.UltraWinStatusBar.UltraStatusPanel uscStatus = this.ultraStatusBar1.Panels[0];

                uscStatus.Text = status;
                uscStatus.ToolTipText = status;

                // Forces an immediate repaint, so the text shows up even while a long synchronous
                // operation keeps the message loop busy.
                this.ultraStatusBar1.Update();

                // A resetSecondsDelay of 0 passes this test, and ResetStatusPanel then resets the
                // panel at once, replacing the text just set.
                if (-1 != resetSecondsDelay)
                    this.ResetStatusPanel(resetSecondsDelay);
            }
            catch (Exception)
            {
                // Any failure while updating the panel is swallowed, because a status message is
                // not worth failing the caller over.
                return;
            }
        }

        /// <summary>
        /// Refreshes source control status. If a package is open, its modified items must be saved
        /// first or the command is cancelled. Both handlers then reopen their projects, the
        /// package's status is refreshed, and the read-only state of the package file and each
        /// script file is checked again. The finally block always ends with a completion message
        /// box.
        /// </summary>
        [UltraToolHandler("RefreshStatusSCC")]
        public void OnFileSCCRefreshStatusSCC(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            string tsqlFilePath = string.Empty;

            // Assign here in order to enable restore of cursor
            var cursor = Cursor.Current;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                PeltaVik.Packages.Package pkg = this.PackageExplorer.Package;
                if (null != pkg) // if package is open, it HAS TO BE SAVED, alwa
                {
                    // This is serious - when package is opened, we cannot see if pkg tree contains any modified item,
                    // but visual inspection did not reveal any status change - it seems that we don't need to consider item's modified status
                    // here when handling updates on the whole package
                    Hashtable nodesToSave = new Hashtable();
                    Hashtable selectedNodesSuccess = null;

                    // For a package that is not wrapped, the selected branches are gathered into
                    // nodesToSave to test for modified items. For a wrapped package nodesToSave
                    // stays empty, and only pkg.Modified decides.
                    if (!pkg.Wrapped)
                        this.PackageExplorer.PackTree.CollectAllSelectedBranches(ref selectedNodesSuccess, ref nodesToSave, pkg.Wrapped);
                    else
                    {
                        PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx utn = (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx)this.PackageExplorer.PackTree.Nodes[0];
                        // Is true for wrapped packages; just nore that the wrapped package checks itself into SCC as either whole file or zip file
                    }

                    if (this.PackageExplorer.SelectedNodesContainModifiedItems(nodesToSave) || (pkg.Wrapped && pkg.Modified))
                    {
                        if (MessageBox.Show(this, "Changes to package items must be saved before source control status is refreshed. Press OK to save all changes and continue with the status refresh, or Cancel to abort this operation.", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                            return;

                        Cursor.Current = Cursors.WaitCursor;
                        this.UpdateMainStatusPanel(false, "Saving");

                        bool savedModifiedNodes = false;

                        // A package that is not wrapped saves only the collected nodes along with
                        // their documents. A wrapped package is saved as a whole. A failed save
                        // stops the refresh.
                        if (!this.PackageExplorer.Package.Wrapped)
                            savedModifiedNodes = this.SavePackageAndDocuments(false, true, nodesToSave, true, false);
                        else
                            savedModifiedNodes = this.PackageExplorer.SavePackage();

                        if (!savedModifiedNodes)
                            return;
                    }
                }

                bool refreshSCC = false;
                // This lookup overload takes only the script path and returns the standalone file
                // to refresh, or an empty string.
                string sccfullPath = this.FindActiveFocusedOpenNonPackageDocument(ref tsqlFilePath);

                if (sccfullPath.Length > 0 && this.PackageExplorer.SourceControlHandlerNonPackage.ProviderInitialized)
                {
                    string fileRelativePath = IO.PathEx.GetRelativePath(this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, sccfullPath);
                    // The non-package project is reopened only when its provider is initialized
                    // and a standalone file is focused, and the project is located through the
                    // file's path relative to the mapped folder.
                    refreshSCC = this.PackageExplorer.SourceControlHandlerNonPackage.ProjectReOpen(this.Handle, fileRelativePath);

                    // Submitt refresh request only when non-package SCC handler is initialized above
                }

                // When the package handler is initialized, its result replaces the one from the
                // non-package handler, so refreshSCC then reflects the package project alone.
                if (this.PackageExplorer.SourceControlHandler.ProviderInitialized)
                    refreshSCC = this.PackageExplorer.SourceControlHandler.ProjectReOpen(this.Handle);

                if (refreshSCC)
                {
                    // Let user to observe the state (because the above call is synchronous)
                    UpdateStatusPanel("Refreshing source control status of items");
                    this.UpdateMainStatusPanel(false, "Refreshing source control status of items");
                }

                // Runs whether or not either project was reopened.
                this.PackageExplorer.RefreshSCCStatusOfCurrentPackage();

                this.UpdateMainStatusPanel(false, "Validating read-only status of the items");

                // The package file itself is checked only when a package is open and its file path
                // is not empty.
                if (null != this.PackageExplorer.Package && null != this.PackageExplorer.PackageFile && this.PackageExplorer.PackageFile.Length > 0)
                    this.PackageExplorer.ValidateReadOnlyStatusOfLockedFile(this.PackageExplorer.PackageFile);

                // Reset the readonly status of the files in packages (because the user may check it out/in from outside of Combine)
                Hashtable nodesForSave = new Hashtable();

                if (null != this.PackageExplorer.Package)
                {
                    // Only packages that are not wrapped have separate script files.
                    // CreateFlatCollectionOfNodes fills nodesForSave with the package's scripts
                    // keyed by their id strings.
                    if (!this.PackageExplorer.Package.Wrapped && this.PackageExplorer.CreateFlatCollectionOfNodes(null, nodesForSave, true))
                    {
                        if (null != nodesForSave && nodesForSave.Count > 0)
                        {
                            ICollection cidKeys = nodesForSave.Keys;
                            foreach (string cid in cidKeys)
                            {
                                PeltaVik.Packages.PackableSqlScript pss = (PeltaVik.Packages.PackableSqlScript)nodesForSave[cid];

                                // Entries without a script or without a path on disk have no file
                                // to check, so they are skipped.
                                if (pss == null || pss.FullPath.Length == 0)
                                    continue;

                                this.PackageExplorer.ValidateReadOnlyStatusOfLockedFile(pss.FullPath);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while refreshing source control status.", this, log, exc);
                return;
            }
            finally
            {
                // Cleanup has its own try so a failure while finishing is logged rather than
                // thrown out of the command. The cursor is restored before the modal message box.
                try
                {
                    this.UpdateMainStatusPanel(false, "Ready");
                    this.UpdateStatusPanel("Ready");
                    Cursor.Current = cursor;
                    MessageBox.Show(this, "Source control status refresh completed.", "Refresh Completed",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.UpdateSourceControlTools();
                }
                catch (Exception exc)
                {
                    PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while finishing refreshing source control status.", this, log, exc);
                }
            }
        }

        /// <summary>
        /// The toolbar version passes true to HandleOnFileSCCChangeSCC. Check-in calls the same
        /// method with false when it needs a project opened.
        /// </summary>
        [UltraToolHandler("ChangeSCC")]
        public void OnFileSCCChangeSCC(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            this.HandleOnFileSCCChangeSCC(true);
        }

        /// <summary>
        /// Opens external app to handle source control operations, if any
        /// </summary>
        [UltraToolHandler("RunScc")]
        public void OnFileSCCRunSCC(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Uses the open package's file as the target, and an empty string when no package is
            // open. Providers that cannot start without a project also require an open package and
            // an open project, or the command stops with a warning.
            try
            {
                string fileToPerformOperationOn = string.Empty;

                if (null != this.PackageExplorer.Package)
                    fileToPerformOperationOn = this.PackageExplorer.PackageFile;

                var sceHandler = this.PackageExplorer.SourceControlHandler;
                if (null != sceHandler)
                {
                    if (!sceHandler.ProviderCanBeLaunchedWithoutProject)
                    {
                        if (string.IsNullOrEmpty(fileToPerformOperationOn) || !sceHandler.ProjectOpen)
                        {
                            MessageBox.Show(this, "The selected SCC provider can only be launched when a controlled Package is open.", "Combine",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // The array always holds exactly one entry, and that entry is an empty string
                    // when no package is open.
                    string[] itemsToCheckOutToday = new string[] { fileToPerformOperationOn };
                    sceHandler.SccRunSccManaged(itemsToCheckOutToday, this.Handle);
                }
            }
            catch (Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while starting Source Control client.", this, log, exc);
            }
        }

        [UltraToolHandler("fileOpenPackageSCC")]
        public void OnOpenPackageFromSourceControl(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Any open package is closed first, after the user confirms, and any open source
            // control project is closed as well. The dialog then picks server, project, local
            // folder and package file. The package explorer is shown before it loads the package,
            // with OnSaveChildScriptFormDoc passed in for saving child script documents.
            try
            {
                if (this.PackageExplorer != null && this.PackageExplorer.PackageFile.Length > 0)
                {
                    if (MessageBox.Show("Current Package must be closed prior to opening a package from source control store.", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        return;
                    this.OnFileClosePackage(e);
                }

                if (this.PackageExplorer.SourceControlHandler.ProjectOpen)
                {
                    UpdateMainStatusPanel(false, "Closing source control project");
                    // If the project cannot be closed, the command stops without a message, and
                    // the finally block resets the status.
                    if (!this.PackageExplorer.SourceControlHandler.SccCloseProjectManaged())
                        return;
                }

                OpenPackageFromSCCDialog dlg = new OpenPackageFromSCCDialog(this.PackageExplorer.SourceControlHandler);
                DialogResult res = dlg.ShowDialog(this);

                // Loading happens only when the dialog returns OK and names a package file.
                if (DialogResult.OK == res && dlg.PackageFile.Length > 0)
                {
                    UpdateMainStatusPanel(false, "Opening Package from Source Control");
                    this.OnViewPackageExplorer(null);
                    this.PackageExplorer.OpenPackageFromSCC(dlg.LocalFolder,
                        dlg.SourceControlServer, dlg.SourceControlProject, dlg.PackageFile, this.OnSaveChildScriptFormDoc);
                }
            }
            catch (Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while opening package from source control.", this, log, exc);
            }
            finally
            {
                this.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        [UltraToolHandler("SccHistory")]
        public void OnFileSccHistory(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            this.HandleOnFileSccHistory(e, false);
        }

        /// <summary>
        /// Chooses the handler by focus. With package focus and no focused file, a package that is
        /// not wrapped uses the path of the first selected tree node, and a wrapped package uses
        /// the package file. Without package focus, the non-package handler gets the found path. An
        /// empty path shows no history at all, and focus always returns to the main window
        /// afterwards.
        /// </summary>
        public void HandleOnFileSccHistory(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, bool invokedFromPackageContextMenu)
        {
            try
            {
                string tsqlFilePath = string.Empty;
                bool isUnderLocalProjectFolder = false;
                BaseForm formActive = null;
                bool hasPackageFocus = false;
                string scchfullPath = this.FindActiveFocusedOpenNonPackageDocument(ref tsqlFilePath, ref isUnderLocalProjectFolder, ref formActive,
                    false, ref hasPackageFocus, false, false);

                CYDEBEX.SFCCIManaged sceHandler = null;

                if (hasPackageFocus)
                {
                    if (null == this.PackageExplorer.Package)
                        return;

                    sceHandler = this.PackageExplorer.SourceControlHandler;

                    if (scchfullPath.Length == 0)
                    {
                        if (!this.PackageExplorer.Package.Wrapped)
                        {
                            // GetSelectedPackageNodes is called up to three times here, and only
                            // the first selected node is used.
                            if (scchfullPath.Length == 0 && null != this.PackageExplorer.GetSelectedPackageNodes() && this.PackageExplorer.GetSelectedPackageNodes().Count > 0)
                            {
                                bool isFolder = false;
                                PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx utn = (PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx)this.PackageExplorer.GetSelectedPackageNodes()[0];
                                string fullPathNode = utn.GetFullPathOfCurrentNode(ref isFolder);
                                // The package root node counts as a folder, but it is treated as a
                                // file, so its own file's history can be shown. Other folder nodes
                                // leave the path empty.
                                if (isFolder && utn.ObjectBase is PeltaVik.Packages.Package)
                                    isFolder = false;
                                if (!isFolder && fullPathNode.Length > 0)
                                    scchfullPath = fullPathNode;
                            }
                        }
                        else
                        {
                            if (null == this.PackageExplorer.PackageFile || this.PackageExplorer.PackageFile.Length == 0)
                                return;

                            scchfullPath = this.PackageExplorer.PackageFile;
                        }
                    }
                }
                else
                    sceHandler = this.PackageExplorer.SourceControlHandlerNonPackage;

                // SccHistoryManaged is called only when a path was found. A false result shows the
                // handler's LastError as a warning.
                if (scchfullPath.Length > 0 && !sceHandler.SccHistoryManaged(new string[] { scchfullPath }, this.Handle))
                    MessageBox.Show(this, string.Format("Failed to display file history.{0}Error: {1}", Environment.NewLine, sceHandler.LastError), "Combine",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while comparing file versions.", this, log, exc);
            }
            finally
            {
                // Runs even on early returns, so the main window takes focus back from whatever
                // the history call opened.
                this.Focus();
            }
        }

        /// <summary>
        /// The attribute routes the "SccCompare" toolbar tool to HandleOnFileSccCompare, passing
        /// false for invokedFromPackageContextMenu.
        /// </summary>
        [UltraToolHandler("SccCompare")]
        public void OnFileSccCompare(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            this.HandleOnFileSccCompare(e, false);
        }
    }
}
