/*
 * Handles drops on the package tree. One handler is called in phases chosen by flags on the event
 * args: a prepare phase checks out the package, saves modified items and validates drop targets,
 * and a refresh-only phase updates source control status for the .sql paths recorded during the
 * move. For unwrapped packages a final phase moves items in two recursive passes over the selected
 * nodes, one with opTypeCreateNewItems true and one with it false, then deletes the cut folders.
 * The passes share state through itemsCreatedByDragDropOperation,
 * dicFileCollectedForPreDragDropValidation, each item's ItemCollisionSolution and the node and
 * item Tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using log4net;
using Microsoft;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Diagnostics;
using PeltaVik.ExecutionPlan.UI;
using PeltaVik.Harvest;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.ServiceProcess;
using PeltaVik.ServiceProcess.UI;
using PeltaVik.Scheduling;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.Combine
{
	public partial class PackageExplorerControl: BaseUserControl
	{		
		/// <summary>
		/// Runs once per phase of a drop. PrepareForDragDrop and RefreshOnly select the phase, and
		/// the result goes back to the caller through eInternalOnDragDrop.OK. Every return passes
		/// through the finally block, which puts the status back to "Ready" and the cursor to
		/// Default.
		/// </summary>
		private void ultraTree_InternalOnDragDrop_SCCInvoked(object sender, EventArgs e)
		{

			// The cast is outside the try, so event args of any other type throw past this
			// handler's catch.
			ObjectBaseTreeExDragDropEventArgs eInternalOnDragDrop = (ObjectBaseTreeExDragDropEventArgs)e;
			try
			{
				if (eInternalOnDragDrop.PrepareForDragDrop)
				{
					// Recreated on every prepare and read again in the refresh phase. Keys are
					// upper-cased paths, so a path is recorded once whatever its casing.
					itemsCreatedByDragDropOperation = new Dictionary<String, String>();
					// If checkout fails, the handler returns without setting OK.
					if (!CheckoutPackage("Drag-drop", false))
					{
						return;
					}

					// The selected items are flattened with their descendants into nodesHash so
					// that a modified item anywhere below the selection is found.
					Hashtable nodesHash = new Hashtable();
					ObjectBaseCollection currentNCollection = new ObjectBaseCollection(eInternalOnDragDrop.SelectedNodes.Count);

					foreach (ObjectBaseTreeNodeEx root in eInternalOnDragDrop.SelectedNodes)
					{
						currentNCollection.Add(root.ObjectBase);
					}
					if (!CreateFlatCollectionOfNodes(currentNCollection, nodesHash, true))
					{
						return;
					}
					if (SelectedNodesContainModifiedItems(nodesHash))
					{
						DialogResult result = MessageBox.Show(this, "Package items must be saved before they can be moved. Press OK to save all changes, or Cancel to abort.", "Confirm", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if (result == DialogResult.Cancel)
						{
							return;
						}

						//We should not attempt to checkout, since we are already checked out for all these nodes
						if (!Package.Wrapped)
						{
							// An unwrapped package saves only the selected nodes. A wrapped
							// package is saved as a whole.
							if (!SaveSelectedNodes(eInternalOnDragDrop.SelectedNodes, true, true))
							{
								return;
							}
						}
						else
						{
							if (!SavePackage())
							{
								return;
							}
						}

					}
					GetMenuIconStatusForSCCItem();

					// A wrapped move closes the child editor forms under each moved root before
					// the tree changes.
					if (Package.Wrapped && eInternalOnDragDrop.DragDropEffect == DragDropEffects.Move)
					{
						foreach (ObjectBaseTreeNodeEx rootItem in eInternalOnDragDrop.SelectedNodes)
						{
							CloseOrphanedSqlScriptChildForms(rootItem);
						}
					}
				}
				// The refresh phase ends the call here whatever the wrap state.
				if (eInternalOnDragDrop.RefreshOnly)
				{
					CloseOrphanedSqlScriptWindows(true);

					// New item was created on disk - we need to update its source control status.
					if (SourceControlHandler.ProjectOpen)
					{
						// The status query runs only when the move recorded paths. Otherwise the
						// drop item and effect are logged.
						if (itemsCreatedByDragDropOperation.Count > 0)
						{
							MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of new package items");
							SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(itemsCreatedByDragDropOperation, false, this.Handle);
						}
						else
						{
							log.Debug(String.Format("Drag/drop refresh; skipping scc update; {0}; {1}", eInternalOnDragDrop.DropItem.Name, eInternalOnDragDrop.DragDropEffect));
						}

						GetMenuIconStatusForSCCItem();
						UpdateStatusIconForOpenPackageScripts();
						MainForm.Instance.UpdateSourceControlTools();
						UpdateTools();
					}

					return;
				}

				// A wrapped package reaches this point only after its prepare work and reports
				// success.
				if (Package.Wrapped)
				{
					// Wrapped packages are served by SCC documents and drag/drop (move) op has no meaning
					eInternalOnDragDrop.OK = true;
					return;
				}


				// Unwrapped package-operation as before
				#region Unwrapped Package behavior

				// Perform initial checks

				SelectedNodesCollection selNodes = eInternalOnDragDrop.SelectedNodes;
				string dropFolderName = string.Empty;
				// The target folder on disk is the directory holding the package file for a drop
				// onto the package node, the folder's FullPath for a drop onto a folder, and empty
				// when there is no drop item.
				if (eInternalOnDragDrop.DropItem as Package != null)
				{
					dropFolderName = Path.GetDirectoryName(this.PackageFile);
				}
				else if (null != eInternalOnDragDrop.DropItem)
				{
					dropFolderName = ((PackableFolder)eInternalOnDragDrop.DropItem).FullPath;
				}

				if (eInternalOnDragDrop.PrepareForDragDrop)
				{
					if (selNodes == null)
					{
						return;
						// Nothing to do.
					}

					// Validate the drop target.
					bool initUpdateValue = ultraTree.IsUpdating;
					// Only a Move must pass the cut check first. A Copy goes straight to target
					// validation.
					if (eInternalOnDragDrop.DragDropEffect == DragDropEffects.Move)
					{
						bool ret = SCCValidateSelectedNodesBeforeCut(selNodes);
						if (!ret)
						{
						
							return;
						}
					}

					// If the tree was in update mode before the cut check and is not anymore,
					// update mode is started again.
					if (initUpdateValue && !ultraTree.IsUpdating)
					{
						ultraTree.BeginUpdate();
					}
					Cursor appCursor = Cursor.Current;
					Cursor.Current = Cursors.WaitCursor;

					// Recreated for each prepare. The first validation loop, run only with an
					// initialized provider and an open project, passes true as its last argument;
					// whatever this dictionary holds afterwards is sent to one status query.
					dicFileCollectedForPreDragDropValidation = new Dictionary<string, string>();
					if (SourceControlHandler.ProviderInitialized && SourceControlHandler.ProjectOpen)
					{
						foreach (ObjectBaseTreeNodeEx rootNode in selNodes)
						{
							if (!ValidateDropTargetsSCC(rootNode, dropFolderName, false, false, eInternalOnDragDrop.DragDropEffect, true))
							{
								GetMenuIconStatusForSCCItem();
								MainForm.Instance.UpdateSourceControlTools();
								eInternalOnDragDrop.OK = false;
								Cursor.Current = appCursor;
								return;
							}
						}

						// Check if need to update source control status for selected node and children.
						if (dicFileCollectedForPreDragDropValidation.Count > 0)
						{
							MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of the items affected by drag/drop");
							// A failed status query cancels the drop and shows
							// SourceControlHandler.LastError.
							bool sccStatusReturnValue = SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(dicFileCollectedForPreDragDropValidation, false, this.Handle);
							if (!sccStatusReturnValue)
							{
								eInternalOnDragDrop.OK = false;
								Cursor.Current = appCursor;
								string sccErrMessage = string.Format("Failed to retrieve source control information for items.{0}Error: {1}", System.Environment.NewLine, SourceControlHandler.LastError);
								MessageBox.Show(sccErrMessage, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
								return;
							}
						}
					}

					// This second validation loop passes false as its last argument and runs
					// whether or not source control is available. The first node that fails
					// cancels the whole drop.
					foreach (ObjectBaseTreeNodeEx rootNode in selNodes)
					{
						// Validate drop targets before the move operation. Steps: 
						// 1. Check/Uncheck item with output: folder vs PackableSqlScript with file output vs. PackableSqlScript with console props output.
						// (Update status - go through the children of the selected folder)
						// 2. Determine which move (cut/copy) operation. 
					
						if (!ValidateDropTargetsSCC(rootNode, dropFolderName, false, false, eInternalOnDragDrop.DragDropEffect, false))
						{
							GetMenuIconStatusForSCCItem();
							MainForm.Instance.UpdateSourceControlTools();
							eInternalOnDragDrop.OK = false;
							Cursor.Current = appCursor;
							return;
						}
					}
					
					// Done 
					GetMenuIconStatusForSCCItem();
					MainForm.Instance.UpdateSourceControlTools();
					// An empty selection counts as a failed prepare.
					eInternalOnDragDrop.OK = selNodes.Count > 0;
					Cursor.Current = appCursor;
					return;
				}


				/*
				 * Fall back to the normal operation (for unwrapped packages):
				 * move the dropped package items from the tree to the location specified.  
				 */

				eInternalOnDragDrop.OK = false;
				bool ret1 = true;

				// With an empty tree the drop is refused, because OK was already set false above.
				if (ultraTree.Nodes.Count == 0)
				{
					return;
				}

				//Prepare the status message
				MainForm.Instance.UpdateMainStatusPanel(false, "Validating Drop Targets");
				Cursor.Current = Cursors.WaitCursor;
				// Each root's collision choice is pushed down to its children before anything is
				// moved.
				foreach (ObjectBaseTreeNodeEx rootNode in selNodes)
				{
					if (!ProcessCollisionSolutions(rootNode))
					{
						eInternalOnDragDrop.OK = false;
						return;
					}
				}


				MainForm.Instance.UpdateMainStatusPanel(false, "Moving Items");
				String relativePath = string.Empty;
				// Keyed by tree node Key, so a folder is queued once. The second pass fills it.
				Dictionary<string, ObjectBaseTreeNodeEx> nodesToBeDeleted = new Dictionary<string, ObjectBaseTreeNodeEx>();

				foreach (ObjectBaseTreeNodeEx rootNode in selNodes)
				{
					// First pass: opTypeCreateNewItems is true, so target folders are created. The
					// first failure stops the loop and skips the second pass.
					ret1 = ProcessItemsAfterDragDrop(rootNode, dropFolderName, true, eInternalOnDragDrop, relativePath, nodesToBeDeleted);
					if (ret1 == false)
					{
						break;
					}
				}

				if (ret1 == false)
				{
					eInternalOnDragDrop.OK = false;
				}
				else
				{
					// Update mode is ended before the second pass so that the tree shows the nodes
					// that pass hides.
					if (ultraTree.IsUpdating)
					{
						ultraTree.EndUpdate();
					}

					//Make the changes to the filesystem
					foreach (ObjectBaseTreeNodeEx rootNode in selNodes)
					{
						// Second pass over the same roots with opTypeCreateNewItems false. Here
						// collision choices of skipped items are cleared and moved folders are
						// queued in nodesToBeDeleted.
						ret1 = ProcessItemsAfterDragDrop(rootNode, dropFolderName, false, eInternalOnDragDrop, relativePath, nodesToBeDeleted);
						if (ret1 == false)
						{
							break;
						}
					}
				}

				foreach (ObjectBaseTreeNodeEx rootNode in selNodes)
				{
					// Root collision choices are reset whether or not the passes succeeded.
					SetCollisionSolution(rootNode, CollisionSolution.None);
				}

				//All done, lets delete the nodes that need to be cut.
				//Must be done this way since properties are accessed from these nodes during the move.
				if (eInternalOnDragDrop.DragDropEffect == DragDropEffects.Move)
				{
					bool dirtyflag = false;
					Hashtable reservedNames = null;

					if (nodesToBeDeleted.Count > 0)
					{
						// The queued folders are deleted in one DELETE action. This happens only
						// for a Move, and only when at least one folder was queued.
						ExecuteActionOnSelectedObjectBases(CYDEBEX.SFCCIManaged.SCCCOMMAND.DELETE, false, false, false, null, nodesToBeDeleted, ref dirtyflag, ref reservedNames, true, true, string.Empty);
					}
				}


				CloseOrphanedSqlScriptWindows();
				foreach (ObjectBaseTreeNodeEx item in selNodes)
				{
					ResetNodeTags(item);
				}

				eInternalOnDragDrop.OK = ret1;

				// The package is marked modified only when every step reported success, and only
				// then does the auto-save see a change.
				Package.Modified = ret1;
				// Save package.
				AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();
				#endregion
			}
			catch (Exception ex)
			{
				// Any exception during a phase refuses the drop and is logged and reported through
				// the standard exception handler.
				eInternalOnDragDrop.OK = false;
				PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while processing drop event.", this, log, ex);
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Copies rootNode's ItemCollisionSolution onto its child folders and scripts, recursing
		/// into subfolders. A script root, or a folder root that SkipDragDrop does not mark,
		/// returns at once, so only skipped folders (and other item types) hand their choice down.
		/// In the code shown every path returns true.
		/// </summary>
		private bool ProcessCollisionSolutions(ObjectBaseTreeNodeEx rootNode)
		{
			//No changes needed in descendents of these items
			if (rootNode.ObjectBase is PackableSqlScript)
			{
				return true;
			}
			if (rootNode.ObjectBase is PackableFolder && !SkipDragDrop(rootNode))
			{
				return true;
			}

			foreach (ObjectBaseTreeNodeEx node in rootNode.Nodes)
			{
				if (node.ObjectBase is PackableFolder)
				{
					node.ObjectBase.ItemCollisionSolution = rootNode.ObjectBase.ItemCollisionSolution;

					// The recursion stops the walk only when a subfolder fails. Otherwise the
					// siblings after that subfolder are visited too.
					if (!ProcessCollisionSolutions(node))
					{
						return false;
					}
				}
				else if (node.ObjectBase is PackableSqlScript)
				{
					node.ObjectBase.ItemCollisionSolution = rootNode.ObjectBase.ItemCollisionSolution;
				}
			}

			return true;
		}
		/// <summary>
		/// Walks one selected root and its children. Scripts go to ProcessScriptAfterDragDrop, and
		/// child folders are recursed into with a target path one level deeper.
		/// opTypeCreateNewItems picks the pass: true creates directories, false clears collision
		/// choices and queues folders for deletion. A false result from any script or subfolder is
		/// passed straight up and ends the walk.
		/// </summary>
		private bool ProcessItemsAfterDragDrop(ObjectBaseTreeNodeEx rootNode, String dropFolderName, bool opTypeCreateNewItems, ObjectBaseTreeExDragDropEventArgs eDrop, String relativePath, Dictionary<string, ObjectBaseTreeNodeEx> nodesToBeDeleted)
		{
			//if scripts or folders have been marked as skip, skip them
			if (SkipDragDrop(rootNode))
			{
				// Collision choices are cleared only in the second pass, so the first pass can
				// still read them.
				if (!opTypeCreateNewItems)
				{
					rootNode.ObjectBase.ItemCollisionSolution = CollisionSolution.None;
				}

				// Process scripts
				if (rootNode.ObjectBase is PackableSqlScript)
				{
					PackableSqlScript sqlScriptOrigObject = rootNode.ObjectBase as PackableSqlScript;
					if (null != sqlScriptOrigObject)
					{
						ObjectBaseTreeNodeEx node = ultraTree.GetNodeByKey(sqlScriptOrigObject.Key.ToString()) as ObjectBaseTreeNodeEx;
						if (node != null)
						{
							// The path the script would have in the target is recorded even though
							// it is skipped. For example, script "Load" dropped into "Dest" gives
							// the key "DEST\LOAD.SQL" with value "Dest\Load.sql".
							string fileName = Path.Combine(dropFolderName, string.Format("{0}.sql", node.ObjectBase.Name));
							if (fileName.Length > 0 && !itemsCreatedByDragDropOperation.ContainsKey(fileName.ToUpper()))
							{
								itemsCreatedByDragDropOperation.Add(fileName.ToUpper(), fileName);
							}
						}
					}
					return true;
				}
				return true;
			}

			PackableSqlScript sqlScr = null;
			ObjectBase dropItem = eDrop.DropItem;

			// Process scripts
			if (rootNode.ObjectBase is PackableSqlScript)
			{
				sqlScr = rootNode.ObjectBase as PackableSqlScript;
				// A selected script is processed with its parent node as context, and its Modified
				// flag is cleared afterwards whatever the result.
				bool chk = ProcessScriptAfterDragDrop(sqlScr, dropFolderName, opTypeCreateNewItems, eDrop, rootNode.Parent, nodesToBeDeleted);
				sqlScr.Modified = false;
				return chk;
			}

			// Only the direct children are visited here. Deeper levels are reached by the
			// recursive call on each child folder.
			foreach (ObjectBaseTreeNodeEx currentNode in rootNode.Nodes)
			{
				if (SkipDragDrop(currentNode))
				{
					if (!opTypeCreateNewItems)
					{
						//executed only when moving the item
						currentNode.ObjectBase.ItemCollisionSolution = CollisionSolution.None;
					}
					continue;
				}

				// Process folders
				if (currentNode.ObjectBase is PackableFolder)
				{
					PackableFolder sqlFolder = currentNode.ObjectBase as PackableFolder;
					if (null != sqlFolder)
					{
						// The path is built from the root's name, not the child's. The child's own
						// name is added one level down. Example: root "Reports" with child folder
						// "Daily" dropped into "Dest" gives "Dest\Reports" here, and the recursion
						// on "Daily" puts its children under "Dest\Reports\Daily".
						String folderName = Path.Combine(dropFolderName, rootNode.ObjectBase.Name);
						// With Rename, the target name comes from the node's Tag rather
						// than its Name, but only when the Tag is non-empty.
						if (rootNode.ObjectBase.ItemCollisionSolution == CollisionSolution.Rename &&
							rootNode.ObjectBase.Tag != null && rootNode.ObjectBase.Tag.ToString().Length > 0)
						{
							folderName = Path.Combine(dropFolderName, rootNode.ObjectBase.Tag.ToString());
						}
						if (opTypeCreateNewItems && !SkipDragDrop(currentNode))
						{
							// The directory is created only if it is missing, so running the pass
							// again, or dropping onto an existing folder, does not fail.
							if (!System.IO.Directory.Exists(folderName))
							{
								System.IO.Directory.CreateDirectory(folderName);
							}
						}

						// Process children.
						if (!ProcessItemsAfterDragDrop(currentNode, folderName, opTypeCreateNewItems, eDrop, relativePath, nodesToBeDeleted))
						{
							return false; // Error occurred - abandon drag-drop.
						}
					}

					if (SkipDragDrop(currentNode))
					{
						if (!opTypeCreateNewItems)
						{
							currentNode.ObjectBase.ItemCollisionSolution = CollisionSolution.None;
						}
					}
					continue;
				}

				// Process sql scripts
				if (currentNode.ObjectBase is PackableSqlScript)
				{
					sqlScr = currentNode.ObjectBase as PackableSqlScript;
					String scriptFolderName;

					// Was there a folder replacement commit?
					bool replaceFolderFlag = (rootNode.ObjectBase.ItemCollisionSolution == CollisionSolution.Rename &&
						rootNode.ObjectBase.Tag != null && rootNode.ObjectBase.Tag.ToString().Length > 0);

					// Check whole path (all ancestors) try to locate an ancestor whose collision solutio was Rename
					String folderNameOverride = string.Empty;
					if (replaceFolderFlag)
					{
						folderNameOverride = rootNode.ObjectBase.Tag.ToString();
					}
					// When this root has no choice of its own, the ancestors are searched for a
					// Rename with a non-empty Tag. The first match wins, and the root's
					// own name becomes the override.
					if (rootNode.ObjectBase.ItemCollisionSolution == CollisionSolution.None)
					{
						ObjectBase parentItem = rootNode.ObjectBase.Parent;
						String childName = rootNode.ObjectBase.Name;

						while (parentItem != null)
						{
							String parentName = parentItem.Name;
							bool parentReplaceFlag = false;
							if (null != parentItem.Tag && parentItem.Tag.ToString().Length > 0)
							{
								parentName = parentItem.Tag.ToString();
								parentReplaceFlag = true;
							}
							if (parentItem.ItemCollisionSolution == CollisionSolution.Rename && parentReplaceFlag)
							{
								replaceFolderFlag = true;
								folderNameOverride = childName;
								break;
							}
							// The search stops at the topmost item. If no ancestor matches,
							// replaceFolderFlag stays false.
							if (parentItem.Parent == null)
							{
								break;
							}
							parentItem = parentItem.Parent;
						}
					}
					// Generate the folder name
					if (replaceFolderFlag)
					{
						// Scripts under a renamed root go into the folder named by the override
						// rather than the root's Name.
						scriptFolderName = Path.Combine(dropFolderName, folderNameOverride);
					}
					else
					{
						scriptFolderName = Path.Combine(dropFolderName, rootNode.ObjectBase.Name);
					}


					if (SkipDragDrop(currentNode))
					{
						if (!opTypeCreateNewItems)
						{
							currentNode.ObjectBase.ItemCollisionSolution = CollisionSolution.None;
						}
						// A skipped script is not moved, but its path in the target is still
						// recorded for the later status update.
						String fileName = Path.Combine(scriptFolderName, string.Format("{0}.sql", currentNode.ObjectBase.Name));
						if (fileName.Length > 0 && !itemsCreatedByDragDropOperation.ContainsKey(fileName.ToUpper()))
						{
							itemsCreatedByDragDropOperation.Add(fileName.ToUpper(), fileName);
						}
					}
					else
					{
						if (!ProcessScriptAfterDragDrop(sqlScr, scriptFolderName, opTypeCreateNewItems, eDrop, rootNode, nodesToBeDeleted))
						{
							return false; // Error occurred - abandon drag-drop.
						}
						sqlScr.Modified = false;
					}
				}
			}

			// In the second pass of a Move, each folder root is queued once after all its children
			// are done. Its Tag keeps the full path it had before the move, and the node is hidden
			// rather than removed.
			if (!opTypeCreateNewItems &&
				eDrop.DragDropEffect == DragDropEffects.Move &&
				rootNode.ObjectBase is PackableFolder &&
				!nodesToBeDeleted.ContainsKey(rootNode.Key))
			{
				rootNode.Tag = FullPathUltraTreeNode(rootNode);
				nodesToBeDeleted.Add(rootNode.Key, rootNode);
				UltraTreeNode node = ultraTree.GetNodeByKey(rootNode.Key.ToString());
				if (node != null) node.Visible = false;
			}
			return true;
		}
		
        /// <summary>
        /// Builds a path for a node by recursing up its parents with Path.Combine. The package node
        /// stands for the directory that holds the package file, and every other node stands for
        /// its item's Name. Example: a package in "Work" with folder "Reports" and child "Daily"
        /// gives "Work\Reports\Daily". If a parent's path comes back empty, only the node's own
        /// part is returned.
        /// </summary>
        public string FullPathUltraTreeNode(UltraTreeNode node)
		{
			UltraTreeNode parent = node.Parent;
			ObjectBaseTreeNodeEx currentNode = node as ObjectBaseTreeNodeEx;
			string parentName = string.Empty;
			if (currentNode.ObjectBase is Package)
			{
				parentName = Path.GetDirectoryName(this.PackageFile);
			}
			else
			{
				parentName = currentNode.ObjectBase.Name;
			}
			if (parent != null)
			{
				string parentPath = FullPathUltraTreeNode(parent);
				if (parentPath.Length > 0)
				{
					return Path.Combine(parentPath, parentName);
				}
			}
			return string.Format("{0}", parentName);
		}

		/// <summary>
		/// Builds a "/"-separated path from the top ancestor down to this node using each item's
		/// Name, so the package node adds its Name rather than a directory. Ancestors that are not
		/// ObjectBaseTreeNodeEx are left out. Example: "Pkg" &gt; "Reports" &gt; "Daily" gives
		/// "Pkg/Reports/Daily".
		/// </summary>
		private string ConcatenateParentNames(UltraTreeNode node)
		{
			ObjectBaseTreeNodeEx currentNode = node as ObjectBaseTreeNodeEx;
			List<string> str = new List<string>();
			str.Add(currentNode.ObjectBase.Name);
			StringBuilder builder = new StringBuilder("");

			for (UltraTreeNode tmp = node.Parent; tmp != null; tmp = tmp.Parent)
			{
				currentNode = tmp as ObjectBaseTreeNodeEx;
				if (null != currentNode)
				{
					str.Add(currentNode.ObjectBase.Name);
				}
			}

			// The names were collected from the node upward, so they are read back in reverse,
			// with "/" placed between entries but not after the last one.
			for (int j = str.Count - 1; j >= 0; j--)
			{
				builder.AppendFormat("{0}", str[j]);
				if (j > 0)
				{
					builder.Append("/");
				}
			}
			return builder.ToString();
		}
	}
}
