/*
 * Manages the source control side of the package explorer. A small XML side file beside each
 * package records its source control binding: a writer turns empty values into "none" and a reader
 * turns "none" back into empty strings. The toolbar routine first hides every source control tool,
 * then computes which ones to enable from the provider state, the package state and the tree
 * selection. Package checkout queries the package file's status, checks it out only when nobody
 * else holds it, and then reloads or refreshes the tree. A validation step warns before items held
 * by other users are removed, and a three-button dialog asks how to handle a missing local file.
 */
#region Namespaces
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Collections;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;


using PeltaVik.UI;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.Combine;
using PeltaVik.Diagnostics;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using System.Collections.Generic;
using Infragistics.Shared;
using PeltaVik.ServiceProcess;
using PeltaVik.CYDEBEX;
#endregion

namespace PeltaVik.Combine
{
    public partial class PackageExplorerControl : BaseUserControl
    {
        #region SCC Methods

        #region SCC Package Properties
        /// <summary>
        /// Fills the ref values from the binding file next to the package and returns true,
        /// including when no binding file exists, in which case the ref values keep whatever the
        /// caller passed in. It returns false only after a read or parse error has been reported,
        /// so the package can still open unbound. localPath is never read from the file; only the
        /// caller's own value is normalised below.
        /// </summary>
        public bool ReadPackageSCCFile(string fullPath, ref string databaseName, ref string projectName, ref string localPath, ref string projectNameDisplay)
        {
            // If the path cannot be built this is an empty string, so File.Exists is false and the
            // method returns true without binding.
            string sccFileName = this.GetSCCFileNameFromPackageName(fullPath);

            try
            {
                // If no file, nothing to do so return successfully
                if (false == File.Exists(sccFileName)) return true;

                // Fragment conformance and disabled character checks keep the reader lenient, and
                // ignoring whitespace lets ReadStartElement and ReadEndElement move straight from
                // one element to the next.
                XmlReaderSettings rSettings = new XmlReaderSettings();
                rSettings.CheckCharacters = false;
                rSettings.CloseInput = true;
                rSettings.ConformanceLevel = ConformanceLevel.Fragment;
                rSettings.IgnoreWhitespace = true;

                using (XmlReader ir = XmlReader.Create(sccFileName, rSettings))
                {
                    
                    // Advances onto the first node of the file, such as the XML declaration the
                    // writer emits. ReadStartElement then moves to content and requires the root
                    // element name.
                    ir.Read();

                    // The child elements must appear in exactly this order, database name, project
                    // name and display name. Any other name or order throws an XmlException, which
                    // lands in the catch below and returns false.
                    ir.ReadStartElement(PackageExplorerControl.csSCCPackageProperties);

                    // Read source control package properties
                    ir.ReadStartElement(PackageExplorerControl.csSCCdatabaseName);
                    // ReadString returns the element's text, so an empty element yields an empty
                    // string.
                    databaseName = ir.ReadString();
                    ir.ReadEndElement();

                    ir.ReadStartElement(PackageExplorerControl.csSCCprojectName);
                    projectName = ir.ReadString();
                    ir.ReadEndElement();

                    ir.ReadStartElement(PackageExplorerControl.csSCCprojectNameDisplay);
                    projectNameDisplay = ir.ReadString();
                    ir.ReadEndElement();

                    // Closes the root element; anything after it in the file is not read.
                    ir.ReadEndElement();
                    ir.Close();
                }

                // Undoes the writer's substitution case-insensitively: a stored "None" or "NONE"
                // also becomes empty, so the literal project name "none" cannot round-trip.
                if (String.Compare(databaseName, "none", true) == 0) databaseName = String.Empty;
                if (String.Compare(projectName, "none", true) == 0) projectName = String.Empty;
                if (String.Compare(localPath, "none", true) == 0) localPath = String.Empty;
                if (String.Compare(projectNameDisplay, "none", true) == 0) projectNameDisplay = String.Empty;

                return true;
            }
            catch (Exception err)
            {
                // The message tells the user the package still opens. The caller decides what a
                // false result means for the binding.
                Lawg.StdExceptionProcessing("The Source Control binding information could not be opened.\n\nThe Package will still be opened, but will not be bound to Source Control.", "Error Opening Package", this, log, err);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the binding file from scratch and returns true on success. Any failure is
        /// reported through the logger and returns false. The localPath argument is not written to
        /// the file. A null databaseName or projectName throws on .Length and ends up in the
        /// general catch.
        /// </summary>
        public bool WritePackageSCCFile(string fullPath, string databaseName, string projectName, string localPath)
        {
            string sccFileName = this.GetSCCFileNameFromPackageName(fullPath);

            try
            {
                // if SCC file exists, we'll remove it and create it again
                if (File.Exists(sccFileName))
                {
                    // File.Delete refuses read-only files, and files fetched from source control
                    // are often read-only, so the attribute is cleared first.
                    FileAttributes attr = File.GetAttributes(sccFileName);
                    bool chkReadOnly = (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                    if (chkReadOnly) File.SetAttributes(sccFileName, FileAttributes.Normal);
                    System.IO.File.Delete(sccFileName);
                }

                // XmlWriter.Create with these settings emits an XML declaration before the root
                // element. The reader's initial Read steps over it.
                XmlWriterSettings xmlWriterSCCFileSettings = new XmlWriterSettings();
                xmlWriterSCCFileSettings.NewLineOnAttributes = true;

                using (XmlWriter sccFileWriter = XmlWriter.Create(sccFileName, xmlWriterSCCFileSettings))
                {

                    // No matching WriteEndElement follows. Close ends any still-open element
                    // before it flushes, so the file is well formed.
                    sccFileWriter.WriteStartElement(PackageExplorerControl.csSCCPackageProperties);

                    // Write-out source control package properties
                    sccFileWriter.WriteElementString(PackageExplorerControl.csSCCdatabaseName, (databaseName.Length == 0) ? "none" : databaseName);
                    sccFileWriter.WriteElementString(PackageExplorerControl.csSCCprojectName, (projectName.Length == 0) ? "none" : projectName);
                    // The display-name element is filled from projectName, so after a round trip
                    // projectNameDisplay equals projectName, or becomes empty when projectName was
                    // empty.
                    sccFileWriter.WriteElementString(PackageExplorerControl.csSCCprojectNameDisplay, (projectName.Length == 0) ? "none" : projectName);

                    sccFileWriter.Close();
                }


                return true;
            }
            catch (FileLoadException fileLoadErr)
            {
                // The three catches differ only in their message text. Each one logs, shows the
                // error with this control as owner, and returns false.
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing(string.Format("There was an file load error opening the source control binding file '{0}'.", sccFileName), "Error Opening Package", this, log, fileLoadErr);
                return false;
            }
            catch (XmlException xmlLoadErr)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing(string.Format("There was an XML error opening the control binding file '{0}'.", sccFileName), "Error Opening Package", this, log, xmlLoadErr);
                return false;
            }
            catch (Exception err)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing(string.Format("There was an unknown error opening the source control binding file '{0}'.", sccFileName), "Error Opening Package", this, log, err);
                return false;
            }
        }

        /// <summary>
        /// Keeps the package's folder and base name and swaps only the extension. For example,
        /// "C:\pk\Sales.pkg" becomes "C:\pk\Sales." followed by the value of csSCCFILEEXTENSION.
        /// </summary>
        public string GetSCCFileNameFromPackageName(string fullPath)
        {
            try
            {
                // Path.GetDirectoryName returns null for a null path or a root path, and
                // Path.Combine then throws. The catch turns that into an empty string instead of
                // an exception.
                return Path.Combine(Path.GetDirectoryName(fullPath), String.Format("{0}.{1}", Path.GetFileNameWithoutExtension(fullPath), PackageExplorerControl.csSCCFILEEXTENSION));
            }
            catch (Exception err)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("There was an unknown error while creating source control binding file name.", this, log, err);
                return string.Empty;
            }
        }
        #endregion

