/*
 * Runs the View menu's grid toggles, refreshes toolbar state and status-bar text, and exports grid
 * rows to CSV for a form with two grids, deploymentGrid and detailsGrid. Each View handler applies
 * the same setting to both grids. UpdateTools later reads the settings back from deploymentGrid
 * alone to decide which View tools show as checked, so the handlers and UpdateTools must stay in
 * step. UpdateCountPanels, UpdateTools and UpdateStatusPanel share one pattern: when asked to run
 * asynchronously, or when called off the UI thread, they post themselves through BeginInvoke with
 * asynchronous set to false. The inViewFilterChange and inViewFilterLogicalOpChange flags make the
 * filter handlers do nothing while one of them is already running.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.Security;
using PeltaVik.Threading;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraGridExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Xml;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
namespace PeltaVik.Combine
{
	public partial class ChangeHistoryChildForm : BaseForm, IPersistFormState
	{
		/// <summary>
		/// Checked turns on header-icon filtering in both grids. Unchecked clears band 0's filters
		/// and switches filtering off. When checking, it first unchecks viewFilterRow so that at
		/// most one of the two filter styles is checked at a time.
		/// </summary>
		[UltraToolHandler("viewFilterInColumns")]
		public void OnViewFilterInColumns(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null && !this.inViewFilterChange)
			{
				// The flag is set before the sibling tool is touched, so a handler reached during
				// this change returns at once. The finally block resets it even if a grid throws;
				// otherwise both filter toggles would be ignored from then on.
				inViewFilterChange = true;
				try
				{
					if (tool.Checked)
					{
						StateButtonTool filterRowTool = toolbarsManager.Tools["viewFilterRow"] as StateButtonTool;
						if (filterRowTool != null)
						{
							filterRowTool.Checked = false;
						}

						this.deploymentGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
						this.deploymentGrid.DisplayLayout.Override.FilterUIType = FilterUIType.LabelIcons;
						this.deploymentGrid.Refresh();

						this.detailsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
						this.detailsGrid.DisplayLayout.Override.FilterUIType = FilterUIType.LabelIcons;
						this.detailsGrid.Refresh();
					}
					else
					{
						// An unbound grid has no bands, and indexing Bands[0] would throw, so
						// clearing filters is skipped in that case.
						if (this.deploymentGrid.DisplayLayout.Bands.Count != 0)
						{
							this.deploymentGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
						}

						// FilterUIType goes back to LabelIcons while AllowRowFiltering becomes
						// False. UpdateTools reads FilterUIType only when filtering is True, so
						// neither filter tool shows as checked afterwards.
						this.deploymentGrid.DisplayLayout.Override.FilterUIType = FilterUIType.LabelIcons;
						this.deploymentGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
						this.deploymentGrid.Refresh();

						if (this.detailsGrid.DisplayLayout.Bands.Count != 0)
						{
							this.detailsGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
						}

						this.detailsGrid.DisplayLayout.Override.FilterUIType = FilterUIType.LabelIcons;
						this.detailsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
						this.detailsGrid.Refresh();
					}
				}
				finally
				{
					inViewFilterChange = false;
				}
			}
		}

		/// <summary>
		/// Makes band 0's column filters in both grids require every condition to match. The tool's
		/// Checked value is not read. UpdateTools checks And whenever deploymentGrid's operator is
		/// And, and checks Or otherwise.
		/// </summary>
		[UltraToolHandler("viewFilterLogicalOpAnd")]
		public void OnViewFilterLogicalOpAnd(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null && !inViewFilterLogicalOpChange)
			{
				inViewFilterLogicalOpChange = true;
				try
				{
					if (this.deploymentGrid.DisplayLayout.Bands.Count != 0)
					{
						this.deploymentGrid.DisplayLayout.Bands[0].ColumnFilters.LogicalOperator = FilterLogicalOperator.And;
					}

					if (this.detailsGrid.DisplayLayout.Bands.Count != 0)
					{
						this.detailsGrid.DisplayLayout.Bands[0].ColumnFilters.LogicalOperator = FilterLogicalOperator.And;
					}
				}
				finally
				{
					inViewFilterLogicalOpChange = false;
				}
			}
		}

		/// <summary>
		/// Mirror of the And handler, with FilterLogicalOperator.Or. It shares
		/// inViewFilterLogicalOpChange with it, so neither can run while the other is running.
		/// </summary>
		[UltraToolHandler("viewFilterLogicalOpOr")]
		public void OnViewFilterLogicalOpOr(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null && !inViewFilterLogicalOpChange)
			{
				inViewFilterLogicalOpChange = true;
				try
				{
					if (this.deploymentGrid.DisplayLayout.Bands.Count != 0)
					{
						this.deploymentGrid.DisplayLayout.Bands[0].ColumnFilters.LogicalOperator = FilterLogicalOperator.Or;
					}

					if (this.detailsGrid.DisplayLayout.Bands.Count != 0)
					{
						this.detailsGrid.DisplayLayout.Bands[0].ColumnFilters.LogicalOperator = FilterLogicalOperator.Or;
					}
				}
				finally
				{
					inViewFilterLogicalOpChange = false;
				}
			}
		}

		/// <summary>
		/// Checked shows a filter row in both grids and unchecks viewFilterInColumns. Unchecked
		/// clears the filters and turns filtering off, leaving the same LabelIcons/False state as
		/// the column-icon handler.
		/// </summary>
		[UltraToolHandler("viewFilterRow")]
		public void OnViewFilterRow(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null && !inViewFilterChange)
			{
				inViewFilterChange = true;
				try
				{
					if (tool.Checked)
					{
						StateButtonTool filterInColumnsTool = toolbarsManager.Tools["viewFilterInColumns"] as StateButtonTool;
						if (filterInColumnsTool != null)
						{
							filterInColumnsTool.Checked = false;
						}

						this.deploymentGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
						this.deploymentGrid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
						this.deploymentGrid.Refresh();

						this.detailsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
						this.detailsGrid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
						this.detailsGrid.Refresh();
					}
					else
					{
						// On this path Bands[0] is indexed without a band-count check, so it
						// relies on each grid having at least one band.
						this.deploymentGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
						this.deploymentGrid.DisplayLayout.Override.FilterUIType = FilterUIType.LabelIcons;
						this.deploymentGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
						this.deploymentGrid.Refresh();

						this.detailsGrid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
						this.detailsGrid.DisplayLayout.Override.FilterUIType = FilterUIType.LabelIcons;
						this.detailsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
						this.detailsGrid.Refresh();
					}
				}
				finally
				{
					inViewFilterChange = false;
				}
			}
		}

		/// <summary>
		/// Checked lets users fix column headers in both grids. Unchecked unfixes every header in
		/// band 0 before turning UseFixedHeaders off. UpdateTools reads UseFixedHeaders to decide
		/// this tool's checked state.
		/// </summary>
		[UltraToolHandler("viewFixedColumnIndicators")]
		public void OnViewFixedColumnIndicators(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					this.deploymentGrid.DisplayLayout.UseFixedHeaders = true;
					this.detailsGrid.DisplayLayout.UseFixedHeaders = true;
				}
				else
				{
					if (this.deploymentGrid.DisplayLayout.Bands.Count != 0)
					{
						this.deploymentGrid.DisplayLayout.Bands[0].UnfixAllHeaders();
					}

					this.deploymentGrid.DisplayLayout.UseFixedHeaders = false;

					if (this.detailsGrid.DisplayLayout.Bands.Count != 0)
					{
						this.detailsGrid.DisplayLayout.Bands[0].UnfixAllHeaders();
					}

					this.detailsGrid.DisplayLayout.UseFixedHeaders = false;
				}
			}
		}

		/// <summary>
		/// Checked shows a button for fixing rows in both grids. Unchecked empties each grid's
		/// FixedRows collection before hiding the indicator. UpdateTools checks the tool when
		/// deploymentGrid's indicator is Button.
		/// </summary>
		[UltraToolHandler("viewFixedRowIndicators")]
		public void OnViewRowColumnIndicators(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					this.deploymentGrid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.Button;
					this.detailsGrid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.Button;
				}
				else
				{
					this.deploymentGrid.DisplayLayout.Rows.FixedRows.Clear();
					this.deploymentGrid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.None;
					this.detailsGrid.DisplayLayout.Rows.FixedRows.Clear();
					this.detailsGrid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.None;
				}
			}
		}

		/// <summary>
		/// Checked makes a header click sort by that single column, and unchecked makes it select
		/// the column. UpdateTools treats any HeaderClickAction other than Select as checked.
		/// </summary>
		[UltraToolHandler("viewGridHeaderSortMode")]
		public void OnViewGridHeaderSortMode(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					this.deploymentGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
					this.detailsGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
				}
				else
				{
					this.deploymentGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
					this.detailsGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
				}
			}
		}

		/// <summary>
		/// Switches both grids between the OutlookGroupBy band style and plain Vertical.
		/// UpdateTools checks the tool only when deploymentGrid uses OutlookGroupBy.
		/// </summary>
		[UltraToolHandler("viewGroupBy")]
		public void OnViewGroupBy(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					this.deploymentGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
					this.detailsGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
				}
				else
				{
					this.deploymentGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
					this.detailsGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
				}
			}
		}

		/// <summary>
		/// Resets both grids by clearing their scroll regions and unbinding them, then reloads from
		/// the deployment table's DataSet. If deploymentGrid was not bound to a DataTable, both
		/// grids stay unbound. Tool state is refreshed through a posted UpdateTools call.
		/// </summary>
		[UltraToolHandler("viewResetLayout")]
		public void OnViewResetLayout(ToolClickEventArgs e)
		{
			// The table must be captured before DataSource is set to null, because afterwards it
			// can no longer be read from the grid.
			DataTable deploymentTable = this.deploymentGrid.DataSource as DataTable;

			this.deploymentGrid.DisplayLayout.ResetColScrollRegions();
			this.deploymentGrid.DisplayLayout.ResetRowScrollRegions();
			this.deploymentGrid.DataSource = null;

			this.detailsGrid.DisplayLayout.ResetColScrollRegions();
			this.detailsGrid.DisplayLayout.ResetRowScrollRegions();
			this.detailsGrid.DataSource = null;

			if (deploymentTable != null)
			{
				this.LoadData(deploymentTable.DataSet, false);
			}

			this.UpdateTools(true);
		}

		[UltraToolHandler("viewShowColumnManager")]
		public void OnViewShowColumnManager(ToolClickEventArgs e)
		{
			// The column chooser opens for whichever grid contains focus, with deploymentGrid
			// tested first. If neither grid has focus, grid stays null and nothing happens.
			UltraGrid grid = null;

			if (this.deploymentGrid.ContainsFocus)
			{
				grid = this.deploymentGrid;
			}
			else if (this.detailsGrid.ContainsFocus)
			{
				grid = this.detailsGrid;
			}

			grid?.ShowColumnChooser();
		}

		#region UpdateCountPanels Method

		/// <summary>
		/// Writes the deployment and detail counts into the statusBar panels keyed deploymentCount
		/// and detailsCount. For example, 0 rows gives "No deployments", 1 gives "1 deployment" and
		/// 5 gives "5 deployments". Any exception while updating is swallowed.
		/// </summary>
		public void UpdateCountPanels(bool asynchronous)
		{
			// Returning on a disposed form avoids BeginInvoke on a dead handle. The
			// ObjectDisposedException catch covers disposal that happens between this check and
			// the call.
			if (this.IsDisposed)
				return;
			if (asynchronous || this.InvokeRequired)
				try
				{
					// The queued call passes false, so when it runs on the UI thread it takes the
					// else branch rather than posting itself again.
					this.BeginInvoke(new MethodInvoker(delegate { this.UpdateCountPanels(false); }));
				}
				catch (ObjectDisposedException) { }
			else
			{
				try
				{
					int deploymentCount = 0;
					DataTable deploymentTable;
					// Deployments are counted as every row in the bound DataTable. If the source
					// is not a DataTable, the count stays 0 and the panel reads "No deployments".
					if ((deploymentTable = this.deploymentGrid.DataSource as DataTable) != null)
						deploymentCount = deploymentTable.Rows.Count;

					UltraStatusPanel countPanel = this.statusBar.Panels["deploymentCount"];
					if (0 >= deploymentCount)
						countPanel.Text = "No deployments";
					else if (1 == deploymentCount)
						countPanel.Text = "1 deployment";
					else
						countPanel.Text = string.Format("{0} deployments", deploymentCount);
					countPanel.ToolTipText = countPanel.Text;

					int detailsCount = 0;
					DataView detailsView;
					// Details are counted through the bound DataView, whose Count includes only
					// the rows that pass the view's row filter. If the source is not a DataView,
					// the count is 0.
					if ((detailsView = this.detailsGrid.DataSource as DataView) != null)
						detailsCount = detailsView.Count;

					countPanel = this.statusBar.Panels["detailsCount"];
					if (0 >= detailsCount)
						countPanel.Text = "No details";
					else if (1 == detailsCount)
						countPanel.Text = "1 detail";
					else
						countPanel.Text = string.Format("{0} details", detailsCount);
					countPanel.ToolTipText = countPanel.Text;

					// Update repaints the status bar immediately instead of waiting for the next
					// paint message.
					this.statusBar.Update();
				}
				catch (Exception) { }
			}
		}
		#endregion

		#region UpdateTools Method

		/// <summary>
		/// Sets the enabled and checked state of the File, Edit, Query and View tools inside a
		/// ToolManager BeginUpdate/EndUpdate pair, after calling base.UpdateTools. Enabling depends
		/// on whether deploymentGrid is bound, which grid has focus and whether that grid has an
		/// active row, and whether a query is executing. For example, with focus in detailsGrid on
		/// an active row and nothing executing, fileOpenScript is enabled while
		/// fileOpenDeploymentPackage is disabled.
		/// </summary>
		public void UpdateTools(bool asynchronous)
		{
			if (this.IsDisposed)
				return;
			if (asynchronous || this.InvokeRequired)
				try
				{
					this.BeginInvoke(new MethodInvoker(delegate { this.UpdateTools(false); }));
				}
				catch (ObjectDisposedException) { }
			else
			{
				base.UpdateTools();

				ToolManager tools = ToolManager.Instance;
				tools.BeginUpdate();
				try
				{

					// hasDataSource looks only at deploymentGrid; the Edit and View tools depend
					// on it.
					bool hasDataSource = null != this.deploymentGrid?.DataSource;

					// Smart enabling logic: determine if the focused grid has an active row.

					bool deploymentActiveRow = false;
					bool detailsActiveRow = false;
					// hasRows is true only when the focused grid is bound. With focus outside both
					// grids, the export, print and column-manager tools are disabled.
					bool hasRows = false;
					if (null != this.deploymentGrid && this.deploymentGrid.ContainsFocus)
					{
						deploymentActiveRow = null != this.deploymentGrid.ActiveRow;
						hasRows = null != this.deploymentGrid.DataSource;
					}
					else if (null != this.detailsGrid && this.detailsGrid.ContainsFocus)
					{
						detailsActiveRow = null != this.detailsGrid.ActiveRow;
						hasRows = null != this.detailsGrid.DataSource;
					}


					bool execute;
					// executing is copied once while executeLock is held through the wrapper, so
					// every tool below sees the same value.
					using (new ReaderWriterLockWrapper(this.executeLock, false))
					{
						execute = this.executing;
					}

					// File Tools
					//
					tools.SetToolEnabled("fileOpenDeploymentPackage", deploymentActiveRow && !execute, this.toolbarsManager);
					tools.SetToolEnabled("fileOpenDeploymentResults", deploymentActiveRow && !execute, this.toolbarsManager);
					tools.SetToolEnabled("fileSaveAsDeploymentPackage", deploymentActiveRow && !execute, this.toolbarsManager);
					tools.SetToolEnabled("fileSaveAsDeploymentResults", deploymentActiveRow && !execute, this.toolbarsManager);
					tools.SetToolEnabled("fileOpenScript", detailsActiveRow && !execute, this.toolbarsManager);
					tools.SetToolEnabled("fileOpenScriptAfterVariables", detailsActiveRow && !execute, this.toolbarsManager);
					tools.SetToolEnabled("fileExport", hasRows, this.toolbarsManager);
					tools.SetToolEnabled("fileExportToCSV", hasRows, this.toolbarsManager);
					tools.SetToolEnabled("fileExportToXML", hasRows, this.toolbarsManager);
					tools.SetToolEnabled("fileExportToXLS", hasRows, this.toolbarsManager);
					tools.SetToolEnabled("filePageSetup", hasRows);
					tools.SetToolEnabled("filePrint", hasRows);
					tools.SetToolEnabled("filePrintPreview", hasRows);

					// Edit Tools
					//
					tools.SetToolEnabled("editCopy", hasDataSource, this.toolbarsManager);
					tools.SetToolEnabled("editSelectAll", hasDataSource, this.toolbarsManager);

					// Execute is enabled only while no query is running, and Cancel only while one
					// is.
					tools.SetToolEnabled("queryExecutePopup", !execute);
					tools.SetToolEnabled("queryExecute", !execute, this.toolbarsManager);
					tools.SetToolEnabled("queryCancelExecutingQuery", execute, this.toolbarsManager);

					// View Tools
					//
					bool viewGroupBy = ViewStyleBand.OutlookGroupBy == this.deploymentGrid.DisplayLayout.ViewStyleBand;
					bool viewFilterRow = false;
					bool viewFilterInColumns = false;
					// When filtering is not True, both filter tools stay unchecked whatever
					// FilterUIType holds.
					if (Infragistics.Win.DefaultableBoolean.True == this.deploymentGrid.DisplayLayout.Override.AllowRowFiltering)
					{
						viewFilterRow = FilterUIType.FilterRow == this.deploymentGrid.DisplayLayout.Override.FilterUIType;
						viewFilterInColumns = FilterUIType.LabelIcons == this.deploymentGrid.DisplayLayout.Override.FilterUIType;
					}
					bool viewFixedRowIndicators = FixedRowIndicator.Button == this.deploymentGrid.DisplayLayout.Override.FixedRowIndicator;
					bool viewFixedColumnIndicators = this.deploymentGrid.DisplayLayout.UseFixedHeaders;
					bool viewGridHeaderSortMode = HeaderClickAction.Select != this.deploymentGrid.DisplayLayout.Override.HeaderClickAction;
					// With no bands, And defaults to checked and Or to unchecked.
					bool viewLogicalOperatorAnd = true;
					if (0 != this.deploymentGrid.DisplayLayout.Bands.Count)
					{
						viewLogicalOperatorAnd = FilterLogicalOperator.And == this.deploymentGrid.DisplayLayout.Bands[0].ColumnFilters.LogicalOperator;
					}

					tools.SetToolEnabled("viewGroupBy", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewGroupBy", viewGroupBy, this.toolbarsManager);

					tools.SetToolEnabled("viewFilterPopup", hasDataSource, this.toolbarsManager);
					tools.SetToolEnabled("viewFilterRow", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewFilterRow", viewFilterRow, this.toolbarsManager);
					tools.SetToolEnabled("viewFilterInColumns", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewFilterInColumns", viewFilterInColumns, this.toolbarsManager);
					tools.SetToolEnabled("viewFilterLogicalOpAnd", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewFilterLogicalOpAnd", viewLogicalOperatorAnd, this.toolbarsManager);
					tools.SetToolEnabled("viewFilterLogicalOpOr", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewFilterLogicalOpOr", !viewLogicalOperatorAnd, this.toolbarsManager);

					tools.SetToolEnabled("viewFixedIndicatorsPopup", hasDataSource, this.toolbarsManager);
					tools.SetToolEnabled("viewFixedRowIndicators", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewFixedRowIndicators", viewFixedRowIndicators, this.toolbarsManager);
					tools.SetToolEnabled("viewFixedColumnIndicators", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewFixedColumnIndicators", viewFixedColumnIndicators, this.toolbarsManager);

					tools.SetToolEnabled("viewGridHeaderSortMode", hasDataSource, this.toolbarsManager);
					tools.SetToolChecked("viewGridHeaderSortMode", viewGridHeaderSortMode, this.toolbarsManager);
					tools.SetToolEnabled("viewResetLayout", hasDataSource, this.toolbarsManager);

					tools.SetToolEnabled("viewShowColumnManager", hasRows, this.toolbarsManager);
				}
				finally
				{
					// EndUpdate is in finally so an exception cannot leave ToolManager stuck in
					// update mode.
					tools.EndUpdate();
				}
			}
		}
		#endregion // UpdateTools

		/// <summary>
		/// Shows status in the status bar's first panel, by index 0, and as its tooltip, using the
		/// same marshalling as UpdateCountPanels. The status string is captured by the posted
		/// delegate. Any exception while updating is swallowed.
		/// </summary>
		public void UpdateStatusPanel(bool asynchronous, string status)
		{
			if (this.IsDisposed)
				return;
			if (asynchronous || this.InvokeRequired)
				try
				{
					this.BeginInvoke(new MethodInvoker(delegate { this.UpdateStatusPanel(false, status); }));
				}
				catch (ObjectDisposedException) { }
			else
			{
				try
				{
					UltraStatusPanel countPanel = this.statusBar.Panels[0];
					countPanel.Text = status;
					countPanel.ToolTipText = status;
					this.statusBar.Update();
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Logs each SQL info message as a DataMessageEx, built with 0 as its second argument.
		/// Messages are built only when info logging is on.
		/// </summary>
		private void connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
		{
			if (ChangeHistoryChildForm.log.IsInfoEnabled)
			{
				foreach (SqlError error in e.Errors)
				{
					DataMessageEx message = new DataMessageEx(error, 0);

					Lawg.Info(ChangeHistoryChildForm.log, "Change History Connection Message: {0}", message.ToString());
				}
			}
		}

		/// <summary>
		/// The details filter is updated before the tools, so the tool refresh follows the new
		/// deployment selection.
		/// </summary>
		private void deploymentGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
			this.UpdateDetailsFilter();
			this.UpdateTools();
		}

		/// <summary>
		/// Takes object so it fits a single-state-argument callback, and expects an
		/// ExportToFileData carrying the grid and file name. The writer comes from
		/// EncodedFile.CreateText and ExportToCSVHelper writes the rows. Failures go to
		/// ShowExportError rather than propagating.
		/// </summary>
		private void ExportToCSV(object state)
		{
			// Convert the parameters to the actual data we need to perform the export.
			//
			ExportToFileData data = state as ExportToFileData;

			// Attempt to convert the grid's row collection into CSV rows
			//
			System.IO.StreamWriter csvWriter = null;

			try
			{
				// Perform the export
				//
				csvWriter = PeltaVik.IO.EncodedFile.CreateText(data.FileName);

				// The row count, builder and header flag start at 0, empty and false. They are
				// handed to ExportToCSVHelper by reference, so it can update them while it writes.
				StringBuilder workBldr = new StringBuilder();
				int rowCount = 0;
				bool header = false;
				this.ExportToCSVHelper(data.Grid.Rows, csvWriter, ref rowCount, ref workBldr, ref header);
			}
			catch (System.Exception e)
			{
				this.ShowExportError("An error occurred while exporting the data to CSV.",
					e);
			}
			finally
			{
				// Closing in finally releases the file whether the export succeeded or failed. The
				// progress dialog is marked Done on both paths.
				if (null != csvWriter) { csvWriter.Close(); }
				if (null != progressDialog) { this.progressDialog.Done(); }
			}
		}

	}
}
