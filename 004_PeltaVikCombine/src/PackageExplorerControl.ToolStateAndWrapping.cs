/*
 * Works out which toolbar tools are enabled and visible from the tree selection and the package's
 * wrapped state, writes unwrapped scripts to disk as a folder hierarchy that mirrors the tree, and
 * finds tree nodes by file path. It also gathers upper-cased folder and open-file path lists, and
 * creates the two source control handlers (one for packages, one for single files) that the source
 * control properties expose. UpdateTools makes all of its tool changes between
 * ToolManager.BeginUpdate and EndUpdate. The handler getters call IntitializeSourceControl(false)
 * while sourceControlHandlersInitialized is unset. Path matching is case-insensitive throughout,
 * either through String.Compare with ignoreCase or by upper-casing paths before StringCollection
 * lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

using Infragistics.Excel;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;

using PeltaVik;
using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.ExecutionPlan;
using PeltaVik.Harvest.Engine;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.ServiceProcess;
using PeltaVik.Snippets;
using PeltaVik.Stores;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraGridExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Scheduling;
using PeltaVik.Combine.Documents;
using Microsoft.Win32;
using PeltaVik.Combine.Properties;

namespace PeltaVik.Combine
{
    public partial class PackageExplorerControl : BaseUserControl
    {
        #region public methods

        /// <summary>
        /// Updates the enabled and visible state of the toolbar tools
        /// </summary>
        /// <returns></returns>
        public override bool UpdateTools()
        {
            // ToolManager is a shared singleton, so every call below goes through the same
            // instance. EndUpdate sits in the finally block so the manager leaves update mode even
            // if a step in between throws.
            ToolManager toolManager = ToolManager.Instance;
            toolManager.BeginUpdate();
            try
            {
                // initial values
                bool editCut = false;
                bool editCopy = false;
                bool editDelete = false;
                bool editPaste = false;
                bool editSelectAll = false;
                bool editRename = false;
                bool editAddPopup = false;
                bool editAddSQLScript = false;
                bool editAddSQLScriptNew = false;
                bool editAddSQLScriptFromFile = false;
                bool packageSetDescendantsVisible = false;
                bool packageSetDescendants = false;
                bool packageSetDescendantsToUseParent = false;
                bool packageImportFiles = false;
                bool packageImportFilesVisible = false;
                bool packageExport = false;
                bool packageExportVisible = false;
                bool generalNewFolderVisible = false;
                bool generalNewFolder = false;
                bool generalOpenVisible = false;
                bool generalOpen = false;
                bool generalExpandAll = false;
                bool generalExpandAllVisible = false;
                bool generalCollapseAll = false;
                bool generalCollapseAllVisible = false;
                // These two start as true while the rest start as false. propertyWindow is never
                // changed afterwards, so the properties window tool is always enabled. Advanced
                // scripting stays on unless a stored object or a script is among the selected
                // items.
                bool propertyWindow = true;
                bool editAddSQLScriptAdvanced = true;
                bool fileSaveAs = false;

                // Wrap and Unwrap are offered only when ShouldShowWrapUnwrapTools is set and a
                // package is loaded. In that case exactly one of them is true, and it is the
                // opposite of the current state. For example, when Wrapped is true, unwrap becomes
                // true and wrap stays false.
                bool showWrapUnwrap = ShouldShowWrapUnwrapTools;

                bool wrap = false;
                bool unwrap = false;
                if (showWrapUnwrap && Package != null)
                {
                    bool wrapped = Package.Wrapped;

                    wrap = !wrapped;
                    unwrap = wrapped;
                }

                // Selection-driven flags are computed only while the control has an active child
                // control. Otherwise every edit, package and general flag keeps its initial value.
                if (ActiveControl != null)
                {
                    // Select-all needs one or more selected nodes. Rename, the add-script tools
                    // and new folder need exactly one, so selecting two folders disables them even
                    // though folders allow them individually.
                    bool hasSelections = ultraTree.SelectedNodes.Count > 0;
                    bool oneSelection = ultraTree.SelectedNodes.Count == 1;
                    editCut = ultraTree.CanCut;
                    editCopy = ultraTree.CanCopy;
                    editDelete = ultraTree.CanDelete;
                    editPaste = ultraTree.CanPaste;
                    editSelectAll = hasSelections;

                    editRename = oneSelection;
                    editAddPopup = oneSelection;
                    editAddSQLScript = oneSelection;
                    editAddSQLScriptNew = oneSelection;
                    editAddSQLScriptFromFile = oneSelection;
                    generalNewFolderVisible = oneSelection;
                    generalNewFolder = oneSelection;
                    // Each item is matched on its exact runtime type, because GetType is compared
                    // with ==, so a subclass matches none of these branches. Inside the loop, cut,
                    // copy, delete, rename, add and new-folder flags are only ever cleared.
                    // Expand, collapse, descendants, import, export, open and save-as flags are
                    // only ever set. With several selections the result is therefore the union of
                    // all restrictions plus the union of all extra tools.
                    ObjectBaseCollection selectedObjectBases = ultraTree.SelectedObjectBases;
                    foreach (ObjectBase objectBase in selectedObjectBases)
                    {
                        Type objectBaseType = objectBase.GetType();
                        if (typeof(StoredObjectBase) == objectBaseType)
                        {
                            // A stored object cannot be edited, renamed or given children in the
                            // tree. It can only be expanded or collapsed, and it also turns off
                            // advanced scripting.
                            editCut = false;
                            editCopy = false;
                            editDelete = false;
                            editRename = false;
                            editAddPopup = false;
                            editAddSQLScript = false;
                            editAddSQLScriptNew = false;
                            editAddSQLScriptFromFile = false;
                            generalNewFolderVisible = false;
                            generalNewFolder = false;
                            generalExpandAll = true;
                            generalExpandAllVisible = true;
                            generalCollapseAll = true;
                            generalCollapseAllVisible = true;
                            editAddSQLScriptAdvanced = false;
                        }
                        else if (typeof(Package) == objectBaseType)
                        {
                            // The package node itself cannot be cut, copied or deleted. It gains
                            // the descendant-setting, import, export, save-as and expand/collapse
                            // tools.
                            editCut = false;
                            editCopy = false;
                            editDelete = false;
                            packageSetDescendantsVisible = true;
                            packageSetDescendants = true;
                            packageSetDescendantsToUseParent = true;
                            generalExpandAll = true;
                            generalExpandAllVisible = true;
                            generalCollapseAll = true;
                            generalCollapseAllVisible = true;
                            packageImportFiles = true;
                            packageImportFilesVisible = true;
                            packageExport = true;
                            packageExportVisible = true;
                            fileSaveAs = true;
                        }
                        else if (typeof(PackableFolder) == objectBaseType)
                        {
                            // A folder keeps the edit flags it got from the selection count and
                            // adds the descendant-setting, import and expand/collapse tools.
                            packageSetDescendantsVisible = true;
                            packageSetDescendants = true;
                            packageSetDescendantsToUseParent = true;
                            generalExpandAll = true;
                            generalExpandAllVisible = true;
                            generalCollapseAll = true;
                            generalCollapseAllVisible = true;
                            packageImportFiles = true;
                            packageImportFilesVisible = true;
                        }
                        else if (typeof(PackableSqlScript) == objectBaseType)
                        {
                            // A script is a leaf: nothing can be added under it and no folder can
                            // be created in it, but it can be opened.
                            editAddPopup = false;
                            editAddSQLScript = false;
                            editAddSQLScriptNew = false;
                            editAddSQLScriptFromFile = false;
                            generalNewFolderVisible = false;
                            generalNewFolder = false;
                            generalOpenVisible = true;
                            generalOpen = true;
                            editAddSQLScriptAdvanced = false;
                        }
                    }
                }

                // For Wrap and Unwrap, the enabled state and the visibility come from the same
                // flag, so the inactive one is hidden rather than greyed out.
                toolManager.SetToolEnabled("Wrap", wrap, toolbarsManager);
                toolManager.SetToolVisible("Wrap", wrap, toolbarsManager);
                toolManager.SetToolEnabled("Unwrap", unwrap, toolbarsManager);
                toolManager.SetToolVisible("Unwrap", unwrap, toolbarsManager);
                toolManager.SetToolEnabled("editPopup", true);
                // Tools that change the package are ANDed with EnableEditing, so read-only mode
                // disables them whatever the selection. Select-all, export, open, expand/collapse
                // and the properties window are not gated this way.
                toolManager.SetToolEnabled("editUndo", EnableEditing);
                toolManager.SetToolEnabled("editRedo", EnableEditing);
                toolManager.SetToolEnabled("editCut", editCut && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("editCopy", editCopy && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("editDelete", editDelete && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("editPaste", editPaste && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("editSelectAll", editSelectAll);
                toolManager.SetToolEnabled("editRename", editRename && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packagePopup", true);
                toolManager.SetToolVisible("packageAddSQLScriptPopup", editAddSQLScript, toolbarsManager);
                toolManager.SetToolEnabled("packageAddSQLScriptPopup", editAddPopup && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packageAddSQLScriptNew", editAddSQLScriptNew && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packageAddSQLScriptFromFile", editAddSQLScriptFromFile && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packageAddSQLScriptAdvancedScripting", editAddSQLScriptAdvanced && EnableEditing, toolbarsManager);
                toolManager.SetToolVisible("packageSetDescendants", packageSetDescendantsVisible, toolbarsManager);
                toolManager.SetToolEnabled("packageSetDescendants", packageSetDescendants && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packageSetDescendantsToUseParentsContainer", packageSetDescendantsToUseParent && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packageImportFiles", packageImportFiles && EnableEditing, toolbarsManager);
                // Unlike export, import-files visibility is also gated by EnableEditing, so the
                // tool disappears entirely in read-only mode.
                toolManager.SetToolVisible("packageImportFiles", packageImportFilesVisible && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("packageExport", packageExport, toolbarsManager);
                toolManager.SetToolVisible("packageExport", packageExportVisible, toolbarsManager);
                toolManager.SetToolVisible("generalNewFolder", generalNewFolderVisible && EnableEditing, toolbarsManager);
                toolManager.SetToolEnabled("generalNewFolder", generalNewFolder && EnableEditing, toolbarsManager);
                toolManager.SetToolVisible("generalOpen", generalOpenVisible, toolbarsManager);
                toolManager.SetToolEnabled("generalOpen", generalOpen, toolbarsManager);
                toolManager.SetToolVisible("generalExpandAll", generalExpandAllVisible, toolbarsManager);
                toolManager.SetToolEnabled("generalExpandAll", generalExpandAll, toolbarsManager);
                toolManager.SetToolVisible("generalCollapseAll", generalCollapseAllVisible, toolbarsManager);
                toolManager.SetToolEnabled("generalCollapseAll", generalCollapseAll, toolbarsManager);
                toolManager.SetToolEnabled("viewPropertiesWindow", propertyWindow, toolbarsManager);
                // Save-as is enabled only when a Package is among the selected items, while plain
                // save is always enabled.
                toolManager.SetToolEnabled("fileSaveAs", fileSaveAs);
                toolManager.SetToolEnabled("fileSave", true);

                // Drag-and-drop rearranging of the tree follows the same editing switch as the
                // edit tools.
                ultraTree.DragDropEnabled = EnableEditing;

                // Source control tools are updated last, inside the same BeginUpdate/EndUpdate
                // bracket as the tools above.
                SCCUpdatePackageExplorerTools();
            }
            finally
            {
                toolManager.EndUpdate();
            }

            // The method has no failing path of its own and returns true whenever it completes.
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        [UltraToolHandlerAttribute("Wrap")]
        public void OnPackageMakeWrapped(ToolClickEventArgs e)
        {
            // The UltraToolHandler attribute ties this method to the "Wrap" tool id. The work
            // itself is done by the main form.
            MainForm.Instance.OnPackageMakeWrapped(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        [UltraToolHandlerAttribute("Unwrap")]
        public void OnPackageMakeUNWrapped(ToolClickEventArgs e)
        {
            // This is bound to the "Unwrap" tool id and forwards to the main form in the same way
            // as Wrap.
            MainForm.Instance.OnPackageMakeUNWrapped(e);
        }

        /// <summary>
        /// creates a folder for each node in the unwrapped tree and then another file for each package item
        /// the hierarchy is mirrored to give the appearance of folders
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="lookAtText">setting this to true means that the file should be created even if the item is not changed</param>
        /// <returns></returns>
        bool CreateFileForEachUnwrappedNode(
            ObjectBaseTreeNodeEx rootNode,
            bool lookAtText,
            bool isCopy,
            List<string> scriptFileNames
            )
        {
            // This is declared outside the try so the finally block can clear Changed on the last
            // script reached in this call, even when a later step throws.
            PackableSqlScript packableSqlScript = null;

            try
            {
                foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
                {
                    if (node.ObjectBase is PackableFolder)
                    {
                        PackableFolder treeNodePackableFolder =
                            node.ObjectBase as PackableFolder;

                        if (treeNodePackableFolder == null)
                            continue;

                        string fullPath = treeNodePackableFolder.FullPath;

                        // A folder's directory is created as soon as the walk reaches it, whether
                        // or not anything below it is written. An empty tree folder therefore
                        // still appears on disk.
                        if (!Directory.Exists(fullPath))
                        {
                            Directory.CreateDirectory(fullPath);
                        }

                        // A failure at any depth makes the whole walk return false at once.
                        // Sibling nodes after the failing folder are not processed.
                        if (!CreateFileForEachUnwrappedNode(node, lookAtText, isCopy,scriptFileNames))
                            return false;
                    }
                    else if (node.ObjectBase is PackableSqlScript)
                    {
                        packableSqlScript = node.ObjectBase as PackableSqlScript;

                        if (packableSqlScript != null)
                        {
                            string fullPath = packableSqlScript.FullPath;

                            // A script is written when it is marked changed, or when lookAtText is
                            // set, it has text and no file exists yet at its path. For example,
                            // with Changed false, lookAtText true, Text "x" and the file missing,
                            // it is written. If the file already exists it is skipped. With
                            // Changed true it is always written.
                            if (packableSqlScript.Changed ||
												   (lookAtText && packableSqlScript.Text.Length > 0 && !File.Exists(fullPath)))
                            {
                                MainForm.Instance.UpdateMainStatusPanel(false, string.Format("Pasting {0}", packableSqlScript.Name));

                                // The changed state is captured before it is cleared. The captured
                                // value alone decides whether the file is recorded and its node
                                // checked, so a script written only because of lookAtText is
                                // neither listed nor checked.
                                bool changed = packableSqlScript.Changed;

                                packableSqlScript.Changed = false;

                                string scriptFileName;

                                if (!isCopy)
                                {
                                    scriptFileName = packableSqlScript.FullPath;

                                    // When writing in place, the matching tree node is searched
                                    // for from the tree root, among scripts only.
                                    ObjectBaseTreeNodeEx nodeToClose =
                                        FindNodeFromUnwrappedFileName(null, scriptFileName, true);

                                    if (scriptFileName != null)
                                    {
                                        // If closing through the tree node does not succeed, the
                                        // editor window is looked up by file name and closed
                                        // directly. This way no open editor still refers to the
                                        // file that is about to be deleted and rewritten.
                                        if (!CloseForScript(nodeToClose, true))
                                        {
                                            SqlScriptChildForm sqlScriptChildF =
                                                GetSqlScriptChildFormFromFileName(scriptFileName);

                                            if (sqlScriptChildF != null)
                                            {
                                                sqlScriptChildF.Close(true);
                                            }
                                        }

                                        if (File.Exists(scriptFileName))
                                        {
                                            bool resetAttribute = false;
                                            FileAttributes attributes =
                                                File.GetAttributes(scriptFileName);

                                            // This tests only the ReadOnly bit. For example,
                                            // ReadOnly|Archive masked with ReadOnly equals
                                            // ReadOnly, so the attributes are reset to Normal
                                            // first, because File.Delete throws
                                            // UnauthorizedAccessException on a read-only file.
                                            resetAttribute =
                                                (attributes & FileAttributes.ReadOnly) ==
                                                FileAttributes.ReadOnly;

                                            if (resetAttribute)
                                            {
                                                File.SetAttributes(scriptFileName, FileAttributes.Normal);
                                            }

                                            File.Delete(scriptFileName);
                                        }
                                    }
                                }
                                else
                                    scriptFileName =
                                        FindUniqueScriptNameForUnwrappedScript(
                                        packableSqlScript,
                                        rootNode.ObjectBase as PackableFolder,
                                        node.ObjectBase,
                                        false);

                                // The parent directory of the chosen name is created if it is
                                // missing, whichever branch chose the name. In the copy branch the
                                // name comes from FindUniqueScriptNameForUnwrappedScript relative
                                // to the enclosing folder, and neither the existing file nor its
                                // editor is touched.
                                string directory = Path.GetDirectoryName(scriptFileName);

                                if (!Directory.Exists(directory))
                                    Directory.CreateDirectory(directory);

                                EncodedFile.WriteText(scriptFileName, packableSqlScript.Text);

                                // Names are stored upper-cased so that paths differing only in
                                // case count once. For example, "C:\a\X.sql" and "c:\A\x.sql" both
                                // become "C:\A\X.SQL" and are added a single time.
                                if (changed && !scriptFileNames.Contains(scriptFileName.ToUpper()))
                                    scriptFileNames.Add(scriptFileName.ToUpper());

                                if (changed)
                                {
                                    // The node is looked up by the script's Key as a string. If it
                                    // is found, it is checked.
                                    ObjectBaseTreeNodeEx treeNode =
                                        ultraTree.GetNodeByKey(packableSqlScript.Key.ToString()) as ObjectBaseTreeNodeEx;

                                    if (treeNode != null)
                                    {
                                        treeNode.CheckedState = CheckState.Checked;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The default cursor is restored before the error is reported, and the walk ends
                // with false.
                Cursor.Current = Cursors.Default;
                Lawg.StdExceptionProcessing("There was an unknown error while pasting items.",
                    this, log, ex);
                return false;
            }
            finally
            {
                // Only the script last assigned at this recursion level is reset here. Scripts
                // written earlier already had Changed cleared at the capture step.
                if (packableSqlScript != null)
                    packableSqlScript.Changed = false;
            }

            return true;
        }

        /// <summary>
        /// Sets Changed to the given value on every script below rootNode, recursing through
        /// folders. Nodes of any other type, and everything beneath them, are left alone.
        /// </summary>
        void SetSubtreeChanged(ObjectBaseTreeNodeEx rootNode, bool changed)
        {
            PackableSqlScript packableSqlScript = null;

            foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
            {
                if (node.ObjectBase is PackableFolder)
                {
                    PackableFolder treeNodePackableFolder =
                        node.ObjectBase as PackableFolder;

                    if (treeNodePackableFolder != null)
                    {
                        SetSubtreeChanged(node, changed);
                    }
                }
                else if (node.ObjectBase is PackableSqlScript)
                {
                    packableSqlScript = node.ObjectBase as PackableSqlScript;

                    if (packableSqlScript != null)
                        packableSqlScript.Changed = changed;
                }
            }
        }

        /// <summary>
        /// Matches up the PackableSqlScript (stored/tree) objects with the files from the open unwrapped solution
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="fileName"></param>
        /// <param name="onlyFindScripts"></param>
        /// <returns></returns>
        public ObjectBaseTreeNodeEx FindNodeFromUnwrappedFileName(ObjectBaseTreeNodeEx rootNode, string fileName, bool onlyFindScripts)
        {
            // With no root given, the search starts at the first top-level tree node. The root
            // node itself is never compared, only its descendants.
            if (rootNode == null)
                rootNode = ultraTree.Nodes[0] as ObjectBaseTreeNodeEx;

            // Scripts directly under this level are checked first, with a case-insensitive
            // comparison of FullPath against fileName. The first match is returned.
            foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
            {
                if (node.ObjectBase is PackableSqlScript)
                {
                    PackableSqlScript packableSqlScript =
                        node.ObjectBase as PackableSqlScript;

                    if (packableSqlScript != null)
                    {
                        if (String.Compare(packableSqlScript.FullPath, fileName, true) == 0)
                        {
                            return node;
                        }
                    }
                }
            }

            // Folders are searched only after every direct script has failed to match. A folder
            // matches by its unwrapped path only when onlyFindScripts is false, and otherwise it
            // is searched depth-first. For example, "C:\P\A\b.sql" is found by recursing into
            // folder A and matching b.sql there. The method returns null when nothing at any depth
            // matches.
            foreach (ObjectBaseTreeNodeEx treeNode in rootNode.Nodes)
            {
                if (treeNode.ObjectBase is PackableFolder)
                {
                    PackableFolder treeNodePackableFolder =
                        treeNode.ObjectBase as PackableFolder;

                    if (treeNodePackableFolder != null)
                    {
                        if (!onlyFindScripts &&
                            String.Compare(FullPathToUnwrappedNode(treeNode), fileName, true) == 0)
                        {
                            return treeNode;
                        }

                        ObjectBaseTreeNodeEx node =
                            FindNodeFromUnwrappedFileName(treeNode, fileName, onlyFindScripts);

                        if (node != null)
                        {
                            return node;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// default to only finding scripts
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public ObjectBaseTreeNodeEx FindNodeFromUnwrappedFileName(ObjectBaseTreeNodeEx rootNode, string fileName)
        {
            // This overload keeps the search to scripts, passing onlyFindScripts as true.
            return FindNodeFromUnwrappedFileName(rootNode, fileName, true);
        }

        /// <summary>
        /// Returns a list of folders under which the package packable folders will live
        /// </summary>
        public StringCollection PackageFolderNames
        {
            get
            {
                // The first entry is the directory of the upper-cased package file. Every folder
                // path in the tree follows it, upper-cased, in depth-first order. A folder path
                // that equals the package directory is not added a second time.
                StringCollection folderNames = new StringCollection();
                folderNames.Add(Path.GetDirectoryName(PackageFile.ToUpper()));

                ObjectBaseTreeNodeEx rootNode = ultraTree.Nodes[0] as ObjectBaseTreeNodeEx;
                GetPackageFolders(rootNode, ref folderNames);
                return folderNames;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public StringCollection SingleFolderMappingFolderNames
        {
            get
            {
                // The first entry is the single-file handler's local project path, upper-cased.
                // Reading it may trigger source control initialization through the getter. After
                // it come the directories of open script editors whose document is a
                // FileOpenDocument with a non-empty path, upper-cased and without duplicates.
                StringCollection folderNames = new StringCollection();
                folderNames.Add(SourceControlHandlerNonPackage.LocalProjPath.ToUpper());
                foreach (Form child in MainForm.Instance.MdiChildren)
                {
                    SqlScriptChildForm sqlScriptChildForm = child as SqlScriptChildForm;
                    if (sqlScriptChildForm != null)
                    {
                        FileOpenDocument fileOpenDocument = sqlScriptChildForm.Document as FileOpenDocument;
                        if (null == fileOpenDocument)
                            continue;
                        string fullPath = fileOpenDocument.FullPath;
                        if (fullPath != null && fullPath.Length > 0)
                        {
                            if (!folderNames.Contains(Path.GetDirectoryName(fullPath).ToUpper()))
                                folderNames.Add(Path.GetDirectoryName(fullPath).ToUpper());
                        }
                    }
                }

                return folderNames;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public StringCollection SingleFolderMapFilesOpenInEditor
        {
            get
            {
                // fullPaths holds upper-cased copies only for duplicate detection, because
                // StringCollection.Contains compares case-sensitively. filePaths is returned and
                // keeps each path's original casing. If "C:\x.sql" and "c:\X.SQL" are both open,
                // only the one met first is returned.
                StringCollection filePaths = new StringCollection();
                StringCollection fullPaths = new StringCollection();
                foreach (Form child in MainForm.Instance.MdiChildren)
                {
                    SqlScriptChildForm sqlScriptChildForm = child as SqlScriptChildForm;
                    if (sqlScriptChildForm != null)
                    {
                        FileOpenDocument fileOpenDocument = sqlScriptChildForm.Document as FileOpenDocument;
                        if (null == fileOpenDocument)
                            continue;

                        string fullPath = fileOpenDocument.FullPath;
                        if (fullPath != null && fullPath.Length > 0)
                        {
                            if (!fullPaths.Contains(fullPath.ToUpper()))
                            {
                                fullPaths.Add(fullPath.ToUpper());
                                if (!filePaths.Contains(fullPath))
                                    filePaths.Add(fullPath);
                            }
                        }
                    }
                    else
                    {
                        // Besides script editors, results windows that carry a non-empty file name
                        // are included, with the same case-insensitive duplicate check.
                        ResultsChildForm resultsChildForm = child as ResultsChildForm;
                        if (resultsChildForm != null)
                        {
                            string fileName = resultsChildForm.FileName;
                            if (fileName != null && fileName.Length > 0)
                            {
                                if (!fullPaths.Contains(fileName.ToUpper()))
                                {
                                    fullPaths.Add(fileName.ToUpper());
                                    if (!filePaths.Contains(fileName))
                                        filePaths.Add(fileName);
                                }
                            }

                        }
                    }
                }

                return filePaths;
            }
        }

        /// <summary>
        /// Descends only through folder nodes. Each folder's FullPath is added upper-cased unless
        /// that exact string is already present in the collection.
        /// </summary>
        void GetPackageFolders(ObjectBaseTreeNodeEx rootNode, ref StringCollection folderNames)
        {
            foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
            {
                if (node.ObjectBase is PackableFolder)
                {
                    PackableFolder treeNodePackableFolder =
                        node.ObjectBase as PackableFolder;

                    if (treeNodePackableFolder != null)
                    {
                        if (!folderNames.Contains(treeNodePackableFolder.FullPath.ToUpper()))
                            folderNames.Add(treeNodePackableFolder.FullPath.ToUpper());

                        GetPackageFolders(node, ref folderNames);
                    }
                }
            }
        }
        #endregion public methods

        #region properties

        #region source control properties
        /// <summary>
        /// return source control handler object for packages
        /// </summary>
        public PeltaVik.CYDEBEX.SFCCIManaged SourceControlHandler
        {
            get
            {
                // Both handler getters check the same sourceControlHandlersInitialized flag. While
                // it is unset, they call IntitializeSourceControl(false) before returning their
                // field.
                if (!sourceControlHandlersInitialized)
                    IntitializeSourceControl(false);

                return _sourceControlHandler;
            }
        }

        /// <summary>
        /// return source control handler object for scripts
        /// </summary>
        public PeltaVik.CYDEBEX.SFCCIManaged SourceControlHandlerNonPackage
        {
            get
            {
                if (!sourceControlHandlersInitialized)
                    IntitializeSourceControl(false);

                return _sourceControlHandlerNonPackage;
            }
        }

        /// <summary>
        /// This reads the flag without starting initialization, unlike the two handler getters.
        /// </summary>
        public bool SourceControlHandlersInitialized
        {
            get
            {
                return sourceControlHandlersInitialized;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public PeltaVik.CYDEBEX.ControlledFile CurrentControlledFile
        {
            get
            {
                // Returns null when there is no package, the package file name is empty, or the
                // provider is not initialized or has no open project. ControlledFiles is keyed by
                // the upper-cased path. A missing entry triggers a provider query for just this
                // file, and null is returned if that query fails or still yields no entry.
                if (Package == null)
                    return null;

                string packFile = PackageFile;

                if (packFile == null || packFile.Length == 0)
                    return null;

                if (!SourceControlHandler.ProviderInitialized ||
                    !SourceControlHandler.ProjectOpen)
                    return null;

                if (!SourceControlHandler.ControlledFiles.ContainsKey(packFile.ToUpper()))
                {
                    string[] fileList = new string[] { packFile };

                    if (!SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(
                        fileList, false, MainForm.Instance.Handle))
                        return null;
                }

                if (!SourceControlHandler.ControlledFiles.ContainsKey(packFile.ToUpper()))
                    return null;

                return SourceControlHandler.ControlledFiles[packFile.ToUpper()];
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool GetPackageControlledFile(ref PeltaVik.CYDEBEX.ControlledFile controlledFile)
        {
            // controlledFile is set to null first, so every true result without a matching entry
            // leaves it null. The method returns false only when the provider query fails, and
            // only after showing an error box. Missing package, empty file name, closed project
            // and untracked file all return true.
            controlledFile = null;

            if (Package == null)
                return true;

            string packFile = PackageFile;

            if (packFile == null || packFile.Length == 0)
                return true;

            if (!SourceControlHandler.ProviderInitialized ||
                !SourceControlHandler.ProjectOpen)
                return true;

            if (!SourceControlHandler.ControlledFiles.ContainsKey(packFile.ToUpper()))
            {
                string[] fileList = new string[] { packFile };

                if (!SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(
                    fileList, false, MainForm.Instance.Handle))
                {
                    // In the format string, {2} is the newline and {1} is the provider's last
                    // error, so the error text appears on its own line below the package name.
                    MessageBox.Show(this,
                        string.Format("Failed to query Source Control status for package '{0}'.{2}{1}",
                        packFile, SourceControlHandler.LastError, Environment.NewLine),
                        "Package Status Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return false;
                }
            }

            if (!SourceControlHandler.ControlledFiles.ContainsKey(packFile.ToUpper()))
                return true;

            controlledFile = SourceControlHandler.ControlledFiles[packFile.ToUpper()];

            return true;
        }
        #endregion

        /// <summary>
        /// Returns a collection of all nodes in the tree hashed by their keys
        /// </summary>
        public Hashtable FlatNodesCollection
        {
            get
            {
                // A new table is built and filled by CollectAllNodes on every read, so each caller
                // gets its own copy to modify.
                Hashtable nodes = new Hashtable();
                ultraTree.CollectAllNodes(ref nodes, null);
                return nodes;
            }
        }

        /// <summary>
        /// Gets the key for the root node of the package explorer tree
        /// </summary>
        public string RootNodeKey
        {
            get
            {
                // An empty tree yields an empty string rather than an index error from Nodes[0].
                if (ultraTree.Nodes.Count <= 0)
                    return string.Empty;

                return ultraTree.Nodes[0].Key;
            }
        }

        /// <summary>
        /// Gets the ultrasoft tree this control is hosting
        /// </summary>
        public PackageTreeEx PackTree
        {
            get
            {
                return ultraTree;
            }
        }
        #endregion

        #region sccEventHandlers
        /// <summary>
        /// Handles source control text messages: the provider's text (its history, differences and
        /// errors) goes to the output pane.
        /// </summary>
        /// <param name="src">The message.</param>
        /// <param name="e"></param>
        private void SCCTextMessageEventHandler(object src, EventArgs e)
        {
            // The message text travels in the sender object and is read with ToString. The event
            // args carry nothing. The null-conditional call skips output when no main form
            // instance exists.
            string source = src.ToString();
            MainForm.Instance?.AppendSourceControlMessage(source);
        }

        private void OpenProjectBeginEventHandler(object src, EventArgs e)
        {
            // The empty catch keeps any failure while updating the status panel from propagating
            // back into the source control handler that raised the event.
            try
            {
                MainForm.Instance.UpdateMainStatusPanel(false, "Opening Source Control Project");
            }
            catch (System.Exception)
            {
            }
        }

        private void OpenProjectEndEventHandler(object src, EventArgs e)
        {
            try
            {
                // This resets the status panel to "Ready" with the same swallow-all protection as
                // the begin handler.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            }
            catch (System.Exception)
            {
            }
        }
        #endregion



        #region sourcecontrol
        protected void SetupSourceControl()
        {
            // The parameterless form recreates both the package handler and the single-file
            // handler.
            bool createPackageHandler = true;
            bool createAnyFileHandler = true;
            SetupSourceControl(createPackageHandler, createAnyFileHandler);
        }

        protected void SetupSourceControl(bool createPackageHandler, bool createAnyFileHandler)
        {
            try
            {
                if (MainForm.Instance != null)
                    MainForm.Instance.UpdateMainStatusPanel(false, "Initializing source control");

                // The parent window is the main form when one exists, otherwise this control.
                // Reading Control.Handle creates the control's window handle if it does not exist
                // yet.
                IntPtr parentHWnd = this.Handle;
                if (MainForm.Instance != null)
                    parentHWnd = MainForm.Instance.Handle;

                // Create the source control handler
                if (createPackageHandler)
                {
                    // An existing handler is released and dropped before its replacement is
                    // created, so repeated setup calls keep at most one package handler in the
                    // field.
                    if (_sourceControlHandler != null)
                    {
                        _sourceControlHandler.Release();
                        _sourceControlHandler = null;
                    }

                    // The new handler is wired to the same message and project-open handlers as
                    // the single-file handler. It is initialized only when a provider has been
                    // selected, and otherwise it exists uninitialized.
                    _sourceControlHandler = new PeltaVik.CYDEBEX.SFCCIManaged(parentHWnd, "Package Handler");
                    _sourceControlHandler.SCCTextMessageEvent += new EventHandler<EventArgs>(SCCTextMessageEventHandler);
                    _sourceControlHandler.SCCOpenProjectBeginEvent += new EventHandler<EventArgs>(OpenProjectBeginEventHandler);
                    _sourceControlHandler.SCCOpenProjectEndEvent += new EventHandler<EventArgs>(OpenProjectEndEventHandler);
                    if (_sourceControlHandler.ProviderSelected)
                        _sourceControlHandler.SccInitializeManaged();
                }

                // Create the source control handler
                if (createAnyFileHandler)
                {
                    if (_sourceControlHandlerNonPackage != null)
                    {
                        _sourceControlHandlerNonPackage.Release();
                        _sourceControlHandlerNonPackage = null;
                    }

                    // The single-file handler is built the same way but with PackageProvider set
                    // to false. Both handlers share the three event handlers, so their messages
                    // and status updates go to the same places.
                    _sourceControlHandlerNonPackage =
                        new PeltaVik.CYDEBEX.SFCCIManaged(parentHWnd, "Single file handler");
                    _sourceControlHandlerNonPackage.PackageProvider = false;
                    _sourceControlHandlerNonPackage.SCCTextMessageEvent +=
                        new EventHandler<EventArgs>(SCCTextMessageEventHandler);
                    _sourceControlHandlerNonPackage.SCCOpenProjectBeginEvent +=
                        new EventHandler<EventArgs>(OpenProjectBeginEventHandler);
                    _sourceControlHandlerNonPackage.SCCOpenProjectEndEvent +=
                        new EventHandler<EventArgs>(OpenProjectEndEventHandler);
                    if (_sourceControlHandlerNonPackage.ProviderSelected)
                        _sourceControlHandlerNonPackage.SccInitializeManaged();
                }
            }
            catch (Exception ex)
            {
                // A failure in either handler's setup is logged and swallowed. The finally block
                // still resets the status panel to "Ready".
                Lawg.StdExceptionProcessing(
                    "There was an unknown error while setting up source control.",
                    this, log, ex);
            }
            finally
            {
                // reset status ready since we are done with SCC work
                if (MainForm.Instance != null)
                    MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            }
        }
        #endregion



    }
}