        #region SCC Tools
        /// <summary>
        /// Recomputes the visibility, enabled state and grouping of the source control toolbar
        /// tools for the current provider, package and tree selection. The early returns leave
        /// tools disabled or hidden rather than reporting an error.
        /// </summary>
        protected void SCCUpdatePackageExplorerTools()
        {
            // The tool manager is a shared singleton; every call below also passes this control's
            // toolbarsManager.
            ToolManager toolManager = ToolManager.Instance;

            try
            {
                // Used as a probe: if hiding CheckOut throws, the method gives up at once. This
                // return happens before the try/finally below, so the group separators are not
                // applied either.
                toolManager.SetToolVisible("CheckOut", false, toolbarsManager);
            }
            catch
            {
                return;
            }

            try
            {
                // Every tool starts hidden on each call, so nothing shown on an earlier selection
                // lingers when a later check returns early. From here on only the enabled state is
                // changed.
                toolManager.SetToolVisible("GetLatestVersion", false, toolbarsManager);
                toolManager.SetToolVisible("CheckIn", false, toolbarsManager);
                toolManager.SetToolVisible("UndoCheckout", false, toolbarsManager);
                toolManager.SetToolVisible("SccCompare", false, toolbarsManager);
                toolManager.SetToolVisible("SccHistory", false, toolbarsManager);
                toolManager.SetToolVisible("RefreshStatusSCC", false, toolbarsManager);
                toolManager.SetToolVisible("packageAddSQLScriptSCC", false, toolbarsManager);

                // If we are not connected to a source control provider, nothing to do
                if (false == SourceControlHandler.ProviderSelected) return;

                // If there is no package, nothing to do
                PeltaVik.Packages.Package thisPackage = this.Package;
                // The cast makes the null test compare references rather than go through any
                // equality operator defined for packages.
                if (null == (ObjectBase)thisPackage) return;

                // If there is no project open, only Check-In is enabled
                if (false == SourceControlHandler.ProjectOpen)
                {
                    // Without an open project only CheckIn is turned on. Every other tool keeps
                    // the state set above.
                    toolManager.SetToolEnabled("CheckIn", true, toolbarsManager);
                    return;
                }

                if (false == SourceControlHandler.ProviderInitialized) return;

                bool rootNodeSelected = false;

                // Compares keys case-insensitively. For example, selected key "PKG1" matches root
                // key "pkg1". With no nodes or no selection the flag stays false.
                if (ultraTree.Nodes.Count > 0 && ultraTree.SelectedNodes.Count > 0)
                {
                    rootNodeSelected = String.Compare(ultraTree.SelectedNodes[0].Key, ultraTree.Nodes[0].Key, true) == 0;
                }

                // If a wrapped package is open and its root node is not selected, leave the SCC tools hidden
                if (thisPackage.Wrapped && (ultraTree.Nodes.Count == 0 || ultraTree.SelectedNodes.Count == 0 || false == rootNodeSelected))
                {
                    return;
                }

                bool enableCheckOutTool = false;
                bool enableCheckInTool = false;
                bool enableUndoCheckOutTool = false;
                bool enableRefreshStatusTool = false;

                bool enableGetLatestTool = false;
                bool enableCompareToSourceControlTool = false;
                bool enableSccHistoryTool = false;

                // Fills the seven flags through ref parameters. A false result stops the update
                // before any tool is enabled, and the finally still sets the groups.
                if (false == GetMenuStatusForSCCMenus(ref enableGetLatestTool, ref enableCheckOutTool, ref enableCheckInTool, ref enableUndoCheckOutTool, ref enableSccHistoryTool, ref enableRefreshStatusTool, ref enableCompareToSourceControlTool))
                {
                    return;
                }

                toolManager.SetToolEnabled("GetLatestVersion", enableGetLatestTool, toolbarsManager);
                toolManager.SetToolEnabled("CheckOut", enableCheckOutTool, toolbarsManager);
                toolManager.SetToolEnabled("CheckIn", enableCheckInTool, toolbarsManager);
                toolManager.SetToolEnabled("UndoCheckout", enableUndoCheckOutTool, toolbarsManager);

                // Refreshing the status is only available when the root node is selected
                if (enableRefreshStatusTool) enableRefreshStatusTool = rootNodeSelected;
                toolManager.SetToolEnabled("RefreshStatusSCC", enableRefreshStatusTool, toolbarsManager);

                // Don't enable if the package is not selected.
                bool packageSelected = false;

				// Compare is only forced off for a folder node, a node that is not an
				// ObjectBaseTreeNodeEx, or more than one selected node. An empty selection or a
				// single non-folder item keeps the value from GetMenuStatusForSCCMenus.
				if (null != this.ultraTree.SelectedNodes)
                {
                    // If there is a package selected, enable the Add SQL Script button.  If a package contained item is selected, disable.
                    if (1 == this.ultraTree.SelectedNodes.Count)
                    {
                        ObjectBaseTreeNodeEx currentNode = this.ultraTree.SelectedNodes[0] as ObjectBaseTreeNodeEx;

                        if (null != currentNode)
                        {
                            // A Package node counts as a package selection. Any other node type
                            // leaves packageSelected false, so Add SQL Script stays disabled.
                            if (currentNode.ObjectBase is PeltaVik.Packages.Package)
                            {
                                packageSelected = true;
                            }
                            else if (currentNode.ObjectBase is PeltaVik.Packages.PackableFolder)
                            {
                                enableCompareToSourceControlTool = false;
                            }
                        }
                        else
                        {
                            enableCompareToSourceControlTool = false;
                        }
                    }
                    else if (this.ultraTree.SelectedNodes.Count > 1)
                    {
                        enableCompareToSourceControlTool = false;
                    }
                }

                toolManager.SetToolEnabled("SccCompare", enableCompareToSourceControlTool, toolbarsManager);
                // History is driven by the same flag as Compare, so both tools are always enabled
                // or disabled together. The enableSccHistoryTool value filled above is not used
                // for it.
                toolManager.SetToolEnabled("SccHistory", enableCompareToSourceControlTool, toolbarsManager);

                // For a wrapped package the Add SQL Script tool is left as it was set above.
                if (false == thisPackage.Wrapped)
                {
                    toolManager.SetToolEnabled("packageAddSQLScriptSCC", packageSelected, toolbarsManager);
                }

            }
            finally
            {
                // Runs after every path through the second try, early returns included. It applies
                // the begin-group setting to the seven source control tools named here.
                toolManager.SetToolsBeginGroup(new string[] { "CheckIn", "CheckOut", "UndoCheckout", "GetLatestVersion", "SccCompare", "SccHistory", "RefreshStatusSCC" }, toolbarsManager);
            }

        }
        #endregion

