/*
 * Handles the main form's menu and toolbar commands for source control comparison, opening files,
 * running packages and scripting database objects. Handlers tagged with UltraToolHandler receive
 * tool clicks. Some pass a set of execution option flags to ExecutePackage. Others run dialogs
 * whose results become script child windows or opened files. OpenFile overloads pick a target by
 * file extension: the package explorer, a results window or a script window. The file's
 * folder-mapped source control status is then refreshed. OnSaveChildScriptFormDoc is handed to the
 * script windows and packages opened here as their save callback, and it decides from source
 * control state whether a file may be modified.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.SqlServer.MessageBox;
using log4net;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;
using EncodedFile = PeltaVik.IO.EncodedFile;
using MsSqlDatabaseInfo = PeltaVik.Containers.MsSqlDatabaseInfo;
using ObjectBaseTreeNodeEx = PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
using SyntaxEditor = ActiproSoftware.SyntaxEditor.SyntaxEditor;
using TreeNode = System.Windows.Forms.TreeNode;

namespace PeltaVik.Combine
{
    public partial class MainForm : BaseForm
    {

        /// <summary>
        /// Opens a source control diff for the focused document, or for the package explorer's
        /// selection when no document path is found. The diff is run through the package handler
        /// for package items and through the folder-mapped handler otherwise.
        /// </summary>
        public void HandleOnFileSccCompare(
            ToolClickEventArgs e,
            bool invokedFromPackageContextMenu
        )
        {
            try
            {
                #region HandleOnFileSccCompare
                // These flags go by ref to SccDiffManaged, which may change them; only the call's
                // boolean result decides what happens next.
                bool ignorableFile = false;
                bool infoFlag1 = false;
                bool infoFlag2 = false;
                bool infoFlag3 = false;
                bool infoFlag4 = false;
                bool currentFile = false;
                bool currentFileChanged = false;
                string databaseName = string.Empty;
                bool openedInPackageExplorer = false;
                bool documentIsPackableSqlScriptOpenDocument = false;
                BaseForm activeChildForm = null;
                // The lookup fills databaseName, activeChildForm and both flags by ref; filePath
                // can come back empty, which the package explorer branch below then tries to fill
                // from the selection.
                var filePath = this.FindActiveFocusedOpenNonPackageDocument(ref databaseName, ref documentIsPackableSqlScriptOpenDocument, ref activeChildForm, false, ref openedInPackageExplorer, false, false);

                SFCCIManaged sccHandler = null;

                if (openedInPackageExplorer)
                {
                    // With no package loaded there is nothing to resolve a path from, so the
                    // command ends without a message.
                    if (null == PackageExplorer.Package)
                    {
                        return;
                    }

                    // Items shown in the package explorer are compared through the package's own
                    // handler rather than the folder-mapped one.
                    sccHandler = PackageExplorer.SourceControlHandler;

                    if (filePath.Length == 0)
                    {
                        // For an unwrapped package the path comes from the first selected tree
                        // node; for a wrapped package the package file itself is compared.
                        if (!PackageExplorer.Package.Wrapped)
                        {

                            if (filePath.Length == 0
                                && PackageExplorer.GetSelectedPackageNodes() != null
                                && PackageExplorer.GetSelectedPackageNodes().Count > 0
                            )
                            {
                                bool hasParent = false;
                                // Only the first selected node is used, even when several nodes
                                // are selected.
                                ObjectBaseTreeNodeEx f = (ObjectBaseTreeNodeEx)PackageExplorer.GetSelectedPackageNodes()[0];
                                string selectedFilePath = f.GetFullPathOfCurrentNode(ref hasParent);

                                // A node whose object is the package itself counts as having no
                                // parent, so selecting the package node still yields its path.
                                if (hasParent && f.ObjectBase is Packages.Package)
                                {
                                    hasParent = false;
                                }

                                // Any other node that reports a parent leaves filePath empty, and
                                // the existence check below then ends the command.
                                if (!hasParent && selectedFilePath.Length > 0)
                                {
                                    filePath = selectedFilePath;
                                }
                            }


                        }
                        else
                        {
                            // A wrapped package with no package file name has nothing on disk to
                            // compare, so the command returns.
                            if (String.IsNullOrEmpty(PackageExplorer.PackageFile))
                                return;
                            filePath = PackageExplorer.PackageFile;
                        }
                    }
                }
                else
                {
                    // Documents opened outside the package explorer use the folder-mapped handler.
                    sccHandler = PackageExplorer.SourceControlHandlerNonPackage;
                }

                // File.Exists is false for directories and empty paths; both return quietly, and
                // only a non-empty path that is neither file nor folder shows "File not found".
                // Example: a folder path returns with no message.
                if (!File.Exists(filePath))
                {
                    if (filePath.Length > 0 && !Directory.Exists(filePath))
                        MessageBox.Show(this, String.Format("File not found.{0}{0}{1}", Environment.NewLine, filePath),
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                bool supportsSccDiff = sccHandler.GetSCCCapabilities.SupportsSccDiff;
                bool supportsSccDiffAlways = sccHandler.GetSCCCapabilities.SupportsSccDiffAlways;
                // The path and the form's handle go to the handler; a false return shows the
                // handler's LastError and ends the command.
                if (!sccHandler.SccDiffManaged(
                    filePath,
                    ignorableFile,
                    ref currentFile,
                    ref infoFlag1,
                    ref infoFlag2,
                    ref infoFlag3,
                    ref infoFlag4,
                    ref currentFileChanged,
                    this.Handle))
                {
                    MessageBox.Show(this, String.Format("Failed to compare file versions.{0}Error: {1}", Environment.NewLine, sccHandler.LastError),
                        "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

            #endregion
            }
            catch (Exception x)
            {
                // Any exception is reported through StdExceptionProcessing with this form as owner
                // instead of propagating to the toolbar.
                Lawg.StdExceptionProcessing("Error occurred while comparing file versions.", this, log, x);
            }
            finally
            {
                // Runs on every path, including the early returns, so focus always comes back to
                // the main form.
                this.Focus();
            }
        }


        /// <summary>
        /// Lets the user browse the folder-mapped source control project, pick a file and open it
        /// locally. The provider must be selected and the project reopened before the browse dialog
        /// is shown.
        /// </summary>
        [UltraToolHandler("fileOpenFileSCC")]
        public void OnFileOpenFileSCC(ToolClickEventArgs e)
        {
            try
            {
                #region OnFileOpenFileSCC

                // can we actually open the controlled project?
                if (!PackageExplorer.SourceControlHandlerNonPackage.ProviderSelected)
                {
                    MessageBox.Show(this, @"The Source Control Folder Mapping has not been setup properly. Go to Tools->Options->Source Control to verify the settings.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The project must be reopened before the dialog can browse it, with the provider
                // loaded first where it was chosen after the handler was set up. A failure stops
                // here with a message.
                if ((!PackageExplorer.SourceControlHandlerNonPackage.ProviderInitialized && !PackageExplorer.SourceControlHandlerNonPackage.SccInitializeManaged())
                    || !PackageExplorer.SourceControlHandlerNonPackage.ProjectReOpen(this.Handle))
                {
                    MessageBox.Show(this, @"Could not open the Source Control Folder Mapping project.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }


                // The dialog browses through the same non-package handler that was just reopened.
                OpenFileFromSCCDialog d = new OpenFileFromSCCDialog(PackageExplorer.SourceControlHandlerNonPackage);

                // An OK result with an empty file name opens nothing.
                if (DialogResult.OK == d.ShowDialog(this) && d.FileName.Length > 0)
                {
                    // OpenSCCFile receives the chosen path together with the dialog's flag telling
                    // whether a refresh is needed after the get.
                    this.OpenSCCFile(d.FileName, d.RefreshRequiredAfterSccGet);
                }

                d.Dispose();

            #endregion
            }
            catch (Exception x)
            {
                Lawg.StdExceptionProcessing("Error occurred while opening file from source control.", this, log, x);
            }
            finally
            {
                // The finally block resets the status text and cursor on every path, including
                // both early returns above.
                UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A non-null executioner means a package run is in progress; with none, the click does
        /// nothing.
        /// </summary>
        [UltraToolHandler("packageCancelExecutingPackage")]
        public void OnPackageCancelExecutingPackage(ToolClickEventArgs e)
        {
            if (executioner != null)
            {
                DialogResult dr = MessageBox.Show(
                    "Are you sure to cancel the package execution?", "Confirmation", MessageBoxButtons.YesNo);
                // The field is checked again because the run can end and clear it while the modal
                // question is open.
                if (dr == DialogResult.Yes && executioner != null)
                {
                    executioner.Cancel(false, true);
                    UpdateMainStatusPanel(false, "Canceling Package execution");
                }
            }
        }

        /// <summary>
        /// Asks for the estimated plan only, with the ExecutionPlan flag alone.
        /// </summary>
        [UltraToolHandler("packageDisplayEstimatedExecutionPlan")]
        public void OnPackageDisplayEstimatedExecutionPlan(ToolClickEventArgs e)
        {
            ExecutePackage(Harvest.Engine.DatabaseExecutionOptions.ExecutionPlan);
        }


        /// <summary>
        /// Runs the package normally, or as a test run that also returns the actual plan when the
        /// state button below is checked.
        /// </summary>
        [UltraToolHandler("packageExecute")]
        public void OnPackageExecute(ToolClickEventArgs e)
        {
            if (includeActualExecutionPlan)
            {
                // Flags are combined with a bitwise or, so the engine gets TestExecution and
                // ExecutionPlan together in one call.
                ExecutePackage(Harvest.Engine.DatabaseExecutionOptions.TestExecution | Harvest.Engine.DatabaseExecutionOptions.ExecutionPlan);
                return;
            }

            ExecutePackage(Harvest.Engine.DatabaseExecutionOptions.Execute);
        }

        [UltraToolHandler("packageIncludeActualExecutionPlan")]
        public void OnPackageIncludeActualExecutionPlan(ToolClickEventArgs e)
        {
            // The as-cast leaves includeActualExecutionPlan unchanged if the clicked tool is not a
            // state button.
            StateButtonTool tool = e.Tool as StateButtonTool;

            if (tool != null)
            {
                // The stored value is read by OnPackageExecute on each later run, so the toggle
                // lasts until clicked again.
                this.includeActualExecutionPlan = tool.Checked;
            }
        }

        [UltraToolHandler("packageParse")]
        public void OnPackageParse(ToolClickEventArgs e)
        {
            // Sends ParseOnly so the package is checked without being run.
            ExecutePackage(Harvest.Engine.DatabaseExecutionOptions.ParseOnly);
        }

        /// <summary>
        /// Connects to a server chosen by the user, lets them script objects and opens each
        /// resulting script in its own script window. Cancelling either dialog ends the command
        /// with nothing opened.
        /// </summary>
        [UltraToolHandler("toolsAdvancedScripting")]
        public void OnToolsAdvancedScripting(ToolClickEventArgs e)
        {
            try
            {
                #region OnToolsAdvancedScripting
                ConnectDialog connectDialog = new ConnectDialog();

                if (DialogResult.OK == connectDialog.ShowDialog(this))
                {

                    Server t = new Server(connectDialog.ConnectionProperties, true);
                    using (new WaitCursor())
                    {
                        // Set before Connect so the property retrieval applies to this connection.
                        t.ShouldRetrieveProperties = DefaultableBoolean.True;
                        t.Connect(false);

                    }

                    // The scripting dialog is disposed by the using block once its scripts have
                    // been read.
                    using (ScriptingDialog scriptingDialog = new ScriptingDialog())
                    {

                        scriptingDialog.Server = t;

                        if (DialogResult.OK == scriptingDialog.ShowDialog(this))
                        {
                            // Read once before the loop, so each new script window connects to the
                            // database of the child that was active when scripting finished, not
                            // to a window the loop has just opened.
                            MsSqlDatabaseInfo dbInfo = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();

                            using (new WaitCursor())
                            {
                                foreach (ScriptResult f in scriptingDialog.Scripts)
                                {
                                    SqlScriptChildForm sqlScriptForm = SqlScriptChildForm.Create(f.Script, f.Name);

                                    // Create can return null; such a script is skipped and the
                                    // loop goes on with the rest.
                                    if (sqlScriptForm != null)
                                    {
                                        // Hooking the save callback makes saves of these scripts
                                        // go through the source control checks in
                                        // OnSaveChildScriptFormDoc.
                                        sqlScriptForm.saveDocumentDelegate = OnSaveChildScriptFormDoc;

                                        // With no database info from the active child, the scripts
                                        // stay unconnected.
                                        if (null != dbInfo)
                                            sqlScriptForm.Connect(dbInfo, true);
                                    }
                                }
                            }
                        }
                    }
                }
            #endregion
            }
            catch (Exception x)
            {
                // Errors are logged and then shown in an ExceptionMessageBox owned by this form.
                Lawg.Error(log, x);
                new ExceptionMessageBox(x) { Caption = "Combine" }.Show(this);
            }
        }

        [UltraToolHandler("toolsChangeHistory")]
        public void OnToolsChangeHistory(ToolClickEventArgs e)
        {
            try
            {
                // Failures while creating the change history window are logged and shown to the
                // user.
                ChangeHistoryChildForm.Create();
            }
            catch (Exception x)
            {
                Lawg.Error(log, x);
                new ExceptionMessageBox(x) { Caption = "Combine" }.Show(this);
            }

        }

        [UltraToolHandler("toolsScheduledPackages")]
        public void OnToolsScheduledPackages(ToolClickEventArgs e)
        {
            try
            {
                // Failures while creating the scheduled packages window are logged and shown to
                // the user.
                ScheduledPackagesChildForm.Create();
            }
            catch (Exception x)
            {
                Lawg.Error(log, x);
                new ExceptionMessageBox(x) { Caption = "Combine" }.Show(this);
            }

        }

        /// <summary>
        /// Source control callback for script saves. With saved true it reconciles status and
        /// clears read-only after a write and returns true. Otherwise it returns true if the file
        /// may be modified, checking it out where possible, and false to block the change. Any
        /// failure also returns false.
        /// </summary>
        public bool OnSaveChildScriptFormDoc(string fileName, bool documentIsPackableSqlScriptOpenDocument, bool saved, bool handlingSavePackage)
        {
            // Kept so the finally block and the checkout steps can put back the caller's cursor.
            Cursor oldSetting = Cursor.Current;

            try
            {

            #region OnSaveChildScriptFormDoc
                // An empty name means there is no file to check, so the change is allowed with no
                // source control work.
                if (fileName.Length == 0)
                    return true;

                Cursor.Current = Cursors.WaitCursor;

                // Package documents use the package handler; all other files use the folder-mapped
                // handler.
                SFCCIManaged sccHandler = !documentIsPackableSqlScriptOpenDocument
                    ? PackageExplorer.SourceControlHandlerNonPackage
                    : PackageExplorer.SourceControlHandler;

                // Starts true so a closed project counts as a successful status query; only an
                // actual query can set it false.
                bool needRetrieveStatus = true;
                // Every branch queries the status of just this one file; the wrapped and unwrapped
                // package branches differ only in the status text shown.
                if (sccHandler.ProjectOpen)
                {
                    if (!documentIsPackableSqlScriptOpenDocument)
                    { // just this item
                        needRetrieveStatus = sccHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { fileName }, false, this.Handle);
                    }
                    else if (PackageExplorer.Package.Wrapped)
                    {
                        UpdateMainStatusPanel(false, "Retrieving source control status of the package file");
                        needRetrieveStatus = sccHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { fileName }, false, this.Handle);
                    }
                    else
                    { // just this item
                        // Here sccHandler is the package handler, so this repeats the ProjectOpen
                        // test above for the same handler.
                        if (PackageExplorer.SourceControlHandler.ProjectOpen)
                        {
                            StringCollection folders = PackageExplorer.PackageFolderNames;
                            if (fileName.Length > 0)
                            {

                                UpdateMainStatusPanel(false, string.Format("Retrieving source control status of {0}", Path.GetFileNameWithoutExtension(fileName)));
                                needRetrieveStatus = sccHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { fileName }, false, this.Handle);
                            }
                        }
                    }
                }

                // Icons are refreshed before the failure check, so they reflect whatever state the
                // query left behind.
                if (!documentIsPackableSqlScriptOpenDocument)
                {
                    PackageExplorer.UpdateStatusIconForOpenPackageScripts(true);
                }
                else
                {
                    PackageExplorer.GetMenuIconStatusForSCCItem();
                    UpdateSourceControlTools();
                }

                UpdateMainStatusPanel(false, "Ready");

                // The cursor is reset first so the error box shows a normal pointer; returning
                // false blocks the change.
                if (!needRetrieveStatus)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(String.Format("Failed to retrieve item's source control state. Verify source control settings.{0}{1}", Environment.NewLine, sccHandler.LastError), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (!documentIsPackableSqlScriptOpenDocument)
                    UpdateSourceControlTools();

                bool doCheckout = sccHandler.ProjectOpen && sccHandler.ControlledFiles != null && sccHandler.ControlledFiles.ContainsKey(fileName.ToUpper())
                    && sccHandler.ControlledFiles[fileName.ToUpper()].IsCheckedOutByMe;

                needRetrieveStatus = File.Exists(fileName);

                // After a save the method only tidies up and always returns true.
                if (saved)
                {
                    // A package document is refreshed when it is not checked out by this user or
                    // the file is no longer on disk.
                    if (documentIsPackableSqlScriptOpenDocument
                        && (!doCheckout || !File.Exists(fileName))
                    )
                    {
                        PackageExplorer.RefreshSCCStatusOfCurrentPackage(
                            false, fileName,
                            PackageExplorerControl.SourceControlRefreshType.Package);
                    }

                    // A file this user has checked out is made writable so later saves are not
                    // stopped by a read-only attribute.
                    if (doCheckout && File.Exists(fileName))
                    {
                        FileAttributes fileAttributes = File.GetAttributes(fileName);
                        bool readOnly = (fileAttributes & FileAttributes.ReadOnly)
                            == FileAttributes.ReadOnly;
                        if (readOnly)
                        {
                            File.SetAttributes(fileName, System.IO.FileAttributes.Normal);
                        }
                    }

                    return true;
                }


                // Files the handler does not track are not under source control, so editing is
                // allowed.
                if (sccHandler.ControlledFiles == null
                    || !sccHandler.ControlledFiles.ContainsKey(fileName.ToUpper())
                )
                    return true;

                ControlledFile controlledFile =
                    sccHandler.ControlledFiles[fileName.ToUpper()];

                // A null entry skips every source control step and falls through to the final
                // return true.
                if (null != controlledFile)
                {
                    // A file checked out by someone else or locked cannot be edited; the user is
                    // told why and the change is refused.
                    if (controlledFile.IsCheckedOutByOther || controlledFile.IsLocked)
                    {
                        string message;

                        if (controlledFile.IsCheckedOutByOther)
                            message = "checked out by another user";
                        else
                            message = "locked by Source Control";

                        PackageExplorer.GetMenuIconStatusForSCCItem();
                        Cursor.Current = Cursors.Default;

                        MessageBox.Show(this, String.Format("This file is {2} and cannot be edited.{0}{0}{1}", Environment.NewLine, fileName, message),
                            "Cannot Modify File", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // Any window already showing the file is brought forward after the
                        // message.
                        var oldSccActiveDocumentDisplayed = GetMDIChildFromFileName(fileName);

                        if (null != oldSccActiveDocumentDisplayed)
                        {
                            oldSccActiveDocumentDisplayed.Focus();
                        }
                        UpdateSourceControlTools();
                        return false;
                    }
                }

                bool refresh = false;
                // A file that can be checked out is checked out now; the result of that attempt
                // becomes the return value.
                if (null != controlledFile && controlledFile.CanBeCheckedOut)
                {
                    UpdateMainStatusPanel(false, string.Format("Checking out {0}", Path.GetFileNameWithoutExtension(fileName)));

                    bool needCheckstate = true;
                    bool ok = false;

                    if (!documentIsPackableSqlScriptOpenDocument)
                    {
                        string[] files = new string[] { fileName };
                        // needCheckstate is passed by ref and may be changed by the checkout; it
                        // then decides whether the reopen step counts as a refresh.
                        ok = sccHandler.SccCheckoutManaged(files, "Checkout for save", false, false, ref needCheckstate, this, CheckoutAdvancedOptions.ShowSourceControlItemsCheckedOutMessageRequireQuestion);
                        if (ok)
                        {
                            SqlScriptChildForm sqlScriptChildForm = null;
                            // The caller's cursor is restored before the item is reopened after
                            // the checkout.
                            Cursor.Current = oldSetting;
                            ReopenItemAfterSCCOperation(sqlScriptChildForm, needCheckstate, fileName);
                            refresh = needCheckstate;
                        }
                        // Cancelling the provider's options returns false even when the checkout
                        // itself reported success.
                        if (sccHandler.SccOptionsCancelledByUser)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // The table holds the upper-cased path with a placeholder value of 0 and
                        // is emptied when needCheckstate comes back false. Example: needCheckstate
                        // true gives a count of 1 and refresh true; false gives 0 and refresh
                        // false.
                        Hashtable pkgFilesRecheck = new Hashtable();

                        pkgFilesRecheck.Add(fileName.ToUpper(), 0);
                        string[] files = new string[] { fileName };
                        ok = sccHandler.SccCheckoutManaged(files, "Checkout for save", false, false,
                            ref needCheckstate, this, CheckoutAdvancedOptions.ShowSourceControlItemsCheckedOutMessageRequireQuestion);

                        if (needCheckstate == false)
                        {
                            pkgFilesRecheck.Clear();
                        }

                        if (ok)
                        {

                            // For a wrapped package the cached status is reset and the whole
                            // package file re-queried, since its scripts live inside that one
                            // file.
                            if (PackageExplorer.Package.Wrapped)
                            {
                                PackageExplorer.SourceControlHandler.ResetControlledFiles();
                                PackageExplorer.SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { PackageExplorer.PackageFile }, false, this.Handle);
                                PackageExplorer.GetMenuIconStatusForSCCItem();
                                UpdateSourceControlTools();
                                PackageExplorer.UpdateTools();
                            }

                            Cursor.Current = oldSetting;
                            ReopenPackageAfterSCCOperation(needCheckstate, pkgFilesRecheck);
                            refresh = needCheckstate || pkgFilesRecheck.Count > 0;
                        }

                        if (sccHandler.SccOptionsCancelledByUser)
                        {
                            return false;
                        }
                    }

                    // On a failed checkout the user may still allow edits; the default button is
                    // No, so pressing Enter keeps the change blocked.
                    if (!ok)
                    {
                        Cursor.Current = Cursors.Default;
                        if (DialogResult.Yes ==
                            MessageBox.Show(this,
                                String.Format("Failed to check out item. Would you like to ignore the failure to check out the item and allow modificatons to the item? This is not recommended.{0}Error: {1}{0}{0}{2}", Environment.NewLine,
                                    sccHandler.LastError, fileName), "Cannot Checkout Item",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button2))
                        {
                            ok = true;
                        }
                    }
                    else
                    {
                        UpdateMainStatusPanel(false, "Updating item status");
                        // The status refresh is skipped when the reopen step already did one, as
                        // recorded in refresh.
                        if (!refresh)
                        {
                            PackageExplorerControl.SourceControlRefreshType refreshType = documentIsPackableSqlScriptOpenDocument ? PackageExplorerControl.SourceControlRefreshType.Package : PackageExplorerControl.SourceControlRefreshType.FolderMapped;
                            PackageExplorer.RefreshSCCStatusOfCurrentPackage(false,
                                fileName, refreshType);
                        }
                    }

                    // Also runs when the user chose to ignore a failed checkout, so the file can
                    // be written either way.
                    if (ok && File.Exists(fileName))
                    {
                        FileAttributes fileAttributes = File.GetAttributes(fileName);
                        bool readOnly = (fileAttributes & FileAttributes.ReadOnly)
                            == FileAttributes.ReadOnly;
                        if (readOnly)
                        {
                            File.SetAttributes(fileName, System.IO.FileAttributes.Normal);
                        }
                    }

                    return ok;
                }
                else if (null != controlledFile && controlledFile.IsCheckedOutByMe && File.Exists(fileName))
                {
                    FileAttributes fileAttributes = File.GetAttributes(fileName);
                    bool readOnly = (fileAttributes & FileAttributes.ReadOnly)
                        == FileAttributes.ReadOnly;
                    if (readOnly)
                    {
                        File.SetAttributes(fileName, System.IO.FileAttributes.Normal);
                    }
                }
                // Any other tracked state, such as not checked out and not checkable, lets the
                // change go ahead.
                return true;
            #endregion
            }
            catch (Exception x)
            {
                // Exceptions are reported and turned into false, which blocks the change.
                Lawg.StdExceptionProcessing(
                    "Error occurred.", this, log, x);

                return false;
            }
            finally
            {
                // Errors while resetting the status or cursor are swallowed so they cannot replace
                // the method's result with an exception.
                try
                {
                    UpdateMainStatusPanel(false, "Ready");
                    Cursor.Current = oldSetting;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Opens a file that was not chosen from the recent files list.
        /// </summary>
        public void OpenFile(string fileName, MsSqlDatabaseInfo dbInfo)
        {
            OpenFile(fileName, false, dbInfo);
        }

        /// <summary>
        /// Opens a file by path from any thread; a missing file is reported, or for recent files
        /// the user may drop it from the history.
        /// </summary>
        public void OpenFile(string fileName, bool isRecentFile, MsSqlDatabaseInfo dbInfo)
        {
            #region OpenFile
            // A disposed form cannot show windows or messages, so the call is ignored.
            if (this.IsDisposed)
                return;

            // Invoke reruns this overload with the same arguments on the form's thread and blocks
            // the caller until it finishes.
            if (this.InvokeRequired)
                this.Invoke(new OpenFileDelegate(this.OpenFile), new object[] { fileName, isRecentFile, dbInfo });
            else
            {
                // File.Exists is false for folders too, which is why the messages say "file or
                // folder".
                if (!File.Exists(fileName))
                {
                    if (!isRecentFile)
                    {
                        MessageBox.Show(this, string.Format("The file or folder '{0}' cannot be opened.", fileName), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                    DialogResult resp = MessageBox.Show(this,
                        String.Format("The file or folder '{0}' cannot be opened. Do you want to remove the reference(s) to it from the Recent files?", fileName),
                        "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (DialogResult.Yes == resp)
                    {
                        // Removing the entry from the recent files history is followed by a tool
                        // refresh so the menu drops it.
                        GeneralSettings.Instance.RemoveFromRecentFilesHistory(fileName);
                        this.UpdateFileTools();
                    }
                    return;

                }

                // Only the file name is set on the EncodedFile before it goes to the overload that
                // opens it.
                EncodedFile encodedFile = new EncodedFile();
                encodedFile.FileName = fileName;
                OpenFile(encodedFile, dbInfo);
            }

            #endregion
        }

        /// <summary>
        /// Opens the file with no particular caret position.
        /// </summary>
        public void OpenFile(EncodedFile encodedFile, MsSqlDatabaseInfo dbInfo)
        {
            OpenFile(encodedFile, DocumentPosition.Empty, dbInfo);
        }

        /// <summary>
        /// Routes a file by extension. .cpa and .cpe go to the package explorer and .cre to a
        /// results window. Any other file goes to its package node when it belongs to the open
        /// unwrapped package, or else to a script window. Its folder-mapped source control status
        /// is then refreshed.
        /// </summary>
        public void OpenFile(EncodedFile encodedFile, DocumentPosition caretPosition,
            MsSqlDatabaseInfo dbInfo)
        {
            #region OpenFile

            bool isKnownFile = true;
            // Package files skip the folder-mapped status refresh at the end.
            bool refreshSCCStatus = true;

            // The previous cursor is restored in the finally block whatever happens while opening.
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                string extension = Path.GetExtension(encodedFile.FileName);

                #region Open File Switch
                // Comparisons ignore case, so both ".cpa" and ".CPA" open as packages.
                if (String.Compare(extension, ".cpa", true) == 0 || String.Compare(extension, ".cpe", true) == 0)
                {
                    refreshSCCStatus = false;
                    // The new package opens only if the current one was closed; if ClosePackage
                    // returns false, the file is not opened.
                    if (PackageExplorer.ClosePackage())
                    {
                        // The package explorer is shown before the package is loaded into it, and
                        // the new package gets the same save callback as script windows.
                        OnViewPackageExplorer(null);
                        PackageExplorer.OpenPackage(encodedFile.FileName, OnSaveChildScriptFormDoc);
                        UIManager.Instance.Update();
                    }

                }
                else if (String.Compare(extension, ".cre", true) == 0)
                {
                    // Result files go to the results window's own opener.
                    ResultsChildForm.OpenFile(encodedFile.FileName);
                }
                else
                #endregion
                {
                    bool opened = false;
                    // An unwrapped package keeps its scripts as separate files, so the path may
                    // match a node in the open package.
                    if (PackageExplorer.Package != null && !PackageExplorer.Package.Wrapped)
                    {
                        ObjectBaseTreeNodeEx objectBaseTreeNodeEx = PackageExplorer.FindNodeFromUnwrappedFileName(null, encodedFile.FileName);

                        if (objectBaseTreeNodeEx != null)
                        {
                            // Open script windows are searched for one already showing this
                            // package script, so the same script is focused rather than opened
                            // twice.
                            foreach (Form form in MdiChildren)
                            {
                                SqlScriptChildForm sqlScriptChildForm = form as SqlScriptChildForm;

                                if (sqlScriptChildForm != null)
                                {
                                    Combine.Documents.PackableSqlScriptOpenDocument doc =
                                        sqlScriptChildForm.Document as Combine.Documents.PackableSqlScriptOpenDocument;

                                    if (doc == null)
                                        continue;

                                    Packages.PackableSqlScript psql = doc.Script;

                                    if (psql != null
                                        && String.Compare(encodedFile.FileName, psql.FullPath, true) == 0)
                                    {
                                        sqlScriptChildForm.Focus();
                                        opened = true;
                                        break;
                                    }
                                }
                            }

                            if (!opened)
                            {
                                // With no window showing it, the package explorer opens the script
                                // through its node.
                                PackageExplorer.OnGeneralOpen(null, DocumentPosition.Empty, objectBaseTreeNodeEx);
                                opened = true;
                            }
                        }
                    }

                    // Files not handled as package scripts open in a plain script window at the
                    // given caret position.
                    if (!opened)
                    {
                        UpdateMainStatusPanel(false, "Opening File");
                        SqlScriptChildForm child = null;

                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            child = SqlScriptChildForm.OpenFile(encodedFile, this.OnSaveChildScriptFormDoc, caretPosition);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }

                        // Only a newly created window for a .sql file is connected; a window that
                        // already existed keeps its connection.
                        if (child != null
                            && String.Compare(Path.GetExtension(encodedFile.FileName), ".sql", true) == 0
                            && !child.CreateReturningExistingForm
                        )
                        {
                            if (null != dbInfo)
                            {
                                child.Connect(dbInfo, true);
                            }
                            else
                            {
                                // Without database info, the window's own query-connect handler
                                // runs with no sender.
                                child.OnQueryConnect(null);
                            }
                        }
                    }
                }

                if (isKnownFile)
                {
                    if (refreshSCCStatus)
                    {
                        // Status is fetched when the folder-mapped project is already open, or
                        // after opening it automatically. Opening it needs a selected provider, a
                        // local folder, project and server, and connected mode, and the file must
                        // lie under the local folder. Example: local folder C:\Work and file
                        // C:\Work\db\a.sql qualify.
                        bool continueAfterOpen = false;

                        if (PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen)
                        { // already open
                            continueAfterOpen = true;
                        }
                        else if (PackageExplorer.SourceControlHandlerNonPackage.ProviderSelected
                            && PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder.Length > 0
                            && PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCProject.Length > 0
                            && PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCServer.Length > 0
                            && !PackageExplorer.SourceControlHandlerNonPackage.DisconnectedMode
                            && PackageExplorer.IsSubFile(encodedFile.FileName, PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder)
                            )
                        {// try to open the default sccProject - below that under our folders

                            Cursor.Current = Cursors.WaitCursor;
                            UpdateMainStatusPanel(false, "Opening source control project");

                            // The project is opened relative to the mapped local folder, with the
                            // provider loaded first where it was chosen after the handler was set up.
                            string localProjectRelativePath = PeltaVik.IO.PathEx.GetRelativePath(PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, encodedFile.FileName);

                            if ((!PackageExplorer.SourceControlHandlerNonPackage.ProviderInitialized && !PackageExplorer.SourceControlHandlerNonPackage.SccInitializeManaged())
                                || !PackageExplorer.SourceControlHandlerNonPackage.SccOpenProjectManaged(PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings, Handle, localProjectRelativePath))
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(String.Format("Failed to open source control project. Verify source control settings.{0}{1}", Environment.NewLine, PackageExplorer.SourceControlHandlerNonPackage.LastError), "Could Not Open Source Control Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                continueAfterOpen = true;
                            }
                        }

                        // The status text is only shown when there is an open project to query.
                        if (continueAfterOpen)
                        {
                            UpdateMainStatusPanel(false, "Getting source control status of the file");
                        }

                        // A failed status query is reported, but the file stays open.
                        if (continueAfterOpen
                            && !PackageExplorer.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(new string[] { encodedFile.FileName }, false, Handle)
                        )
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show(String.Format("Failed to retrieve file source control state. Verify source control settings.{0}{1}", Environment.NewLine, PackageExplorer.SourceControlHandlerNonPackage.LastError), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Icons are refreshed after the query, whether it succeeded or not.
                        PackageExplorer.UpdateStatusIconForOpenPackageScripts(true);
                    }

                    // Source control tools are updated for every opened file, package files
                    // included.
                    UpdateSourceControlTools();
                }
                else
                {
                    MessageBox.Show(@"The file does not appear to be a supported file type.", "Could Not Open File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            #endregion
            }
            catch (Exception x)
            {
                // Errors are reported together with the file name and are not passed on to the
                // caller.
                Lawg.StdExceptionProcessing(
                    String.Format("Error occurred while opening file '{0}'.", encodedFile.FileName), this, log, x);
            }
            finally
            {
                // Restores the cursor saved at the start and resets the status text, even after an
                // exception.
                Cursor.Current = oldCursor;
                UpdateMainStatusPanel(false, "Ready");
            }

        }
    }
}
