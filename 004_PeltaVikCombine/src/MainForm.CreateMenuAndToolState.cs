/*
 * Builds the main form's Create, Edit, File and source-control tool states and fills the
 * active-environment combo. Each Create menu click is routed to HandleCreateMenu, which maps the
 * tool key to a snippet file, opens a new script window holding that snippet and connects it to a
 * database. The Update methods recompute Enabled, Visible and Caption on the shared ToolManager
 * singleton. Each of them brackets its changes in BeginUpdate and a matching EndUpdate in a
 * finally block, so early returns and exceptions still close the batch.
 * PopulateActiveEnvironmentCombo rebuilds the combo from the container stores and selects the
 * active environment.
 */
namespace PeltaVik.Combine
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data.SqlClient;
    using System.Xml.XPath;
    using System.IO;
    using PeltaVik;
    using PeltaVik.IO;
    using PeltaVik.Net;
    using PeltaVik.Security;
    using PeltaVik.Containers;
    using PeltaVik.Snippets;
    using PeltaVik.CYDEBEX;
    using PeltaVik.Stores;
    using PeltaVik.Diagnostics;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTabbedMdi;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinTree;


    using PeltaVik.Packages;
    using PeltaVik.Packages.UI;
    using PeltaVik.UI;
    using PeltaVik.UI.Editor;
    using PeltaVik.UI.UltraToolbarExs;
    using PeltaVik.UI.UltraTreeExs;
    using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
    
    public partial class MainForm : BaseForm
    {
        #region Create menu

		/// <summary>
		/// Every handler in this region does the same thing: it passes the clicked tool to
		/// HandleCreateMenu. Only the tool's Key is used after that, to look up the snippet file
		/// mapped to this menu item.
		/// </summary>
		[UltraToolHandler("createLoginWindowslogin")]
        public void createLoginWindowslogin(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createLoginSQLLogin")]
        public void createLoginSQLLogin(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createAggregate")]
        public void createAggregate(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createAssembly")]
        public void createAssembly(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createCertificate")]
        public void createCertificate(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createEndpoint")]
        public void createEndpoint(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createNotificationDBEventNotification")]
        public void createNotificationDBEventNotification(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createNotificationServerEventNotification")]
        public void createNotificationServerEventNotification(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createExtendedproperty")]
        public void createExtendedproperty(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createFullTextCatalog")]
        public void createFullTextCatalog(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createLinkedServer")]
        public void createLinkedServer(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createPartitioningPartitionedNonClusteredIndex")]
        public void createPartitioningPartitionedNonClusteredIndex(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createPartitioningPartitionFunction")]
        public void createPartitioningPartitionFunction(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createPartitioningPartitionedTable")]
        public void createPartitioningPartitionedTable(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createPartitioningPartitionScheme")]
        public void createPartitioningPartitionScheme(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createRule")]
        public void createRule(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createSnapshot")]
        public void createSnapshot(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createStatisticsSampledStatistics")]
        public void createStatisticsSampledStatistics(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createStatisticsFullScanStatistics")]
        public void createStatisticsFullScanStatistics(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createStatisticsFullScanNorecomputeStatistics")]
        public void createStatisticsFullScanNorecomputeStatistics(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createSynonym")]
        public void createSynonym(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createTypeUserdefinedDataType")]
        public void createTypeUserdefinedDataType(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createTypeTypefromAssembly")]
        public void createTypeTypefromAssembly(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createXMLPrimaryXMLIndex")]
        public void createXMLPrimaryXMLIndex(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createXMLXMLIndexTypePath")]
        public void createXMLXMLIndexTypePath(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createXMLXMLIndexTypeProperty")]
        public void createXMLXMLIndexTypeProperty(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createXMLXMLIndexTypeValue")]
        public void createXMLXMLIndexTypeValue(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }

        [UltraToolHandler("createXMLXMLSchemaCollection")]
        public void createXMLXMLSchemaCollection(ToolClickEventArgs e) { HandleCreateMenu(e.Tool); }


        /// <summary>
        /// Passes no database, so the new script window takes its database from whichever MDI child
        /// is active when the menu is clicked.
        /// </summary>
        public void HandleCreateMenu(ToolBase tool)
        {
            HandleCreateMenu(tool, null);
        }

        /// <summary>
        /// Takes the path from tool key to snippet file to new script window to connection. A null
        /// dbInfo is filled from the active MDI child. If that also gives nothing, the new window
        /// is left to its own connect prompt. Any exception is logged and reported through the
        /// standard handler instead of reaching the toolbar event.
        /// </summary>
        public void HandleCreateMenu(ToolBase tool, MsSqlDatabaseInfo dbInfo)
        {
            // The key doubles as the lookup name for the snippet mapping, so a tool whose key has
            // no mapping cannot produce a usable path.
            string toolKey = tool.Key;
            try
            {                
                // the key we get passed is "the mapping name" for the corresponding snippet file
                // get the full snippet path from the mapping key and open up a sqlscriptchildform but
                // with this snippet in it AND with the database match up as expected "active child",etc.
                CreateMenuSnippetMappingSettings conf = CreateMenuSnippetMappingSettings.Instance;
                // The default paths name their folders with backslashes, which separate folders off Windows too.
                string snippetPath = conf.GetSettingValueForMenuKey(toolKey).Replace('\\', Path.DirectorySeparatorChar);
                // A missing snippet file only warns the user and returns. Nothing is opened, so no
                // empty script window is left behind.
                if (!File.Exists(snippetPath))
                {
                    string msg = String.Format("The menu option you selected is mapped to the following snippet file:\n{0}\nThis snippet file cannot be found. Please go to Tools, Options, Create Menu, and update the snippet file name and path.",
                        snippetPath);
                    MessageBox.Show(this, msg, "TorvoLio Combine",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Under Mono closing the box does not give the focus back to the script window.
                    (ActiveMdiChild as SqlScriptChildForm)?.SelectEditorControl(true);
                    return;
                }
                // An explicit dbInfo from the caller wins. The active child is consulted only when
                // none was given.
                if (null == dbInfo)
                {
                    dbInfo = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();
                }
                // The save delegate routes the new document's save requests back to this form's
                // OnSaveChildScriptFormDoc.
                SqlScriptChildForm doc =
                    SqlScriptChildForm.Create(new SqlScriptChildForm.SaveDocumentDelegate(OnSaveChildScriptFormDoc));
                // Create may return null, and in that case nothing further is done and no message
                // is shown.
                if (null != doc)
                {
                    // The snippet is inserted before any connection is made, so the script text is
                    // already in place when the connection is set up.
                    PeltaVik.Snippets.Snippet snippetObj = new Snippet(snippetPath, false);
                    doc.InsertSnippet(snippetObj);

                    if (null != dbInfo)
                    {
                        // With a known database the new window connects straight to it.
                        doc.Connect(dbInfo, true);
                    }
                    else
                    {
                        // With no database known from either source, the window's own
                        // query-connect path decides how to connect.
                        doc.OnQueryConnect(null);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log message, the form and the log field are all handed over, so failures
                // appear both to the user and in the log.
                Lawg.StdExceptionProcessing("Could not open Create menu item.", this,
                    log, ex);
            }
        }

        /// <summary>
        /// Enables every key listed in CreateMenuSnippetMappingSettings.CreateMenuKeys. No item is
        /// ever disabled here, even one whose snippet file is missing; that case is caught only
        /// when the item is clicked.
        /// </summary>
        public void UpdateCreateMenuTools()
        {
            ToolManager tools = ToolManager.Instance;

            // Batches the enable calls. The finally block guarantees the matching EndUpdate even
            // if a key is unknown and SetToolEnabled throws.
            tools.BeginUpdate();
            try
            {
                for (int i = 0; i < CreateMenuSnippetMappingSettings.CreateMenuKeys.Length; i++)
                {
                    string toolKey = CreateMenuSnippetMappingSettings.CreateMenuKeys[i];
                    tools.SetToolEnabled(toolKey, true);
                }
            }
            catch (Exception ex)
            {
                // An error stops the loop, so keys after the failing one keep their previous
                // state. It is logged rather than rethrown.
                Lawg.StdExceptionProcessing("Error occurred while updating Create menu.", this, log, ex);
            }
            finally
            {
                tools.EndUpdate();
            }
        }
        #endregion Create menu

        #region Edit menu
        /// <summary>
        /// Keeps the Edit and Find/Replace popups enabled and lets the find-results control set its
        /// own Find/Replace items. There is no catch, so an exception propagates after EndUpdate
        /// has run.
        /// </summary>
        public void UpdateEditTools()
        {
            ToolManager tools = ToolManager.Instance;

            tools.BeginUpdate();
            try
            {
                tools.SetToolEnabled("editPopup", true);
                tools.SetToolEnabled("editFindAndReplacePopup", true);
                // The find-results control owns the state of the individual find and replace
                // tools. This call applies its state inside the same batch.
                this.findResults1Control.UpdateEditFindAndReplaceTools(false);
            }
            finally
            {
                tools.EndUpdate();
            }
        }
        #endregion

        #region File menu

        /// <summary>
        /// Recomputes the File menu. Package-changing items depend on whether an executioner is
        /// present, and the five recent-file and five recent-package slots are filled from
        /// GeneralSettings histories. The whole update is one batch closed in the finally block.
        /// </summary>
        public void UpdateFileTools()
        {
            ToolManager tools = ToolManager.Instance;

            tools.BeginUpdate();
            try
            {
                // Wrap and unwrap tool state is refreshed inside the same BeginUpdate batch as the
                // rest of the File menu.
                UpdatePackageWrapUnwrapTools("Wrap", "Unwrap");
                tools.SetToolEnabled("filePopup", true);

                tools.SetToolEnabled("filePopup", true);
                tools.SetToolEnabled("fileNewPopup", true);
                tools.SetToolEnabled("fileOpenPopup", true);
                // Despite its name, this flag is true only while the executioner field is null.
                // The package items below are enabled only in that case.
                bool executionInProgress = (null == this.executioner);
                // Closing a package also needs a package to be loaded in PackageExplorer.
                tools.SetToolEnabled("fileClosePackage", (null != PackageExplorer.Package) && executionInProgress);
                tools.SetToolEnabled("fileExit", true);
                tools.SetToolEnabled("fileNewFile", true);
                tools.SetToolEnabled("fileNewPackage", executionInProgress);
                tools.SetToolEnabled("fileNewConnection", true);
                tools.SetToolEnabled("fileOpenFile", true);
                tools.SetToolEnabled("fileOpenPackage", executionInProgress);
                tools.SetToolEnabled("fileRecentFiles", true);
                tools.SetToolEnabled("fileRecentPackages", executionInProgress);
                tools.SetToolEnabled("fileSaveAll", true);
                tools.SetToolEnabled("fileExportData", true);
                tools.SetToolEnabled("fileImportData", true);

                // Files
                List<string> recentFilesHistory = GeneralSettings.Instance.RecentFilesHistory;
                // With an empty history, slot 1 becomes a disabled "(No Files)" placeholder and
                // slots 2 to 5 are hidden.
                if (recentFilesHistory.Count == 0)
                {
                    tools.SetToolCaption("fileRecentFile1", "(No Files)");
                    tools.SetToolEnabled("fileRecentFile1", false);
                    tools.SetToolVisible("fileRecentFile2", false);
                    tools.SetToolVisible("fileRecentFile3", false);
                    tools.SetToolVisible("fileRecentFile4", false);
                    tools.SetToolVisible("fileRecentFile5", false);
                }
                else
                {
                    // Slot N shows entry N-1 when the history has at least N entries, and is
                    // hidden otherwise. For example, with 3 entries slots 1 to 3 get captions and
                    // are enabled, and slots 4 and 5 are hidden. Entries past the fifth are never
                    // shown.
                    tools.SetToolCaption("fileRecentFile1", recentFilesHistory[0]);
                    tools.SetToolEnabled("fileRecentFile1", true);

                    if (recentFilesHistory.Count >= 2)
                    {
                        tools.SetToolCaption("fileRecentFile2", recentFilesHistory[1]);
                        tools.SetToolEnabled("fileRecentFile2", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentFile2", false);
                    }

                    if (recentFilesHistory.Count >= 3)
                    {
                        tools.SetToolCaption("fileRecentFile3", recentFilesHistory[2]);
                        tools.SetToolEnabled("fileRecentFile3", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentFile3", false);
                    }

                    if (recentFilesHistory.Count >= 4)
                    {
                        tools.SetToolCaption("fileRecentFile4", recentFilesHistory[3]);
                        tools.SetToolEnabled("fileRecentFile4", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentFile4", false);
                    }

                    if (recentFilesHistory.Count >= 5)
                    {
                        tools.SetToolCaption("fileRecentFile5", recentFilesHistory[4]);
                        tools.SetToolEnabled("fileRecentFile5", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentFile5", false);
                    }
                }

                // Packages
                List<string> recentPackagesHistory = GeneralSettings.Instance.RecentPackagesHistory;
                // Same five-slot scheme as the recent files, driven by the recent-packages history
                // and its own "(No Packages)" placeholder.
                if (recentPackagesHistory.Count == 0)
                {
                    tools.SetToolCaption("fileRecentPackage1", "(No Packages)");
                    tools.SetToolEnabled("fileRecentPackage1", false);
                    tools.SetToolVisible("fileRecentPackage2", false);
                    tools.SetToolVisible("fileRecentPackage3", false);
                    tools.SetToolVisible("fileRecentPackage4", false);
                    tools.SetToolVisible("fileRecentPackage5", false);
                }
                else
                {
                    tools.SetToolCaption("fileRecentPackage1", recentPackagesHistory[0]);
                    tools.SetToolEnabled("fileRecentPackage1", true);

                    if (recentPackagesHistory.Count >= 2)
                    {
                        tools.SetToolCaption("fileRecentPackage2", recentPackagesHistory[1]);
                        tools.SetToolEnabled("fileRecentPackage2", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentPackage2", false);
                    }

                    if (recentPackagesHistory.Count >= 3)
                    {
                        tools.SetToolCaption("fileRecentPackage3", recentPackagesHistory[2]);
                        tools.SetToolEnabled("fileRecentPackage3", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentPackage3", false);
                    }

                    if (recentPackagesHistory.Count >= 4)
                    {
                        tools.SetToolCaption("fileRecentPackage4", recentPackagesHistory[3]);
                        tools.SetToolEnabled("fileRecentPackage4", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentPackage4", false);
                    }

                    if (recentPackagesHistory.Count >= 5)
                    {
                        tools.SetToolCaption("fileRecentPackage5", recentPackagesHistory[4]);
                        tools.SetToolEnabled("fileRecentPackage5", true);
                    }
                    else
                    {
                        tools.SetToolVisible("fileRecentPackage5", false);
                    }
                }
            }
            finally
            {
                tools.EndUpdate();
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the Source Control menu and the script/results window status panel from the
        /// focused document. It chooses the package or non-package handler, resets every item to
        /// hidden with default captions, derives the enable flags from a controlled file or the
        /// PackageExplorer, and then shows only the enabled items. Every return inside the try
        /// still passes through the finally block, which sets the group separators and ends the
        /// batch.
        /// </summary>
        public void UpdateSourceControlTools()
        {
            // Returns before BeginUpdate while UIManager is in an update, so no unmatched
            // EndUpdate is issued.
            if (UIManager.Instance.IsUpdating)
            {
                return;
            }
            ToolManager tools = ToolManager.Instance;

            tools.BeginUpdate();
            try
            {
                // Starts disabled and is re-enabled below only once a handler with a selected
                // provider is found.
                tools.SetToolEnabled("Source Control", false);

                if (null == this.PackageExplorer)
                {
                    return;
                }

                SFCCIManaged sccHandler;
                string fileExt = string.Empty;
                bool isShared = false;
                bool insideOfPackage = false;
                string docKey = string.Empty;
                bool wasSCSetToOnNonPackageDoc = false;
                // The field is reset before the lookup, so a value from an earlier call cannot
                // carry over into the Get Latest check near the end.
                this.formWithFocusIsCRE = false;
                BaseForm docBaseForm = null;
                // The lookup fills fileExt, isShared, docBaseForm and insideOfPackage through ref.
                // The key is uppercased so it can be looked up in the handler's ControlledFiles
                // dictionary by the same form.
                docKey = this.FindActiveFocusedOpenNonPackageDocument(ref fileExt, ref isShared, ref docBaseForm, false, ref insideOfPackage, true, false).ToUpper();

                // Only script and results windows carry a status panel. Any other focused form
                // skips every panel update below.
                SqlScriptChildForm scriptChildForm = docBaseForm as SqlScriptChildForm;
                ResultsChildForm resultsChildForm = docBaseForm as ResultsChildForm;
                // The panel is cleared here and then refilled by the UpdateSccInfoPanel calls
                // further down, once the file's state is known.
                if (null != scriptChildForm)
                {
                    scriptChildForm.ShowSccInfoPanel(false);
                }
                else if (null != resultsChildForm)
                {
                    resultsChildForm.ShowSccInfoPanel(false);
                }

                bool forPackage = true;
                // Documents inside the open package use the package's handler. Any other document
                // uses the separate non-package handler.
                if (insideOfPackage)
                {
                    sccHandler = this.PackageExplorer.SourceControlHandler;
                }
                else
                {
                    sccHandler = this.PackageExplorer.SourceControlHandlerNonPackage; 
                    forPackage = false;
                }

                // Without a selected provider, the whole Source Control menu is disabled and the
                // launch and open-from-source-control items are hidden.
                tools.SetToolEnabled("Source Control", sccHandler.ProviderSelected);
                if (!sccHandler.ProviderSelected)
                {
                    tools.SetToolVisible("RunScc", false);
                    tools.SetToolVisible("fileOpenPackageSCC", false);
                }
                else
                {
                    // The launch item's caption names the provider currently chosen in the
                    // handler's environment settings.
                    tools.SetToolCaption("RunScc", String.Format("Launch {0}", sccHandler.EnvironmentSettings.SelectedSCCProviderName));
                    tools.SetToolEnabled("RunScc", true);
                    tools.SetToolEnabled("fileOpenPackageSCC", true);
                }
                // Opening a file from source control needs the non-package provider and all three
                // mapping settings (local folder, project, server) to be non-empty. This holds no
                // matter which handler was picked above.
                bool newFilePossible = (this.PackageExplorer.SourceControlHandlerNonPackage.ProviderSelected &&
                        this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder.Length > 0 &&
                        this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCProject.Length > 0 &&
                        this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCServer.Length > 0);
                tools.SetToolEnabled("fileOpenFileSCC", newFilePossible);
                tools.SetToolVisible("fileOpenFileSCC", newFilePossible);

                // Everything after this point needs a provider, so without one the remaining items
                // keep whatever state they had.
                if (!sccHandler.ProviderSelected)
                {
                    return;
                }

                // Changing the source-control binding applies only to a loaded package, never to a
                // loose file.
                tools.SetToolEnabled("ChangeSCC", forPackage && (null != this.PackageExplorer.Package));
                // Every per-item tool is hidden and given its default caption first. The branches
                // below show only the tools whose flag comes out true.
                tools.SetToolVisible("GetLatestVersion", false);
                tools.SetToolVisible("CheckOut", false);
                tools.SetToolVisible("CheckIn", false);
                tools.SetToolVisible("UndoCheckout", false);
                tools.SetToolVisible("RefreshStatusSCC", false);
                tools.SetToolVisible("SccCompare", false);
                tools.SetToolVisible("SccHistory", false);

                tools.SetToolCaption("GetLatestVersion", "Get Latest");
                tools.SetToolCaption("CheckOut", "Check Out");
                tools.SetToolCaption("CheckIn", "Check In");
                tools.SetToolCaption("UndoCheckout", "Undo Checkout");
                tools.SetToolCaption("SccCompare", "Compare");
                tools.SetToolCaption("SccHistory", "View History");

                // if nothing is open that is relevant get out right away...
                if (docKey.Length == 0 && null == docBaseForm &&
                    (!this.PackageExplorer.ContainsFocus || (this.PackageExplorer.ContainsFocus && (null == this.PackageExplorer.Package))))
                {
                    tools.SetToolVisible("ChangeSCC", false);
                    return;
                }

                // All seven flags start false, so any path that never sets a flag leaves that tool
                // hidden.
                bool getLatestVersionEnabled, checkOutEnabled, checkInEnabled, undoCheckoutEnabled;
                bool excludeEnabled, refreshStatusEnabled, diffEnabled;
                getLatestVersionEnabled = checkOutEnabled = checkInEnabled = undoCheckoutEnabled = false;
                excludeEnabled = refreshStatusEnabled = diffEnabled = false;
                ControlledFile controlledFile = null;

                // With no source-control project open, check-in is the only item that can be
                // offered.
                if (!sccHandler.ProjectOpen)
                {
                    // For a package, check-in is offered whenever a package is loaded.
                    if (forPackage && (null != this.PackageExplorer.Package) && sccHandler.ProviderSelected)
                    {
                        tools.SetToolEnabled("CheckIn", true);
                        tools.SetToolCaption("CheckIn", "Check In");
                    }

                    SccInfoPanelData sccInfoData = new SccInfoPanelData(String.Empty, String.Empty);
                    // For a loose file, check-in is offered only when the file-mapping settings
                    // are complete. The caption then names the file extension, and the panel shows
                    // the not-controlled icon state.
                    if (!forPackage && docKey.Length > 0 &&
                        this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingLocalFolder.Length > 0 &&
                        this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCProject.Length > 0 &&
                        this.PackageExplorer.SourceControlHandlerNonPackage.EnvironmentSettings.SelectedAnyFileMappingSCCServer.Length > 0)
                    {
                        tools.SetToolEnabled("CheckIn", true);
                        tools.SetToolCaption("CheckIn", String.Format("Check In {0}", fileExt));
                        sccInfoData = new SccInfoPanelData(String.Empty, "SCC_NotControlled");
                    }

                    if (null != scriptChildForm)
                    {
                        scriptChildForm.UpdateSccInfoPanel(false, sccInfoData);
                    }
                    else if (null != resultsChildForm)
                    {
                        resultsChildForm.UpdateSccInfoPanel(false, sccInfoData);
                    }
                }
                else
                {
                    // With the project open but the provider not initialised, the method stops and
                    // every per-item tool stays hidden.
                    if (!sccHandler.ProviderInitialized)
                    {
                        return;
                    }

                    getLatestVersionEnabled = false;
                    checkOutEnabled = false;
                    checkInEnabled = false;
                    undoCheckoutEnabled = false;
                    excludeEnabled = false;
                    refreshStatusEnabled = false;
                    diffEnabled = false;
                    controlledFile = null;

                    // package item selected so get the status of the item in node selected
                    if (forPackage)
                    {
                        // For package items the PackageExplorer sets all seven flags. A false
                        // result stops the method with the tools still hidden.
                        if (!this.PackageExplorer.GetMenuStatusForSCCMenus(
                            ref getLatestVersionEnabled, ref checkOutEnabled, ref checkInEnabled,
                            ref undoCheckoutEnabled, ref excludeEnabled, ref refreshStatusEnabled,
                            ref diffEnabled, scriptChildForm, wasSCSetToOnNonPackageDoc, docKey))
                        {
                            return;
                        }
                        if (null != this.PackageExplorer.Package)
                        {
                            // A wrapped package is tracked as one controlled file taken from the
                            // explorer. An unwrapped package is looked up per document by its
                            // uppercased key.
                            if (this.PackageExplorer.Package.Wrapped)
                            {
                                controlledFile = this.PackageExplorer.CurrentControlledFile;
                            }
                            else if (null != sccHandler.ControlledFiles &&
                                sccHandler.ControlledFiles.ContainsKey(docKey))
                            {
                                controlledFile = sccHandler.ControlledFiles[docKey];
                            }
                        }
                    }
                    else
                    {
                        // Loose files are looked up only when there is a document key. An empty
                        // key can never match.
                        if (null != sccHandler.ControlledFiles && docKey.Length > 0 &&
                            sccHandler.ControlledFiles.ContainsKey(docKey))
                        {
                            controlledFile = sccHandler.ControlledFiles[docKey];
                        }
                        // A document that is open but not yet under control can only be checked
                        // in, which adds it.
                        if (null == controlledFile)
                        {
                            if (docKey.Length > 0)
                            {
                                checkInEnabled = true;
                            }
                        }
                        else
                        {
                            // A controlled file's own Can* properties decide each flag directly.
                            getLatestVersionEnabled = controlledFile.CanBeGotten;
                            checkOutEnabled = controlledFile.CanBeCheckedOut;
                            checkInEnabled = controlledFile.CanBeCheckedIn;
                            undoCheckoutEnabled = controlledFile.CanBeUNCheckedOut;
                            excludeEnabled = controlledFile.CanBeExcludedFromSCC;
                            refreshStatusEnabled = controlledFile.CanBeRefreshed;
                            diffEnabled = controlledFile.CanBeCompared;
                        }
                    }

                    // Non-package documents with no project open on the non-package handler get an
                    // empty panel. A found controlled file gets its status text and icon state.
                    // Anything else gets a not-controlled icon, or no icon when there is no
                    // document key.
                    if (!forPackage && !this.PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen)
                    {
                        SccInfoPanelData sccInfoData = new SccInfoPanelData(String.Empty, String.Empty);
                        if (null != scriptChildForm)
                        {
                            scriptChildForm.UpdateSccInfoPanel(false, sccInfoData);
                        }
                        else if (null != resultsChildForm)
                        {
                            resultsChildForm.UpdateSccInfoPanel(false, sccInfoData);
                        }
                    }
                    else if (null != controlledFile)
                    {
                        SccInfoPanelData sccInfoData = new SccInfoPanelData(
                            String.Format("Source Control: {0}", controlledFile.StatusString),
                            this.PackageExplorer.GetNodeObjectBaseStateForSCC(controlledFile));
                        if (null != scriptChildForm)
                        {
                            scriptChildForm.UpdateSccInfoPanel(false, sccInfoData);
                        }
                        else if (null != resultsChildForm)
                        {
                            resultsChildForm.UpdateSccInfoPanel(false, sccInfoData);
                        }

                        // For an unwrapped package, the icon state just computed is also copied
                        // onto the script's node in the package tree, so the tree matches the
                        // panel.
                        if (forPackage)
                        {
                            if (null != this.PackageExplorer.Package &&
                                !this.PackageExplorer.Package.Wrapped)
                            {
                                if (null != scriptChildForm)
                                {
                                    // need to update the StateEnum for the PackageItem
                                    if (scriptChildForm.Document is Combine.Documents.PackableSqlScriptOpenDocument)
                                    {
                                        PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument pssod = (scriptChildForm.Document as PeltaVik.Combine.Documents.PackableSqlScriptOpenDocument);
                                        PeltaVik.Packages.PackableSqlScript psqls = pssod.Script;
                                        if (null != psqls)
                                        {
                                            // The tree node is found by the package script's key
                                            // turned into a string.
                                            UltraTreeNode n = this.PackageExplorer.GetNodeByKey(psqls.Key.ToString());
                                            ObjectBaseTreeNodeEx d = (n as ObjectBaseTreeNodeEx);
                                            if (null != n)
                                            {
                                                d.ObjectBase.State = sccInfoData.IconState;
                                                d.Refresh();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        string iconState = String.Empty;
                        if (docKey.Length > 0)
                        {
                            iconState = "SCC_NotControlled";
                        }
                        SccInfoPanelData sccInfoData = new SccInfoPanelData(String.Empty, iconState);
                        if (null != scriptChildForm)
                        {
                            scriptChildForm.UpdateSccInfoPanel(false, sccInfoData);
                        }
                        else if (null != resultsChildForm)
                        {
                            resultsChildForm.UpdateSccInfoPanel(false, sccInfoData);
                        }
                    }

                    if (this.formWithFocusIsCRE)
                    {
                        getLatestVersionEnabled = false;   // can't get something that was read-only
                    }
                    // Each flag sets both Enabled and Visible, so an item that cannot be used
                    // disappears instead of showing greyed out. Package captions are fixed, while
                    // file captions include fileExt.
                    tools.SetToolEnabled("GetLatestVersion", getLatestVersionEnabled);
                    tools.SetToolVisible("GetLatestVersion", getLatestVersionEnabled);
                    string toolCaption = (forPackage ? "Get Latest Version" : String.Format("Get Latest {0}", fileExt));
                    tools.SetToolCaption("GetLatestVersion", toolCaption);

                    tools.SetToolEnabled("CheckOut", checkOutEnabled);
                    tools.SetToolVisible("CheckOut", checkOutEnabled);
                    toolCaption = (forPackage ? "Check out" : String.Format("Check Out {0}", fileExt));
                    tools.SetToolCaption("CheckOut", toolCaption);

                    tools.SetToolEnabled("CheckIn", checkInEnabled);
                    tools.SetToolVisible("CheckIn", checkInEnabled);
                    toolCaption = (forPackage ? "Check In" : String.Format("Check In {0}", fileExt));
                    tools.SetToolCaption("CheckIn", toolCaption);

                    tools.SetToolEnabled("UndoCheckout", undoCheckoutEnabled);
                    tools.SetToolVisible("UndoCheckout", undoCheckoutEnabled);
                    toolCaption = (forPackage ? "Undo Checkout" : String.Format("Undo Checkout on {0}", fileExt));
                    tools.SetToolCaption("UndoCheckout", toolCaption);

                    tools.SetToolEnabled("RefreshStatusSCC", refreshStatusEnabled);
                    tools.SetToolVisible("RefreshStatusSCC", refreshStatusEnabled);

                    tools.SetToolEnabled("SccCompare", diffEnabled);
                    tools.SetToolVisible("SccCompare", diffEnabled);
                    tools.SetToolEnabled("SccHistory", diffEnabled);
                    tools.SetToolVisible("SccHistory", diffEnabled);
                    toolCaption = (forPackage ? "Compare" : String.Format("Compare {0}", fileExt));
                    tools.SetToolCaption("SccCompare", toolCaption);
                    toolCaption = (forPackage ? "View History" : String.Format("View History for {0}", fileExt));
                    tools.SetToolCaption("SccHistory", toolCaption);
                }
            }
            finally
            {
                // Runs on every exit path, including the early returns. The separator groups are
                // always applied before the batch is closed.
                tools.SetToolsBeginGroup(
                    new string[] { "ChangeSCC", "RunScc", "CheckIn", "CheckOut", "UndoCheckout", "GetLatestVersion", "SccCompare", "SccHistory", "RefreshStatusSCC" });
                tools.SetToolsBeginGroup(
                    new string[] { "fileOpenFileSCC", "fileOpenPackageSCC" });
                tools.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the active-environment combo from every Environment item in every container
        /// store, then selects the entry whose Key matches ContainerSettings.ActiveEnvironment.
        /// </summary>
        public void PopulateActiveEnvironmentCombo()
        {
            // Suppresses the BeforeToolDropdown event while the list is rebuilt. The finally block
            // turns it back on, even after the early return when the combo tool is missing.
            toolbarsManager.EventManager.SetEnabled(ToolbarEventIds.BeforeToolDropdown, false);
            try
            {
                ComboBoxTool activeEnvironmentCombo = (toolbarsManager.Tools["containerActiveEnvironmentCombo"] as ComboBoxTool);
                if (null == activeEnvironmentCombo)
                {
                    return;
                }

                // The list is cleared first, so with no store manager the combo ends up empty
                // rather than keeping stale entries.
                activeEnvironmentCombo.ValueList.ValueListItems.Clear();

                ContainerStoreManager storeManager = ContainerSettings.Instance.StoreManager;

                if (null != storeManager)
                {
                    foreach (StoreBase store in storeManager.Stores)
                    {
                        if (null != store)
                        {
                            if (null != store.StoredObjectBase)
                            {
                                // Items that are not Environment objects are skipped. Each
                                // environment keeps its object as DataValue, for matching below,
                                // and shows its name with the combo's small image.
                                foreach (ObjectBase item in store.StoredObjectBase.Items)
                                {
                                    PeltaVik.Containers.Environment environment = item as PeltaVik.Containers.Environment;
                                    if (null != environment)
                                    {
	                                    // set as list item
	                                    ValueListItem valueListItem = new ValueListItem();
	                                    valueListItem.DataValue = environment;
	                                    valueListItem.DisplayText = environment.Name;
	                                    valueListItem.Appearance.Image = activeEnvironmentCombo.SharedProps.AppearancesSmall.Appearance.Image;
	                                    activeEnvironmentCombo.ValueList.ValueListItems.Add(valueListItem);
                                    }
                                }
                            }
                        }
                    }

                    // set selected
                    for (int index = 0; index < activeEnvironmentCombo.ValueList.ValueListItems.Count; index++)
                    {
                        PeltaVik.Containers.Environment env = activeEnvironmentCombo.ValueList.ValueListItems[index].DataValue as PeltaVik.Containers.Environment;
                        if (null != env && null != ContainerSettings.Instance.ActiveEnvironment && env.Key == ContainerSettings.Instance.ActiveEnvironment.Key)
                        {
                            activeEnvironmentCombo.SelectedIndex = index;
                            break;
                        }
                    }
                }
            }
            finally
            {
                toolbarsManager.EventManager.SetEnabled(ToolbarEventIds.BeforeToolDropdown, true);
            }
        }
    }

}//namespace
