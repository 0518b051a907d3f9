/*
 * Handles the package explorer's toolbar commands for making folders and new SQL scripts, opening
 * a script item in an editor form, exporting the package, importing files, and adding scripts from
 * source control. Each add or import command first walks up from the active tree node to the
 * nearest node that wraps a PackableFolder. It then checks the package out through CheckoutPackage
 * and changes that folder's Items. Then it reloads the whole tree between BeginUpdate and
 * EndUpdate and finds the new node again by its key to select it. Opening a script whose local
 * file is missing either gets the file from source control or rewrites it from the item's
 * in-memory text before creating the editor form. Status panel text and cursor are put back to
 * "Ready" and the default in finally blocks, so early returns and exceptions do not leave busy
 * indicators behind.
 */
namespace PeltaVik.Combine
{
	using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    using log4net;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTree;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinStatusBar;

    using ActiproSoftware.SyntaxEditor;
    using Microsoft.SqlServer.MessageBox;

    using PeltaVik;
    using PeltaVik.UI;
    using PeltaVik.Diagnostics;
    using PeltaVik.Scheduling;
    using PeltaVik.Containers;
    using PeltaVik.UI.UltraTreeExs;
    using PeltaVik.UI.UltraToolbarExs;
    using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
    using PeltaVik.Packages;
	using PeltaVik.Packages.UI;
    using PeltaVik.CYDEBEX;

	public partial class PackageExplorerControl : BaseUserControl
	{
        /// <summary>
        /// Adds an empty folder under the folder that holds the active node, or under the active
        /// node itself if it is a folder, and then starts a label edit on the new node.
        /// </summary>
        [UltraToolHandlerAttribute("generalNewFolder")]
        public void OnGeneralNewFolder(ToolClickEventArgs e)
        {
            try
            {
                // Ends any label edit in progress first, so a pending rename is applied before the
                // tree is rebuilt further down.
                ultraTree.EndLabelEdit();
                ObjectBaseTreeNodeEx currentNode = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
                // Climbs parents until a node wrapping a PackableFolder is found, so selecting a
                // script adds into its containing folder; if no ancestor is a folder the loop ends
                // with null and the command does nothing.
                while (null != currentNode &&
                    !(currentNode.ObjectBase is PackableFolder))
                {
                    currentNode = currentNode.Parent as ObjectBaseTreeNodeEx;
                }
                if (null == currentNode ||
                    null == currentNode.ObjectBase)
                {
                    return;
                }
                // Checkout is asked for only after a target folder has been found, so a click with
                // no usable selection returns without attempting one.
                if (!CheckoutPackage("Adding a folder", false))
                {
                    return;
                }
                PackableFolder folder = currentNode.ObjectBase as PackableFolder;
                if (null == folder)
                {
                    return;
                }
                using (WaitCursor waitCursor = new WaitCursor())
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Adding folder to Package");
                    try
                    {
                        ultraTree.BeginUpdate();
                        try
                        {
                            // GetUniqueName is given the parent folder so that the default name is
                            // worked out against the folder's existing items.
                            PackableFolder newItem = new PackableFolder();
                            newItem.Name = newItem.GetUniqueName(folder);
                            folder.Items.Add(newItem);
                            // The tree is rebuilt from the package model rather than having a node
                            // inserted, so the new item's node has to be looked up again by its
                            // Key.
                            ultraTree.Reload();
                            waitCursor.ResetWaitCursor();
                            currentNode = ultraTree.GetNodeByKey(newItem.Key.ToString()) as ObjectBaseTreeNodeEx;
                            if (null != currentNode)
                            {
                                ultraTree.ActiveNode = currentNode;
                                // Clearing the selection before selecting the new node leaves it
                                // as the only selected node when label editing begins.
                                ultraTree.SelectedNodes.Clear();
                                // Tags the newly created object with "new" before its label edit
                                // starts.
                                currentNode.ObjectBase.Tag = "new";
                                currentNode.Selected = true;
                                currentNode.BringIntoView();
                                currentNode.BeginEdit();
                            }
                        }
                        finally
                        {
                            // EndUpdate sits in a finally block so a failed Reload does not leave
                            // the tree with updates suspended.
                            ultraTree.EndUpdate();
                        }
                    }
                    finally
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                    }
                }

