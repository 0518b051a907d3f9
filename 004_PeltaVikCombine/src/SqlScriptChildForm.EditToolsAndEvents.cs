/*
 * Keeps this script form's editing toolbar, window-split tools and status panel in step with the
 * editor, and runs the form's script execution, delayed loading and edit-guard events. Each
 * Update*Tools method first hands itself to the UI thread with BeginInvoke, passing false. It then
 * changes tools between ToolManager BeginUpdate and EndUpdate. Init either shows the text at once
 * or defers it: DelayLoad starts document.BeginLoad, and document_LoadFinished takes the text from
 * EndLoad. In both paths InitEventHookup runs after the text is set. Before the first edit of an
 * unmodified saved file, editor_DocumentTextChanging calls saveDocumentDelegate, and
 * editor_DocumentTextChanged undoes the edit if that call fails.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Microsoft.Win32;
using PeltaVik.Configuration;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.ExecutionPlan.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.Editor;
using PeltaVik.Containers;
using PeltaVik.Packages;
using PeltaVik.ServiceProcess;
using PeltaVik.Harvest.Engine;
using PeltaVik.CYDEBEX;
using PeltaVik.Scheduling;
using PeltaVik.Combine.Documents;

namespace PeltaVik.Combine
{
	public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
	{	
		/// <summary>
		/// Changes outlining tools only when this form is the MDI parent's active control. In
		/// Automatic mode it hides the three manual-only items and enables the rest. Any other mode
		/// is forced to Manual, and then every outlining item is enabled.
		/// </summary>
		protected void UpdateEditOutliningTools(bool asynchronous)
		{
			if (IsDisposed)
				return;

			// A call that is asynchronous or off the UI thread posts itself again with false and
			// returns. The posted call then skips this branch. Unlike UpdateEditTools, there is no
			// pending flag here, so each such call posts its own message.
			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateEditOutliningToolsDelegate(UpdateEditOutliningTools), new object[] { false });
				return;
			}

			// A form with no MDI parent goes on. An MDI child that is not the active one leaves
			// the shared tools alone.
			if (MdiParent != null && !this.Equals(MdiParent.ActiveMdiChild))
				return;

            ToolManager tm = ToolManager.Instance;
            // EndUpdate sits in finally, so the batch closes even if a tool call throws.
            // Exceptions are logged, not rethrown.
            tm.BeginUpdate();

            try
            {
				if (MdiParent != null && Equals(MdiParent.ActiveControl))
				{
					if (OutliningMode.Automatic == editor.SyntaxEditor.Document.Outlining.Mode)
					{
						tm.SetToolEnabled("editOutliningPopup", true, toolbarsManager);
						tm.SetToolVisible("editOutliningHideSelection", false, toolbarsManager);	
						tm.SetToolVisible("editOutliningStartAutomaticOutlining", false, toolbarsManager);	
						tm.SetToolVisible("editOutliningStopHidingCurrent", false, toolbarsManager);
						tm.SetToolEnabled("editOutliningStopOutlining", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningToggleAllOutlining", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningToggleOutliningExpansion", true, toolbarsManager);
					}
					else
					{
						// Any non-Automatic outlining mode becomes Manual, which is why all the
						// manual items below are enabled.
						editor.SyntaxEditor.Document.Outlining.Mode = OutliningMode.Manual;

						tm.SetToolEnabled("editOutliningPopup", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningHideSelection", true, toolbarsManager);				
						tm.SetToolEnabled("editOutliningStartAutomaticOutlining", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningStopHidingCurrent", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningStopOutlining", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningToggleAllOutlining", true, toolbarsManager);
						tm.SetToolEnabled("editOutliningToggleOutliningExpansion", true, toolbarsManager);
					}
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
                tm.EndUpdate();
			}
		}

		/// <summary>
		/// Runs only while the editor holds focus. The undo-side tools follow CanUndo and the
		/// redo-side tools follow CanRedo.
		/// </summary>
		protected void UpdateEditUndoRedoTools(bool asynchronous)
		{
			if (IsDisposed)
				return;

			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateEditUndoRedoToolsDelegate(UpdateEditUndoRedoTools), new object[] { false });
				return;
			}		

			if (false == editor.ContainsFocus)
				return;

            ToolManager tm = ToolManager.Instance;
            tm.BeginUpdate();

            try
            {	
				bool canUndo = editor.SyntaxEditor.Document.UndoRedo.CanUndo;
				bool canRedo = editor.SyntaxEditor.Document.UndoRedo.CanRedo;
			
				tm.SetToolEnabled("editUndo", canUndo);
				tm.SetToolEnabled("editMultiLevelUndoPopup", canUndo);
				tm.SetToolEnabled("editRedo", canRedo);
				tm.SetToolEnabled("editMultiLevelRedoPopup", canRedo);
				// The popups' levels follow them (a level past the start of history is left to the undo stack).
				for (int level = 1; level <= 5; level++)
				{
					tm.SetToolEnabled("editUndoLevel" + level, canUndo);
					tm.SetToolEnabled("editRedoLevel" + level, canRedo);
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
                tm.EndUpdate();
			}
		}

		/// <summary>
		/// Coalesces requests: while a posted call is pending, updateEditToolsQueued stays true and
		/// further asynchronous requests are dropped. For example, three quick SelectionChanged
		/// events post only one BeginInvoke.
		/// </summary>
		protected void UpdateEditTools(bool asynchronous)
        {
			if (IsDisposed)
				return;

			if (asynchronous || InvokeRequired)
			{
				if (!updateEditToolsQueued)
				{
					BeginInvoke(new UpdateEditToolsDelegate(UpdateEditTools), new object[] { false });
					updateEditToolsQueued = true;
				}
				return;
			}
			
			// The flag is cleared before the focus check. A later request can then queue a new
			// update even when this one returns early.
			updateEditToolsQueued = false;

			if (!ContainsFocus)
				return;

            ToolManager tm = ToolManager.Instance;
            tm.BeginUpdate();

            try
            {
				tm.SetToolEnabled("editPopup", true);			

				// An empty document disables copy, cut, delete, goto and select all. Paste depends
				// only on the selected view's CanPaste.
				bool hasContent = editor.SyntaxEditor.Document.HasContent;			
				bool canPaste = editor.SyntaxEditor.SelectedView.CanPaste;
				
				tm.SetToolEnabled("editCopy", hasContent, toolbarsManager);
				tm.SetToolEnabled("editCut", hasContent, toolbarsManager);
				tm.SetToolEnabled("editDelete", hasContent);		
				tm.SetToolEnabled("editGoto", hasContent);
				tm.SetToolEnabled("editInsertFileAsText", true);
				tm.SetToolEnabled("editCombineVariablesPopup", true, toolbarsManager);

				// if we have an environment override set, then we are combine connected
				bool combineConnected = false;
				// if we have an environment override and it has variables defined, we can do variable insertion
				bool canPreviewAndInsert = false;

				// A non-null active environment counts as connected. Variable insertion also needs
				// at least one variable. Example: an environment with an empty Variables list and
				// some script text enables Preview but not Insert.
				PeltaVik.Containers.Environment environmentOverride = ContainerSettings.Instance.ActiveEnvironment;
                if (null != environmentOverride)
                {
                    combineConnected = true;

                    if (null != environmentOverride.Variables && environmentOverride.Variables.Count > 0)
                    {
                        canPreviewAndInsert = true;
                    }
                }

                tm.SetToolEnabled("editEnvironmentVariablesInsert", canPreviewAndInsert, toolbarsManager);
                // System variables are unavailable to DynamicContainerQueryOpenDocument, which
                // matches SupportsCombineSystemVariables set in Init.
                tm.SetToolEnabled("editSystemVariablesInsert", !(Document is DynamicContainerQueryOpenDocument), toolbarsManager);
                tm.SetToolEnabled("editCombineVariablesPreview", combineConnected && hasContent, toolbarsManager);
				tm.SetToolEnabled("editCombineVariablesClearPreviewMarkers", hasPreviewMarkers, toolbarsManager);				
				tm.SetToolEnabled("editPaste", canPaste, toolbarsManager);
				tm.SetToolEnabled("editSelectAll", hasContent);

				// The sub-updates run synchronously inside this batch. Each one still applies its
				// own gate: outlining needs the active MDI child, and undo/redo needs editor
				// focus.
				UpdateEditAdvancedTools(false);
				UpdateEditBookmarksTools(false);
				UpdateEditIntelliPromptTools(false);				
				UpdateEditOutliningTools(false);
				UpdateEditUndoRedoTools(false);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
                tm.EndUpdate();
			}
		}

		/// <summary>
		/// Word wrap limits the splits. With WordWrap None all three split modes are offered and
		/// SplitType is FourWay. With wrapping on, SplitType becomes DualHorizontal and the
		/// vertical and four-way tools are disabled.
		/// </summary>
		protected void UpdateWindowTools(bool asynchronous)
		{
			if (IsDisposed)
				return;

			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new UpdateWindowToolsDelegate(UpdateWindowTools), new object[] { false });
				return;
			}
			
			if (MdiParent != null && !this.Equals(MdiParent.ActiveMdiChild))
				return;

            ToolManager tm = ToolManager.Instance;
            tm.BeginUpdate();

            try
            {
				if (WordWrapType.None == editor.SyntaxEditor.WordWrap)
				{
					editor.SyntaxEditor.SplitType = SyntaxEditorSplitType.FourWay;

					tm.SetToolEnabled("windowHorizontalSplit", true);
					tm.SetToolEnabled("windowVerticalSplit", true);
					tm.SetToolEnabled("windowFourWaySplit", true);
				}
				else
				{
					editor.SyntaxEditor.SplitType = SyntaxEditorSplitType.DualHorizontal;
					
					tm.SetToolEnabled("windowHorizontalSplit", true);
					tm.SetToolEnabled("windowVerticalSplit", false);
					tm.SetToolEnabled("windowFourWaySplit", false);
				}

				// Captions toggle on the current state. The four-way caption reads "Remove" only
				// when both a horizontal and a vertical split exist.
				tm.SetToolCaption("windowHorizontalSplit", editor.SyntaxEditor.HasHorizontalSplit ? "Remove Horizontal Split" : "Horizontal Split");
                tm.SetToolCaption("windowVerticalSplit", editor.SyntaxEditor.HasVerticalSplit ? "Remove Vertical Split" : "Vertical Split");
             
				if (editor.SyntaxEditor.HasHorizontalSplit && editor.SyntaxEditor.HasVerticalSplit)
					tm.SetToolCaption("windowFourWaySplit", "Remove Four Way Split");
				else
					tm.SetToolCaption("windowFourWaySplit", "Four Way Split");
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
                tm.EndUpdate();
			}
		}		

		/// <summary>
		/// InitializeComponent must run first, because every later step uses the editor control.
		/// System-variable support is turned off for dynamic container query documents.
		/// </summary>
		private void Init(OpenDocument document, string text, DocumentPosition caretPosition)
		{
			InitializeComponent();
			InitializeUserControls();

			editorFindReplaceHandler = new SyntaxEditorFindReplaceHandler(editor.SyntaxEditor, true);
			this.document = document;			
			
			editor.EditManager = new PeltaVik.UI.Editor.MsSql.v2000.MsSql2000EditManager();
			editor.EditManager.UnhandledException += EditManager_UnhandledException;
			editor.EditManager.SupportsCombineEnvironmentVariables = true;
			editor.EditManager.SupportsCombineSystemVariables = !(this.document is PeltaVik.Combine.Documents.DynamicContainerQueryOpenDocument);

            aggregationType = PackageSettings.Instance.DefaultAggregationType;

			// For a dynamic container query, the editor's environment override comes from the
			// DynamicContainer that parents the query. If the query or its parent is missing, no
			// override is set.
			DynamicContainerQueryOpenDocument dynamicContainerQueryOpenDocument = this.document as DynamicContainerQueryOpenDocument;
			
			if (null != dynamicContainerQueryOpenDocument)
			{
				DynamicContainerQuery dynamicContainerQuery = dynamicContainerQueryOpenDocument.Query;
				if (null != dynamicContainerQuery)
				{
					DynamicContainer dynamicContainer = dynamicContainerQuery.Parent as DynamicContainer;
					if (null != dynamicContainer)
                    {
						editor.EditManager.EnvironmentOverride = dynamicContainer.Environment;
                    }
				}
			}

			bool okToOpen = true;

			// if text is empty and the document has not loaded, delay loading it
			if (0 == text.Length)
			{
				FileOpenDocument fileOpenDocument = document as FileOpenDocument;

				if (0 != (fileOpenDocument?.FullPath.Length))
					okToOpen = false;
			}

			if (okToOpen)
			{
				// have text (even if it is empty) so just set the document
				editor.DocumentText = text;
				SetCaretPosition(caretPosition);

				UpdateStatusPanel(false, "Ready");

				InitEventHookup();
			}
			else
			{// text is empty, so delay load and try later
				// The deferred path makes the editor read-only and keeps Modified and the caret.
				// document_LoadFinished restores them and lifts read-only once the text arrives.
				delayLoading = true;
				delayLoadModified = this.document.Modified;
				delayLoadCaretPosition = caretPosition;
				editor.SyntaxEditor.Document.ReadOnly = true;

				UpdateStatusPanel(false, "Loading File");
			}			

			GeneralSettings.Instance.SettingsChanged += GeneralSettings_SettingsChanged;

			UpdateUI(false);
		}

		/// <summary>
		/// Runs once per form: from Init when text is shown at once, or from document_LoadFinished
		/// after a deferred load.
		/// </summary>
		private void InitEventHookup()
		{
			HookOpenDocumentEvents(Document);
			HookEditorEvents();
		}

		private void CancelDelayExecuteScript()
		{
			// Passes true for both arguments, whereas the timer's own stop in DelayExecuteScript
			// passes false for both.
			StopDelayExecuteScript(true, true);
		}

		/// <summary>
		/// Can be raised off the UI thread. It marshals with a blocking Invoke, and the handle
		/// check is there because Invoke needs a created handle.
		/// </summary>
		private void databaseExecutioner_AfterExecute(PeltaVik.Harvest.Engine.ExecutionerBase sender, AfterExecuteEventArgs e)
		{	
			if (IsDisposed || !IsHandleCreated)
				return;

			if (InvokeRequired)
			{
				try
				{
					Invoke(new databaseExecutioner_AfterExecuteDelegate(databaseExecutioner_AfterExecute), sender, e);
				}
				catch (ObjectDisposedException)
				{
					// Ignore - the form was disposed meanwhile.
				}

				return;
			}

			// Stops the timer that databaseExecutioner_BeforeExecute started.
			executeTimer.Enabled = false;

			DataSetEx dataSetEx = databaseExecutioner?.DataSet;

			// A missing or cancelled DataSet reports cancellation and skips the repeat. Any other
			// finished run reports success or errors, then calls RepeatDelayExecuteScript.
			if (null == dataSetEx || dataSetEx.WasCancelled)
			{
				UpdateStatusPanel(false, "Script execution cancelled");
			}
			else
			{
				UpdateStatusPanel(false, dataSetEx.HasErrors ? "Script execution completed with errors" : "Script execution completed");

				// repeat the query if we need to
				RepeatDelayExecuteScript();
			}

			UpdateConnectionInfoPanels(false);
			UpdateRowCountPanel(false);
			UpdateTimeElapsedPanel(false);
			UpdateQueryTools(false);
			UpdateIcon(false);
			UpdateExecuteProgress(false);

			// The result control always receives the DataSet, even when it is null. The results
			// pane is shown only when a DataSet exists.
			resultControl.SetDataSource(dataSetEx, true);

			if (null != dataSetEx)
				ShowResults(false);
		}

		/// <summary>
		/// Marshals with a blocking Invoke, so the executioner continues only after the timer,
		/// status, query tools, icon and progress are switched to executing.
		/// </summary>
		private void databaseExecutioner_BeforeExecute(PeltaVik.Harvest.Engine.ExecutionerBase sender, BeforeExecuteEventArgs e)
		{
			if (IsDisposed)
				return;
	
			if (InvokeRequired)
			{
				Invoke(new databaseExecutioner_BeforeExecuteDelegate(databaseExecutioner_BeforeExecute), sender, e);
				return;
			}			

			executeTimer.Enabled = true;

			UpdateStatusPanel(true, "Executing Script");
			UpdateQueryTools(true);
			UpdateIcon(true);
			UpdateExecuteProgress(true);
		}

		private void databaseExecutioner_PrepareScript(object sender, PrepareScriptEventArgs e)
		{				   
			// Sets Updated to true without changing anything in the event args.
			e.Updated = true;
		}
	
		private void databaseExecutioner_ServerLimitViolation(object sender, ServerLimitViolationEventArgs e)
		{
			if (IsDisposed)
				return;

			if (InvokeRequired)
			{
				Invoke(new databaseExecutioner_ServerLimitViolationDelegate
					(databaseExecutioner_ServerLimitViolation), sender, e);

				return;
			}

			// An error disconnects the query before MainForm handles the violation. A non-error
			// violation keeps the connection.
			if (e.IsError)
				OnQueryDisconnect(null);

			MainForm.Instance.HandleServerLimitViolation(e.IsError);

			// As for a container run (executioner_ServerLimitViolation): focus and tools once the
			// box is closed.
			SelectEditorControl(true);
			UpdateTools(true);
		}

        /// <summary>
        /// Timer callback for scheduled execution. TryEnter skips a tick outright if the previous
        /// tick still holds delayLock, and ticks after delayTimerEnabled goes false do nothing.
        /// </summary>
        private void DelayExecuteScript(object state)
        {
            // Use a Monitor TryEnter on the lock object to make sure we do not
            // have re-entrant issues with the timer.  TryEnter will not block, it will just
            // return a boolean if it was able to acquire a lock on the object or not.
            if (Monitor.TryEnter(this.delayLock))
            {
                try
                {
                    if (this.delayTimerEnabled)
                    {
                        // The stop time comes from the start time and the number of runs so far.
                        // If it falls at or before the next scheduled run, in whole seconds, the
                        // schedule ends without running again.
                        DateTime stopDate = this.executeOptions.GetStopDateTime(this.delayExecuteStartTime, this.delayExecuteCount);

                        if ((long)(stopDate - this.delayExecuteNextTime).TotalSeconds <= 0)
                        {
                            StopDelayExecuteScript(false, false);
                        }
                        else
                        {
                            TimeSpan timeRemaining = this.delayExecuteNextTime - DateTime.Now;

                            // Truncation to whole seconds makes any remaining time under one
                            // second count as due.
                            if ((long)timeRemaining.TotalSeconds <= 0)
                            {
                                // The timer is disposed and the flag cleared before the run, so no
                                // further tick starts one. After a non-cancelled run,
                                // databaseExecutioner_AfterExecute calls RepeatDelayExecuteScript.
                                this.delayExecuteTimer.Dispose();
                                this.delayExecuteTimer = null;
                                this.delayTimerEnabled = false;

                                this.delayExecuteCount++;

                                // ExecuteScript posts itself to the UI thread when called from
                                // this callback.
                                ExecuteScript(this.delayOptions);
                            }
                            else
                            {
                                // Countdown format is hours:mm:ss of the TimeSpan components.
                                // Example: next run at 10:00:00 with the time now 09:58:30.4 gives
                                // "Execution Starting in 0:01:29".
                                string statusMessage = string.Format("Execution Starting in {0}:{1:00}:{2:00}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);

                                // After at least one run, a stop "At" a time or "After" a time
                                // span appends the time left until the stop time.
                                if (0 != this.delayExecuteCount && (StopExecutionOption.At == this.executeOptions.StopExecutionOption || (StopExecutionOption.After == this.executeOptions.StopExecutionOption && StopExecutionAfterUnit.Executions != this.executeOptions.StopExecutionAfterUnit)))
                                {
                                    timeRemaining = stopDate - DateTime.Now;

                                    statusMessage = statusMessage + string.Format(";  Stopping in {0}:{1:00}:{2:00}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
                                }
                                else if (StopExecutionOption.After == this.executeOptions.StopExecutionOption && StopExecutionAfterUnit.Executions == this.executeOptions.StopExecutionAfterUnit)
                                {
                                    // A count-based stop appends the runs left, even before the
                                    // first run. Example: value 5 after 2 runs gives "Stopping
                                    // after 3 more executions", and exactly 1 left drops the
                                    // plural "s".
                                    int remainingCount = this.executeOptions.StopExecutionAfterValue - this.delayExecuteCount;
                                    statusMessage += string.Format(";  Stopping after {0} more execution{1}", remainingCount, 1 == remainingCount ? string.Empty : "s");
                                }

                                UpdateStatusPanel(false, statusMessage);
                            }
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this.delayLock);
                }
            }
        }

		/// <summary>
		/// Marshals to the UI thread and acts only on a load deferred by Init.
		/// </summary>
		private void DelayLoad(bool asynchronous)
		{
			if (IsDisposed)
				return;

			if (asynchronous || InvokeRequired)
			{
				BeginInvoke(new DelayLoadDelegate(DelayLoad),
					new object[] { false });
				return;
			}

			if (delayLoading)
			{
				try
				{
					// LoadFinished is subscribed before BeginLoad, so a completion raised during
					// BeginLoad is still caught.
					document.LoadFinished += document_LoadFinished;
					document.BeginLoad();

					Cursor.Current = Cursors.WaitCursor;
				}
				catch (Exception ex)
				{
					Cursor.Current = Cursors.Default;
					
                    // The error names the file by FullPath when there is one, otherwise by the
                    // document name. Modified is cleared before the form closes.
                    string objectName = document.Name;

                    if (document is FileOpenDocument)
                        objectName = (document as FileOpenDocument).FullPath;

                    Lawg.StdExceptionProcessing(string.Format("Could not open file '{0}'.", objectName), this, Log, ex);

					document.Modified = false;

					Close();
				}
			}
		}

		private void document_AfterNameChanged(object sender, EventArgs e)
		{
			UpdateTitle(true);
		}

		private void document_DisplayNameChanged(object sender, EventArgs e)
		{
			UpdateTitle(true);
		}

		private void document_LoadFinished(object sender, EventArgs e)
		{
			try
			{
				// EndLoad supplies the text. It is assigned before InitEventHookup, so loading it
				// does not go through the text-change handlers.
				editor.DocumentText = document.EndLoad();

				// The caret saved by Init is applied once, then reset to Empty.
				if (DocumentPosition.Empty != delayLoadCaretPosition)
				{
					SetCaretPosition(delayLoadCaretPosition);
					delayLoadCaretPosition = DocumentPosition.Empty;
				}

				// Restores the Modified state that the document had before the deferred load.
				document.Modified = delayLoadModified;

				editor.SyntaxEditor.Document.ReadOnly = false;

				InitEventHookup();
				UpdateUI(false);

				UpdateStatusPanel(false, "Ready");

				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;

				string objectName = document.Name;

				if (document is FileOpenDocument)
					objectName = (document as FileOpenDocument).FullPath;

				Lawg.StdExceptionProcessing(string.Format("Could not open file '{0}'.", objectName), this, Log, ex);

				document.Modified = false;

				Close();
			}
		}

		/// <summary>
		/// Only a change to unmodified, such as after a save, is pushed to the editor. The editor's
		/// flag feeds Document.Modified back in editor_DocumentUndoRedoStateChanged.
		/// </summary>
		private void document_ModifiedChanged(object sender, EventArgs e)
		{
			if (false == Document.Modified)
			{
				editor.SyntaxEditor.Document.Modified = false;
			}
		}	

		private void editor_DocumentTextChanged(object sender, DocumentModificationEventArgs e)
        {
            try
            {
				// preventEditing comes from editor_DocumentTextChanging after saveDocumentDelegate
				// returned false. The change is undone with both text handlers detached, so the
				// undo does not re-enter them, and they are reattached in finally.
				if (preventEditing)
				{
					try
					{
						editor.SyntaxEditor.DocumentTextChanging -= editor_DocumentTextChanging;
						editor.SyntaxEditor.DocumentTextChanged -= editor_DocumentTextChanged;

						OnEditUndo(null);
					}
					finally
					{
						editor.SyntaxEditor.DocumentTextChanging += editor_DocumentTextChanging;
						editor.SyntaxEditor.DocumentTextChanged += editor_DocumentTextChanged;
					}
				}

				// A blocked edit leaves the document unmodified. The next edit therefore goes
				// through the save check again.
				Document.Modified = !preventEditing;
				UpdateTitle(true);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
        }

		/// <summary>
		/// The insideEditorKeyTyping guard cancels any KeyTyping raised while one is already being
		/// handled.
		/// </summary>
		private void editor_KeyTyping(object sender, KeyTypingEventArgs e)
		{
			if (insideEditorKeyTyping)
			{
				e.Cancel = true;
				return;
			}

			try
			{
				if (Document.Modified)
					return;

				// The 0xffff mask strips modifier bits, so Enter is matched with or without Shift,
				// Ctrl or Alt. Only Enter on an unmodified document runs the save check here.
				if ((int)Keys.Enter != ((int)e.KeyData & 0xffff))
					return;

				insideEditorKeyTyping = true;

				// Passing null args skips the InternalMarkerUpdate test in
				// editor_DocumentTextChanging. If editing is blocked, the Enter keystroke is
				// cancelled before it reaches the document.
				editor_DocumentTextChanging(sender, null);

				if (preventEditing)
				{
					e.Cancel = true;
				}
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				insideEditorKeyTyping = false;
			}
		}

		/// <summary>
		/// Runs the save check before the first change to an unmodified saved file. It returns
		/// early when the document is modified, there is no delegate, or there is no file name.
		/// </summary>
		private void editor_DocumentTextChanging(object sender, DocumentModificationEventArgs e)
		{
			try
			{
				insideDocumentTextChanging = true;
				preventEditing = false;

				if (Document.Modified)
					return;

				if (null == saveDocumentDelegate)
					return;

				string fullPath = DocumentFileName;

				if (0 == fullPath.Length)
					return;

				// This flag is set while saveDocumentDelegate runs. Any change raised during that
				// call is blocked.
				if (docTextChangingValidatesIfChangeIsLegal)
				{
					preventEditing = true;
					return;
				}

				if (null != e && DocumentModificationType.InternalMarkerUpdate == e.Modification.Type)
					return;

				docTextChangingValidatesIfChangeIsLegal = true;

				// The path and a packable-document flag are passed with two false arguments. A
				// false result sets preventEditing, and editor_DocumentTextChanged then undoes the
				// change.
				if (false == saveDocumentDelegate(fullPath, Document is PackableSqlScriptOpenDocument, false, false))
				{
					if (this != null) preventEditing = true;
				}
				else
				{
                    if (this != null) preventEditing = false;
                }

				// The flag is cleared after the call and also in catch, so a thrown exception
				// cannot leave every later edit blocked.
				docTextChangingValidatesIfChangeIsLegal = false;

				editor.Focus();
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
				docTextChangingValidatesIfChangeIsLegal = false;
			}
			finally
			{
				insideDocumentTextChanging = false;
			}
		}

		private void editor_DocumentUndoRedoStateChanged(object sender, UndoRedoStateChangedEventArgs e)
		{
			// Document.Modified follows the editor's own Modified flag whenever the undo/redo
			// state changes.
			Document.Modified = editor.SyntaxEditor.Document.Modified;
			UpdateEditUndoRedoTools(true);
		}

		private void editor_MouseDown(object sender, MouseEventArgs e)
		{
			MainForm.Instance.EnsureActiveTabInView(false);
		}

		private void editor_PasteDragDrop(object sender, PasteDragDropEventArgs e)
		{
			// Only the first dropped file is used. Example: dropping a.sql and b.sql inserts the
			// path of a.sql as text.
			if (e.DataObject.GetDataPresent(DataFormats.FileDrop))
			{
				object dataObject = e.DataObject.GetData(DataFormats.FileDrop);

				if ((dataObject is string[]) && ((string[])dataObject).Length > 0)
				{
					string fileName = ((string[])dataObject)[0];

					// The .snippet match ignores case. An external snippet file that yields at
					// least one snippet inserts no text and activates the first snippet. A file
					// that yields none falls through to inserting its path.
					if (PasteDragDropSource.External == e.Source && Path.GetExtension(fileName).ToLower() == ".snippet")
					{
						CodeSnippet[] snippets = CodeSnippet.LoadFromXml(fileName);

						if (snippets.Length > 0)
						{
							e.Text = string.Empty;

							editor.SyntaxEditor.IntelliPrompt.CodeSnippets.Activate(snippets[0]);

							return;
						}
					}

					e.Text = fileName;
				}
			}
		}

		private void editor_SelectionChanged(object sender, SelectionEventArgs e)
        {	
			UpdateCharacterPositionPanel(true);
            // Called on every selection change, and relies on the pending-request flag in
            // UpdateEditTools to avoid queuing many refreshes.
            UpdateEditTools(true);
        }

		private void editor_ViewSplitAdded(object sender, SyntaxEditorSplitEventArgs e)
		{
			UpdateWindowTools(true);
		}

		private void editor_ViewSplitRemoved(object sender, SyntaxEditorSplitEventArgs e)
		{
			UpdateWindowTools(true);
		}

		private void EditManager_UnhandledException(object sender, PeltaVik.UI.Editor.UnhandledExceptionEventArgs e)
		{
			// Shows the edit manager's error message in the status panel, then calls
			// ResetStatusPanel with 30.
			UpdateStatusPanel(true, e.Message);
			ResetStatusPanel(30);
		}

		private void ExecuteScript(DatabaseExecutionOptions options)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ExecuteScriptDelegate(ExecuteScript),
					new object[] { options });
				return;
			}

			// get the selection
			int lineOffset = editor.SyntaxEditor.SelectedView.Selection.FirstDocumentPosition.Line;
			string sqlScript = editor.SyntaxEditor.SelectedView.SelectedText;

			if (0 == sqlScript.Length)
			{	// no selection, get everything and don't use a line offset
				lineOffset = 0;
				sqlScript = editor.SyntaxEditor.Document.Text;
			}

			ExecuteScript(options, sqlScript, lineOffset);

			// Refreshes the tool manager once after the execution has been started.
			ToolManager.Instance.Update();
		}
	}
}
