using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine.Documents;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Containers.Variables;
using PeltaVik.Data;
using PeltaVik.Harvest.Engine;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.Scheduling;
using PeltaVik.ServiceProcess;
using DataRow=System.Data.DataRow;
using Environment=PeltaVik.Containers.Environment;

namespace PeltaVik.Combine
{
  public partial class SqlScriptChildForm : Combine.BaseForm, IFindReplaceHandler
  {
    #region methods
    /// <summary>
    /// Picks the run path by field state: if databaseExecutioner is set, the connection path is
    /// taken even when a Container is also selected. Otherwise the container path is used.
    /// Whitespace-only text returns with no message, and line is passed through as the script's
    /// StartLine.
    /// </summary>
    private void ExecuteScript(DatabaseExecutionOptions options, string text, int line)
    {
      // Do not start executing if there is nothing to execute
      if (text.Trim().Length == 0)
        return;

      // There must either be a Container selected or a connection in order to execute the script.
      if (null == databaseExecutioner && null == this.SelectedContainer)
      {
        MessageBox.Show(this,
          "Please select a Container or establish a connection before executing this operation",
          "Combine",
          MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      // Connection path. When a run is already in progress the call does nothing and shows no
      // message.
      if (null != databaseExecutioner)
      {
        // Only start executing if we are not already executing.
        if (false == databaseExecutioner.IsExecuting)
        {
          // Environment variables come from the globally active environment, not from the selected
          // container's environment.
          var environment = ContainerSettings.Instance.ActiveEnvironment;

          // Replace all of the environment variables with their values
          if (null != environment && null != environment.Variables)
          {
            // Any undefined environment variable aborts the whole run, so a script is never sent
            // with some variables left unreplaced.
            VariableReplacementResult replacementResult = environment.Variables.ReplaceVariables(text);
            if (replacementResult.MissingVariables.Count > 0)
            {
              MessageBox.Show(this,
                "One or more Environment Variables used in the script are not defined in the active Environment",
                "Combine",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
              return;
            }
            // System variables are replaced after this step, so they are also replaced inside text
            // that came from environment variable values.
            text = replacementResult.Text;
          }

          // Replace all the System Variables with their values
          if (true == ExecutionEngineSettings.Instance.EnableSystemVariables)
          {
            // Replace all the System Variables with their values
            VariableReplacementResult result = SystemVariable.ReplaceVariables(text, databaseExecutioner.ConnectionInfo);
            // Unlike environment variables, invalid system variables are only a warning. Answering
            // Yes continues with result.Text as returned.
            if (result.MissingVariables.Count > 0)
            {
              // Names are listed sorted by culture, ignoring case. For example, missing names "b"
              // and "A" appear as "1. A" and then "2. b".
              var variableNames = new List<string>(result.MissingVariables.Count);
              variableNames.AddRange(result.MissingVariables.Select(mv => mv.Name));
              variableNames.Sort(StringComparer.CurrentCultureIgnoreCase);
              string text2 = "The following System Variables are not valid or cannot be used in this context.\n";

              for (int i = 0; i < variableNames.Count; i++)
              {
                text2 += string.Format("\n{0}. {1}", i + 1, variableNames[i]);
              }

              text2 += "\n\nDo you want to continue execute the script?";
              DialogResult dr1 = MessageBox.Show(this, text2, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
              if (dr1 == DialogResult.No) return;
            }
            text = result.Text;
          }

          // Options, text and start line are all set before BeginExecute, because the run reads
          // them from the executioner rather than taking them as arguments.
          databaseExecutioner.ExecutionOptions = options;
          databaseExecutioner.ScriptText = text;
          databaseExecutioner.StartLine = line;
          //clear the cancel on the executioner
          databaseExecutioner.ClearCancel();
          databaseExecutioner.BeginExecute();
        }
      }
      else if (null != this.SelectedContainer)
      {
        // Only start executing if we are not already executing.
        if (null != executioner && executioner.IsExecuting)
          return;

        // Get the container we're executing against and its environment.
        var container = this.SelectedContainer;
        // Container path. The environment is taken from the selected container, not from the
        // active environment used by the connection path.
        var environment = container.Environment;

        // Cannot execute without an environment
        if (null == environment)
        {
          MessageBox.Show(this,
            "The Script cannot be executed because there is no Environment associated with the given Container.",
            "Combine",
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
          return;
        }

        // Prompt for confirmation that the script will be executed
        // against the configured Environment.
        if (ExecutionEngineSettings.Instance.PromptBeforeExecutionScript)
        {
          // Shown only when the setting is on; answering No cancels with no further message.
          string text2 = string.Format("The Script will be executed against the '{0}' environment. Would you like to continue?", environment.Name);
          DialogResult dr1 = MessageBox.Show(this, text2, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

          if (DialogResult.No == dr1)
            return;
        }

        // Reload history store before execution.
        var repo = environment.FindAncestor<Containers.StoredRepositoryEnvironments>(true);
        // A reload happens only when the environment sits under a StoredRepositoryEnvironments
        // ancestor and the setting is enabled. Without such an ancestor the reload is skipped and
        // execution continues.
        if (null != repo && ContainerSettings.Instance.ReloadRepositoriesBeforeExecutionScript)
        {
          var store = repo.Store;
          if (null != store)
          {
            // The wait cursor and the status text set here are restored by the finally block,
            // including on each early return inside the try.
            Cursor.Current = Cursors.WaitCursor;
            string text2 = string.Format("Reloading {0} repository...", store.DisplayName);
            MainForm.Instance.UpdateMainStatusPanel(false, text2);
            try
            {
              // remember the relative path to the container
              var relativePath = ObjectBase.GetRelativePath(environment, repo);
              // The environment's path is taken before ReloadStore, and after the reload the
              // environment is looked up again by that path rather than reusing the old reference.
              // If ReloadStore returns false, the run stops silently.
              if (MainForm.Instance.ReloadStore(store) == false)
                return;

              // retrieve new environment object
              environment = store.StoredObjectBase.GetItem(relativePath) as Environment;
              if (null == environment)
              {
                MessageBox.Show(this,
                  "The Script cannot be executed because the environment cannot be found after reloading the repository.",
                  "Combine",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
                return;
              }

              // retrieve new container object
              container = this.SelectedContainer;
              if (null == container)
              {
                MessageBox.Show(this,
                  "The Script cannot be executed because the container cannot be found after reloading the repository.",
                  "Combine",
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error);
                return;
              }
            }
            finally
            {
              MainForm.Instance.UpdateMainStatusPanel(true, "Ready");
              Cursor.Current = Cursors.Default;
            }
          }
          else
          {
            MessageBox.Show(this,
              "The Script cannot be executed because the environment is not properly associated with the repository and cannot be reloaded.",
              "Combine",
              MessageBoxButtons.OK,
              MessageBoxIcon.Error);
            return;
          }
        }

        // Clone a copy of the environment object
        environment = environment.Clone(false, false) as Environment;

        // Attempt to extract the container object associated with the
        // clone environment object.
        container = environment.GetItem(this.SelectedContainer.RelativePath) as Container;
        if (null == container)
        {
          // Unable to prepare the script object for execution.  This should never happen
          // since we validated the script object in the previous block of code, but 
          // if the innermost object model changes to cause this we should error gracefully.
          MessageBox.Show(this,
            "Combine was unable to prepare the script for execution.",
            "Combine",
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
          return;
        }

        //own output control
        outputControl.SetCategory("Script Execution", true);
        if (ExecutionEngineSettings.Instance.ShowOutputDuringExecutionScript)
          ShowOutput(false);

        // Create the script object and assign it settings
        var script = new PackableSqlScript
                   {AggregationTypeOverride = aggregationType, ContainerOverride = container};

        if (null != this.Document)
          script.Name = this.Document.Name;
        // Falls back to "Script" when there is no Document or its name is null or empty.
        if (string.IsNullOrEmpty(script.Name))
          script.Name = "Script";

        script.Text = text;
        script.StartLine = line;

        // Create and execute the executioner
        executioner = new PackageExecutioner(script, ExecutionType.Script, options,
          PackageTestConnectivityType.SuppressTest);

        // All handlers are subscribed before BeginExecute, so events raised as soon as execution
        // starts reach this form.
        executioner.AfterExecute += executioner_AfterExecute;
        executioner.BeforeExecute += executioner_BeforeExecute;
        executioner.Progress += executioner_Progress;

        executioner.PromptForCredentials += executioner_PromptForCredentials;
        executioner.PromptForDatabases += executioner_PromptForDatabases;
        executioner.PromptForEnvironmentVariables += executioner_PromptForEnvironmentVariables;
        executioner.PromptForInvalidContainers += executioner_PromptForInvalidContainers;
        executioner.PromptForInvalidSystemVariables += executioner_PromptForInvalidSystemVariables;
        executioner.ServerLimitViolation += executioner_ServerLimitViolation;


        executioner.BeginExecute();
      }

    }

    #region event sinks
    /// <summary>
    /// Refreshes the elapsed-time panel while the timer is enabled; executioner_BeforeExecute
    /// enables it and executioner_AfterExecute disables it.
    /// </summary>
    private void executeTimer_Tick(object sender, EventArgs e)
    {
      UpdateTimeElapsedPanel(true);
    }


    /// <summary>
    /// Completion handler. It calls itself again through the blocking Invoke when raised off the UI
    /// thread, and does nothing once the form is disposed. Results are read from the executioner
    /// field, so a null field leaves dataGroup null.
    /// </summary>
    private void executioner_AfterExecute(Harvest.Engine.ExecutionerBase sender, Harvest.Engine.AfterExecuteEventArgs e)
    {
      if (this.IsDisposed)
        return;
      
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.Invoke(new executioner_AfterExecuteDelegate(executioner_AfterExecute), new object[] { sender, e });
      else
      {
        executeTimer.Enabled = false;
        DataGroupEx dataGroup = null;
        if (null != executioner)
        {
          dataGroup = executioner.DataGroup;
        }

        // Only a run that was not cancelled, with or without errors, can schedule a repeat; a
        // cancelled run ends any repetition.
        if (e.Cancelled)
        {
          UpdateStatusPanel(false, "Script execution cancelled");
        }
        else
        {
          if (null != dataGroup && true == dataGroup.HasErrors)
            UpdateStatusPanel(false, "Script execution completed with errors");
          else
            UpdateStatusPanel(false, "Script execution completed");

          RepeatDelayExecuteScript();
        }

        UpdateRowCountPanel(false);
        UpdateTimeElapsedPanel(false);
        UpdateQueryTools(false);
        UpdateIcon(false);
        UpdateExecuteProgress(false);

        // Results are handed to the result control even when null, but the results pane is brought
        // forward only when a data group exists.
        resultControl.SetDataSource(dataGroup, true);

        if (null != dataGroup)
          ShowResults(false);

        // Clearing the field marks the form as idle for the IsExecuting check in ExecuteScript.
        executioner = null;
      }
    }


    /// <summary>
    /// Start handler. It starts the elapsed-time timer and switches the status, toolbar, icon and
    /// progress display into the executing state.
    /// </summary>
    private void executioner_BeforeExecute(Harvest.Engine.ExecutionerBase sender, Harvest.Engine.BeforeExecuteEventArgs e)
    {
      if (this.IsDisposed)
        return;
      
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.Invoke(new executioner_BeforeExecuteDelegate(executioner_BeforeExecute), new object[] { sender, e });
      else
      {
        executeTimer.Enabled = true;
        UpdateStatusPanel(false, "Executing Script");
        UpdateQueryTools(false);
        UpdateIcon(false);
        UpdateExecuteProgress(false);
      }
    }


    /// <summary>
    /// Progress uses BeginInvoke instead of Invoke, so the executing side does not wait while each
    /// message is appended to the output.
    /// </summary>
    private void executioner_Progress(Harvest.Engine.ExecutionerBase sender, Harvest.Engine.ProgressEventArgs e)
    {
      if (this.IsDisposed)
        return;

      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.BeginInvoke(new executioner_ProgressDelegate(this.executioner_Progress), new object[] { sender, e });
      else
      {
        outputControl.AppendMessageLine("Script Execution", e.Message);

        if (ExecutionEngineSettings.Instance.ShowOutputDuringExecutionScript)
          ShowOutput(false);
      }
    }


    /// <summary>
    /// When the form is disposed there is no window to ask, so the request is cancelled. The
    /// blocking Invoke makes the executing side wait until the dialog result is written into e, and
    /// any result other than OK cancels.
    /// </summary>
    private void executioner_PromptForCredentials(object sender, PromptForCredentialsEventArgs e)
    {
      if (this.IsDisposed)
      {
        e.Cancel = true;
        return;
      }
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.Invoke(new executioner_PromptForCredentialsDelegate(this.executioner_PromptForCredentials), new object[] { sender, e });
      else
      {
        var dialog = new MultipleCredentialsDialog(e.Items);
        if (DialogResult.OK == dialog.ShowDialog(this))
        {
          e.ConnectionPropertiesHash = dialog.ConnectionPropertiesHash;
        }
        else
          e.Cancel = true;
      }
    }


    /// <summary>
    /// Same pattern as the credentials prompt. On OK only the container-to-databases map is copied
    /// back; anything else sets Cancel.
    /// </summary>
    private void executioner_PromptForDatabases(object sender, PromptForDatabasesEventArgs e)
    {
      if (this.IsDisposed)
      {
        e.Cancel = true;
        return;
      }
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.Invoke(new executioner_PromptForDatabasesDelegate(this.executioner_PromptForDatabases), new object[] { sender, e });
      else
      {
        var dialog = new SelectDatabasesDialog(e.ContainerKeyToContainerHash, e.ContainerKeyToDatabasesHash, e.ConnectionInfoHash);
        if (DialogResult.OK == dialog.ShowDialog(this))
        {
          e.ContainerKeyToDatabasesHash = dialog.ContainerKeyToDatabasesHash;
        }
        else
          e.Cancel = true;
      }
    }


    /// <summary>
    /// On OK only GoodVariables is copied back from the dialog. The empty and missing lists are
    /// only passed in for display.
    /// </summary>
    private void executioner_PromptForEnvironmentVariables(object sender, PromptForEnvironmentVariablesEventArgs e)
    {
      if (this.IsDisposed)
      {
        e.Cancel = true;
        return;
      }
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.Invoke(new executioner_PromptForEnvironmentVariablesDelegate(this.executioner_PromptForEnvironmentVariables), new object[] { sender, e });
      else
      {
        var dialog = new UpdateEnvironmentVariablesDialog(
          e.GoodVariables, e.EmptyVariables, e.MissingVariables, e.VariableType, e.VarToObjectMap);
        if (DialogResult.OK == dialog.ShowDialog(this))
        {
          e.GoodVariables = dialog.GoodVariables;
        }
        else
          e.Cancel = true;
      }
    }


    /// <summary>
    /// Informational only. The dialog result is ignored and nothing is cancelled, and unlike the
    /// other prompts there is no disposed check.
    /// </summary>
    private void executioner_PromptForInvalidContainers(object sender, PromptForInvalidContainersEventArgs e)
    {
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
        this.Invoke(new executioner_PromptForInvalidContainersDelegate(this.executioner_PromptForInvalidContainers), new object[] { sender, e });
      else
      {
        var dialog = new InvalidContainersDialog(
          e.ContainersWithNoDatabases, e.ContainersWithMissingReferences);
        dialog.ShowDialog(this);
      }
    }


    /// <summary>
    /// BeginInvoke followed by EndInvoke waits for the dialog just as Invoke would. The user's
    /// choice is returned through e.DialogResult.
    /// </summary>
    private void executioner_PromptForInvalidSystemVariables(object sender, PromptForInvalidSystemVariablesEventArgs e)
    {
      // Ensure we are executing in the UI thread
      if (this.InvokeRequired)
      {
        IAsyncResult asyncResult = this.BeginInvoke(new executioner_PromptForInvalidSystemVariablesDelegate(this.executioner_PromptForInvalidSystemVariables), new object[] { sender, e });
        this.EndInvoke(asyncResult);
      }
      else
      {
        // Prompt the user to continue or to continue without the invalid system variables.
        var dialog = new InvalidSystemVariablesDialog(e.Scripts);
        e.DialogResult = dialog.ShowDialog(this);
      }
    }

    /// <summary>
    /// Hands the violation to the main form, then restores focus and tool state on this window.
    /// </summary>
    private void executioner_ServerLimitViolation(object sender, ServerLimitViolationEventArgs e)
    {
      if (this.IsDisposed)
        return;
      
      //Insure we are updating the UI from the UI thread only
      if (this.InvokeRequired)
        this.Invoke(new executioner_ServerLimitViolationDelegate(this.executioner_ServerLimitViolation), new object[] { sender, e });
      else
      {
        MainForm.Instance.HandleServerLimitViolation(e.IsError);

        // Under Mono closing the box gives the focus back to this window only later and brings no
        // tool update (on Windows the main window's activation does), so Execute, enabled only
        // while this window has the focus, stayed disabled after the run: both are done here.
        SelectEditorControl(true);
        UpdateTools(true);
      }
    }
    #endregion

    #region helper methods
    private void GeneralSettings_SettingsChanged(object sender, EventArgs e)
    {
      UpdateDockManager();
    }

    /// <summary>
    /// The icon map is built on first use and then cached in sccIcons. Unknown names fall back to
    /// the SCC_NotControlled bitmap, and the Locked entries reuse the CheckedIn resources.
    /// </summary>
    private Bitmap GetSccIcon(string name)
    {
      if (null == sccIcons)
      {
        sccIcons = new Dictionary<string, Bitmap>
                      {
                        {"SCC_NotControlled", Combine.Properties.Resources.sourceControlAdded},
                        {"SCC_CheckedIn", Combine.Properties.Resources.sourceControlLocked},
                        {"SCC_CheckedInMissing", Combine.Properties.Resources.sourceControlLockedMissing},
                        {"SCC_CheckedOut", Combine.Properties.Resources.sourceControlCheckout},
                        {"SCC_NotAvailable", Combine.Properties.Resources.sourceControlNotAvailable},
                        {"SCC_NotAvailableMissing", Combine.Properties.Resources.sourceControlNotAvailableMissing},
                        {"SCC_CheckedOutMissing", Combine.Properties.Resources.sourceControlCheckoutMissing},
                        {"SCC_CheckoutOther", Combine.Properties.Resources.sourceControlCheckoutOther},
                        {"SCC_CheckoutOtherMissing", Combine.Properties.Resources.sourceControlCheckoutOtherMissing},
                        {"SCC_Locked", Combine.Properties.Resources.sourceControlLocked},
                        {"SCC_LockedMissing", Combine.Properties.Resources.sourceControlLockedMissing}
                      };
      }

      if (false == sccIcons.ContainsKey(name))
        return sccIcons["SCC_NotControlled"];
      return sccIcons[name];
    }

    /// <summary>
    /// Must stay in step with UnhookEditorEvents, which removes exactly this set of handlers; an
    /// entry added here but not there stays attached.
    /// </summary>
    private void HookEditorEvents()
    {
      if (null == editor)
        return;

      editor.SyntaxEditor.DocumentTextChanging += editor_DocumentTextChanging;
      editor.SyntaxEditor.DocumentTextChanged += editor_DocumentTextChanged;
      editor.SyntaxEditor.DocumentUndoRedoStateChanged += editor_DocumentUndoRedoStateChanged;

      editor.SyntaxEditor.MouseDown += editor_MouseDown;
      editor.SyntaxEditor.ViewSplitAdded += editor_ViewSplitAdded;
      editor.SyntaxEditor.ViewSplitRemoved += editor_ViewSplitRemoved;
      editor.SyntaxEditor.SelectionChanged += editor_SelectionChanged;

      editor.SyntaxEditor.KeyTyping += editor_KeyTyping;
    }

    /// <summary>
    /// Paired with UnhookOpenDocumentEvents. A null document is ignored.
    /// </summary>
    private void HookOpenDocumentEvents(OpenDocument document)
    {
      if (null == document)
        return;
      document.AfterNameChanged += document_AfterNameChanged;
      document.DisplayNameChanged += document_DisplayNameChanged;
      document.ModifiedChanged += document_ModifiedChanged;
    }

    /// <summary>
    /// Clears databaseExecutioner, so a later ExecuteScript falls back to the container path.
    /// Clears the current database and disposes the IntelliPrompt provider. The finally block sets
    /// the status back to "Ready" even if Disconnect throws.
    /// </summary>
    private void InternalDisconnect(bool updateStatus)
    {
      try
      {
        if (updateStatus)
          UpdateStatusPanel(false, "Disconnecting");
        if (null != this.databaseExecutioner)
        {
          databaseExecutioner.Disconnect();
          databaseExecutioner = null;
        }
        if (null != editor?.EditManager)
        {
          editor.EditManager.CurrentDatabase = string.Empty;
          if (null != editor.EditManager.IntelliPromptProvider)
          {
            editor.EditManager.IntelliPromptProvider.Dispose();
            editor.EditManager.IntelliPromptProvider = null;
          }
        }
      }
      finally
      {
        if (updateStatus)
          UpdateStatusPanel(false, "Ready");
      }
    }

    /// <summary>
    /// Takes an object state argument, as a timer callback does. It sets the status to "Ready" and
    /// then disposes statusResetTimer under statusResetLock, so each reset timer fires its work
    /// once.
    /// </summary>
    private void InternalResetStatusPanel(object state)
    {
      UpdateStatusPanel(false, "Ready");
      lock (statusResetLock)
      {
        if (null != statusResetTimer)
        {
          statusResetTimer.Dispose();
          statusResetTimer = null;
        }
      }
    }

    /// <summary>
    /// Schedules the next repeat only when execute options are in use. The stop-on-error check
    /// looks only at databaseExecutioner.IsFailed.
    /// </summary>
    private void RepeatDelayExecuteScript()
    {
      if (false == useExecuteOptions)
        return;

      if (executeOptions.StopExecutionOnError && null != databaseExecutioner && databaseExecutioner.IsFailed)
        return;

      // Next start is now plus the frequency; for example, Seconds with value 30 at 10:00:00 gives
      // 10:00:30. An unmatched frequency leaves start at now, so StartDelayExecuteScript runs it
      // at once. Passing false keeps the existing start time and run count.
      if (RepeatExecutionOption.Repeat == executeOptions.RepeatExecutionOption)
      {
        var start = DateTime.Now;
        switch (executeOptions.RepeatFrequencyOption)
        {
          case RepeatFrequencyOption.Seconds:
            start = DateTime.Now.AddSeconds(executeOptions.RepeatFrequencyValue);
            break;
          case RepeatFrequencyOption.Minutes:
            start = DateTime.Now.AddMinutes(executeOptions.RepeatFrequencyValue);
            break;
          case RepeatFrequencyOption.Hours:
            start = DateTime.Now.AddHours(executeOptions.RepeatFrequencyValue);
            break;
          case RepeatFrequencyOption.Days:
            start = DateTime.Now.AddDays(executeOptions.RepeatFrequencyValue);
            break;
        }
        StartDelayExecuteScript(delayOptions, start, false);
      }
    }

    /// <summary>
    /// Converts the 1-based line number to a 0-based index, so LineNumber 5 selects Lines[4].
    /// Out-of-range numbers are ignored, and any exception raised while navigating is swallowed.
    /// </summary>
    private void resultControl_NavigateToLine(object sender, NavigateToLineEventArgs e)
    {
      try
      {
        var line = e.LineNumber - 1;
        if (line >= 0 && line < editor.SyntaxEditor.Document.Lines.Count)
        {
          var docLine = editor.SyntaxEditor.Document.Lines[line];
          // Places the caret at the line's end and then extends the selection to the line start,
          // selecting the whole line.
          editor.SyntaxEditor.SelectedView.Selection.SelectRange(docLine.EndOffset, 0);
          editor.SyntaxEditor.SelectedView.Selection.SelectToLineStart();
          // go to line
          this.SelectEditorControl(true);
        }
      }
      catch (Exception)
      {
      }
    }

    private void DebugLog(string s)
    {
    }
    #endregion

    /// <summary>
    /// Fresh schedule: starting is true, so the stored options, start time and run count are reset.
    /// </summary>
    private void StartDelayExecuteScript(DatabaseExecutionOptions options, DateTime dateTime)
    {
      this.StartDelayExecuteScript(options, dateTime, true);
    }

    /// <summary>
    /// Uses TryEnter rather than lock, so a call made while another thread holds delayLock returns
    /// without doing anything. Nothing happens either while a delay timer is already active.
    /// </summary>
    private void StartDelayExecuteScript(DatabaseExecutionOptions options, DateTime dateTime, bool starting)
    {
      if (Monitor.TryEnter(this.delayLock))
      {
        try
        {
          if (false == this.delayTimerEnabled)
          {
            if (true == starting)
            {
              this.delayOptions = options;
              this.delayExecuteStartTime = dateTime;
              this.delayExecuteCount = 0;
            }

            // A time at or before now runs immediately and increments the count. A later time
            // starts a timer that calls DelayExecuteScript at once and then every 1000 ms, with
            // the target kept in delayExecuteNextTime.
            if (dateTime <= DateTime.Now)
            {
              this.delayExecuteCount++;
              this.ExecuteScript(options);
            }
            else
            {
              this.delayTimerEnabled = true;
              this.delayExecuteNextTime = dateTime;
              this.delayExecuteTimer = new System.Threading.Timer(this.DelayExecuteScript, null, 0, 1000);
              UpdateTools(false);
              UpdateIcon(false);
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
    /// With obtainLock false the lock is neither taken nor released, so the caller manages
    /// delayLock. With obtainLock true a contended lock makes the call do nothing. The cancelled
    /// flag only picks the status message.
    /// </summary>
    private void StopDelayExecuteScript(bool obtainLock, bool cancelled)
    {
      if (false == obtainLock || Monitor.TryEnter(this.delayLock))
      {
        try
        {
          if (true == delayTimerEnabled)
          {
            this.delayExecuteTimer.Dispose();
            this.delayExecuteTimer = null;
            this.delayTimerEnabled = false;
            UpdateStatusPanel(true, cancelled ? "Scheduled script execution cancelled" : "Scheduled script execution completed");
            UpdateTools(true);
            UpdateIcon(true);
            UpdateExecuteProgress(false);
          }
        }
        finally
        {
          if (true == obtainLock)
            Monitor.Exit(this.delayLock);
        }
      }
    }

    //Ensure that the toolbar click on the managers are propagated
    //to the child windows.
    private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
    {
      // The click is propagated to this form and to the main form, in that order.
      ArrayList localList = new ArrayList{this, MainForm.Instance};
      object[] theList = (object[]) localList.ToArray(typeof (object));
      
      PropagateToolClick(theList, e, true);
    }

    /// <summary>
    /// After each dock change, pane limits are enforced before the layout is saved, so the saved
    /// settings hold the limited sizes.
    /// </summary>
    private void ultraDockManager1_AfterDockChange(object sender, PaneEventArgs e)
    {
      this.EnforceDockPaneLimits();
      this.SaveDockSettings();
      MainForm.Instance.EnsureActiveTabInView(false);
    }

    /// <summary>
    /// Same upkeep as after a dock change: limit panes, save, and keep the active tab visible.
    /// </summary>
    private void ultraDockManager1_AfterSplitterDrag(object sender, Infragistics.Win.UltraWinDock.PanesEventArgs e)
    {
      this.EnforceDockPaneLimits();
      this.SaveDockSettings();
      MainForm.Instance.EnsureActiveTabInView(false);
    }

    /// <summary>
    /// Pane button clicks can change the layout too, so they get the same limit, save and tab
    /// upkeep.
    /// </summary>
    private void ultraDockManager1_AfterPaneButtonClick(object sender, PaneButtonEventArgs e)
    {
      this.EnforceDockPaneLimits();
      this.SaveDockSettings();
      MainForm.Instance.EnsureActiveTabInView(false);
    }

    private void ultraDockManager1_PaneActivate(object sender, ControlPaneEventArgs e)
    {
      MainForm.Instance.EnsureActiveTabInView(false);
    }

    private void ultraDockManager1_PaneDeactivate(object sender, ControlPaneEventArgs e)
    {
      MainForm.Instance.EnsureActiveTabInView(false);
    }

    /// <summary>
    /// Removes the handlers added by HookEditorEvents; a null editor is ignored.
    /// </summary>
    private void UnhookEditorEvents()
    {
      if (null == editor)
        return;

      editor.SyntaxEditor.DocumentTextChanging -= editor_DocumentTextChanging;
      editor.SyntaxEditor.DocumentTextChanged -= editor_DocumentTextChanged;
      editor.SyntaxEditor.DocumentUndoRedoStateChanged -= editor_DocumentUndoRedoStateChanged;

      editor.SyntaxEditor.MouseDown -= editor_MouseDown;
      editor.SyntaxEditor.ViewSplitAdded -= editor_ViewSplitAdded;
      editor.SyntaxEditor.ViewSplitRemoved -= editor_ViewSplitRemoved;
      editor.SyntaxEditor.SelectionChanged -= editor_SelectionChanged;

      editor.SyntaxEditor.KeyTyping -= editor_KeyTyping;
    }

    /// <summary>
    /// Counterpart of HookOpenDocumentEvents, removing the same three handlers.
    /// </summary>
    private void UnhookOpenDocumentEvents(OpenDocument document)
    {
      if (null == document)
        return;
      document.AfterNameChanged -= document_AfterNameChanged;
      document.DisplayNameChanged -= document_DisplayNameChanged;
      document.ModifiedChanged -= document_ModifiedChanged;
    }
    /// <summary>
    /// With asynchronous true, or when called off the UI thread, the update is posted back with
    /// false and runs later on the UI thread. Otherwise it writes the caret's line, column and
    /// character position, formatted as "Ln {0} Col {1} Ch {2}", to the charPos panel text and
    /// tooltip.
    /// </summary>
    private void UpdateCharacterPositionPanel(bool asynchronous)
    {
      if (this.IsDisposed)
        return;
      
      // Ensure we are executing in the UI thread
      if ((true == asynchronous) || (true == this.InvokeRequired))
        this.BeginInvoke(new UpdateCharacterPositionPanelDelegate(this.UpdateCharacterPositionPanel), new object[] { false });
      else
      {
        int line = editor.SyntaxEditor.Caret.DisplayDocumentPosition.Line;
        int pos = editor.SyntaxEditor.Caret.DisplayDocumentPosition.Character;
        int column = editor.SyntaxEditor.Caret.DisplayCharacterColumn;
        string msg = string.Format("Ln {0} Col {1} Ch {2}", line, column, pos);
        var panel = statusBar.Panels["charPos"];
        panel.Text = msg;
        panel.ToolTipText = msg;
      }
    }
    #endregion
  }
}
