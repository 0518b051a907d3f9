/*
 * Helpers for the package explorer that close open SQL script editors, detect modified or
 * source-controlled items, and flatten tree selections into a Hashtable of item-key strings mapped
 * to objects. CreateFlatCollectionOfNodesFromSelectedNodes turns the selected tree nodes into an
 * ObjectBaseCollection and hands it to CreateFlatCollectionOfNodes, which fills the table
 * recursively. That table then scopes SelectedNodesContainModifiedItems and
 * CheckForModifiedItemsAndSaveBeforeSCCOp, which may prompt before a check-in and then saves
 * through MainForm. NodeIsAFolderAndContainsControlledItems walks folder children and looks up
 * their upper-cased paths in the source control handler's ControlledFiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using log4net;


using PeltaVik;
using PeltaVik.Combine.Documents;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.CYDEBEX;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;


namespace PeltaVik.Combine
{
    public partial class PackageExplorerControl : BaseUserControl
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		
        /// <summary>
        /// Carries the Guid sets of scripts that became checked and unchecked; the sets are stored
        /// by reference, so a handler that changes them changes the caller's sets.
        /// </summary>
        public class ChangeCheckingEventArgs : EventArgs
        {
            public HashSet<Guid> CheckedScripts { get; private set; }
            public HashSet<Guid> UncheckedScripts { get; private set; }
            public ChangeCheckingEventArgs(HashSet<Guid> checkedScripts, HashSet<Guid> uncheckedScripts)
            {
                this.CheckedScripts = checkedScripts;
                this.UncheckedScripts = uncheckedScripts;
            }
        }
		
        public delegate void ChangeCheckingItemsHandler(ChangeCheckingEventArgs e);
        public enum SourceControlRefreshType
        {
            None,
            FolderMapped,
            Package,
            Both
        }

        /// <summary>
        /// Scans the MDI children and closes each SqlScriptChildForm whose packable script key
        /// matches node.Key, discarding unsaved edits; when bReopenDocumentAfterClose is set, a new
        /// form is created from the node's current object if it is a PackableSqlScript.
        /// </summary>
        private void CloseSQLScriptDocForm(ObjectBaseTreeNodeEx node, bool bReopenDocumentAfterClose)
        {
            for (int i = 0; i < MainForm.Instance.MdiChildren.Length; i++)
            {
                Form form = MainForm.Instance.MdiChildren[i];
                if (!(form is SqlScriptChildForm))
                    continue;
                OpenDocument document = ((SqlScriptChildForm)form).Document;
                if (null == document)
                {
                    // A script form with no document is closed whatever node was passed.
                    form.Close();
                    continue;
                }

                PackableSqlScriptOpenDocument sqlScriptDocument = document as PackableSqlScriptOpenDocument;
                if (null == sqlScriptDocument)
                    continue;

                // Case-sensitive comparison of the script key's string form against the tree node
                // key.
                if (String.Compare(sqlScriptDocument.Script.Key.ToString(), node.Key, false) == 0)
                {
                    // Setting DoNotSave before Close makes the close drop pending edits instead of
                    // saving them, which is what allows the document to be reopened from the
                    // node's object.
                    document.SaveOnCloseAction = SaveOnCloseAction.DoNotSave;
                    document.Close();
                    ((SqlScriptChildForm)form).Close();
                    if (bReopenDocumentAfterClose)
                    {
                        PackableSqlScript myNewScript = node.ObjectBase as PackableSqlScript;

                        if (null != myNewScript)
                        {
                            SqlScriptChildForm.Create(myNewScript, this.saveDocumentDelegate);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Delegates to MainForm and returns its success flag.
        /// </summary>
        public bool SaveItAll()
        {
            return MainForm.Instance.SavePackageAndDocuments();
        }


        /// <summary>
        /// Returns true only when this node's path is folder-mapped and some non-folder-mapped
        /// child, directly or under PackableFolder children, is in ControlledFiles as controlled,
        /// not deleted and gettable; with considerCheckedOutByAnotherAsNotControlled set, items
        /// checked out by someone else do not count.
        /// </summary>
        protected bool NodeIsAFolderAndContainsControlledItems(ObjectBaseTreeNodeEx node, bool considerCheckedOutByAnotherAsNotControlled)
        {
            // this function used to find controlled file/scripts contained in the source control folder-mapped items or packageitem
            bool isFolderMapped = false;
            string nodeFullPath = null;
            nodeFullPath = node.GetFullPathOfCurrentNode(ref isFolderMapped);


            if (!isFolderMapped)
                return false;

            foreach (UltraTreeNode childNode in node.Nodes)
            {
                // isFolderMapped is reused, so each child call overwrites the value computed for
                // the parent.
                nodeFullPath = (childNode as ObjectBaseTreeNodeEx).GetFullPathOfCurrentNode(ref isFolderMapped);
                if (!isFolderMapped)
                {
                    // this means it is possibly a package or a script
                    bool contained = this.SourceControlHandler.ControlledFiles.ContainsKey(nodeFullPath.ToUpper());
                    if (contained)
                    {
                        ControlledFile currentControlledFile = this.SourceControlHandler.ControlledFiles[nodeFullPath.ToUpper()];
                        if (currentControlledFile.IsControlled && !currentControlledFile.IsDeleted && currentControlledFile.CanBeGotten)
                        {
                            if (considerCheckedOutByAnotherAsNotControlled)
                            {
                                if (!currentControlledFile.IsCheckedOutByOther)
                                    return true;
                            }
                            else
                            {
                                return true;
                            }
                        }

                    }
                }
                
                // Folder children are recursed into whether or not they matched above; the
                // recursive call returns false at once for a folder that is not folder-mapped.
                if ((childNode as ObjectBaseTreeNodeEx).ObjectBase is PackableFolder)
                {
                    bool recursiveResult = this.NodeIsAFolderAndContainsControlledItems(childNode as ObjectBaseTreeNodeEx, considerCheckedOutByAnotherAsNotControlled);
                    if (recursiveResult)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null htNodes means every open script counts as selected, but a modified package then
        /// does not by itself return true; with a table, the package counts only if its key is in
        /// it.
        /// </summary>
        public bool SelectedNodesContainModifiedItems(Hashtable htNodes)
        {
            if (null == this.Package)
                return false;

            if (this.Package.Modified)
            {
                if (htNodes != null && htNodes.ContainsKey(this.Package.Key.ToString()))
                    return true;
            }

            foreach (Form form in MainForm.Instance.MdiChildren)
            {
                if (form is SqlScriptChildForm)
                {
                    PackableSqlScriptOpenDocument document = ((SqlScriptChildForm)form).Document as PackableSqlScriptOpenDocument;

                    if (null == document) 
                        continue;
                    PackableSqlScript thisDocUnderlyingScript = document.Script;
					
                    if (null == thisDocUnderlyingScript) 
                        continue;
					
                    // Defaults to true so that, with no table, every open modified script makes
                    // the result true.
                    bool bContains = true;
					
                    if (htNodes != null) 
                    {
                        if (!htNodes.Contains(thisDocUnderlyingScript.Key.ToString()))
                            bContains = false;
                    }
					
                    if (bContains && document.Modified)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null or empty selection returns true and leaves htNodes untouched; selected nodes that
        /// are not ObjectBaseTreeNodeEx are skipped.
        /// </summary>
        public bool CreateFlatCollectionOfNodesFromSelectedNodes(SelectedNodesCollection selectedNodes, Hashtable htNodes, bool collectScriptsOnly)
        {
            if (null == selectedNodes || selectedNodes.Count == 0)
                return true;

            ObjectBaseCollection temp = new ObjectBaseCollection(selectedNodes.Count);
            for (int index = 0; index < selectedNodes.Count; index++)
            {
                ObjectBaseTreeNodeEx itemNode = selectedNodes[index] as ObjectBaseTreeNodeEx;
                if (itemNode != null)
                {
                    temp.Add(itemNode.ObjectBase);
                }
            }

            return this.CreateFlatCollectionOfNodes(temp, htNodes, collectScriptsOnly);
        }

        /// <summary>
        /// With a null collection the first root node of the tree is used instead. Folders are
        /// added unless collectScriptsOnly, and are always recursed into; scripts are added; other
        /// types are ignored. Keys already present are skipped, so overlapping selections add
        /// nothing twice. For example, selecting folder F and its script S with collectScriptsOnly
        /// true leaves only S's key in the table. htNodes must be non-null once a folder or script
        /// is reached.
        /// </summary>
        public bool CreateFlatCollectionOfNodes(ObjectBaseCollection baseCollection, Hashtable htNodes, bool collectScriptsOnly)
        {
            if (null == baseCollection && this.ultraTree.Nodes.Count > 0)
            {
                baseCollection = new ObjectBaseCollection();
                UltraTreeNodeEx rootNode = this.ultraTree.Nodes[0] as UltraTreeNodeEx;
                ObjectBaseTreeNodeEx rootNodeEx = rootNode as ObjectBaseTreeNodeEx;
                if (rootNodeEx != null)
                {
                    baseCollection.Add(rootNodeEx.ObjectBase);
                }
            }

            if (null == baseCollection || baseCollection.Count == 0)
                return true;

            foreach (ObjectBase objBase in baseCollection)
            {
                if (objBase is PackableFolder)
                {
                    PackableFolder folder = (PackableFolder)objBase;
                    if (!collectScriptsOnly)
                    {

                        if (!htNodes.ContainsKey(folder.Key.ToString()))
                        {
                            htNodes.Add(folder.Key.ToString(), objBase);
                        }
                    }
                    // The recursive result is ignored; this method returns true on every path.
                    this.CreateFlatCollectionOfNodes(objBase.Items, htNodes, collectScriptsOnly);
                }
                else if (objBase is PackableSqlScript)
                {
                    PackableSqlScript script = (PackableSqlScript)objBase;
                    if (!htNodes.ContainsKey(script.Key.ToString()))
                    {
                        htNodes.Add(script.Key.ToString(), objBase);
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Saves the package and documents before a source control command, scoped by htNodes;
        /// returns false when the user cancels or the save fails.
        /// </summary>
        private bool CheckForModifiedItemsAndSaveBeforeSCCOp(Hashtable htNodes, SFCCIManaged.SCCCOMMAND sCCOMMAND)
        {

            bool cardinalityFeasibilityTestNeedsToBeExecuted = true;
            // For a wrapped package the save skips the cardinality feasibility test.
            if (this.Package.Wrapped)
            {
                cardinalityFeasibilityTestNeedsToBeExecuted = false;
            }

            bool updateSCCState = true;
            // For check-in the save is told not to update source control state.
            if (sCCOMMAND == CYDEBEX.SFCCIManaged.SCCCOMMAND.CHECKIN)
                updateSCCState = false;


            // Resets the cursor so the prompt that may follow appears with the normal pointer.
            Cursor.Current = Cursors.Default;
            // Only a check-in with modified items in scope prompts; Cancel returns false before
            // anything is saved.
            if (sCCOMMAND == CYDEBEX.SFCCIManaged.SCCCOMMAND.CHECKIN && this.SelectedNodesContainModifiedItems(htNodes))
            {
                if (MessageBox.Show(this, "Changes to package items must be saved before they can be checked in. Press OK to save all changes and continue with the check-in, or Cancel to abort this operation.", "Confirm",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
                    return false;
            }
            // The save runs for every command, even when nothing in scope was modified.
            bool packageSavedSuccessfully = MainForm.Instance.SavePackageAndDocuments(false, true, htNodes, cardinalityFeasibilityTestNeedsToBeExecuted, updateSCCState);

            return packageSavedSuccessfully;
        }


    }
}
