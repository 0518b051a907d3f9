using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using System.IO;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;
using log4net;
using PeltaVik.Diagnostics;

using PeltaVik.ObjectBrowser;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using ICU = PeltaVik.CYDEBEX;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.Packages.UI;
using PeltaVik.Containers;
using PeltaVik.Packages;
using PeltaVik.Combine.Documents;
using PeltaVik.UI;
using PeltaVik.Harvest.Engine;
using PeltaVik.IO;

namespace PeltaVik.Combine
{
    public partial class PackageExplorerControl : BaseUserControl
    {
        //BEGIN: Utility functions

        public bool ValidateNameChange_SCC_UNwrapped_Script(string newScriptName, PackableSqlScript script, ObjectBaseTreeNodeEx node)
        {
            // The stored name has no extension, so the script's extension is appended before
            // building the target path.
            newScriptName = String.Format("{0}{1}", newScriptName, script.Extension);

            string fullPathToOldFileName = String.Empty;
            string packageFolder = FullPathToUnwrappedNode(script.Parent);

            // For a script whose parent is a package, the file lives in the folder that contains
            // the package path, not under that path itself.
            if (script.Parent is Package)
            {
                packageFolder = Path.GetDirectoryName(packageFolder);
            }

            string fullPathToNewFileName = Path.Combine(packageFolder, newScriptName);

            bool remove = false;
            bool update = true;
            bool isNewScript = false;    //used to create the file in the event we are renaming the new script
            bool overwriteConfirmed = false;
            bool updatingWrappedListForm = false;
            SqlScriptChildForm sc = null;

            try
            {
                // This variable is reused to determine if we should save
                // changes the file
                bool scxIsActive = SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen;
                bool newScriptRenameRequiresSCCScriptRenameOnly = false;

                if (node.ObjectBase.Tag != null)
                {

                    // "new_keepedit" is normalised to "new" here, so a script the user kept
                    // editing is still treated as unsaved and gets created.
                    if (String.Compare(node.ObjectBase.Tag.ToString(), "new_keepedit", true) == 0)
                    {
                        node.ObjectBase.Tag = "new";
                    }

                    if (String.Compare(node.ObjectBase.Tag.ToString(), "new", true) == 0)
                    {
                        // This variable is reused to determine if the file is
                        // being copied because the item has not yet been saved
                        // to the file system
                        isNewScript = true;
                    }
                }

                string scxMoveActionName;

                // For a new script the old path stays empty, so the same-name shortcut below never
                // applies to it.
                if (isNewScript)
                {
                    scxMoveActionName = "create";
                }
                else
                {
                    scxMoveActionName = "rename";
                    fullPathToOldFileName = FullPathToUnwrappedNode(script);
                }

                //if the old and new names are the same do nothing
                bool doNothing = String.Compare(fullPathToOldFileName, fullPathToNewFileName, true) == 0;
                // For a rename to the same path, ignoring case, nothing moves. Source control
                // status is only refreshed.
                if (!isNewScript && doNothing)
                {
                    if (scxIsActive)
                    {
                        SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { fullPathToNewFileName }, false, MainForm.Instance.Handle);
                        GetMenuIconStatusForSCCItem();
                    }
                    return true;
                }

                // This flag is set before any validation, so it stays set even when the rename is
                // later refused.
                scriptNodeNameWasModifiedByUser = true;

                string tempFile = String.Empty;
                //if an a file already exists on the file system at the new file location, and
                //we just want to overwrite that file say Yes otherwise say No.
                bool fileAtNewPathExists = File.Exists(fullPathToNewFileName);

                // A folder with the target name blocks the rename, because the file could not be
                // created there.
                if (Directory.Exists(fullPathToNewFileName))
                {
                    string message = String.Format("A folder with the same name already exists in the file system. Please choose a different name.{0}{0}{1}",
                    System.Environment.NewLine, fullPathToNewFileName);

                    MessageBox.Show(message, "Error Renaming File", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Find the form where this rename operaiton is taking place
                foreach(Form child in MainForm.Instance.MdiChildren)
                {
                    SqlScriptChildForm scf = child as SqlScriptChildForm;
                    // The open editor for the old file is found. If it has unsaved changes, it
                    // must be saved first, or the rename is cancelled. Its form is kept for the
                    // undo-checkout case further down.
                    if(scf != null && scf.Document is PackableSqlScriptOpenDocument && scf.Document != null)
                    {
                        PackableSqlScriptOpenDocument editor = scf.Document as PackableSqlScriptOpenDocument;
                        if (editor.Script != null && String.Compare(editor.Script.FullPath, fullPathToOldFileName, true) == 0)
                        {
                            updatingWrappedListForm = true;
                            sc = scf;
                            if (!scf.Document.Modified)
                            {
                                break;
                            }
                            scf.Focus();
                            DialogResult result = MessageBox.Show("The file has changed and must be saved before it can be renamed. Would you like to save it now?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (result == DialogResult.No)
                            {
                                return false;
                            }

                            scf.SaveFile();

                            break;
                        } 
					}
				}

                // Determine if the user is blind-renaming a controlled file - one that they have not refreshed locally since last saving it
                // against the current status in source control of the file.
                // Remember, ObjectBase unwrapping is designed to remove the extension of the prior version of the name. Therefore fullPath + extension is the OldFullFileName for the item. Here fullPathToOldFileName is the old file name.
                ObjectBaseTreeNodeEx childNode = FindNodeFromUnwrappedFileName(null, fullPathToOldFileName);
                // Source control is consulted only for a new script, or when a tree node still
                // maps to the old file name. Otherwise the plain file-system steps below run on
                // their own.
                if (childNode != null || isNewScript)
                {
                    // ControlledFiles is keyed by upper-cased full path, so every lookup must
                    // upper-case the path as well.
                    if (scxIsActive && SourceControlHandler.ControlledFiles != null && SourceControlHandler.ControlledFiles.ContainsKey(fullPathToOldFileName.ToUpper()))
                    {
                        // The user is blind-renaming the file and it is currently not in sync with source control:
                        ICU.ControlledFile cf = SourceControlHandler.ControlledFiles[fullPathToOldFileName.ToUpper()];

                        // If the new script is a checked out item, then we don't
                        // need to handle it as part of the source control
                        // rename, we need to move the file on the file system
                        // and the checkout can be garbage collected when we
                        // check the item in.
                        bool newFileIsCheckedOut = !isNewScript && cf != null && cf.IsControlled && (cf.IsCheckedOutByMe || cf.CanBeCheckedOut);

                        // A file checked out by another user cannot be renamed. This is refused
                        // before any file is touched.
                        if (!isNewScript && (cf != null) && cf.IsControlled && cf.IsCheckedOutByOther)
                        {
                            MessageBox.Show(this, String.Format("This item cannot be renamed in source control because it is checked out by another user.{0}{0}{1}", System.Environment.NewLine, fullPathToOldFileName),
                                "Cannot rename item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            GetMenuIconStatusForSCCItem();
                            return false;
                        }

                        MainForm.Instance.UpdateMainStatusPanel(false, "Retrieving new item status from source control");
                        // The status of the target path is refreshed first, so the following
                        // checks see current source control state for the new name.
                        if (!SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { fullPathToNewFileName }, false, MainForm.Instance.Handle))
                        {
                            string msg = String.Format("Failed to retrieve source control information for the new item.{0}Error: {2}{0}{0}{1}",
                                System.Environment.NewLine, fullPathToNewFileName, SourceControlHandler.LastError);
                            MessageBox.Show(msg, "Error Renaming File", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }

                        GetMenuIconStatusForSCCItem();
                        MainForm.Instance.UpdateSourceControlTools();
                        ICU.ControlledFile newSccFile = null;

                        if (SourceControlHandler.ControlledFiles.ContainsKey(fullPathToNewFileName.ToUpper()))
                        { 
                           newSccFile = SourceControlHandler.ControlledFiles[fullPathToNewFileName.ToUpper()];
                        }

                        bool itemAlreadyExistsInSCCAndIsCheckedOutByAnother = false;
                        // For a rename this is a hard stop. For a new script the user may choose
                        // to adopt the existing controlled item instead.
                        if (newSccFile != null && newSccFile.IsControlled && newSccFile.IsCheckedOutByOther)
                        {
                            if (!isNewScript)
                            {
                                string msg = String.Format("Cannot {2} the item. New item exists in source control and is checked out by another user.{0}{0}{1}",
                                    System.Environment.NewLine, fullPathToNewFileName, scxMoveActionName);
                                MessageBox.Show(msg, "Error Renaming File", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return false;
                            }
                            else
                            {
                                string msg = String.Format("An item with the same name already exists in source control and is checked out by another user. If you continue, this item will automatically assume the identity of the item under source control. Do you wish to proceed anyway?{0}{0}{1}",
                                    System.Environment.NewLine, fullPathToNewFileName, scxMoveActionName);
                                if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                {
                                    // The tag goes back to "new_keepedit" so that the next attempt
                                    // resets it to "new" and is still treated as a create.
                                    if (isNewScript)
                                    {
                                        node.ObjectBase.Tag = "new_keepedit";
                                    }
                                    return false;
                                }
                                itemAlreadyExistsInSCCAndIsCheckedOutByAnother = true;
                            }
                        }

                        // When the target already exists in source control, the local file simply
                        // takes on that identity. Reference updates are skipped, and remove is
                        // set.
                        if (!newFileIsCheckedOut && newSccFile != null && newSccFile.IsControlled && !newSccFile.IsDeleted)
                        {
                            if (!itemAlreadyExistsInSCCAndIsCheckedOutByAnother)
                            {
                                string msg = String.Format("There already exists an item with the same name under source control. If you continue, this item will automatically assume the identity of the item under source control. Do you wish to proceed anyway?{0}{0}{1}",
                                    System.Environment.NewLine, fullPathToNewFileName);
                                if (MessageBox.Show(msg, "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                                {
                                    if (isNewScript)
                                    {
                                        node.ObjectBase.Tag = "new_keepedit";
                                    }
                                    return false;
                                }
                            }

                            update = false;     // Don't need to update all references
                            remove = true;      // Remove existing items

                            // The local file that matches the new name must be cleared before this rename operation can continue:
                            if (File.Exists(fullPathToNewFileName))
                            {
                                //if we don't have the checked out item, we need to silently
                                //remove the old version from the file system
                                if (!newSccFile.IsCheckedOutByMe || !SourceControlHandler.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally)
                                {
                                    try
                                    {
                                        File.SetAttributes(fullPathToNewFileName, FileAttributes.Normal);
                                        File.Delete(fullPathToNewFileName);
                                    }
                                    catch (Exception ex)
                                    {
                                        Lawg.StdExceptionProcessing(String.Format("Failed to remove old version of the item '{0}' from the file system.", fullPathToNewFileName), this, log, ex);
                                    }
                                }

                                //if we have the checked out item but we undo checkouts silently
                                //move the code to the correct file location, and remove the
                                //command from the MDI window so it does not attempt to save itself
                                if (File.Exists(fullPathToNewFileName) && 
                                    newSccFile.IsCheckedOutByMe && 
                                    SourceControlHandler.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally &&
                                    updatingWrappedListForm &&
                                    sc != null &&
                                    null != sc.Document)
                                {
                                    File.SetAttributes(fullPathToNewFileName, FileAttributes.Normal);
                                    File.Delete(fullPathToNewFileName);
                                    File.Copy(fullPathToOldFileName, fullPathToNewFileName);
                                }
                            }

                            // Copy the local file to the new name
                            if (!File.Exists(fullPathToNewFileName) && File.Exists(fullPathToOldFileName))
                            {
                                string dirPath = Path.GetDirectoryName(fullPathToNewFileName);
                                if (!Directory.Exists(dirPath))
                                {
                                    Directory.CreateDirectory(dirPath);
                                }

                                File.Copy(fullPathToOldFileName, fullPathToNewFileName);

                                if (newSccFile.IsControlled && !newSccFile.IsCheckedOut && !newSccFile.IsDeleted && !newSccFile.IsLocked && File.Exists(fullPathToNewFileName))
                                {
                                    File.SetAttributes(fullPathToNewFileName, FileAttributes.ReadOnly);
                                }

                                // The original file can now really be removed:
                                try
                                {
                                    if (File.Exists(fullPathToOldFileName))
                                    {
                                        File.SetAttributes(fullPathToOldFileName, FileAttributes.Normal);
                                        File.Delete(fullPathToOldFileName);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Lawg.StdExceptionProcessing(String.Format("Failed to remove old version of the item '{0}' from the file system.", fullPathToOldFileName), this, log, ex);
                                }
                            }

                            // If no local file exists at the target yet, the latest version is
                            // fetched from source control. A failed get aborts the rename.
                            if (!File.Exists(fullPathToNewFileName))
                            {
                                if (!newSccFile.IsCheckedOutByMe || !SourceControlHandler.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally)
                                {
                                    if (!SourceControlHandler.SccGetSingleFile(fullPathToNewFileName, MainForm.Instance.Handle))
                                    {
                                        string msg = String.Format("Failed to get the latest version of the item from source control.{0}Error: {2}{0}{0}{1}",
                                            System.Environment.NewLine, fullPathToNewFileName, SourceControlHandler.LastError);
                                        MessageBox.Show(msg, "Error Renaming File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        return false;
                                    }
                                }
                            }
                        }

                        // If the file already exists and not under source control we want to move it
                        // to a temp location otherwise talking to source control will result in an
                        // error
                        if (fileAtNewPathExists && !(newSccFile != null && newSccFile.IsControlled))
                        {
                            if (File.Exists(fullPathToOldFileName))
                            {
                                // However, confirm where the newly specified file is currently being used to make sure the
                                // person is OK overwriting it:
                                if (!PromptToOverwriteExistingFile(fullPathToNewFileName))
                                {
                                    return false;
                                }
                                else
                                {
                                    overwriteConfirmed = true;
                                }
                            }
                            else
                            {
                               fileAtNewPathExists = false;
                            }
                        }

                        // User is blind-renaming a controlled script. Prompt them to see if they want SCC to be updated to reflect the change. Strongly recommended...
                        if (newFileIsCheckedOut && MessageBox.Show(this, String.Format("The item will be renamed on the local file system. Would you like to rename it in source control as well? (This is strongly recommended). If you choose Yes, check in the package as soon as possible so that other users will be informed of the name change. If you choose No, the local file will no longer be associated with the source control copy.", System.Environment.NewLine), "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Rename through source control explicitly, and force that location to be the version we want:
                            MainForm.Instance.UpdateMainStatusPanel(false, "Renaming Item in Source Control");

                            // The existing controlled item at the new name has to be deleted from
                            // source control before the rename can take its place. If the delete
                            // fails, the user can still go on.
                            if ((newSccFile != null) && newSccFile.IsControlled)
                            {
                                string msg = String.Format("New item exists in source control. In order to rename this item, existing item must be deleted from source control. Would you like to delete the item from source control?{0}{0}{1}", System.Environment.NewLine, fullPathToNewFileName);
                                if(MessageBox.Show(msg, "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                                {
                                    return false;
                                }

                                if (!SourceControlHandler.SccRemoveManaged(new string[] { fullPathToNewFileName }, MainForm.Instance.Handle))
                                {
                                    if (MessageBox.Show(this, String.Format("Failed to delete existing item from source control.{0}Error: {1}{0}Would you like to cancel the rename of package item?{0}{0}{2}", System.Environment.NewLine, SourceControlHandler.LastError, fullPathToNewFileName),
                                        "Failed to Rename Item", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                    {
                                        return false;
                                    }
                                }
                            }

                            if (!SourceControlHandler.SccRenameManaged(fullPathToOldFileName, fullPathToNewFileName, true, MainForm.Instance.Handle))
                            {
                                int lastError = SourceControlHandler.LastErrorNumber;
                                // These error numbers from the source control rename do not cancel
                                // the operation. Instead, the local step later falls back to copy,
                                // add the new file, then remove the old one, rather than doing a
                                // plain move.
                                if (lastError == -3 || 
                                    lastError == -15 || 
                                    lastError == -14 || 
                                    lastError == -16)
                                {
                                    newScriptRenameRequiresSCCScriptRenameOnly = true;
                                }
                                else if (MessageBox.Show(this, String.Format("Failed to rename package item in source control.{0}Error: {1}{0}Would you like to cancel renaming of package item?{0}{0}{2}", System.Environment.NewLine, SourceControlHandler.LastError, fullPathToOldFileName),
                                    "Failed to Rename Item", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                {
                                    return false;
                                }
                            }
                            remove = true; //file exists in source control and on the file system
                        }
                    }
                }
                
                if (File.Exists(fullPathToNewFileName))
                {
                    // This is the overwrite prompt for cases the source control branch did not
                    // handle, such as source control being inactive or the file being
                    // uncontrolled.
                    if (!remove && fileAtNewPathExists && !overwriteConfirmed)
                    {
                        if (File.Exists(fullPathToOldFileName))
                        {
                            if (!PromptToOverwriteExistingFile(fullPathToNewFileName))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            fileAtNewPathExists = false;
                        }
                    }

                    // A temporary copy of the target, with a random suffix, is made while source
                    // control is active. It is writable, and it is deleted again after the move.
                    if (scxIsActive && update)
                    {
                        tempFile = fullPathToNewFileName + "." + Guid.NewGuid().ToString();
                        File.Copy(fullPathToNewFileName, tempFile);
                        if (File.Exists(tempFile))
                        {
                            File.SetAttributes(tempFile, FileAttributes.Normal);
                        }
                    }

                    //per above, we just want to overwrite the previous file, NOT perform any merges or source control
                    //operations with the file
                    if (fileAtNewPathExists && update && File.Exists(fullPathToNewFileName))
                    {
                        File.SetAttributes(fullPathToNewFileName, FileAttributes.Normal);
                        File.Delete(fullPathToNewFileName);
                    }
                }
                
				// The target folder may not exist yet, and File.Move and the write both require
				// it.
				if (!Directory.Exists(Path.GetDirectoryName(fullPathToNewFileName)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(fullPathToNewFileName));
				}

                //script exists on the file system
                if (isNewScript == false && File.Exists(fullPathToOldFileName) && update)
                {
                    // The plain move is used when the source control rename succeeded or was not
                    // needed. The other branch is the add-and-remove path set by the error codes
                    // above.
                    if (!newScriptRenameRequiresSCCScriptRenameOnly)
                    {
                        File.Move(fullPathToOldFileName, fullPathToNewFileName);
                    }
                    else
                    {
                        File.Copy(fullPathToOldFileName, fullPathToNewFileName);
                        if (File.Exists(fullPathToNewFileName))
                        {
                            bool addWorked = false;
                            // The old item is removed from source control and from disk only after
                            // the add succeeds. If the add fails, both files are left on disk.
                            if (SourceControlHandler.SccAddManaged(new String[] { fullPathToNewFileName }, "Script rename", false, false, false, ref addWorked, MainForm.Instance.Handle))
                            {
                                SourceControlHandler.SccRemoveManaged(new String[] { fullPathToOldFileName }, MainForm.Instance.Handle);
                                if (File.Exists(fullPathToOldFileName))
                                {
                                    File.SetAttributes(fullPathToOldFileName, FileAttributes.Normal);
                                    File.Delete(fullPathToOldFileName);
                                }
                            }
                        }
                    }
                }
    
                //remove the temp file because we are about to delete the old file
                //remove the readonly attribute if its set
                try
                {
                    // Any error while cleaning up the temp file is ignored so that it cannot fail
                    // a rename that has already finished.
                    if (tempFile.Length > 0 && File.Exists(tempFile))
                    {
                        FileAttributes fileAttributesTemp = File.GetAttributes(tempFile);
                        bool isReadOnlyTemp = (fileAttributesTemp & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                        //Remove readonly attribute
                        if (isReadOnlyTemp)
                        {
                            File.SetAttributes(tempFile, FileAttributes.Normal);
                        }
                        File.Delete(tempFile);
                    }
                }
                catch { }

                //if its a new script write the text out
                if (isNewScript && !File.Exists(fullPathToNewFileName))
                {
                    EncodedFile.WriteText(fullPathToNewFileName, script.Text);
                }

                if (scxIsActive)
                {
                    SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(new string[] { fullPathToNewFileName }, false, MainForm.Instance.Handle);
                    GetMenuIconStatusForSCCItem();
                }

                // Fix checkout bit on file should
                // an exception be thrown on add.
                if (isNewScript)
                {
                    ValidateReadOnlyStatusOfLockedFile(fullPathToNewFileName);
                }

                return true;
            }
            catch (UnauthorizedAccessException eua)
            {
                Lawg.StdExceptionProcessing(String.Format("There was an unauthorized access error while renaming the file '{0}' to '{1}'.", fullPathToOldFileName, fullPathToNewFileName), this, log, eua);
                return false;
            }
            catch (Exception ex)
            {
                Lawg.StdExceptionProcessing(String.Format("There was an error while renaming the file '{0}' to '{1}'.", fullPathToOldFileName, fullPathToNewFileName), this, log, ex);
                return false;
            }
            finally
            {
                // The status bar is reset on every exit path, including early returns and errors.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
            }
        }

        private bool PromptToOverwriteExistingFile(string fullNewPath)
        {
            // This is only called when the file exists, because GetAttributes throws for a missing
            // path.
            FileAttributes fileAttributes = File.GetAttributes(fullNewPath);
            bool isReadOnly = (fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            string message;
            if (isReadOnly)
            {
                message = String.Format("Another file with the same name already exists on the file system and is write-protected.{1}Would you like to remove the write-protection and overwrite the existing file?{1}{1}{0}", fullNewPath, System.Environment.NewLine);
            }
            else
            {
                message = String.Format("Another file with the same name already exists on the file system.{1}Would you like to overwrite the existing file?{1}{1}{0}", fullNewPath, System.Environment.NewLine);
            }

            if (MessageBox.Show(this, message, "File Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return false;
            }

            // A "yes" also clears read-only, so that the file can then be deleted or overwritten.
            if (isReadOnly)
            {
                //Remove readonly attribute
                File.SetAttributes(fullNewPath, FileAttributes.Normal);
            }
            return true;
        }

        /// <summary>
        /// Returns a value designating whether or not one folder is a subfolder of another folder.
        /// Trailing back-slashes are appended to the string to make sure the test is for two directories.
        /// To facilitate a check for files and/or folders, this function does not require either of its
        /// passed parameters to exist within the file system.
        ///
        /// IsSubFolder(@"D:\TestFolder\ChildFolder\", @"D:\TestFolder\") will return true
        /// IsSubFolder(@"D:\TestFolder\ChildFolder\", @"D:\TestFolder") will return true
        /// IsSubFolder(@"D:\TestFolder\", @"D:\TestFolder\ChildFolder") will return false
        /// IsSubFolder(@"D:\TestFolder,\ @"D:\TestFolder") will return false
        /// IsSubFolder(@"D:\", @"D:\TestFolder") will return false
        /// </summary>
        /// <param name="childFolder"></param>
        /// <param name="parentFolder"></param>
        /// <returns></returns>
        public bool IsSubFolder(string childFolder, string parentFolder)
        {
            // An empty argument counts as not contained. A null argument would throw here.
            if (childFolder.Length == 0 || parentFolder.Length == 0)
            {
                return false;
            }

            if(!childFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                childFolder = childFolder + Path.DirectorySeparatorChar.ToString();
            }

            if (!parentFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                parentFolder = parentFolder + Path.DirectorySeparatorChar.ToString();
            }

            // Both paths end in a separator first, so "D:\Test" does not count as a parent of
            // "D:\Testing\". The comparison ignores case and uses the current culture.
            return childFolder.StartsWith(parentFolder, true, System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a value designating whether or not a file is a child file of folder.
        /// Trailing back-slashes are appended to the string to make sure the test is for two directories.
        /// To facilitate a check for files and/or folders, this function does not require either of its
        /// passed parameters to exist within the file system.
        ///
        /// IsSubFile(@"D:\TestFolder\ChildFolder\script.sql", @"D:\TestFolder\") will return true
        /// IsSubFile(@"D:\TestFolder\ChildFolder\script.sql", @"D:\TestFolder") will return true
        /// IsSubFile(@"D:\TestFolder\", @"D:\TestFolder\ChildFolder") will return false
        /// IsSubFile(@"D:\TestFolder,\ @"D:\TestFolder") will return false
        /// IsSubFile(@"D:\", @"D:\TestFolder") will return false
        /// </summary>
        /// <param name="childFile"></param>
        /// <param name="parentFolder"></param>
        /// <returns></returns>
        public bool IsSubFile(string childFile, string parentFolder)
        {
            // An empty argument returns false. A null argument throws.
            if (childFile.Length == 0 || parentFolder.Length == 0)
            {
                return false;
            }

            string temp = childFile;
            // This walks up from the file one directory at a time and stops when a level matches
            // parentFolder. Trailing separators are trimmed on both sides, and case is ignored.
            // For "D:\A\B\s.sql" and "D:\A", the loop yields "D:\A\B" and then "D:\A", so it
            // returns true.
            do
            {
                string previous = temp;
                temp = Path.GetDirectoryName(temp);

                // The walk has reached the root when GetDirectoryName returns null or empty, or
                // returns its input unchanged. No level matched, so only the UNC prefix check is
                // left.
                if (temp == null || temp.Length == 0 || string.Compare(previous, temp, true) == 0)
                {
                    //handle UNC style \\server\directory\file.cs
                    if (childFile.StartsWith(@"\\") && parentFolder.StartsWith(@"\\"))
                    {
                        if (!parentFolder.EndsWith(@"\"))
                        {
                            parentFolder += @"\";
                        }
                        if (childFile.StartsWith(parentFolder, true,
                            System.Globalization.CultureInfo.CurrentCulture))
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
            while (string.Compare(parentFolder.TrimEnd(Path.DirectorySeparatorChar), temp.TrimEnd(Path.DirectorySeparatorChar), true) != 0);

            return true;
        }
        
        //END: Utility functions

    }
}
