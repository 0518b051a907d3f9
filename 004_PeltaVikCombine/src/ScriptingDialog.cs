/*
 * Hosts a dialog where the user checks database objects in a browser control, sets scripting
 * options, generates scripts in the background, then views or exports them. A Generate Script
 * click drops any queued work, sets the shared stop event and queues a job on the thread pool.
 * That job keeps only the MsSqlNamedSource items and runs a Scripter, whose before, progress and
 * after events are marshalled back to the UI thread to drive the progress bar, title and cursor.
 * The finished list is stored in Scripts, whose setter refills the read-only editor and enables OK
 * and Export only when at least one script exists. Any change to the checked items or to the
 * settings disables OK and Export again until a new run finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinToolbars;

using Microsoft.SqlServer.MessageBox;
using PeltaVik.Configuration;
using PeltaVik.IO;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Threading.SimpleThreadPool;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.Editor.MsSql.v2000;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine
{
    /// <summary>
    /// A class for advanced scripting that allows the user to select
    /// MsSql objects from an <see cref="ObjectBrowserControl"/>
    /// and script it with settings provided with a <see cref="ScriptingOptionsControl"/>
    /// </summary>
    public class ScriptingDialog : BaseForm, IPersistFormState
    {
        #region Constants and Fields

        /// <summary>
        /// Title shown while idle; scripter_AfterScripting puts it back after the "(working...)"
        /// title set in scripter_BeforeScripting.
        /// </summary>
        private const string baseTitle = "Advanced Scripting";

        /// <summary>
        /// Returned by the Scripts getter while no run has produced results, so callers get an
        /// empty list instead of null.
        /// </summary>
        private readonly List<ScriptResult> emptyScripts = new List<ScriptResult>();
        /// <summary>
        /// Null until a run finishes, and set back to null when a run is started with nothing to
        /// script.
        /// </summary>
        private List<ScriptResult> scripts = null;
        /// <summary>
        /// Created in InitializeUserControls, not in InitializeComponent, so it exists only outside
        /// design mode.
        /// </summary>
        private ScriptingObjectBrowserControl scriptingObjectBrowserControl1;
        private ScriptingOptionsControl scriptingOptionsControl1;
        private IContainer components;
        private UltraToolbarsManagerEx toolbarsManager;
        /// <summary>
        /// Shared cancel flag between the UI thread and the background scripting job: set to stop a
        /// run, reset by the worker when a new run starts, polled without blocking from
        /// scripter_Progress.
        /// </summary>
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Panel panel1;
        private UltraProgressBar progressBar;
        private UltraButton okButton;
        private UltraButton cancelButton;
        private Panel mainPanel;
        private EditorControl editor;
        /// <summary>
        /// Configured in InitializeComponent to collapse splitContainer1, the left pane holding the
        /// browser and the options.
        /// </summary>
        private CollapsibleSplitter collapsibleSplitter1;
        private SplitContainer splitContainer1;
        private UltraToolbarsDockArea _ScriptingDialog_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _ScriptingDialog_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _ScriptingDialog_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _ScriptingDialog_Toolbars_Dock_Area_Bottom;
        private UltraLabel ultraLabel1;

        /// <summary>
        /// An execution queue for background processing
        /// </summary>
        private SimpleThreadPool threadPool = new SimpleThreadPool(1);

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingDialog"/> class.
        /// </summary>
        public ScriptingDialog()
        {
            // Must run first, because InitializeUserControls adds its controls to
            // splitContainer1's panels, which exist only after this call.
            this.InitializeComponent();
            if (!this.DesignMode)
            {
                this.InitializeUserControls();
                // The editor is only a viewer here: a SQL edit manager supplies highlighting, with
                // parsing switched off and the document read-only.
                this.editor.EditManager = new MsSql2000EditManager();
                this.editor.EditManager.ParsingEnabled = false;
                this.editor.SyntaxEditor.Document.ReadOnly = true;
                this.editor.SyntaxEditor.SplitType = SyntaxEditorSplitType.None;
                this.Text = baseTitle;
                // Scripts is still empty at this point, so this clears the editor and disables OK
                // and Export.
                this.UpdateUI();

                // MinSize is 300 in InitializeComponent, so a position below that is lifted to 300
                // before any saved form state is applied.
                if (this.collapsibleSplitter1.SplitPosition < this.collapsibleSplitter1.MinSize)
                {
                    this.collapsibleSplitter1.SplitPosition = this.collapsibleSplitter1.MinSize;
                }

                // Runs last so that every control touched by the saved state already exists.
                FormSettings.Instance.RestoreState(this, false);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets Scripts.
        /// </summary>
        public List<ScriptResult> Scripts
        {
            // Never returns null; an empty shared list stands in until a run has finished.
            get
            {
                if (this.scripts == null)
                {
                    return this.emptyScripts;
                }

                return this.scripts;
            }

            // Every assignment refreshes the editor and the OK and Export state through UpdateUI,
            // so the display always follows the list.
            protected set
            {
                this.scripts = value;
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Gets or Sets Server.
        /// </summary>
        public Server Server
        {
            get
            {
                return this.scriptingObjectBrowserControl1.Server;
            }

            set
            {
                // Passed straight to the browser control; OnClosed sets it to null after
                // disconnecting.
                this.scriptingObjectBrowserControl1.Server = value;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets ThreadPool.
        /// </summary>
        protected SimpleThreadPool ThreadPool
        {
            get
            {
                return this.threadPool;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Exports the ScriptResults to a file
        /// </summary>
        /// <param name="sr">The ScriptResults to export</param>
        /// <param name="fileName">The file to export to</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Not sure")]
        private void ExportScriptResult(ScriptResult sr, string fileName)
        {
            // Writes one script's text; any exception propagates to the catch in ExportScripts,
            // which shows it to the user.
            EncodedFile.WriteText(fileName, sr.Script);
        }

        /// <summary>
        /// Exports the scripts
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Not sure")]
        private void ExportScripts()
        {
            // One try covers all three branches, so failures from the dialogs or from writing any
            // file are reported in one message box.
            try
            {
                if (this.Scripts.Count == 0)
                {
                    MessageBox.Show(
                        this,
                        "There are no objects scripted that can be exported",
                        "No Objects",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                }
                else if (1 == this.Scripts.Count)
                {
                    // A single script goes to one file chosen by the user, with the script's name
                    // plus ".sql" offered as the default.
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.AddExtension = true;
                    dialog.CheckPathExists = true;
                    dialog.CreatePrompt = false;
                    dialog.DefaultExt = "sql";
                    dialog.DereferenceLinks = true; 
                    dialog.FileName = this.Scripts[0].Name + ".sql";
                    dialog.Filter = "SQL Scripts (*.sql)|*.sql|All files (*.*)|*.*";
                    dialog.OverwritePrompt = true;
                    dialog.RestoreDirectory = false;
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        this.ExportScriptResult(this.Scripts[0], dialog.FileName);
                    }
                }
                else
                {
                    // Show our folder dialog
                    FolderBrowserDialog dialog = new FolderBrowserDialog();
                    // Two or more scripts are written into a chosen folder, one file per script.
                    dialog.Description = "Select the folder to export the scripts to";
                    dialog.ShowNewFolderButton = true;
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        // Get the folder where it goes
                        string folder = dialog.SelectedPath;

                        // Create the format for the filename
                        // (make sure to preserve it)
                        string fileName = string.Empty;
                        // Counts the decimal digits in Scripts.Count to zero-pad the file numbers
                        // so that they sort in script order. For example, 9 scripts stop the loop
                        // at once (10 is not <= 9), giving 1 digit; 10 scripts give 2, because 10
                        // <= 10 but 100 > 10; 150 scripts give 3.
                        int digits = 1;
                        for (; (int)(Math.Pow(10, digits)) <= this.Scripts.Count; ++digits)
                        {
                        }

                        // Builds a format such as "{0:00}. {1}.sql" for 2 digits, so script 3
                        // named "Orders" becomes "03. Orders.sql".
                        StringBuilder filenameFormat = new StringBuilder();
                        filenameFormat.Append("{0:");
                        filenameFormat.Append('0', digits);
                        filenameFormat.Append("}. {1}.sql");
                        string formatString = filenameFormat.ToString();

                        // Set it to the wait cursor
                        Cursor.Current = Cursors.WaitCursor;
                        // The finally restores the default cursor even when a write throws partway
                        // through the loop; files written before the failure remain.
                        try
                        {
                            // Loop all scripts
                            for (int i = 0; i < this.Scripts.Count; ++i)
                            {
                                ScriptResult sr = this.Scripts[i];

                                // Write the filename
                                fileName = string.Format(formatString, i + 1, sr.Name);
                                // Numbers start at 1 (i + 1) and follow the order of the Scripts
                                // list.
                                this.ExportScriptResult(sr, System.IO.Path.Combine(folder, fileName));
                            }
                        }
                        finally
                        {
                            // Change it back
                            Cursor.Current = Cursors.Default;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from this method ends here, shown with the "Could Not Export"
                // caption.
                ExceptionMessageBox box = new ExceptionMessageBox(ex);
                box.Caption = "Could Not Export";
                box.Show(this);
            }
        }

        /// <summary>
        /// Initializes the user controls
        /// </summary>
        protected void InitializeUserControls()
        {
            // The main script objects
            scriptingObjectBrowserControl1 = new ScriptingObjectBrowserControl();
            // Docked to fill its panel, so the fixed size below is only an initial value.
            scriptingObjectBrowserControl1.Dock = DockStyle.Fill;
            scriptingObjectBrowserControl1.Location = new System.Drawing.Point(0, 0);
            scriptingObjectBrowserControl1.Name = "scriptingObjectBrowserControl1";
            scriptingObjectBrowserControl1.Size = new System.Drawing.Size(237, 248);
            scriptingObjectBrowserControl1.TabIndex = 0;
            // Any change to the checked items makes the shown script stale, so the handler
            // disables OK and Export.
            scriptingObjectBrowserControl1.CheckedItemsChanged += this.scriptingObjectBrowserControl1_CheckedItemsChanged;
            splitContainer1.Panel1.Controls.Add(scriptingObjectBrowserControl1);

            // The scripting properties
            scriptingOptionsControl1 = new ScriptingOptionsControl();
            scriptingOptionsControl1.Dock = DockStyle.Fill;
            scriptingOptionsControl1.Location = new System.Drawing.Point(0, 0);
            scriptingOptionsControl1.Name = "scriptingOptionsControl1";
            scriptingOptionsControl1.Size = new System.Drawing.Size(237, 233);
            scriptingOptionsControl1.TabIndex = 0;
            // A settings change makes the shown script stale in the same way.
            scriptingOptionsControl1.ScriptSettings.SettingsChanged += this.ScriptSettings_SettingsChanged;
            splitContainer1.Panel2.Controls.Add(scriptingOptionsControl1);
        }

        /// <summary>
        /// Called after the form is closed
        /// </summary>
        /// <param name="e">Additional arguments</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't care")]
        protected override void OnClosed(EventArgs e)
        {
            // Setting the stop event makes the next progress poll by a running job report
            // cancellation.
            this.stopEvent.Set();

            // The server is read once so the null check and the Disconnect call use the same
            // instance.
            Server server = this.Server;
            if (null != server)
            {
                // Disconnect from the server
                server.Disconnect();

                // Clear it
                this.Server = null;
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Called before closing the form
        /// </summary>
        /// <param name="e">Additional arguments</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!DesignMode)
            {
                // Saves the splitter positions before the base class runs; skipped in design mode,
                // matching the constructor.
                FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Handles the File Export click
        /// </summary>
        /// <param name="e">The args</param>
        [UltraToolHandler("fileExport")]
        public void OnFileExport(ToolClickEventArgs e)
        {
            // The attribute key "fileExport" is the same key as the toolbar's Export button and
            // the key used by SetEnabledOkExport.
            this.ExportScripts();
        }

        /// <summary>
        /// Called when the form is loaded
        /// </summary>
        /// <param name="e">Additional Arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            // The main panel is anchored on all sides, so it is stretched to the client width once
            // at load before anchoring takes over.
            base.OnLoad(e);

            // Perform an initial layout
            this.mainPanel.Width = this.ClientSize.Width;
        }

        /// <summary>
        /// Handles the Script Generate Script click
        /// </summary>
        /// <param name="e">The args</param>
        [UltraToolHandler("scriptGenerateScript")]
        public void OnScriptGenerateScript(ToolClickEventArgs e)
        {
            // The attribute key "scriptGenerateScript" matches the Generate Script button, bound
            // to Ctrl+G in InitializeComponent.
            this.UpdateScript();
        }

        /// <summary>
        /// Restores the state of the form
        /// </summary>
        /// <param name="state">The state to restore</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Nothing to do on error")]
        public void RestoreFormState(FormState state)
        {
            // Each saved value is read inside its own try, so a missing or malformed value skips
            // only that setting and leaves the others applied.
            string val;

            // the main window splitter location
            try
            {
                val = state.GetValue("MainSplitter_SplitPosition");
                // An empty string means nothing was saved, and the designer layout is kept.
                if (val.Length > 0)
                {
                    // Convert.ToInt32 throws on non-numeric text, which the empty catch swallows,
                    // leaving the current position.
                    int mainSplitPos = Convert.ToInt32(val);
                    this.collapsibleSplitter1.SplitPosition = mainSplitPos;
                }
            }
            catch (Exception)
            {
                // Do nothing
            }

            // the control window splitter location
            try
            {
                val = state.GetValue("ControlSplitter_SplitPosition");
                if (val.Length > 0)
                {
                    int controlSplitPos = Convert.ToInt32(val);
                    this.splitContainer1.SplitterDistance = controlSplitPos;
                }
            }
            catch (Exception)
            {
                // Do nothing
            }

            // The property window label ratio
            try
            {
                val = state.GetValue("PropertyWindow_LabelRatio");
                if (val.Length > 0)
                {
                    // Parsed with the current culture, the same culture double.ToString uses in
                    // SaveFormState.
                    double ratio = Convert.ToDouble(val);
                    this.scriptingOptionsControl1.PropertyWindowLabelRatio = ratio;
                }
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

        /// <summary>
        /// Saves the state of the form
        /// </summary>
        /// <param name="state">The state to save</param>
        public void SaveFormState(FormState state)
        {
            // the main window splitter location
            state.AddValue("MainSplitter_SplitPosition", this.collapsibleSplitter1.SplitPosition.ToString());

            // the control window splitter location
            state.AddValue("ControlSplitter_SplitPosition", this.splitContainer1.SplitterDistance.ToString());

            // The property window label ratio
            state.AddValue("PropertyWindow_LabelRatio", this.scriptingOptionsControl1.PropertyWindowLabelRatio.ToString());
        }

        #endregion

        #region Public Delegates and Enums

        /// <summary>
        /// Delegate used to update the text in the edit control
        /// </summary>
        /// <param name="text">The text to place in the editing control</param>
        private delegate void UpdateTextDelegate(string text);

        /// <summary>
        /// Delegate used to update the UI
        /// </summary>
        private delegate void UpdateUIDelegate();

        /// <summary>
        /// AfterScripting delegate, used to call from another thread
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private delegate void scripter_AfterScriptingDelegate(object sender, AfterScriptingEventArgs e);

        /// <summary>
        /// Before Scripting delegate, used to call from another thread
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private delegate void scripter_BeforeScriptingDelegate(object sender, BeforeScriptingEventArgs e);

        /// <summary>
        /// Same signature as scripter_Progress, so the handler can re-invoke itself on the UI
        /// thread.
        /// </summary>
        private delegate void scripter_ProgressDelegate(object sender, ProgressEventArgs e);

        #endregion

        #region Private Methods

        /// <summary>
        /// Scripting after the scripting has completed
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private void scripter_AfterScripting(object sender, AfterScriptingEventArgs e)
        {
            // Force this down to the Gui thread
            if (this.InvokeRequired)
            {
                // Raised from the background job, so the call is queued onto the UI thread and
                // this invocation returns at once.
                this.BeginInvoke(new scripter_AfterScriptingDelegate(this.scripter_AfterScripting), sender, e);
                return;
            }

            // The form can be closed before the queued call runs; touching disposed controls is
            // avoided.
            if (this.IsDisposed)
            {
                return;
            }

            // first set our scripts
            this.Scripts = e == null ? null : e.Scripts;

            // then fill the progress bar and hide it
            this.progressBar.Value = this.progressBar.Maximum;
            // Shows the bar full before hiding it, forcing a repaint in between.
            this.progressBar.Invalidate();
            this.progressBar.Update();
            this.progressBar.Visible = false;

            // finally reset the title bar
            this.Text = baseTitle;
            // A null e comes from UpdateScript(object) when nothing was checked; Scripts then
            // becomes null and the getter yields the empty list.
            Cursor.Current = Cursors.Default;

            // check for an exception
            if (e != null && e.Exception != null)
            {
                // Errors are reported only after the progress bar, title and cursor are reset, so
                // the dialog is not left looking busy.
                ExceptionMessageBox box = new ExceptionMessageBox(e.Exception);
                box.Caption = "Could Not Script Objects";
                box.Show(this);
            }
        }

        /// <summary>
        /// Scripting before the scripting has started
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private void scripter_BeforeScripting(object sender, BeforeScriptingEventArgs e)
        {
            // Force this down to the Gui thread
            if (this.InvokeRequired)
            {
                // Queued onto the UI thread the same way as the after-scripting handler.
                this.BeginInvoke(new scripter_BeforeScriptingDelegate(this.scripter_BeforeScripting), sender, e);
                return;
            }

            if (this.IsDisposed)
            {
                return;
            }

            // set the wait cursor
            Cursor.Current = Cursors.AppStarting;

            // set the progress bar max and show it
            this.progressBar.Minimum = 0;
            // StepCount from the scripter becomes the bar's maximum, and Progress steps are
            // clamped to it later.
            this.progressBar.Maximum = e.StepCount;
            this.progressBar.Visible = true;

            // add (working...) to the title bar
            this.Text = "Advanced Scripting (working...)";
        }

        /// <summary>
        /// Handles the progress event
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't care.")]
        private void scripter_Progress(object sender, ProgressEventArgs e)
        {
            // If the form has been disposed or the cancel 
            // button has been pressed abort the script
            if (this.IsDisposed || !this.Visible)
            {
                // A closed or hidden dialog cancels the run straight away, on whichever thread
                // raised the event.
                e.Cancel = true;
                return;
            }

            // Force this down to the Gui thread
            if (this.InvokeRequired)
            {
                // The bar update is queued, not awaited, so the worker is not held up by the UI
                // thread.
                this.BeginInvoke(new scripter_ProgressDelegate(this.scripter_Progress), sender, e);
                // WaitOne with a zero timeout only tests the stop event; a set event tells the
                // scripter to cancel.
                e.Cancel = this.stopEvent.WaitOne(0, false);
                return;
            }

            if (this.IsDisposed)
            {
                return;
            }

            try
            { 
                // set the progress bar value from minimum to the number of items
                this.progressBar.Value = Math.Min(e.Step, this.progressBar.Maximum);
                // Clamped so a step past StepCount cannot exceed the bar's range; with a maximum
                // of 10, a step of 12 shows as 10.
                e.Cancel = this.stopEvent.WaitOne(0, false);
            }
            catch (Exception)
            {
                // never mind.
            }
        }

        /// <summary>
        /// Handles checked items change
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private void scriptingObjectBrowserControl1_CheckedItemsChanged(object sender, EventArgs e)
        {
            // OK and Export remain disabled until the next run completes; UpdateUI re-enables them
            // only when scripts exist.
            this.SetEnabledOkExport(false);
        }

        /// <summary>
        /// Handles script settings change
        /// </summary>
        /// <param name="sender">The object sending the event</param>
        /// <param name="e">The event arguments</param>
        private void ScriptSettings_SettingsChanged(object sender, EventArgs e)
        {
            this.SetEnabledOkExport(false);
        }

        /// <summary>
        /// Sets the enabled state of the ok button
        /// </summary>
        /// <param name="enabled">The state to set the buttons to</param>
        private void SetEnabledOkExport(bool enabled)
        {
            // The OK button and the Export tool are always enabled or disabled together.
            this.okButton.Enabled = enabled;
            // The tool is looked up by its key in the manager, so its shared properties apply to
            // the toolbar's Export button.
            this.toolbarsManager.Tools["fileExport"].SharedProps.Enabled = enabled;
        }

        /// <summary>
        /// Handles a tool click
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">The arguments</param>
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Ensure the object change handler gets an ObjectBrowserControl
            // instance if that is expected in the case that the tool wants
            // to base its choice on whether the user last clicked a browser
            // or the object detail form
            List<object> triggers = new List<object>();
            // The browser control is listed ahead of the form only when it currently contains the
            // focus; the form itself is always listed last.
            if (this.scriptingObjectBrowserControl1.ContainsFocus)
            {
                triggers.Add(this.scriptingObjectBrowserControl1);
            }

            triggers.Add(this);

            // Send out the event
            this.PropagateToolClick(triggers.ToArray(), e, true);
        }

        /// <summary>
        /// Requeues the update script function
        /// </summary>
        protected virtual void UpdateScript()
        {
            //clear the editor and disable the export and ok buttons
            this.SetEnabledOkExport(false);

            // Clear the queue and stop the current task
            this.ThreadPool.EmptyQueue();
            // Queued jobs are dropped first, and then the running job is asked to stop through its
            // progress polling. The new job receives the checked items as they are at this moment
            // and resets the stop event when it starts.
            this.stopEvent.Set();

            // Requeue the update script function
            this.ThreadPool.QueueUserWorkItem(this.UpdateScript, this.scriptingObjectBrowserControl1.CheckedItems);
        }

        /// <summary>
        /// Updates the script, this is called on a different thread
        /// </summary>
        /// <param name="state">The state object (if any)</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Want to signal completetion")]
        protected virtual void UpdateScript(object state)
        {
            // Clears the stop request made by UpdateScript() just before queueing this job, so
            // this run is not cancelled by it.
            this.stopEvent.Reset();

            // The state is the browser's CheckedItems collection passed in by UpdateScript().
            ObjectBaseCollection sourceObjects = state as ObjectBaseCollection;

            // Allocate a list of MsSqlNamedSources
            List<MsSqlNamedSource> objects = new List<MsSqlNamedSource>();

            // Collect our list
            foreach (ObjectBase i in sourceObjects)
            {
                // Items that are not MsSqlNamedSource are silently left out of the run.
                if (i is MsSqlNamedSource)
                {
                    objects.Add(i as MsSqlNamedSource);
                }
            }

            // If we have items, script them
            if (objects.Count > 0)
            {
                // Create the scripting object
                Scripter scripter = new Scripter();

                // Add our event handlers
                scripter.AfterScripting += this.scripter_AfterScripting;
                // A new Scripter is created for each run, so its handlers are attached fresh every
                // time; all three marshal to the UI thread.
                scripter.BeforeScripting += this.scripter_BeforeScripting;
                scripter.Progress += this.scripter_Progress;

                // Script our objects
                scripter.Script(this.scriptingObjectBrowserControl1.Server, objects, this.scriptingOptionsControl1.ScriptSettings);
            }
            else
            {
                // call the event notification
                this.scripter_AfterScripting(null, null);
            }
        }

        /// <summary>
        /// Updates the text in the edit control
        /// </summary>
        /// <param name="text">The text to place in the editing control</param>
        private void UpdateText(string text)
        {
            // Force this down to the Gui thread
            if (this.InvokeRequired)
            {
                // EndInvoke blocks the calling thread until the UI thread has replaced the text.
                var result = this.BeginInvoke(new UpdateTextDelegate(this.UpdateText), new object[] { text });
                this.EndInvoke(result);                
                return;
            }

            if (this.IsDisposed)
            {
                return;
            }

            // Grab the current top line
            int line = this.editor.SyntaxEditor.SelectedView.FirstVisibleDisplayLineIndex;

            // Set the main document text
            this.editor.DocumentText = text;
            // All outlining nodes are expanded so the whole script is visible after each refresh.
            this.editor.ExpandAllOutliningNodes();

            // Restore the top line
            int newLineCount = this.editor.SyntaxEditor.Document.Lines.Count;
            // The old top line can lie past the end of a shorter new document, so it is clamped to
            // the last line of the new document.
            if (line >= newLineCount)
            {
                // An empty document has 0 lines; Math.Max keeps the index at 0 instead of -1. For
                // example, a top line of 120 with a new 50-line document becomes 49.
                line = Math.Max(0, newLineCount - 1);
            }

            // The user's scroll position carries over when the script is regenerated.
            this.editor.SyntaxEditor.SelectedView.FirstVisibleDisplayLineIndex = line;
        }

        /// <summary>
        /// Updates the user interface
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't care.")]
        private void UpdateUI()
        {
            // Force this down to the Gui thread
            if (this.InvokeRequired)
            {
                // Re-runs on the UI thread and, through EndInvoke, waits until it has finished.
                var result = this.BeginInvoke(new UpdateUIDelegate(this.UpdateUI), (object[])null);
                this.EndInvoke(result);
                return;
            }

            // Bail if the ctrl is disposed
            if (this.IsDisposed)
            {
                return;
            }

            // The scripts are joined with nothing between them, in list order; the capacity of 100
            // is only a starting size.
            if (this.Scripts.Count > 0)
            {
                // Create a large enough string for the scripts
                StringBuilder sb = new StringBuilder(100); 

                // Iterate each script
                foreach (ScriptResult sr in this.Scripts)
                {
                    sb.Append(sr.Script);
                }

                // Set the text
                this.UpdateText(sb.ToString());

                // make sure we have the export button enabled
                this.SetEnabledOkExport(true);
            }
            else
            {
                // Clear the text
                this.UpdateText(string.Empty);

                // Disable the export tool
                this.SetEnabledOkExport(false);
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Dispose of the object
        /// </summary>
        /// <param name="disposing">To dispose of managed resources</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the toolbars manager created in InitializeComponent; the two user
            // controls are children of splitContainer1 instead.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Builds the designer layout: a locked Main toolbar with Generate Script and Export,
        /// key-registered tools for Generate Script (Ctrl+G), Refresh (F5), Export (Ctrl+E) and a
        /// context menu, and the bottom row with a note, progress bar, OK and Cancel. On the left,
        /// splitContainer1 holds the browser above the options, with each pane at least 100 pixels.
        /// collapsibleSplitter1 with a 300-pixel MinSize separates that pane from the editor, which
        /// fills the rest. OK and Cancel set the dialog result through their DialogResult
        /// properties.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Main");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scriptGenerateScript");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExport");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("scriptGenerateScript");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExport");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectTreeContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptingDialog));
            this.toolbarsManager = new UltraToolbarsManagerEx(this.components);
            this._ScriptingDialog_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ScriptingDialog_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ScriptingDialog_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.editor = new PeltaVik.UI.Editor.EditorControl();
            this.collapsibleSplitter1 = new PeltaVik.UI.CollapsibleSplitter();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.panel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 0;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Text = "Main";
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            appearance18.Image = global::PeltaVik.Combine.Properties.Resources.toolsAdvancedScripting;
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance18;
            buttonTool3.SharedProps.Caption = "Generate Script";
            buttonTool3.SharedProps.Category = "Script";
            buttonTool3.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool3.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
            appearance21.Image = global::PeltaVik.Combine.Properties.Resources.viewRefresh3;
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance21;
            buttonTool4.SharedProps.Caption = "Refresh";
            buttonTool4.SharedProps.Category = "View";
            buttonTool4.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
            appearance15.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance15;
            buttonTool5.SharedProps.Caption = "Export";
            buttonTool5.SharedProps.Category = "File";
            buttonTool5.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            buttonTool5.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
            popupMenuTool1.SharedPropsInternal.Caption = "Object Tree Context Menu";
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool6});
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5,
            popupMenuTool1});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // _ScriptingDialog_Toolbars_Dock_Area_Left
            // 
            this._ScriptingDialog_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ScriptingDialog_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ScriptingDialog_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ScriptingDialog_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ScriptingDialog_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._ScriptingDialog_Toolbars_Dock_Area_Left.Name = "_ScriptingDialog_Toolbars_Dock_Area_Left";
            this._ScriptingDialog_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 529);
            this._ScriptingDialog_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _ScriptingDialog_Toolbars_Dock_Area_Right
            // 
            this._ScriptingDialog_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ScriptingDialog_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ScriptingDialog_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ScriptingDialog_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ScriptingDialog_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(755, 27);
            this._ScriptingDialog_Toolbars_Dock_Area_Right.Name = "_ScriptingDialog_Toolbars_Dock_Area_Right";
            this._ScriptingDialog_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 529);
            this._ScriptingDialog_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _ScriptingDialog_Toolbars_Dock_Area_Top
            // 
            this._ScriptingDialog_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ScriptingDialog_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ScriptingDialog_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ScriptingDialog_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ScriptingDialog_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ScriptingDialog_Toolbars_Dock_Area_Top.Name = "_ScriptingDialog_Toolbars_Dock_Area_Top";
            this._ScriptingDialog_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(755, 27);
            this._ScriptingDialog_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _ScriptingDialog_Toolbars_Dock_Area_Bottom
            // 
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 556);
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.Name = "_ScriptingDialog_Toolbars_Dock_Area_Bottom";
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(755, 0);
            this._ScriptingDialog_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.ultraLabel1);
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Controls.Add(this.okButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Controls.Add(this.mainPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(755, 529);
            this.panel1.TabIndex = 0;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance22.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            appearance22.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance22;
            this.ultraLabel1.Location = new System.Drawing.Point(12, 494);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(432, 23);
            this.ultraLabel1.TabIndex = 4;
            this.ultraLabel1.Text = "Note: Scripts must be genereated by pressing Generate Script before pressing OK";
            this.ultraLabel1.WrapText = false;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(468, 499);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(97, 14);
            this.progressBar.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            this.progressBar.Text = "[Formatted]";
            this.progressBar.TextVisible = false;
            this.progressBar.Value = 50;
            this.progressBar.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(587, 494);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(668, 494);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.Controls.Add(this.editor);
            this.mainPanel.Controls.Add(this.collapsibleSplitter1);
            this.mainPanel.Controls.Add(this.splitContainer1);
            this.mainPanel.Location = new System.Drawing.Point(-1, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(757, 483);
            this.mainPanel.TabIndex = 0;
            // 
            // editor
            // 
            this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editor.Location = new System.Drawing.Point(308, 0);
            this.editor.Name = "editor";
            this.editor.Size = new System.Drawing.Size(449, 483);
            this.editor.TabIndex = 2;
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.splitContainer1;
            this.collapsibleSplitter1.ExpandParentForm = false;
            this.collapsibleSplitter1.Location = new System.Drawing.Point(300, 0);
            this.collapsibleSplitter1.MinSize = 300;
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabIndex = 1;
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = PeltaVik.UI.VisualStyles.XP;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Left;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1MinSize = 100;
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(300, 483);
            this.splitContainer1.SplitterDistance = 246;
            this.splitContainer1.TabIndex = 0;
            // 
            // ScriptingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 556);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._ScriptingDialog_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ScriptingDialog_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ScriptingDialog_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ScriptingDialog_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ScriptingDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "ScriptingForm";
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.panel1.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
