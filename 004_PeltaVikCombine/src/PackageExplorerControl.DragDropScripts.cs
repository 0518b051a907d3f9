/*
 * Handles drag-and-drop of SQL scripts and folders within the package explorer tree, checking
 * source control before files are touched and moving them afterwards. ValidateDropTargetsSCC walks
 * the dragged subtree and passes each script to ValidateScriptBeforeDragDrop, which builds the
 * drop-folder and current-folder .sql paths, refuses same-folder moves and records paths in
 * dicFileCollectedForPreDragDropValidation. It can also stop at collection or go on to query
 * checkout state and offer check-in. ProcessScriptAfterDragDrop then moves one script on disk, or
 * on a tree-only Move queues a placeholder in nodesToBeDeleted and hides the original node.
 * SetCollisionSolution and ResetNodeTags prepare the Rename/Skip/Overwrite state and rename tags
 * that both path calculations read, and the Close* methods shut editor windows whose scripts were
 * moved or are no longer in the tree.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Configuration;
using System.IO;
using PeltaVik.Packages;
using System.Windows.Forms;
using System.Xml.XPath;
using PeltaVik.Packages.UI;
using Infragistics.Win.UltraWinDock;
using PeltaVik.Combine.Documents;
using PeltaVik.ExecutionPlan;
using PeltaVik.ExecutionPlan.UI;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.Xml.Xsl;
using PeltaVik.UI;
using System.Globalization;
using Infragistics.Win.UltraWinTabControl;
using PeltaVik.CYDEBEX;
using Infragistics.Win.UltraWinTabbedMdi;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraTreeExs;
namespace PeltaVik.Combine
{
    public partial class PackageExplorerControl : BaseUserControl
    {
        /// <summary>
        /// Finishes the drop of one script. With opTypeCreateNewItems it replaces the file under
        /// the drop folder with the script's current file, or with script.Text when that file is
        /// absent. Otherwise, on a Move, it only queues a placeholder node in nodesToBeDeleted.
        /// Returns false when the drop must stop: a same-folder move or a failed source control
        /// query. A true result means continue.
        /// </summary>
        private bool ProcessScriptAfterDragDrop(PackableSqlScript script, string dropFolderName, bool opTypeCreateNewItems, ObjectBaseTreeExDragDropEventArgs eDrop, UltraTreeNode rootNode, Dictionary<string, ObjectBaseTreeNodeEx> nodesToBeDeleted)
        {
            // A null script counts as nothing to do, so the caller's loop carries on rather than
            // aborting.
            if (null == script)
                return true;

            ObjectBase droppedParent = eDrop.DropItem;

            //Calculate current script file name
            bool hasTag = (CollisionSolution.Rename == script.ItemCollisionSolution && null != script.Tag && script.Tag.ToString().Length > 0);

            string scriptFileName;
            // A rename tag replaces the script's name in the drop-folder path only. With Rename,
            // Tag "Orders_1" and drop folder C:\Pkg\Tables, the path is
            // C:\Pkg\Tables\Orders_1.sql. Any other resolution, or an empty Tag such as one
            // cleared by ResetNodeTags, gives C:\Pkg\Tables\<script.Name>.sql.
            if (hasTag)
            {
                scriptFileName = string.Format(CultureInfo.CurrentCulture,
                    "{0}.sql", Path.Combine(dropFolderName, script.Tag.ToString()));
            }
            else
            {
                scriptFileName = string.Format(CultureInfo.CurrentCulture,
                    "{0}.sql", Path.Combine(dropFolderName, script.Name));
            }

            // The script's node must be in the tree with a parent node; both are dereferenced
            // without checks.
            ObjectBaseTreeNodeEx sourceNode = ultraTree.GetNodeByKey(script.Key.ToString()) as ObjectBaseTreeNodeEx;
            ObjectBaseTreeNodeEx sourceParent = sourceNode.Parent as ObjectBaseTreeNodeEx;

            // localParentPath - folder containing the source item.
            string localParentPath = string.Empty;
            // A script sitting directly under the package lives in the package file's folder.
            // Otherwise the folder comes from the rootNode argument, not from sourceParent.
            if (sourceParent.ObjectBase is Package)
            {
                localParentPath = Path.GetDirectoryName(PackageFile);
            }
            else
            {
                localParentPath = FullPathUltraTreeNode(rootNode);
            }

            // This path always uses script.Name, never the rename tag. A renamed script therefore
            // compares its new drop-folder name against its old current-folder name.
            string destinationScriptName = string.Format(CultureInfo.CurrentCulture,
                        "{0}.sql", Path.Combine(localParentPath, script.Name));

            // no need to do anything
            if (string.Compare(destinationScriptName, scriptFileName, true, CultureInfo.CurrentCulture) == 0)
            {
                // The comparison above ignores case, so C:\Pkg\Tables\Orders.sql and
                // c:\pkg\tables\orders.sql count as the same file and the drop is refused.
                System.Windows.Forms.MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                                                                              "Cannot move item. The destination folder is the same as the source folder.{1}{1}{0}",
                                                                              scriptFileName, Environment.NewLine),
                                                                "Cannot Move Item",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Information);
                return false;
            }

            // Keys are upper-cased in the current culture so paths that differ only by case are
            // recorded once. The value keeps the original casing.
            if (scriptFileName.Length > 0 && !itemsCreatedByDragDropOperation.ContainsKey(scriptFileName.ToUpper(CultureInfo.CurrentCulture)))
            {
                itemsCreatedByDragDropOperation.Add(scriptFileName.ToUpper(CultureInfo.CurrentCulture), scriptFileName);
            }

            ObjectBaseTreeNodeEx destNode = null;

            // Dropping on the package itself targets the first top-level tree node. Otherwise the
            // node is looked up from the drop folder path.
            if (droppedParent is Package)
            {
                destNode = (ObjectBaseTreeNodeEx)ultraTree.Nodes[0];
            }
            else
            {
                destNode = FindNodeFromUnwrappedFileName(null, dropFolderName, false);
            }

            // look for a script with the same name in the destination node
            ObjectBaseTreeNodeEx destScriptNode = null;
            // Only the first child script whose name matches case-insensitively is taken. Its key
            // lets the editor for a same-named script in the drop folder be closed along with the
            // dragged script's editor.
            if (null != destNode)
            {
                foreach (ObjectBaseTreeNodeEx node in destNode.Nodes)
                {
                    if (node.ObjectBase is PackableSqlScript &&
                        string.Compare(node.ObjectBase.Name, script.Name, true, CultureInfo.CurrentCulture) == 0)
                    {
                        destScriptNode = node;
                        break;
                    }
                }
            }

            string sourceNodeKey = string.Empty;
            if (null != destScriptNode)
                sourceNodeKey = destScriptNode.Key.ToString();
            // Everything from here touches disk, so source control status is refreshed for both
            // paths first. A failure returns before any file is deleted or written.
            if (opTypeCreateNewItems)
            {
                // need to move file now from one place to the other                            
                MainForm.Instance.UpdateMainStatusPanel(false,
                                                        string.Format(CultureInfo.CurrentCulture,
                                                                      "Retrieving source control status for {0}",
                                                                      script.Name));
                if (!SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(
                                                                                    new string[]
                                                                                        {
                                                                                            scriptFileName,
                                                                                            destinationScriptName
                                                                                        }, false,
                                                                                    MainForm.Instance.Handle))
                {
                    string query = string.Format(CultureInfo.CurrentCulture,
                        "Failed to retrieve source control information for items.{0}Error: {1}",
                        Environment.NewLine,
                        SourceControlHandler.LastError);
                    MessageBox.Show(query,
                                    "Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // The status panel is reset to the shared "Moving Items" text before
                    // returning, as at the normal end of the method.
                    MainForm.Instance.UpdateMainStatusPanel(false, "Moving Items");
                    return false;
                }

                MainForm.Instance.UpdateMainStatusPanel(false, string.Format(CultureInfo.CurrentCulture, "Moving {0}", script.Name));

                // The menu icons and source control tools are rebuilt from the status just
                // queried.
                GetMenuIconStatusForSCCItem();
                MainForm.Instance.UpdateSourceControlTools();

                // This is turning out to be too much work to close the node only... we have to close the document too
                // so close the document, even if it is not dirty
                if (eDrop.DragDropEffect != System.Windows.Forms.DragDropEffects.Copy)
                {
                    // On a Copy the dragged script stays where it is, so its editors stay open.
                    // For any other effect, editors for either the dragged script or the replaced
                    // script are closed with true, the flag CloseForScript calls
                    // closeWithoutSavePropmt.
                    foreach (Form childForm in MainForm.Instance.MdiChildren)
                    {
                        SqlScriptChildForm scriptChildForm = childForm as SqlScriptChildForm;
                        if (null != scriptChildForm)
                        {
                            PackableSqlScriptOpenDocument childDocument = scriptChildForm.Document as PackableSqlScriptOpenDocument;
                            if (null != childDocument)
                            {
                                if ((null != childDocument.Script))
                                {
                                    if ((string.Compare(childDocument.Script.Key.ToString(), script.Key.ToString(), true, CultureInfo.CurrentCulture) == 0) ||
                                        (string.Compare(childDocument.Script.Key.ToString(), sourceNodeKey, true, CultureInfo.CurrentCulture) == 0))
                                    {
                                        scriptChildForm.Close(true);
                                    }
                                }
                            }
                        }
                    }
                }
                
                // delete source if it exists
                if (System.IO.File.Exists(scriptFileName))
                {
                    // get attributes and save it just in case we need to delete this file
                    FileAttributes fileAttrs = File.GetAttributes(scriptFileName);
                    // File.Delete throws on a read-only file, and files under source control are
                    // commonly read-only, so the attribute is cleared first.
                    bool readOnly = (fileAttrs & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

                    // set its attributes to normal if it is still there. 
                    if (readOnly)
                    {
                        System.IO.File.SetAttributes(scriptFileName, FileAttributes.Normal);
                    }

                    // delete the source                  
                    System.IO.File.Delete(scriptFileName);
                }

                // The drop folder may not exist yet, for example for a nested folder inside a
                // dragged folder. Writing or copying into it would fail without this.
                if (!System.IO.Directory.Exists(Path.GetDirectoryName(scriptFileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(scriptFileName));
                }


                // ok, now we have to save it locally, either use the text from the source location, 
                // if there is one, or use the text from the script object
                if (System.IO.File.Exists(destinationScriptName))
                {
                    // File.Copy without overwrite throws when the target exists. The delete above
                    // makes sure it does not.
                    System.IO.File.Copy(destinationScriptName, scriptFileName);

                    if (System.IO.File.Exists(scriptFileName))
                    {
                        // A copy keeps the source's attributes, so a read-only source would leave
                        // a read-only copy. Resetting to Normal keeps the new file editable.
                        System.IO.File.SetAttributes(scriptFileName, FileAttributes.Normal);
                    }

                }
                else
                {
                    // With no file at the current location, the in-memory text becomes the file
                    // content.
                    IO.EncodedFile.WriteText(scriptFileName, script.Text);
                }

                // Update the script and document, we are already setting file attribs
                ValidateReadOnlyStatusOfLockedFile(scriptFileName); //updates script.IsLocked and UniqueKey, also refreshes form title
                
                // Missed a few... need to update the script marking it 'not modified'
                script.Modified = false;
            }
            else
            {
                // move means delete local only, if that event was "move"
                if (DragDropEffects.Move == eDrop.DragDropEffect)
                {
                    // This runs only for a Move without file creation. The placeholder records the
                    // current-folder path in both its Tag and its node Tag, and stores
                    // ConcatenateParentNames(rootNode) as its Text.
                    if (!nodesToBeDeleted.ContainsKey(script.Key.ToString()))
                    {
                        ObjectBaseTreeNodeEx copySource = new ObjectBaseTreeNodeEx();

                        PackableSqlScript sourceScript = new PackableSqlScript();

                        sourceScript.Tag = destinationScriptName;
                        sourceScript.Text = ConcatenateParentNames(rootNode);
                        copySource.ObjectBase = sourceScript;
                        copySource.Tag = destinationScriptName;

                        //restore packageTreeNode if operation is cancelled by user
                        nodesToBeDeleted.Add(sourceScript.Key.ToString(), copySource);

                        // mark this one as 'not visible' so the main loop that processes for errors will stop
                        // processing this
                        UltraTreeNode lastNode = ultraTree.GetNodeByKey(script.Key.ToString());
                        if (lastNode != null)
                            lastNode.Visible = false;

                    }
                }
            }

            // Both success paths end here and reset the status panel to "Moving Items", matching
            // the failure path above.
            MainForm.Instance.UpdateMainStatusPanel(false, "Moving Items");
            return true;
        }

        /// <summary>
        /// Items resolved as Skip or Overwrite are never moved or validated; the drop keeps
        /// the existing item.
        /// </summary>
        private bool SkipDragDrop(ObjectBaseTreeNodeEx node)
        {
            // Rename and every other resolution let the item through.
            return (CollisionSolution.Skip == node.ObjectBase.ItemCollisionSolution || CollisionSolution.Overwrite == node.ObjectBase.ItemCollisionSolution);
        }

        /// <summary>
        /// Validates a dragged subtree depth-first and stops at the first script that fails,
        /// returning false. Nested folder names are appended to dropFolderName, but the root's own
        /// name is not. With drop folder D:\Pkg\Views and a child folder Sub holding script A, A is
        /// checked against D:\Pkg\Views\Sub\A.sql. Children that are neither folders nor scripts
        /// are ignored.
        /// </summary>
        bool ValidateDropTargetsSCC(ObjectBaseTreeNodeEx rootNode, string dropFolderName, bool compareSourceTarget, bool validateThatTargetNotCheckedOutByOther, DragDropEffects dragDropEffect, bool collectFileNamesOnly)
        {
            // A Skip or Overwrite root excludes its whole subtree.
            if (SkipDragDrop(rootNode)) return true;

            PackableSqlScript script=null; ;
            // It the current node is a script (End of recursion)
            if (rootNode.ObjectBase is PackableSqlScript)
            {
                // When a single script is dragged, its tree parent is passed as the folder used
                // for its current path.
                script = rootNode.ObjectBase as PackableSqlScript;
                return ValidateScriptBeforeDragDrop(script, dropFolderName, rootNode.Parent, compareSourceTarget, validateThatTargetNotCheckedOutByOther, dragDropEffect, rootNode, collectFileNamesOnly);
            }
            else
            {
                // Skipped children are left out together with everything beneath them.
                foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
                {
                    if (SkipDragDrop(node)) continue;
                    if (node.ObjectBase is PackableFolder)
                    {
                        PackableFolder folder = node.ObjectBase as PackableFolder;
                        if (null == folder)
                            continue;

                        string folderName = Path.Combine(dropFolderName, folder.Name);                        
                        if (!ValidateDropTargetsSCC(node, folderName, compareSourceTarget, validateThatTargetNotCheckedOutByOther, dragDropEffect, collectFileNamesOnly))
                            return false;
                    }
                    else
                    {
                        if (node.ObjectBase is PackableSqlScript)
                        {
                            script = node.ObjectBase as PackableSqlScript;
                            if (!ValidateScriptBeforeDragDrop(script, dropFolderName, rootNode, compareSourceTarget, validateThatTargetNotCheckedOutByOther, dragDropEffect, node, collectFileNamesOnly))
                                return false;
                        }
                    }
                }
            }
            
            // An empty folder, or one whose children were all skipped, validates as true.
            return true;
        }

        /// <summary>
        /// Applies one collision resolution to every node in the subtree, nested folders included,
        /// and finally to the root. The root and each child must have an ObjectBase, because these
        /// are assigned without null checks.
        /// </summary>
        private void SetCollisionSolution(ObjectBaseTreeNodeEx rootNode, CollisionSolution collisionSolution)
        {
            if (null == rootNode)
                return;

            foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
            {
                if (null != node)
                {
                    if (node.ObjectBase is PackableFolder)
                    {
                        SetCollisionSolution(node, collisionSolution);
                    }

                    // A folder's own resolution is set after the recursion into its children.
                    node.ObjectBase.ItemCollisionSolution = collisionSolution;
                }
            }

            // Setting the root last means SkipDragDrop on the root reflects the new value.
            rootNode.ObjectBase.ItemCollisionSolution = collisionSolution;
            
        }

        /// <summary>
        /// Clears rename tags across the subtree, root included. Once Tag is an empty string,
        /// hasTag in both path calculations is false and scripts fall back to script.Name.
        /// </summary>
        private void ResetNodeTags(ObjectBaseTreeNodeEx rootNode)
        {
            if (null == rootNode)
                return;

            foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
            {
                if (null != node)
                {
                    if (node.ObjectBase is PackableFolder)
                    {
                        ResetNodeTags(node);
                    }

                    // The tree node's Tag and the ObjectBase's Tag are both cleared. The script
                    // path calculation reads only the ObjectBase's Tag.
                    node.Tag = string.Empty;
                    if (null != node.ObjectBase)
                    {
                        node.ObjectBase.Tag = string.Empty;
                    }
                }
            }

            rootNode.Tag = string.Empty;
            if (null != rootNode.ObjectBase)
            {
                rootNode.ObjectBase.Tag = string.Empty;
            }
            
        }

        /// <summary>
        /// Pre-drop check for one script. It builds the same two paths as
        /// ProcessScriptAfterDragDrop, optionally refuses a same-folder move, and records paths for
        /// a later batch query. It can stop after collecting, or check checkout state and offer a
        /// check-in. Returns false when the drop must stop.
        /// </summary>
        private bool ValidateScriptBeforeDragDrop(PackableSqlScript script, string dropFolderName, UltraTreeNode rootNode, bool compareSourceTarget, bool validateThatTargetNotCheckedOutByOther, DragDropEffects dragDropEffect, ObjectBaseTreeNodeEx node, bool collectFileNamesOnly)
        {
            bool hasTag = (CollisionSolution.Rename == script.ItemCollisionSolution && null != script.Tag && script.Tag.ToString().Length > 0);

            string scriptFileName;
            if (hasTag)
            {
                scriptFileName = string.Format(CultureInfo.CurrentCulture,
                    "{0}.sql", Path.Combine(dropFolderName, script.Tag.ToString()));
            }
            else
            {
                scriptFileName = string.Format(CultureInfo.CurrentCulture, 
                    "{0}.sql", Path.Combine(dropFolderName, script.Name));                
            }

            // The node lookup runs by script key, so the script must be in the tree with a parent
            // node. The parent only decides the package-root case; otherwise rootNode supplies the
            // folder.
            ObjectBaseTreeNodeEx newNode = ultraTree.GetNodeByKey(script.Key.ToString()) as ObjectBaseTreeNodeEx;

            ObjectBaseTreeNodeEx parentNode = newNode.Parent as ObjectBaseTreeNodeEx;
            string localParentPath = string.Empty;
            if (parentNode.ObjectBase is Package)
            {
                localParentPath = Path.GetDirectoryName(PackageFile);
            }
            else
            {
                localParentPath = FullPathUltraTreeNode(rootNode);
            }

            string destinationFileName = string.Format(CultureInfo.CurrentCulture,
                                                   "{0}.sql", Path.Combine(localParentPath, script.Name));

            // With compareSourceTarget false, a same-folder move is not reported here.
            if (compareSourceTarget && string.Compare(scriptFileName, destinationFileName, true, CultureInfo.CurrentCulture) == 0)
            {
                System.Windows.Forms.MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                                                                              "Cannot move '{0}'. The destination folder is the same as the source folder.",
                                                                              script.Name), "Cannot Move Item",
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Information);

                return false;
            }

            // Without an open source control project, only the same-folder check applies and
            // nothing is collected.
            if (!SourceControlHandler.ProjectOpen)
            {
                return true;
            }

            // The current-folder path is always collected. Keys use ToUpper() with the current
            // culture, so case variants collapse into one entry.
            if (!dicFileCollectedForPreDragDropValidation.ContainsKey(destinationFileName.ToUpper()))
            {
                dicFileCollectedForPreDragDropValidation.Add(destinationFileName.ToUpper(), destinationFileName);
            }

            if (validateThatTargetNotCheckedOutByOther &&
                !dicFileCollectedForPreDragDropValidation.ContainsKey(scriptFileName.ToUpper()))
            {

                // The drop-folder path is collected only when the target's checkout state is to be
                // checked.
                dicFileCollectedForPreDragDropValidation.Add(scriptFileName.ToUpper(), scriptFileName);
                
            }

            // In collect-only mode no source control state is read and no dialog is shown.
            if (collectFileNamesOnly)
            {
                return true;
            }

            string[] srcControlFile;
            // srcControlFile lists the paths refreshed after a successful check-in below. It holds
            // both paths when the target is checked, otherwise only the current-folder path.
            if (validateThatTargetNotCheckedOutByOther)
            {
                srcControlFile = new string[] {scriptFileName, destinationFileName};
            }
            else
            {
                // For a Copy without target checks, no further source control checks are made.
                if (dragDropEffect == DragDropEffects.Copy)
                {
                    return true;
                }
                srcControlFile = new string[] {destinationFileName};
            }
            //test if there is an item in a separate location with the same name

            if (validateThatTargetNotCheckedOutByOther &&
                SourceControlHandler.ControlledFiles != null &&
                SourceControlHandler.ControlledFiles.ContainsKey(scriptFileName.ToUpper()))
            {
                // An existing drop-folder file checked out by another user needs explicit consent.
                // The default button is No, and No cancels the drop.
                ControlledFile cf = SourceControlHandler.ControlledFiles[scriptFileName.ToUpper()];
                if (cf.IsControlled && cf.IsCheckedOutByOther)
                {
                    if (System.Windows.Forms.MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                       "Checked out items cannot be renamed by source control provider. The item '{0}' already exists in folder '{1}'and is checked out by another user. " +
                       "If you continue with the change, {0} will no longer appear to be under source control.{2}Do you want to continue and change only the local item(s)?",
                       script.Name, Path.GetFileNameWithoutExtension(Path.GetDirectoryName(scriptFileName)), Environment.NewLine),
                                                          "Cannot Move Item",
                                                          MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.Question,
                                                          MessageBoxDefaultButton.Button2) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            // The current-folder file is checked only when its status is known. A file that is
            // controlled and checked out by another user passes both branches below and is
            // accepted.
            if (SourceControlHandler.ControlledFiles != null && SourceControlHandler.ControlledFiles.ContainsKey(destinationFileName.ToUpper()))
            {
                ControlledFile cf = SourceControlHandler.ControlledFiles[destinationFileName.ToUpper()];
                if (!cf.IsControlled || !cf.IsCheckedOutByOther)
                {
                    // When the provider can delete without checkout and the user holds the file, a
                    // Yes/No/Cancel prompt with default No appears. Cancel stops the drop, No
                    // continues without checking in, and Yes checks in first.
                    if (!SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete && cf.IsControlled && cf.IsCheckedOutByMe)
                    {

                        DialogResult dlg = System.Windows.Forms.MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                                                                                                   "Item {0} in folder {1} is checked out by you. Do you want to check the item in before moving it?",
                            script.Name, Path.GetFileNameWithoutExtension(Path.GetDirectoryName(destinationFileName)), Environment.NewLine),
                                                                                                   "Item is Checked Out",
                                                                                                   MessageBoxButtons.
                                                                                                       YesNoCancel,
                                                                                                   MessageBoxIcon.
                                                                                                       Question,
                                                                                                   MessageBoxDefaultButton.
                                                                                                       Button2);
                        if (dlg == DialogResult.Cancel)
                        {
                            return false;
                        }
                        else if (dlg == DialogResult.Yes)
                        {
                            bool scLocked = false;
                            MainForm.Instance.UpdateMainStatusPanel(false, "Checking item in");
                            // A failed check-in stops the drop after resetting the status panel to
                            // "Ready".
                            if (!SourceControlHandler.SccCheckinManaged(new string[] {destinationFileName},
                                                                        "checkin before drop", false, ref scLocked, MainForm.Instance.Handle))
                            {
                                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                                System.Windows.Forms.MessageBox.Show(this, string.Format(CultureInfo.CurrentCulture,
                                                                              "Failed to check in item.{0}{0}{1}", 
                                                                              Environment.NewLine,
                                                                              destinationFileName),
                                                                "Combine", 
                                                                System.Windows.Forms.MessageBoxButtons.OK,
                                                                System.Windows.Forms.MessageBoxIcon.Warning);
                                return false;
                            }

                            MainForm.Instance.UpdateMainStatusPanel(false,
                                                                    "Updating source control status of the item");
                            // The result of this refresh is not checked. The tree update is ended
                            // if one is pending, and the menu icons are rebuilt from the new
                            // status.
                            SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(srcControlFile, false,
                                                                                          MainForm.Instance.Handle);

                            if (ultraTree.IsUpdating)
                            {
                                ultraTree.EndUpdate();
                            }
                            GetMenuIconStatusForSCCItem();
                        }
                    }
                    else if (SourceControlHandler.ProviderRequiresItemToBeCheckedOutBeforeDelete && cf.IsControlled && !cf.IsCheckedOutByMe)
                    {

                        // Providers that require checkout before delete block the drop when the
                        // user does not hold the file, whether it is unchecked out or checked out
                        // by someone else.
                        string msg = string.Format(CultureInfo.CurrentCulture,
                                                                  "The {0} provider requires that all items be checked out before they can be removed. Please check out the items before moving them.",
                            SourceControlSettings.Instance.SelectedSCCProviderName);

                        System.Windows.Forms.MessageBox.Show(MainForm.Instance, msg, "Combine",
                                                         MessageBoxButtons.OK, MessageBoxIcon.Information);
                        MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                        return false;
                    }
                }
            }

            // Every path that reaches here passed all checks.
            MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            return true;
        }

        /// <summary>
        /// Closes the editor for each script in the subtree, and for the root itself if it is a
        /// script, by calling CloseForScript with false. Folders are searched recursively.
        /// </summary>
        void CloseOrphanedSqlScriptChildForms(ObjectBaseTreeNodeEx rootNode)
        {
            if (null == rootNode)
                return;

            foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
            {
                if (null != node)
                {
                    if (node.ObjectBase is PackableFolder)
                    {
                        CloseOrphanedSqlScriptChildForms(node);
                    }
                    else if (node.ObjectBase is PackableSqlScript)
                    {
                        CloseForScript(node, false);
                    }
                }
            }

            // A single dragged script has no children, so its own editor is handled here.
            if (rootNode.ObjectBase is PackableSqlScript)
            {
                CloseForScript(rootNode, false);
            }
        }

        /// <summary>
        /// Closes the first editor whose document script key matches the node key ignoring case,
        /// passing the flag through, and returns true. Returns false when no editor matches. Node
        /// keys are expected to equal script.Key.ToString(), the same key used for tree lookups
        /// elsewhere in this file.
        /// </summary>
        private bool CloseForScript(ObjectBaseTreeNodeEx node, bool closeWithoutSavePropmt)
        {
            foreach (Form childForm in MainForm.Instance.MdiChildren)
            {
                SqlScriptChildForm scriptChildForm = childForm as SqlScriptChildForm;
                if (null != scriptChildForm)
                {
                    PackableSqlScriptOpenDocument childDocument = scriptChildForm.Document as PackableSqlScriptOpenDocument;
                    if (null != childDocument)
                    {
                        if ((null != childDocument.Script))
                        {
                            if (string.Compare(childDocument.Script.Key.ToString(), node.Key.ToString(), true,
                                               CultureInfo.CurrentCulture) == 0)
                            {
                                scriptChildForm.Close(closeWithoutSavePropmt);
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private void CloseOrphanedSqlScriptWindows()
        {
            // Uses false for the close flag.
            bool closeWithoutSavePropmt = false;
            CloseOrphanedSqlScriptWindows(closeWithoutSavePropmt);
        }

        /// <summary>
        /// Sweeps every open script editor and closes those left behind by tree changes. Editors
        /// whose script key finds no tree node, or finds a node whose key differs ignoring case,
        /// are closed with the given flag.
        /// </summary>
        private void CloseOrphanedSqlScriptWindows(bool closeWithoutSavePropmt)
        {
            foreach (Form childForm in MainForm.Instance.MdiChildren)
            {
                SqlScriptChildForm scriptChildForm = childForm as SqlScriptChildForm;
                if (null != scriptChildForm)
                {
                    PackableSqlScriptOpenDocument theDoc = scriptChildForm.Document as PackableSqlScriptOpenDocument;
                    if (null != theDoc && null != theDoc.Script)
                    {
                        UltraTreeNodeEx nodeInTree = ultraTree.GetNodeByKey(theDoc.Script.Key.ToString()) as UltraTreeNodeEx;

                        if (null == nodeInTree)
                        {
                            scriptChildForm.Close(closeWithoutSavePropmt);
                        }
                        else
                        {
                            ObjectBaseTreeNodeEx nodeInTreeEx = nodeInTree as ObjectBaseTreeNodeEx;
                            if (string.Compare(nodeInTreeEx.Key, theDoc.Script.Key.ToString(), true, CultureInfo.CurrentCulture) != 0)
                            {
                                scriptChildForm.Close(closeWithoutSavePropmt);
                            }
                            else
                            {
                              // close the form if the document manager has no form for its document
                              Form parentForm = DocumentManager.Instance.GetForm(scriptChildForm.Document);
                              if (null == parentForm )
                              {
                                 // This branch calls the parameterless Close, so the
                                 // closeWithoutSavePropmt argument does not apply here.
                                 scriptChildForm.Close();
                              }
                            }
                        }
                    }
                }
            }

        }
    }
}
