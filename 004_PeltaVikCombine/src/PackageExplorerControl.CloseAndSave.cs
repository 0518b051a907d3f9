/*
 * Handles closing, saving and Save As for the package shown in the explorer tree, along with
 * source control clean-up on dispose. ClosePackage collects the package's open script documents,
 * may offer to save them and the package, closes their windows, detaches the package's events and
 * clears the tree's store manager. SavePackage copies edited script text into wrapped packages,
 * then saves each package store and optionally the source control file. SavePackageAs picks a new
 * file name, copies the script files of an unwrapped package into the new folder and saves there,
 * putting back the old file names if the save fails. The copy tool and Save As share
 * YesNoAllCancelMessageBox, whose returned button value drives the later prompts.
 */
namespace PeltaVik.Combine
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;

	using log4net;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinTree;
	using Infragistics.Win.UltraWinToolbars;

    using PeltaVik.Packages;
    using PeltaVik.Stores;
    using PeltaVik.Diagnostics;
    using PeltaVik.UI.UltraTreeExs;
    using PeltaVik.UI.UltraToolbarExs;
    using PeltaVik.UI.MessageBoxExs;
    using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
    using PeltaVik.CYDEBEX;
    using PeltaVik.Security;
    using PeltaVik.Combine.Documents;

	/// <summary>
    /// Summary description for PackageExplorer.
	/// </summary>
    public partial class PackageExplorerControl : BaseUserControl
	{
		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit dispose. The source control close
			// below runs on both paths.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}

            // Runs before base.Dispose, while the control and its handlers still exist.
            this.CloseScc();
            
			base.Dispose( disposing );
		}

        /// <summary>
        /// Closes the source control projects of both handlers before either one is released. Null
        /// handlers are skipped, and any exception is swallowed, so Dispose always reaches
        /// base.Dispose.
        /// </summary>
        public void CloseScc()
        {
            try {
                if (null != SourceControlHandler)
                {
                    SourceControlHandler.SccCloseProjectManaged();
                }
                if (null != SourceControlHandlerNonPackage)
                {
                    SourceControlHandlerNonPackage.SccCloseProjectManaged();
                }
                if (null != SourceControlHandler)
                {
                    SourceControlHandler.Release();
                }
                if (null != SourceControlHandlerNonPackage)
                {
                    SourceControlHandlerNonPackage.Release();
                }
            }
            catch{ }
        }

		#endregion // Dispose

        #region Method Definitions

        #region ClosePackage

        /// <summary>
        /// Close the open package.
        /// </summary>
        /// <returns>
        /// A boolean value indicating whether or not the package was closed.  <see langword="true"/> means that the package was closed;
        /// <see langword="false"/> means that there is no open package, or the user cancelled.
        /// </returns>
        public bool ClosePackage()
        {
            // Calls the single-argument overload with promptToSave set to true.
            return this.ClosePackage(true);
        }

        /// <summary>
        /// Close the open package, prompting the user to save or cancel any outstanding changes.
        /// </summary>
        /// <param name="promptToSave">Whether or not to prompt the user to save any pending changes.</param>
        /// <param name="closeSCCProject">Whether or not to close the source control project.</param>
        /// <returns>
        /// A boolean value indicating whether or not the package was closed.  <see langword="true"/> means that the package was closed;
        /// <see langword="false"/> means that there is no open package, or the user cancelled.
        /// </returns>
        public bool ClosePackage(bool promptToSave, bool closeSCCProject)
        {
            try
            {
                // A local copy of the package. It is used to detach its events and to ask about
                // saving after the documents are closed.
                Package p = Package;
                if (null != p)
                {
                    // The finally block always puts the cursor back to Default, on both success
                    // and failure.
                    Cursor.Current = Cursors.WaitCursor;

                    // Collect the documents up into a collection so that we're not modifying it as we go through it.
                    OpenDocumentCollection col = new OpenDocumentCollection();
                    bool hasDirty = false;
                    // Only package script documents are collected. hasDirty is set if at least one
                    // of them is modified, and it decides whether the save-changes form appears.
                    foreach (OpenDocument doc in DocumentManager.Instance.Documents)
                    {
                        if (doc is PackableSqlScriptOpenDocument)
                        {
                            col.Add(doc);
                            if (doc.Modified) hasDirty = true;
                        }
                    }

                    // If we're asked to prompt the user to save and there are dirty documents, do so.
                    if (promptToSave)
                    {
                        if (hasDirty)
                        {
                            Cursor.Current = Cursors.Default;
                            // The form is limited to package script documents. Cancel returns
                            // false before any window has been closed.
                            SaveChangesForm form = new SaveChangesForm(typeof(PackableSqlScriptOpenDocument));
                            if (DialogResult.Cancel == form.ShowDialog(this.TopLevelControl))
                            {
                                return false;
                            }
                        }
                    }

                    // The wait cursor comes back after the dialog, because the dialog needed the
                    // default cursor.
                    Cursor.Current = Cursors.WaitCursor;

                    // Close all open documents for the packages.
                    foreach (OpenDocument doc in col)
                    {
                        // The form is looked up first and the document removed next; the window is
                        // closed last.
                        Form form = DocumentManager.Instance.GetForm(doc);
                        DocumentManager.Instance.RemoveDocument(doc);
						bool alreadyClosed = false;
						// Only when not prompting is a script window closed through Close(true).
						// Every other form, and every form when prompting, gets a plain Close.
						if ((form is SqlScriptChildForm) && (!promptToSave) )
						{
							SqlScriptChildForm sform = form as SqlScriptChildForm;

							if (sform != null)
							{
								sform.Close(true);
								alreadyClosed = true;
							}
						}
						if (!alreadyClosed)
						{
							form.Close();
						}
                    }
                    // The collection held only references for the loop and is not needed after it.
                    col.Clear();
                    
                    // Prompt to save if the package has been modified.
                    if (promptToSave && p.DescendantsModified)
                    {
                        Cursor.Current = Cursors.Default;
                        // By this point the script windows are already closed. Yes saves and stops
                        // with false if that save fails, No closes without saving, and Cancel
                        // returns false with the package still loaded.
                        string message = string.Format("Save changes to package '{0}'?", p.Name);
                        DialogResult res = MessageBox.Show(message, "Save Package?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        Cursor.Current = Cursors.WaitCursor;

                        if (DialogResult.Yes == res)
                        {
                            if (!this.SavePackage())
                                return false;
                        }

                        if (DialogResult.Cancel == res)
                        {
                            return false; 
                        }
                    }
                   
                    if(null != p)
                    {
                        // Detaches this control's handlers so the closed package no longer calls
                        // back into the explorer.
                        p.ItemModified -= new ObjectBase.ItemModifiedHandler(this.Package_ItemModified);
                        p.BeforeItemModified -= new ObjectBase.BeforeItemModifiedHandler(this.Package_BeforeItemModified);
                    }
                    // With no store manager, a later SavePackage call returns true at once without
                    // writing anything.
                    this.ultraTree.StoreManager = null;
                    // The project is closed only on request. The controlled file list is reset in
                    // either case.
                    if (closeSCCProject)
                    {
                        SourceControlHandler.SccCloseProjectManaged();
                    }
                    SourceControlHandler.ResetControlledFiles();
                }
                // Also reached when no package is open, so that case returns true as well.
                return true;
            }
            catch (Exception exception)
            {
                // Errors are logged and reported through the standard handler. The caller sees
                // false, as if the close was cancelled.
                Lawg.StdExceptionProcessing("Error occurred while closing the package.", this, log, exception);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion // ClosePackage

        #region SavePackageAs

        /// <summary>
        /// Saves the package under a new file name.
        /// </summary>
        public bool SavePackageAs(bool saveUnderFolderMap)
        {
            // Save As needs both a loaded package and a current file name.
            if (Package == null || PackageFile == null)
            {
                return false;
            }

            // Both names are kept so they can be put back if the later save fails or throws.
            string oldPackageFile = this.PackageFile;
            string oldPackageFileName = Package.PackageFileName;
            try
            {
                if (saveUnderFolderMap)
                {
                    // An empty mapped folder means there is nowhere to bind to, so the user is
                    // told to configure it and nothing changes.
                    if (SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder.Length == 0)
                    {
                        string mess = string.Format("Your source control folder mapping settings are not available, and are required to connect to the source control provider.{0} Please go to Tools - Options - Source Control, and configure the Folder Mapping option.", Environment.NewLine);
                        MessageBox.Show(this, mess, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }
                }

                // Overwrite prompts come from the dialog itself. Choosing the open package file is
                // refused separately in the loop below.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.AddExtension = true;
                dialog.CheckPathExists = true;
                dialog.CreatePrompt = false;
                dialog.OverwritePrompt = true;
                dialog.Filter = MainForm.PackageFilter;
                if (saveUnderFolderMap)
                {
                    dialog.InitialDirectory = SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder; 
                    // The current file name is proposed inside the mapped folder. For example, a
                    // package at C:\Old\Orders with mapped folder D:\Map proposes D:\Map\Orders.
                    dialog.FileName = Path.Combine(SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, Path.GetFileName(this.PackageFile)); 
                }
                else
                {
                    // Use the packages folder if package path is not set.
                    string defaultPath = string.Empty;
                    // Falls back to MyPackagesFolder when the settings instance is missing or its
                    // default path is null or empty.
                    if (PackageSettings.Instance != null)
                        defaultPath = PackageSettings.Instance.DefaultPackagePath;

                    if (defaultPath == null || defaultPath.Length == 0)
                        defaultPath = PackageSettings.MyPackagesFolder;

                    dialog.FileName = Path.Combine(defaultPath, Path.GetFileName(this.PackageFile));
                }

                // Pending package and document changes are saved before the name is chosen. A
                // failed or cancelled save ends Save As with false.
                if (!MainForm.Instance.SavePackageAndDocuments())
                    return false;

                // Repeats until a name is accepted or the user cancels. Picking the open file
                // itself (compared case-insensitively) asks again. Picking a name outside the
                // required mapped folder shows the copy message, and OK on that message also just
                // shows the dialog again.
                for (; ; )
                {
                    if (DialogResult.OK != dialog.ShowDialog(this))
                        return false;

                    if (string.Compare(this.PackageFile, dialog.FileName, true) == 0)
                    {
                        DialogResult res = MessageBox.Show(this, "Cannot overwrite the open Package file, please select a different file name or folder.", "Combine", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                        if (DialogResult.Cancel == res)
                            return false;
                    }
                    else if ( ! saveUnderFolderMap
                        || IsSubFile(dialog.FileName, SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder) )
                    {
                        break;
                    }
                    else
                    {
                        string mess = string.Format("Selected package name does not reside under the source control mapped folder '{1}'. In order to bind the package to the source control, it is necessary to copy the package from its current location to the mapped folder. Would you like to do this now?{2}{2}{0}",
                            dialog.FileName,
                            SourceControlHandler.EnvironmentSettings.SelectedAnyFileMappingLocalFolder,
                            Environment.NewLine);
                        DialogResult res = MessageBox.Show(this,
                            mess,
                            "Combine", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                        if (DialogResult.Cancel == res)
                            return false;
                    }
                }

                Cursor.Current = Cursors.WaitCursor;

                // The source control project is closed before the package moves to its new file.
                if (SourceControlHandler.ProjectOpen)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Closing Source Control Project");
                    SourceControlHandler.SccCloseProjectManaged();
                }

                MainForm.Instance.UpdateMainStatusPanel(false, "Copying Package Items");

                // A wrapped package only takes the new name and is written by SavePackage below.
                // An unwrapped package also has its script files copied to the new folder.
                if (Package.Wrapped)
                {
                    this.PackageFile = dialog.FileName;
                    Package.PackageFileName = dialog.FileName;
                }
                else
                {
                    // Filled with every node. Its values are read below as PackableSqlScript, and
                    // null ones are skipped.
                    Hashtable nodes = new Hashtable();
                    this.CreateFlatCollectionOfNodes(null, nodes, true);
                   
                    // outputFolder holds the old package folder, read before the file name changes
                    // at the next assignments.
                    string outputFolder = Path.GetDirectoryName(Package.PackageFileName);
                    // Strips a trailing separator so both folders have the same form for the
                    // Replace below. A package at the root, such as C:\Orders, gives C:\, which
                    // becomes C:.
                    if (outputFolder.Length > 0)
                    {
                        if (outputFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            outputFolder = outputFolder.Substring(0, outputFolder.Length - Path.DirectorySeparatorChar.ToString().Length);
                        }
                    }
                    Package.PackageFileName = dialog.FileName;
                    this.PackageFile = dialog.FileName;

                    // Holds the last answer. Once it is Yes to All or No to All, no further
                    // replace prompts are shown.
                    string YesNoAll = string.Empty;

                    // inputFolder holds the new package folder, read after the file name was
                    // changed.
                    string inputFolder = Path.GetDirectoryName(Package.PackageFileName);
                    if (inputFolder.Length > 0)
                    {
                        if (inputFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            inputFolder = inputFolder.Substring(0, inputFolder.Length - Path.DirectorySeparatorChar.ToString().Length);
                        }
                    }

                    foreach (string key in nodes.Keys)
                    {
                        PackableSqlScript script = (PackableSqlScript)nodes[key];
                        if (null == script)
                            continue;

                        string fromFile = script.FullPath;
                        // Replace turns a path under the new folder into the same relative path
                        // under the old one. In this loop fromFile is the destination and toFile
                        // the source. For example, with old C:\Old and new D:\New,
                        // D:\New\Scripts\a gives C:\Old\Scripts\a. The replacement is
                        // case-sensitive and applies to every occurrence.
                        string toFile = fromFile.Replace(inputFolder, outputFolder);

                        // A prompt is needed only when the source and destination differ and both
                        // already exist.
                        if (string.Compare(fromFile, toFile, true) != 0 && File.Exists(fromFile) && File.Exists(toFile))
                        {
                            // do file attributes, check for read-only
                            System.IO.FileAttributes attributes = File.GetAttributes(fromFile);
                            bool isReadOnly = (attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly;

                            if (string.Compare(YesNoAll, "Yes to All", true) != 0 && string.Compare(YesNoAll, "No to All", true) != 0) // prompt
                            {
                                string withOut = string.Empty;
                                if (isReadOnly)
                                {
                                    withOut = " and it is write-protected";
                                }
								string text = string.Format("The file already exists{2}.{0}Would you like to replace the existing file with the package item?{0}{0}{1}",
                                    Environment.NewLine,
                                    fromFile,
                                    withOut);
                                Cursor.Current = Cursors.Default;
                                // The existing destination file is the one shown. An empty result
                                // from a failed box counts as neither yes nor all, so the next
                                // conflict prompts again.
                                YesNoAll = this.YesNoAllCancelMessageBox("Confirm File Replace", text, false);
                                Cursor.Current = Cursors.WaitCursor;
                            }

                            // Yes deletes the destination, clearing its read-only flag first, so
                            // the copy below takes place. No keeps the existing file.
                            if (string.Compare(YesNoAll, "Yes to All", true) == 0 || string.Compare(YesNoAll, "Yes", true) == 0) // delete it first
                            {
                                if (isReadOnly)
                                    File.SetAttributes(fromFile, System.IO.FileAttributes.Normal);
                                File.Delete(fromFile);
                            }
                        }

                        // A copy happens only when the destination is missing and the source
                        // exists. The destination folder is created when needed, and the copy's
                        // read-only flag is cleared.
                        if (!(File.Exists(fromFile) && File.Exists(toFile)))  // now do it!
                        {
                            if ( File.Exists(toFile) )
                            {
                                if (!Directory.Exists(Path.GetDirectoryName(fromFile)))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(fromFile));
                                }
                                File.Copy(toFile, fromFile);

                                if (File.Exists(fromFile))
                                {
                                    System.IO.FileAttributes attributes = File.GetAttributes(fromFile);
                                    bool isReadOnly = (attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly;
                                    if (isReadOnly)
                                        File.SetAttributes(fromFile, System.IO.FileAttributes.Normal);    // just in case.
                                }
                            }
                        }
                    }
                }

                // Resets the package file's attributes to Normal so that the save below can
                // overwrite it.
                if (File.Exists(this.PackageFile))
                {
                    File.SetAttributes(this.PackageFile, System.IO.FileAttributes.Normal);    // just in case.
                }

                // When this save fails or is cancelled, the package goes back to its old file and
                // Save As reports failure.
                if (!this.SavePackage(false))
                {
                    // Both names go back to their old values. Copied script files stay where they
                    // were copied.
                    this.PackageFile = oldPackageFile;
                    Package.PackageFileName = oldPackageFileName;
                    return false;
                }

                // This is necessary to unbind items from the project,
                // so that the dbs file can be overwritten while the package is closed.
                if (SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen)
                {
                    // Unbinding runs only when the provider is initialized and a project is open.
                    this.UnbindPackage(true, false, false);
                }

                // The source control file is deleted, and then the package's status is refreshed
                // for its new location.
                DeletePackageSCC();
                this.RefreshSCCStatusOfCurrentPackage(PackageExplorerControl.SourceControlRefreshType.Package);

                return true;
            }
            catch (Exception exception)
            {
                Lawg.StdExceptionProcessing("Error occurred while saving the package to a different location.", this, log, exception);
                // Each name is restored only if it differs from the saved value, compared
                // case-insensitively.
                if (string.Compare(oldPackageFile, this.PackageFile, true) != 0)
                    this.PackageFile = oldPackageFile;
                if (string.Compare(oldPackageFileName, Package.PackageFileName, true) != 0)
                    Package.PackageFileName = oldPackageFileName;
                return false;
            }
            finally
            {
                // The status text and cursor are reset on every exit, including the early returns
                // after the dialog.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion // SavePackageAs

        #region SavePackage

        /// <summary>
        /// Saves the package to the database SCC file this.PackageFile
        /// </summary>
        public bool SavePackage()
        {
            // The plain save also writes the source control file.
            bool saveSCCFile = true;
            return this.SavePackage(saveSCCFile);
        }

        /// <summary>
        /// Returns true with nothing done when no package is loaded, when it is wrapped, or when it
        /// is not modified. Otherwise it saves without the source control file and with
        /// setPackageModifiedOnly set. Failures are logged and shown in an exception box, then
        /// false is returned.
        /// </summary>
        protected bool AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS()
        {
            try
            {
                if (null == this.Package)
                    return true;
                if (this.Package.Wrapped)
                    return true;
                if (!this.Package.Modified)
                    return true;
                MainForm.Instance.UpdateMainStatusPanel(false, "Saving package");
                return this.SavePackage(false, true);
            }
            catch(Exception e)
            {
                Lawg.Error(log, e);
                Microsoft.SqlServer.MessageBox.ExceptionMessageBox box = new Microsoft.SqlServer.MessageBox.ExceptionMessageBox(e);
                box.Caption = "Failed to Save Package";
                box.Show(this);
                return false;
            }
            finally
            {
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            }
        }

        /// <summary>
        /// Saves the package to the database SCC file this.PackageFile
        /// </summary>
        public bool SavePackage(bool saveSCCFile)
        {
            // Delegates with setPackageModifiedOnly set to false.
            return this.SavePackage(saveSCCFile, false);
        }

        /// <summary>
        /// Returns true with nothing saved when no package is loaded.
        /// </summary>
        public bool SavePackage(bool saveSCCFile, bool setPackageModifiedOnly)
        {
            if (null == this.Package)
                return true;

            // The package's own file name is synced to the explorer's before any store writes.
            this.Package.PackageFileName = this.PackageFile;

            ControlledFile file = this.CurrentControlledFile;
            // Checkout is offered only for a controlled file that is in an open project, not
            // checked out by this user, and can be checked out. Cancel returns false, so callers
            // see that the save was not done.
            if (file != null && this.SourceControlHandler.ProjectOpen)
            {
                if (file.IsControlled)
                {
                    if (!file.IsCheckedOutByMe)
                    {
                        if (file.CanBeCheckedOut)
                        {
                            DialogResult rlt = MessageBox.Show(this, "Would you like to checkout the package before saving?", "Confirm", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            if (rlt == DialogResult.Cancel)
                                return false;

                            if (rlt == DialogResult.Yes)
                            {
                                bool res = this.CheckoutPackage("Saving package", false);
                                // Answering No after a failed checkout returns true without
                                // saving, so callers carry on as if the save had succeeded.
                                if (!res && MessageBox.Show(this, "Package checkout failed. Are you sure you want to save the package?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return true;
                            }
                        }
                        else
                        {
                            // A file marked deleted that cannot be checked out is saved without a
                            // prompt.
                            if (!file.IsDeleted)
                                if (MessageBox.Show(this, "This package cannot be checked out. Are you sure you want to save the package?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return true;
                        }
                    }
                }
            }

            // The previous cursor is restored in the finally block below.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Stops the save when the package file's read-only check fails.
            if (!SqlScriptChildForm.CheckFileReadOnlyPropertyOnSave(this.PackageFile, "package"))
                return false;

            // For wrapped packages, the text of each modified open script window is written into
            // the matching tree script. The store save then includes unsaved editor changes. The
            // text is assigned only when it differs.
            if (this.Package.Wrapped)
            {
                // Store any modifications of package scripts that are open in script windows.
                foreach (Form form in MainForm.Instance.MdiChildren)
                {
                    SqlScriptChildForm scriptForm = form as SqlScriptChildForm;
                    if (null != scriptForm)
                    {
                        PackableSqlScriptOpenDocument doc = scriptForm.Document as PackableSqlScriptOpenDocument;
                        if (null != doc && doc.Modified)
                        {
                            if (null != doc.Script)
                            {
                                // The tree node is found through the script's key. Windows whose
                                // script has no node, or whose node holds another object type, are
                                // skipped.
                                UltraTreeNodeEx nd = this.GetNodeByKey(doc.Script.Key.ToString()) as UltraTreeNodeEx;
                                if (null != nd)
                                {
                                    ObjectBaseTreeNodeEx tnd = nd as ObjectBaseTreeNodeEx;
                                    if ((null != tnd) && (tnd.ObjectBase is PackableSqlScript))
                                    {
                                        PackableSqlScript docScript = tnd.ObjectBase as PackableSqlScript;
                                        if (string.Compare(docScript.Text, scriptForm.EditorDocumentText) != 0)
                                        {
                                            docScript.Text = scriptForm.EditorDocumentText;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // for performance profiling..
            long ticks = HiResTimer.Ticks;

            // Tree repainting is suspended while stores save. EndUpdate in the finally block
            // resumes it on every exit from this try.
            ultraTree.BeginUpdate();
            try
            {
                // Cleared by ClosePackage, so a closed package saves nothing and reports success.
                if (null == this.ultraTree.StoreManager)
                    return true;

                int i = 0;
                int count = this.ultraTree.StoreManager.Stores.Count;
                // The index is advanced by hand so that Retry, through continue, saves the same
                // store again. Only PackageFileStore entries are saved.
                while (i < count)
                {
                    StoreBase store = this.ultraTree.StoreManager.Stores[i];
                    if (store is PackageFileStore)
                    {
                        try
                        {
                            store.Save();
                            // A normal save clears the modified flags below the stored object. The
                            // auto-save path clears only the package's own Modified flag.
                            if (!setPackageModifiedOnly)
                            {
                                store.StoredObjectBase.DescendantsModified = false;
                            }
                            else
                            {
                                this.Package.Modified = false;
                            }
                            // The file is added to recent history only if it exists after the
                            // save.
                            if (File.Exists(PackageFile))
                                GeneralSettings.Instance.AddToRecentPackagesHistory(PackageFile);
                        }
                        catch (Exception ex)
                        {
                            Lawg.Error(log, ex);
                            string message = string.Format("Unable to save package to {0}: {1}", store.DisplayName, Lawg.GetExceptionMessages(ex));
                            // Retry loops on the same store. Cancel returns false, and the stores
                            // after it are left unsaved.
                            DialogResult res = MessageBox.Show(this, message, "Unable to Save", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                            if (DialogResult.Retry == res)
                                continue;
                            else
                                return false;
                        }
                    }
                    i++;
                }
                // The source control file is written only after every package store saved without
                // error.
                if (saveSCCFile)
                    return SavePackageSCC(true);
                return true;
            }
            catch (Exception ex)
            {
                Lawg.StdExceptionProcessing("Error occurred while saving the package.", this, log, ex);
                return false;
            }
            finally
            {
                ultraTree.EndUpdate();
                // The elapsed time is logged even when the save failed or returned early inside
                // the try.
                Lawg.Info(log, "Saved '{0}' in {1:0.000} seconds.", Path.GetFileName(this.PackageFile), HiResTimer.Seconds(ticks));
                Cursor.Current = cursor;
            }
        }

        #endregion // SavePackage

        #region Appearance Utilities

        /// <summary>
        /// Update all the custom tree appearance settings based on the passed in argument.
        /// </summary>
        protected override void Colors256(Boolean is256)
        {
            // In 256-colour mode the tree and toolbars use a reset appearance with alpha blending
            // off. Otherwise a clone of origAppearance is applied, so later changes to the tree's
            // appearance do not alter the stored original.
            if (is256)
            {
                this.ultraTree.Appearance.Reset();
                this.ultraTree.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;

                this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.VisualStudio2005;
                this.toolbarsManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
            }
            else
            {
                this.ultraTree.Appearance = origAppearance.Clone() as Infragistics.Win.Appearance;
                this.ultraTree.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;

                this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
                this.toolbarsManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
            }
        }

        #endregion // Appearance Utilities

        #region Tree Utilities

        /// <summary>
        /// Returns true for both Checked and Indeterminate nodes. Returns false for a null object
        /// or when no node has its key.
        /// </summary>
        protected bool IsItemChecked(ObjectBase ob)
        {
            if (null != ob)
            {
                string key = ob.Key.ToString();
                UltraTreeNode node = this.ultraTree.GetNodeByKey(key);
                if (null != node)
                {
                    return CheckState.Unchecked != node.CheckedState;
                }
            }
            return false;
        }
        #endregion // Tree Utilities

        #region Tool Handlers/UI Logic
        [UltraToolHandler("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e)
        {
            try
            {
                // Any label edit in progress is ended before the selection is copied.
                this.ultraTree.EndLabelEdit();
                // For unwrapped packages, the selection is sorted by position and its modified
                // open scripts are saved before their text is loaded. A failed or cancelled save
                // skips the copy. For wrapped packages the user is only offered a package save,
                // and the copy goes ahead whatever the answer.
                if (!this.Package.Wrapped)
                {
                    if (null != this.ultraTree.SelectedNodes)
                    {
                        this.ultraTree.SelectedNodes.SortByPosition();
                    }
                    if (!this.SaveSelectedNodes(this.ultraTree.SelectedNodes))
                    {
                        return;
                    }
                    this.LoadTextForNodes(this.ultraTree.SelectedNodes);
                }
                else if (this.PackageSelectedNodesContainModifiedScriptsOpenedInEditor)
                {
                    string message = "The package has been modified, would you like to save it?";
                    if (DialogResult.Yes == MessageBox.Show(this, message, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        this.SavePackage();
                    }
                }
                this.ultraTree.CopySelectedObjectBases();
                this.UpdateTools();
            }
            catch (Exception exception)
            {
                // Errors are logged only. Nothing is shown to the user.
                Lawg.Error(log, exception);
            }
        }

        /// <summary>
        /// Calls the next overload with allowCancel set to true.
        /// </summary>
        private bool SaveSelectedNodes(SelectedNodesCollection selectedNodes)
        {
            bool allowCancel = true;
            return this.SaveSelectedNodes(selectedNodes, allowCancel);
        }
        /// <summary>
        /// Calls the full overload with saveWithoutPrompting set to false.
        /// </summary>
        private bool SaveSelectedNodes(SelectedNodesCollection selectedNodes, bool allowCancel)
        {
            bool saveWithoutPrompting = false;
            return this.SaveSelectedNodes(selectedNodes, allowCancel, saveWithoutPrompting);
        }
        /// <summary>
        /// Returns false if the flat collection cannot be built, on Cancel, or if any save fails.
        /// Otherwise it returns true. Hashtable order is not defined, so prompts do not follow tree
        /// order.
        /// </summary>
        private bool SaveSelectedNodes(SelectedNodesCollection selectedNodes, bool allowCancel, bool saveWithoutPrompting)
        {
            Hashtable nodes = new Hashtable();
            ObjectBaseCollection obc = new ObjectBaseCollection(selectedNodes.Count);
            foreach (ObjectBaseTreeNodeEx nd in selectedNodes)
            {
                obc.Add(nd.ObjectBase);
            }
            if (!this.CreateFlatCollectionOfNodes(obc, nodes, true))
                return false;

            string YesNoAll = string.Empty;
            // Starting with Yes to All saves every modified script without asking.
            if (saveWithoutPrompting)
                YesNoAll = "Yes to All";
            
            foreach (string key in nodes.Keys)
            {
                PackableSqlScript script = (PackableSqlScript)nodes[key];
                if (null == script)
                    continue;

                // A new document wrapping the script is used only as a lookup key for the script's
                // open window. Scripts that have no open, modified script window are skipped.
                PackableSqlScriptOpenDocument dummy = new PackableSqlScriptOpenDocument(script);
                Form form = DocumentManager.Instance.GetForm(dummy);
                if (null == form)
                    continue;

                SqlScriptChildForm childForm = form as SqlScriptChildForm;
                if (null == childForm)
                    continue;

                PackableSqlScriptOpenDocument doc = childForm.Document as PackableSqlScriptOpenDocument;
                if (null == doc || null == doc.Script || !doc.Modified)
                    continue;

                // No skips this script, and No to All returns true and leaves the rest unsaved. An
                // empty answer from a failed box saves nothing and asks again at the next script.
                if (string.Compare(YesNoAll, "Yes to All", true) != 0)
                {
                    string text = string.Format("The Package script '{0}' has been modified, would you like to save it?", doc.Name);

                    YesNoAll = this.YesNoAllCancelMessageBox("Combine", text, allowCancel);
                    if ("Cancel" == YesNoAll)
                        return false;
                    if ("No" == YesNoAll)
                        continue;
                    if ("No to All" == YesNoAll)
                        return true;
                }
                
                if (string.Compare(YesNoAll, "Yes to All", true) == 0 || string.Compare(YesNoAll, "Yes", true) == 0)
                {
                    // A failed window save stops the loop with false.
                    if (!childForm.SaveFile())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the Value of the clicked button, such as "Yes to All", which callers compare as
        /// text. The box is created and deleted under a fixed name on each call. Cancel is offered
        /// only on request and is marked as the cancel button.
        /// </summary>
        public string YesNoAllCancelMessageBox(string caption, string message, bool showCancelOption)
        {
            try
            {
                MessageBoxEx messageBox = MessageBoxExManager.CreateMessageBox("YesNoAllCancelMessageBox");
                messageBox.Caption = caption;
                messageBox.Text = message;
                MessageBoxExButton buttonYes = new MessageBoxExButton();
                buttonYes.Text = "&Yes";
                buttonYes.Value = "Yes";
                MessageBoxExButton buttonYesToAll = new MessageBoxExButton();
                buttonYesToAll.Text = "Yes to &All";
                buttonYesToAll.Value = "Yes to All";
                MessageBoxExButton buttonNo = new MessageBoxExButton();
                buttonNo.Text = "&No";
                buttonNo.Value = "No";
                MessageBoxExButton buttonNoToAll = new MessageBoxExButton();
                buttonNoToAll.Text = "No to A&ll";
                buttonNoToAll.Value = "No to All";

                messageBox.AddButton(buttonYes);
                messageBox.AddButton(buttonYesToAll);
                messageBox.AddButton(buttonNo);
                messageBox.AddButton(buttonNoToAll);
                if (showCancelOption)
                {
                    MessageBoxExButton buttonCancel = new MessageBoxExButton();
                    buttonCancel.Text = "&Cancel";
                    buttonCancel.Value = "Cancel";
                    messageBox.AddButton(buttonCancel);
                    buttonCancel.IsCancelButton = true;
                }
                messageBox.Icon = MessageBoxExIcon.Question;
                messageBox.Font = new Font("Tahoma", 8);
                string ret = messageBox.Show(this);
                MessageBoxExManager.DeleteMessageBox("YesNoAllCancelMessageBox");
                return ret;
            }
            catch (Exception exception)
            {
                // On any error the caller gets an empty string, which matches none of the button
                // values.
                Lawg.StdExceptionProcessing("Error!", this, log, exception);
                return string.Empty;
            }
        }
        #endregion // Tool Handlers/UI Logic

        #endregion Method Definitions
	}

}
