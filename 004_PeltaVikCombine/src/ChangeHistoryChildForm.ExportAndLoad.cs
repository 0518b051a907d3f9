/*
 * Exports the change-history grids to CSV, XML or Excel behind a progress dialog, and loads
 * deployment data from the repository on a thread-pool worker. FetchData() marks the form as
 * executing under executeLock and queues FetchData(Object). That worker queries the repository and
 * always passes its result, or null, to LoadData, which moves back to the window's thread and
 * rebinds both grids. SaveDeploymentPackage follows the same executing/stopEvent protocol: the
 * workers poll stopEvent between steps, and each finally block clears executing and executingItem
 * and resets stopEvent. The CSV and XML helpers walk rows recursively, share a running rowCount
 * and stop when the progress dialog's Cancel is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using PeltaVik.ConnectionProperties;
using PeltaVik.Data.SqlClient;
using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Packages.Repository;
using PeltaVik.Threading;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.MessageBoxExs;
using PeltaVik.UI.UltraGridExs;

namespace PeltaVik.Combine
{
    public partial class ChangeHistoryChildForm : BaseForm, IPersistFormState
    {
        #region Methods

        /// <summary>
        /// Writes every visible data row of rows and their child bands as comma-separated lines.
        /// Cell text containing a comma, quote or line break is quoted so it stays a single
        /// field.
        /// </summary>
        private void ExportToCSVHelper(RowsCollection rows, StreamWriter sr, ref Int32 rowCount, ref StringBuilder sb, ref Boolean cancel)
        {
            // Every row in the collection is visited for the cancel check and its child bands;
            // only rows that pass the test below are written.
            foreach (UltraGridRow row in rows)
            {
                // Only real data rows that the current filters leave visible are counted and
                // written; group-by rows are skipped.
                if (!(row is UltraGridGroupByRow) && row.IsDataRow && !row.IsFilteredOut)
                {
                    // rowCount is shared by ref across all recursion levels, so it counts data
                    // rows across the whole export rather than per band.
                    rowCount++;
                    // The single StringBuilder is reused for every line; clearing it here drops
                    // the previous row's text.
                    sb.Length = 0;

                    // Write the column headers.
                    Boolean firstCell = true;

                    // The header line is written once, before the first data row of the whole
                    // export, from the columns of that row's band; rows of other bands get no
                    // header line of their own.
                    if (1 == rowCount)
                    {
                        foreach (UltraGridColumn column in row.Band.Columns)
                        {
                            if (!firstCell)
                                sb.Append(',');
                            else
                                firstCell = false;

                            // Captions go through the same quoting as cell values, so a caption
                            // containing a comma still occupies one field.
                            sb.Append(QuoteCsvField(column.Header.Caption));
                        }

                        sr.WriteLine(sb.ToString());
                        sb.Length = 0;
                    }

                    // Write the row cell values.
                    firstCell = true;

                    foreach (UltraGridCell cell in row.Cells)
                    {
                        if (!firstCell)
                            sb.Append(',');
                        else
                            firstCell = false;

                        // The cell's displayed text is written, so the CSV holds what the grid
                        // shows; a null text appends nothing and leaves an empty field.
                        sb.Append(QuoteCsvField(cell.Text));
                    }

                    sr.WriteLine(sb.ToString());

                    // Progress is refreshed on every tenth data row and on the last one. For
                    // example, with exportRowCount 25 the dialog updates at 10, 20 and 25, showing
                    // 40, 80 and 100 percent.
                    if ((0 == (rowCount % 10)) || (rowCount == exportRowCount))
                    {
                        progressDialog.ProgressText = String.Format(progressTextFormat, rowCount,
                            exportRowCount);

                        // The percent is the truncated ratio: 10 of 30 rows gives 33.33, shown as
                        // 33.
                        if (0 != rowCount)
                            progressDialog.ProgressPercent = (Int32)(((Double)rowCount / (Double)exportRowCount) * 100.0);
                        else
                            progressDialog.ProgressPercent = 0;

                        // This runs on the window's thread and pumps messages so the progress dialog
                        // can repaint and its Cancel button can register before the next check.
                        Application.DoEvents();
                    }
                }

                // Cancellation is checked after every row, data row or not. The flag goes back by
                // ref, so every enclosing call also returns without writing more rows.
                if (progressDialog.Cancel)
                {
                    cancel = true;
                    return;
                }

                // Recursively write the child bands.
                if (null != row.ChildBands)
                {
                    foreach (UltraGridChildBand childBand in row.ChildBands)
                    {
                        // Child rows continue the same row numbering and StringBuilder; if the
                        // nested call sets cancel, this level stops at once.
                        ExportToCSVHelper(childBand.Rows, sr, ref rowCount, ref sb, ref cancel);

                        if (cancel)
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Applies CSV quoting only when it is needed. A value containing a comma, double quote, CR
        /// or LF is wrapped in quotes with each inner quote doubled; anything else, including null
        /// and the empty string, is returned unchanged. For example, say "hi", ok becomes "say
        /// ""hi"", ok".
        /// </summary>
        internal static String QuoteCsvField(String value)
        {
            if (String.IsNullOrEmpty(value) || value.IndexOfAny(new Char[] { ',', '"', '\r', '\n' }) < 0)
                return value;

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private void ExportToDB(Object state)
        {
        }

        /// <summary>
        /// Runs on the window's thread inside the progress dialog. progressDialog.Done is called in
        /// finally, so the dialog closes on success, on failure and on cancel. Progress and
        /// cancellation come from the exporter's RowExporting and EndExport events.
        /// </summary>
        private void ExportToXLS(Object state)
        {
            // The as cast gives null for any state that is not an ExportToFileData; the null then
            // throws inside the try and is reported as an export error.
            ExportToFileData exportData = state as ExportToFileData;

            try
            {
                gridExcelExporter.Export(exportData.Grid, exportData.FileName);
            }
            catch (Exception ex)
            {
                ShowExportError("An error occurred while exporting the data to XLS.", ex);
            }
            finally
            {
                if (null != progressDialog)
                    progressDialog.Done();
            }
        }

        private void ExportToXML(Object state)
        {
            ExportToFileData exportData = state as ExportToFileData;

            try
            {
                // The using block closes the file even when the helper throws or the export is
                // cancelled.
                using (StreamWriter sw = EncodedFile.CreateText(exportData.FileName))
                {
                    Int32 rowCount = 0;
                    Boolean cancel = false;

                    // The declaration and the ResultSet/Rows wrapper are written before any row,
                    // and the closing tags after the helper returns, cancel included. A cancelled
                    // export therefore still leaves a well-formed document holding the rows
                    // written so far.
                    sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    sw.WriteLine("<ResultSet>");
                    sw.WriteLine("  <Rows>");

                    ExportToXMLHelper(exportData.Grid.Rows, sw, ref rowCount, ref cancel);

                    sw.WriteLine("  </Rows>");
                    sw.WriteLine("</ResultSet>");
                }

            }
            catch (Exception ex)
            {
                ShowExportError("An error occurred while exporting the data to XML.", ex);
            }
            finally
            {
                if (null != progressDialog)
                    progressDialog.Done();
            }
        }

        /// <summary>
        /// Element names are the column captions, encoded as valid XML names, and the content is
        /// cell.Text with XML special characters escaped.
        /// </summary>
        private void ExportToXMLHelper(RowsCollection rows, StreamWriter sr, ref Int32 rowCount, ref Boolean cancel)
        {
            // Uses the same traversal, row test, progress cadence and cancel handling as
            // ExportToCSVHelper, but each data row becomes a Row element with one child element
            // per cell.
            foreach (UltraGridRow row in rows)
            {
                if (!(row is UltraGridGroupByRow) && row.IsDataRow && !row.IsFilteredOut)
                {
                    rowCount++;
                    sr.WriteLine("    <Row>");

                    foreach (UltraGridCell cell in row.Cells)
                    {
                        sr.Write("      <");
                        // EncodeLocalName replaces characters not allowed in an XML name with
                        // _xHHHH_ escapes, so a caption such as Deployment ID becomes the element
                        // name Deployment_x0020_ID.
                        sr.Write(XmlConvert.EncodeLocalName(cell.Column.Header.Caption));
                        sr.Write('>');
                        // SecurityElement.Escape turns <, >, &, double quotes and apostrophes into
                        // entities, so cell text cannot break the element structure.
                        sr.Write(System.Security.SecurityElement.Escape(cell.Text));
                        sr.Write("</");
                        sr.Write(XmlConvert.EncodeLocalName(cell.Column.Header.Caption));
                        sr.WriteLine('>');
                    }

                    sr.WriteLine("    </Row>");

                    // Same cadence as the CSV export: every tenth data row and the last one.
                    if ((0 == (rowCount % 10)) || (rowCount == exportRowCount))
                    {
                        progressDialog.ProgressText = String.Format(progressTextFormat, rowCount,
                            exportRowCount);

                        if (0 != rowCount)
                            progressDialog.ProgressPercent = (Int32)(((Double)rowCount / (Double)exportRowCount) * 100.0);
                        else
                            progressDialog.ProgressPercent = 0;

                        // Lets the dialog repaint and register a Cancel click before the check
                        // below.
                        Application.DoEvents();
                    }
                }

                // A cancel ends this level and, through the ref flag, every caller level;
                // ExportToXML still writes the closing tags afterwards.
                if (progressDialog.Cancel)
                {
                    cancel = true;
                    return;
                }

                // Recursively write the child bands.
                if (null != row.ChildBands)
                {
                    foreach (UltraGridChildBand childBand in row.ChildBands)
                    {
                        ExportToXMLHelper(childBand.Rows, sr, ref rowCount, ref cancel);

                        if (cancel)
                            return;
                    }
                }
            }
        }

        private void FetchData()
        {
            // The check and the state change happen together under executeLock, so two quick
            // requests cannot both start a worker. A request made while a fetch or save is running
            // is ignored.
            using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true)) {
                if (!executing)
                {
                    executing = true;
                    executingItem = null;
                    // stopEvent is cleared before the worker starts, so a stop left over from an
                    // earlier run does not end this one at its first check.
                    stopEvent.Reset();
                    // Tool states are refreshed right after executing is set, before the worker
                    // runs.
                    UpdateTools(false);
                    // The Object overload runs on a thread-pool thread and clears executing in its
                    // finally block.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(FetchData));
                }
            }
        }

        /// <summary>
        /// Worker for a fetch. It connects to the repository, requires version 3, runs
        /// uspGetPackageDeployments with the filter control's parameters and checks the shape of
        /// the result. Every exit, including the early returns, goes through the finally block,
        /// which hands the data set to LoadData, or null after any failure or stop.
        /// </summary>
        private void FetchData(Object state)
        {
            DataSet dataSet = null;

            try
            {
                UpdateExecuteProgress(true);

                // Get the repository connection properties.
                if (!PackageSettings.Instance.IsRepositoryDefined)
                {
                    MessageBoxEx.Show(this, "The Change History connection settings are invalid. Goto Tools->Options to update the settings.",
                        "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The connection is disposed once the query and conversion finish, before
                // validation and loading.
                using (SqlConnection connection = new SqlConnection(PackageSettings.Instance.RepositoryConnectionProperties.ConnectionString))
                {
                    try
                    {
                        UpdateStatusPanel(true, "Connecting to repository");
                        connection.Open();
                        // The InfoMessage handler is attached only after Open succeeds, so a
                        // failed connect never registers it.
                        connection.InfoMessage += new SqlInfoMessageEventHandler(connection_InfoMessage);
                    }
                    catch (Exception ex)
                    {
                        Lawg.Error(log, ex);
                        ShowError("Could not connect to Change History Repository", ex);
                        return;
                    }

                    // Check the repository version.
                    try
                    {
                        ufnGetVersion getVersionCommand = new ufnGetVersion(connection);
                        getVersionCommand.Execute();

                        // Only version 3 is accepted. A return value of 1 or 2 is reported as too
                        // old; 0, negatives and anything above 3 are reported as unsupported.
                        if (3 != getVersionCommand.ReturnValue)
                        {
                            ShowError(getVersionCommand.ReturnValue > 0 && getVersionCommand.ReturnValue < 3 ? "Repository version is too old, please update the repository" : "Unsupported repository version detected", null);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        ShowError("Could not retrieve repository version", ex);
                        return;
                    }

                    // WaitOne(0, false) tests stopEvent without blocking. If a stop was requested
                    // the worker returns, and the finally block loads a null data set.
                    if (stopEvent.WaitOne(0, false))
                        return;

                    try
                    {
                        UpdateStatusPanel(true, "Retrieving deployment data");
                        uspGetPackageDeployments command;

                        // executingItem is set under executeLock, so other code that takes the
                        // lock sees the running command; it is cleared again after the read.
                        using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true))
                        {
                            command = new uspGetPackageDeployments(connection);
                            executingItem = command;
                        }

                        // The filter control copies its current filter values into the command's
                        // parameters before it executes.
                        changeHistoryDBFilterControl1.UpdateParameters(command);

                        // stopEvent is passed to the conversion along with the reader, and the
                        // reader is disposed as soon as the DataSet is built.
                        using (SqlDataReader dataReader = command.ExecuteReader())
                            dataSet = SqlDataReaderHelper.ConvertToDataSet(dataReader, stopEvent);

                        using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true))
                        {
                            executingItem = null;
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // Ignore the exception if it is the result of a cancel request.
                        if ((ex is SqlException) && stopEvent.WaitOne(0, false))
                            return;

                        // Any other failure, or a SqlException with no stop requested, is logged
                        // and shown. executingItem stays set on this path until the outer finally
                        // clears it.
                        Lawg.Error(log, ex);
                        ShowError("Could not retrieve deployment data", ex);
                        dataSet = null;
                        return;
                    }
                }

                // Validate the data.
                if (null == dataSet || 0 == dataSet.Tables.Count)
                {
                    // Error messages for an empty or malformed result are suppressed when a stop
                    // was requested.
                    if (!stopEvent.WaitOne(0, false))
                        ShowError("No deployment results were returned", null);
                    dataSet = null;
                    return;
                }

                // A valid result has one table, or two when a second table is returned; every
                // table present must contain the DeploymentID column.
                if (1 != dataSet.Tables.Count && 2 != dataSet.Tables.Count)
                {
                    if (!stopEvent.WaitOne(0, false))
                        ShowError("The deployment results are invalid because they do not contain the correct number of tables", null);
                    dataSet = null;
                    return;
                }

                if (!dataSet.Tables[0].Columns.Contains(RepositoryManager.DeploymentID) ||
                    (2 == dataSet.Tables.Count && !dataSet.Tables[1].Columns.Contains(RepositoryManager.DeploymentID)))
                {
                    if (!stopEvent.WaitOne(0, false))
                        ShowError("The deployment results are invalid because one or more tables are missing the Deployment ID column", null);

                    // Unlike the earlier checks this one does not return, but the finally block
                    // runs next either way.
                    dataSet = null;
                }

            }
            finally
            {
                // LoadData runs on every exit path; with a null data set both grids are unbound
                // and their no-data labels shown. Passing true keeps the user's grid layout across
                // refreshes.
                LoadData(dataSet, true);

                // Clearing executing, executingItem and stopEvent together under the lock allows
                // the next fetch or save to start.
                using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true))
                {
                    executing = false;
                    executingItem = null;
                    stopEvent.Reset();
                }

                UpdateExecuteProgress(true);
                UpdateStatusPanel(true, "Ready");
                UpdateTools();
            }
        }

        private void grid_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            // Keeps an open column chooser's list in step with the grid's new column order.
            if (null != columnChooserForm)
                columnChooserForm.UpdateColumns();
        }

        private void grid_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            // Only a filter change on deploymentGrid re-filters the details and refreshes the
            // tools.
            if (sender == deploymentGrid)
            {
                UpdateDetailsFilter();
                UpdateTools();
            }

            // Restores the cursor that grid_BeforeRowFilterChanged set to WaitCursor.
            Cursor.Current = Cursors.Default;
        }

        private void grid_AfterSortChange(object sender, BandEventArgs e)
        {
            // Restores the cursor that grid_BeforeSortChange set to WaitCursor.
            Cursor.Current = Cursors.Default;
        }

        private void grid_BeforeColumnChooserDisplayed(object sender, BeforeColumnChooserDisplayedEventArgs e)
        {
            // One chooser form is kept and reused for both grids. It is recreated only when none
            // exists or the previous one was disposed, which happens when a form opened with Show
            // is closed.
            if (null == columnChooserForm || columnChooserForm.IsDisposed)
            {
                columnChooserForm = new UltraGridColumnChooserForm();
                columnChooserForm.ExcludeColumns.Add(RepositoryManager.DeploymentID);
                columnChooserForm.Owner = this;
            }

            columnChooserForm.Text = ((sender == deploymentGrid) ? "Column Manager (Deployments)" : "Column Manager (Deployment Details)");
            // Setting Grid points the same window at whichever grid raised the event.
            columnChooserForm.Grid = sender as UltraGrid;

            if (!columnChooserForm.Visible)
                columnChooserForm.Show();

            // Cancelling keeps the grid from showing its own built-in column chooser, since this
            // form is shown instead.
            e.Cancel = true;
        }

        private void grid_BeforeRowFilterChanged(object sender, BeforeRowFilterChangedEventArgs e)
        {
            // ProcessMode.AllRows is requested so the filter covers all rows. The wait cursor set
            // here is reset in grid_AfterRowFilterChanged.
            e.ProcessMode = ProcessMode.AllRows;
            Cursor.Current = Cursors.WaitCursor;
        }

        private void grid_BeforeSortChange(object sender, BeforeSortChangeEventArgs e)
        {
            // Same handling for sorting; grid_AfterSortChange resets the cursor.
            e.ProcessMode = ProcessMode.AllRows;
            Cursor.Current = Cursors.WaitCursor;
        }

        private void grid_GotFocus(object sender, EventArgs e)
        {
            UpdateTools(true);
        }

        private void grid_LostFocus(object sender, EventArgs e)
        {
            UpdateTools(true);
        }

        private void grid_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a single right click is handled; double clicks and other buttons are left to
            // the grid.
            if (MouseButtons.Right == e.Button && 1 == e.Clicks)
            {
                // Activate a grid row under the mouse if the row is not already selected
                // or active. Context menu commands are able to operate on selected objects.

                // Get the ultra grid control from the sender object.
                UltraGrid grid = sender as UltraGrid;

                if (null == grid)
                    return;

                // Get the UI element at the current mouse location.
                UIElement mouseElement = grid.DisplayLayout.UIElement.ElementFromPoint(e.Location);

                // If there is a valid element, determine its context to see if it 
                // is associated with the grid. If it is, the point is valid so select and activate it.
                if (null != mouseElement)
                {
                    // Check for cell selection.
                    Boolean cellSelected = false;
                    // GetContext looks up the cell, column and row the element under the mouse
                    // belongs to; any of them may be null, for example over empty space or a
                    // header.
                    UltraGridCell gridCell = mouseElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;

                    if (null != gridCell)
                        cellSelected = gridCell.Selected;

                    // Check for column selection.
                    Boolean columnSelected = false;
                    UltraGridColumn gridColumn = mouseElement.GetContext(typeof(UltraGridColumn)) as UltraGridColumn;

                    if (null != gridColumn && null != gridColumn.Header)
                        columnSelected = gridColumn.Header.Selected;

                    // Check for row selection.
                    UltraGridRow gridRow = mouseElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;

                    if (null != gridRow)
                    {
                        gridRow.Activate();

                        // The existing selection is kept when the row under the mouse, a selected
                        // cell or a selected column header was clicked, so a command can still act
                        // on a multi-item selection. Otherwise the selection is replaced by this
                        // row alone.
                        if (!gridRow.Selected && !cellSelected && !columnSelected)
                        {
                            grid.Selected.Cells.Clear();
                            grid.Selected.Columns.Clear();
                            grid.Selected.Rows.Clear();
                            gridRow.Selected = true;
                        }
                    }
                }

                // Set focus to the grid. If this is not executed here, the context menu
                // commands may be disabled since the grid no longer has focus.
                grid.Focus();

                // Tool states are refreshed after the selection and focus change.
                UpdateTools(false);
            }
        }

        private void gridExcelExporter_EndExport(object sender, EndExportEventArgs e)
        {
            if (!e.Canceled)
            {
                // The count is CurrentRowIndex minus one, as in RowExporting; with exportRowCount
                // 25 and CurrentRowIndex 26 the dialog shows 25 of 25 and 100 percent.
                Int32 rowCount = e.CurrentRowIndex - 1;
                progressDialog.ProgressText = String.Format(progressTextFormat, rowCount,
                    exportRowCount);

                if (0 != rowCount)
                    progressDialog.ProgressPercent = (Int32)(((Double)rowCount / (Double)exportRowCount) * 100.0);
                else
                    progressDialog.ProgressPercent = 0;

                Application.DoEvents();
            }
        }

        private void gridExcelExporter_RowExporting(object sender, RowExportingEventArgs e)
        {
            // When CurrentRowIndex is 1 the count is 0. That passes the modulo test and takes the
            // zero-percent branch instead of dividing.
            Int32 rowCount = e.CurrentRowIndex - 1;

            if (0 == (rowCount % 10))
            {
                progressDialog.ProgressText = String.Format(progressTextFormat, rowCount,
                    exportRowCount);

                if (0 != rowCount)
                    progressDialog.ProgressPercent = (Int32)(((Double)rowCount / (Double)exportRowCount) * 100.0);
                else
                    progressDialog.ProgressPercent = 0;

                Application.DoEvents();
            }

            // Setting e.Cancel is how the dialog's Cancel button stops an Excel export; the
            // EndExport handler skips its final update when Canceled is set.
            if (progressDialog.Cancel)
                e.Cancel = true;
        }

        private void LoadData(DataSet dataSet, Boolean maintainLayout)
        {
            // A worker can finish after the form has closed; returning here avoids touching
            // disposed controls.
            if (IsDisposed)
                return;

            // The fetch worker calls this method from its own thread, so the method re-enters
            // itself on the window's thread through Invoke, which waits for it to finish. The
            // ObjectDisposedException catch covers the form being disposed between the check and
            // the call.
            if (InvokeRequired)
            {
                try
                {
                    Invoke(new MethodInvoker(() => LoadData(dataSet, maintainLayout)));
                }
                catch (ObjectDisposedException)
                {
                    // Ignore exception.
                }
                return;
            }

            using (WaitCursor waitCursor = new WaitCursor())
            {
                try
                {
                    UpdateStatusPanel(true, "Loading deployment data");

                    // Save the grid's layout.
                    MemoryStream layout = null;
                    Boolean resetRowFilters = false;

                    // A layout handed over from another form takes priority. It is consumed once
                    // by nulling the field, and its row filters are cleared after loading.
                    // Otherwise, when maintainLayout is set, the current layout is captured so
                    // that rebinding does not lose the user's column arrangement.
                    if (null != deploymentGridLayout)
                    {
                        // The layout may have been passed in from another form.
                        layout = deploymentGridLayout;
                        deploymentGridLayout = null;
                        resetRowFilters = true;
                    }
                    else
                        if (maintainLayout)
                        {
                            layout = new MemoryStream();
                            deploymentGrid.DisplayLayout.Save(layout);
                        }

                    // Bind the data to the grid.
                    DataTable dataTable = null;

                    // Use the first table in the resultset since it will contain all the entries
                    // as opposed to the second that will be used for finding the deltas.
                    // NOTE: By default the table is called "Table1" unless explicitly named.
                    if (null != dataSet && dataSet.Tables.Contains("Table1"))
                        dataTable = dataSet.Tables["Table1"];

                    // Binding null clears the grid, and the no-data label below follows that same
                    // null.
                    deploymentGrid.SetDataBinding(dataTable, String.Empty);

                    // Notify the user if there are no results.
                    deploymentNoDataLabel.Visible = (null == dataTable);

                    // Restore the grid's original layout.
                    if (null != layout)
                    {
                        // Save leaves the stream at its end, so it is rewound before Load reads
                        // it; a handed-over stream is rewound the same way.
                        layout.Position = 0;
                        deploymentGrid.DisplayLayout.Load(layout);

                        // Only band 0's filters are cleared, and only when a band exists after
                        // binding.
                        if ((resetRowFilters) && deploymentGrid.DisplayLayout.Bands.Count > 0)
                            deploymentGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                    }

                    // Set the date/time format for all date/time columns.
                    if (deploymentGrid.DisplayLayout.Bands.Count > 0)
                    {
                        UltraGridBand band = deploymentGrid.DisplayLayout.Bands[0];

                        // This runs after the layout is loaded, so DateTimeFormat replaces any
                        // format stored in the saved layout.
                        foreach (UltraGridColumn column in band.Columns)
                        {
                            if (typeof(DateTime) == column.DataType)
                                column.Format = DateTimeFormat;
                        }
                    }

                    // Save the grid's layout.
                    layout = null;
                    resetRowFilters = false;

                    // The details grid repeats the same save, bind and restore steps with its own
                    // pending layout field.
                    if (null != detailsGridLayout)
                    {
                        // The layout may have been passed in from another form.
                        layout = detailsGridLayout;
                        detailsGridLayout = null;
                        resetRowFilters = true;
                    }
                    else
                        if (maintainLayout)
                        {
                            layout = new MemoryStream();
                            detailsGrid.DisplayLayout.Save(layout);
                        }

                    // Bind the data to the grid.
                    DataTable details = null;

                    // NOTE: By default the table is called "Table2" unless explicitly named.
                    if (null != dataSet && dataSet.Tables.Contains("Table2"))
                        details = dataSet.Tables["Table2"];

                    DataView dataView = null;

                    // The details table is bound through a new DataView on each load; with no
                    // Table2 the grid is bound to null.
                    if (null != details)
                        dataView = new DataView(details);

                    detailsGrid.SetDataBinding(dataView, String.Empty);

                    // Notify the user if there are no results.
                    detailsNoDataLabel.Visible = (null == dataView);

                    // Restore the grid's original layout.
                    if (null != layout)
                    {
                        layout.Position = 0;
                        detailsGrid.DisplayLayout.Load(layout);

                        if ((resetRowFilters) && detailsGrid.DisplayLayout.Bands.Count > 0)
                            detailsGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
                    }

                    // Set the date/time format for all date/time columns.
                    if (detailsGrid.DisplayLayout.Bands.Count > 0)
                    {
                        UltraGridBand band = detailsGrid.DisplayLayout.Bands[0];

                        foreach (UltraGridColumn column in band.Columns)
                        {
                            if (typeof(DateTime) == column.DataType)
                                column.Format = DateTimeFormat;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors during binding or layout restore are logged and reported; the finally
                    // block still updates the counts, status and cursor.
                    Lawg.StdExceptionProcessing("An error occurred while loading the deployment data.", this, log, ex);
                }
                finally
                {
                    UpdateCountPanels(true);
                    UpdateStatusPanel(true, "Ready");
                    waitCursor.RestoreCursor();
                }
            }
        }

        /// <summary>
        /// Worker that fetches the stored package for the active deployment row and writes it to a
        /// file, optionally opening it afterwards. It follows the same protocol as
        /// FetchData(Object): stop checks between steps, executingItem set under executeLock, and a
        /// finally block that resets the shared state.
        /// </summary>
        private void SaveDeploymentPackage(Object state)
        {
            try
            {
                UpdateExecuteProgress(true);

                SaveFileData saveData = (SaveFileData)state;

                UltraGridRow row = deploymentGrid.ActiveRow;

                // With no active row the user is warned and nothing is fetched.
                if (null == row)
                {
                    MessageBoxEx.Show(this, "Select a deployment before performing this operation", "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (stopEvent.WaitOne(0, false))
                    return;

                // A DBNull cell value becomes an empty string here, which the check below rejects.
                String deploymentID = row.Cells[RepositoryManager.DeploymentID].Value.ToString();

                if (String.IsNullOrEmpty(deploymentID))
                {
                    MessageBoxEx.Show(this, "The selected deployment ID is not valid.", "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (stopEvent.WaitOne(0, false))
                    return;

                // Get the repository connection properties.
                if (!PackageSettings.Instance.IsRepositoryDefined)
                {
                    MessageBoxEx.Show(this, "The Change History connnection settings are invalid. Goto Tools->Options to update the settings.",
                        "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Collection<uspGetPackageByDeploymentIDRow> packages = null;

                // Connect to the database and get the package for the selected deployment.
                using (SqlConnection connection = new SqlConnection(PackageSettings.Instance.RepositoryConnectionProperties.ConnectionString))
                {
                    try
                    {
                        UpdateStatusPanel(true, "Connecting to repository");
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        Lawg.StdExceptionProcessing("An error occurred while connecting to the Change History Repository.", this, log, ex);
                        return;
                    }

                    if (stopEvent.WaitOne(0, false))
                        return;

                    try
                    {

                        UpdateStatusPanel(true, "Retrieving deployment package");
                        uspGetPackageByDeploymentID command = null;

                        using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true))
                        {
                            command = new uspGetPackageByDeploymentID(connection);
                            executingItem = command;
                        }

                        command.deploymentID = deploymentID;
                        // Execute returns the result rows as a collection; only the first one is
                        // used below.
                        packages = command.Execute();

                        using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true))
                        {
                            executingItem = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Ignore the exception if it is the result of a cancel request.
                        if ((ex is SqlException) && stopEvent.WaitOne(0, false))
                            return;

                        Lawg.StdExceptionProcessing("An error occurred while retrieving the deployment package.", this, log, ex);
                        return;
                    }
                }

                if (stopEvent.WaitOne(0, false))
                    return;

                if (null == packages || 0 == packages.Count)
                {
                    MessageBoxEx.Show(this, "No results were returned for the selected deployment ID.", "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                uspGetPackageByDeploymentIDRow row2 = packages[0];

                // The first row must carry a non-null, non-empty DeploymentID and package stream;
                // if either is missing, the save stops with a warning.
                if (SqlString.Null == row2.DeploymentID || row2.DeploymentID.IsNull || String.IsNullOrEmpty(row2.DeploymentID.ToString()))
                {
                    MessageBoxEx.Show(this, "Invalid results were returned for the selected deployment ID.", "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (SqlString.Null == row2.CombinePackageStream || row2.CombinePackageStream.IsNull || String.IsNullOrEmpty(row2.CombinePackageStream.ToString()))
                {
                    MessageBoxEx.Show(this, "There is no package data for the selected deployment ID.", "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Save the file.
                if (null == saveData.FileName)
                    saveData.FileName = Path.Combine(Path.GetTempPath(), row2.DeploymentID.ToString() + ".cpa");

                // When the caller gave no file name, the package is named after the deployment ID
                // in the temp folder; for example, ID 42 becomes 42.cpa under Path.GetTempPath().
                // The package text is written as it was returned.
                try
                {
                    UpdateStatusPanel(true, "Saving file");
                    EncodedFile.WriteText(saveData.FileName, row2.CombinePackageStream.ToString());
                }
                catch (Exception ex)
                {
                    Lawg.StdExceptionProcessing("An error occurred while saving the package.", this, log, ex);
                    return;
                }

                // A stop requested during the write keeps the file but skips opening it.
                if (stopEvent.WaitOne(0, false))
                    return;

                // Open the file if requested.
                if (saveData.OpenAfterSave)
                {
                    UpdateStatusPanel(true, "Opening package");
                    MainForm.Instance.OpenFile(saveData.FileName, null);
                }
            }
            finally
            {
                // Same reset as in FetchData(Object), so a later fetch or save can start; unlike a
                // fetch, no data is reloaded.
                using (ReaderWriterLockWrapper rplw = new ReaderWriterLockWrapper(executeLock, true))
                {
                    executing = false;
                    executingItem = null;
                    stopEvent.Reset();
                }

                UpdateExecuteProgress(true);
                UpdateStatusPanel(true, "Ready");
                UpdateTools();
            }
        }

        #endregion
    }
}
