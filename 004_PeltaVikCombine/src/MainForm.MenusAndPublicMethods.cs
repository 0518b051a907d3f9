/*
 * Wires toolbar and menu tools to handler methods through UltraToolHandler attributes, and exposes
 * public methods that other parts of the program call on the main form. The View handlers bring a
 * docked pane forward through ShowDockPane. The Window handlers rearrange tabbed MDI groups, and
 * every Create handler passes the clicked tool on to HandleCreateMenu. The public methods reopen a
 * file after a source control operation, marshal title refreshes onto the UI thread, and save file
 * or package documents with Yes/No/All/Cancel prompts that carry across windows. They also fill
 * the query database combo behind a re-entry flag and set an MDI child's tab image and icon.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

using log4net;


using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTree;

using ActiproSoftware.SyntaxEditor;

using PeltaVik;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using PeltaVik.ServiceProcess;
using PeltaVik.UI;
using PeltaVik.UI.MessageBoxExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.Editor;

using Debug = System.Diagnostics.Debug;
using Package = PeltaVik.Packages.Package;

namespace PeltaVik.Combine
{
	public partial class MainForm : BaseForm
	{
	    #region MainForm Event Handlers
		/// <summary>
		/// Each of these View handlers passes true then false to ShowDockPane, the same pairing
		/// ShowPackageExplorer and the two-argument Show overloads below use for activate and
		/// closeIfShowing.
		/// </summary>
		[UltraToolHandler("viewCodeSnippets")]
		public void OnViewCodeSnippets(ToolClickEventArgs e)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(snippetsManagerPanel), true, false);
		}
		[UltraToolHandler("viewContainerManager")]
		public void OnViewContainerManager(ToolClickEventArgs e)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(containerManagerPanel), true, false);
		}
		[UltraToolHandler("viewFindResults")]
		public void OnViewFindResults(ToolClickEventArgs e)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(findResults1Panel), true, false);
		}
		[UltraToolHandler("viewObjectBrowser")]
		public void OnViewObjectBrowser(ToolClickEventArgs e)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(objectBrowserPanel), true, false);
		}

		[UltraToolHandler("viewPackageExplorer")]
		public void OnViewPackageExplorer(ToolClickEventArgs e)
		{
			ShowPackageExplorer(true);
		}

		/// <summary>
		/// Unlike the other View commands, this one and the results command pass true for
		/// closeIfShowing.
		/// </summary>
		[UltraToolHandler("viewPackageOutput")]
		public void OnViewPackageOutput(ToolClickEventArgs e)
		{
			ShowPackageOutput(true, true);
		}

		[UltraToolHandler("viewPackageResults")]
		public void OnViewPackageResults(ToolClickEventArgs e)
		{
			ShowPackageResults(true, true);
		}

		[UltraToolHandler("viewPropertiesWindow")]
		public void OnViewPropertiesWindow(ToolClickEventArgs e)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(propertyWindowPanel), true, false);
		}

		[UltraToolHandler("viewExecutionStatus")]
		public void OnExecutionStatus(ToolClickEventArgs e)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(executionStatusPanel), true, false);
		}

		[UltraToolHandler("toolsOptions")]
		public void OnToolsOptions(ToolClickEventArgs e)
		{
			HandleOnToolsOptions(e, string.Empty);
		}

		[UltraToolHandler("toolsDockToolbars")]
		public void OnDockToolbars(ToolClickEventArgs e)
		{
			// x counts every toolbar in the collection, floating or not, so a floating toolbar's
			// slot comes from its position in the collection. For x = 1, 2, 3, 4 the two integers
			// passed to Reposition are (1,0), (2,1), (2,0) and (3,1).
			int x = 1;
			foreach (UltraToolbar toolbar in toolbarsManager.Toolbars)
			{
				if (toolbar.DockedPosition.Equals(DockedPosition.Floating)) toolbar.Reposition(DockedPosition.Top, ((x / 2) + 1), ((x - 1) % 2));
				x++;
			}
		}

		#region Window Menu

		[UltraToolHandler("windowTabbedDocuments")]
		public void OnWindowTabbedDocuments(ToolClickEventArgs e)
		{
			// The cast assumes the tool is a StateButtonTool; any other tool type would throw
			// InvalidCastException here.
			GeneralSettings.Instance.UseTabbedDocuments = ((StateButtonTool)e.Tool).Checked;
		}

		[UltraToolHandler("windowNewHorizontalTabGroup")]
		public void OnWindowNewHorizontalTabGroup(ToolClickEventArgs e)
		{
			// The active tab is captured first, then the manager-wide orientation is set, and only
			// then is the tab moved, so the new last group is laid out with the new orientation.
			MdiTab tab = tabbedMdiManager.ActiveTab;
			tabbedMdiManager.Orientation = Orientation.Horizontal;
			tab.MoveToNewGroup(MdiTabGroupPosition.Last);
		}

		[UltraToolHandler("windowNewVerticalTabGroup")]
		public void OnWindowNewVerticalTabGroup(ToolClickEventArgs e)
		{
			MdiTab tab = tabbedMdiManager.ActiveTab;
			tabbedMdiManager.Orientation = Orientation.Vertical;
			tab.MoveToNewGroup(MdiTabGroupPosition.Last);
		}

		[UltraToolHandler("windowMovetoPreviousTabGroup")]
		public void OnWindowMovetoPreviousTabGroup(ToolClickEventArgs e)
		{
			MdiTab tab = tabbedMdiManager.ActiveTab;
			tab.MoveToGroup(MdiTabGroupPosition.Previous);
		}

		[UltraToolHandler("windowMovetoNextTabGroup")]
		public void OnWindowMovetoNextTabGroup(ToolClickEventArgs e)
		{
			MdiTab tab = tabbedMdiManager.ActiveTab;
			tab.MoveToGroup(MdiTabGroupPosition.Next);
		}

		[UltraToolHandler("windowCloseAllDocuments")]
		public void OnWindowCloseAllDocuments(ToolClickEventArgs e)
		{
			// Null sender and event arguments are passed, so the Close All handler is reused
			// without a real menu click.
			OnMenuItemCloseAllClick(null, null);
		}

		#endregion Window Menu

		#region Create Menu

		/// <summary>
		/// Every Create handler passes only the clicked tool, so HandleCreateMenu has to tell the
		/// templates apart from the tool itself.
		/// </summary>
		[UltraToolHandler("createCreateStoredProcedure")]
		public void createCreateStoredProcedure(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createInlineTableFunction")]
		public void createInlineTableFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createMultistatementTableFunction")]
		public void createMultistatementTableFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createScalarFunction")]
		public void createScalarFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createCLRFunction")]
		public void createCLRFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createCreateTable")]
		public void createCreateTable(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTableAddprimaryKey")]
		public void createTableAddprimaryKey(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTableAddForeignKey")]
		public void createTableAddForeignKey(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTableAddColumns")]
		public void createTableAddColumns(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTableAddCheckConstraint")]
		public void createTableAddCheckConstraint(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTableAddDefaultConstraint")]
		public void createTableAddDefaultConstraint(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTableAddUniqueConstraint")]
		public void createTableAddUniqueConstraint(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createViewBasicView")]
		public void createViewBasicView(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createViewIndexedView")]
		public void createViewIndexedView(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createIndexPrimaryKeyClusteredIndex")]
		public void createIndexPrimaryKeyClusteredIndex(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createIndexUniqueClusteredIndex")]
		public void createIndexUniqueClusteredIndex(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createIndexNonuniqueClusteredIndex")]
		public void createIndexNonuniqueClusteredIndex(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createIndexUniqueNonclusteredIndex")]
		public void createIndexUniqueNonclusteredIndex(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createIndexNonuniqueNonclusteredIndex")]
		public void createIndexNonuniqueNonclusteredIndex(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createIndexFullTextIndex")]
		public void createIndexFullTextIndex(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTriggerTableTrigger")]
		public void createTriggerTableTrigger(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createTriggerDBTrigger")]
		public void createTriggerDBTrigger(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createDefaultTableDefault")]
		public void createDefaultTableDefault(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createDefaultUserDefinedDefault")]
		public void createDefaultUserDefinedDefault(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createDatabaseOnonefilegroup")]
		public void createDatabaseOnonefilegroup(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createDatabaseOnmultiplefilegroups")]
		public void createDatabaseOnmultiplefilegroups(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createUser")]
		public void createUser(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		[UltraToolHandler("createRole")]
		public void createRole(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

		#endregion Create Menu

		#endregion

		#region MainForm Public Methods

		/// <summary>
		/// Brings a file's window in line with source control after an operation. It refreshes the
		/// file's status, sets its read-only attribute to match, and then opens a new window,
		/// reloads the existing one, or just selects it.
		/// </summary>
		public void OpenSCCFile(string fileName, bool newFileWasChangedBySccAndNeedsReload)
		{
			// The caller's cursor is restored on the early missing-file return and again at the
			// end.
			Cursor original = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			
			// assume we open file
			bool openFile = true;

			// if the file is already open and modified, ask if they want
			// to discard the changed and reopen from the server version
			bool unsavedChanges = false;
			Form child = this.GetMDIChildFromFileName(fileName);
			if (null != child && child is SqlScriptChildForm)
			{
				SqlScriptChildForm childForm = child as SqlScriptChildForm;
				if (null != childForm && childForm.Document.Modified)
				{
					unsavedChanges = true;
				}
			}

			// follow parameter to open file
			openFile = newFileWasChangedBySccAndNeedsReload;

			// A missing file stops here after a warning, before any source control query or window
			// change.
			if (!File.Exists(fileName))
			{
				Cursor.Current = original;
				MessageBox.Show(this, string.Format("File not found.{0}{0}{1}", System.Environment.NewLine, fileName), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			this.UpdateMainStatusPanel(false, "Opening file");

			// Keys are upper-cased paths because ControlledFiles is looked up below with
			// fileName.ToUpper(). A failed status update only warns, and the method carries on
			// with whatever status is already cached.
			Dictionary<string, string> controlledFiles = new Dictionary<string, string>();
			controlledFiles.Add(fileName.ToUpper(), fileName);
			if (false == PackageExplorer.SourceControlHandlerNonPackage.SccQueryInfoManagedUpdateControlledFiles(controlledFiles, false, this.Handle))
			{
				Cursor.Current = original;
				MessageBox.Show(this, string.Format("Failed to update the file source control status.{0}Error: {1}{0}{0}{2}",
					System.Environment.NewLine,
					PackageExplorer.SourceControlHandlerNonPackage.LastError,
					fileName),
					"Combine",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}

			// The read-only flag follows source control state. If the file is checked in or
			// checked out by someone else, it becomes ReadOnly. If it is checked out by this user,
			// uncontrolled or deleted, it becomes Normal. SetAttributes replaces the whole
			// attribute set, so either call also clears any other attributes.
			if (PackageExplorer.SourceControlHandlerNonPackage.ProjectOpen && PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles.ContainsKey(fileName.ToUpper()))
			{
				FileAttributes atr = File.GetAttributes(fileName);
				bool fileReadonly = (atr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
				if (PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsCheckedIn || PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsCheckedOutByOther)
				{
					if (!fileReadonly)
					{
						File.SetAttributes(fileName, FileAttributes.ReadOnly);
					}
				}

				if (PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsCheckedOutByMe || !PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsControlled || PackageExplorer.SourceControlHandlerNonPackage.ControlledFiles[fileName.ToUpper()].IsDeleted)
				{
					if (fileReadonly)
					{
						File.SetAttributes(fileName, FileAttributes.Normal);
					}
				}
			}

			// reopen when the open document has unsaved changes
			if (!openFile && unsavedChanges)
			{
				openFile = true;
			}

			// With no window open, the file opens against the database of the active MDI child.
			// With a window open, it is reloaded when openFile is set, or otherwise just brought
			// to the front.
			if (null == child)
			{
				MsSqlDatabaseInfo database = SqlScriptChildForm.GetDatabaseInfoFromActiveMdiChild();

				MainForm.Instance.OpenFile(fileName, database);
			}
			else if (openFile)
			{
				this.ReopenItemAfterSCCOperation(child as SqlScriptChildForm, true, fileName);
			}
			else
			{
				child.Select();
			}

			// The package script icons and source control tools are refreshed on all three paths
			// above.
			PackageExplorer.UpdateStatusIconForOpenPackageScripts(true);

			UpdateSourceControlTools();
			Cursor.Current = original;
		}

		public void RefreshMdiChildrenTitles(bool asynchronous)
		{
			// BeginInvoke needs a window handle, so a disposed form or one without a handle
			// returns without doing anything.
			if (this.IsDisposed || !this.IsHandleCreated)
				return;

			if (asynchronous || this.InvokeRequired)
			{
				// The posted call passes false, and because it runs on the UI thread where
				// InvokeRequired is false, it falls through to the loop instead of posting again.
				this.BeginInvoke(new RefreshMdiChildrenTitlesDelegate(this.RefreshMdiChildrenTitles),
					new object[] {
						false});
				return;
			}

			foreach (Form form in this.MdiChildren)
			{
				SqlScriptChildForm sqlScriptForm = form as SqlScriptChildForm;
				if (null != sqlScriptForm)
					sqlScriptForm.UpdateTitle(true);
			}

			return;
		}

		public bool ReloadStore(PeltaVik.Stores.StoreBase sb)
		{
			// Credentials are refreshed before the load so LoadStore uses the current repository
			// settings.
			ContainerSettings.Instance.UpdateRepositoryCredentials();
			ContainerManager.LoadStore(sb, false);
			// Returns true only when the store ended up with a stored object that reports itself
			// loaded.
			return null != sb.StoredObjectBase && sb.StoredObjectBase.IsLoaded;
		}

		/// <summary>
		/// Saves, and optionally closes, the open script windows whose path is in files. It returns
		/// false only when the user picks Cancel, and windows handled before the cancel stay saved
		/// or closed.
		/// </summary>
		public bool SaveDocuments(IList<string> files, bool closeWindow)
		{
			if (null == files || files.Count == 0)
				return true;

			// The list is deduplicated without regard to case, so "A.sql" and "a.sql" count as one
			// entry; checking first keeps Add from throwing on a repeat.
			Dictionary<string, int> filesList = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
			foreach (string file in files)
				if (false == filesList.ContainsKey(file))
					filesList.Add(file, 0);

			bool noToAll = false;
			bool yesToAll = false;
			foreach (Form form in this.MdiChildren)
			{
				SqlScriptChildForm sqlScriptForm = form as SqlScriptChildForm;
				if (null == sqlScriptForm || null == sqlScriptForm.Document)
					continue;

				bool isPackage = false;
				string formName = string.Empty;

				Documents.PackableSqlScriptOpenDocument packageDocument = sqlScriptForm.Document as Documents.PackableSqlScriptOpenDocument;

				if (null != packageDocument)
				{
					// A package document whose script is null is skipped, so its window is neither
					// prompted for nor closed.
					if (null == packageDocument.Script)
					{
						continue; // this is deleted from Package in background by other form
					}
					formName = packageDocument.Script.FullPath;
					isPackage = true;
				}
				else
				{
					Documents.FileOpenDocument fileDocument = sqlScriptForm.Document as Documents.FileOpenDocument;
					if (null != fileDocument)
					{
						formName = fileDocument.FullPath;
					}
				}

				// Documents that are neither package nor file documents keep an empty name and are
				// left alone.
				if (formName.Length > 0 && filesList.ContainsKey(formName))
				{
					// Unmodified documents get no prompt but are still closed when closeWindow is
					// set.
					if (sqlScriptForm.Document.Modified)
					{
						bool saveFile = false;
						// yesToAll and noToAll persist over the remaining windows, so after an All
						// answer no more prompts appear. After "No to All", later modified
						// documents are skipped but still closed if requested.
						if (yesToAll)
						{
							saveFile = true;
						}
						else if (!noToAll)
						{
							string message = isPackage ? string.Format("The Package script '{0}' has been modified, would you like to save it?", formName) : string.Format("The file '{0}' has been modified, would you like to save it?", formName);
							string result = MessageBoxExManager.ShowYesNoQuestionDialog(this, message, "Combine", true, true, true);
							// The dialog's answer is matched as text without regard to case; "No"
							// or any other answer leaves saveFile false.
							if (String.Compare(result, "Cancel", StringComparison.OrdinalIgnoreCase) == 0)
							{
								return false;
							}
							else if (String.Compare(result, "Yes", StringComparison.OrdinalIgnoreCase) == 0)
							{
								saveFile = true;
							}
							else if (String.Compare(result, "Yes to All", StringComparison.OrdinalIgnoreCase) == 0)
							{
								saveFile = true;
								yesToAll = true;
							}
							else if (String.Compare(result, "No to All", StringComparison.OrdinalIgnoreCase) == 0)
							{
								noToAll = true;
							}
						}

						if (saveFile)
						{
							sqlScriptForm.SaveFile();
						}
					}

					if (closeWindow)
					{
						sqlScriptForm.Close(true);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// The overload chain fills in defaults: forceSave false, savePackage true, htNodes null,
		/// package prompt not limited to a selected node, and prompting on.
		/// </summary>
		public bool SavePackageAndDocuments()
		{
			return SavePackageAndDocuments(false);
		}

		public bool SavePackageAndDocuments(bool forceSave)
		{
			bool savePackage = true;
			return SavePackageAndDocuments(forceSave, savePackage);
		}

		public bool SavePackageAndDocuments(bool forceSave, bool savePackage)
		{
			Hashtable htNodes = null;

			return SavePackageAndDocuments(forceSave, savePackage, htNodes);
		}

		public bool SavePackageAndDocuments(bool forceSave, bool savePackage, Hashtable htNodes)
		{
			bool savePackagePromptOnlyIfPackageNodeSelected = false;
			bool promptUserBeforeSaveModifiedItem = true;
			return SavePackageAndDocuments(forceSave, savePackage, htNodes, savePackagePromptOnlyIfPackageNodeSelected, promptUserBeforeSaveModifiedItem);
		}

		public bool SavePackageAndDocuments(bool forceSave, bool savePackage, Hashtable htNodes, bool savePackagePromptOnlyIfPackageNodeSelected, bool promptUserBeforeSaveModifiedItem)
		{
			// An empty package file path means no package is open, and that counts as success.
			if (0 == PackageExplorer.PackageFile.Length)
				return true; // nothing to save, no error here

			// In the selected-node mode, the package is saved only if it is modified and its key
			// is in htNodes, so htNodes must not be null there. In the other mode, savePackage
			// gates it; the non-short-circuit & gives the same result as && for bools.
			if (savePackagePromptOnlyIfPackageNodeSelected ? PackageExplorer.Package.Modified && htNodes.ContainsKey(PackageExplorer.Package.Key.ToString()) : PackageExplorer.Package.Modified & savePackage)
			{
				// The prompt shows only when saving is not forced and prompting is on; otherwise
				// the answer is treated as Yes.
				DialogResult dialogResult = (!forceSave && promptUserBeforeSaveModifiedItem) ? MessageBox.Show(this, "The Package has been modified, would you like to save it?", "Combine", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) : DialogResult.Yes;

				if (dialogResult == DialogResult.Cancel)
				{
					return false;
				}
				else if ((dialogResult == DialogResult.Yes) && !PackageExplorer.SavePackage(true, true))
				{
					return false;
				}
			}

			// result carries the last answer across scripts. Presetting "Yes to All" when
			// prompting is off saves every modified script in scope without asking.
			string result = string.Empty;
			if (!promptUserBeforeSaveModifiedItem)
			{
				result = "Yes to All";
			}

			// Only windows holding package scripts are considered here; plain file documents are
			// not touched.
			foreach (Form form in MdiChildren)
			{
				SqlScriptChildForm scriptForm = form as SqlScriptChildForm;

				if (scriptForm != null)
				{
					Documents.PackableSqlScriptOpenDocument document = scriptForm.Document as Documents.PackableSqlScriptOpenDocument;

					if (null != document)
					{
						PeltaVik.Packages.PackableSqlScript script = document.Script;

						if (null != script)
						{
							bool saveScript = true;
							// When htNodes is given, only scripts whose key is in it are
							// candidates; null means all package scripts.
							if (htNodes != null)
							{
								if (!htNodes.Contains(script.Key.ToString()))
									saveScript = false;
							}

							if (saveScript && document.Modified)
							{
								if (String.Compare(result, "Yes to All", true) != 0 && String.Compare(result, "No to All", true) != 0)
								{
									string message = string.Format("The Package script '{0}' has been modified, would you like to save it?", document.Name);
									result = PackageExplorer.YesNoAllCancelMessageBox("Combine", message, true);
								}

								// "No" or "No to All" leaves the script unsaved, Cancel aborts the
								// whole save, and a script whose SaveFile returns false also
								// aborts with false.
								if (String.Compare(result, "Cancel", true) == 0)
								{
									return false;
								}
								else if ((String.Compare(result, "Yes to All", true) == 0) || (String.Compare(result, "Yes", true) == 0))
								{
									if (!scriptForm.SaveFile())
										return false;
								}
							}
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Both overloads call the three-argument form: this one passes false, false, and the next
		/// one passes true followed by the caller's value.
		/// </summary>
		public void SetQueryContainerCombo(PeltaVik.Containers.Container container)
		{
			SetQueryContainerCombo(container, false, false);
		}

		public void SetQueryContainerCombo(PeltaVik.Containers.Container container, bool enabled)
		{
			SetQueryContainerCombo(container, true, enabled);
		}

		/// <summary>
		/// Defaults skipIfInEditMode to true, so a combo the user is typing in is not overwritten.
		/// </summary>
		public void SetQueryDatabasesComboText(string activeDB, bool setEnabled, bool enabled)
		{
			SetQueryDatabasesComboText(activeDB, setEnabled, enabled, true);
		}

		public void SetQueryDatabasesComboText(string activeDB, bool setEnabled, bool enabled, bool skipIfInEditMode)
		{
			// The flag makes any nested call made while this one runs return at once. The finally
			// block clears it on the edit-mode return and on exceptions too.
			if (updatingQueryDatabasesCombo)
			{
				return;
			}

			updatingQueryDatabasesCombo = true;

			try
			{
				ComboBoxTool combo = toolbarsManager.Tools["queryDatabasesCombo"] as ComboBoxTool;
				if (skipIfInEditMode && combo.IsInEditMode)
				{
					return;
				}

				// The list is rebuilt to hold only the active database. For "Sales", it gets one
				// selected item "Sales" and the tooltip becomes "Sales". A null or empty name
				// leaves the list empty and the tooltip unchanged.
				combo.ValueList.SortStyle = ValueListSortStyle.Ascending;
				combo.ValueList.ValueListItems.Clear();
				if (activeDB != null && activeDB.Length > 0)
				{
					ValueListItem item = combo.ValueList.ValueListItems.Add(activeDB, activeDB);
					combo.ValueList.SelectedItem = item;
					combo.SelectedItem = item;
					combo.SharedProps.ToolTipText = item.DisplayText;
				}

				if (setEnabled)
				{
					// Enabled is written only when setEnabled is true and the value actually
					// differs.
					if (enabled != combo.SharedProps.Enabled)
					{
						combo.SharedProps.Enabled = enabled;
					}
				}
			}
			finally
			{
				updatingQueryDatabasesCombo = false;
			}
		}

		public void ShowPackageExplorer(bool activate)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(packageExplorerPanel), activate, false);
		}

		/// <summary>
		/// Defaults closeIfShowing to false; ShowPackageResults below follows the same pattern.
		/// </summary>
		public void ShowPackageOutput(bool activate)
		{
			ShowPackageOutput(activate, false);
		}

		public void ShowPackageOutput(bool activate, bool closeIfShowing)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(outputPanel), activate, closeIfShowing);
		}

		/// <summary>
		/// Writes a source control provider's message to the output pane and shows the pane.
		/// </summary>
		public void AppendSourceControlMessage(string message)
		{
			outputControl.AppendMessageLine("Source Control", message);
			// false is passed for activate, so the pane is shown without being activated.
			ShowPackageOutput(false);
		}

		public void ShowPackageResults(bool activate)
		{
			ShowPackageResults(activate, false);
		}

		public void ShowPackageResults(bool activate, bool closeIfShowing)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(resultPanel), activate, closeIfShowing);
		}

		/// <summary>
		/// Frees the native icon handle that Bitmap.GetHicon creates; Icon.FromHandle does not take
		/// ownership of it.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		public void UpdateMDIChildImage(Form child, Bitmap image)
		{
			MdiTab tab = tabbedMdiManager.TabFromForm(child);
			if (null != tab)
			{
				// The tab image is set only when the form has a tab, but the form icon below is
				// set in every case.
				tab.Settings.TabAppearance.Image = image;
			}
			IntPtr hIcon = image.GetHicon();
			// The icon is cloned inside the using block so the child keeps its own copy after the
			// wrapper is disposed and the handle is destroyed.
			using (Icon icon = Icon.FromHandle(hIcon))
			{
				child.Icon = (Icon)icon.Clone();
			}
			// user32 exists only on Windows; under Mono the call would throw.
			if (System.Environment.OSVersion.Platform == PlatformID.Win32NT)
				DestroyIcon(hIcon);
		}
	    #endregion
	}
}
