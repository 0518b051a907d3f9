/*
 * Shows deployment history in two grids, deployments and their details, inside an MDI child
 * window. From them the user can copy, select, print, export, open scripts, and save or open
 * deployment packages and results. Toolbar clicks reach the public handlers through their
 * UltraToolHandler tags, and each handler that works on a grid picks the one that holds focus,
 * trying the deployment grid first. Package and result saves share one start guard: under the
 * write lock of executeLock the executing flag is checked and set, stopEvent is reset and tools
 * are disabled before the work goes to the thread pool. Cancelling takes the read lock and signals
 * both stopEvent and the executing item. The filter and both grid layouts are saved through
 * FormSettings when the window closes and restored through it when the window is built.
 */
using System;
using System.IO;
using System.Windows.Forms;

using System.Threading;
using Infragistics.Win.UltraWinGrid;
using PeltaVik.UI.UltraGridExs;
using PeltaVik.UI.UltraToolbarExs;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.Data;
using PeltaVik.Threading;
using System.Drawing.Printing;

namespace PeltaVik.Combine
{
    public partial class ChangeHistoryChildForm : BaseForm, PeltaVik.UI.FormExs.IPersistFormState
	{
		#region Constructors

		/// <summary>
		/// State is restored right after InitializeComponent so the filter control already exists
		/// when RestoreFormState hands it the saved values. The restore is skipped in design mode.
		/// </summary>
		public ChangeHistoryChildForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

