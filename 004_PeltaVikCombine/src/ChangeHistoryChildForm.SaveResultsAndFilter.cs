/*
 * Saves the stored results of the active deployment to a file on a worker call, filters the
 * details grid by deployment, and moves progress, error and property-window updates onto the UI
 * thread. SaveDeploymentResults takes a SaveFileData state and checks stopEvent between steps so a
 * stop request ends it early. It queries the repository, writes the results text to a file and can
 * then open that file. executeLock guards the shared executing flag and executingItem, which the
 * save writes and UpdateExecuteProgress reads. UpdateDetailsFilter builds a DataView row filter
 * from the selected deployments, else the active one, else all visible ones.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Diagnostics;
using PeltaVik.Threading;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.MessageBoxExs;

namespace PeltaVik.Combine {
    public partial class ChangeHistoryChildForm : BaseForm, IPersistFormState {
        /// <summary>
        /// The state must be a SaveFileData. Every exit, including the validation returns, runs the
        /// finally block, which clears the execution state and resets the UI.
        /// </summary>
        private void SaveDeploymentResults(object state) {
            try {
                // Posts a progress refresh, which shows the marquee while the shared executing
                // flag is set.
                UpdateExecuteProgress(true);
                var options = (SaveFileData)state;
                var ugr = deploymentGrid.ActiveRow;
                if (ugr == null) {
                    MessageBoxEx.Show(this, "Select a deployment before performing this operation", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // A zero timeout only polls the event. A signaled event means stop, and the return
                // still reaches the finally block, which resets the event.
                if (stopEvent.WaitOne(0, false)) return;

                // The id is read as text from the active row; an empty string stops the save.
                var deploymentId = ugr.Cells[Packages.Repository.RepositoryManager.DeploymentID].Value.ToString();
                if (string.IsNullOrEmpty(deploymentId)) {
                    MessageBoxEx.Show(this, "The selected deployment ID is not valid.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (stopEvent.WaitOne(0, false)) return;

                if (!Packages.PackageSettings.Instance.IsRepositoryDefined) {
                    MessageBoxEx.Show(this, "The Change History connnection settings are invalid. Goto Tools->Options to update the settings.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                Collection<Packages.Repository.uspGetCreByDeploymentIDRow> rows;
                // The using block closes the connection before the rows are checked, because the
                // collection is already filled by then.
                using (var conn = new SqlConnection(Packages.PackageSettings.Instance.RepositoryConnectionProperties.ConnectionString)) {
                    try {
                        UpdateStatusPanel(true, "Connecting to repository");
                        conn.Open();
                    } catch (Exception ex) {
                        Lawg.StdExceptionProcessing("An error occurred while connecting to the Change History Repository.", this, log, ex);
                        return;
                    }

                    if (stopEvent.WaitOne(0, false)) return;

                    try {
                        UpdateStatusPanel(true, "Retrieving deployment results");
                        Packages.Repository.uspGetCreByDeploymentID action = null;
                        // executingItem is published under the write lock, so readers holding the
                        // lock see either null or the action that is running.
                        using (new ReaderWriterLockWrapper(executeLock, true, -1)) {
                            action = new Packages.Repository.uspGetCreByDeploymentID(conn);
                            executingItem = action;
                        }
                        action.deploymentID = deploymentId;
                        rows = action.Execute();
                        // executingItem is cleared under the same lock once Execute returns; on an
                        // exception the finally block clears it instead.
                        using (new ReaderWriterLockWrapper(executeLock, true, -1)) {
                            executingItem = null;
                        }
                    } catch (Exception ex) {
                        // A SqlException raised after a stop was signaled ends the save silently.
                        // Other failures, and SQL errors without a stop, are logged and shown.
                        if (ex is SqlException) {
                            if (stopEvent.WaitOne(0, false)) return;
                        }

                        Lawg.StdExceptionProcessing("An error occurred while retrieving the deployment results.", this, log, ex);
                        return;
                    }
                }

                if (stopEvent.WaitOne(0, false)) return;

                if (rows == null || rows.Count == 0) {
                    MessageBoxEx.Show(this, "No results were returned for the selected deployment ID.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Only the first returned row is used.
                var row = rows[0];
                // Each field is checked three ways: a null reference, a database null through
                // IsNull, and empty text.
                if (null == row.DeploymentID || row.DeploymentID.IsNull || string.IsNullOrEmpty(row.DeploymentID.ToString())) {
                    MessageBoxEx.Show(this, "Invalid results were returned for the selected deployment ID.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (null == row.CombineResultsStream || row.CombineResultsStream.IsNull || string.IsNullOrEmpty(row.CombineResultsStream.ToString())) {
                    MessageBoxEx.Show(this, "There is no results data for the selected deployment ID.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // With no name given, the file goes to the temp folder, named after the
                // deployment. For example, deployment 42 gives "42.cre" in the temp path.
                if (options.FileName == null) {
                    options.FileName = Path.Combine(Path.GetTempPath(), row.DeploymentID.ToString() + ".cre");
                }

                try {
                    UpdateStatusPanel(true, "Saving file");
                    IO.EncodedFile.WriteText(options.FileName, row.CombineResultsStream.ToString());
                } catch (Exception ex) {
                    Lawg.StdExceptionProcessing("An error occurred while saving the results.", this, log, ex);
                    return;
                }

                if (stopEvent.WaitOne(0, false)) return;

                // The file is only opened when the caller asked for it, and only when no stop
                // arrived after the write.
                if (options.OpenAfterSave) {
                    UpdateStatusPanel(true, "Opening results");
                    MainForm.Instance.OpenFile(options.FileName, null);
                }
            } finally {
                // The state is reset under the write lock, so the next run starts with executing
                // false and an unsignaled stopEvent.
                using (new ReaderWriterLockWrapper(executeLock, true, -1)) {
                    executing = false;
                    executingItem = null;
                    stopEvent.Reset();
                }
                UpdateExecuteProgress(true);
                UpdateStatusPanel(true, "Ready");
                UpdateTools();
            }
        }

        /// <summary>
        /// Off the UI thread, the method calls itself again through a synchronous Invoke. An
        /// ObjectDisposedException is ignored, since the form can be disposed between the check and
        /// the Invoke.
        /// </summary>
        private void ShowError(string text, Exception exception) {
            if (IsDisposed) return;

            if (InvokeRequired) {
                try {
                    Invoke(new MethodInvoker(delegate () { ShowError(text, exception); }));
                } catch (ObjectDisposedException) {
                }
            } else {
                // The message is wrapped in an ApplicationException with the original as its inner
                // exception, so the box shows both.
                var exception1 = new ApplicationException(text, exception);
                var mb = new Microsoft.SqlServer.MessageBox.ExceptionMessageBox(exception1);
                mb.Caption = "Combine";
                mb.Symbol = Microsoft.SqlServer.MessageBox.ExceptionMessageBoxSymbol.Error;
                mb.Show(this);
            }
        }

        /// <summary>
        /// The error is owned by the progress dialog while one exists, and by this form otherwise.
        /// </summary>
        private void ShowExportError(string text, Exception ex) {
            Form f = progressDialog;
            if (null == f) f = this;
            Lawg.StdExceptionProcessing(text, this, f, log, ex);
        }

        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e) {
            HandleToolClick(e);
        }

        /// <summary>
        /// The filter has three levels. First come the selected, visible deployment rows, for
        /// example "[col] IN ('7', '9')", where col is RepositoryManager.DeploymentID. If there are
        /// none, the active row is used. Failing that, all rows are checked.
        /// </summary>
        private void UpdateDetailsFilter() {
            var dv = detailsGrid.DataSource as DataView;
            if (null == dv) return;

            try {
                bool matchFilter = false;

                if (deploymentGrid.Selected.Rows.Count != 0) {
                    var sb = new StringBuilder();
                    sb.Append("[");
                    sb.Append(Packages.Repository.RepositoryManager.DeploymentID);
                    sb.Append("] IN (");
                    bool found = false, first = true;
                    foreach (UltraGridRow row in deploymentGrid.Selected.Rows) {
                        // Selected rows that are hidden by the grid filter are skipped. If every
                        // selected row is hidden, found stays false and the active row is used
                        // next.
                        if (row.IsFilteredOut) continue;
                        found = true;
                        if (!first) {
                            sb.Append(", '");
                        } else {
                            sb.Append("'");
                            first = false;
                        }
                        sb.Append(row.Cells[Packages.Repository.RepositoryManager.DeploymentID].Value);
                        sb.Append("'");
                    }
                    if (found) {
                        sb.Append(")");
                        dv.RowFilter = sb.ToString();
                        matchFilter = true;
                    }
                }

                // The active row is ignored when hidden or when it is a special row, such as a
                // filter or summary row.
                if (!matchFilter && deploymentGrid.ActiveRow != null && !deploymentGrid.ActiveRow.IsFilteredOut && !(deploymentGrid.ActiveRow is UltraGridSpecialRowBase)) {
                    var sb = new StringBuilder();
                    sb.Append("[");
                    sb.Append(Packages.Repository.RepositoryManager.DeploymentID);
                    sb.Append("] = '");
                    sb.Append(deploymentGrid.ActiveRow.Cells[Packages.Repository.RepositoryManager.DeploymentID].Value);
                    sb.Append("'");
                    dv.RowFilter = sb.ToString();
                    matchFilter = true;
                }

                if (!matchFilter) {
                    var sb = new StringBuilder();
                    sb.Append("[");
                    sb.Append(Packages.Repository.RepositoryManager.DeploymentID);
                    sb.Append("] IN (");
                    bool found = false, gotFiltered = false;
                    bool first = true;
                    // Only top-level rows are scanned, and gotFiltered records whether any of them
                    // is hidden.
                    foreach (UltraGridRow row in deploymentGrid.Rows) {
                        if (row.IsFilteredOut) {
                            gotFiltered = true;
                            continue;
                        }
                        found = true;
                        if (!first) {
                            sb.Append(", '");
                        } else {
                            sb.Append("'");
                            first = false;
                        }
                        sb.Append(row.Cells[Packages.Repository.RepositoryManager.DeploymentID].Value);
                        sb.Append("'");
                    }
                    sb.Append(")");

                    // With no visible rows, "0 = 1" matches nothing. With some rows hidden, the IN
                    // list keeps only the visible deployments. With none hidden, an empty filter
                    // shows all rows and needs no list.
                    if (!found)
                        dv.RowFilter = "0 = 1";
                    else if (gotFiltered)
                        dv.RowFilter = sb.ToString();
                    else
                        dv.RowFilter = string.Empty;
                }
            } catch (Exception ex) {
                // Any failure, such as an expression DataView rejects, is logged, and the filter
                // is cleared so all rows show.
                Lawg.Error(log, ex);
                dv.RowFilter = string.Empty;
            }

            // Counts are refreshed on every path except the early return when the grid has no
            // DataView.
            UpdateCountPanels(true);
        }

        /// <summary>
        /// When asynchronous is true, the update is always posted with BeginInvoke, even from the
        /// UI thread. The posted call passes false, so it does the work directly.
        /// </summary>
        private void UpdateExecuteProgress(bool asynchronous) {
            if (IsDisposed) return;

            if (asynchronous || InvokeRequired) {
                try {
                    BeginInvoke(new MethodInvoker(delegate () { UpdateExecuteProgress(false); }));
                } catch (ObjectDisposedException) {
                }
            } else {
                // A read lock is enough, since executing is only read here.
                using (new ReaderWriterLockWrapper(executeLock, false, -1)) {
                    var sp = statusBar.Panels["progress"];
                    sp.Visible = executing;
                    // For example, while executing is true the panel is visible and the bar runs
                    // as a marquee; otherwise the bar uses Blocks.
                    executeProgress.Style = (sp.Visible ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
                }
            }
        }

        /// <summary>
        /// A created handle is also required, because BeginInvoke needs one. The work clears the
        /// shared property window's selection and ignores any exception.
        /// </summary>
        private void UpdatePropertyWindow(bool asynchronous) {
            if (IsDisposed || !IsHandleCreated) return;

            if (asynchronous || InvokeRequired) {
                try {
                    BeginInvoke(new MethodInvoker(delegate () { UpdatePropertyWindow(false); }));
                } catch (ObjectDisposedException) {
                }
            } else {
                try {
                    PeltaVik.UI.PropertyMgr.Instance.SelectedObject = null;
                } catch (Exception) {
                }
            }
        }
        /// <summary>
        /// Disposes the designer components container only on explicit disposal, then lets the base
        /// form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
