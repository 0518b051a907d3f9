/*
 * Adds script files to the open package and creates, opens, finds items in or closes packages
 * shown in the explorer tree. AddFiles takes one of two paths. For an unwrapped package, scripts
 * live as files under folders on disk, so it may build a chain of linked folders, get files from
 * source control and copy files in. For a wrapped package, each file's text is stored in the item
 * instead. Both paths then reload the tree and check and select the new nodes. The OpenPackage
 * overloads all lead to the four-argument version, which loads the package into a fresh store
 * manager, hooks its modification events, closes editors that hold its files and can then open its
 * source control binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using ActiproSoftware.SyntaxEditor;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using Microsoft.Win32;
using log4net;

using PeltaVik;
using PeltaVik.IO;
using PeltaVik.Combine.Documents;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.MessageBoxExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.Stores;
using PeltaVik.CYDEBEX;

namespace PeltaVik.Combine
{
	public partial class PackageExplorerControl : BaseUserControl
	{
		#region New Methods

		/// <summary>
		/// Runs inside a wait cursor and a BeginUpdate/EndUpdate pair on the tree. An early return
		/// still runs the finally block, but it skips the auto-save at the end. The caller's files
		/// list is changed in place: existing, unfetched or missing entries are removed from it. A
		/// null or empty list does nothing.
		/// </summary>
		private void AddFiles(List<string> files, PackableFolder parent, bool autoLink, bool getFromSCC)
		{
			if (files == null || files.Count == 0) { return; }
			using(WaitCursor w = new WaitCursor())
			{
				((UltraControlBase)this.ultraTree).BeginUpdate();
				try
				{
					// newItems gathers every created script so they can be selected after the
					// reload. newPaths is filled only in the unwrapped branch, so the later source
					// control refresh and read-only checks run only for unwrapped packages.
					List<PackableSqlScript> newItems = new List<PackableSqlScript>(files.Count);
					List<string> newPaths = null;

					if (!this.Package.Wrapped)
					{
						// Only the first file's directory is examined, and the relative folder
						// chain built from it is used as the target for every file in the list.
						string justDir = Path.GetDirectoryName(files[0]);

						bool createLinkedFolder = false;
						bool ignoreExistingFiles = false;
						string[] justDirParts = null;

						// Create any necessary directory structure then link files to it
						if (PathEx.GetSubDirectoryRelativeParts(parent.FolderName, justDir, ref justDirParts))
						{
							// Without autoLink the user chooses whether to link; Cancel leaves
							// before anything is created. If the user declines linking,
							// createLinkedFolder stays false, so the files are copied into the
							// original parent folder under unique names.
							if(!autoLink)
							{
								LinkPackageItemDialog dlg = new LinkPackageItemDialog();
								DialogResult ret = dlg.ShowDialog(this);

								w.ResetWaitCursor();

								if (DialogResult.Cancel == ret) { return; }

								if (dlg.LinkFiles)
								{
									createLinkedFolder = true;
									ignoreExistingFiles = dlg.IgnoreExistingFiles;
								}
							}
							else
							{
								createLinkedFolder = true;
								ignoreExistingFiles = true;
							}

							if (createLinkedFolder && justDirParts != null)
							{
								// Descends one level per path part, creating missing folders as it
								// goes. For example, if the parts are Tables and Core, parent
								// becomes Tables and then Tables/Core. Empty parts are skipped.
								foreach (string dir in justDirParts)
								{
									if (dir == null || dir.Length == 0) { continue; }
									ObjectBase obj = parent.GetItem(dir);
									PackableFolder tmpFolder = obj as PackableFolder;
									// An item of the same name that is not a folder stops the
									// whole add. Folders already created for earlier parts stay in
									// the package.
									if (null != obj && null == tmpFolder)
									{
										string objPath = obj.Path;
										PackBase loadedObj = obj as PackBase;
										// The message shows the item's RelativePath when it is
										// non-empty, and otherwise its Path.
										if (loadedObj is PackBase)
										{
											PackBase pb = obj as PackBase;
											string loadedPath = pb.RelativePath;
											if (loadedPath.Length != 0)
											{
												objPath = loadedPath;
											}
										}

										string message =
											string.Format(
												"Cannot create the folder '{0}' because a non-folder item by that name already exists. " +
												"The selected file(s) cannot be linked.", objPath);
										MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);

										w.ResetWaitCursor();

										return;
									}
									if (null == tmpFolder)
									{
										tmpFolder = new PackableFolder();
										tmpFolder.Name = dir;
										parent.Items.Add(tmpFolder);
									}

									parent = tmpFolder;
								}
							}
						}

						// Get path where file will be placed
						string fullPath = parent.FolderName;

						// If the target directory doesn't exist, create it
						if (!Directory.Exists(fullPath))
						{
							Directory.CreateDirectory(fullPath);
						}

						// If necessary, get rid of items from addition list that already exist
						if (ignoreExistingFiles)
						{
							// Walks backwards so that RemoveAt does not shift entries that have
							// not been visited yet. Each file is matched by its name without
							// extension, so C:\x\Orders.sql is dropped when parent already holds
							// an item keyed Orders.
							for (int i = files.Count - 1; i >= 0; i--)
							{
								string objectKey = Path.GetFileNameWithoutExtension(files[i]);
								if (null != parent.GetItem(objectKey))
								{
									files.RemoveAt(i);
								}
							}
						}

						// Prompt for child script saves
						if (!MainForm.Instance.SaveDocuments(files, createLinkedFolder))
						{
							return;
						}

						w.ResetWaitCursor();

						SFCCIManaged scc = this.SourceControlHandler;

						// Get the files from source control
						if (getFromSCC)
						{
							// A get from source control needs an initialized provider. The
							// exception still passes through the finally block, so EndUpdate runs.
							if (null == scc || !scc.ProviderInitialized)
							{
								throw new InvalidOperationException("Get from SCC was requested, but the Package is not controlled.");
							}

							// Refreshes the status of these files so the ControlledFiles lookup
							// below has current entries. That lookup uses upper-cased paths.
							if (!scc.SccQueryInfoManagedUpdateControlledFiles(files, true, this.Handle))
							{
								string message = string.Format("Failed to retrieve source control status of the files.\nError: {0}", scc.LastError);

								MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
								return;
							}

							w.ResetWaitCursor();

							List<string> filesToGet = new List<string>(files.Count);
							List<string> filesToUndo = new List<string>(files.Count);

							// These flags remember a "No to All" or "Yes to All" answer for the
							// rest of the loop, so the user is asked at most once per file until
							// either answer is given.
							bool leaveAllAlone = false;
							bool overwriteAll = false;

							foreach (string s in files)
							{
								if (s == null || s.Length == 0) { continue; }

								string sUpper = s.ToUpper();

								ControlledFile cf = null;
								// Files that have no controlled entry are neither fetched nor
								// undone; they stay in files and are added later only if they
								// exist on disk.
								if (!scc.ControlledFiles.TryGetValue(sUpper, out cf) || null == cf)
								{
									continue;
								}

								// A file that already exists locally and is checked out by the
								// current user is never overwritten. For other existing files, the
								// answers "Yes" and "Yes to All", and any answer other than the
								// two "No" forms, fall through and schedule a get.
								if (File.Exists(s))
								{
									// Skip overwrites for checked-out files
									if (cf.IsCheckedOutByMe || leaveAllAlone)
									{
										continue;
									}
									if (!overwriteAll)
									{
										// Warn the user
										string message =
											string.Format("A file with the same name already exists in the local Package folder. " +
												"Would you like to overwrite the existing file with the version from source control?\n\nFile: {0}", s);

										string answer =
											MessageBoxExManager.ShowYesNoQuestionDialog(this, message, "Combine", true, true);

										w.ResetWaitCursor();

										// User opted not to overwrite the file
										if (String.Compare(answer, "No", true) == 0)
										{
											continue;
										}
										// User opted to not replace any existing files
										else if (String.Compare(answer, "No to All", true) == 0)
										{
											leaveAllAlone = true;
											continue;
										}
										// User opted to replace all existing files
										else if (String.Compare(answer, "Yes to All", true) == 0)
										{
											overwriteAll = true;
										}
									}
								}
								else
								{
									// Schedule checked-out items that don't exist
									if (cf.IsCheckedOutByMe && scc.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally)
									{
										filesToUndo.Add(s);
									}
								}
								filesToGet.Add(s);
							}

							// Undo-checkout runs before the get. A failed undo returns before any
							// file is fetched.
							if (null != filesToUndo && filesToUndo.Count != 0)
							{
								bool canceled = false;

								if (!scc.SccUncheckoutManaged(filesToUndo, ref canceled, this.Handle))
								{
									string message =
										string.Format("Failed to undo the check-out of one or more files.\nError: {0}", scc.LastError);
									MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
									return;
								}

								w.ResetWaitCursor();
							}

							if (null != filesToGet && filesToGet.Count != 0)
							{
								bool canceled = false;

								if (!scc.SccGetManaged(filesToGet, 0, ref canceled, this.Handle))
								{
									string message =
										string.Format("Failed to get one or more files from source control.\nError: {0}", scc.LastError);
									MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Question);
									return;
								}

								w.ResetWaitCursor();
							}
						}

						// Don't operate anything that doesn't still exist
						for (int i = files.Count - 1; i >= 0; i--)
						{
							if (!File.Exists(files[i]))
							{
								files.RemoveAt(i);
							}
						}

						newPaths = new List<string>(files.Count);

						// Add each file to the package
						foreach (string filePath in files)
						{
							if (filePath == null || filePath.Length == 0) { continue; }

							string oldFileName = filePath;
							string newItemName = Path.GetFileNameWithoutExtension(oldFileName);

							// Add scripts
							PackableSqlScript ss = new PackableSqlScript();
							// The item name comes from the file name without extension and is made
							// unique within parent. Linking passes false as the third argument;
							// copying passes true.
							ss.Name = ss.GetUniqueName(parent, newItemName, !createLinkedFolder);

							// Add them to the desired parent item
							parent.Items.Add(ss);
							newItems.Add(ss);

							// Move file to package location
							oldFileName = ss.FullPath;
							if (!createLinkedFolder || !File.Exists(oldFileName))
							{
								File.Copy(filePath, oldFileName);
							}

							newPaths.Add(oldFileName);

							// Clears the read-only attribute on the package copy, which may carry
							// over from a source-control file.
							if (File.Exists(oldFileName))
							{
								FileAttributesEx.SetReadOnly(oldFileName, false);
							}
						}
					}
					else
					{
						// A wrapped package writes nothing to disk. Each file's text goes into the
						// script item, under a name made unique with the two-argument
						// GetUniqueName.
						foreach (string filePath in files)
						{
							string newItemName = Path.GetFileNameWithoutExtension(filePath);

							// Add scripts
							PackableSqlScript ss = new PackableSqlScript();
							ss.Name = ss.GetUniqueName(parent, newItemName);

							ss.TextNotModified2 = EncodedFile.ReadText(filePath);

							// Add them to the desired parent item
							parent.Items.Add(ss);

							newItems.Add(ss);
						}
					}

					this.Package.Modified = true;

					// The tree is reloaded before the node lookups below, so that nodes for the
					// new items exist.
					this.ultraTree.Reload();

					w.ResetWaitCursor();

					this.ultraTree.SelectedNodes.Clear();

					// The first new node found becomes the active node and is scrolled into view.
					// Every found node is checked and selected.
					bool selected = true;
					foreach (PackableSqlScript item in newItems)
					{
						UltraTreeNode utn = this.ultraTree.GetNodeByKey(item.Key.ToString());
						if (null != utn)
						{
							utn.CheckedState = System.Windows.Forms.CheckState.Checked;
							utn.Selected = true;
							if (selected)
							{
								this.ultraTree.ActiveNode = utn;
								utn.BringIntoView();
								selected = false;
							}
						}
					}

					if (null != newPaths && newPaths.Count != 0)
					{
						// The status refresh needs an open source control project. The read-only
						// checks below run either way.
						if (this.SourceControlHandler.ProjectOpen)
						{
							MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of new package items");
							this.SourceControlHandler.SccQueryInfoManagedUpdateControlledFiles(newPaths, false, this.Handle);

							GetMenuIconStatusForSCCItem();
							UpdateStatusIconForOpenPackageScripts();
						}

						foreach(string path in newPaths)
						{
							ValidateReadOnlyStatusOfLockedFile(path);
						}
					}
				}
				finally
				{
					((UltraControlBase)this.ultraTree).EndUpdate();
				}

				// Reached only when the block finished without an early return.
				AutoSaveUnwrappedPackageAfterOperatonThatModifiesFS();
			}
		}
	  
		/// <summary>
		/// Creates a uniquely named script under parent with the given text. For an unwrapped
		/// package it is saved to disk at once; for a wrapped package it stays in memory.
		/// </summary>
		private PackableSqlScript AddSQLScript(PackableFolder parent, string name, string text)
		{
			PackableSqlScript newScript = new PackableSqlScript();
			newScript.Name = newScript.GetUniqueName(parent, name, !this.Package.Wrapped);

			newScript.Text = text;

			parent.Items.Add(newScript);

			if(!this.Package.Wrapped) { newScript.Save(true); }
			
			// Editing recently open node should not make it stale yet
			newScript.ModifiedOverride = false;

			return newScript;
		}

		/// <summary>
		/// Closes any open source control project first, then creates the parent directory if
		/// needed. It builds a file store holding one new Package with the default aggregation type
		/// and its name taken from the file name, and saves that store immediately. The tree is
		/// then switched to a new store manager that holds only this store.
		/// </summary>
		public void NewPackage(string fullPath, bool wrapped, SqlScriptChildForm.SaveDocumentDelegate saveDocDelegate)
		{
			if (this.SourceControlHandler.ProjectOpen)
			{
				this.SourceControlHandler.SccCloseProjectManaged();
			}

			this.saveDocumentDelegate = saveDocDelegate;

			string parentDir = Path.GetDirectoryName(fullPath);

			if (!Directory.Exists(parentDir))
			{
				Directory.CreateDirectory(parentDir);
			}

			PackageFileStore fs = new PackageFileStore();
			fs.FileName = fullPath;

			Package newPackage = new Package();
			newPackage.AggregationType = PackageSettings.Instance.DefaultAggregationType;
			newPackage.Name = Path.GetFileNameWithoutExtension(fullPath);
			newPackage.Wrapped = wrapped;
			fs.StoredObjectBase.Items.Add(newPackage);

			PackageStoreManager sm = new PackageStoreManager();
			sm.Stores.Add(fs);

			fs.Save();

			// Brand new package shouldn't need saving.
			fs.StoredObjectBase.DescendantsModified = false;

			GeneralSettings.Instance.AddToRecentPackagesHistory(fullPath);

			// Hides StoredPackage nodes so that the Package appears as the top node of the tree.
			this.ultraTree.InvisibleTypes.Add(typeof(StoredPackage));
			this.ultraTree.StoreManager = sm;

			Package package = this.Package;

			// Hooks the package's modification events, in the same way the four-argument
			// OpenPackage does.
			if (null != package)
			{
				package.BeforeItemModified += new ObjectBase.BeforeItemModifiedHandler(Package_BeforeItemModified);
				package.ItemModified += new ObjectBase.ItemModifiedHandler(Package_ItemModified);
			}

			this.ultraTree.ExpandAll();

			ObjectBaseTreeNodeEx node = this.ultraTree.GetNodeByKey(this.Package.Key.ToString()) as ObjectBaseTreeNodeEx;
			if (null != node)
			{
				node.Selected = true;
				node.Expanded = true;
			}

			this.Package.PackageFileName = this.PackageFile;
			
			// avoid possibility of having a new package using an old .scc
			DeletePackageSCC();

			Lawg.Info(log, "New Package '{0}' created.", newPackage.Name);
		}

		/// <summary>
		/// Finds the item in the Package by its full path,
		/// then selects the item and opens an editor on the item.
		/// </summary>
		/// <param name="item">The found item</param>
		/// <remarks>Only works for items it thinks are still found.</remarks>
		public void OpenFindItem(PeltaVik.Packages.Find.PackageFindItem item)
		{
			// Works only for scripts whose path starts with the package's root entry. Anything
			// else, or a path with no tree node, gets the not-found message.
			Package package = this.Package;
			if (null != package)
			{
				string itemPath = item.FullPath;

				bool found = false;

				if (package.IsRootPathEntry(itemPath))
				{
					itemPath = package.RemoveRootPathEntry(itemPath);
					PackableSqlScript packPss = package.GetItem(itemPath) as PackableSqlScript;

					ObjectBaseTreeNodeEx utn = null;
					if(null != packPss)
					{
						utn = this.ultraTree.GetNodeByKey(packPss.Key.ToString()) as ObjectBaseTreeNodeEx;
					}

					if (null != utn)
					{
						found = true;
						DocumentPosition dp = new DocumentPosition(item.Line - 1, item.Character - 1);
						OnGeneralOpen(null, dp, utn, false, true, true);
					}
				}

				if (!found)
				{
					MessageBox.Show(this, "Cannot open the given item because it cannot be found in the current Package", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
			}
			else
			{
				MessageBox.Show(this, "Cannot open the given item because the associated Package is not open", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Reuses the save delegate already stored from the previous New or Open call.
		/// </summary>
		public void OpenPackage(string fullPath)
		{
			this.OpenPackage(fullPath, this.saveDocumentDelegate);
		}

		public void OpenPackage(string fullPath, SqlScriptChildForm.SaveDocumentDelegate saveDocDelegate)
		{
			// Defaults to not reusing an existing binding; the next overload then defaults to
			// opening the package's source control file.
			bool reuseExistingSCCBinding = false;
			this.OpenPackage(fullPath, saveDocDelegate, reuseExistingSCCBinding);
		}

		public void OpenPackage(string fullPath, SqlScriptChildForm.SaveDocumentDelegate saveDocDelegate, bool reuseExistingSCCBinding)
		{
			bool openSCCFile = true;
			OpenPackage(fullPath, saveDocDelegate, reuseExistingSCCBinding, openSCCFile);
		}

		public void OpenPackage(string fullPath, SqlScriptChildForm.SaveDocumentDelegate saveDocDelegate, bool reuseExistingSCCBinding, bool openSCCFile)
		{
			this.saveDocumentDelegate = saveDocDelegate;

			// A missing file only shows a message; the currently shown package is left as it is.
			if (File.Exists(fullPath))
			{
				GeneralSettings.Instance.AddToRecentPackagesHistory(fullPath);

				long startTime = HiResTimer.Ticks;

				this.TopLevelControl.Refresh();

				PackageFileStore fs = new PackageFileStore();
				fs.FileName = fullPath;

				Cursor.Current = Cursors.WaitCursor;

				((UltraControlBase)this.ultraTree).BeginUpdate();

				try
				{
					// openingPackage is true only while the load runs and is reset in finally.
					this.openingPackage = true;

					PackageStoreManager sm = new PackageStoreManager();
					sm.Stores.Add(fs);

					// Any error from Load or the steps after it is reported through
					// StdExceptionProcessing rather than rethrown. The tree update, the cursor and
					// the timing log are still finished in finally.
					fs.Load();

					// Newly loaded package shouldn't need saving.
					fs.StoredObjectBase.DescendantsModified = false;

					this.ultraTree.InvisibleTypes.Add(typeof(StoredPackage));

					this.ultraTree.StoreManager = sm;

					Package package = this.Package;

					if (null != package)
					{
						package.BeforeItemModified += new ObjectBase.BeforeItemModifiedHandler(Package_BeforeItemModified);
						package.ItemModified += new ObjectBase.ItemModifiedHandler(Package_ItemModified);

						ObjectBaseTreeNodeEx rootNode = this.ultraTree.GetNodeByKey(package.Key.ToString()) as ObjectBaseTreeNodeEx;

						if (null != rootNode)
						{
							rootNode.CheckedState = System.Windows.Forms.CheckState.Checked;
							rootNode.Selected = true;
							rootNode.Expanded = true;
						}

						this.Package.PackageFileName = this.PackageFile;

						// Close files from the package being opened
						CloseFilesWhenPackageOpens();

						// Editors are closed before the binding is opened. OpenPackageFromSCC
						// passes false here and binds afterwards.
						if (openSCCFile)
						{
							OpenPackageSCC(fullPath, reuseExistingSCCBinding);
						}
					}
				}
				catch(Exception ex)
				{
					Lawg.StdExceptionProcessing(String.Format("There was an error opening the package '{0}'.", fullPath), this, log, ex);
				}
				finally
				{
					((UltraControlBase)this.ultraTree).EndUpdate();
					Cursor.Current = Cursors.Default;
					Lawg.Info(log, "Opened '{0}' in {1:0.000} seconds.", Path.GetFileName(fullPath), HiResTimer.Seconds(startTime));
					this.openingPackage = false;
				}
			}
			else
			{
				MessageBox.Show(this, String.Format("Package file is not found."), "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		// This checks to see if files in the package, that are open in the editor,
		// no longer belong to the package and need to be closed.
		private void CloseFilesWhenPackageOpens()
		{
			// Nothing is done for a wrapped package or when no package is open.
			if (null == this.Package || this.Package.Wrapped) { return; }
			
			try
			{
				// Load files of Package, if any
				ObjectBaseTreeNodeEx packageNode = this.ultraTree.Nodes[0] as ObjectBaseTreeNodeEx;
				// The lookup below upper-cases each editor path, so the collected keys are
				// compared on upper-cased paths.
				Dictionary<string, string> files = new Dictionary<string, string>();
				GetPackageFiles(packageNode, files);

				if (files.Count == 0)
				{
					return;
				}

				// Holds the last answer across all editors. Once "Yes to All" or "No to All" is
				// given, no more prompts appear. Any answer other than "Yes" or "Yes to All"
				// closes the editor via Close(true) without saving.
				string yesNoAllanswer = string.Empty;

				// Iterate through editor windows
				foreach (System.Windows.Forms.Form mdiChild in MainForm.Instance.MdiChildren)
				{
					SqlScriptChildForm scriptForm = mdiChild as SqlScriptChildForm;

					if (null != scriptForm)
					{
						string path = string.Empty;
						bool modified = false;

						PackableSqlScriptOpenDocument psod = scriptForm.Document as PackableSqlScriptOpenDocument;
						if(null == psod)
						{
							FileOpenDocument fod = scriptForm.Document as FileOpenDocument;

							if(null == fod) { continue; }

							path = fod.FullPath;
						}
						else
						{
							if(null == psod.Script) { continue; }

							path = psod.Script.FullPath;
						}

						if(path.Length == 0) { continue; }
						
						modified = scriptForm.Document.Modified;

						MainForm.Instance.UpdateMainStatusPanel(false, 
							string.Format("Validating script {0}", Path.GetFileNameWithoutExtension(path)));

						string upperPath = path.ToUpper();

						// If the item exists in the opening package, close the editor if open.
						if (files.ContainsKey(upperPath))
						{
							if (!modified)
							{
								scriptForm.Close();
							}
							else
							{
								if (String.Compare(yesNoAllanswer, "Yes to All", true) != 0 &&
									String.Compare(yesNoAllanswer, "No to All", true) != 0)
								{
									string message =
										string.Format(
											"One or more package files are open in the editor and must be closed. Would you like to save the changes to the file?{1}{1}{0}",
											path,
											Environment.NewLine);
									yesNoAllanswer = YesNoAllCancelMessageBox("Combine", message, false);
								}

								if (String.Compare(yesNoAllanswer, "Yes to All", true) == 0 ||
									String.Compare(yesNoAllanswer, "Yes", true) == 0)
								{
									// Clears a read-only attribute so that SaveFile can write to
									// the file.
									if (File.Exists(path))
									{
										FileAttributes attr = File.GetAttributes(path);
										bool attribReadOnly = ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
										if (attribReadOnly)
										{
											File.SetAttributes(path, FileAttributes.Normal);
										}
									}

									scriptForm.SaveFile();
									scriptForm.Close();
								}
								else
								{
									scriptForm.Close(true);
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Lawg.StdExceptionProcessing("Error occurred processing package files.", this, log, ex);
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
			}
		}

		public void OpenPackageFromSCC(string localPath, string sccServer, 
			string sccProject, string packageFile, SqlScriptChildForm.SaveDocumentDelegate saveDocDelegate)
		{
			// Rejects null or empty arguments. The localPath check uses the csSCClocalPath
			// constant as the parameter name.
			if (localPath == null) { throw new ArgumentNullException(csSCClocalPath); }
			if (localPath.Length == 0) { throw new ArgumentException("localPath is empty", csSCClocalPath); }
			if (sccServer == null) { throw new ArgumentNullException("sccServer"); }
			if (sccServer.Length == 0) { throw new ArgumentException("sccServer is empty", "sccServer"); }
			if (sccProject == null) { throw new ArgumentNullException("sccProject"); }
			if (sccProject.Length == 0) { throw new ArgumentException("sccProject is empty", "sccProject"); }
			if (packageFile == null) { throw new ArgumentNullException("packageFile"); }
			if (packageFile.Length == 0) { throw new ArgumentException("packageFile is empty", "packageFile"); }

			// A copy of the server value is passed by reference to the project open call; it is
			// not used again in this method.
			string originalSCCServer = sccServer;

			Cursor cursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			this.SourceControlHandler.ResetControlledFiles();

			if (!this.SourceControlHandler.SccOpenProjectManaged(sccProject, localPath, ref originalSCCServer, String.Empty, false, false, MainForm.Instance.Handle, String.Empty))
			{
				Cursor.Current = cursor;

				string message = string.Format("Could not open Source Control project: {0}", this.SourceControlHandler.LastError);
				MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			MainForm.Instance.UpdateMainStatusPanel(false, "Updating source control status of the package file");

			// A failed get only shows a warning. The existence check below still decides whether
			// the method continues, so an older local copy would still be opened.
			if (!this.SourceControlHandler.SccGetSingleFile(packageFile, MainForm.Instance.Handle))
			{
				MessageBox.Show(this,
					string.Format("Failed to get package file from the source control.{0}Error: {1}{0}{0}{2}",
					Environment.NewLine,
					this.SourceControlHandler.LastError,
					packageFile),
				"Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			if (!File.Exists(packageFile))
			{
				Cursor.Current = cursor;

				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");

				string message = String.Format("Could not find Package file: {0}", packageFile);
				MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				
				return;
			}

			// Open without binding, then bind below
			OpenPackage(packageFile, saveDocDelegate, true, false);

			Cursor.Current = Cursors.WaitCursor;

			MainForm.Instance.UpdateMainStatusPanel(false, "Opening Package Items");

			try
			{
				SCCGetAllUnwrappedPackageItems2(false);

				SavePackageSCC(true);

				RefreshSCCStatusOfCurrentPackage(SourceControlRefreshType.Package);
			}
			finally
			{
				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
				Cursor.Current = cursor;
			}

			UIManager.Instance.Update();
		}

		/// <summary>
		/// Always asks the two-argument overload to close the editors for files the package
		/// contains.
		/// </summary>
		public bool ClosePackage(bool promptToSave)
		{
			bool closeFilesContainedInPackage = true;

			{
				return ClosePackage(promptToSave, closeFilesContainedInPackage);
			}
		}
		
		#endregion
	}
}