                // Reached only when the folder was added; the early returns and any exception skip
                // this update.
                UIManager.Instance.Update();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and shown in an ExceptionMessageBox instead of leaving the
                // tool handler.
                Lawg.Error(log, ex);
                ExceptionMessageBox box = new ExceptionMessageBox(ex);
                box.Caption = "Could Not Create Folder";
                box.Show(this);
            }
        }

        [UltraToolHandlerAttribute("generalOpen")]
        public void OnGeneralOpen(ToolClickEventArgs e)
        {
            // A null node makes the full overload fall back to the tree's active node.
            ObjectBaseTreeNodeEx node = null;
            OnGeneralOpen(e, DocumentPosition.Empty, node);
        }

        /// <summary>
        /// The shorter overloads each fill in defaults and chain down; in the end a script opens
        /// with no forced reload, no editor activation and no caret move in a form that is already
        /// open.
        /// </summary>
        public void OnGeneralOpen(ToolClickEventArgs e, DocumentPosition caretPosition)
        {
            OnGeneralOpen(e, caretPosition, null);
        }
        
        public void OnGeneralOpen(ToolClickEventArgs e, DocumentPosition caretPosition, ObjectBaseTreeNodeEx nodeIn)
        {
            OnGeneralOpen(e, caretPosition, nodeIn, false);
        }
        
        public void OnGeneralOpen(ToolClickEventArgs e, DocumentPosition caretPosition, ObjectBaseTreeNodeEx nodeIn, bool forceReloadScriptText)
        {
            OnGeneralOpen(e, caretPosition, nodeIn, forceReloadScriptText, false, false);
        }

        /// <summary>
        /// Opens the SQL script behind the given node, or behind the active node, in a
        /// SqlScriptChildForm. For an unwrapped package whose script file is missing, it first
        /// offers to get the file from source control or to recreate it. A newly created form is
        /// connected to the database of the active editor, or asked to connect. An already open
        /// form can have its caret moved or its text reloaded.
        /// </summary>
        public void OnGeneralOpen(ToolClickEventArgs e, DocumentPosition caretPosition, ObjectBaseTreeNodeEx nodeIn, bool forceReloadScriptText, bool activateEditor, bool setCaretPositionIfExists)
        {
            try
            {
                // Detaches the double-click handler while this method runs; the finally block
                // attaches it again on every exit path, including the early returns.
                ultraTree.NodeDoubleClicked -= new UltraTreeEx.NodeDoubleClickedHandler(ultraTree_NodeDoubleClicked);
                // An explicitly passed node takes priority over the tree's active node.
                ObjectBaseTreeNodeEx node = null != nodeIn ? nodeIn : ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
                if (null == node ||
                    null == node.ObjectBase)
                {
                    return;
                }
                ultraTree.EndLabelEdit();
                // scriptOpen turns true only after a successful get from source control; together
                // with cleanup it decides whether a status refresh is still needed at the end.
                bool scriptOpen = false;
                string scriptFullPath = string.Empty;
                // Objects other than PackableSqlScript fall through, and nothing is opened.
                if (node.ObjectBase is PackableSqlScript)
                {
                    PackableSqlScript script = node.ObjectBase as PackableSqlScript;
                    bool missing = false;
                    
                    bool cleanup = false;
                    if (null != script)
                    {
                        // Reads the database info of the currently active editor; a newly created
                        // form connects to it, and if there is none the form is asked to connect.
                        MsSqlDatabaseInfo dbInfo = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();

                        // A wrapped package skips the file check and opens straight from the item;
                        // only unwrapped packages need the script file on disk.
                        if (!Package.Wrapped &&
                            !File.Exists(script.FullPath))
                        {
                            missing = true;
                            // Each pass either returns or clears missing (by getting the file or
                            // rewriting it), and a failed get returns, so the body finishes at
                            // most one pass.
                            while (missing)
                            {
                                scriptFullPath = script.FullPath;

                                string message;
                                bool getFileFromSCC = false;
                                bool getLatestFromSCC = false;
                                bool recreate = false;
                                // With a source control project open, the status of just this path
                                // is queried; if the query fails the error is shown and the plain
                                // "create new file?" prompt is used instead.
                                if (SourceControlHandler.ProjectOpen)
                                {
                                    MainForm.Instance.UpdateMainStatusPanel(false, string.Format("Updating source control status of {0}", Path.GetFileNameWithoutExtension(scriptFullPath)));
                                    ControlledFile ctl = null;
                                    if (!SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { scriptFullPath }, false, MainForm.Instance.Handle))
                                    {
                                        getFileFromSCC = false;
                                        MessageBox.Show(this, string.Format("Failed to update Source Control status of the item.{0}{1}{0}{0}{2}", System.Environment.NewLine, SourceControlHandler.LastError, scriptFullPath), "Unable to Get Status", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    else
                                    {
                                        // ControlledFiles is looked up by the upper-cased full
                                        // path.
                                        if (SourceControlHandler.ControlledFiles.ContainsKey(scriptFullPath.ToUpper()))
                                        {
                                            ctl = SourceControlHandler.ControlledFiles[scriptFullPath.ToUpper()];
                                        }
                                        GetMenuIconStatusForSCCItem();

                                        if (null != ctl &&
                                            ctl.CanBeGotten)
                                        {
                                            getFileFromSCC = true;
                                        }
                                    }
                                }

                                if (getFileFromSCC)
                                {
                                    ControlledFile ctl = null;
                                    if (SourceControlHandler.ControlledFiles.ContainsKey(scriptFullPath.ToUpper()))
                                    {
                                        ctl = SourceControlHandler.ControlledFiles[scriptFullPath.ToUpper()];
                                    }
                                    // If the file is checked out to the current user but absent
                                    // locally, the method stops with advice to undo the checkout
                                    // instead of offering get or recreate.
                                    if (null != ctl &&
                                        ctl.IsCheckedOutByMe &&
                                        !File.Exists(scriptFullPath))
                                    {
                                        MessageBox.Show(this, string.Format("The package item is not found on the local file system and is checked out to you. Please undo checkout and get the latest version.{0}{0}{1}", System.Environment.NewLine, scriptFullPath), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                    // Yes means get the latest version and No means recreate from
                                    // the item's text; any other result leaves both flags false,
                                    // and the method returns just below.
                                    DialogResult dr = LocalFileMissingSCCMessageBox(scriptFullPath);
                                    if (DialogResult.Yes == dr)
                                    {
                                        getLatestFromSCC = true;
                                    }
                                    else if (DialogResult.No == dr)
                                    {
                                        recreate = true;
                                    }
                                }
                                else
                                {
                                    // Without a gettable controlled file, the only offer is to
                                    // write a new file.
                                    message = string.Format("File corresponding to selected package item does not exist.{0}Would you like to create new file?{0}{0}{1}", System.Environment.NewLine, scriptFullPath);
                                    if (MessageBox.Show(this, message, "File not Found", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                    {
                                        recreate = true;
                                    }
                                }
                                
                                if (!getLatestFromSCC && !recreate)
                                {
                                    return;
                                }
                                if (getLatestFromSCC)
                                {
                                    Cursor.Current = Cursors.WaitCursor;
                                    MainForm.Instance.UpdateMainStatusPanel(false, "Getting File from Source Control");
                                    // Creates the parent directory first, because the script's
                                    // folder may also be absent locally.
                                    if (!Directory.Exists(Path.GetDirectoryName(scriptFullPath)))
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(scriptFullPath));
                                    }
                                    if (!SourceControlHandler.SccGetSingleFile(scriptFullPath, MainForm.Instance.Handle))
                                    {
                                        getFileFromSCC = false;
                                        MessageBox.Show(this, string.Format("Failed to get latest version of the item from Source Control.{0}{1}{0}{0}{2}", System.Environment.NewLine, SourceControlHandler.LastError, scriptFullPath), "Unable to Get Latest", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }

                                    // A true result from SccGetSingleFile is not taken alone; the
                                    // file must actually exist afterwards.
                                    missing = !File.Exists(scriptFullPath);
                                    if (missing)
                                    {
                                        MessageBox.Show(this, string.Format("The latest version of the file could not be retrieved from source control. Please verify your credentials and connection to the source control server.{0}{0}{1}", System.Environment.NewLine, scriptFullPath), "Unable to Get Latest", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                    MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                                    Cursor.Current = Cursors.Default;

                                    if (!missing)
                                    {
                                        // Refreshes the package's status for the retrieved file
                                        // and marks it opened, which skips the refresh at the end
                                        // of the method.
                                        RefreshSCCStatusOfCurrentPackage(false, scriptFullPath, SourceControlRefreshType.Package);
                                        scriptOpen = true;
                                    }
                                }
                                if (recreate)
                                {
                                    Cursor.Current = Cursors.WaitCursor;
                                    MainForm.Instance.UpdateMainStatusPanel(false, "Creating New File");
                                    if (!Directory.Exists(Path.GetDirectoryName(scriptFullPath)))
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(scriptFullPath));
                                    }
                                    // Rewrites the file from the script's in-memory Text; cleanup
                                    // records that a new file was written, so its source control
                                    // status is refreshed after the form opens.
                                    PeltaVik.IO.EncodedFile.WriteText(scriptFullPath, script.Text);
                                    missing = false;
                                    cleanup = true;
                                    MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                                    Cursor.Current = Cursors.Default;
                                }
                                if (!missing)
                                {
                                    // Create can hand back a form that is already open
                                    // (CreateReturningExistingForm); only a new form is given a
                                    // connection.
                                    SqlScriptChildForm childForm = SqlScriptChildForm.Create(script, saveDocumentDelegate, caretPosition);
                                    if (null != childForm &&
                                        !childForm.CreateReturningExistingForm)
                                    {
                                        if (null != dbInfo)
                                        {
                                            childForm.Connect(dbInfo, true);
                                        }
                                        else
                                        {
                                            childForm.OnQueryConnect(null);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {

                            // Used for wrapped packages or when the file exists; unlike the
                            // recovery path, this one also honours activateEditor,
                            // setCaretPositionIfExists and forceReloadScriptText.
                            SqlScriptChildForm childForm = SqlScriptChildForm.Create(script, saveDocumentDelegate, caretPosition);
                            if (null != childForm)
                            {
                                if (activateEditor)
                                {
                                    childForm.SelectEditorControl(true);
                                }
                                if (!childForm.CreateReturningExistingForm)
                                {
                                    if (null != dbInfo)
                                    {
                                        childForm.Connect(dbInfo, true);
                                    }
                                    else
                                    {
                                        childForm.OnQueryConnect(null);
                                    }
                                }
                                else
                                {
                                    // For a form that was already open, the caret is moved only on
                                    // request, and forceReloadScriptText reloads the editor text
                                    // with the caret at caretPosition.
                                    if (setCaretPositionIfExists)
                                    {
                                        childForm.SetCaretPosition(caretPosition);
                                    }
                                    if (forceReloadScriptText &&
                                        script != null)
                                    {
                                        childForm.Reload(caretPosition, null);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format("The script could not be opened."), "Unable to Open", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // scriptFullPath is set only inside the recovery loop, so this refresh runs
                    // only after a file was recreated there.
                    if (cleanup && !scriptOpen && scriptFullPath.Length > 0)
                    {
                        RefreshSCCStatusOfCurrentPackage(false, scriptFullPath, SourceControlRefreshType.Package);
                    }
                }
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                ExceptionMessageBox box = new ExceptionMessageBox(ex);
                box.Caption = "Could Not Open Item";
                box.Show(this);
            }
            finally
            {
                // Resets status text and cursor on every exit, including the returns inside the
                // loop that left a wait cursor set.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
                ultraTree.NodeDoubleClicked += new UltraTreeEx.NodeDoubleClickedHandler(ultraTree_NodeDoubleClicked);
            }
        }

		/// <summary>
		/// Exports only when the dialog returns OK; the dialog receives the package and its file
		/// path.
		/// </summary>
		[UltraToolHandlerAttribute("packageExport")]
		public void OnPackageExport(ToolClickEventArgs e)
		{
			ExportPackageDlg dlg = new ExportPackageDlg(Package, PackageFile);
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				dlg.Export();
			}
		}

        /// <summary>
        /// Imports files into the nearest folder, checks and selects the imported scripts, updates
        /// their source control status, clears read-only flags where needed, and auto-saves the
        /// unwrapped package.
        /// </summary>
        [UltraToolHandlerAttribute("packageImportFiles")]
        public void OnPackageImportFiles(ToolClickEventArgs e)
        {
			// Unlike the folder and script commands, checkout is requested here before a target
			// folder has been found.
			if (!CheckoutPackage("Importing file(s)", false))
			{
				return;
			}

			// Walks up to the nearest folder node; with no folder ancestor the import is
			// abandoned.
			ObjectBaseTreeNodeEx node = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
			while (null != node &&
				!(node.ObjectBase is PackableFolder))
			{
				node = node.Parent as ObjectBaseTreeNodeEx;
			}
			if (null == node)
			{
				return;
			}

			ImportFilesDlg dlg = new ImportFilesDlg(node.ObjectBase as PackableFolder, PackageFile, Package.Wrapped, SourceControlHandler);
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				try
				{
					ultraTree.BeginUpdate();
					// The progress dialog is shown modally after LaunchAddToPackage starts the
					// work; when it closes, the loop below polls dlg.Done every 10 ms, so nothing
					// afterwards runs before the dialog reports it is done.
					ImportProgress progress = new ImportProgress(dlg);
					dlg.LaunchAddToPackage();
					
					progress.ShowDialog(this);

					while (!dlg.Done)
					{
						Thread.Sleep(10);
					}

                    Package.Modified = true;
                    
                    Cursor.Current = Cursors.WaitCursor;
					MainForm.Instance.UpdateMainStatusPanel(false, "Adding items");
					ultraTree.Reload();
                    // Keyed by the upper-cased path, so the same file reached twice is handled
                    // once; the value keeps the path as it was written.
                    Dictionary<string, string> filePaths = new Dictionary<string, string>();
                    if (null != dlg.AddedScripts)
					{
						ultraTree.SelectedNodes.Clear();
						int count = 0;
						// The first node found sets currentLevel and is selected. A later node at
						// the same level is selected. A deeper node selects its ancestor at
						// currentLevel instead. Example: first script at level 2, next at level 4,
						// so the walk goes up two parents and selects the level-2 ancestor. A
						// shallower node walks past the root to null, so nothing is selected for
						// it.
						int currentLevel = -1;
						foreach (PackableSqlScript script in dlg.AddedScripts)
						{
                            node = ultraTree.GetNodeByKey(script.Key.ToString()) as ObjectBaseTreeNodeEx;
							if (null != node)
							{
                                // Imported scripts are marked as checked in the tree.
                                node.CheckedState = CheckState.Checked;
								int level = node.Level;
								if (-1 == currentLevel ||
									currentLevel == level)
								{
									node.Selected = true;
									currentLevel = level;
								}
								else
								{
									UltraTreeNode parent = node;
									while (null != parent &&
										currentLevel != level)
									{
										parent = parent.Parent;
										--level;
									}
									if (null != parent)
									{
										parent.Selected = true;
									}
								}
								// Only the first node found becomes active and is scrolled into
								// view.
								if (0 == count)
								{
									ultraTree.ActiveNode = node;
									node.BringIntoView();
								}
								++count;
                                if (!filePaths.ContainsKey(script.FullPath.ToUpper()))
                                {
                                    filePaths.Add(script.FullPath.ToUpper(), script.FullPath);
                                }
							}
						}

                        // Source control status of all imported files is queried in one call, and
                        // then the icons, open script status and tool states are refreshed.
                        if (SourceControlHandler.ProjectOpen && filePaths.Count > 0)
                        {
                            MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of new package items");
                            SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(filePaths, false, this.Handle);
                            GetMenuIconStatusForSCCItem();
                            UpdateStatusIconForOpenPackageScripts();
                            MainForm.Instance.UpdateSourceControlTools();
                            UpdateTools();

                        }
                        // For each imported file whose ValidateReadOnlyStatusOfLockedFile check
                        // returns false, an existing read-only file is set to
                        // FileAttributes.Normal, which also clears its other attributes.
                        foreach (KeyValuePair<string, string> kvp in filePaths)
                        {
                            if (!ValidateReadOnlyStatusOfLockedFile(kvp.Value))
                            {
                                if (File.Exists(kvp.Value))
                                {
                                    FileAttributes attr = File.GetAttributes(kvp.Value);
                                    bool readOnly = (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                                    if (readOnly)
                                    {
                                        File.SetAttributes(kvp.Value, FileAttributes.Normal);
                                    }

                                }
                            }
                        }
                        MainForm.Instance.UpdateMainStatusPanel(false, "Ready");

                        // Runs only when the dialog reported added scripts; Package.Modified was
                        // set above in either case.
                        AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();

					}
				}
				finally
				{
					// EndUpdate, the status reset and the cursor reset run even if the import
					// processing throws.
					ultraTree.EndUpdate();
                    MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                    Cursor.Current = Cursors.Default;
				}
			}
        }

        [UltraToolHandlerAttribute("packageAddSQLScriptPopup")]
        public void OnPackageAddSQLScriptPopup(ToolClickEventArgs e)
        {
            // The popup tool does the same thing as the "new script" tool.
            OnPackageAddSQLScriptNew(e);
        }

        /// <summary>
        /// Same flow as adding a folder, but creates a PackableSqlScript and passes GetUniqueName
        /// whether the package is unwrapped.
        /// </summary>
        [UltraToolHandlerAttribute("packageAddSQLScriptNew")]
		public void OnPackageAddSQLScriptNew(ToolClickEventArgs e)
        {
            ObjectBaseTreeNodeEx currentNode = null;
            try
            {
                ultraTree.EndLabelEdit();
                currentNode = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
                while (null != currentNode &&
                    !(currentNode.ObjectBase is PackableFolder))
                {
                    currentNode = currentNode.Parent as ObjectBaseTreeNodeEx;
                }
                if (null == currentNode ||
                    null == currentNode.ObjectBase)
                {
                    return;
                }
                if (!CheckoutPackage("Adding a new script", false))
                {
                    return;
                }
                PackableFolder folder = currentNode.ObjectBase as PackableFolder;
                if (null == folder)
                {
                    return;
                }
                using (WaitCursor waitCursor = new WaitCursor())
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Adding script to Package");
                    try
                    {
                        ultraTree.BeginUpdate();
                        try
                        {
                            PackableSqlScript newItem = new PackableSqlScript();
                            newItem.Name = newItem.GetUniqueName(folder, !Package.Wrapped);
                            folder.Items.Add(newItem);
                            ultraTree.Reload();
                            waitCursor.ResetWaitCursor();

                            currentNode = ultraTree.GetNodeByKey(newItem.Key.ToString()) as ObjectBaseTreeNodeEx;
                            if (null != currentNode)
                            {
                                ultraTree.ActiveNode = currentNode;
                                ultraTree.SelectedNodes.Clear();

                                currentNode.ObjectBase.Tag = "new";
                                // New scripts start checked, unlike new folders.
                                currentNode.CheckedState = CheckState.Checked;
                                currentNode.Selected = true;
                                currentNode.BringIntoView();
                                currentNode.BeginEdit();
                            }
                        }
                        finally
                        {
                            ultraTree.EndUpdate();
                        }
                    }
                    finally
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                    }
                }

                UIManager.Instance.Update();
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                ExceptionMessageBox box = new ExceptionMessageBox(ex);
                box.Caption = "Could Not Add Script";
                box.Show(this);
            }
        }


        /// <summary>
        /// Lets the user pick files through a source control dialog and adds them to the package
        /// with AddFiles.
        /// </summary>
        [UltraToolHandlerAttribute("packageAddSQLScriptSCC")]
		public void OnPackageAddSQLScriptSCC(ToolClickEventArgs e)
		{
            try
            {
                ultraTree.EndLabelEdit();
                if (!CheckoutPackage("Adding script(s) from SCC", false))
                {
                    return;
                }
                // Returns without doing anything when no source control handler is available.
                SFCCIManaged scc = SourceControlHandler;
                if (null == scc)
                {
                    return;
                }
                OpenPackageFileFromSCCDialog dlg = new OpenPackageFileFromSCCDialog(Package, scc);
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    using (new WaitCursor())
					{
						try
						{
							List<string> fileNames = dlg.GetFileNames();
							// A null or empty list returns from inside the using block; the
							// finally block still resets the status panel.
							if (null == fileNames ||
								0 == fileNames.Count)
							{
								return;
							}
							MainForm.Instance.UpdateMainStatusPanel(false, "Adding scripts to Package");
							AddFiles(fileNames, Package, true, true);
							UIManager.Instance.Update();
						}
						finally
						{
							MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
						}
					}
				}
            }
            catch (Exception ex)
            {
                Lawg.Error(log, ex);
                ExceptionMessageBox box = new ExceptionMessageBox(ex);
                box.Caption = "Could Not Add Scripts";
                box.Show(this);
            }
        }

        /// <summary>
        /// Renames script until its name is unused among parent's other items and its computed path
        /// names neither an existing file nor an existing directory, then returns that path.
        /// script.Name is changed in place. The path is either the script's own FullPath or, when
        /// createFileNameFromParentPath is set, the parent's directory plus name and extension.
        /// </summary>
        private string FindUniqueScriptNameForUnwrappedScript(PackableSqlScript script, PackableFolder parent, ObjectBase newItem, bool createFileNameFromParentPath)
        {
            string name = script.Name;
            string fullPath;

            // Create name or fileName ( = parent path + subpath)
            if (!createFileNameFromParentPath)
            {
                fullPath = script.FullPath;
            }
            else
            {
                // For the Package root the directory of the package file is used; for any other
                // folder its FullPath is used.
                fullPath = Path.Combine((parent is Package ? Path.GetDirectoryName(PackageFile) : parent.FullPath), string.Format("{0}{1}", script.Name, script.Extension));
            }

            // Collects the names of the other items in the folder, skipping the script's own key;
            // repeated names are checked first because HybridDictionary.Add throws on a duplicate
            // key.
            IDictionary names = null;
            if (null != parent)
            {
                names = new HybridDictionary(parent.Items.Count);
                foreach (ObjectBase item in parent.Items)
                {
                    if (!names.Contains(item.Name) &&
                        script.Key != item.Key)
                    {
                        names.Add(item.Name, null);
                    }
                }
            }
            int count = 0;
            // See if the name ends with a numeric counter
            string counterFormat = name + " {0}";
            // A trailing space-separated numeric part becomes the starting counter. "Script 3"
            // gives count 3 with the format "Script {0}", while "Foo" keeps count 0 with the
            // format "Foo {0}".
            int spacePos = name.LastIndexOf(" ");
            if (spacePos >= 0)
            {
                string counter = name.Substring(spacePos + 1, name.Length - spacePos - 1); ;
                if (counter.Length > 0 &&
                    SFCCIManaged.IsNumeric(counter))
                {
                    count = Convert.ToInt32(counter);
                    string stub = name.Substring(0, spacePos).Trim();
                    counterFormat = stub + " {0}";

                }
            }
            
            // Example: name "Script 3" with siblings "Script 3" and "Script 4". The first try is
            // "Script 3" (taken), then "Script 4" (taken), then "Script 5". If a file or directory
            // already has that path, the loop repeats and gives "Script 6". With count 0 the plain
            // name is tried first and the counter then starts at 1.
            do
            {
                string newName;
                if (count == 0)
                {
                    newName = name;
                    count = 1;
                }
                else
                {
                    newName = string.Format(counterFormat, count++);
                }
                while (null != names &&
                    names.Contains(newName))
                {
                    newName = string.Format(counterFormat, count++);
                }
                // The name is assigned before the path is rebuilt, because the non-parent path
                // branch reads script.FullPath, which depends on the current name.
                script.Name = newName;
                
                // Create fileName ( = parent path + subpath) again with new name.
                if (!createFileNameFromParentPath)
                {
                    fullPath = script.FullPath;
                }
                else
                {
                    fullPath = Path.Combine((parent is Package ? Path.GetDirectoryName(PackageFile) : parent.FullPath), string.Format("{0}{1}", script.Name, script.Extension));
                }

            }
            while(File.Exists(fullPath) || Directory.Exists(fullPath));

            // The returned path always matches the final value of script.Name.
            return fullPath;
        }

    }
}