        #region CheckOut
        /// <summary>
        /// Convenience overload: the project is not reopened and the package status is queried
        /// first.
        /// </summary>
        public bool CheckoutPackage(string checkoutComment, bool checkoutAllPackageItems)
        {
            bool reOpenProjectIfNotAlreadyOpen = false;
            return this.CheckoutPackage(checkoutComment, checkoutAllPackageItems, reOpenProjectIfNotAlreadyOpen);
        }

        /// <summary>
        /// Convenience overload: the package status is still queried before checkout.
        /// </summary>
        public bool CheckoutPackage(string checkoutComment, bool checkoutAllPackageItems, bool reOpenProjectIfNotAlreadyOpen)
        {
            bool skipPackageStatusUpdate = false;
            return this.CheckoutPackage(checkoutComment, checkoutAllPackageItems, reOpenProjectIfNotAlreadyOpen, skipPackageStatusUpdate);
        }

        /// <summary>
        /// Returns true both when the package was checked out and when there was nothing to do: no
        /// open project, a file not under control, a deleted file, or one already checked out by
        /// this user. It returns false only on a status query failure, a refused or failed
        /// checkout, or an exception. In every case the finally restores the cursor and sets the
        /// status panel to "Ready".
        /// </summary>
        public bool CheckoutPackage(string checkoutComment, bool checkoutAllPackageItems, bool reOpenProjectIfNotAlreadyOpen, bool skipPackageStatusUpdate)
        {
            Cursor currentCursor = Cursor.Current;
            
            try
            {
                // Only an initialized provider with reopening requested tries to reopen the
                // project, owned by the main window. Otherwise the current ProjectOpen state
                // decides.
                bool projOpen = (SourceControlHandler.ProviderInitialized && reOpenProjectIfNotAlreadyOpen) ? SourceControlHandler.ProjectReOpen(MainForm.Instance.Handle) : SourceControlHandler.ProjectOpen;
                if (false == projOpen)
                {
                    // With no project open there is nothing to check out, so this counts as
                    // success.
                    return true;
                }
                Cursor.Current = Cursors.WaitCursor;

                string[] packagePathArray = new string[] { this.PackageFile };

                // Callers that have just refreshed the status can skip this provider round trip
                // and rely on the cached controlled-file state.
                if (false == skipPackageStatusUpdate)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of the package file");
                    if (false == SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(packagePathArray, false, MainForm.Instance.Handle))
                    {
                        // Format argument {2} is the newline, so the provider's last error appears
                        // on its own line after the package path.
                        MessageBox.Show(MainForm.Instance, string.Format("Failed to query Source Control status for package '{0}'.{2}{1}", this.PackageFile, SourceControlHandler.LastError, Environment.NewLine), "Package Checkout Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // Refreshes the source control icons from the state just queried before the
                // package's controlled file is read.
                GetMenuIconStatusForSCCItem();

                PeltaVik.CYDEBEX.ControlledFile controlledFile = null;
                // A false result aborts as a failure. A true result with a null file means the
                // package is not tracked, which is treated as success below.
                if (false == GetPackageControlledFile(ref controlledFile))
                {
                    return false;
                }

                if (null == controlledFile)
                {
                    return true;
                }

                // If package is not in source control, then nothing to check out.
                if (false == controlledFile.IsControlled)
                {
                    return true;
                }

                // If package is deleted, then stop at this point.
                if (controlledFile.IsDeleted)
                {
                    return true;
                }

                // if the package is checked out by someone else, or locked, then can't check-out
                if (false == controlledFile.IsCheckedOutByMe)
                {
                    if (false == controlledFile.CanBeCheckedOut)
                    {
                        Cursor.Current = currentCursor;
                        // Stays empty when the file can't be checked out for a reason other than
                        // another user's checkout or a lock, so the message then ends with no
                        // reason line.
                        string checkOutReason = string.Empty;

                        if (controlledFile.IsCheckedOutByOther)
                        {
                            checkOutReason = "The package is checked out by another user.";
                        }
                        else if (controlledFile.IsLocked)
                        {
                            checkOutReason = "The package is locked by Source Control.";
                        }

                        MainForm.Instance.UpdateMainStatusPanel(false, "Updating package status");
                        // Re-queries with the second argument true and refreshes the icons, so the
                        // tree shows the current holder before the refusal message appears.
                        SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(packagePathArray, true, MainForm.Instance.Handle);
                        GetMenuIconStatusForSCCItem();
                        MainForm.Instance.UpdateMainStatusPanel(false, "Package cannot be checked out");

                        MessageBox.Show(MainForm.Instance, string.Format("Current package is under source control and cannot be checked out for editing at the moment.{0}{1}", Environment.NewLine, checkOutReason), "Cannot execute the action", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    // Checking out a package has to reload the ultraTree that represents the package
                    bool ultraTreeRequiresUpdate = true;

                    // tell SCC to check out the package file
                    MainForm.Instance.UpdateMainStatusPanel(false, "Checking out Package");
                    if (false == SourceControlHandler.SccCheckoutManaged(packagePathArray, checkoutComment, false, false, ref ultraTreeRequiresUpdate, MainForm.Instance, PeltaVik.CYDEBEX.CheckoutAdvancedOptions.DownloadPreProcessOn))
                    {
                        Cursor.Current = currentCursor;
                        // Stays silent when the user cancelled the provider's options dialog; the
                        // result is still false.
                        if (false == this.SourceControlHandler.SccOptionsCancelledByUser)
                        {
                            MessageBox.Show(MainForm.Instance, string.Format("Failed to check out package for editing. Error: {0}", SourceControlHandler.LastError), "Cannot checkout item", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        return false;
                    }

                    bool childItemsCheckedOut = this.Package.Wrapped && checkoutAllPackageItems;

                    if (ultraTreeRequiresUpdate)
                    {
                        // if the ultratree needs to be updated (because a folder structure changed) then we need
                        // to reload the package.
                        Hashtable packagesToBeReopened = new Hashtable();
                        // The key is the upper-cased path and the value is the original path, the
                        // same upper-case convention used for ControlledFiles keys elsewhere in
                        // this file.
                        packagesToBeReopened.Add( this.PackageFile.ToUpper(), this.PackageFile );
                        MainForm.Instance.ReopenPackageAfterSCCOperation(ultraTreeRequiresUpdate, packagesToBeReopened);
                        MainForm.Instance.UpdateSourceControlTools();
                    }
                    else if (this.Package.Wrapped)
                    {
                        // For a wrapped package the cached controlled files are discarded and only
                        // the package file is re-queried, then the main and local tools are
                        // refreshed without reloading the tree.
                        SourceControlHandler.ResetControlledFiles();
                        SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { this.PackageFile }, false, MainForm.Instance.Handle);
                        GetMenuIconStatusForSCCItem();
                        MainForm.Instance.UpdateSourceControlTools();
                        this.UpdateTools();
                    }
                    else
                    {
                        this.RefreshSCCStatusOfCurrentPackage(false, this.PackageFile, SourceControlRefreshType.Package);
                    }
                }

                // We need to be sure that the new package file isn't marked as read-only
                if (File.Exists(this.PackageFile))
                {
                    FileAttributes attr = File.GetAttributes(this.PackageFile);
                    bool chkReadOnly = (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                    if (chkReadOnly) File.SetAttributes(this.PackageFile, FileAttributes.Normal);
                }
                return true;
            }
            catch (Exception err)
            {
                // The finally restores the cursor too; setting it here first puts the normal
                // cursor back before the error dialog appears.
                Cursor.Current = currentCursor;
                Lawg.StdExceptionProcessing("There was an unknown error while checking out the package.", this, log, err);
                return false;
            }
            finally
            {
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = currentCursor;
            }
        }
        #endregion

        #region CheckIn

        /// <summary>
        /// Returns false only when the user cancels the warning about items checked out by other
        /// users. Every other case allows the cut or delete. Checks are skipped for an
        /// uninitialized provider, a closed project, a wrapped package or the Local plugin.
        /// </summary>
        private bool SCCValidateSelectedNodesBeforeCut(SelectedNodesCollection selectedNodes)
        {
            if (false == this.SourceControlHandler.ProviderInitialized || false == this.SourceControlHandler.ProjectOpen || this.Package.Wrapped)
            {
                return true;
            }

            if (this.SourceControlHandler.LoadedPlugin == PeltaVik.CYDEBEX.SFCCIManaged.SccPlugin.Local)
            {
                return true;
            }

            Hashtable branchNodes = null;
            Hashtable nodesToBeProcessed = new Hashtable();

            // A null selection means all selected branches are collected from the tree; otherwise
            // the given selection is flattened into nodesToBeProcessed.
            if (null == selectedNodes)
            {
                this.ultraTree.CollectAllSelectedBranches(ref branchNodes, ref nodesToBeProcessed, this.Package.Wrapped);
            }
            else
            {
                CreateFlatCollectionOfNodesFromSelectedNodes(selectedNodes, nodesToBeProcessed, true);
            }

            if (null == nodesToBeProcessed || nodesToBeProcessed.Count == 0)
            {
                return true;
            }

            StringBuilder sbItemsCheckedOutByOtherUsers = new StringBuilder("");
            int itemsCheckedOutByOtherUsers = 0;
            // Only tree nodes and SQL scripts are checked; any other value type in the table is
            // skipped.
            foreach (string key in nodesToBeProcessed.Keys)
            {
                string fileName = string.Empty;
                string displayFileName = string.Empty;
                if (nodesToBeProcessed[key] is ObjectBaseTreeNodeEx)
                {
                    ObjectBaseTreeNodeEx objectBaseTreeNodeEx = nodesToBeProcessed[key] as ObjectBaseTreeNodeEx;
                    if (null == objectBaseTreeNodeEx) continue;
                    fileName = objectBaseTreeNodeEx.GetFullPathOfCurrentNode();
                    displayFileName = objectBaseTreeNodeEx.ObjectBase.Name;
                }
                else if (nodesToBeProcessed[key] is PeltaVik.Packages.PackableSqlScript)
                {
                    PeltaVik.Packages.PackableSqlScript packableSqlScript = nodesToBeProcessed[key] as PeltaVik.Packages.PackableSqlScript;
                    if (null == packableSqlScript) continue;
                    fileName = packableSqlScript.FullPath;
                    displayFileName = Path.GetFileNameWithoutExtension(fileName);
                }
                else
                {
                    continue;
                }

                // Lookups use the upper-cased full path. A file missing from the cached status
                // table is treated as not checked out by anyone else.
                if (null != SourceControlHandler.ControlledFiles && SourceControlHandler.ControlledFiles.ContainsKey(fileName.ToUpper()))
                {
                    // This function checks first if file is under source control, then if file is checked out by another user.
                    PeltaVik.CYDEBEX.ControlledFile cFile = SourceControlHandler.ControlledFiles[fileName.ToUpper()];
                    // if item is not controlled, or is not checked out by another user, continue
                    if (false == cFile.IsControlled || false == cFile.IsCheckedOutByOther)
                    {
                        continue;
                    }

                    // Lists at most 14 names, then adds " and other items" once. For example, with
                    // 16 such items the first 14 names are joined by ", ", the 15th adds the
                    // suffix, and the 16th adds nothing. The count still reaches 16.
                    if (itemsCheckedOutByOtherUsers == 14)
                    {
                        sbItemsCheckedOutByOtherUsers.Append(" and other items");
                    }
                    else if (itemsCheckedOutByOtherUsers < 14)
                    {
                        sbItemsCheckedOutByOtherUsers.AppendFormat("{0}{1}", (itemsCheckedOutByOtherUsers > 0) ? ", " : "", displayFileName);
                    }
                    itemsCheckedOutByOtherUsers++;
                }
            }

            if (itemsCheckedOutByOtherUsers == 0)
            {
                return true;
            }

            // Ends any pending tree update so the tree repaints before the modal dialog appears.
            if (this.ultraTree.IsUpdating) this.ultraTree.EndUpdate();

            GetMenuIconStatusForSCCItem();

            // One item gives "This item is" and no plural suffix. Two or more give "These items
            // are" and "item(s)" in the question.
            string countedOne = (itemsCheckedOutByOtherUsers == 1) ? "This item is" : "These items are";
            string countedMany = (itemsCheckedOutByOtherUsers > 1) ? "(s)" : "";

            string message = string.Format("Checked out items cannot be removed by source control provider. If you continue with the change, you may need to manually delete {0} in the source control database. {1} checked out by another user.{2}{2}Do you want to continue and delete only local item{3}?", sbItemsCheckedOutByOtherUsers.ToString(), countedOne, Environment.NewLine, countedMany);

            if (DialogResult.OK == MessageBox.Show(this, message, "Source Control", MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the three custom buttons onto standard results: Get Latest becomes Yes, Create New
        /// becomes No, and anything else, including Cancel or dismissing the dialog, becomes
        /// Cancel.
        /// </summary>
        private DialogResult LocalFileMissingSCCMessageBox(string fileName)
        {
            string localFileNotFoundMessage = string.Format("The file corresponding to the selected package item does not exist on the local file system.{0}You can get the latest version of this file from source control or create a new file.{0}{0}{1}", System.Environment.NewLine, fileName);

            // The dialog is created under the name "FileNotFound" and removed again by that same
            // name once Show returns, before its result is mapped.
            PeltaVik.UI.MessageBoxExs.MessageBoxEx localFileMissingMessageBoxEx = PeltaVik.UI.MessageBoxExs.MessageBoxExManager.CreateMessageBox("FileNotFound");
            localFileMissingMessageBoxEx.Caption = "File Not Found";
            localFileMissingMessageBoxEx.Text = localFileNotFoundMessage;
            PeltaVik.UI.MessageBoxExs.MessageBoxExButton captionGetLatestButton = new PeltaVik.UI.MessageBoxExs.MessageBoxExButton();
            captionGetLatestButton.Text = "&Get Latest";
            captionGetLatestButton.Value = "Get Latest";
            PeltaVik.UI.MessageBoxExs.MessageBoxExButton captionCreateNewButton = new PeltaVik.UI.MessageBoxExs.MessageBoxExButton();
            captionCreateNewButton.Text = "Create &New";
            captionCreateNewButton.Value = "Create New";
            PeltaVik.UI.MessageBoxExs.MessageBoxExButton captionCancelButton = new PeltaVik.UI.MessageBoxExs.MessageBoxExButton();
            captionCancelButton.Text = "&Cancel";
            captionCancelButton.Value = "Cancel";
            localFileMissingMessageBoxEx.AddButton(captionGetLatestButton);
            localFileMissingMessageBoxEx.AddButton(captionCreateNewButton);
            localFileMissingMessageBoxEx.AddButton(captionCancelButton);
            // Marks Cancel as the dialog's cancel button, so dismissing the dialog also gives the
            // "Cancel" value.
            captionCancelButton.IsCancelButton = true;

            localFileMissingMessageBoxEx.Icon = PeltaVik.UI.MessageBoxExs.MessageBoxExIcon.Warning;
            localFileMissingMessageBoxEx.Font = new System.Drawing.Font("Tahoma", 8);

            string result = localFileMissingMessageBoxEx.Show(this);

            PeltaVik.UI.MessageBoxExs.MessageBoxExManager.DeleteMessageBox("FileNotFound");

            if (result == "Get Latest") return DialogResult.Yes;
            else if (result == "Create New") return DialogResult.No;
            return DialogResult.Cancel;
        }
        #endregion

        #region Check-In Wrapped Package Items

        public bool UserCancelledSCCOperation
        {
            get { return userCancelledSCCOperation; }
        }

        /// <summary>
        /// Returns the stored Hashtable instance itself, so callers see and can change the same
        /// table.
        /// </summary>
        public System.Collections.Hashtable SCCFilesModifiedInLocalFolderThatDoNotHaveToBeReopened
        {
            get { return this.htSCCChangedFilesThatDoNotHaveToBeReopened; }
        }

        /// <summary>
        /// This method performs actions on the source control row provider in the package manager.  These messages come
        /// in from the object explorer, the package control in the object explorer tool window, the package editor, or from
        /// the source control item (check in, check out, and undo check out).  In the latter case, the message is upwared passed 
        /// to the package editor and then back down into the package explorer again.
        /// </summary>
        public bool ExecuteActionOnSelectedObjectBases(PeltaVik.CYDEBEX.SFCCIManaged.SCCCOMMAND sCCOMMAND, bool ultraTreeRequiresUpdate, bool needToCheckoutPackage, bool savePackagePriorToAction, ObjectBase newParentNode, Dictionary<string, ObjectBaseTreeNodeEx> nodesToBeProcessed, ref bool localFileChanged, ref Hashtable filesModifiedInLocalFolder, string fileNameOfSelectedFocusedScript)
        {
            // Keeps wrapped-package check-in off and passes true for the following flag. The full
            // overload does the actual work.
            bool checkInWrappedPackageItemsFlag = false;
            return this.ExecuteActionOnSelectedObjectBases(sCCOMMAND, ultraTreeRequiresUpdate, needToCheckoutPackage, savePackagePriorToAction, newParentNode, nodesToBeProcessed, ref localFileChanged, ref filesModifiedInLocalFolder, checkInWrappedPackageItemsFlag, true, fileNameOfSelectedFocusedScript);
        }
        #endregion

        #endregion
    }
}
