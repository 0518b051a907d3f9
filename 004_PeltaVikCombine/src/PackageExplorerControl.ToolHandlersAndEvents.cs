#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using ActiproSoftware.SyntaxEditor;
using log4net;
using Microsoft.SqlServer.MessageBox;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;

#endregion

namespace PeltaVik.Combine
{
	/// <summary>
	/// This is like the Windows Explorer, but for SQL Script Packages.  
	/// You have one of these for each tab that has a Package open.
	/// </summary>
	public partial class PackageExplorerControl : BaseUserControl
	{
		#region DataContext "Database" Tool Handlers

		#region >> OnPackageAddSQLScriptAdvancedScripting

		/// <summary>
		/// Handle the 'Add Script From AS' tool.  This retrieves scripts from Analysis Services and adds them to the selected folder item.
		/// </summary>
		/// <param name="e"></param>
		[UltraToolHandler("packageAddSQLScriptAdvancedScripting")]
		public void OnPackageAddSQLScriptAdvancedScripting(ToolClickEventArgs e)
		{
			try
			{
				// End inline editing, on the chance that the user is renaming the selected node.
				ultraTree.EndLabelEdit();

				// Grab a folder from the current selection.
				ObjectBaseTreeNodeEx nodeEx = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
				// Climb from the active node toward the root until a node holding a PackableFolder
				// is found, so a script or nested item still yields its folder; a tree with no
				// folder ancestor leaves nodeEx null.
				while (nodeEx != null && !(nodeEx.ObjectBase is PackableFolder))
				{
					nodeEx = nodeEx.Parent as ObjectBaseTreeNodeEx;
				}

				// Verify that we've:
				//   a) Got a valid node
				//   b) Got a valid ObjectBase instance
				//   c) And that this ObjectBase instance is a folder
				if (nodeEx == null || (null == nodeEx.ObjectBase))
				{
					return;
				}

				// Check out the Package, if need be
				if (!this.CheckoutPackage("Adding script(s) from AS", false))
				{
					// No go...they said don't checkout the Package anyways, tho that seems like sort of a mute debate!
					return;
				}

				// Cast our ObjectBase to a folder
				PackableFolder folder = nodeEx.ObjectBase as PackableFolder;
				if (null == folder)
				{
					// This really shouldn't happen.
					return;
				}

				// Create a dialog for specifying server connection properties
				ConnectDialog cd = new ConnectDialog();
				if (DialogResult.OK == cd.ShowDialog(this))
				{
					// It's a modal dialog, so up here after it closes we've either
					// got a ConnectionProperties object, or the dialog was canceled

					// Create a server from the new ConnectionProperties
					Server s = new Server(cd.ConnectionProperties, true);
					using (new UI.WaitCursor())
					{
						// Make sure we're only pulling back what we need (tables, views, etc)
						s.ShouldRetrieveProperties		= DefaultableBoolean.False;
						// Connect(false) runs before the scripting dialog so that the dialog is
						// handed an already connected server.
						s.Connect(false);
					}

					// Up next, present a ScriptingDialog for this server
					using (ScriptingDialog sd = new ScriptingDialog())
					{
						// Hook-up the SMO Server
						sd.Server = s;

						// Since this is a modal dialog, upon exit (as long as it wasn't canceled), 
						if (DialogResult.OK == sd.ShowDialog(this))
						{
							using (PeltaVik.UI.WaitCursor waitCursor = new PeltaVik.UI.WaitCursor())
							{
								MainForm.Instance.UpdateMainStatusPanel(false, "Adding scripts to Package");

								try
								{
									// BeginUpdate suppresses repaints and ItemModified property
									// window refreshes while many scripts are added; the inner
									// finally guarantees EndUpdate even if adding or source
									// control fails.
									ultraTree.BeginUpdate();
									try
									{
										// Track scripts added for SCC processing
										List<PackableSqlScript> packableSqlScripts = new List<PackableSqlScript>();

										// Add all our newly scripted objects
										foreach (ScriptResult scriptResult in sd.Scripts)
										{
											PackableSqlScript addedItem = AddSQLScript(folder, scriptResult.Name, scriptResult.Script);
											if (null != addedItem)
											{
												packableSqlScripts.Add(addedItem);
											}
										}

										// Reload tree from data
										ultraTree.Reload();

										// The wait cursor is reset here because the source control
										// call below may show its own dialog, which should not
										// appear under an hourglass.
										waitCursor.ResetWaitCursor();

										// Add the paths to our array, to perform source control operations
										String[] arrItems				= null;
										int iGetNextArrayPosition		= 0;

										// We need to support adding to source control a file at a time if the package is not wrapped
										bool fAddAllAtOnce				= true;
										if (!Package.Wrapped)
										{
											fAddAllAtOnce				= false;
											// Unwrapped packages need the explicit list of added
											// file paths for source control, so the array is sized
											// to every script AddSQLScript returned; for a wrapped
											// package it stays null and the source control block
											// below is skipped.
											arrItems					= new String[packableSqlScripts.Count];
										}

										// Set the tree selection to no nodes
										ultraTree.SelectedNodes.Clear();

										// Track whether we've set the selection to the first added element or not
										bool fFirstSelection			= true;

										// Highlight the added SQL scripts and collect their file path for selective SCC add
										foreach (PackableSqlScript packableSqlScript in packableSqlScripts)
										{
											// Make this node active, which also selects it
											UltraTreeNode addedNode = ultraTree.GetNodeByKey(packableSqlScript.Key.ToString());
											// A script whose node is not found after Reload leaves
											// its array slot unfilled, so arrItems can end with
											// null entries; with three scripts and one node
											// missing, the third slot stays null.
											if (null != addedNode)
											{
												addedNode.CheckedState = CheckState.Checked;
												addedNode.Selected = true;
												if (fFirstSelection)
												{
													ultraTree.ActiveNode = addedNode;
													// don't forget to make it visible
													addedNode.BringIntoView();
													fFirstSelection = false;
												}

												// If the list of items is explicit, tally it up
												if (!fAddAllAtOnce)
												{
													// iGetNextArrayPosition only advances for nodes
													// found in the tree, keeping filled slots packed at
													// the front of arrItems.
													arrItems[iGetNextArrayPosition] = packableSqlScript.FullPath;
													iGetNextArrayPosition++;
												}
											}
										}

										// Only reached for unwrapped packages with at least one
										// added script, since arrItems is null when wrapped.
										if (arrItems != null && arrItems.Length > 0)
										{
											// Tell SCC about 'em
											if (SourceControlHandler.ProjectOpen)
											{
												MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of new package items");
												SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(arrItems, false, this.Handle);
												GetMenuIconStatusForSCCItem();
												UpdateStatusIconForOpenPackageScripts();
											}

											// If we didn't add all these at once, find the file and set it read-only appropriately, if
											// it was not added to source control
											foreach (string arrItem in arrItems)
											{
												// Runs even when no source control project is open,
												// for every collected path.
												ValidateReadOnlyStatusOfLockedFile(arrItem);
											}
										}
									}
									finally
									{
										ultraTree.EndUpdate();
									}
									// Saving happens only after EndUpdate, and only when no
									// exception escaped the inner block.
									AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();
									// Make sure everyone reflects this if needbe
									UIManager.Instance.Update();
								}
								finally
								{
									// The outer finally restores the status text whether or not
									// adding succeeded.
									MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Log it
				Lawg.Error(log, ex);

				ExceptionMessageBox md = new ExceptionMessageBox(ex);
				md.Caption = "Could Not Add Scripts";
				md.Show(this);
			}
		}

		#endregion

		#region >> OnPackageAddSQLScriptFromFile

		/// <summary>
		/// Handles the 'AddSQLScriptFromFile' tool.  This displays the OpenFileDialog, and if not canceled, adds the specified SQL script(s)
		/// by invoking <see cref="PackageExplorerControl.AddFiles"/>.
		/// </summary>
		/// <param name="e">A Infragistics.Win.UltraWinToolbars.ToolClickEventArgs value.</param>
		[UltraToolHandler("packageAddSQLScriptFromFile")]
		public void OnPackageAddSQLScriptFromFile(ToolClickEventArgs e)
		{
			// End inline editing, on the chance that the user is renaming the selected node.
			ultraTree.EndLabelEdit();

			// Grab a folder from the current selection.
			ObjectBaseTreeNodeEx nodeEx = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
			while (nodeEx != null && !(nodeEx.ObjectBase is PackableFolder))
			{
				nodeEx = nodeEx.Parent as ObjectBaseTreeNodeEx;
			}

			// Verify that we've:
			//   a) Got a valid node
			//   b) Got a valid ObjectBase instance
			//   c) And that this ObjectBase instance is a folder
			if (nodeEx == null || (null == nodeEx.ObjectBase))
			{
				return;
			}

			// Check out the Package, if need be
			if (!this.CheckoutPackage("Adding script(s) from file(s)", false))
			{
				// No go...they said don't checkout the Package anyways, tho that seems like sort of a mute debate!
				return;
			}
			
			// Cast our ObjectBase to a folder
			PackableFolder folder = nodeEx.ObjectBase as PackableFolder;
			if (null == folder)
			{
				// This really shouldn't happen.
				return;
			}

			// Create an OpenFileDialog, and initialize it with defaults
			// Get the folder that the dialog starts browsing in

			String driveLetter				= string.Empty;
			// A wrapped package starts browsing in the package's own folder, an unwrapped one in
			// the target folder's directory.
			if(this.Package.Wrapped)
			{
				driveLetter					= Package.FolderName;
			}
			else
			{
				driveLetter					= folder.FolderName;
			}

			OpenFileDialog ofd				= new OpenFileDialog();
			ofd.AddExtension				= true;
			ofd.CheckFileExists				= true;
			ofd.CheckPathExists				= true;
			ofd.DefaultExt					= "sql";
			ofd.DereferenceLinks			= true;
			ofd.Filter						= "SQL Scripts (*.sql)|*.sql|All Files (*.*)|*.*";
			ofd.FilterIndex					= 0;
			ofd.InitialDirectory			= driveLetter;
			ofd.Multiselect					= true;
			ofd.RestoreDirectory			= true;
			ofd.ShowReadOnly				= false;

			// If we've got a valid DialogResult, then we've also got some FileNames
			if (DialogResult.OK == ofd.ShowDialog(this))
			{
				// Guards against an OK result that carries no file names, so AddFiles is never
				// called with an empty list.
				if (ofd.FileNames.Length == 0)
				{
					return;
				}
				
				using (new PeltaVik.UI.WaitCursor())
				{
					MainForm.Instance.UpdateMainStatusPanel(false, "Adding scripts to Package");

					try
					{
						// Get our FileNames[] from the FileDialog
						List<String> fileNames = new List<string>();
						foreach (String fileName in ofd.FileNames)
						{
							fileNames.Add(fileName);
						}
						// Files are added in case-insensitive name order rather than the order the
						// dialog returned them, so the tree order is predictable.
						fileNames.Sort(StringComparer.CurrentCultureIgnoreCase);

						AddFiles(fileNames, folder, false, false);

						// Make sure everyone reflects this if needbe
						UIManager.Instance.Update();
					}
					catch (Exception ex)
					{
						Lawg.StdExceptionProcessing("Could not add files to the Package.", this, log, ex);
					}
					finally
					{
						MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
					}
				}
			}
		}

		#endregion

		#region >> OnPackageExecute

		/// <summary>
		/// Handle the 'Execute' tool for the context menu of Package scripts and folders
		/// </summary>
		/// <param name="e"></param>
		[UltraToolHandler("packageExecute")]
		public void OnPackageExecute(ToolClickEventArgs e)
		{
			MainForm.Instance.OnPackageExecute(e);
		}

		#endregion

		#region >> OnPackageSetDescendantsToUseParentsContainer

		/// <summary>
		/// Handles the 'UseParentsContainer' tool, which resets the descendant container property of all selected <see cref="PackBase.Items"/>—if they have one.
		/// </summary>
		/// <param name="e">A Infragistics.Win.UltraWinToolbars.ToolClickEventArgs value.</param>
		[UltraToolHandler("packageSetDescendantsToUseParentsContainer")]
		public void OnPackageSetDescendantsToUseParentsContainer(ToolClickEventArgs e)
		{
			ObjectBaseCollection objectBases = ultraTree.SelectedObjectBases;
			foreach (ObjectBase objectBase in objectBases)
			{
				PackBase packBase = objectBase as PackBase;
				if (null != packBase)
				{
					packBase.ResetDescendantsContainer();
				}
			}
		}

		#endregion

		#endregion


		#region View Tool Handlers

		#region >> OnViewPropertiesWindow

		/// <summary>
		/// Open and set focus to the Properties window.
		/// </summary>
		/// <param name="e"></param>
		[UltraToolHandler("viewPropertiesWindow")]
		public void OnViewPropertiesWindow(ToolClickEventArgs e)
		{
			// End inline editing, on the chance that the user is renaming the selected node.
			ultraTree.EndLabelEdit();

			PropertyMgr.Instance.Show();
		}

		#endregion

		#region >> OnViewRefresh

		/// <summary>
		/// Reloads the tree (from our ObjectBase tree).
		/// </summary>
		/// <param name="e"></param>
		[UltraToolHandler("viewRefresh")]
		public void OnViewRefresh(ToolClickEventArgs e)
		{
			// End inline editing, on the chance that the user is renaming the selected node.
			ultraTree.EndLabelEdit();

			ultraTree.Reload();

			this.UpdatePropertyWindow();
		}

		#endregion

		#endregion


		#region Events

		private void Package_BeforeItemModified(object sender, BeforeItemAffectedEventArgs e)
		{
			if (!this.CheckoutPackage("Change package property", false))
			{
				// Cancelling stops the property change when the user declines the checkout, so an
				// item is never modified without the package checked out.
				e.Cancel = true;
			}
		}

		private void Package_ItemModified(object sender, ItemAffectedEventArgs e)
		{
			// Skipped while the tree is in a batch update; the property window is refreshed once
			// the caller finishes.
			if (ultraTree.IsUpdating)
			{
				return;
			}
			this.UpdatePropertyWindow();
		}

		#endregion


		#region Source Control

		public void SetSCCBinding(string sccServer, string sccProject)
		{
			// save everything first
			if (!this.SaveItAll())
				return;

			try
			{
				// If we're currently part of source control (apart from this process of course), then unbind everything
				if (SourceControlHandler.ProjectOpen)
				{
					// Any existing binding is removed first, so calling with empty server or
					// project just unbinds.
					UnbindPackage(true);
				}

				// If there's no project, then we skip this...eg: we're only unbinding!
				if (sccServer.Length != 0 && sccProject.Length != 0)
				{
					// Get the physical path from the Package name
					string directoryName = Path.GetDirectoryName( this.PackageFile );
					string dbName = sccServer;

					// Open the selected project
					if (!SourceControlHandler.SccOpenProjectManaged(sccProject, directoryName, ref dbName, string.Empty, false, false, MainForm.Instance.Handle, string.Empty))
					{
						MessageBox.Show(this, string.Format("Could not open Source Control project: {0}", SourceControlHandler.LastError), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// Remember the database name returned by the opened project
					this.SourceControlHandler.DatabaseName = dbName;
				}

				// If we have a packageFile (ie: we're not a new package), then update that and bind it up
				if (this.PackageFile.Length != 0)
				{
					// Update the package file and its contained scripts
					RefreshSCCStatusOfCurrentPackage(SourceControlRefreshType.Package);

					// Add the Package itself
					this.SavePackageSCC(false);
				}
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Could not bind the Package to Source Control.", this, log, ex);
			}
		}

		#endregion


		#region UI Events
		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			base.HandleToolClick(e);
		}

		private void ultraTree_AfterCheck(object sender, NodeEventArgs e)
		{

		}

		private void ultraTree_AfterSelect(object sender, SelectEventArgs e)
		{
			this.UpdatePropertyWindow();
			UIManager.Instance.Update();
		}

		private void ultraTree_AfterCheckingItems()
		{
			// The whole package is walked each time, so these sets reflect every script, not just
			// the ones whose check state changed.
			HashSet<Guid> loadedCheckedScripts			= new HashSet<Guid>();
			HashSet<Guid> loadedUncheckedScripts		= new HashSet<Guid>();
			this.collectCheckedScripts(this.Package, loadedCheckedScripts, loadedUncheckedScripts);

			HashSet<Guid> lastCheckedScripts			= new HashSet<Guid>(loadedCheckedScripts);
			HashSet<Guid> lastUncheckedScripts			= new HashSet<Guid>(loadedUncheckedScripts);

			lock (this.checkedScriptsLock)
			{
				// After ExceptWith, lastCheckedScripts holds scripts newly checked since the
				// previous snapshot and lastUncheckedScripts those newly unchecked; with prior
				// checked {A} and current {A,B}, only B remains.
				lastCheckedScripts.ExceptWith(this.checkedScripts);
				lastUncheckedScripts.ExceptWith(this.uncheckedScripts);

				// The snapshot is replaced under the lock even when the change is being cancelled,
				// so a cancel's reversal is diffed against the state it undoes.
				this.checkedScripts						= loadedCheckedScripts;
				this.uncheckedScripts					= loadedUncheckedScripts;
			}

			if (lastCheckedScripts.Count != 0 || lastUncheckedScripts.Count != 0)
			{
				// While CancelScriptSelection is restoring check states, no change event is
				// raised, so listeners do not react to their own reversal.
				if (!this.isCancelingChecking)
				{
					this.ChangeCheckingItems?.Invoke(new ChangeCheckingEventArgs(lastCheckedScripts, lastUncheckedScripts));
				}
			}

			ToolManager.Instance.Update();
		}

		/// <summary>
		/// Recurses through nested folders; items that are neither scripts nor folders are ignored.
		/// </summary>
		private void collectCheckedScripts(PeltaVik.Packages.PackableFolder folder, HashSet<Guid> checkedScripts, HashSet<Guid> uncheckedScripts)
        {
			foreach (ObjectBase item in folder.Items)
			{
				if (item is PeltaVik.Packages.PackableSqlScript)
				{
					if (this.IsItemChecked(item))
					{
						checkedScripts.Add(item.Key);
					}
					else
					{
						uncheckedScripts.Add(item.Key);
					}
				}
				else if(item is PeltaVik.Packages.PackableFolder)
				{
					this.collectCheckedScripts(item as PeltaVik.Packages.PackableFolder, checkedScripts, uncheckedScripts);
				}
			}
		}

		public void CancelScriptSelection(HashSet<Guid> checkedScripts, HashSet<Guid> uncheckedScripts)
		{
			// The flag is cleared in finally so an exception while restoring nodes cannot leave
			// change notifications switched off.
			this.isCancelingChecking = true;
			try
			{
				foreach (Guid key in checkedScripts)
				{
					var node = this.ultraTree.GetNodeByKey(key.ToString());
					if (node != null)
					{
						// Scripts reported as newly checked are unchecked, and newly unchecked
						// ones checked, reversing the last change; keys with no node are skipped.
						node.CheckedState = CheckState.Unchecked;
					}
				}
				foreach (Guid key in uncheckedScripts)
				{
					var node = this.ultraTree.GetNodeByKey(key.ToString());
					if (node != null)
					{
						node.CheckedState = CheckState.Checked;
					}
				}
				ultraTree.Update();
			}
			finally
			{ 
				this.isCancelingChecking = false;
			}
		}

		private void ultraTree_Enter(object sender, EventArgs e)
		{
			this.UpdateTools();
		}

		private void ultraTree_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Let's handle return separately
				if (e.KeyData != Keys.Return)
					return;

				// Enter on an empty tree, with no active node, or while a label is being edited
				// falls through without opening anything.
				if (0 == ultraTree.Nodes.Count) return;
				if (null == ultraTree.ActiveNode) return;

				ObjectBaseTreeNodeEx node = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
				if( node == null || node.IsEditing )
					return;

				// Only handle for Packable Sql Scripts
				if(! (node.ObjectBase is PackableSqlScript ))
					return;

				// Unmodified Enter calls this method


				OnGeneralOpen(null);
			}
			catch (Exception except)
			{
				Lawg.Error(log, except);
			}
		}
		#endregion


		#region Node DoubleClicked

		#region >> ultraTree_NodeDoubleClicked

		/// <summary>
		/// Event handler for NodeDoubleClicked event of UltraTreeEx class.
		/// </summary>
		/// <param name="sender">A System.Object value.</param>
		/// <param name="e">A NodeDoubleClickedEventArgs value.</param>
		private void ultraTree_NodeDoubleClicked(object sender, NodeDoubleClickedEventArgs e)
		{
			ObjectBaseTreeNodeEx node = e.Node as ObjectBaseTreeNodeEx;
			if (null != node)
			{
				// Only handle this for SQL scripts
				if (node.ObjectBase is PackableSqlScript)
				{
					// Scripts open in an editor and do not toggle expansion; every other node,
					// including non-ObjectBase nodes, toggles Expanded.
					this.OnGeneralOpen(null, DocumentPosition.Empty);
					return;
				}
			}

			// Anything else we may want to do
			if (null != e.Node)
			{
				e.Node.Expanded = !e.Node.Expanded;
			}
		}

		#endregion

		#endregion


		#region >> ultraTree_PasteCompleted

		/// <summary>
		/// Handles the PasteCompleted event of the ultraTree control.
		/// </summary>
		private void ultraTree_PasteCompleted(object sender, SingleEventArgs<bool> e)
		{
			try
			{
				// ontoNode may be null (if there's no nodes in the tree), and if that is so we have no business being in this event!
				if (0 == ultraTree.Nodes.Count) return;

				// Unvailable when Wrapped
				if (this.Package.Wrapped)
				{
					// Wrapped packages get no files created on paste, but editors orphaned by the
					// paste are still closed.
					CloseOrphanedSqlScriptWindows(true);
					return;
				}

				bool cutPaste						= e.Value;

				// Show we're busy!
				MainForm.Instance.UpdateMainStatusPanel(false, "Pasting items");
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				if (0 < ultraTree.Nodes.Count)
				{
					// Create files for all items that we just pasted into an unwrapped Package
					ObjectBaseTreeNodeEx rootNode = ultraTree.Nodes[0] as ObjectBaseTreeNodeEx;

					List<string> arrSccFiles		= new List<string>();

					// Recurse nodes which we just pasted to create a file for each SqlScript
					CreateFileForEachUnwrappedNode(rootNode, false, cutPaste, arrSccFiles);

					// Close any stranded editors that may have been created by our SaveAs
					CloseOrphanedSqlScriptWindows(true);

					// The SccQueryInfoManagedUpdateControlledFiles call below doesn't suport duplicates very well, so we
					// use a Dictionary to de-dupe the strings we send 'em, since the call eventually used a 
					// StringDictionary so this makes the call itself less expensive, even if we do make it with an uppercase
					// Dictionary of our own
					Dictionary<string, string> currentKeys		= new Dictionary<string, string>();
					// Paths are de-duplicated case-insensitively by upper-casing the key; the
					// first spelling seen is kept as the value.
					foreach( string item in arrSccFiles)
					{
						if(!currentKeys.ContainsKey(item.ToUpper()))
						{
							currentKeys.Add(item.ToUpper(), item);
						}
					}

					// Gotta tell SCC about those files
					if (this.SourceControlHandler.ProjectOpen && currentKeys.Count > 0)
					{
						MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of new package items");

						// Add the files to source control, with the user's validation, of course
						this.SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(currentKeys, false, this.Handle);

						// Get the new statuses of these items
						this.GetMenuIconStatusForSCCItem();

						// Update the status icons
						this.UpdateStatusIconForOpenPackageScripts();

						// Update any source control tool buttons.
						MainForm.Instance.UpdateSourceControlTools();
						this.UpdateTools();
					}

					// We might have copied locked files in and if so we need to set them readonly
					if(this.SourceControlHandler.ProjectOpen)
					{
						// The original list is used here, so a duplicate path is checked more than
						// once.
						foreach(string fileToCheck in arrSccFiles)
						{
							ValidateReadOnlyStatusOfLockedFile(fileToCheck);
						}
					}

					// Finally save the Package so that its contents are current
					AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();
				}
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Error occurred while completing Paste event.", this, log, ex);
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
				// Resets the cursor set above on every exit, including the early wrapped return.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		#endregion


		#region Utilities

		/// <summary>
		/// Convenient for updating our property window without passing false for the optional parameter
		/// <see cref="UpdatePropertyWindow()"/>.
		/// </summary>
		public void UpdatePropertyWindow()
		{
			this.UpdatePropertyWindow(false);
		}

		public void UpdatePropertyWindow(bool ignoreFocus)
		{
			// If our context is not on the form, then leave the property window alone!
			if (!ignoreFocus && !this.ContainsFocus)
				return;

			bool fNull				= true;

			// Check for multiple selections, but we'll only mess with things for a single seleciton, for now.
			if (1 == ultraTree.SelectedNodes.Count)
			{
				// With a single selection the active node is shown, which is assumed to be the
				// selected one; its ObjectBase may be null.
				ObjectBaseTreeNodeEx nodeEx = ultraTree.ActiveNode as ObjectBaseTreeNodeEx;
				if (null != nodeEx)
				{
						// Whoops, we've got a node...do our normal thing...or did we even get an ObjectBase instance?
						fNull				= false;
						PropertyMgr.Instance.SelectedObject = nodeEx.ObjectBase;
				}
			}
			else if (1 < ultraTree.SelectedNodes.Count)
			{
				fNull				= false;

				ArrayList arrayList		= new ArrayList();

				// Even if there are NO active nodes, make sure we show an empty selection
				for (int i = 0; i < ultraTree.SelectedNodes.Count; ++i)
				{
					// Check for valid node type
					ObjectBaseTreeNodeEx nodeEx = ultraTree.SelectedNodes[i] as ObjectBaseTreeNodeEx;
					// Nodes without an ObjectBase are left out, so the array can be empty and show
					// an empty property grid.
					if ((null != nodeEx) && (null != nodeEx.ObjectBase))
					{
						// Dynamic version
						arrayList.Add(nodeEx.ObjectBase);
					}
				}

				// I'm not sure I need ot do it this way, but whatever
				object[] objs		= new object[arrayList.Count];
				arrayList.CopyTo(objs);
				PropertyMgr.Instance.SelectedObjects	= objs;
			}

			// This would be more gracefull somewhere other than here, imho
			if (fNull)
			{
				// Show an empty list for node types that we don't know how to introspect
				PropertyMgr.Instance.SelectedObject = null;
			}
		}

		public bool ShouldShowWrapUnwrapTools
		{
			get
			{
				// True only when the first selected node is the tree's root, compared by key
				// ignoring case; an empty selection gives false before Nodes[0] is read.
				return ultraTree.SelectedNodes.Count > 0 &&
					string.Compare(ultraTree.SelectedNodes[0].Key, ultraTree.Nodes[0].Key, true) == 0;
			}
		}

		public void UpdatePackageTools(bool packageExecute)
		{
			ToolManager tm = ToolManager.Instance;
			// BeginUpdate/EndUpdate batch the toolbar change, and the finally keeps the manager
			// from staying in update mode if setting the tool throws.
			tm.BeginUpdate();
			try
			{
				tm.SetToolEnabled("packageExecute", packageExecute, toolbarsManager);
			}
			finally
			{
				tm.EndUpdate();
			}
		}

		#endregion
	}
}