            if (!DesignMode)
				PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, true);
		}

		/// <summary>
		/// Keeps a single window of this type under MainForm.Instance. The first matching MDI child
		/// is activated and returned. Only when none is found is a new window created, given
		/// MainForm.Instance as its MDI parent, and shown.
		/// </summary>
		public static ChangeHistoryChildForm Create()
		{
			// Activate an existing if it exist.
			foreach (Form childForm in MainForm.Instance.MdiChildren)
			{
				if (childForm is ChangeHistoryChildForm)
				{
					childForm.Activate();
					return childForm as ChangeHistoryChildForm;
				}
			}

			// No existing window, create a new one
			ChangeHistoryChildForm newWnd = new ChangeHistoryChildForm();
			newWnd.MdiParent = MainForm.Instance;
			newWnd.Show();

			return newWnd;
		}
		#endregion // Constructors

		#region RestoreFormState,  SaveFormState

        /// <summary>
        /// Each of the three parts is restored inside its own try, so a bad value for one part
        /// leaves the others unaffected, and every failure is ignored. The grid layouts are only
        /// decoded into the MemoryStream fields here and are not applied to the grids. For example,
        /// an empty "DeploymentGrid_Layout" value leaves deploymentGridLayout unchanged.
        /// </summary>
        public void RestoreFormState(PeltaVik.UI.FormExs.FormState state)
		{
			// Restore filter
			try
			{
				changeHistoryDBFilterControl1.RestoreFormState(state);
			}
			catch (Exception)
			{
			}

			// Restore grid layout
			string strValue;

			try
			{
				strValue = state.GetValue("DeploymentGrid_Layout");
				if (strValue.Length > 0)
				{
					// Text that is not valid Base64 throws FormatException. The catch below
					// absorbs it and the field keeps its previous value.
					byte[] buffer = Convert.FromBase64String(strValue);
					this.deploymentGridLayout = new MemoryStream(buffer);
				}
			}
			catch (Exception) 
			{
			}

			try
			{
				strValue = state.GetValue("DetailsGrid_Layout");
				if (strValue.Length > 0)
				{
					byte[] buffer = Convert.FromBase64String(strValue);
					detailsGridLayout = new MemoryStream(buffer);
				}
			}
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// The filter is saved outside any try, so a failure there propagates to the caller. Each
		/// grid layout is saved inside its own try, so one failing grid does not stop the other.
		/// Layouts are written with DisplayLayout.Save and stored as Base64 text under the same
		/// keys that RestoreFormState reads.
		/// </summary>
		public void SaveFormState(PeltaVik.UI.FormExs.FormState state)
		{
			changeHistoryDBFilterControl1.SaveFormState(state);

			// Save grid layout
			try
			{
				MemoryStream memoryStream = new MemoryStream();
				deploymentGrid.DisplayLayout.Save(memoryStream);
				// ToArray returns every byte written to the stream, whatever its current position,
				// so the stream does not need rewinding before it is encoded.
				state.AddValue("DeploymentGrid_Layout", System.Convert.ToBase64String(memoryStream.ToArray()));
			}
			catch (Exception) 
			{
			}

			try
			{
				MemoryStream memoryStream = new MemoryStream();
				detailsGrid.DisplayLayout.Save(memoryStream);
				state.AddValue("DetailsGrid_Layout", System.Convert.ToBase64String(memoryStream.ToArray()));
			}
			catch (Exception) 
			{
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Passes true to the bool overload and always reports true to the caller.
		/// </summary>
		public override bool UpdateTools()
		{
			UpdateTools(true);
			return true;
		}

		/// <summary>
		/// The global tool update runs before the base class raises Closed, so it happens while
		/// this window is closing.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			ToolManager.Instance.Update();
			base.OnClosed (e);
		}

		/// <summary>
		/// Any running save is asked to cancel before the state is saved. Null is passed because
		/// the cancel handler never reads its argument. Both steps run before base.OnClosing, so
		/// they still happen if a Closing handler later cancels the close.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!DesignMode)
			{
				OnQueryCancelExecutingQuery(null);
				PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, true);
			}

			base.OnClosing (e);
		}

		/// <summary>
		/// Runs the base handler first, then refreshes the property window every time focus enters
		/// this form.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);

			// Update propertyWindow when the window is activated
			UpdatePropertyWindow(true);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		#endregion Overrides

		#region Attributes

		/// <summary>
		/// Gives the month first, a 24-hour clock and three millisecond digits.
		/// </summary>
		protected const string DateTimeFormat = "MM/dd/yyyy HH:mm:ss.fff";

		private PeltaVik.UI.UltraGridExs.UltraGridColumnChooserForm columnChooserForm = null;
		/// <summary>
		/// These fields are set only by RestoreFormState, from the saved layout bytes. They stay
		/// null when no usable layout was saved.
		/// </summary>
		private MemoryStream deploymentGridLayout = null;
		private MemoryStream detailsGridLayout = null;

		/// <summary>
		/// Set to true under the write lock by the handlers that start a save. The Save As handlers
		/// also read it without the lock so they can skip the file dialog while work is running.
		/// Volatile keeps those unlocked reads current across threads.
		/// </summary>
		private	volatile bool executing = false;
		/// <summary>
		/// Set to null whenever new work starts. When it is not null, the cancel handler calls
		/// Cancel on it.
		/// </summary>
		private	volatile ICancelable executingItem = null;
		/// <summary>
		/// Set by each export handler to the number of filtered-in, non-group-by rows in the chosen
		/// grid, capped at 65536 for XLS. It supplies the total shown in the first progress text.
		/// </summary>
		private int exportRowCount = 0;
		
		private bool inViewFilterChange = false;
		private bool inViewFilterLogicalOpChange = false;

		/// <summary>
		/// Not null only while an export's progress dialog is showing. Each export handler clears
		/// it in its finally block.
		/// </summary>
		private ExportProgressDialog progressDialog = null;

		/// <summary>
		/// The write lock makes the check-and-set of executing atomic, so two clicks cannot both
		/// start work. The cancel handler takes the read lock to read executingItem.
		/// </summary>
		private readonly ReaderWriterLock	executeLock		= new ReaderWriterLock();
		/// <summary>
		/// A manual-reset event that starts unsignaled. It is reset each time work starts and set
		/// on cancel, then stays set until the next start.
		/// </summary>
		private		readonly ManualResetEvent stopEvent		= new ManualResetEvent(false);

		#endregion // Attributes

		#region Controls

		private System.ComponentModel.IContainer components;
		private PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx toolbarsManager;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.ProgressBar executeProgress;
		private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinGrid.UltraGrid deploymentGrid;
		private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter gridExcelExporter;
		private System.Windows.Forms.Panel deploymentPanel;
		private System.Windows.Forms.Panel detailsPanel;
		private Infragistics.Win.UltraWinGrid.UltraGrid detailsGrid;
		private System.Windows.Forms.Panel deploymentPanel2;
		private Infragistics.Win.Misc.UltraLabel deploymentLabel;
		private System.Windows.Forms.Panel detailPanel2;
		private Infragistics.Win.Misc.UltraLabel detailsLabel;
		private Infragistics.Win.Misc.UltraLabel detailsNoDataLabel;
		private Infragistics.Win.Misc.UltraLabel deploymentNoDataLabel;
		private ChangeHistoryDBFilterControl changeHistoryDBFilterControl1;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _mainPanel_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _mainPanel_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _mainPanel_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _mainPanel_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager filterToolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;
		private System.Windows.Forms.Panel gridsPanel;
		private System.Windows.Forms.SplitContainer splitContainer1;

		#endregion // Controls

		#region OnEditCopy, OnEditSelectAll

		/// <summary>
		/// Copies from whichever grid holds focus through UltraGridClipboardEx. When neither grid
		/// is focused, nothing happens.
		/// </summary>
		[UltraToolHandler("editCopy")] 
		public void OnEditCopy(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (deploymentGrid.ContainsFocus)
			{
				UltraGridClipboardEx clipboard = new UltraGridClipboardEx();
				clipboard.Copy(deploymentGrid);
			}
			else if (detailsGrid.ContainsFocus)
			{
				UltraGridClipboardEx  clipboard = new UltraGridClipboardEx();
				clipboard.Copy(detailsGrid);
			}
		}

		/// <summary>
		/// Rows are selected one at a time between BeginUpdate and EndUpdate, so the grid repaints
		/// once at the end instead of after every row. The finally block makes sure EndUpdate runs
		/// even if selecting a row throws.
		/// </summary>
		[UltraToolHandler("editSelectAll")] 
		public void OnEditSelectAll(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (deploymentGrid.ContainsFocus)
			{
				deploymentGrid.BeginUpdate();
				try
				{
					foreach (UltraGridRow row in deploymentGrid.Rows)
						row.Selected = true;
				}
				finally
				{
					deploymentGrid.EndUpdate();
				}
			}
			else if (detailsGrid.ContainsFocus)
			{
				detailsGrid.BeginUpdate();
				try
				{
					foreach (UltraGridRow row in detailsGrid.Rows)
						row.Selected = true;
				}
				finally
				{
					detailsGrid.EndUpdate();
				}
			}
		}
		#endregion // OnEditCopy, OnEditSelectAll

		#region OnFileExportToCSV

		/// <summary>
		/// One print document is shared by page setup, print and preview, so page settings chosen
		/// in setup carry over to printing. Print and preview point its Grid at the focused grid
		/// first.
		/// </summary>
		private readonly Infragistics.Win.UltraWinGrid.UltraGridPrintDocument printDocument = new Infragistics.Win.UltraWinGrid.UltraGridPrintDocument();

		/// <summary>
		/// The focused grid decides the suggested file name. With no focused grid, or with no rows
		/// left after filtering, the handler returns without showing a dialog.
		/// </summary>
		[UltraToolHandler("fileExportToCSV")] 
		public void OnFileExportToCSV(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			UltraGrid grid = null;
			string fileName = string.Empty;
			if (deploymentGrid.ContainsFocus)
			{
				grid = deploymentGrid;
				fileName = "ChangeHistoryDeployments.csv";
			}
			else if (detailsGrid.ContainsFocus)
			{
				grid = detailsGrid;
				fileName = "ChangeHistoryDeploymentDetails.csv";
			}

			if (grid == null)
				return; // Should never happen

			// Only rows that pass the grid's filters and are not group-by rows are counted. For
			// example, 100 rows of which 40 pass a filter give a total of 40.
			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (0 == exportRowCount)
				return;

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = "csv";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.FileName = fileName;
			saveFileDialog.Filter = "Comma Separated Values (*.csv)|*.csv|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = false;
            // Only OK moves on; if the user cancels the save dialog, no export is queued.
            if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				ExportToFileData data = new ExportToFileData();
				data.FileName = saveFileDialog.FileName;
				data.Grid = grid;

                try
                {
                    // The dialog is made before the export is posted to this window's thread, where
                    // it runs inside ShowDialog, reports progress to it and closes it.
                    progressDialog = new ExportProgressDialog();
                    // The first progress text shows 0 out of the total row count, formatted
                    // through progressTextFormat.
                    progressDialog.ProgressText = string.Format(progressTextFormat, 0, exportRowCount);

                    // BeginInvoke only posts the call, so it returns at once and ShowDialog is
                    // reached. If these two lines were swapped, ShowDialog would block with no
                    // export queued.
                    BeginInvoke(new WaitCallback(ExportToCSV), data);
                    progressDialog.ShowDialog(this);
                }
                finally
                {
                    // Cleared in finally so the field is null once the dialog has closed, even if
                    // ShowDialog throws.
                    progressDialog = null;
                }
			}
		}
		#endregion // OnFileExportToCSV

		#region OnFileExportToDB

		/// <summary>
		/// Uses the same focus and row-count checks as the file exports. A table dialog, filled in
		/// with a name chosen per grid, takes the place of the save dialog.
		/// </summary>
		[UltraToolHandler("fileExportToDB")] 
		public void OnFileExportToDB(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			UltraGrid grid = null;
			string tableName = string.Empty;
			if (deploymentGrid.ContainsFocus)
			{
				grid = deploymentGrid;
				tableName = "ChangeHistoryDeployments";
			}
			else if (detailsGrid.ContainsFocus)
			{
				grid = detailsGrid;
				tableName = "ChangeHistoryDeploymentDetails";
			}

			if (grid == null)
				return; // Should never happen

			// The count is kept in a field so the export can show progress as a share of it.
			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (0 == exportRowCount)
				return;

			ExportToTableDialog exportToTableDialog = new ExportToTableDialog();
			exportToTableDialog.TableName = tableName;

			if (System.Windows.Forms.DialogResult.OK == exportToTableDialog.ShowDialog(this))
			{
				// The drop-table choice, connection and name from the dialog travel with the grid
				// to the export as one object.
				ExportToDBData data = new ExportToDBData(exportToTableDialog.ConnectionProperties, exportToTableDialog.TableName, exportToTableDialog.DropTable, grid);

                try
                {
                    progressDialog = new ExportProgressDialog();
                    progressDialog.ProgressText = string.Format(progressTextFormat, 0, exportRowCount);

                    // Wrapping ExportToDB in a WaitCallback lets BeginInvoke pass data to it as
                    // the single object argument.
                    BeginInvoke(new WaitCallback(ExportToDB), data);
                    progressDialog.ShowDialog(this);
                }
                finally
                {
                    progressDialog = null;
                }
			}
		}
		#endregion // OnFileExportToDB

		#region OnFileExportToXLS

		/// <summary>
		/// Follows the same flow as the CSV export, with an extra row-limit check before the save
		/// dialog.
		/// </summary>
		[UltraToolHandler("fileExportToXLS")] 
		public void OnFileExportToXLS(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			UltraGrid grid = null;
			string fileName = string.Empty;
			if (deploymentGrid.ContainsFocus)
			{
				grid = deploymentGrid;
				fileName = "ChangeHistoryDeployments.xls";
			}
			else if (detailsGrid.ContainsFocus)
			{
				grid = detailsGrid;
				fileName = "ChangeHistoryDeploymentDetails.xls";
			}

			if (grid == null)
				return; // Should never happen

			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (0 == exportRowCount)
				return;

			// The test is greater-or-equal, so exactly 65536 rows also prompts. For example,
			// 70,000 filtered rows bring up the warning; No ends the handler, and Yes sets
			// exportRowCount to 65536, which then becomes the total in the progress text.
			if (exportRowCount >= 65536)
			{
				// Excel files have a max row count of 65536
				string message = string.Format("The number of rows being exported exceeds the maximum number of rows supported by Excel. The data will be truncated to {0} rows.\r\nWould you like to continue?", 65536);
				DialogResult result = MessageBox.Show(this, message, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (DialogResult.No == result)
					return;

				exportRowCount = 65536; // Truncate data to 65536
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.DefaultExt = "xls";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.FileName = fileName;
			saveFileDialog.Filter = "Excel Files (*.xls)|*.xls|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = false;
			if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				ExportToFileData data = new ExportToFileData();
				data.FileName = saveFileDialog.FileName;
				data.Grid = grid;

                try
                {
                    progressDialog = new ExportProgressDialog();
                    progressDialog.ProgressText = string.Format(progressTextFormat, 0, exportRowCount);

                    BeginInvoke(new WaitCallback(ExportToXLS), data);
                    progressDialog.ShowDialog(this);
                }
                finally
                {
                    progressDialog = null;
                }
			}
		}
		#endregion // OnFileExportToXLS

		#region OnFileExportToXML

		/// <summary>
		/// Follows the same flow as the CSV export, with XML names and a file filter for XML files.
		/// </summary>
		[UltraToolHandler("fileExportToXML")] 
		public void OnFileExportToXML(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			UltraGrid grid = null;
			string fileName = string.Empty;
			if (deploymentGrid.ContainsFocus)
			{
				grid = deploymentGrid;
				fileName = "ChangeHistoryDeployments.xml";
			}
			else if (detailsGrid.ContainsFocus)
			{
				grid = detailsGrid;
				fileName = "ChangeHistoryDeploymentDetails.xml";
			}

			if (grid == null)
				return; // Should never happen

			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (0 == exportRowCount)
				return;

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = "xml";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.FileName = fileName;
			saveFileDialog.Filter = "XML File (*.xml)|*.xml|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.RestoreDirectory = false;
			if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				ExportToFileData data = new ExportToFileData();
				data.FileName = saveFileDialog.FileName;
				data.Grid = grid;

                try
                {
                    progressDialog = new ExportProgressDialog();
                    progressDialog.ProgressText = string.Format(progressTextFormat, 0, exportRowCount);

                    BeginInvoke(new WaitCallback(ExportToXML), data);
                    progressDialog.ShowDialog(this);
                }
                finally
                {
                    progressDialog = null;
                }
			}
		}
		#endregion // OnFileExportToXML
		
		#region OnFileOpenDeploymentPackage

		/// <summary>
		/// Acts only when the deployment grid holds focus. Under the write lock, a second click
		/// while work is running returns without a message. Otherwise the flag is set and
		/// SaveDeploymentPackage runs on a pool thread with a null file name and OpenAfterSave set
		/// to true.
		/// </summary>
		[UltraToolHandler("fileOpenDeploymentPackage")] 
		public void OnFileOpenDeploymentPackage(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (this.deploymentGrid.ContainsFocus)
			{
				using (new ReaderWriterLockWrapper(executeLock, true, -1)) 
				{
					if(executing)
						return;

					executing = true;

					executingItem = null;
					// Reset before the work is queued so that a cancel signal left over from an
					// earlier run does not stop this one straight away.
					stopEvent.Reset();

					// Tools are disabled while the lock is still held, before the work item can
					// start.
					UpdateTools(false);

					SaveFileData saveFileData = new SaveFileData();
					saveFileData.FileName = null;
					saveFileData.OpenAfterSave = true;

					System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(SaveDeploymentPackage), saveFileData);
				}
			}
		}

		#endregion // OnFileOpenDeploymentPackage

		#region OnFileOpenDeploymentResults

		/// <summary>
		/// Uses the same guard and start sequence as opening a package, but queues
		/// SaveDeploymentResults.
		/// </summary>
		[UltraToolHandler("fileOpenDeploymentResults")] 
		public void OnFileOpenDeploymentResults(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (this.deploymentGrid.ContainsFocus)
			{
				using (new ReaderWriterLockWrapper(executeLock, true, -1)) 
				{
					if(executing)
						return;

					executing = true;

					executingItem = null;
					stopEvent.Reset();

					UpdateTools(false);

					SaveFileData saveFileData = new SaveFileData();
					saveFileData.FileName = null;
					saveFileData.OpenAfterSave = true;

					System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(SaveDeploymentResults), saveFileData);
				}
			}
		}

		#endregion // OnFileOpenDeploymentResults

		#region OnFileOpenScript, OnFileOpenScriptAfterVariables

		/// <summary>
		/// Reads the ScriptText cell of the active detail row and opens it in a new SQL script
		/// window. With no active row the user gets a warning. A failed cell read is logged and
		/// shown through StdExceptionProcessing; a null cell value throws on ToString and ends up
		/// there too. An empty script only produces an information message.
		/// </summary>
		[UltraToolHandler("fileOpenScript")] 
		public void OnFileOpenScript(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (this.detailsGrid.ContainsFocus)
			{
				UltraGridRow currentRow = this.detailsGrid.ActiveRow;
				if (currentRow == null)
				{
					PeltaVik.UI.MessageBoxExs.MessageBoxEx.Show(this,
						"Select a deployment detail row before performing this operation.",
						"Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				string scriptText = string.Empty;
				try
				{
					scriptText = currentRow.Cells[PeltaVik.Packages.Repository.RepositoryManager.ScriptText].Value.ToString();
				}
				catch (Exception ex)
				{
					PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Unable to retrieve the script for the selected deployment detail.", this, log, ex);	
					return;
				}

				if (string.IsNullOrEmpty(scriptText))
				{
					PeltaVik.UI.MessageBoxExs.MessageBoxEx.Show(this,
						"The script for the selected deployment detail is empty and cannot be opened.",
						"Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// The using block ends the WaitCursor whether Create returns normally or throws.
				using (new PeltaVik.UI.WaitCursor())
				{
					SqlScriptChildForm.Create(scriptText);
				}
			}
		}

		/// <summary>
		/// Works like OnFileOpenScript, but reads the column that holds the script after variable
		/// replacement.
		/// </summary>
		[UltraToolHandler("fileOpenScriptAfterVariables")] 
		public void OnFileOpenScriptAfterVariables(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (this.detailsGrid.ContainsFocus)
			{
				UltraGridRow currentRow = this.detailsGrid.ActiveRow;
				if (currentRow == null)
				{
					PeltaVik.UI.MessageBoxExs.MessageBoxEx.Show(this,
						"Select a deployment detail row before performing this operation.",
						"Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				string scriptText = string.Empty;
				try
				{
					scriptText = currentRow.Cells[PeltaVik.Packages.Repository.RepositoryManager.ScriptTextAfterVariableReplacement].Value.ToString();
				}
				catch (Exception ex)
				{
					PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Unable to retrieve the script for the selected deployment detail.", this, log, ex);	
					return;
				}

				if (string.IsNullOrEmpty(scriptText))
				{
					PeltaVik.UI.MessageBoxExs.MessageBoxEx.Show(this,
						"The script for the selected deployment detail is empty and cannot be opened.",
						"Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				using (new PeltaVik.UI.WaitCursor())
				{
					SqlScriptChildForm.Create(scriptText);
				}
			}
		}

		#endregion // OnFileOpenScript

		#region OnFilePageSetup, OnFilePrint, OnFilePrintPreview

		/// <summary>
		/// Shows a notice and returns when no printer is installed. Errors from the dialog are
		/// logged and shown instead of being rethrown, and UpdateTools(true) runs only if no
		/// exception occurred.
		/// </summary>
		[UltraToolHandler("filePageSetup")] 
		public void OnFilePageSetup(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, "One or more printers must be installed before printer-related tasks such as page setup or printing a document can be performed.",
					"Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				
				return;
			}

			try
			{
				using(PageSetupDialog dialog = new PageSetupDialog())
				{
					dialog.Document = printDocument;
					dialog.ShowDialog(this);
				}

				// UpdateTools on success
				UpdateTools(true);
			}
			catch (Exception ex)
			{
				PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Cannot setup page.", this, log, ex);
			}
		}

		/// <summary>
		/// The focused grid is assigned to the shared printDocument before the dialog opens. Print
		/// runs only if the dialog returns OK, and UpdateTools still runs after a cancelled dialog.
		/// </summary>
		[UltraToolHandler("filePrint")] 
		public void OnFilePrint(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, "One or more printers must be installed before printer-related tasks such as page setup or printing a document can be performed.",
					"Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				
				return;
			}

			UltraGrid grid = null;
			if (deploymentGrid.ContainsFocus)
			{
				grid = deploymentGrid;
			}
			else if (detailsGrid.ContainsFocus)
			{
				grid = detailsGrid;
			}

			if (grid == null)
				return; // Should never happen

			try
			{
				printDocument.Grid = grid;

				using(PrintDialog dialog = new PrintDialog())
				{
					dialog.Document = printDocument;
					if (System.Windows.Forms.DialogResult.OK == dialog.ShowDialog(this))
						printDocument.Print();
				}

				// UpdateTools on success
				UpdateTools(true);
			}
			catch (Exception ex)
			{
				PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Cannot print document.", this, log, ex);
			}
		}

		/// <summary>
		/// Follows the same flow as printing, but previews instead and gives the dialog the main
		/// window's icon.
		/// </summary>
		[UltraToolHandler("filePrintPreview")] 
		public void OnFilePrintPreview(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (PrinterSettings.InstalledPrinters.Count == 0)
			{
				MessageBox.Show(this, "One or more printers must be installed before printer-related tasks such as page setup or printing a document can be performed.",
					"Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
				
				return;
			}

			UltraGrid grid = null;
			if (deploymentGrid.ContainsFocus)
			{
				grid = deploymentGrid;
			}
			else if (detailsGrid.ContainsFocus)
			{
				grid = detailsGrid;
			}

			if (grid == null)
				return; // Should never happen

			try
			{
				printDocument.Grid = grid;

				using(PrintPreviewDialog dialog = new PrintPreviewDialog())
				{
					dialog.Document = printDocument;
					dialog.Icon = MainForm.Instance.Icon;
					dialog.ShowDialog(this);
				}

				// UpdateTools on success
				UpdateTools(true);
			}
			catch (Exception ex)
			{
				PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Cannot preview document.", this, log, ex);
			}
		}

		#endregion // OnFilePageSetup, OnFilePrint, OnFilePrintPreview

		#region OnFileSaveAsDeploymentPackage

		/// <summary>
		/// Executing is first read without the lock so the file dialog is skipped while work is
		/// running. It is checked again under the lock after the dialog because work may have
		/// started while the modal dialog was open. The chosen file name is passed along with
		/// OpenAfterSave set to false.
		/// </summary>
		[UltraToolHandler("fileSaveAsDeploymentPackage")] 
		public void OnFileSaveAsDeploymentPackage(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (this.deploymentGrid.ContainsFocus && !executing)
			{
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.DefaultExt = "cpa";
                saveFileDialog.DereferenceLinks = true;
                saveFileDialog.Filter = "Combine Packages (*.cpa)|*.cpa|All files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.RestoreDirectory = false;
                if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog(this))
				{
					using (new ReaderWriterLockWrapper(executeLock, true, -1)) 
					{
						if(executing)
							return;

						executing = true;

						executingItem = null;
						stopEvent.Reset();

						UpdateTools(false);

						SaveFileData saveFileData = new SaveFileData();
						saveFileData.FileName = saveFileDialog.FileName;
						saveFileData.OpenAfterSave = false;

						System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(SaveDeploymentPackage), saveFileData);
					}
				}
			}
		}
		#endregion // OnFileSaveAsDeploymentPackage

		#region OnFileSaveAsDeploymentResults

		/// <summary>
		/// Uses the same double check and start sequence as saving a package, but with result-file
		/// settings and SaveDeploymentResults.
		/// </summary>
		[UltraToolHandler("fileSaveAsDeploymentResults")] 
		public void OnFileSaveAsDeploymentResults(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			if (this.deploymentGrid.ContainsFocus && !executing)
			{
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.DefaultExt = "cre";
                saveFileDialog.DereferenceLinks = true;
                saveFileDialog.Filter = "Combine Result Files (*.cre)|*.cre|All files (*.*)|*.*";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.RestoreDirectory = false;
                if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog(this))
				{
					using (new ReaderWriterLockWrapper(executeLock, true, -1)) 
					{
						if(executing)
							return;

						executing = true;

						executingItem = null;
						stopEvent.Reset();

						UpdateTools(false);

						SaveFileData saveFileData = new SaveFileData();
						saveFileData.FileName = saveFileDialog.FileName;
						saveFileData.OpenAfterSave = false;

						System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(SaveDeploymentResults), saveFileData);
					}
				}
			}
		}
		#endregion // OnFileSaveAsDeploymentResults

		#region OnQueryCancelExecutingQuery

		/// <summary>
		/// The read lock lets this handler read executingItem without overlapping a start that
		/// holds the write lock. When executingItem is null, nothing is signalled and the status
		/// panel is left alone.
		/// </summary>
		[UltraToolHandler("queryCancelExecutingQuery")] 
		public void OnQueryCancelExecutingQuery(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			using (new ReaderWriterLockWrapper(executeLock, false, -1)) 
			{
				if (executingItem != null)
				{
					UpdateStatusPanel(false, "Canceling Script");

					// The event is set before Cancel is called, so the stop signal is already
					// raised even if Cancel throws.
					stopEvent.Set();
					executingItem.Cancel();
				}
			}
		}

		#endregion // OnQueryCancelExecutingQuery

		#region OnQueryExecute, OnQueryExecutePopup

		/// <summary>
		/// Both the plain execute tool and the popup variant end up calling FetchData.
		/// </summary>
		[UltraToolHandler("queryExecute")] 
		public void OnQueryExecute(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			FetchData();
		}

		[UltraToolHandler("queryExecutePopup")] 
		public void OnQueryExecutePopup(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			OnQueryExecute(e);
		}

		#endregion // OnQueryExecute, OnQueryExecutePopup
	}
}
