/*
 * Gives a SQL script child form its document lifecycle, status bar and toolbar state. Reload swaps
 * the form's document in the shared DocumentManager and reloads the editor text while editor
 * events are unhooked. SaveFile either saves in place through SaveDocument or goes to SaveFileAs,
 * which also ends in SaveDocument; saving asks saveDocumentDelegate before writing and checks the
 * target's read-only state. The Update* methods marshal themselves onto the UI thread with
 * BeginInvoke when asked to run asynchronously or when called off-thread, and most of them return
 * early unless this form is the active MDI child. The status reset timer is shared with
 * UpdateStatusPanel and guarded by statusResetLock.
 */
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.SqlServer.MessageBox;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.Harvest.Engine;
using PeltaVik.IO;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Packages;
using PeltaVik.Snippets;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Xml;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;
using Timer = System.Windows.Forms.Timer;

namespace PeltaVik.Combine
{
	public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
	{
		//
		// Public Methods
		// ---------------------------------------------------------------
		//
		/// <summary>
		/// Reload the document.
		/// </summary>
		public void Reload(DocumentPosition caretPosition, Documents.OpenDocument document)
		{
			// A reload requested while the document text is changing is deferred: the editor is
			// made read-only and the same call is queued with BeginInvoke. The queued call clears
			// ReadOnly in its outer finally once it runs.
			if (insideDocumentTextChanging)
			{
				editor.SyntaxEditor.Document.ReadOnly = true;
				BeginInvoke(new ReloadDelegate(Reload), [caretPosition, document]);
				return;
			}

			try
			{
				UpdateStatusPanel(false, "Reloading document");

				Cursor.Current = Cursors.WaitCursor;

				// Work around to allow the scrips reload mechanism to work
				// as expected.
				if (document == null &&
					this.document is Documents.PackableSqlScriptOpenDocument)
				{
					// With no new document passed and a packable script open, a fresh wrapper
					// around the same Script is built so the document swap below still runs.
					var packableSqlScriptOpenDocument =
						this.document as Documents.PackableSqlScriptOpenDocument;
					document = new Documents.PackableSqlScriptOpenDocument(
						packableSqlScriptOpenDocument.Script);
				}

				// Allow null document argument. This means that a new document
				// should not be created.
				if (null != document)
				{
					// Remove the old document from the document manager.
					try
					{
						// Failures while detaching the old document are swallowed so the new
						// document is still set and registered below.
						if (null != this.document)
						{
							if (Documents.DocumentManager.Instance.Documents.
								Contains(this.document))
							{
								Documents.DocumentManager.Instance.
									RemoveDocument(this.document);
							}
							// Unhooking the old document's events keeps it from raising into this
							// form after it has been replaced.
							UnhookOpenDocumentEvents(this.document);
						}
					}
					catch (Exception) { }

					// Set the new document.
					this.document = document;

					// Add the new document to the document manager.
					if (!Documents.DocumentManager.Instance.Documents.
							Contains(this.document))
					{
						// AddDocument pairs the document with this form. The Contains check stops
						// the same instance from being registered twice.
						Documents.DocumentManager.Instance.AddDocument(this.document, this);
					}

					// Hook up the document events.
					HookOpenDocumentEvents(this.document);
				}

				// Editor events are unhooked before the text is assigned so that loading is not
				// handled as a user edit. The inner finally re-hooks them even if Load throws.
				try
				{
					// Don't catch SyntaxEditor TextChanged events caused by
					// the line below.
					UnhookEditorEvents();

					// Load the document.
					editor.DocumentText = this.document.Load();

					// Both the document's and the editor's modified flags are cleared so freshly
					// loaded text does not count as unsaved.
					this.document.Modified = false;

					editor.SyntaxEditor.Document.Modified = false;

					UpdateTitle(false);

					// The caret is set after the text is loaded so that the position refers to the
					// new content.
					SetCaretPosition(caretPosition);
				}
				finally
				{
					// Re-enable SyntaxEditor TextChanged events.
					HookEditorEvents();
				}
			}
			finally
			{
				// This runs whether loading succeeded or failed. It releases the read-only state
				// set by the deferred path and restores the status text and cursor.
				editor.SyntaxEditor.Document.ReadOnly = false;

				UpdateStatusPanel(false, "Ready");

				Cursor.Current = Cursors.Default;
			}
		}

		public void DelayLoad()
		{
			DelayLoad(true);
		}

		public void EnableHelp(bool enable)
		{
			helpProvider.Enabled = enable;
		}

		public MsSqlDatabaseInfo GetDatabaseInfo()
		{
			MsSqlDatabaseInfo databaseInfo = null;

			// Returns null when there is no executioner. Otherwise it returns a clone whose
			// DatabaseName is replaced by the connection's current database. For example, info
			// created for "master" after a switch to "Sales" comes back as "Sales".
			if (databaseExecutioner != null && null != databaseExecutioner.DatabaseInfo)
			{
				databaseInfo =
					databaseExecutioner.DatabaseInfo.Clone(true, false) as
						MsSqlDatabaseInfo;
				if (null != databaseInfo && databaseExecutioner.ConnectionInfo != null)
				{
					databaseInfo.DatabaseName =
						databaseExecutioner.ConnectionInfo.DatabaseName;
				}
			}

			return databaseInfo;
		}

		public DocumentPosition GetCaretPosition()
		{
			// Returns DocumentPosition.Empty when the editor is null.
			return editor?.GetCaretPosition() ?? DocumentPosition.Empty;
		}

		public ICollection<string> GetDatabases()
		{
			// Returns an empty list when not connected. Otherwise every call queries the server
			// for the names, using the stored connection properties.
			if (databaseExecutioner == null)
			{
				return [];
			}

			return Server.GetDatabaseNames(databaseExecutioner.DatabaseInfo.ConnectionProperties).ToList();
		}

		public void InsertSnippet(Snippet snippet)
		{
			try
			{
				if (!CanEdit()) return;

				var intelliPrompt = editor.SyntaxEditor.IntelliPrompt;
				var codeSnippets = intelliPrompt.CodeSnippets;

				codeSnippets.AutoEscapeInsertSnippetDescriptions = true;

				// A snippet file can hold several snippets, and only the first is activated. A
				// file with none leaves the editor unchanged.
				var lst = CodeSnippet.LoadFromXml(snippet.SnippetFile);
				if (lst.Length > 0)
				{
					codeSnippets.Activate(lst[0]);
					CodeSnippet activeSnippet = codeSnippets.ActiveCodeSnippet;
				}
			}
			catch (XmlException ex)
			{
				// Malformed XML gets its own message. This catch must stay before the general one
				// because XmlException derives from Exception.
				Lawg.StdExceptionProcessing(
					string.Format(
						"Structure of the selected snippet file '{0}' is invalid.", snippet.SnippetFile),
					this, Log, ex);
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing(
					string.Format(
						"Could not open snippet '{0}'.", snippet.SnippetFile), this, Log, ex);
			}
		}

		public void InsertText(string text)
		{
			if (IsDisposed)
			{
				return;
			}

			if (!CanEdit()) return;

			// Assigning SelectedText replaces whatever is selected in the active view.
			editor.SyntaxEditor.SelectedView.SelectedText = text;
		}

		public void ResetStatusPanel(int secondsDelay)
		{
			// A delay of zero or less resets the panel at once on the calling thread. A positive
			// delay schedules a one-shot System.Threading.Timer, for example 5 seconds becomes
			// 5000 ms due time with an Infinite period, so it fires once.
			if (secondsDelay <= 0)
			{
				InternalResetStatusPanel(null);
			}
			else
			{
				lock (statusResetLock)
				{
					// Any pending timer is disposed first, so only the latest delay counts. The
					// same lock is taken by UpdateStatusPanel when it cancels a pending reset.
					if (statusResetTimer != null)
					{
						statusResetTimer.Dispose();
						statusResetTimer = null;
					}

					statusResetTimer = new System.Threading.Timer(
						new System.Threading.TimerCallback(
							InternalResetStatusPanel), null, secondsDelay * 1000,
						System.Threading.Timeout.Infinite);
				}
			}
		}

		public bool SaveFile()
		{
			// If file open document, save file.
			var fileOpenDocument = Document as Documents.FileOpenDocument;
			// When the document is not a FileOpenDocument, the lifted comparison null != 0 is
			// true, so it is saved in place too. Only a file document with an empty FullPath goes
			// to Save As.
			if (fileOpenDocument?.FullPath.Length != 0)
			{
				// Save in place.
				return SaveDocument(string.Empty, null);
			}
			else
			{
				// Save as.
				return SaveFileAs();
			}
		}

		public bool SaveDocument(string fullPath, Encoding encoding)
		{
			var saved = false;

			try
			{
				// Set only when the file branch wrote successfully. Any other document type, or a
				// file document with no path at all, reaches the generic save below.
				var forceSave = false;

				// Save the text.
				var textDocument = Document as Documents.FileOpenDocument;
				if (textDocument != null)
				{
					// Specifying a null encoding will cause the text to be
					// saved in its original encoding.


					// Use existing script full path in place
					// of a [save as]-specified full path.

					if (fullPath.Length == 0)
					{
						fullPath = textDocument.FullPath;
					}

					// Save the file.
					if (fullPath.Length != 0)
					{

						var packageExplorer = MainForm.Instance.PackageExplorer;
						if (packageExplorer != null)
						{
							// A check-out is needed only when all of these hold: no SCC project is
							// open, a provider is selected, the local folder, project and server
							// mappings are all non-empty, the handler is not in disconnected mode,
							// and the target lies under the mapped local folder.
							bool needCheckOut = ((
								!packageExplorer.SourceControlHandlerNonPackage.ProjectOpen) &&
								packageExplorer.SourceControlHandlerNonPackage.ProviderSelected &&
								packageExplorer.
									SourceControlHandlerNonPackage.EnvironmentSettings.
									SelectedAnyFileMappingLocalFolder.Length > 0 &&
								packageExplorer.
									SourceControlHandlerNonPackage.EnvironmentSettings.
									SelectedAnyFileMappingSCCProject.Length > 0 &&
								packageExplorer.
									SourceControlHandlerNonPackage.EnvironmentSettings.
									SelectedAnyFileMappingSCCServer.Length > 0 &&
								!packageExplorer.
									SourceControlHandlerNonPackage.DisconnectedMode &&
								packageExplorer.IsSubFile(fullPath,
									packageExplorer.
										SourceControlHandlerNonPackage.
										EnvironmentSettings.
										SelectedAnyFileMappingLocalFolder));

							if (needCheckOut)
							{
								MainForm.Instance.UpdateMainStatusPanel(false, "Opening Source Control Project");

								// The path relative to the mapped folder is passed to open the
								// project. A failure only shows a message and the save still
								// continues.
								string subFilePath =
									PathEx.GetRelativePath(
										packageExplorer.
											SourceControlHandlerNonPackage.
											EnvironmentSettings.
											SelectedAnyFileMappingLocalFolder, fullPath);

								if (!packageExplorer.
										SourceControlHandlerNonPackage.
										SccOpenProjectManaged(
											packageExplorer.
												SourceControlHandlerNonPackage.
												EnvironmentSettings, Handle, subFilePath))
								{
									MessageBox.Show(
										$"Failed to open source control project. Verify source control settings.{System.Environment.NewLine}{packageExplorer.SourceControlHandlerNonPackage.LastError}",
										"Could Not Open Source Control Project",
										MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							}
						}

						if (saveDocumentDelegate != null)
						{
							// The delegate is first called with false, false as a pre-save check,
							// and a false result aborts the save with false. The second argument
							// says whether the document is a packable script.
							if (!saveDocumentDelegate(
									fullPath, (Document is Documents.PackableSqlScriptOpenDocument),
									false, false))
							{
								return saved;
							}
						}
						else
						{
							// A missing delegate is only logged, and the save continues without
							// that check.
							DebugLog(
								$"SqlScriptChildForm.SaveDocument: saveDocumentDelegate is NULL!!!; FileOpenDocument file: {fullPath}");
						}

						// A failed read-only check refreshes the source control tools and aborts
						// without writing.
						if (!CheckFileReadOnlyPropertyOnSave(fullPath, "file"))
						{
							MainForm.Instance.UpdateSourceControlTools();

							return false;
						}

						saved = textDocument.Save(editor.DocumentText, fullPath, encoding);
						forceSave = saved;

						if (forceSave)
						{
							// After a successful write the delegate is called again, this time
							// with its third argument true.
							saveDocumentDelegate?.Invoke(
								fullPath, (Document is Documents.PackableSqlScriptOpenDocument),
								true, false);
						}

						if (packageExplorer != null)
						{
							MainForm.Instance.PackageExplorer.UpdateStatusIconForOpenPackageScripts(true);
							MainForm.Instance.UpdateSourceControlTools();
							UIManager.Instance.Update();
						}

						// The path goes into recent-files history only if the file exists after
						// saving.
						if (File.Exists(fullPath))
						{
							GeneralSettings.Instance.AddToRecentFilesHistory(fullPath);
						}
					}

					// Once the file branch had a path, its result is final and the generic branch
					// is skipped.
					if (fullPath.Length > 0)
					{
						return saved;
					}
				}

				if (!forceSave)
				{
					MainForm.Instance.UpdateMainStatusPanel(false, "Saving file");

					string ssccFilename = string.Empty;
					string saveType = string.Empty;
					// The type-specific name picked here feeds the delegate and read-only checks.
					// A wrapped package uses the package file, an unwrapped one uses the script
					// path, and a plain file uses FullPath. For other document types it stays
					// empty, those checks are skipped and Document.Save writes directly.
					if (Document is Documents.PackableSqlScriptOpenDocument)
					{
						var packableSqlScriptOpenDocument = (Documents.PackableSqlScriptOpenDocument)document;

						if (MainForm.Instance.PackageExplorer.Package.Wrapped)
						{
							saveType = "package";
							ssccFilename = MainForm.Instance.PackageExplorer.PackageFile;
						}
						else if (packableSqlScriptOpenDocument.Script != null)
						{
							saveType = "package item";
							ssccFilename = packableSqlScriptOpenDocument.Script.FullPath;
						}
					}
					else if (Document is Documents.FileOpenDocument)
					{
						ssccFilename =
							((Documents.FileOpenDocument)Document).FullPath;

						saveType = "file";
					}

					if (saveDocumentDelegate != null && ssccFilename.Length > 0)
					{
						if (!saveDocumentDelegate(
								ssccFilename,
								(Document is Documents.PackableSqlScriptOpenDocument),
								false, false))
						{
							return saved;
						}
					}
					else
					{
						DebugLog(
							$"SqlScriptChildForm.SaveDocument: saveDocumentDelegate is NULL!!!; file: {ssccFilename}");
					}

					if (ssccFilename.Length > 0 && !CheckFileReadOnlyPropertyOnSave(ssccFilename, saveType))
					{
						MainForm.Instance.UpdateSourceControlTools();

						return false;
					}

					// The generic save passes only the text, so the document chooses its own
					// target.
					saved = Document.Save(editor.DocumentText);

					if (saved)
					{
						UpdateTitle(false);
					}
				}
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing(
					"Combine was unable to save document.", this,
					Log, ex);
			}
			finally
			{
				// The property window and main status are refreshed whatever happened. Errors here
				// are ignored so they cannot replace the save result.
				try
				{
					// Update property window.
					UpdatePropertyWindow(true, false);

					// Update status panel.
					MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
				}
				catch { }
			}
			return saved;
		}

		public bool SaveFileAs()
		{
			var saved = false;

			var saveFileDialog = new EncodingSaveFileDialogEx()
			{
				AddExtension = true,
				CheckPathExists = true,
				DefaultExt = "sql",
				DereferenceLinks = true,
				Filter = SqlScriptFilter,
				OverwritePrompt = true,
				RestoreDirectory = false,
				FileName = Document.Name
			};
			// Document.Name seeds the file name, with ".sql" appended when missing, for example
			// "Query1" becomes "Query1.sql".
			if (!saveFileDialog.FileName.EndsWith(".sql"))
			{
				saveFileDialog.FileName += ".sql";
			}

			// Set the initial directory to the document directory.
			if (Document is Documents.FileOpenDocument fileOpenDocument)
			{
				// For a file document that has a file name, that name replaces the default and the
				// dialog opens in the file's folder.
				if (fileOpenDocument.FileName.Length != 0)
				{
					saveFileDialog.FileName = fileOpenDocument.FileName;
					if (fileOpenDocument.FullPath.Length != 0)
					{
						saveFileDialog.InitialDirectory =
							Path.GetDirectoryName(fileOpenDocument.FullPath);
					}
				}
			}

            if (DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				// Save the document.
				saved = SaveDocument(saveFileDialog.FileName, saveFileDialog.Encoding);
				UpdateTitle(true);
			}

			return saved;
		}

		public void SetCaretPosition(DocumentPosition caretPosition)
		{
			editor?.SetCaretPosition(caretPosition);
		}

		public void SelectEditorControl(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			// When requested asynchronously or from another thread, the call is re-queued with
			// false. The queued call then runs the focus code directly once the current message,
			// such as a closing dialog, has finished.
			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new SelectEditorControlDelegate(SelectEditorControl), [false]);
				return;
			}

			editor.Focus();
			editor.Select();
		}

		public void ShowConnectDialog()
		{
			var databaseInfo = GetDatabaseInfo();
			// The current connection properties, or null when not connected, seed the dialog.
			// Confirming builds new info holding only the chosen connection properties.
			var databaseConnectDialog = new ConnectDialog(databaseInfo?.ConnectionProperties);

			if (DialogResult.OK == databaseConnectDialog.ShowDialog(this))
			{
				Connect(
					new MsSqlDatabaseInfo
					{
						ConnectionProperties = databaseConnectDialog.ConnectionProperties
					}, false);
			}

			// Under Mono closing the dialog gives the focus back neither to the editor nor to the window,
			// whose activation updates all the tools on Windows (the main window's Source Control menu too).
			SelectEditorControl(true);
			BeginInvoke(new MethodInvoker(UIManager.Instance.Update));
		}

		public void ShowOutput(bool activate)
		{
			ShowOutput(activate, false);
		}

		public void ShowOutput(bool activate, bool closeIfShowing)
		{
			// The dock layout is saved after every show, activate or close toggle, so the pane
			// state persists. ShowResults does the same for the results pane.
			ShowDockPane(ultraDockManager1.PaneFromControl(outputPanel), activate, closeIfShowing);

			SaveDockSettings();
		}

		public void ShowResults(bool activate)
		{
			ShowResults(activate, false);
		}

		public void ShowResults(bool activate, bool closeIfShowing)
		{
			ShowDockPane(ultraDockManager1.PaneFromControl(resultPanel), activate, closeIfShowing);

			SaveDockSettings();
		}

		public void ShowSccInfoPanel(bool visible)
		{
			if (IsDisposed)
			{
				return;
			}

			if (InvokeRequired == true)
			{
				BeginInvoke(new ShowSccInfoPanelDelegate(ShowSccInfoPanel), [visible]);
				return;
			}

			statusBar.Panels["sccInfo"].Visible = visible;
		}

		public void SwitchDatabase(string database, bool setFocus)
		{
			// A null or empty name is ignored. Without an executioner nothing is switched, but the
			// panels and status are still refreshed.
			if (String.IsNullOrEmpty(database))
			{
				return;
			}

			try
			{
				UpdateStatusPanel(true, "Switching Database");

				if (null != databaseExecutioner)
				{
					databaseExecutioner.SwitchDatabase(database);
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);

				string message = String.Format("Could not switch database to {0}", database);

				var appEx = new ApplicationException(message, ex);
				// The failure is wrapped with the database name and shown in a dialog. The method
				// then carries on to refresh the connection panels.
				var exceptionMessageBox = new ExceptionMessageBox(appEx)
					{Caption = "Combine", Symbol = ExceptionMessageBoxSymbol.Error};
				exceptionMessageBox.Show(this);
			}

			if (setFocus)
			{
				editor.Select();
			}

			UpdateConnectionInfoPanels(true);

			UpdateStatusPanel(true, "Ready");
		}

		public void UpdateFileTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateFileToolsDelegate(UpdateFileTools), [false]);
				return;
			}

			// Only the active MDI child writes the shared toolbar state. A form without an MDI
			// parent still updates.
			if (MdiParent != null && !Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				// Enable always.
				manager.SetToolEnabled("filePopup", true);
				manager.SetToolEnabled("fileCloseFile", true);
				manager.SetToolEnabled("filePageSetup", true);
				manager.SetToolEnabled("filePrint", true);
				manager.SetToolEnabled("filePrintPreview", true);
				manager.SetToolEnabled("fileSave", true);

				// If we are on a package composite editing a script open from
				// the source control, disallow the save as function.
				if (Document is Documents.PackableSqlScriptOpenDocument
					|| Document is Documents.DynamicContainerQueryOpenDocument
				)	// Container query - disallow save as.
				{
					manager.SetToolEnabled("fileSaveAs", false);
				}
				else
				{
					manager.SetToolEnabled("fileSaveAs", true);
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}

		public void UpdateQueryTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateQueryToolsDelegate(UpdateQueryTools), [false]);
				return;
			}

			// Unlike the other tool updates, this one also returns when the form has no MDI
			// parent.
			if (MdiParent == null || !Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				var hasConnection = databaseExecutioner != null;
				// A running delay timer counts as executing, just as a query running on either
				// executioner does.
				var isExecuting =
					databaseExecutioner != null && databaseExecutioner.IsExecuting ||
					executioner != null && executioner.IsExecuting ||
					delayTimerEnabled;

				var hasProject =
					isExecuting == false && (hasConnection == true ||
					(null != SelectedContainer));

				var containIsPackageOrDynamicFolder = false;

				// Create a Query agnostic mechanism.
				if (!isExecuting)
				{
					if (hasConnection)
					{
						hasProject = true;
					}
					else if (null != SelectedContainer)
					{
						hasProject = true;

						containIsPackageOrDynamicFolder = true;
					}
				}

				manager.SetToolEnabled("queryPopup", true);
				manager.SetToolEnabled("queryConnect",
					!isExecuting && !hasConnection);
				manager.SetToolEnabled("queryDisconnect",
					!isExecuting && hasConnection);
				manager.SetToolEnabled("queryRefreshConnection",
					!isExecuting && hasConnection);
				manager.SetToolEnabled("queryChangeConnection",
					!isExecuting && hasConnection);
				manager.SetToolEnabled("queryExecute",
					!isExecuting && ContainsFocus);
				manager.SetToolEnabled("queryScheduledExecute",
					hasProject && (containIsPackageOrDynamicFolder == false));
				manager.SetToolEnabled("queryScheduledExecuteRepeat1second",
					hasProject && (containIsPackageOrDynamicFolder == false));
				manager.SetToolEnabled("queryScheduledExecuteRepeat5seconds",
					hasProject && (containIsPackageOrDynamicFolder == false));
				manager.SetToolEnabled("queryScheduledExecuteRepeat10seconds",
					hasProject && (containIsPackageOrDynamicFolder == false));
				manager.SetToolEnabled("queryScheduledExecuteRepeat30seconds",
					hasProject && (containIsPackageOrDynamicFolder == false));
				manager.SetToolEnabled("queryScheduledExecuteCustom",
					hasProject && (containIsPackageOrDynamicFolder == false));
				manager.SetToolEnabled("queryExecutePopup",
					!isExecuting && ContainsFocus);
				manager.SetToolEnabled("queryParse", hasProject);
				manager.SetToolEnabled("queryCancelExecutingQuery",
					isExecuting);
				manager.SetToolEnabled("queryDisplayEstimatedExecutionPlan",
					hasProject);
				manager.SetToolEnabled("queryIncludeActualExecutionPlan",
					hasProject);
				manager.SetToolChecked("queryIncludeActualExecutionPlan",
					includeActualExecutionPlan);
				manager.SetToolEnabled("queryAggregationTypePopup", true);
				manager.SetToolEnabled("queryAggregationTypeIdenticalSchema",
					(containIsPackageOrDynamicFolder == true));
				manager.SetToolEnabled("queryAggregationTypeByTablePosition",
					(containIsPackageOrDynamicFolder == true));
				// Any value other than IdenticalSchema checks ByTablePosition. Only the chosen
				// tool is set here; the other is not unchecked by this call.
				manager.SetToolChecked(
					aggregationType == AggregationType.IdenticalSchema ?
						"queryAggregationTypeIdenticalSchema" :
						"queryAggregationTypeByTablePosition", true);

				// The container combo is editable only when the form is not connected and not
				// executing.
				MainForm.Instance.SetQueryContainerCombo(SelectedContainer, !hasConnection && !isExecuting);

				var database = string.Empty;
				if (databaseExecutioner != null)
				{
					// The connection's current database is pushed into the editor's EditManager so
					// it matches the databases combo.
					database = databaseExecutioner.ConnectionInfo.DatabaseName;

					if (editor.EditManager != null)
					{
						editor.EditManager.CurrentDatabase = database;
					}
				}

				// The databases combo is enabled only when connected, idle and not in admin mode.
				MainForm.Instance.SetQueryDatabasesComboText(
					database, true, hasConnection && !isExecuting && !InAdminMode);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}

		public void UpdateStatusPanel(bool asynchronous, string status)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateStatusPanelDelegate(UpdateStatusPanel), [false, status]);
				return;
			}

			try
			{
				// Stop the status reset timer before we set the status
				// to something different.
				if (statusResetTimer != null)
				{
					lock (statusResetLock)
					{
						if (statusResetTimer != null)
						{
							statusResetTimer.Dispose();
							statusResetTimer = null;
						}
					}
				}

				var statusPanel = statusBar.Panels["status"];

				statusPanel.Text = status;

				statusPanel.ToolTipText = status;

				// Update repaints the status bar at once, so the text shows even while long
				// synchronous work such as Reload keeps the message loop busy.
				statusBar.Update();
			}
			catch (Exception)
			{
			}
		}

		public void UpdateSccInfoPanel(bool asynchronous, SccInfoPanelData info)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateSccInfoPanelDelegate(UpdateSccInfoPanel), [false, info]);
				return;
			}

			var statusPanel = statusBar.Panels["sccInfo"];

			// Stop on empty info.
			if (info == null || info.IsEmpty())
			{
				if (statusPanel.Visible)
				{
					statusPanel.Visible = false;
				}

				statusPanel.Appearance.Image = null;

				statusPanel.ToolTipText = string.Empty;

				return;
			}
			
			// Make visible no matter what.
			if (statusPanel.Visible == false)
			{
				statusPanel.Visible = true;
			}

			var iconState = info.IconState;
			
			// An icon is looked up only for a non-empty IconState.
			statusPanel.Appearance.Image = iconState.Length > 0 ? GetSccIcon(iconState) : null;

			statusPanel.ToolTipText = info.Status;
		}

		public void UpdateTitle(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateTitleDelegate(UpdateTitle), [false]);
				return;
			}

			var adminString = string.Empty;
			if (InAdminMode)
			{
				adminString = " (Admin)";
			}

			// The window text is the display name, with " (Admin)" appended in admin mode. The
			// print title uses Name, and the result export base drops its extension, for example
			// "Query1.sql" becomes "Query1".
			Text = Document.DisplayName + adminString;

			editor.SyntaxEditor.PrintSettings.DocumentTitle =
				Document.Name;

			resultControl.DefaultFileNameBase =
				Path.GetFileNameWithoutExtension(Document.Name);

			// The active tab is only scrolled into view when this form has focus.
			if (ContainsFocus)
			{
				MainForm.Instance.EnsureActiveTabInView(true);
			}
		}

		public void UpdateTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateToolsDelegate(UpdateTools), [false]);
				return;
			}

			if (MdiParent != null && !Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			// Let base method take care of app-wide changes.
			base.UpdateTools();

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				UpdateFileTools(false);
				UpdateEditTools(false);
				UpdateQueryTools(false);
				UpdateViewTools(false);
				UpdateWindowTools(false);

			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}

		public void UpdateUI(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateUIDelegate(UpdateUI), [false]);
				return;
			}

			// Refreshes tools, title, icon and every status panel synchronously, in this order.
			UpdateTools(false);
			UpdateTitle(false);
			UpdateIcon(false);
			UpdateCharacterPositionPanel(false);
			UpdateConnectionInfoPanels(false);
			UpdateRowCountPanel(false);
			UpdateTimeElapsedPanel(false);
		}

		public void UpdateViewTools(bool asynchronous)
		{
			if (IsDisposed)
			{
				return;
			}

			if (asynchronous || (InvokeRequired == true))
			{
				BeginInvoke(new UpdateViewToolsDelegate(UpdateViewTools), [false]);
				return;
			}

			if (MdiParent != null && !Equals(MdiParent.ActiveMdiChild))
			{
				return;
			}

			var manager = ToolManager.Instance;
			manager.BeginUpdate();
			try
			{
				manager.SetToolEnabled("viewOutput", true);
				manager.SetToolEnabled("viewResults", true);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				manager.EndUpdate();
			}
		}

		[UltraToolHandler("fileCloseFile")]
		public void OnFileCloseFile(ToolClickEventArgs e)
		{
			Close();
		}

		[UltraToolHandler("fileNewConnection")]
		public void OnFileNewConnection(ToolClickEventArgs e)
		{
			// A connected, focused, non-admin window opens a new query window on the same
			// database. The save delegate is assigned before Connect. In every other case the main
			// form's handler runs instead.
			if (databaseExecutioner != null && ContainsFocus && !InAdminMode)
			{
                // opening another query window from a query window

				SqlScriptChildForm queryForm = Create();

                queryForm.saveDocumentDelegate = MainForm.Instance.OnSaveChildScriptFormDoc;

                queryForm.Connect(GetDatabaseInfo(), true);
            }
            else
            {
				// opening another PBR window from a query window
				MainForm.Instance.OnFileNewConnection(e);
			}
		}

		[UltraToolHandler("fileSave")]
		public void OnFileSave(ToolClickEventArgs e)
		{			
			// Returns unless focus is inside this form, so the save applies only to the window the
			// user is working in. Save As uses the same check.
			if (!ContainsFocus)
			{
				return;
			}

			SaveFile();
		}

		[UltraToolHandler("fileSaveAs")]
		public void OnFileSaveAs(ToolClickEventArgs e)
		{
			if (!ContainsFocus)
			{
				return;
			}

			SaveFileAs();
		}

		[UltraToolHandler("filePageSetup")]
		public void OnFilePageSetup(ToolClickEventArgs e)
		{
			// Ensure that at least one printer is installed before trying
			// to allow the editor to print.
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, "One or more printers must be installed before printer-related tasks such as page setup or printing a document can be performed.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				// The dialog edits the editor's own PrintDocument, so the chosen page settings
				// apply to later print and preview calls.
				var pageSetupDialog = new PageSetupDialog
				{
					Document = editor.SyntaxEditor.PrintSettings.PrintDocument
				};
                pageSetupDialog.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Cannot setup page.", this, Log, ex);
			}
		}

		[UltraToolHandler("filePrint")]
		public void OnFilePrint(ToolClickEventArgs e)
		{
			// Ensure that at least one printer is installed before trying
			// to allow the editor to print.
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, "One or more printers must be installed before printer-related tasks such as page setup or printing a document can be performed.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				editor.SyntaxEditor.Print(true);
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Cannot print document.", this, Log, ex);
			}
		}

		[UltraToolHandler("filePrintPreview")]
		public void OnFilePrintPreview(ToolClickEventArgs e)
		{
			// Ensure that at least one printer is installed before trying
			// to allow the editor to print.
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, "One or more printers must be installed before printer-related tasks such as page setup or printing a document can be performed.", "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				editor.SyntaxEditor.PrintPreview();
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Cannot preview document.", this, Log, ex);
			}
		}

		[UltraToolHandler("editAdvancedCommentSelection")]
		public void OnEditAdvancedCommentSelection(ToolClickEventArgs e)
		{
			// Prefixes each selected line with the SQL line-comment marker "-- ".
			editor.SyntaxEditor.SelectedView.CommentLines("-- ");
		}

		[UltraToolHandler("editAdvancedDecreaseLineIndent")]
		public void OnEditAdvancedDecreaseLineIndent(ToolClickEventArgs e)
		{
			editor.SyntaxEditor.SelectedView.Outdent();
		}
	}
}
