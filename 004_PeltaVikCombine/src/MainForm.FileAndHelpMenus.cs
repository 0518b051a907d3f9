/*
 * Handles the main window's File, Help, Package and Source Control toolbar commands, each method
 * tagged with the UltraToolHandler key of its tool. File commands export or import work data
 * through WorkDataAutosave, open scripts into MDI children, open packages in the package explorer,
 * and save everything. Source control commands first call FindActiveFocusedOpenNonPackageDocument
 * to learn which focused document to act on. They then run the command either on that single file
 * or on the package selection. ReopenPackageAfterSCCOperation then closes and reopens the affected
 * script windows or the whole package, keeping caret positions. PackageExplorer is the shared
 * state that most of these commands read and change.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using log4net;
using log4net.Config;

using PeltaVik;
using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.Packages;
using System.Text;
using PeltaVik.CYDEBEX;
using static PeltaVik.CYDEBEX.SFCCIManaged;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Combine.Autosave;
using PeltaVik.Combine.Documents;
using PeltaVik.UI;


namespace PeltaVik.Combine
{
    public partial class MainForm : BaseForm
    {
        #region File Menu

        /// <summary>
        /// Exports the current work data to a file the user names, optionally protected by the
        /// dialog's password, and normalizes the name the same way the import handler does.
        /// </summary>
        [UltraToolHandler("fileExportData")]
        public void OnDataExport(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The settings singleton supplies the required extension and the default folder that
            // bare names are placed in.
            WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;
            var form = new ExportDataDialog2();
            if (form.ShowDialog() == DialogResult.OK)
            {
                string filename = form.Filename;
                try
                {
                    // FileInfo is built from the name as typed, so its Extension and FullName
                    // describe the raw input, not the trimmed and extended name built below.
                    FileInfo fi = new FileInfo(filename);
                    // Leading and trailing dots and spaces are removed, so " backup. " becomes
                    // "backup".
                    filename = filename.Trim('.', ' ');
                    // Appends the configured extension when the typed name lacks it, e.g. "backup"
                    // gains it, while a name already ending in it is left alone.
                    if (settings.SavingFileExtension != fi.Extension)
                        filename += settings.SavingFileExtension;
                    // A bare name such as "backup" resolves against the current directory, so its
                    // FullName never equals the rewritten name and it goes into SavingFolder. For
                    // a rooted name that was changed, Path.Combine returns the rooted second
                    // argument unchanged.
                    if (fi.FullName != filename)
                        filename = Path.Combine(settings.SavingFolder, filename);

                    // A success message is shown only if Save returns without throwing; any
                    // exception skips it and is reported instead.
                    WorkDataAutosave.Save(filename, form.Password);
                    MessageBox.Show(this, "Data successfully exported", "Export report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception exc)
                {
                    // Routes the failure through the shared exception reporter with this form as
                    // owner and the class logger.
                    PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("An error occurred while exporting the data.", this, log, exc);
                    return;
                }
            }
        }

        /// <summary>
        /// Restores work data from a file the user picks, after optionally saving the current data
        /// first, then reports success or failure.
        /// </summary>
        [UltraToolHandler("fileImportData")]
        public void OnDataImport(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;
            var form = new ImportDataDialog2();
            if (form.ShowDialog() == DialogResult.OK)
            {
                string filename = form.Filename;
                try
                {
                    // The optional backup is written into SavingFolder under the dialog's
                    // SaveFilename, using the one-argument Save, so no password is passed. It
                    // happens before the import file name is even normalized.
                    if (form.SaveBeforeImport)
                    {
                        WorkDataAutosave.Save(Path.Combine(WorkDataAutosaveSettings.Instance.SavingFolder, form.SaveFilename));
                    }
                    // Same name normalization as the export handler: trim dots and spaces, append
                    // the configured extension if missing, and place bare names in SavingFolder.
                    FileInfo fi = new FileInfo(filename);
                    filename = filename.Trim('.', ' ');
                    if (settings.SavingFileExtension != fi.Extension)
                        filename += settings.SavingFileExtension;
                    if (fi.FullName != filename)    // if still the same, then it's already full filename, meaning it should be left intact
                        filename = Path.Combine(settings.SavingFolder, filename);

                    // The password from the dialog must match the one the file was exported with
                    // for Restore to read it.
                    WorkDataAutosave.Restore(filename, form.Password);
                    MessageBox.Show(this, "Data successfully imported", "Import report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                 }
                catch (Exception exc)
                {
                    // Sets this form's DialogResult to Abort before the error is reported.
                    DialogResult = DialogResult.Abort;
                    PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("An error occurred while importing the data.", this, log, exc);
                    return;
                }
            }
        }

        /// <summary>
        /// Opens a new SQL script window and immediately starts its connect action, passing the
        /// save callback so the child can route saves back through this form.
        /// </summary>
        [UltraToolHandler("fileNewConnection")]
        public void OnFileNewConnection(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            //** Create new child window as MDI child with almost default logic handling the rest. */
            SqlScriptChildForm childForm = SqlScriptChildForm.Create(new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc));
            // Create can return null, in which case no connect is attempted.
            if (childForm != null)
            {
                childForm.OnQueryConnect(null);
            }
        }

        /// <summary>
        /// Opens one or more files chosen in an encoding-aware dialog, each as its own script
        /// window.
        /// </summary>
        [UltraToolHandler("fileOpenFile")]
        public void OnFileOpenFile(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The extended dialog lets the user pick a text encoding that is applied to every
            // selected file.
            EncodingOpenFileDialogEx dlg = new EncodingOpenFileDialogEx();
            dlg.Filter = OpenFileFilter;
            dlg.Multiselect = true;
            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                Cursor.Current = Cursors.WaitCursor;
                // The database of the currently active script window is captured once, before any
                // file opens, so every opened file gets the same database even as new children
                // become active.
                MsSqlDatabaseInfo database = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();
                try
                {
                    // Files open in the order the dialog returns them; an exception from OpenFile
                    // stops the remaining files but still reaches the finally block.
                    foreach (string fileName in dlg.FileNames)
                    {
                        EncodedFile file = new EncodedFile();
                        file.FileName = fileName;
                        file.Encoding = dlg.Encoding;
                        OpenFile(file, database);
                    }
                }
                finally
                {
                    // Restores the normal cursor even when opening a file throws.
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Lets the user pick a single package file and replaces the currently open package with
        /// it.
        /// </summary>
        [UltraToolHandler("fileOpenPackage")]
        public void OnFileOpenPackage(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = MainForm.PackageFileExtension;
            dlg.DereferenceLinks = true;
            dlg.Filter = MainForm.PackageFilter;
            // Starts browsing in the resolved default package folder; RestoreDirectory puts the
            // process's current directory back after the dialog closes.
            dlg.InitialDirectory = PackageSettings.Instance.DefaultPackagePathResolved;
            dlg.Multiselect = false;
            dlg.RestoreDirectory = true;
            dlg.ShowReadOnly = false;
            dlg.Title = "Open Package";

            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                // The new package is opened only when the current one closes successfully;
                // otherwise the selection is dropped.
                if (PackageExplorer.ClosePackage())
                {
                    // Shows the package explorer before loading so the package appears in it.
                    OnViewPackageExplorer(null);
                    PackageExplorer.OpenPackage(dlg.FileName
                            , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                            );
                    // Refreshes tool enabled states after the package changes.
                    UIManager.Instance.Update();
                }
            }
        }

        /// <summary>
        /// Each recent-file tool's caption is the file path to reopen, so the five recent-file
        /// handlers differ only in their tool key.
        /// </summary>
        [UltraToolHandler("fileRecentFile1")]
        public void OnFileRecentFile1(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Uses the database of the active script window, evaluated at click time, for the
            // reopened file.
            OpenFile(
                     e.Tool.SharedProps.Caption,
                     true,
                     SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild()
                    );
        }

        [UltraToolHandler("fileRecentFile2")]
        public void OnFileRecentFile2(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            OpenFile(
                     e.Tool.SharedProps.Caption,
                     true,
                     SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild()
                    );
        }

        [UltraToolHandler("fileRecentFile3")]
        public void OnFileRecentFile3(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            OpenFile(
                     e.Tool.SharedProps.Caption,
                     true,
                     SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild()
                    );
        }

        [UltraToolHandler("fileRecentFile4")]
        public void OnFileRecentFile4(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            OpenFile(
                     e.Tool.SharedProps.Caption,
                     true,
                     SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild()
                    );
        }

        [UltraToolHandler("fileRecentFile5")]
        public void OnFileRecentFile5(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            OpenFile(
                     e.Tool.SharedProps.Caption,
                     true,
                     SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild()
                    );
        }

        /// <summary>
        /// Each recent-package tool's caption is the package path; the five recent-package handlers
        /// follow the same close-then-open sequence as the Open Package command.
        /// </summary>
        [UltraToolHandler("fileRecentPackage1")]
        public void OnFileRecentPackage1(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // If the current package refuses to close, nothing is opened.
            if (PackageExplorer.ClosePackage())
            {
                OnViewPackageExplorer(null);
                PackageExplorer.OpenPackage(e.Tool.SharedProps.Caption
                        , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                        );
                UIManager.Instance.Update();
            }
        }

        [UltraToolHandler("fileRecentPackage2")]
        public void OnFileRecentPackage2(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (PackageExplorer.ClosePackage())
            {
                OnViewPackageExplorer(null);
                PackageExplorer.OpenPackage(e.Tool.SharedProps.Caption
                        , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                        );
                UIManager.Instance.Update();
            }
        }

        [UltraToolHandler("fileRecentPackage3")]
        public void OnFileRecentPackage3(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (PackageExplorer.ClosePackage())
            {
                OnViewPackageExplorer(null);
                PackageExplorer.OpenPackage(e.Tool.SharedProps.Caption
                        , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                        );
                UIManager.Instance.Update();
            }
        }

        [UltraToolHandler("fileRecentPackage4")]
        public void OnFileRecentPackage4(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (PackageExplorer.ClosePackage())
            {
                OnViewPackageExplorer(null);
                PackageExplorer.OpenPackage(e.Tool.SharedProps.Caption
                        , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                        );
                UIManager.Instance.Update();
            }
        }

        [UltraToolHandler("fileRecentPackage5")]
        public void OnFileRecentPackage5(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (PackageExplorer.ClosePackage())
            {
                OnViewPackageExplorer(null);
                PackageExplorer.OpenPackage(e.Tool.SharedProps.Caption
                        , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                        );
                UIManager.Instance.Update();
            }
        }

        /// <summary>
        /// Saves settings, every modified script window, and the open package, in that order.
        /// </summary>
        [UltraToolHandler("fileSaveAll")]
        public void OnFileSaveAll(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Configuration settings are saved first, before any document.
            Configuration.Settings.SaveAll();
            foreach (Form form in MdiChildren)
            {
                SqlScriptChildForm sqlchild = form as SqlScriptChildForm;
                // Only SqlScriptChildForm windows whose document is marked modified are saved;
                // other child kinds are skipped.
                if (sqlchild != null && sqlchild.Document.Modified)
                {
                    // The first save that returns false stops the loop, so later modified windows
                    // are left unsaved.
                    if (!sqlchild.SaveFile())
                    {
                        break;
                    }
                }
            }

            // The package is saved whatever happened in the loop above.
            PackageExplorer.SavePackage();
        }

        #endregion

        #region Help Menu

        /// <summary>
        /// Shows the About dialog modally, owned by the main window.
        /// </summary>
        [UltraToolHandler("helpAbout")]
        public void OnHelpAbout(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            AboutDialog dialog = new AboutDialog();
            dialog.ShowDialog(this);
        }

        /// <summary>
        /// Shows the License dialog modally, owned by the main window.
        /// </summary>
        [UltraToolHandler("helpLicense")]
        public void OnHelpLicense(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            LicenseDialog dialog = new LicenseDialog();
            dialog.ShowDialog(this);
        }


        /// <summary>
        /// Queues ShowMsdnHelp on the UI message loop with BeginInvoke, so it runs after this click
        /// handler has returned.
        /// </summary>
        [UltraToolHandler("helpPrimaryContextSensitive")]
        public void OnhelpPrimaryContextSensitive(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            this.BeginInvoke(new ShowMsdnHelpDelegate(this.ShowMsdnHelp));
        }


        [UltraToolHandler("helpSecondaryContextSensitive")]
        public void OnhelpSecondaryContextSensitive(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
        }

        /// <summary>
        /// Opens the help file at its keyword index.
        /// </summary>
        [UltraToolHandler("helpIndex")]
        public void OnHelpIndex(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // A hidden Form, created on first use and reused by both the index and contents
            // handlers, is passed to Help.ShowHelp as the parent instead of the main window.
            if (dummyHelpWindowParent == null)
            {
                dummyHelpWindowParent = new Form();
            }
            Help.ShowHelp(dummyHelpWindowParent, MainForm.HelpFile,
                HelpNavigator.KeywordIndex);
        }

        /// <summary>
        /// Opens the help file at its contents page, using the same lazily created parent form as
        /// the index handler.
        /// </summary>
        [UltraToolHandler("helpContents")]
        public void OnHelpContents(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            if (dummyHelpWindowParent == null)
            {
                dummyHelpWindowParent = new Form();
            }
            Help.ShowHelp(dummyHelpWindowParent, MainForm.HelpFile);

        }

        /// <summary>
        /// Tries to get selected non package item's full path. 
        /// Returns Empty string if can not get valid full path.
        /// </summary>
        public string FindActiveFocusedOpenNonPackageDocument(
                            ref string shortItemName, 
                            ref bool fileIsUnderMappedFolder, 
                            ref BaseForm form, 
                            bool getForNonPackageItemOnly,
                            ref bool itemBelongsToPackage,
                            bool getFormEvenIfSccProjectClosed,
                            bool promptToSaveNonPackageFileIfModified
                            )
        {

            // Out values are reset first: not under a mapped folder, assumed to belong to the
            // package, and not a results window. shortItemName and form keep the caller's values
            // unless a document is found.
            string fileName = string.Empty;
            fileIsUnderMappedFolder = false;
            itemBelongsToPackage = true;
            formWithFocusIsCRE = false;
            // In non-package-only mode the non-package source control project must be open.
            // Otherwise it is enough that either project is open, or that the caller asked for the
            // form even with both closed.
            if (getForNonPackageItemOnly)
            {
                if (!PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen)
                {
                    // An early return leaves itemBelongsToPackage at true and the file name empty.
                    return fileName;
                }
            }
            else
            {
                if (!PackageExplorer.SourceControlHandler.ProjectOpen &&
                        !PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen
                        &&
                        !getFormEvenIfSccProjectClosed
                   )

                {
                    return fileName;
                }
            }
            // Only a focused BaseForm child is examined; if the active child lacks focus, the
            // result stays empty and the item still counts as belonging to the package.
            if (ActiveMdiChild is BaseForm)
            {
                if (ActiveMdiChild.ContainsFocus)
                {
                    // A results window always counts as non-package and sets formWithFocusIsCRE so
                    // other code can tell this case apart.
                    if (ActiveMdiChild is ResultsChildForm)
                    {
                        ResultsChildForm rForm = ActiveMdiChild as ResultsChildForm;
                        fileName = rForm.FileName;  // It's an opened CRE file which may or may not belong to package which is under SCC
                        itemBelongsToPackage = false;
                        shortItemName = Path.GetFileName(fileName);
                        form = rForm;
                        formWithFocusIsCRE = true;
                    }
                    else if (ActiveMdiChild is SqlScriptChildForm)
                    {
                        // Either not belonging to packages (opened via File->Open) or script in package
                        SqlScriptChildForm scrForm = ActiveMdiChild as SqlScriptChildForm;
                        // A FileOpenDocument is treated as non-package in both modes; package
                        // scripts are only considered when non-package-only mode is off.
                        if (scrForm.Document is FileOpenDocument)
                        {
                            // not belonging to packages (opened via File->Open)
                            FileOpenDocument foDoc = scrForm.Document as FileOpenDocument;
                            // The save prompt appears only when the caller asks for it and the
                            // file has unsaved edits. Answering No keeps the edits in the window,
                            // and the disk path is still returned.
                            if (promptToSaveNonPackageFileIfModified && foDoc.Modified)
                            {
                                // if this is File->Open file then it's certainly non package file so just prompt to save it to file
                                if (MessageBox.Show(this, string.Format("The document has been modified. Would you like to save it?{0}{1}",
                                    System.Environment.NewLine, System.Environment.NewLine),
                                    "Confirm",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    scrForm.SaveFile();
                                }
                            }
                            fileName = foDoc.FullPath;
                            shortItemName = foDoc.Name;
                            form = scrForm;
                            itemBelongsToPackage = false;
                        }
                        else if (!getForNonPackageItemOnly)
                        {
                            // A packable script returns its document file name and keeps
                            // itemBelongsToPackage true, telling callers to run the package-level
                            // action.
                            if (scrForm.Document is PackableSqlScriptOpenDocument)
                            {
                                fileName = scrForm.DocumentFileName;
                                shortItemName = scrForm.Document.Name;
                                form = scrForm;
                            }
                            else
                            {
                                // Any other script document counts as non-package but yields an
                                // empty name, so callers find nothing to act on.
                                itemBelongsToPackage = false;
                                fileName = string.Empty;
                            }
                        }
                    }
                }
                // Only non-package files with a name are tested against the non-package handler's
                // mapped local folder; package items never set fileIsUnderMappedFolder.
                if (fileName.Length > 0 && false == itemBelongsToPackage &&
                    PackageExplorer.IsSubFile(fileName
                    , PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder))
                {
                    fileIsUnderMappedFolder = true;
                }
            }
            return fileName;
        }


        #endregion

        #region Package Menu
        /// <summary>
        /// Marks the open package as wrapped through ChangeWrappedPackageProperty.
        /// </summary>
        [UltraToolHandler("Wrap")]
        public void OnPackageMakeWrapped(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            ChangeWrappedPackageProperty(true);
        }

        [UltraToolHandler("Unwrap")]
        public void OnPackageMakeUNWrapped(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Unwrapping is skipped when no package is open or the package is not wrapped.
            if ((PackageExplorer.Package == null) ||
                !PackageExplorer.Package.Wrapped)
            {
                return;
            }
            ChangeWrappedPackageProperty(false);
        }

        #endregion

        #region Source Control Menu

        /// <summary>
        /// Toolbar entry point; passes false for the context-menu flag.
        /// </summary>
        [UltraToolHandler("GetLatestVersion")]
        public void OnFileSCCGetLatestVersion(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            HandleOnFileSCCGetLatestVersion(e, false);
        }

        /// <summary>
        /// Gets the latest version either for the focused mapped non-package file or for the
        /// package items selected in the explorer, then reopens whatever the operation changed.
        /// </summary>
        public void HandleOnFileSCCGetLatestVersion(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, bool invokedFromPackageContextMenu)
        {
            try
            {
                UpdateMainStatusPanel(false, "Retrieving latest version of items from Source Control Store");

                string fileName = String.Empty;
                BaseForm form = null;
                bool ignore = false;
                bool localFileChanged = false;
                Hashtable filesModifiedInLocalFolder = null;
                bool itemBelongsToPackage = false;

                // fileName is passed as the short-name ref and then overwritten by the return
                // value, so it ends up holding the full path. The ignore flag receives whether the
                // file lies under the mapped folder.
                fileName = FindActiveFocusedOpenNonPackageDocument(ref fileName,
                                    ref ignore,
                                    ref form,
                                    false,
                                    ref itemBelongsToPackage,
                                    false,
                                    false
                                    );
                SqlScriptChildForm scrForm = form as SqlScriptChildForm;

                // The single-file path needs a named non-package file under the mapped folder. A
                // non-package file outside that folder, or no focused file, falls through to the
                // package branch.
                if (!itemBelongsToPackage && ignore && fileName.Length > 0)
                {
                    // mapped file
                    if (PackageExplorer.ExecuteActionOnSelectedAnyFile(
                        SCCCOMMAND.SCC_COMMAND_GET,
                        fileName,
                        scrForm,
                        ref localFileChanged
                        ))
                    {
                        // Runs only when the get reports success; localFileChanged tells the
                        // reopen step whether the disk copy changed.
                        ReopenItemAfterSCCOperation(scrForm, localFileChanged, fileName);
                    }

                    // With no form captured, the window is found again by file name so focus
                    // returns to it.
                    if (form == null)
                    {
                        // try to focus opened file if still opened
                        Form formChild = GetMDIChildFromFileName(fileName);
                        if (formChild != null)
                        {
                            formChild.Focus();
                        }
                    }
                    else
                    {
                        form.Focus();
                    }
                    UpdateSourceControlTools();
                }
                else
                {
                    // The package branch needs an open package; without one the handler returns
                    // before the final status update.
                    if (PackageExplorer.Package == null)
                    {
                        return;
                    }
                    // package item
                    if (PackageExplorer.ExecuteActionOnSelectedObjectBases(
                                    SCCCOMMAND.SCC_COMMAND_GET,
                                    true,
                                    false,
                                    true,
                                    null,
                                    null,
                                    ref localFileChanged,
                                    ref filesModifiedInLocalFolder,
                                    fileName
                                    ))
                    {
                        // The package-level action fills filesModifiedInLocalFolder with the paths
                        // it touched, and the reopen step uses them to decide which windows to
                        // reload.
                        ReopenPackageAfterSCCOperation(localFileChanged, filesModifiedInLocalFolder);
                    }

                    UpdateSourceControlTools();
                    PackageExplorer.UpdateStatusIconForOpenPackageScripts();
                    PackageExplorer.UpdatePropertyWindow();
                }
                // Reached only when neither branch returned early or threw; an exception is
                // reported instead.
                UpdateMainStatusPanel(false, "Ready");
            }
            catch (Exception exc)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred during source control operation.", this, log, exc);
            }
        }

        /// <summary>
        /// After a source control action on package items, closes the script windows whose files
        /// changed, reloads the whole package when needed, and reopens the closed scripts at their
        /// saved caret positions.
        /// </summary>
        public void ReopenPackageAfterSCCOperation(bool localFileChanged, Hashtable filesModifiedInLocalFolder)
        {
            // With no local file change and no entry in the modified-files table, nothing on disk
            // changed and no window needs touching.
            if (!localFileChanged)
            {
                // Nothing/file has been checked out/checked in
                if (filesModifiedInLocalFolder == null
                        ||
                        filesModifiedInLocalFolder.Count == 0
                    )
                {
                    return;
                }
            }

            // save caret positions and file states
            Hashtable resultsBeforeOpenings
                = new Hashtable();
            // Holds the caret of the window being examined; it is stored per path so a reopened
            // script returns to the same place.
            DocumentPosition dummyCaretPosition = DocumentPosition.Empty;

            UpdateMainStatusPanel(false, "Analyzing Package State");
            // The whole package is reloaded when it is wrapped or when the package file itself is
            // in the modified set. Keys are upper-cased full paths, so lookups here must
            // upper-case too.
            bool packageClose = PackageExplorer.Package.Wrapped ||
                filesModifiedInLocalFolder.ContainsKey(PackageExplorer.PackageFile.ToUpper());
            // Each package script window is visited before anything reloads, so its caret and
            // closed state can be recorded.
            foreach (Form frm in MdiChildren)
            {
                SqlScriptChildForm scrForm = frm as SqlScriptChildForm;
                if (scrForm != null
                        &&
                        scrForm.Document is PackableSqlScriptOpenDocument
                   )
                {
                    // The script's full path, upper-cased, is the key shared with
                    // filesModifiedInLocalFolder, resultsBeforeOpenings and the flat-node lookup
                    // below.
                    string compKey
                        = (((PackableSqlScriptOpenDocument)(scrForm.Document)).Script
                                    .FullPath.ToUpper()
                          );  
                    bool itemClosed = false;

                    dummyCaretPosition = scrForm.GetCaretPosition();
                    // close files if package is going to be wrapped or it's getting changed 
                    if (packageClose
                                ||
                        filesModifiedInLocalFolder.ContainsKey(compKey)
                       )
                    {
                        ((PackableSqlScriptOpenDocument)(scrForm.Document)).Close();
                        // Paths listed as not needing a reopen also have their window closed, not
                        // just the document.
                        if (PackageExplorer.SCCFilesModifiedInLocalFolderThatDoNotHaveToBeReopened.ContainsKey(compKey))
                        {
                            scrForm.Close(true);
                        }
                        itemClosed = true;
                    }

                    // Only the first window seen for a path is recorded; later windows with the
                    // same key keep that first entry.
                    if (!resultsBeforeOpenings.ContainsKey(compKey))
                    {
                        // we do not need to reopen items with the same name from c:\filename1.txt and d:\filename1.txt' unless 'filename1.txt' is really a package file
                        resultsBeforeOpenings.Add(
                                                    compKey,
                                                    new FormReloadData(itemClosed, dummyCaretPosition)
                                                 );
                    }


                }
            }

            // The path is kept before closing because PackageExplorer.PackageFile is read again
            // after the reopen to check that it worked.
            string packageFile = PackageExplorer.PackageFile;
            if (packageClose)
            {
                UpdateMainStatusPanel(false, "Reloading Package");
                // If the package will not close, the user is told to reopen it manually and no
                // window is restored.
                if (!PackageExplorer.ClosePackage(false, false))
                {
                    UpdateMainStatusPanel(false, "Ready");
                    MessageBox.Show(this,
                                    string.Format("Failed to reload package '{0}' modified by the Source Control operation. Please reopen package manually",
                                                        packageFile),
                                    "Package Reload Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation
                                    );
                    return;
                }
                OnViewPackageExplorer(null);
                // The extra true argument is passed only on this reload path; the menu commands
                // call the two-argument overload.
                PackageExplorer.OpenPackage(
                                        packageFile
                                        , new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc)
                                        , true
                                        );
                UIManager.Instance.Update();
                // A missing package object or an empty package path after opening counts as a
                // failed reload.
                if ((PackageExplorer.Package == null) ||
                    (PackageExplorer.PackageFile.Length == 0))
                {
                    UpdateMainStatusPanel(false, "Ready");
                    MessageBox.Show(
                                    this,
                                    string.Format("Failed to reload package '{0}' modified by the Source Control operation. Please reopen package manually.",
                                                    packageFile
                                                    ),
                                    "Package Reload Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation
                                );
                    return;
                }
                // After a successful reload the unwrapped package items are fetched from source
                // control.
                PackageExplorer.SCCGetAllUnwrappedPackageItems2(true);
            }

            // reload unsaved scripts which are related to items that were not changed in SCC at all
            UpdateMainStatusPanel(false, "Restoring Package State");
            Hashtable flatNodesCollection = PackageExplorer.FlatNodesCollection;
            string rootNodeKey = PackageExplorer.RootNodeKey;
            // Restoring single windows happens only when the package was not reloaded. Each node's
            // path is matched against the recorded keys, e.g. a changed "C:\PKG\A.SQL" that was
            // closed above reopens at its saved caret.
            if (!packageClose
                    &&
                flatNodesCollection != null
                    &&
                flatNodesCollection.Count > 0)
            {
                foreach (string nodeKey in flatNodesCollection.Keys)
                {
                    ObjectBaseTreeNodeEx selectedNode = flatNodesCollection[nodeKey] as ObjectBaseTreeNodeEx;
                    if (selectedNode != null)
                    {
                        bool itemClosed = false;
                        // GetFullPathOfCurrentNode also reports through itemClosed whether the
                        // node's item is closed, and closed nodes are skipped.
                        string fullNodePath = selectedNode.GetFullPathOfCurrentNode(ref itemClosed).ToUpper();
                        if (!itemClosed
                            &&
                            resultsBeforeOpenings.ContainsKey(fullNodePath)
                            &&
                            !PackageExplorer.SCCFilesModifiedInLocalFolderThatDoNotHaveToBeReopened.ContainsKey(fullNodePath.ToUpper())
                                    &&
                                    !packageClose
                            )
                        {
                            FormReloadData formReloadData = (FormReloadData)resultsBeforeOpenings[fullNodePath];
                            // Only windows actually closed earlier are reopened, so untouched
                            // scripts keep their open windows and unsaved edits.
                            if (formReloadData.ItemClosed)
                            {
                                // Reopen it only if it was closed before causing package to be closed/wrapped somehow
                                PackageExplorer.OnGeneralOpen(null, formReloadData.CaretPosition, selectedNode, true);
                            }
                        }
                    }
                }
            }
            // Refreshes the package's source control status icons once all windows are back.
            PackageExplorer.RefreshSCCStatusOfCurrentPackage(PackageExplorerControl.SourceControlRefreshType.None);
            // Only a full reload is announced to the user, with the package path on its own line.
            if (packageClose)
            {
                UpdateMainStatusPanel(false, "Package is Reloaded by Source Control");
                MessageBox.Show(this,
                    string.Format("The package has been reloaded from source control.{0}{0}{1}", System.Environment.NewLine, packageFile),
                    "Package Reloaded",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );
            }
            UpdateMainStatusPanel(false, "Ready");
        }

        /// <summary>
        /// Toolbar entry point; passes false for the context-menu flag.
        /// </summary>
        [UltraToolHandler("CheckOut")]
        public void OnFileSCCCheckOut(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            HandleOnFileSCCCheckOut(e, false);
        }
        
        /// <summary>
        /// Checks out either the focused non-package file or the selected package items, then
        /// reopens what changed; status icons of open package scripts are refreshed on every exit
        /// path.
        /// </summary>
        public void HandleOnFileSCCCheckOut(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e, bool invokedFromPackageContextMenu)
        {
            try
            {
                string fileName = String.Empty;
                BaseForm form = null;
                bool ignore = false;
                bool localFileChanged = false;
                Hashtable filesModifiedInLocalFolder = null;
                bool itemBelongsToPackage = false;

                // Same call shape as the get-latest handler: fileName receives the full path and
                // ignore receives the mapped-folder flag.
                fileName = FindActiveFocusedOpenNonPackageDocument(ref fileName,
                                    ref ignore,
                                    ref form,
                                    false,
                                    ref itemBelongsToPackage,
                                    false,
                                    false
                                    );
                SqlScriptChildForm scrForm = form as SqlScriptChildForm;
                // Unlike get-latest, any named non-package file takes the single-file path whether
                // or not it lies under the mapped folder, and the handler returns after it.
                if (fileName.Length > 0 && !itemBelongsToPackage)
                {
                    // mapped file
                    if (PackageExplorer.ExecuteActionOnSelectedAnyFile(
                        SCCCOMMAND.SCC_COMMAND_CHECKOUT,
                        fileName,
                        scrForm,
                        ref localFileChanged
                        ))
                    {
                        ReopenItemAfterSCCOperation(scrForm, localFileChanged, fileName);
                    }
                    return;
                }

                // package item
                if (PackageExplorer.Package == null)
                {
                    return;
                }

                // Package items are checked out through the explorer selection, with the focused
                // file's path passed along.
                if (PackageExplorer.ExecuteActionOnSelectedObjectBases(
                                SCCCOMMAND.SCC_COMMAND_CHECKOUT,
                                true,
                                false,
                                true,
                                null,
                                null,
                                ref localFileChanged,
                                ref filesModifiedInLocalFolder,
                                fileName
                                ))
                {
                    // Tools and the property window are refreshed only when the checkout reports
                    // success.
                    ReopenPackageAfterSCCOperation(localFileChanged, filesModifiedInLocalFolder);

                    UpdateSourceControlTools();
                    PackageExplorer.UpdatePropertyWindow();

                }
            }
            catch (Exception exc)
            {
                // Errors are reported through the shared handler; the finally block still runs
                // afterwards.
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred during item checkout.", this, log, exc);
            }
            finally
            {
                // Runs after success, early returns and caught errors alike, so the script status
                // icons match the source control state.
                PackageExplorer.UpdateStatusIconForOpenPackageScripts();
            }
        }

        /// <summary>
        /// Toolbar entry point for check-in; passes false for the context-menu flag, like the other
        /// source control commands.
        /// </summary>
        [UltraToolHandler("CheckIn")]
        public void OnFileSCCCheckIn(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            HandleOnFileSCCCheckIn(e, false);
        }
        #endregion

    }
}
