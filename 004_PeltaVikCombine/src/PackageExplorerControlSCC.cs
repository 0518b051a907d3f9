/*
 * Keeps the package explorer in step with two source control handlers: one for the package and its
 * scripts, and one for non-package files under a single mapped local folder.
 * IntitializeSourceControl compares the provider and folder-map values recorded on its previous
 * run with the current settings, closes projects whose settings changed, sets the handlers up
 * again and opens the folder-map project from an open editor document. It then refreshes status or
 * just the menu icons. The RefreshSCCStatusOfCurrentPackage overloads all end in one method that
 * queries the providers, and UpdateStatusIconForOpenPackageScripts reads each handler's
 * ControlledFiles, looked up by upper-cased path, to set editor status panels. The remaining
 * methods gather script paths from the tree, write or delete the package binding file, remove
 * items from source control, and unbind the package by clearing read-only flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows.Forms;
using System.IO;

using log4net;

using Infragistics.Win.UltraWinTree;

using PeltaVik.Combine.Documents;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.IO;
using PeltaVik.CYDEBEX;

using PeltaVik.ExecutionPlan.UI;
using PeltaVik.Configuration;

namespace PeltaVik.Combine
{
    public partial class PackageExplorerControl : BaseUserControl
    {
        #region IntitializeSourceControl()
        /// <summary>
        /// Brings both handlers in line with the current source control settings. The
        /// currentSelected* fields hold the values recorded at the end of this method's last run,
        /// and the handlers' EnvironmentSettings hold what is in force now, so any mismatch means
        /// the settings changed in between. Changed sides have their project closed and are set up
        /// again. The folder-map project is opened if needed, and then a status refresh, or only a
        /// menu icon update, is done. All errors are logged, and the status panel is set back to
        /// Ready on every exit path.
        /// </summary>
        public void IntitializeSourceControl(bool openProjectForAnyFileFolderMapping)
        {
            try
            {
                // The same settings object is given to both handlers after setup, so both sides
                // end up reading one set of values.
                PeltaVik.Configuration.SourceControlSettings environmentSettings = PeltaVik.Configuration.SourceControlSettings.Instance;
                
                // The two refresh flags choose whether a status refresh runs at the end and which
                // side it covers. bProviderChanged and bAnyFileFolderMap start as true so that a
                // null handler, or a recorded value that is still empty, sends the method down the
                // setup path.
                bool bRefreshPackageSCC = false;
                bool bRefreshNoPackageSCC = false;
                bool bProviderChanged = true;
                bool bAnyFileFolderMap = true;
                    
                //package srccc
                bool bCurSCCProjectOpen = false;
                // An empty recorded provider name skips the comparison, which leaves
                // bProviderChanged true so the package side is set up.
                if (_sourceControlHandler != null && currentSelectedSCCProviderName.Length > 0)
                {
                    // The names are compared case-insensitively, so a change only in letter case
                    // does not count as a provider change.
                    if (string.Compare(_sourceControlHandler.EnvironmentSettings.SelectedSCCProviderName, currentSelectedSCCProviderName, true) != 0)
                    {
                        bRefreshPackageSCC = true;
                        
                        //Provider changed
                        if (_sourceControlHandler.ProjectOpen)
                        {
                            // The project opened under the old provider is closed before setup
                            // replaces it. The flag notes that a project had been open.
                            _sourceControlHandler.SccCloseProjectManaged();
                            bCurSCCProjectOpen = true;
                        }
                        // An existing binding file next to the package belongs to the old
                        // provider, so the user is offered removal. UnbindPackage(true, true,
                        // false) deletes the binding file and skips its own refresh, because
                        // bRefreshPackageSCC already schedules one at the end.
                        if (null != Package && PackageFile != null)
                        {
                            string sccFileName = GetSCCFileNameFromPackageName(PackageFile);
                            if (File.Exists(sccFileName))
                            {
                                if (MessageBox.Show(this,
                                    string.Format("Selected source control provider has changed. Would you like to remove package binding information?"),
                                    "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    UnbindPackage(true, true, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With the same provider, only a closed package project makes setup
                        // necessary.
                        bProviderChanged = false;
                        bCurSCCProjectOpen = _sourceControlHandler.ProjectOpen;
                    }
                }

                //anyfilemapping srccc
                bool bCurSCCProjectOpenANY = false;
                // The folder-mapped side is considered only for a real provider (not
                // csSCCNoProvider) with all three mapping values non-empty. A change in any one of
                // the four values counts as a new mapping.
                if (_sourceControlHandlerNonPackage != null
                    && currentSelectedSCCProviderName.Length > 0
                    && string.Compare(currentSelectedSCCProviderName, PackageExplorerControl.csSCCNoProvider, true) != 0
                    && currentSelectedAnyFileMappingLocalFolder.Length > 0
                    && currentSelectedAnyFileMappingSCCProject.Length > 0
                    && currentSelectedAnyFileMappingSCCServer.Length > 0)
                {
                    if (string.Compare(_sourceControlHandlerNonPackage.EnvironmentSettings.SelectedSCCProviderName, currentSelectedSCCProviderName, true) != 0
                        || string.Compare(_sourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, currentSelectedAnyFileMappingLocalFolder, true) != 0
                        || string.Compare(_sourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCProject, currentSelectedAnyFileMappingSCCProject, true) != 0
                        || string.Compare(_sourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCServer, currentSelectedAnyFileMappingSCCServer, true) != 0)
                    {
                        bRefreshNoPackageSCC = true;
                        
                        //AnyFileMap plugin changed
                        if (_sourceControlHandler != null
                            && !_sourceControlHandler.ProviderDoesNotUseFolderMapping)
                        {
                            bRefreshPackageSCC = true;
                        }

                        // The project opened under the old mapping is closed before setup.
                        if (_sourceControlHandlerNonPackage.ProjectOpen)
                        {
                            _sourceControlHandlerNonPackage.SccCloseProjectManaged();
                            bCurSCCProjectOpenANY = true;
                        }
                    }
                    else
                    {
                        // With an unchanged mapping, a project that is open but in disconnected
                        // mode counts as not open, so setup still runs for it.
                        bAnyFileFolderMap = false;
                        bCurSCCProjectOpenANY = _sourceControlHandlerNonPackage.ProjectOpen && !_sourceControlHandlerNonPackage.DisconnectedMode;
                    }

                }

                // Example: the provider is unchanged and the package project is open, so the first
                // flag is false; the mapping is unchanged but the project is disconnected, so the
                // second flag is true and SetupSourceControl(false, true) runs.
                bool bRefreshPackageProject = bProviderChanged || !bCurSCCProjectOpen;
                bool bInitializePackageProject = bAnyFileFolderMap || !bCurSCCProjectOpenANY;
                
                if (bRefreshPackageProject || bInitializePackageProject)
                {
                    SetupSourceControl(bRefreshPackageProject, bInitializePackageProject);
                }
                else
                {
                    // This branch is reached only when both comparisons above ran and found no
                    // change, so both handlers are non-null here. Only their window handle is
                    // pointed at the main form again.
                    if (null != MainForm.Instance)
                    {
                        _sourceControlHandler.IntegrationHWnd = MainForm.Instance.Handle;
                        _sourceControlHandlerNonPackage.IntegrationHWnd = MainForm.Instance.Handle;
                    }
                }

                this._sourceControlHandler.EnvironmentSettings = environmentSettings;
                this._sourceControlHandlerNonPackage.EnvironmentSettings = environmentSettings;

                // These values are recorded for the comparison on the next run of this method.
                currentSelectedSCCProviderName = this._sourceControlHandler.EnvironmentSettings.SelectedSCCProviderName;
                currentSelectedAnyFileMappingLocalFolder = this._sourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
                currentSelectedAnyFileMappingSCCProject = this._sourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCProject;
                currentSelectedAnyFileMappingSCCServer = this._sourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCServer;

                //Open Folder Map Project if necessary after providers are initalized
                if (_sourceControlHandlerNonPackage != null
                    && currentSelectedSCCProviderName.Length > 0
                    && string.Compare(currentSelectedSCCProviderName, PackageExplorerControl.csSCCNoProvider, true) != 0
                    && currentSelectedAnyFileMappingLocalFolder.Length > 0
                    && currentSelectedAnyFileMappingSCCProject.Length > 0
                    && currentSelectedAnyFileMappingSCCServer.Length > 0
                    && MainForm.Instance != null
                    && !_sourceControlHandlerNonPackage.ProjectOpen)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Looking for open non-package files");

                    bool foundOperDoc = false;
                    string firstOpenDocumentName = string.Empty;
                    // Scans the MDI children in order for a document file to open the project
                    // with. A SQL editor without a FileOpenDocument is skipped, and the first one
                    // that has one ends the search.
                    foreach (Form child in MainForm.Instance.MdiChildren)
                    {
                        SqlScriptChildForm sqlChildForm = child as SqlScriptChildForm;
                        if (sqlChildForm != null)
                        {

                            FileOpenDocument doc = sqlChildForm.Document as FileOpenDocument;

                            if (null == doc)
                            {
                                continue;
                            }

                            foundOperDoc = true;
                            firstOpenDocumentName = doc.FullPath;
                            break;
                            
                        }
                        ResultsChildForm resultsCF = child as ResultsChildForm;
                        if (resultsCF != null)
                        {
                            if (resultsCF.FileName != null
                                && resultsCF.FileName.Length > 0)
                            {
                                firstOpenDocumentName = resultsCF.FileName;
                                break;
                            }
                        }
                    }

                    // The document must lie under the mapped local folder. Its path relative to
                    // that folder is what the provider is given when the project is opened and
                    // when status is filled in.
                    if (foundOperDoc
                        && firstOpenDocumentName.Length > 0
                        && IsSubFile(firstOpenDocumentName, SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder))
                    {
                        if (MainForm.Instance != null) { MainForm.Instance.UpdateMainStatusPanel(false, "Opening source control project for mapped folder"); }
                        string firstOpenDocumentNameRelativeFullpath = PathEx.GetRelativePath(SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder, firstOpenDocumentName);
                        if (!_sourceControlHandlerNonPackage.SccOpenProjectManaged(
                            _sourceControlHandlerNonPackage.EnvironmentSettings, 
                            MainForm.Instance.Handle,
                            firstOpenDocumentNameRelativeFullpath))
                        {
                            MessageBox.Show(this,
                                string.Format("Failed to open the source control project in Folder Mapping.{0}Error: {1}",
                                        Environment.NewLine,
                                        SourceControlHandlerNonPackage.LastError),
                                "Open Project Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else if (!bRefreshPackageSCC)
                        {
                            if (MainForm.Instance != null) { MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status for folder map"); }
                            if (!_sourceControlHandlerNonPackage.PopulateSCCFileInformation(SingleFolderMappingFolderNames, MainForm.Instance.Handle, firstOpenDocumentNameRelativeFullpath))
                            {
                                MessageBox.Show(this,
                                    string.Format("Failed to query source control status in Folder Mapping.{0}Error: {1}",
                                        Environment.NewLine,
                                        SourceControlHandlerNonPackage.LastError),
                                        "Source Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        if (MainForm.Instance != null) { MainForm.Instance.UpdateSourceControlTools(); }
                    }
                }

                // This is set even when opening the folder-map project failed. An exception thrown
                // earlier jumps to the catch and leaves it unset.
                sourceControlHandlersInitialized = true;

                if (bRefreshPackageSCC || bRefreshNoPackageSCC)
                {
                    // A change to the folder map alone limits the refresh to the folder-mapped
                    // side. Any change on the package side refreshes both.
                    SourceControlRefreshType refreshSourceControlRefreshType =
                        (bRefreshNoPackageSCC && !bRefreshPackageSCC) ? SourceControlRefreshType.FolderMapped : SourceControlRefreshType.Both;

                    // bSilent is true, so failures on the package side raise no dialogs during
                    // initialization.
                    RefreshSCCStatusOfCurrentPackage(true, String.Empty, refreshSourceControlRefreshType);
                }
                else
                {
                    // With no settings change, only the source control menu icons are brought up
                    // to date.
                    GetMenuIconStatusForSCCItem();
                }

                if (MainForm.Instance != null)
                {
                    MainForm.Instance.UpdateSourceControlTools();
                    // Passing true also updates the panels of plain file documents, not only the
                    // packaged scripts.
                    UpdateStatusIconForOpenPackageScripts(true);
                }

                return;
            }
            catch (Exception x)
            {
                // Any exception is logged and reported through Lawg rather than rethrown. The
                // finally block still resets the status panel.
                Lawg.StdExceptionProcessing(
                    "There was an unknown error while initializing source control.",
                    this, PackageExplorerControl.log, x);

            }
            finally
            {
                if (MainForm.Instance != null) { MainForm.Instance.UpdateMainStatusPanel(false, "Ready"); }
            }
        }
        #endregion

        #region Refresh SCC Status
        #region RefreshSCCStatusOfCurrentPackage Methods
        /// <summary>
        /// Each of these overloads fills in defaults and calls the three-argument version: bSilent
        /// false, an empty file name (meaning the whole package) and SourceControlRefreshType.Both.
        /// </summary>
        public void RefreshSCCStatusOfCurrentPackage()
        {
            string fileName = string.Empty;
            RefreshSCCStatusOfCurrentPackage(false, fileName);
        }

        public void RefreshSCCStatusOfCurrentPackage(SourceControlRefreshType sourceControlRefreshType)
        {
            string fileName = string.Empty;
            RefreshSCCStatusOfCurrentPackage(false, fileName, sourceControlRefreshType);
        }

        public void RefreshSCCStatusOfCurrentPackage(bool bSilent)
        {
            string fileName = string.Empty;
            RefreshSCCStatusOfCurrentPackage(bSilent, fileName);
        }

        /// <summary>
        /// A null node refreshes the whole package. Otherwise only the node's unwrapped file path
        /// is queried.
        /// </summary>
        public void RefreshSCCStatusOfCurrentPackage(ObjectBaseTreeNodeEx node)
        {
            bool bSilent = false;

            string fileName = string.Empty;

            if (node != null)
            {
                fileName = FullPathToUnwrappedNode(node.ObjectBase);
            }

            RefreshSCCStatusOfCurrentPackage(bSilent, fileName);
        }

        public void RefreshSCCStatusOfCurrentPackage(string singleFileName)
        {
            bool bSilent = false;
            RefreshSCCStatusOfCurrentPackage(bSilent, singleFileName);
        }

        public void RefreshSCCStatusOfCurrentPackage(bool bSilent, string singleFileName)
        {
            SourceControlRefreshType sourceControlRefreshType = SourceControlRefreshType.Both;
            RefreshSCCStatusOfCurrentPackage(bSilent, singleFileName, sourceControlRefreshType);
        }

        /// <summary>
        /// Queries the providers and updates the handlers' ControlledFiles, first for the
        /// folder-mapped side and then for the package side, each only when its provider is
        /// initialized, its project is open and the refresh type includes it. An empty
        /// singleFileName means all files. Afterwards the editor status panels, menu icons and
        /// tools are brought up to date, and the property window is updated on every exit.
        /// </summary>
        public void RefreshSCCStatusOfCurrentPackage(bool bSilent, string singleFileName, SourceControlRefreshType sourceControlRefreshType)
        {
            bool refreshed = false;
            bool bError = false;

            // The cursor in use before the wait cursor is kept so that error dialogs on the
            // package side can show it again.
            System.Windows.Forms.Cursor tmpCursor = System.Windows.Forms.Cursor.Current;
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                MainForm.Instance.UpdateMainStatusPanel(false, "Working...");

                //NoPackages
                if (SourceControlHandlerNonPackage.ProviderInitialized && SourceControlHandlerNonPackage.ProjectOpen)
                {
                    if (sourceControlRefreshType == SourceControlRefreshType.FolderMapped
                        || sourceControlRefreshType == SourceControlRefreshType.Both)
                    {
                        MainForm.Instance.UpdateMainStatusPanel(false, "Refreshing Source Control Status for Mapped Folder");

                        //Non-Packaged Items
                        bool bStatusSucceeded;
                        // A given file name is queried alone. Otherwise the query covers the
                        // folder-mapped files open in the editor.
                        if (singleFileName != null && singleFileName.Length > 0)
                        {
                            bStatusSucceeded = SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(
                                                                                        new string[] { singleFileName },
                                                                                        false, 
                                                                                        MainForm.Instance.Handle);
                        }
                        else
                        {
                            bStatusSucceeded = SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(
                                                                                        SingleFolderMapFilesOpenInEditor, 
                                                                                        false, 
                                                                                        MainForm.Instance.Handle);
                        }
                        // This dialog is not gated by bSilent, so folder-map failures are always
                        // shown.
                        if (!bStatusSucceeded)
                        {
                            MessageBox.Show(this,
                                string.Format("Failed to query source control status in Folder Mapping.{0}Error: {1}",
                                        Environment.NewLine,
                                        SourceControlHandlerNonPackage.LastError),
                                "Source Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // refreshed is set even after a failed query, so the main form's tools are
                        // still updated below.
                        refreshed = true;
                    }
                }

                //Packages
                if (SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen)
                {
                    if (sourceControlRefreshType == SourceControlRefreshType.Package
                        || sourceControlRefreshType == SourceControlRefreshType.Both)
                    {
                        if (singleFileName.Length == 0)
                        {
                            MainForm.Instance.UpdateMainStatusPanel(false, "Refreshing source control status of the package");
                        }
                        else
                        {
                            MainForm.Instance.UpdateMainStatusPanel(false, string.Format("Refreshing source control status of {0}", Path.GetFileNameWithoutExtension(singleFileName)));
                        }

                        refreshed = true;
                        bool refreshPackage = false;
                        //check package file
                        if (PackageFile != null && PackageFile.Length > 0)
                        {
                            // The package file itself is queried for a whole-package refresh, or
                            // when the single file is the package file (compared
                            // case-insensitively).
                            if (singleFileName.Length == 0 || string.Compare(singleFileName, PackageFile, true) == 0)
                            {
                                if (
                                    !SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { PackageFile }, false, MainForm.Instance.Handle))
                                {
                                    if (!bSilent)
                                    {
                                        System.Windows.Forms.Cursor.Current = tmpCursor;
                                        bError = true;
                                        MessageBox.Show(this,
                                            string.Format("Failed to query Source Control status for package '{0}'.{2}Error: {1}",
                                                PackageFile,
                                                SourceControlHandler.LastError,
                                                Environment.NewLine),
                                            "Source Control Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    // refreshPackage records that the package file was queried
                                    // successfully, so it is not queried a second time below.
                                    refreshPackage = true;
                                }
                            }

                            //refresh all items in package
                            if (!bError && !Package.Wrapped && SourceControlHandler.ProjectOpen)
                            {
                                StringCollection sccFileNames = null;
                                if (singleFileName.Length == 0)
                                {
                                    // For a whole-package refresh the list holds the package file
                                    // and every script path, and the handler's controlled-file
                                    // state is reset before the full query.
                                    sccFileNames = PackageFileNames;
                                    SourceControlHandler.ResetControlledFiles();
                                }
                                else if (string.Compare(singleFileName, PackageFile, true) != 0 || !refreshPackage)
                                {
                                    sccFileNames = new StringCollection();
                                    // The provider is asked with the name as given; the handler
                                    // keys its entry by the upper-cased path itself.
                                    sccFileNames.Add(singleFileName);
                                }
                                if (sccFileNames != null && !SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(sccFileNames, false, MainForm.Instance.Handle))
                                {
                                    if (!bSilent)
                                    {
                                        System.Windows.Forms.Cursor.Current = tmpCursor;
                                        bError = true;
                                        MessageBox.Show(this,
                                            string.Format("Failed to query Source Control status for all items in package '{0}'.{2}{1}",
                                                PackageFile,
                                                SourceControlHandler.LastError,
                                                Environment.NewLine),
                                            "Retrieval Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                            }
                        }
                        // The explorer's source control tools are updated whenever the package
                        // side was processed, whether or not a query failed.
                        SCCUpdatePackageExplorerTools();
                    }
                }

                // Icons are updated even when neither side was refreshed, so the panels and menu
                // reflect a closed project too.
                UpdateStatusIconForOpenPackageScripts();

                GetMenuIconStatusForSCCItem(true);

                if (refreshed)
                {
                    MainForm mainForm = MainForm.Instance;
                    if (mainForm != null)
                    {
                        mainForm.UpdateSourceControlTools();
                    }
                }
            }
            finally
            {
                UpdatePropertyWindow();
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            }
        }
        #endregion
        #region Update SCC Status Icons for Scripts
        /// <summary>
        /// By default only packaged scripts are updated, not plain file documents.
        /// </summary>
        public void UpdateStatusIconForOpenPackageScripts()
        {
            bool updateNonPackageItems = false;
            UpdateStatusIconForOpenPackageScripts(updateNonPackageItems);
        }

        /// <summary>
        /// Sets the source control panel of each open SQL editor. Packaged scripts are looked up in
        /// the package handler. Plain files are looked up in the non-package handler, but only when
        /// updateNonPackageItems is true. The state is empty when the handler's project is closed,
        /// and "SCC_NotControlled" when the project is open but the path has no entry. Otherwise it
        /// is mapped from the file's ControlledFile.
        /// </summary>
        public void UpdateStatusIconForOpenPackageScripts(bool updateNonPackageItems)
        {
            try
            {
                foreach (Form child in MainForm.Instance.MdiChildren)
                {
                    SqlScriptChildForm sqlChildForm = child as SqlScriptChildForm;
                    if (sqlChildForm != null)
                    {
                        PackableSqlScriptOpenDocument doc = sqlChildForm.Document as PackableSqlScriptOpenDocument;
                        if (null != doc)
                        {
                            string fullPath = string.Empty;
                            // In a wrapped package every script is stored inside the package file,
                            // so every script panel shows the state of the package file.
                            if (Package.Wrapped)
                            {
                                fullPath = this.PackageFile;
                            }
                            else
                            {
                                // A script without a path keeps an empty path, and the lookup
                                // below is made with an empty key.
                                if (doc.Script.FullPath != null)
                                    fullPath = doc.Script.FullPath;
                            }

                            string state = String.Empty;
                            if (SourceControlHandler.ProjectOpen)
                            {
                                state = "SCC_NotControlled";
                            }
                            if (SourceControlHandler.ControlledFiles != null 
                                && SourceControlHandler.ProjectOpen && SourceControlHandler.ControlledFiles.ContainsKey(fullPath.ToUpper()))
                            {
                                state = GetNodeObjectBaseStateForSCC(SourceControlHandler.ControlledFiles[fullPath.ToUpper()]);
                            }
                            SccInfoPanelData sccInfo = new SccInfoPanelData(
                                String.Empty,
                                state);
                            sqlChildForm.UpdateSccInfoPanel(false, sccInfo);
                        }
                        else if (updateNonPackageItems)
                        {
                            FileOpenDocument doc2 = sqlChildForm.Document as FileOpenDocument;
                            if (null != doc2)
                            {
                                string fullPath = doc2.FullPath;

                                string state = String.Empty;
                                if (SourceControlHandlerNonPackage.ProjectOpen)
                                {
                                    state = "SCC_NotControlled";
                                }

                                if (SourceControlHandlerNonPackage.ControlledFiles != null
                                    && SourceControlHandlerNonPackage.ProjectOpen
                                    && fullPath.Length > 0 && SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(fullPath.ToUpper()))
                                {
                                    state = GetNodeObjectBaseStateForSCC(SourceControlHandlerNonPackage.ControlledFiles[fullPath.ToUpper()]);
                                }

                                SccInfoPanelData sccInfo = new SccInfoPanelData(
                                    String.Empty,
                                    state);
                                sqlChildForm.UpdateSccInfoPanel(false, sccInfo);
                            }

                        }
                    }
                }

            }
            catch { }
        }
        #endregion

        #region Get Source Control File Names

        #region Get Single File Names
        /// <summary>
        /// Lists the package file first, then every script path found in the tree under the root
        /// node, depth first. Duplicates are dropped case-insensitively through a parallel
        /// upper-case list, and the first casing seen is kept. Example: "C:\P\a.sql" and then
        /// "c:\p\A.SQL" give one entry, "C:\P\a.sql". PackageFile must be non-null and the tree
        /// must have a root node, otherwise this throws.
        /// </summary>
        public StringCollection PackageFileNames
        {
            get
            {
                StringCollection fileNames = new StringCollection();
                StringCollection fileNamesUpper = new StringCollection();
                fileNames.Add(PackageFile);
                fileNamesUpper.Add(PackageFile.ToUpper());
                ObjectBaseTreeNodeEx rootNode = ultraTree.Nodes[0] as ObjectBaseTreeNodeEx;
                GetPackageFilesPreserveCase(rootNode, ref fileNames, fileNamesUpper);
                return fileNames;
            }
        }

        /// <summary>
        /// Walks the same tree as GetPackageFilesPreserveCase, but collects the paths into a
        /// dictionary from the upper-cased path to the path as first seen. Folders are recursed
        /// into, and scripts with an empty path are skipped.
        /// </summary>
        private void GetPackageFiles(ObjectBaseTreeNodeEx rootNode, Dictionary<string, string> fileNames)
        {
            foreach (ObjectBaseTreeNodeEx item in rootNode.Nodes)
            {
                if (item.ObjectBase is PackableFolder)
                {
                    PackableFolder subRootFolder = item.ObjectBase as PackableFolder;
                    if (null != subRootFolder)
                    {
                        GetPackageFiles(item, fileNames);
                    }
                }
                else if (item.ObjectBase is PackableSqlScript)
                {
                    string fullPath = FullPathToUnwrappedNode(item);
                    if (fullPath.Length > 0 && !fileNames.ContainsKey(fullPath.ToUpper()))
                    {
                        fileNames.Add(fullPath.ToUpper(), fullPath);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Recurses into folder nodes and adds each script's unwrapped path that is not already in
        /// fileNamesUpper. fileNamesUpper is the case-insensitive record of what has been added,
        /// and fileNames keeps the original casing.
        /// </summary>
        private void GetPackageFilesPreserveCase(ObjectBaseTreeNodeEx rootNode, ref StringCollection fileNames, StringCollection fileNamesUpper)
        {
            foreach (ObjectBaseTreeNodeEx item in rootNode.Nodes)
            {
                if (item.ObjectBase is PackableFolder)
                {
                    PackableFolder subRootFolder = item.ObjectBase as PackableFolder;
                    if (null != subRootFolder)
                    {
                        GetPackageFilesPreserveCase(item, ref fileNames, fileNamesUpper);
                    }
                }
                else if (item.ObjectBase is PackableSqlScript)
                {
                    string fullPath = FullPathToUnwrappedNode(item);
                    if (fullPath.Length > 0 && !fileNamesUpper.Contains(fullPath.ToUpper()))
                    {
                        fileNamesUpper.Add(fullPath.ToUpper());
                        if (!fileNames.Contains(fullPath))
                        {
                            fileNames.Add(fullPath);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Queries the package handler for the scripts and packages in htNodes. A value may be a
        /// tree node, which counts only for a script or package node, or a PackableSqlScript
        /// object. Anything else is skipped. Paths are deduplicated with a case-sensitive check,
        /// and empty paths are dropped. With nothing to query the result is true and no provider
        /// call is made. An exception is logged and gives false.
        /// </summary>
        public bool RefreshSCCStatusOfSelectedNodes(Hashtable htNodes)
        {
            try
            {
                //SCC update the status of the selected nodes
                if (htNodes == null || htNodes.Count == 0)
                    return true;

                int itemCount = 0;
                StringCollection multipleFiles = new StringCollection();
                string node_fileName = string.Empty;
                foreach (string key in htNodes.Keys)
                {
                    ObjectBaseTreeNodeEx node = htNodes[key] as ObjectBaseTreeNodeEx;
                    if (node != null)
                    {
                        if (!(node.ObjectBase is PackableSqlScript)
                            && !(node.ObjectBase is Package))
                        {
                            continue;
                        }
                        node_fileName = FullPathToUnwrappedNode(node);
                    }
                    else
                    {
                        PackableSqlScript pkgSql = htNodes[key] as PackableSqlScript;
                        if (null == pkgSql)
                        {
                            continue;
                        }
                        node_fileName = pkgSql.FullPath;
                    }

                    if (!multipleFiles.Contains(node_fileName) && node_fileName.Length > 0)
                    {
                        multipleFiles.Add(node_fileName);
                        itemCount++;
                    }
                }

                if (itemCount == 0)
                    return true;

                return this._sourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(multipleFiles, false, MainForm.Instance.Handle);
            }
            catch (Exception x)
            {
                Lawg.StdExceptionProcessing(
                    "There was an unknown error while refreshing source control status of items.",
                    this, PackageExplorerControl.log, x);
            }

            return false;
        }
        #endregion

        #region Write Source Control Files
        /// <summary>
        /// Writes the package binding file with the package handler's database name, project name
        /// and local project path. With no initialized provider there is nothing to write, so it
        /// returns true. With onlySaveIfFileControlled, a package file that is not under source
        /// control is also treated as success and nothing is written.
        /// </summary>
        public bool SavePackageSCC(bool onlySaveIfFileControlled)
        {
            if (!_sourceControlHandler.ProviderInitialized)
            {
                return true;
            }
            ControlledFile controlledFile = CurrentControlledFile;
            if (onlySaveIfFileControlled)
            {
                if (controlledFile == null || !controlledFile.IsControlled)
                {
                    return true;
                }
            }
            string packFile = this.PackageFile;
            bool success = WritePackageSCCFile(packFile,
                 _sourceControlHandler.DatabaseName,
                 _sourceControlHandler.ProjectName,
                 _sourceControlHandler.LocalProjPath);
            return success;
        }
        #endregion

        #region Remove Source Control Files
        /// <summary>
        /// Removes one file from source control through the given handler. The initialization
        /// check, though, uses the package-side handler. It returns false for an uninitialized
        /// provider, a failed status query, a file that is not controlled, a declined prompt, a
        /// failed removal or an exception. The status panel text in use on entry is restored in
        /// every case after the check.
        /// </summary>
        public bool SCCDeleteSCCFile(string fileName, bool bPromptToDelete, PeltaVik.CYDEBEX.SFCCIManaged srcControlHandler, bool refreshItemStatus, IntPtr handle)
        {
            if (!_sourceControlHandler.ProviderInitialized)
            {
                return false;
            }
            
            string previousMainStatusPanelText = MainForm.Instance.MainStatusPanelText;
			
            try
            {
                string[] fileNames = new string[] { fileName };
                bool bSCCRemoved;

                // With refreshItemStatus, the file's status is queried first, and removal goes
                // ahead only if the refreshed entry, looked up by the upper-cased path, exists and
                // is controlled.
                if (refreshItemStatus)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of the item");

                    ControlledFile ctrlFile = null;
                    if (!srcControlHandler.SccQueryInfoManagedUpdateControlledFiles(fileNames, false, handle))
                    {
                        MessageBox.Show(this,
                            "Failed to refresh source control status of the item." +
                            Environment.NewLine + "Error: " + srcControlHandler.LastError + Environment.NewLine + Environment.NewLine +
                            fileName,
                            "Combine",
                             MessageBoxButtons.OK, MessageBoxIcon.Information);

                        return false;
                    }

                    if (srcControlHandler.ControlledFiles.ContainsKey(fileName.ToUpper()))
                        ctrlFile = srcControlHandler.ControlledFiles[fileName.ToUpper()];


                    if (ctrlFile == null || !ctrlFile.IsControlled)
                        return false;
                }


                // Answering No cancels before anything is removed.
                if (bPromptToDelete && MessageBox.Show(this,
                    string.Format("Do you want to delete item '{0}' from Source Control?", fileName, Environment.NewLine),
                    "Confirm Delete from Source Control", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return false;

                MainForm.Instance.UpdateMainStatusPanel(false, "Removing item from source control");
                bSCCRemoved = srcControlHandler.SccRemoveManaged(fileNames, handle);
                if (!bSCCRemoved)
                {
                    MessageBox.Show(this,
                        "Failed to remove the item from the source control." +
                        Environment.NewLine + "Error: " + srcControlHandler.LastError + Environment.NewLine + Environment.NewLine +
                        fileName,
                        "Combine",
                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                return bSCCRemoved;
            }
            catch (Exception x)
            {
                Lawg.StdExceptionProcessing(
                    string.Format("There was an unknown error while removing the item '{0}' from source control.", fileName),
                    this, PackageExplorerControl.log, x);
            }
            finally
            {
                MainForm.Instance.UpdateMainStatusPanel(false, previousMainStatusPanelText);
            }  
            return false;
        }

        #endregion

        #region Delete Source Control File

        /// <summary>
        /// Deletes the package's binding file if it exists. An empty PackageFile does nothing.
        /// Errors are logged, not rethrown.
        /// </summary>
        public void DeletePackageSCC()
        {
            if (PackageFile.Length == 0)
            {
                return;
            }
            string fileName = GetSCCFileNameFromPackageName(PackageFile);
            try
            {
                if (File.Exists(fileName))
                {
                    FileAttributes attributes = File.GetAttributes(fileName);
                    bool isReadOnly = ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                    // File.Delete fails on a read-only file, so the flag is cleared first. Setting
                    // Normal also clears any other attributes.
                    if (isReadOnly) File.SetAttributes(fileName, FileAttributes.Normal);
                    File.Delete(fileName);
                }
            }
            catch (Exception x)
            {
                Lawg.StdExceptionProcessing(
                    string.Format("There was an unknown error while deleting the package binding file '{0}'.", fileName),
                    this, PackageExplorerControl.log, x);
            }
        }
        #endregion

        /// <summary>
        /// Closes the project, deletes the binding file and refreshes the package status.
        /// </summary>
        public void UnbindPackage(bool closeCurrentSCCProject)
        {
            UnbindPackage(closeCurrentSCCProject, true, true);
        }
        
        /// <summary>
        /// Unbinds the package in this order: close the project (when asked), delete the binding
        /// file (when asked), clear the read-only flag on the files on disk, then silently refresh
        /// the package side (when asked). A wrapped package has only its package file cleared. An
        /// unwrapped one has every script, the package file and every folder that exists on disk
        /// cleared. Errors are logged.
        /// </summary>
        public void UnbindPackage(bool closeCurrentSCCProject, bool deleteSCCControlFile, bool refreshStatus)
        {
            try
            {
                if (_sourceControlHandler.ProjectOpen && closeCurrentSCCProject)
                {
                    _sourceControlHandler.SccCloseProjectManaged();
                }

                if(deleteSCCControlFile)
                {
                    DeletePackageSCC();
                }

                if (PackageFile != null && PackageFile.Length > 0 && File.Exists(PackageFile))
                {
                    if (Package.Wrapped)
                    {
                        FileAttributes attributes = File.GetAttributes(PackageFile);
                        bool isReadOnly = ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                        if (isReadOnly) File.SetAttributes(PackageFile, FileAttributes.Normal);
                    }
                    else
                    {
                        Hashtable sqlNodes = new Hashtable();
                        if (CreateFlatCollectionOfNodes(null, sqlNodes, false)) //consider selected only parameter
                        {
                            foreach (string key in sqlNodes.Keys)
                            {
                                // Entries that are not ObjectBase are skipped, and a path that no
                                // longer exists on disk is reset to empty so the attribute step
                                // below skips it.
                                ObjectBase objBase = sqlNodes[key] as ObjectBase;
                                if (null == objBase)
                                {
                                    continue;
                                }

                                //Get the Full Path
                                string fullPath = string.Empty;
                                bool isFolder = false;
                                if (objBase is PackableSqlScript)
                                {
                                    PackableSqlScript sqlScript = objBase as PackableSqlScript;
                                    if (null != sqlScript)
                                    {
                                        fullPath = sqlScript.FullPath;
                                        if (!File.Exists(fullPath))
                                        {
                                            fullPath = string.Empty;
                                        }
                                    }

                                }
                                else if (objBase is Package)
                                {
                                    fullPath = PackageFile;
                                    if (!File.Exists(fullPath))
                                    {
                                        fullPath = string.Empty;
                                    }
                                }
                                else if (objBase is PackableFolder)
                                {
                                    PackableFolder folder = objBase as PackableFolder;
                                    if (null != folder)
                                    {
                                        fullPath = folder.FullPath;
                                        if (!Directory.Exists(fullPath))
                                        {
                                            fullPath = string.Empty;
                                        }
                                        else
                                        {
                                            isFolder = true;
                                        }
                                    }
                                }

                                if (fullPath.Length > 0)
                                {
                                    FileAttributes attributes;
                                    if (!isFolder)
                                    {
                                        attributes = File.GetAttributes(fullPath);
                                    }
                                    else
                                    {
                                        attributes = File.GetAttributes(fullPath);
                                    }
                                    bool isReadOnly = ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                                    // Clearing the read-only flag leaves the item writable after
                                    // unbinding. Setting Normal replaces all of its other
                                    // attributes as well.
                                    if (isReadOnly) File.SetAttributes(fullPath, FileAttributes.Normal);
                                }

                            }
                        }
                    }
                }

                // Only the package side is refreshed, silently, because only package binding
                // changed.
                if (refreshStatus && PackageFile.Length > 0)
                {
                    RefreshSCCStatusOfCurrentPackage(true, string.Empty, SourceControlRefreshType.Package);
                }

            }
            catch (Exception x)
            {
                Lawg.StdExceptionProcessing(
                    "There was an unknown error while unbinding the package from the source control.",
                    this, PackageExplorerControl.log, x);
            }

        }
    }
}
