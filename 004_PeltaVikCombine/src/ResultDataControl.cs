/*
 * Shows one query result in one of three views: a grid, a read-only text editor or an
 * execution-plan diagram. It also exports the grid's rows to CSV, XML, Excel or a database table.
 * Setting DataLayout saves the grid layout into the outgoing layout, clears every view and its
 * loaded flag, picks a default view from the data source's type, and then loads only the visible
 * view, usually by posting the load to the message loop. Toolbar clicks go to the UltraToolHandler
 * methods, which change DisplayStyle or grid settings; UpdateViewTools then derives each tool's
 * enabled and checked state. Each export handler counts rows into exportRowCount, posts the export
 * method with BeginInvoke and shows a modal ExportProgressDialog, so the export runs on the UI
 * thread while that dialog pumps messages.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using log4net;
using PeltaVik.ConnectionProperties;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.UI;
using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Acts as the find/replace target only while the text view is shown; every other view, and
	/// every replace or mark operation, answers NotSupported.
	/// </summary>
	public class ResultDataControl : BaseUserControl, IFindReplaceHandler
	{
		/// <summary>
		/// {0} is the number of rows written so far and {1} is exportRowCount, giving text such as
		/// "Exported 20 rows out of 57".
		/// </summary>
		private static readonly string progressTextFormat = "Exported {0} rows out of {1}";
		/// <summary>
		/// The logger is keyed to the declaring type, found by reflection on the static
		/// initializer.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

		#region Private Fields
		/// <summary>
		/// Holds the data source and the saved grid layout bytes; the DataLayout setter writes the
		/// current grid layout back into it before it is replaced.
		/// </summary>
		private ResultDataLayout dataLayout;
		/// <summary>
		/// Grid is the starting view; changes must go through DisplayStyle so that the visible
		/// control, find support and tools follow.
		/// </summary>
		private ResultDataDisplayStyle displayStyle = ResultDataDisplayStyle.Grid;
		/// <summary>
		/// An empty value means DefaultFileNameBaseResolved falls back to an ancestor ResultControl
		/// or to "Results".
		/// </summary>
		private string defaultFileNameBase = string.Empty;
		/// <summary>
		/// Created in the constructor only outside design mode, and used only while the text view
		/// is shown.
		/// </summary>
		private SyntaxEditorFindReplaceHandler editorFindReplaceHandler;
		/// <summary>
		/// Created lazily by grid_InitializeRow on the first empty cell, then shared by every empty
		/// cell.
		/// </summary>
		private Infragistics.Win.Appearance emptyCellAppearance;

		#region export

		/// <summary>
		/// Kept in fields so that ExportToDBHelper can run the prepared insert; ExportToDB sets
		/// them before the walk and clears them in its finally block.
		/// </summary>
		private SqlConnection exportConnection;
		private SqlCommand exportCommand;
		/// <summary>
		/// The count of filtered-in, non-group-by rows, taken by each export handler before it
		/// starts. It is the denominator for the progress percentage and triggers the final
		/// progress update; for Excel it is capped at 65536.
		/// </summary>
		private int exportRowCount;

		#endregion

		/// <summary>
		/// Set while one filter tool's handler is changing the other tool's checked state, so that
		/// a nested handler call, if one is raised, does nothing.
		/// </summary>
		private bool inViewFilterChange = false;
		/// <summary>
		/// Set while UpdateViewTools rewrites tool states, so that the OnViewAs handlers do not
		/// re-check a view tool it is unchecking.
		/// </summary>
		private bool insideUpdateViewTools = false;

		/// <summary>
		/// Each view is filled at most once per DataLayout; the DataLayout setter resets all three
		/// flags.
		/// </summary>
		private bool loadedEditor = false;
		private bool loadedExecutionPlan = false;
		private bool loadedGrid = false;
		#endregion

		#region Private Dialog Fields

		/// <summary>
		/// Non-null only between an export handler's creation of the dialog and its close; the
		/// export helpers and exporter events use it without a null check.
		/// </summary>
		private ExportProgressDialog progressDialog = null;
		#endregion

		#region Designer Controls
		private UltraGrid grid;
		private EditorControl editor;
		private PeltaVik.ExecutionPlan.UI.ExecutionPlanControl executionPlan;
		private UltraToolbarsManager toolbarsManager;
		private UltraToolbarsDockArea _ResultDataControl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _ResultDataControl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _ResultDataControl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _ResultDataControl_Toolbars_Dock_Area_Bottom;
		private UltraGridExcelExporter gridExcelExporter;
		/// <summary>
		/// Ranges from 50 to 200 (percent) and is shown inside the zoom popup, where the popup tool
		/// names it by its control name.
		/// </summary>
		private TrackBar zoomTrackBar;
		private System.ComponentModel.IContainer components;
		#endregion

		/// <summary>
		/// Builds the designer layout, then sets up the editor as a read-only, unsplit results
		/// view.
		/// </summary>
		public ResultDataControl()
		{
			//
			// Required for Windows Forms Designer support
			//
			InitializeComponent();

			// The find handler and editor settings are skipped when the control is hosted in the
			// designer.
			if (!DesignMode)
			{
				editorFindReplaceHandler = new SyntaxEditorFindReplaceHandler(
					editor.SyntaxEditor, false);
				editor.SyntaxEditor.Document.ReadOnly = true;
				editor.SyntaxEditor.SplitType = SyntaxEditorSplitType.None;
			}
		}

		/// <summary>
		/// Designer-built layout. Each tool appears twice: as an instance in the toolbar or a
		/// popup, and as a shared definition in toolbarsManager.Tools, matched by key. The "viewAs"
		/// and "viewGridHeaderMode" option sets do not allow all buttons up, while the zoom option
		/// set does, so a custom zoom can leave 75%, 100% and 125% all unchecked. The grid starts
		/// read-only with multi-column header sorting and row filtering off. The Excel exporter
		/// truncates data past the file's limits and reports progress through its RowExporting and
		/// EndExport events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1;
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.Appearance appearance2;
			Infragistics.Win.Appearance appearance3;
			Infragistics.Win.Appearance appearance4;
			Infragistics.Win.Appearance appearance5;
			Infragistics.Win.Appearance appearance6;
			Infragistics.Win.Appearance appearance7;
			Infragistics.Win.Appearance appearance8;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultDataControl));
			Infragistics.Win.UltraWinToolbars.OptionSet optionSet1 = new Infragistics.Win.UltraWinToolbars.OptionSet("viewAs");
			Infragistics.Win.UltraWinToolbars.OptionSet optionSet2 = new Infragistics.Win.UltraWinToolbars.OptionSet("viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.OptionSet optionSet3 = new Infragistics.Win.UltraWinToolbars.OptionSet("viewGridHeaderMode");
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewAsGrid", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewAsText", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewAsDiagram", "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("fileExport");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGroupBy", "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterPopup");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFixedIndicatorsPopup");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewZoomPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGroupBy", "");
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewAsText", "");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewAsDiagram", "");
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("fileExport");
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToDB");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToCSV");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXML");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXLS");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXLS");
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToCSV");
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXML");
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToDB");
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewZoomPopup");
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool13 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewZoom75", "viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool14 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewZoom100", "viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool15 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewZoom125", "viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool1 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("viewZoomCustomPopup");
			Infragistics.Win.UltraWinToolbars.PopupControlContainerTool popupControlContainerTool2 = new Infragistics.Win.UltraWinToolbars.PopupControlContainerTool("viewZoomCustomPopup");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool16 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewZoom75", "viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool17 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewZoom100", "viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool18 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewZoom125", "viewZoomOptionSet");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewGridPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool19 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool20 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool21 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool22 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool23 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool24 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewExecutionPlanPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterPopup");
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool25 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool26 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool10 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFixedIndicatorsPopup");
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool27 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool28 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
			Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool29 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewAsGrid", "");
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			this.zoomTrackBar = new System.Windows.Forms.TrackBar();
			this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.editor = new PeltaVik.UI.Editor.EditorControl();
			this.executionPlan = new PeltaVik.ExecutionPlan.UI.ExecutionPlanControl();
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._ResultDataControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ResultDataControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ResultDataControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ResultDataControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.gridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
			((System.ComponentModel.ISupportInitialize)(this.zoomTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// zoomTrackBar
			// 
			this.zoomTrackBar.LargeChange = 25;
			this.zoomTrackBar.Location = new System.Drawing.Point(328, 360);
			this.zoomTrackBar.Maximum = 200;
			this.zoomTrackBar.Minimum = 50;
			this.zoomTrackBar.Name = "zoomTrackBar";
			this.zoomTrackBar.Size = new System.Drawing.Size(104, 45);
			this.zoomTrackBar.TabIndex = 20;
			this.zoomTrackBar.TickFrequency = 25;
			this.zoomTrackBar.Value = 100;
			this.zoomTrackBar.Visible = false;
			this.zoomTrackBar.Scroll += new System.EventHandler(this.zoomTrackBar_Scroll);
			// 
			// grid
			// 
			this.toolbarsManager.SetContextMenuUltra(this.grid, "viewGridPopup");
			appearance1 = new Infragistics.Win.Appearance();
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
			this.grid.DisplayLayout.Appearance = appearance1;
			ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
			this.grid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.grid.DisplayLayout.GroupByBox.ButtonConnectorColor = System.Drawing.SystemColors.ActiveBorder;
			this.grid.DisplayLayout.GroupByBox.Style = Infragistics.Win.UltraWinGrid.GroupByBoxStyle.Compact;
			this.grid.DisplayLayout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.PreloadRows;
			this.grid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			this.grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
			this.grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.False;
			this.grid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
			this.grid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
			appearance2 = new Infragistics.Win.Appearance();
			appearance2.AlphaLevel = ((short)(50));
			appearance2.BackColor = System.Drawing.SystemColors.Highlight;
			appearance2.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid.DisplayLayout.Override.FixedCellAppearance = appearance2;
			appearance3 = new Infragistics.Win.Appearance();
			appearance3.BackColor = System.Drawing.SystemColors.ControlDark;
			appearance3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.grid.DisplayLayout.Override.FixedHeaderAppearance = appearance3;
			appearance4 = new Infragistics.Win.Appearance();
			appearance4.AlphaLevel = ((short)(50));
			appearance4.BackColor = System.Drawing.SystemColors.Highlight;
			appearance4.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid.DisplayLayout.Override.FixedRowCellAppearance = appearance4;
			appearance5 = new Infragistics.Win.Appearance();
			appearance5.AlphaLevel = ((short)(75));
			appearance5.BorderAlpha = Infragistics.Win.Alpha.Opaque;
			appearance5.BorderColor = System.Drawing.SystemColors.ControlDark;
			appearance5.ForegroundAlpha = Infragistics.Win.Alpha.Transparent;
			appearance5.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid.DisplayLayout.Override.GroupByRowAppearance = appearance5;
			appearance6 = new Infragistics.Win.Appearance();
			appearance6.BackColor = System.Drawing.SystemColors.Control;
			appearance6.ForeColor = System.Drawing.SystemColors.ControlText;
			appearance6.ThemedElementAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			this.grid.DisplayLayout.Override.HeaderAppearance = appearance6;
			this.grid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			appearance7 = new Infragistics.Win.Appearance();
			appearance7.BackColor = System.Drawing.SystemColors.ControlLight;
			appearance7.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.grid.DisplayLayout.Override.RowAlternateAppearance = appearance7;
			appearance8 = new Infragistics.Win.Appearance();
			appearance8.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.grid.DisplayLayout.Override.RowAppearance = appearance8;
			this.grid.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
			this.grid.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.ListIndex;
			this.grid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
			this.grid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
			this.grid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
			this.grid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
			this.grid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.Location = new System.Drawing.Point(0, 51);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(560, 389);
			this.grid.TabIndex = 13;
			this.grid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			// 
			// editor
			// 
			this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editor.Location = new System.Drawing.Point(0, 51);
			this.editor.Name = "editor";
			this.editor.Size = new System.Drawing.Size(560, 389);
			this.editor.TabIndex = 14;
			this.editor.Visible = false;
			// 
			// executionPlan
			// 
			this.executionPlan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.executionPlan.Dock = System.Windows.Forms.DockStyle.Fill;
			this.executionPlan.Items = ((System.Collections.ArrayList)(resources.GetObject("executionPlan.Items")));
			this.executionPlan.Location = new System.Drawing.Point(0, 51);
			this.executionPlan.Name = "executionPlan";
			this.executionPlan.Size = new System.Drawing.Size(560, 389);
			this.executionPlan.TabIndex = 15;
			this.executionPlan.Visible = false;
			this.executionPlan.Zoom = 1F;
			this.executionPlan.MouseDown += new System.Windows.Forms.MouseEventHandler(this.executionPlan_MouseDown);
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.LockToolbars = true;
			optionSet1.AllowAllUp = false;
			optionSet3.AllowAllUp = false;
			this.toolbarsManager.OptionSets.Add(optionSet1);
			this.toolbarsManager.OptionSets.Add(optionSet2);
			this.toolbarsManager.OptionSets.Add(optionSet3);
			this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowQuickCustomizeButton = false;
			this.toolbarsManager.ShowShortcutsInToolTips = true;
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.FloatingLocation = new System.Drawing.Point(344, 180);
			ultraToolbar1.FloatingSize = new System.Drawing.Size(136, 48);
			stateButtonTool1.Checked = true;
			popupMenuTool1.InstanceProps.IsFirstInGroup = true;
			stateButtonTool4.Checked = true;
			stateButtonTool4.InstanceProps.IsFirstInGroup = true;
			stateButtonTool5.InstanceProps.IsFirstInGroup = true;
			popupMenuTool4.InstanceProps.IsFirstInGroup = true;
			buttonTool1.InstanceProps.IsFirstInGroup = true;
			ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				stateButtonTool1,
				stateButtonTool2,
				stateButtonTool3,
				popupMenuTool1,
				stateButtonTool4,
				stateButtonTool5,
				popupMenuTool2,
				popupMenuTool3,
				popupMenuTool4,
				buttonTool1});
			ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
			ultraToolbar1.Settings.PaddingLeft = 3;
			ultraToolbar1.ShowInToolbarList = false;
			ultraToolbar1.Text = "onlyToolbar";
			this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
				ultraToolbar1});
			appearance9.Image = global::PeltaVik.Combine.Properties.Resources.viewFilterRow;
			stateButtonTool6.SharedProps.AppearancesSmall.Appearance = appearance9;
			stateButtonTool6.SharedProps.Caption = "Filter Row";
			stateButtonTool6.SharedProps.Category = "View";
			appearance10.Image = global::PeltaVik.Combine.Properties.Resources.viewFilterInColumns;
			stateButtonTool7.SharedProps.AppearancesSmall.Appearance = appearance10;
			stateButtonTool7.SharedProps.Caption = "Filter in Columns";
			stateButtonTool7.SharedProps.Category = "View";
			appearance11.Image = global::PeltaVik.Combine.Properties.Resources.viewGroupBy;
			stateButtonTool8.SharedProps.AppearancesSmall.Appearance = appearance11;
			stateButtonTool8.SharedProps.Caption = "Group By Box";
			stateButtonTool8.SharedProps.Category = "View";
			stateButtonTool8.SharedProps.CustomizerCaption = "Group By Box";
			appearance12.Image = global::PeltaVik.Combine.Properties.Resources.viewFixedColumnIndicators;
			stateButtonTool9.SharedProps.AppearancesSmall.Appearance = appearance12;
			stateButtonTool9.SharedProps.Caption = "Fixed Column Indicators";
			stateButtonTool9.SharedProps.Category = "View";
			appearance13.Image = global::PeltaVik.Combine.Properties.Resources.viewFixedRowIndicators;
			stateButtonTool10.SharedProps.AppearancesSmall.Appearance = appearance13;
			stateButtonTool10.SharedProps.Caption = "Fixed Row Indicators";
			stateButtonTool10.SharedProps.Category = "View";
			appearance14.Image = global::PeltaVik.Combine.Properties.Resources.viewAsText;
			stateButtonTool11.SharedProps.AppearancesSmall.Appearance = appearance14;
			stateButtonTool11.SharedProps.Caption = "View As Text";
			stateButtonTool11.SharedProps.Category = "View";
			appearance15.Image = global::PeltaVik.Combine.Properties.Resources.viewAsDiagram;
			stateButtonTool12.SharedProps.AppearancesSmall.Appearance = appearance15;
			stateButtonTool12.SharedProps.Caption = "View As Diagram";
			stateButtonTool12.SharedProps.Category = "View";
			appearance16.Image = global::PeltaVik.Combine.Properties.Resources.fileExport;
			popupMenuTool5.SharedProps.AppearancesSmall.Appearance = appearance16;
			popupMenuTool5.SharedProps.Caption = "Export to";
			popupMenuTool5.SharedProps.Category = "File";
			popupMenuTool5.SharedProps.CustomizerCaption = "Export Popup";
			popupMenuTool5.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				buttonTool2,
				buttonTool3,
				buttonTool4,
				buttonTool5});
			appearance17.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToXLS;
			buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance17;
			buttonTool6.SharedProps.Caption = "Excel File";
			buttonTool6.SharedProps.Category = "File";
			buttonTool6.SharedProps.CustomizerCaption = "Export to Excel File";
			appearance18.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToCVS;
			buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance18;
			buttonTool7.SharedProps.Caption = "CSV File";
			buttonTool7.SharedProps.Category = "File";
			buttonTool7.SharedProps.CustomizerCaption = "Export to CSV File";
			appearance19.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToXML;
			buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance19;
			buttonTool8.SharedProps.Caption = "XML File";
			buttonTool8.SharedProps.Category = "File";
			buttonTool8.SharedProps.CustomizerCaption = "Export to XML File";
			appearance20.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToDB;
			buttonTool9.SharedProps.AppearancesSmall.Appearance = appearance20;
			buttonTool9.SharedProps.Caption = "Table";
			buttonTool9.SharedProps.Category = "File";
			buttonTool9.SharedProps.CustomizerCaption = "Export to Table";
			appearance21.Image = global::PeltaVik.Combine.Properties.Resources.viewZoom;
			popupMenuTool6.SharedProps.AppearancesSmall.Appearance = appearance21;
			popupMenuTool6.SharedProps.Caption = "Zoom";
			popupMenuTool6.SharedProps.Category = "View";
			popupMenuTool6.SharedProps.CustomizerCaption = "Zoom Popup";
			popupMenuTool6.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			stateButtonTool13.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool14.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool15.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			popupControlContainerTool1.InstanceProps.IsFirstInGroup = true;
			popupMenuTool6.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				stateButtonTool13,
				stateButtonTool14,
				stateButtonTool15,
				popupControlContainerTool1});
			popupControlContainerTool2.AllowTearaway = true;
			popupControlContainerTool2.ControlName = "zoomTrackBar";
			popupControlContainerTool2.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard;
			popupControlContainerTool2.SharedProps.Caption = "Zoom Custom";
			popupControlContainerTool2.SharedProps.Category = "View";
			popupControlContainerTool2.SharedProps.CustomizerCaption = "Zoom Custom Popup";
			stateButtonTool16.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool16.OptionSetKey = "viewZoomOptionSet";
			stateButtonTool16.SharedProps.Caption = "Zoom 75%";
			stateButtonTool16.SharedProps.Category = "View";
			stateButtonTool17.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool17.OptionSetKey = "viewZoomOptionSet";
			stateButtonTool17.SharedProps.Caption = "Zoom 100%";
			stateButtonTool17.SharedProps.Category = "View";
			stateButtonTool18.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
			stateButtonTool18.OptionSetKey = "viewZoomOptionSet";
			stateButtonTool18.SharedProps.Caption = "Zoom 125%";
			stateButtonTool18.SharedProps.Category = "View";
			popupMenuTool7.SharedProps.Caption = "Grid Popup";
			popupMenuTool7.SharedProps.Category = "View";
			stateButtonTool19.Checked = true;
			stateButtonTool19.InstanceProps.IsFirstInGroup = true;
			stateButtonTool20.InstanceProps.IsFirstInGroup = true;
			stateButtonTool22.InstanceProps.IsFirstInGroup = true;
			buttonTool12.InstanceProps.IsFirstInGroup = true;
			popupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				buttonTool10,
				buttonTool11,
				stateButtonTool19,
				stateButtonTool20,
				stateButtonTool21,
				stateButtonTool22,
				stateButtonTool23,
				buttonTool12});
			stateButtonTool24.Checked = true;
			appearance22.Image = global::PeltaVik.Combine.Properties.Resources.viewGridHeaderModeSort;
			stateButtonTool24.SharedProps.AppearancesSmall.Appearance = appearance22;
			stateButtonTool24.SharedProps.Caption = "Sort Mode";
			stateButtonTool24.SharedProps.Category = "View";
			stateButtonTool24.SharedProps.CustomizerCaption = "Grid Header Sort Mode";
			appearance23.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
			buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance23;
			buttonTool13.SharedProps.Caption = "Copy";
			buttonTool13.SharedProps.Category = "Edit";
			popupMenuTool8.SharedProps.Caption = "Execution Plan Popup";
			popupMenuTool8.SharedProps.Category = "View";
			buttonTool14.SharedProps.Caption = "Select All";
			buttonTool14.SharedProps.Category = "Edit";
			appearance24.Image = global::PeltaVik.Combine.Properties.Resources.viewFilter;
			popupMenuTool9.SharedProps.AppearancesSmall.Appearance = appearance24;
			popupMenuTool9.SharedProps.Caption = "Filter";
			popupMenuTool9.SharedProps.Category = "View";
			popupMenuTool9.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				stateButtonTool25,
				stateButtonTool26});
			appearance25.Image = global::PeltaVik.Combine.Properties.Resources.viewFixedIndicators;
			popupMenuTool10.SharedProps.AppearancesSmall.Appearance = appearance25;
			popupMenuTool10.SharedProps.Caption = "Fixed Indicators";
			popupMenuTool10.SharedProps.Category = "View";
			popupMenuTool10.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			popupMenuTool10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				stateButtonTool27,
				stateButtonTool28});
			stateButtonTool29.Checked = true;
			appearance26.Image = global::PeltaVik.Combine.Properties.Resources.viewAsGrid;
			stateButtonTool29.SharedProps.AppearancesSmall.Appearance = appearance26;
			stateButtonTool29.SharedProps.Caption = "View As Grid";
			stateButtonTool29.SharedProps.Category = "VIew";
			appearance27.Image = global::PeltaVik.Combine.Properties.Resources.viewResetLayout;
			buttonTool15.SharedProps.AppearancesSmall.Appearance = appearance27;
			buttonTool15.SharedProps.Caption = "Reset Layout";
			buttonTool15.SharedProps.Category = "View";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
				stateButtonTool6,
				stateButtonTool7,
				stateButtonTool8,
				stateButtonTool9,
				stateButtonTool10,
				stateButtonTool11,
				stateButtonTool12,
				popupMenuTool5,
				buttonTool6,
				buttonTool7,
				buttonTool8,
				buttonTool9,
				popupMenuTool6,
				popupControlContainerTool2,
				stateButtonTool16,
				stateButtonTool17,
				stateButtonTool18,
				popupMenuTool7,
				stateButtonTool24,
				buttonTool13,
				popupMenuTool8,
				buttonTool14,
				popupMenuTool9,
				popupMenuTool10,
				stateButtonTool29,
				buttonTool15});
			this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
			// 
			// _ResultDataControl_Toolbars_Dock_Area_Left
			// 
			this._ResultDataControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ResultDataControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._ResultDataControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._ResultDataControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ResultDataControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 51);
			this._ResultDataControl_Toolbars_Dock_Area_Left.Name = "_ResultDataControl_Toolbars_Dock_Area_Left";
			this._ResultDataControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 389);
			this._ResultDataControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _ResultDataControl_Toolbars_Dock_Area_Right
			// 
			this._ResultDataControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ResultDataControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._ResultDataControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._ResultDataControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ResultDataControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(560, 51);
			this._ResultDataControl_Toolbars_Dock_Area_Right.Name = "_ResultDataControl_Toolbars_Dock_Area_Right";
			this._ResultDataControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 389);
			this._ResultDataControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _ResultDataControl_Toolbars_Dock_Area_Top
			// 
			this._ResultDataControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ResultDataControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._ResultDataControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._ResultDataControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ResultDataControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._ResultDataControl_Toolbars_Dock_Area_Top.Name = "_ResultDataControl_Toolbars_Dock_Area_Top";
			this._ResultDataControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(560, 51);
			this._ResultDataControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _ResultDataControl_Toolbars_Dock_Area_Bottom
			// 
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 440);
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.Name = "_ResultDataControl_Toolbars_Dock_Area_Bottom";
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(560, 0);
			this._ResultDataControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// gridExcelExporter
			// 
			this.gridExcelExporter.FileLimitBehaviour = Infragistics.Win.UltraWinGrid.ExcelExport.FileLimitBehaviour.TruncateData;
			this.gridExcelExporter.RowExporting += new Infragistics.Win.UltraWinGrid.ExcelExport.RowExportingEventHandler(this.gridExcelExporter_RowExporting);
			this.gridExcelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.gridExcelExporter_EndExport);
			// 
			// ResultDataControl
			// 
			this.Controls.Add(this.zoomTrackBar);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.editor);
			this.Controls.Add(this.executionPlan);
			this.Controls.Add(this._ResultDataControl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._ResultDataControl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._ResultDataControl_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._ResultDataControl_Toolbars_Dock_Area_Bottom);
			this.Name = "ResultDataControl";
			this.Size = new System.Drawing.Size(560, 440);
			((System.ComponentModel.ISupportInitialize)(this.zoomTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Renders the table as fixed-width text: a header line of column names, a dash line and
		/// one line per row, each column padded to its longest string length plus two spaces. For
		/// columns "Id" (width 3) and "Name" (width 5), the row format is "{0,-3}  {1}".
		/// Placeholders use column.Index while values are stored by position, so each column's
		/// Index must equal its position in Columns. At most 10000 rows are written.
		/// </summary>
		private void AddTableToStringBuilder(StringBuilder sb, DataTableEx table)
		{
			// A null table appends nothing.
			if (table == null)
			{
				return;
			}

			string formatTextString = string.Empty;
			string formatValueString = string.Empty;
			StringBuilder headerSB = new StringBuilder();
			StringBuilder lineSB = new StringBuilder();
			int columnCount = table.Columns.Count;
			int maximum;

			for (int columnIndex = 0;
				columnIndex < columnCount;
				columnIndex++)
			{
				DataColumnEx column = table.Columns[columnIndex];
				maximum = column.GetMaximumStringLength();
				// The doubled braces survive formatting, so a width of 5 gives "{0,-5}  ", which
				// pads a header name to 5 characters and adds two spaces.
				formatTextString = string.Format("{{0,-{0}}}  ", maximum);
				if (columnIndex == columnCount - 1)
				{
					// The last column gets no padding, such as "{1}", so row lines carry no
					// trailing spaces.
					formatValueString = string.Format("{{{0}}}", column.Index);
				}
				else
				{
					// A middle column at index 0 with width 3 gives "{0,-3}  ".
					formatValueString = string.Format("{{{0},-{1}}}  ",
						column.Index, maximum);
				}

				// Header names go straight into the output as its first line, while headerSB
				// gathers the row format.
				sb.Append(string.Format(formatTextString, column.Name));
				headerSB.Append(formatValueString);
				// Each column's dash run matches its width, followed by the same two-space gap.
				lineSB.Append(new string('-', maximum));
				lineSB.Append("  ");
			}

			sb.Append("\r\n");
			sb.Append(lineSB.ToString());
			sb.Append("\r\n");

			formatValueString = headerSB.ToString();

			// The array is reused for every row; each slot is overwritten before every format
			// call.
			string[] lineFormatParameters = new string[columnCount];

			bool breakLoop = false;
			int counter = 0;
			foreach (DataRowEx dataRow in table.Rows)
			{
				for (int columnIndex = 0;
					columnIndex < columnCount;
					columnIndex++)
				{
					DataColumnEx column = table.Columns[columnIndex];
					// A missing column yields empty text, so the format call still receives one
					// value per placeholder.
					if (column != null)
					{
						lineFormatParameters[columnIndex] =
							dataRow.GetCellText(column.Name);
					}
					else
					{
						lineFormatParameters[columnIndex] = string.Empty;
					}
				}

				// The string array is passed as the params object array, so each placeholder index
				// picks the value at that position.
				string lineString = string.Format(
					formatValueString, lineFormatParameters);
				
				// If the last cell's text ends in "\r" or "\r\n", that one ending is removed so
				// the "\r\n" appended below does not add a blank line; for example, "abc\r\n"
				// becomes "abc".
				if (lineString != null)
				{
					int length = lineString.Length;

					if (length > 0)
					{
						char c = lineString[length - 1];
						if ('\r' == c)
						{
							lineString = lineString.Substring(0, length - 1);
						}
						else if ('\n' == c &&
							length > 1)
						{
							char c2 = lineString[length - 2];
							if ('\r' == c2)
							{
								lineString = lineString.Substring(0, length - 2);
							}
						}
					}
				}

				sb.Append(lineString);
				sb.Append("\r\n");
				counter++;
				// Stops after the 10000th row and appends a notice, which keeps very large results
				// out of the text view.
				if (counter >= 10000)
				{
					breakLoop = true;
					break;
				}
			}

			if (breakLoop)
			{
				sb.Append("\r\n\r\nThe row limit for the Text view has been reached.");
			}
		}

		/// <summary>
		/// Exactly one of the three controls is visible for any DisplayStyle; the load is posted
		/// rather than done at once.
		/// </summary>
		private void ChangeVisibleControl()
		{
			grid.Visible = (ResultDataDisplayStyle.Grid == DisplayStyle);
			editor.Visible = (ResultDataDisplayStyle.Editor == DisplayStyle);
			executionPlan.Visible = (ResultDataDisplayStyle.ExecutionPlan == DisplayStyle);
			LoadDataToVisibleControl(true);
		}

		/// <summary>
		/// Assigning a layout, including the same one or null, always clears every view and reloads
		/// the default view for the new data.
		/// </summary>
		public ResultDataLayout DataLayout
		{
			get
			{
				return dataLayout;
			}
			set
			{
				// Saves the outgoing grid's column order, sorting and filters, so that coming back
				// to that layout restores them through SetGridLayout.
				if (dataLayout != null)
				{
					dataLayout.GridLayout = GetGridLayout();
				}
				dataLayout = value;
				// Clears every view and its flag so that each view is filled again from the new
				// data source when it is next shown.
				grid.DataSource = null;
				editor.DocumentText = string.Empty;
				executionPlan.Items = null;
				loadedGrid = false;
				loadedEditor = false;
				loadedExecutionPlan = false;
				// Picks the view from the new data source's type and loads it; UpdateTools then
				// refreshes the tool states.
				LoadDataToDefaultControl();
				UpdateTools();
			}
		}

		/// <summary>
		/// Returns null when no layout is set; most other members treat that as nothing to show.
		/// </summary>
		public object DataSource
		{
			get
			{
				if (DataLayout != null)
				{
					return DataLayout.DataSource;
				}
				return null;
			}
		}

		public string DefaultFileNameBase
		{
			get
			{
				return defaultFileNameBase;
			}
			set
			{
				defaultFileNameBase = value;
			}
		}

		/// <summary>
		/// Resolution order: the control's own non-empty value, then the resolved value of the
		/// nearest ResultControl ancestor, then "Results". The result is used as the default export
		/// file name and table name.
		/// </summary>
		public string DefaultFileNameBaseResolved
		{
			get
			{
				if (DefaultFileNameBase.Length == 0)
				{
					for (Control control = Parent;
						control != null;
						control = control.Parent)
					{
						if (control is ResultControl)
						{
							ResultControl ctrl = control as ResultControl;
							return ctrl.DefaultFileNameBaseResolved;
						}
					}
					return "Results";
				}
				else
				{
					return DefaultFileNameBase;
				}
			}
		}

		public ResultDataDisplayStyle DisplayStyle
		{
			get
			{
				return displayStyle;
			}
			set
			{
				// Assigning the current style does nothing. Otherwise the visible control is
				// swapped, the find manager is told because find support depends on the view, and
				// the tools are refreshed asynchronously.
				if (value != displayStyle)
				{
					displayStyle = value;
					ChangeVisibleControl();
					FindReplaceManager.Instance.Update();
					UpdateTools(true);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// A single right click on the plan diagram opens the zoom popup at the click point,
		/// converted to screen coordinates.
		/// </summary>
		private void executionPlan_MouseDown(object sender,
			MouseEventArgs e)
		{
			if (MouseButtons.Right == e.Button &&
				1 == e.Clicks)
			{
				Point point = new Point(e.X, e.Y);

				toolbarsManager.ShowPopup("viewZoomPopup",
					executionPlan.PointToScreen(point));
			}
		}

		#region Export to

		/// <summary>
		/// state carries the target path. The method runs on the UI thread through BeginInvoke
		/// while the progress dialog is modal. The finally block closes the file and calls Done on
		/// the dialog, whether the export finished, was cancelled or failed.
		/// </summary>
		private void ExportToCSV(object state)
		{
			StreamWriter sr = null;

			try
			{
				sr = EncodedFile.CreateText(state.ToString());

				// One builder is passed down the recursion and cleared for each line, so every
				// line reuses the same buffer.
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				int rowCount = 0;
				bool cancel = false;
				ExportToCSVHelper(
					grid.Rows,
					sr,
					ref rowCount,
					ref sb,
					ref cancel);
				// The early return still runs the finally block, which closes the file and the
				// dialog.
				return;
			}
			catch (Exception ex)
			{
				ShowExportError(
					"An error occurred while exporting the data.",
					ex);
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}

				if (progressDialog != null)
				{
					progressDialog.Done();
				}
			}
		}

		/// <summary>
		/// Walks the rows depth-first, writing only data rows that are not group-by rows and not
		/// filtered out. The header is written once, when the first such row is counted, from that
		/// row's band columns. Progress is updated every 10 rows and on the last one: with
		/// exportRowCount 57, updates come at 10, 20, 30, 40, 50 and 57, and 20 rows show
		/// (int)(20/57*100) = 35 percent.
		/// </summary>
		private void ExportToCSVHelper(
			RowsCollection rows,
			StreamWriter sr,
			ref int rowCount,
			ref System.Text.StringBuilder sb,
			ref bool cancel)
		{
			foreach (UltraGridRow row in rows)
			{
				if (!(row is UltraGridGroupByRow) &&
					row.IsDataRow && !row.IsFilteredOut)
				{
					rowCount++;

					// Clears the shared builder so that the previous line's text does not carry
					// over.
					sb.Length = 0;
					bool firstValue = true;

					if (1 == rowCount)
					{
						foreach (UltraGridColumn column in row.Band.Columns)
						{
							if (!firstValue)
							{
								sb.Append(',');
							}
							else
							{
								firstValue = false;
							}
							sb.Append(column.Header.Caption);
						}
						sr.WriteLine(sb.ToString());
						sb.Length = 0;
					}

					firstValue = true;
					foreach (UltraGridCell cell in row.Cells)
					{
						if (!firstValue)
						{
							sb.Append(',');
						}
						else
						{
							firstValue = false;
						}
						// Cell text is quoted by QuoteCsvField; header captions are written as
						// they stand.
						sb.Append(ChangeHistoryChildForm.QuoteCsvField(cell.Text));
					}
					sr.WriteLine(sb.ToString());

					if (rowCount % 10 == 0 ||
						rowCount == exportRowCount)
					{
						progressDialog.ProgressText =
							string.Format(progressTextFormat, rowCount, exportRowCount);
						if (rowCount != 0)
						{
							progressDialog.ProgressPercent = (int)(((double)rowCount / (double)exportRowCount) * 100);
						}
						else
						{
							progressDialog.ProgressPercent = 0;
						}
						// DoEvents lets the modal dialog repaint and handle a Cancel click while
						// the export holds the UI thread.
						Application.DoEvents();
					}
				}

				// Cancel is checked after every row, including skipped ones, and the flag is
				// passed up so that each recursion level returns at once.
				if (progressDialog.Cancel)
				{
					cancel = true;
					return;
				}

				// Rows in child bands continue the same count and builder, so nested rows are
				// numbered after their parent.
				if (row.ChildBands != null)
				{
					foreach (UltraGridChildBand childBand in row.ChildBands)
					{
						ExportToCSVHelper(childBand.Rows, sr, ref rowCount, ref sb, ref cancel);
						if (cancel)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Steps, in order: open a connection to the chosen server, optionally drop the table,
		/// create it from the data table's schema, let the table prepare the insert on the shared
		/// command, then insert row by row. A data source that is not a DataTableEx produces an
		/// error message with no exception.
		/// </summary>
		private void ExportToDB(object state)
		{
			try
			{
				ExportToDBData exportData = state as ExportToDBData;
				DataTableEx dt = DataSource as DataTableEx;

				if (dt == null)
				{
					ShowExportError(
						"An error occurred while exporting the data: Incorrect Format.",
						null);
				}
				else
				{
					exportConnection = new SqlConnection(
						exportData.ConnectionProperties.ConnectionString);
					exportConnection.Open();
					exportCommand = new SqlCommand();
					exportCommand.Connection = exportConnection;

					if (exportData.DropTable)
					{
						exportCommand.CommandText =
							DataTableEx.GetDropStatement(exportData.TableName);
						// The drop runs before the create, so an existing table with that name is
						// replaced when DropTable is set.
						exportCommand.ExecuteNonQuery();
					}
					exportCommand.CommandText =
						dt.GetCreateStatement(exportData.TableName);
					exportCommand.ExecuteNonQuery();
					// ExportToDBHelper fills the command's parameters by position in Columns
					// order, so this preparation must leave one parameter per column in that
					// order.
					dt.PrepareForInsert(
						exportData.TableName, exportCommand);

					int rowCount = 0;
					bool cancel = false;
					ExportToDBHelper(
						grid.Rows,
						dt.Columns,
						ref rowCount,
						ref cancel);
				}
				return;
			}
			catch (Exception ex)
			{
				ShowExportError(
					"An error occurred while exporting the data.",
					ex);
			}
			finally
			{
				// The command field is cleared and the connection is closed and cleared, so
				// neither outlives the export.
				if (exportCommand != null)
				{
					exportCommand = null;
				}
				if (exportConnection != null)
				{
					exportConnection.Close();
					exportConnection = null;
				}

				if (progressDialog != null)
				{
					progressDialog.Done();
				}
			}
		}

		/// <summary>
		/// Walks the grid rows depth-first, like the CSV helper, sending one insert per qualifying
		/// data row. A row whose ListObject is not a DataRowEx is counted but not inserted; its
		/// continue also skips the cancel check and the child-band walk for that row.
		/// </summary>
		private void ExportToDBHelper(
			RowsCollection rows,
			DataColumnExCollection columns,
			ref int rowCount,
			ref bool cancel)
		{
			foreach (UltraGridRow row in rows)
			{
				if (!(row is UltraGridGroupByRow) &&
					row.IsDataRow && !row.IsFilteredOut)
				{
					rowCount++;

					DataRowEx dr = row.ListObject
						as DataRowEx;
					if (dr == null)
					{
						continue;
					}

					int counter = 0;
					foreach (DataColumnEx column in columns)
					{
						// Parameters are filled by position; a null cell value becomes
						// DBNull.Value, because an ADO.NET parameter needs that to send SQL NULL.
						exportCommand.Parameters[counter++].Value =
							dr[column.Name] ?? DBNull.Value;
					}
					exportCommand.ExecuteNonQuery();

					if (rowCount % 10 == 0 ||
						rowCount == exportRowCount)
					{
						progressDialog.ProgressText =
							string.Format(progressTextFormat, rowCount, exportRowCount);
						if (rowCount != 0)
						{
							progressDialog.ProgressPercent = (int)(((double)rowCount / (double)exportRowCount) * 100);
						}
						else
						{
							progressDialog.ProgressPercent = 0;
						}
						Application.DoEvents();
					}
				}

				if (progressDialog.Cancel)
				{
					cancel = true;
					return;
				}

				if (row.ChildBands != null)
				{
					foreach (UltraGridChildBand childBand in row.ChildBands)
					{
						ExportToDBHelper(childBand.Rows, columns,
							ref rowCount, ref cancel);
						if (cancel)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// The exporter writes the whole grid in one call; progress and cancellation go through its
		/// RowExporting and EndExport events.
		/// </summary>
		private void ExportToXLS(object state)
		{
			try
			{
				gridExcelExporter.Export(grid, state.ToString());
			}
			catch (Exception ex)
			{
				ShowExportError(
					"An error occurred while exporting the data.",
					ex);
			}
			finally
			{
				if (progressDialog != null)
				{
					progressDialog.Done();
				}
			}
		}

		/// <summary>
		/// Writes a ResultSet element holding a Rows element, with one Row per qualifying data row
		/// and one child element per cell, named after the column caption.
		/// </summary>
		private void ExportToXML(object state)
		{
			StreamWriter sr = null;

			try
			{
				sr = EncodedFile.CreateText(state.ToString());
				int rowCount = 0;
				bool cancel = false;
				sr.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
				sr.WriteLine("<ResultSet>");
				sr.WriteLine("  <Rows>");
				ExportToXMLHelper(
					grid.Rows,
					sr,
					ref rowCount,
					ref cancel);
				sr.WriteLine("  </Rows>");
				sr.WriteLine("</ResultSet>");
				return;
			}
			catch (Exception ex)
			{
				ShowExportError(
					"An error occurred while exporting the data.",
					ex);
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}

				if (progressDialog != null)
				{
					progressDialog.Done();
				}
			}
		}

		/// <summary>
		/// Uses the same depth-first walk, row filter, progress cadence and cancel check as the CSV
		/// helper.
		/// </summary>
		private void ExportToXMLHelper(
			RowsCollection rows,
			StreamWriter sr,
			ref int rowCount,
			ref bool cancel)
		{
			foreach (UltraGridRow row in rows)
			{
				if (!(row is UltraGridGroupByRow) &&
					row.IsDataRow && !row.IsFilteredOut)
				{
					rowCount++;
					sr.WriteLine("    <Row>");
					foreach (UltraGridCell cell in row.Cells)
					{
						sr.Write("      <");
						sr.Write(GetXmlElementName(cell.Column.Header.Caption));
						sr.Write(">");
						// SecurityElement.Escape turns <, >, &, " and ' into entities, so cell
						// text cannot break the element.
						sr.Write(System.Security.SecurityElement.Escape(cell.Text));
						sr.Write("</");
						sr.Write(GetXmlElementName(cell.Column.Header.Caption));
						sr.WriteLine(">");
					}
					sr.WriteLine("    </Row>");

					if (rowCount % 10 == 0 ||
						rowCount == exportRowCount)
					{
						progressDialog.ProgressText =
							string.Format(progressTextFormat, rowCount, exportRowCount);
						if (rowCount != 0)
						{
							progressDialog.ProgressPercent = (int)(((double)rowCount / (double)exportRowCount) * 100);
						}
						else
						{
							progressDialog.ProgressPercent = 0;
						}
						Application.DoEvents();
					}
				}

				if (progressDialog.Cancel)
				{
					cancel = true;
					return;
				}

				if (row.ChildBands != null)
				{
					foreach (UltraGridChildBand childBand in row.ChildBands)
					{
						ExportToXMLHelper(childBand.Rows, sr, ref rowCount, ref cancel);
						if (cancel)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a caption into a valid element name: a null or empty caption becomes "_", and any
		/// other caption is encoded by XmlConvert.EncodeLocalName, so "Order Id" becomes
		/// "Order_x0020_Id".
		/// </summary>
		private static string GetXmlElementName(string caption)
		{
			if (string.IsNullOrEmpty(caption))
			{
				return "_";
			}
			return System.Xml.XmlConvert.EncodeLocalName(caption);
		}

		/// <summary>
		/// An immutable bundle of the table-export choices, passed as the single state object that
		/// BeginInvoke hands to ExportToDB.
		/// </summary>
		private class ExportToDBData
		{
			public SqlConnectionProperties ConnectionProperties { get; }
			public bool DropTable { get; }
			public string TableName { get; }

			public ExportToDBData(SqlConnectionProperties connectionProperties,
				string tableName, bool dropTable)
			{
				ConnectionProperties = connectionProperties;
				TableName = tableName;
				DropTable = dropTable;
			}
		}
		#endregion

		/// <summary>
		/// Serializes the grid layout into bytes for DataLayout.GridLayout; any failure returns
		/// null, which SetGridLayout treats as "use defaults".
		/// </summary>
		private byte[] GetGridLayout()
		{
			byte[] layoutBytes = null;
			MemoryStream ms = null;
			try
			{
				ms = new MemoryStream();
				grid.DisplayLayout.Save(ms);
				layoutBytes = ms.GetBuffer();
			}
			catch (Exception)
			{
				layoutBytes = null;
			}
			finally
			{
				if (ms != null)
				{
					ms.Close();
				}
			}
			return layoutBytes;
		}

		/// <summary>
		/// Marks cells whose value is an empty DataCellEx with a hatched appearance, so they stand
		/// apart from cells holding real values.
		/// </summary>
		private void grid_InitializeRow(object sender,
			InitializeRowEventArgs e)
		{
			foreach (UltraGridCell cell in e.Row.Cells)
			{
				DataCellEx dataCell = cell.Value as DataCellEx;
				if (dataCell != null &&
					dataCell.IsEmpty)
				{
					if (emptyCellAppearance == null)
					{
						emptyCellAppearance = new Infragistics.Win.Appearance();
						emptyCellAppearance.BackColor = SystemColors.ControlDark;
						emptyCellAppearance.BackColor2 = SystemColors.ControlLight;
						emptyCellAppearance.BackHatchStyle = BackHatchStyle.DiagonalCross;
					}
					cell.Appearance = emptyCellAppearance;
				}
			}
		}

		/// <summary>
		/// Sends a final progress update unless the export was cancelled, treating CurrentRowIndex
		/// minus one as the number of rows written.
		/// </summary>
		private void gridExcelExporter_EndExport(object sender, EndExportEventArgs e)
		{
			if (!e.Canceled)
			{
				int rowCount = e.CurrentRowIndex - 1;
				progressDialog.ProgressText =
					string.Format(progressTextFormat, rowCount, exportRowCount);
				if (rowCount != 0)
				{
					progressDialog.ProgressPercent = (int)(((double)rowCount / (double)exportRowCount) * 100);
				}
				else
				{
					progressDialog.ProgressPercent = 0;
				}
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Updates progress when the count is a multiple of 10, which includes 0 on the first row,
		/// and forwards the dialog's Cancel to the exporter through e.Cancel.
		/// </summary>
		private void gridExcelExporter_RowExporting(object sender, RowExportingEventArgs e)
		{
			int rowCount = e.CurrentRowIndex - 1;
			if (rowCount % 10 == 0)
			{
				progressDialog.ProgressText =
					string.Format(progressTextFormat, rowCount, exportRowCount);
				if (rowCount != 0)
				{
					progressDialog.ProgressPercent = (int)(((double)rowCount / (double)exportRowCount) * 100);
				}
				else
				{
					progressDialog.ProgressPercent = 0;
				}
				Application.DoEvents();
			}

			if (progressDialog.Cancel)
			{
				e.Cancel = true;
			}
		}

		private delegate void LoadDataToExecutionPlanDelegate();
		/// <summary>
		/// Re-posts itself to the UI thread when needed. It clears the diagram and adds the table
		/// only if it is a DataTableEx with estimated execution plan columns, so any other source
		/// leaves the diagram empty.
		/// </summary>
		private void LoadDataToExecutionPlan()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new LoadDataToExecutionPlanDelegate(LoadDataToExecutionPlan));
				return;
			}

			executionPlan.Items.Clear();
			if (DataSource is DataTableEx)
			{
				DataTableEx dt = DataSource as DataTableEx;
				if (dt.HasEstimatedExecutionPlanColumns)
				{
					executionPlan.Add(dt);
					executionPlan.UpdateFromItems();
				}
			}
		}

		/// <summary>
		/// Messages, script groups, save-results groups, script data sets and plain strings open in
		/// the text view. An AggregatedDataTableEx flagged as an execution plan opens as a diagram,
		/// and everything else, including null, opens in the grid. The load below is harmless if
		/// DisplayStyle already loaded the view, because the loaded flags stop a second fill.
		/// </summary>
		private void LoadDataToDefaultControl()
		{
			ResultDataDisplayStyle resultDataDisplayStyle =
				ResultDataDisplayStyle.Grid;
			if (DataSource is DataMessageExCollection)
			{
				resultDataDisplayStyle = ResultDataDisplayStyle.Editor;
			}
			else if (DataSource is AggregatedDataTableEx)
			{
				AggregatedDataTableEx dt = DataSource as AggregatedDataTableEx;
				if (dt.IsExecutionPlan)
				{
					resultDataDisplayStyle = ResultDataDisplayStyle.ExecutionPlan;
				}
			}
			else if (DataSource is ScriptDataGroupEx)
			{
				resultDataDisplayStyle = ResultDataDisplayStyle.Editor;
			}
			else if (DataSource is SaveResultsDataGroupEx)
			{
				resultDataDisplayStyle = ResultDataDisplayStyle.Editor;
			}
			else if (DataSource is ScriptDataSetEx)
			{
				resultDataDisplayStyle = ResultDataDisplayStyle.Editor;
			}
			else if (DataSource is string)
			{
				resultDataDisplayStyle = ResultDataDisplayStyle.Editor;
			}

			DisplayStyle = resultDataDisplayStyle;
			LoadDataToVisibleControl(true);
		}

		private delegate void LoadDataToGridDelegate();
		/// <summary>
		/// Binds the grid, makes each band select cells on click and moves some columns to the
		/// front, then applies the saved layout if there is one. Any failure is logged and leaves
		/// the grid as far as it got.
		/// </summary>
		private void LoadDataToGrid()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new LoadDataToGridDelegate(LoadDataToGrid));
				return;
			}

			using (new WaitCursor())
			{
				try
				{
					grid.DataSource = DataSource;
					foreach (UltraGridBand band in grid.DisplayLayout.Bands)
					{
						band.Override.CellClickAction = CellClickAction.CellSelect;
						DataTableEx dt = DataSource as DataTableEx;
						if (dt != null)
						{
							// Walks from the last column to the first, moving each
							// FakeDataColumnEx to position 0, so the moved columns keep their
							// relative order. For fake columns A at 0 and C at 2: C moves first
							// (C, A, B), then A (A, C, B). The grid column at each index is taken
							// to match the table column at that index; failures are ignored.
							for (int index = dt.Columns.Count - 1; index >= 0; index--)
							{
								try
								{
									DataColumnEx column = dt.Columns[index];
									if (column is FakeDataColumnEx)
									{
										band.Columns[index].Header.VisiblePosition = 0;
									}
								}
								catch (Exception)
								{
								}
							}
						}
						else
						{
							// Sources that are not a DataTableEx get ContainerDatabase moved to
							// the front, then ContainerServer, so ContainerServer ends up first. A
							// band without either column throws, and that throw is ignored.
							try
							{
								band.Columns["ContainerDatabase"].Header.VisiblePosition = 0;
							}
							catch (Exception)
							{
							}
							try
							{
								band.Columns["ContainerServer"].Header.VisiblePosition = 0;
							}
							catch (Exception)
							{
							}
						}
					}

					if (DataLayout != null)
					{
						// The saved layout is applied last so that it can override the column
						// moves above.
						SetGridLayout(DataLayout.GridLayout);
					}
					return;
				}
				catch (Exception ex)
				{
					Lawg.Error(log, ex);
				}
			}
		}

		private delegate void LoadDataToVisibleControlDelegate(bool asynchronous);
		private void LoadDataToVisibleControl(bool asynchronous)
		{
			// A control whose window was never made (or is gone, as its window closes) has no
			// message loop to post to, so it loads at once.
			if ((asynchronous && IsHandleCreated) || InvokeRequired)
			{
				// Re-posts itself with false, so the posted call does the work instead of posting
				// again.
				BeginInvoke(
					new LoadDataToVisibleControlDelegate(LoadDataToVisibleControl),
						new object[] { false });
				return;
			}

			// The control may have been disposed between the post and its delivery.
			if (IsDisposed)
			{
				return;
			}

			// With no data source nothing is loaded, and the loaded flags stay false.
			if (DataSource != null)
			{
				if (ResultDataDisplayStyle.Grid == DisplayStyle)
				{
					if (!loadedGrid)
					{
						LoadDataToGrid();
						loadedGrid = true;
					}
				}
				else if (ResultDataDisplayStyle.Editor == DisplayStyle)
				{
					if (!loadedEditor)
					{
						editor.DocumentText = string.Empty;
						editor.EditManager = null;
						// The double-click handler is always removed first and re-added only for
						// message lists, so it is never attached twice; removing a handler that is
						// not attached does nothing.
						editor.SyntaxEditor.ViewMouseDown -=
							new EditorViewMouseEventHandler(SyntaxEditor_ViewMouseDown);

						// A table shows as fixed-width text under the table edit manager.
						if (DataSource is DataTableEx)
						{
							DataTableEx dt = DataSource as DataTableEx;
							StringBuilder sb = new StringBuilder();
							AddTableToStringBuilder(sb, dt);
							editor.EditManager = new TableResultEditManager();
							editor.DocumentText = sb.ToString();
						}
						else if (DataSource is DataMessageExCollection)
						{
							// Messages are written one per line, and double-clicking a message
							// that names a line raises NavigateToLine.
							DataMessageExCollection messages = DataSource as DataMessageExCollection;
							StringBuilder sb = new StringBuilder();
							foreach (DataMessageEx message in messages)
							{
								sb.Append(message.ToString());
								sb.Append("\r\n");
							}
							editor.EditManager = new MessageResultEditManager();
							editor.DocumentText = sb.ToString();
							editor.SyntaxEditor.ViewMouseDown +=
								new EditorViewMouseEventHandler(SyntaxEditor_ViewMouseDown);
						}
						else if (DataSource is ScriptDataGroupEx)
						{
							// Script-like sources use the SQL edit manager with parsing turned
							// off, since the text is only displayed.
							BaseEditManager em = new PeltaVik.UI.Editor.MsSql.v2000.MsSql2000EditManager();
							em.ParsingEnabled = false;
							editor.EditManager = em;
							ScriptDataGroupEx dg =
								DataSource as ScriptDataGroupEx;
							// The group's OriginalText is preferred; Text is used only when
							// OriginalText is null or empty.
							if (!string.IsNullOrEmpty(dg.OriginalText))
							{
								editor.DocumentText = dg.OriginalText;
							}
							else
							{
								editor.DocumentText = dg.Text;
							}
						}
						else if (DataSource is SaveResultsDataGroupEx)
						{
							BaseEditManager em = new PeltaVik.UI.Editor.MsSql.v2000.MsSql2000EditManager();
							em.ParsingEnabled = false;
							editor.EditManager = em;
							SaveResultsDataGroupEx dg =
								DataSource as SaveResultsDataGroupEx;
							editor.DocumentText = dg.Text;
						}
						else if (DataSource is ScriptDataSetEx)
						{
							BaseEditManager em = new PeltaVik.UI.Editor.MsSql.v2000.MsSql2000EditManager();
							em.ParsingEnabled = false;
							editor.EditManager = em;
							ScriptDataSetEx ds =
								DataSource as ScriptDataSetEx;
							editor.DocumentText = ds.Text;
						}
						else if (DataSource is string)
						{
							BaseEditManager em = new PeltaVik.UI.Editor.MsSql.v2000.MsSql2000EditManager();
							em.ParsingEnabled = false;
							editor.EditManager = em;
							editor.DocumentText = DataSource.ToString();
						}

						// The flag is set even for source types with no branch above, which leaves
						// the editor empty until the layout changes.
						loadedEditor = true;
					}
				}
				else if (ResultDataDisplayStyle.ExecutionPlan == DisplayStyle)
				{
					if (!loadedExecutionPlan)
					{
						LoadDataToExecutionPlan();
						loadedExecutionPlan = true;
					}
				}
			}
		}

		/// <summary>
		/// Copies grid selections through UltraGridClipboardEx and editor selections through the
		/// editor; the diagram view copies nothing.
		/// </summary>
		[UltraToolHandler("editCopy")]
		public void OnEditCopy(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.Grid == DisplayStyle)
			{
				PeltaVik.UI.UltraGridExs.UltraGridClipboardEx clip =
					new PeltaVik.UI.UltraGridExs.UltraGridClipboardEx();
				clip.Copy(grid);
			}
			else if (ResultDataDisplayStyle.Editor == DisplayStyle)
			{
				editor.SyntaxEditor.SelectedView.CopyToClipboard();
			}
		}

		/// <summary>
		/// Starts a search seeded with the editor's selected text; it does nothing outside the text
		/// view.
		/// </summary>
		[UltraToolHandler("editFindAndReplaceFind")]
		public void OnEditFindReplaceFind(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.Editor == DisplayStyle)
			{
				FindReplaceManager.Instance.Find(editorFindReplaceHandler.GetSelectedText());
			}
		}

		/// <summary>
		/// In the grid, selects each top-level row inside BeginUpdate and EndUpdate so the grid
		/// redraws once. In the editor, SelectAll can scroll the view, so the first visible line is
		/// saved and restored.
		/// </summary>
		[UltraToolHandler("editSelectAll")]
		public void OnEditSelectAll(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.Grid == DisplayStyle)
			{
				grid.BeginUpdate();
				try
				{
					foreach (UltraGridRow row in grid.Rows)
					{
						row.Selected = true;
					}
				}
				finally
				{
					grid.EndUpdate();
				}
			}
			else if (ResultDataDisplayStyle.Editor == DisplayStyle)
			{
				int index = editor.SyntaxEditor.SelectedView.FirstVisibleDisplayLineIndex;
				editor.SyntaxEditor.SelectedView.Selection.SelectAll();
				editor.SyntaxEditor.SelectedView.FirstVisibleDisplayLineIndex = index;
			}
		}

		/// <summary>
		/// Returns silently when no rows pass the filters. Otherwise the dialog is created before
		/// the export is posted; the posted ExportToCSV runs once ShowDialog's modal loop pumps
		/// messages, and the field is cleared after the dialog closes.
		/// </summary>
		[UltraToolHandler("fileExportToCSV")]
		public void OnFileExportToCSV(ToolClickEventArgs e)
		{
			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (exportRowCount == 0)
			{
				return;
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = "csv";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.FileName = DefaultFileNameBaseResolved + ".csv";
			saveFileDialog.Filter = "Comma Separated Values (*.csv)|*.csv|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.RestoreDirectory = false;

			if (DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				try
				{
					progressDialog = new ExportProgressDialog();
					progressDialog.ProgressText =
						string.Format(progressTextFormat, 0, exportRowCount);
					BeginInvoke(
						new System.Threading.WaitCallback(ExportToCSV), saveFileDialog.FileName);
					progressDialog.ShowDialog(this);
				}
				finally
				{
					progressDialog = null;
				}
			}
		}

		/// <summary>
		/// The table dialog supplies the connection, table name and drop choice; the table name
		/// starts as the resolved file name base.
		/// </summary>
		[UltraToolHandler("fileExportToDB")]
		public void OnFileExportToDB(ToolClickEventArgs e)
		{
			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (exportRowCount == 0)
			{
				return;
			}

			ExportToTableDialog dialog = new ExportToTableDialog();
			dialog.TableName = DefaultFileNameBaseResolved;
			if (DialogResult.OK == dialog.ShowDialog(this))
			{
				try
				{
					progressDialog = new ExportProgressDialog();
					progressDialog.ProgressText =
						string.Format(progressTextFormat, 0, exportRowCount);
					BeginInvoke(
						new System.Threading.WaitCallback(ExportToDB),
							new ExportToDBData(
								dialog.ConnectionProperties,
								dialog.TableName,
								dialog.DropTable));

					progressDialog.ShowDialog(this);
				}
				finally
				{
					progressDialog = null;
				}
			}
		}

		/// <summary>
		/// 0x00010000 is 65536 rows, the row limit the warning names for .xls files. Above it the
		/// user may stop; continuing caps exportRowCount at 65536, so the progress reaches 100
		/// percent when the exporter truncates.
		/// </summary>
		[UltraToolHandler("fileExportToXLS")]
		public void OnFileExportToXLS(ToolClickEventArgs e)
		{
			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (exportRowCount == 0)
			{
				return;
			}

			if (exportRowCount >= 0x00010000)
			{
				string message = string.Format("The number of rows being exported exceeds the maximum number of rows supported by Excel. The data will be truncated to {0} rows.\r\nWould you like to continue?",
					0x00010000);
				DialogResult result = MessageBox.Show(
					this,
					message,
					"Combine",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning);
				if (DialogResult.No == result)
				{
					return;
				}
				exportRowCount = 0x00010000;
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = "xls";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.FileName = DefaultFileNameBaseResolved + ".xls";
			saveFileDialog.Filter = "Excel Files (*.xls)|*.xls|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.RestoreDirectory = false;

			if (DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				try
				{
					progressDialog = new ExportProgressDialog();
					progressDialog.ProgressText =
						string.Format(progressTextFormat, 0, exportRowCount);
					BeginInvoke(
						new System.Threading.WaitCallback(ExportToXLS), saveFileDialog.FileName);
					progressDialog.ShowDialog(this);
				}
				finally
				{
					progressDialog = null;
				}
			}
		}

		/// <summary>
		/// Same flow as the CSV export, with an .xml file and ExportToXML as the posted export.
		/// </summary>
		[UltraToolHandler("fileExportToXML")]
		public void OnFileExportToXML(ToolClickEventArgs e)
		{
			exportRowCount = grid.DisplayLayout.Rows.FilteredInNonGroupByRowCount;
			if (exportRowCount == 0)
			{
				return;
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;
			saveFileDialog.DefaultExt = "xml";
			saveFileDialog.DereferenceLinks = true;
			saveFileDialog.FileName = DefaultFileNameBaseResolved + ".xml";
			saveFileDialog.Filter = "XML File (*.xml)|*.xml|All files (*.*)|*.*";
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.RestoreDirectory = false;

			if (DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				try
				{
					progressDialog = new ExportProgressDialog();
					progressDialog.ProgressText =
						string.Format(progressTextFormat, 0, exportRowCount);
					BeginInvoke(
						new System.Threading.WaitCallback(ExportToXML), saveFileDialog.FileName);
					progressDialog.ShowDialog(this);
				}
				finally
				{
					progressDialog = null;
				}
			}
		}

		/// <summary>
		/// Forwards the save request to the nearest ResultControl ancestor; without one the click
		/// does nothing.
		/// </summary>
		[UltraToolHandler("fileSave")]
		public void OnFileSave(ToolClickEventArgs e)
		{
			for (Control control = Parent;
				control != null;
				control = control.Parent)
			{
				if (control is ResultControl)
				{
					ResultControl ctrl = control as ResultControl;
					ctrl.OnFileSave(e);
					return;
				}
			}
		}

		/// <summary>
		/// On first load, shows the control for the current style and refreshes tools
		/// synchronously, because the handle now exists.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ChangeVisibleControl();
			UpdateTools(false);
		}

		/// <summary>
		/// The view buttons form an option set that does not allow all buttons up. A checked click
		/// switches the view; an unchecking click by the user is undone so that the current view
		/// stays selected, unless UpdateViewTools is the one clearing it.
		/// </summary>
		[UltraToolHandler("viewAsDiagram")]
		public void OnViewAsDiagram(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					DisplayStyle = ResultDataDisplayStyle.ExecutionPlan;
				}
				else if (!insideUpdateViewTools)
				{
					tool.Checked = true;
				}
			}
		}

		[UltraToolHandler("viewAsGrid")]
		public void OnViewAsGrid(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					DisplayStyle = ResultDataDisplayStyle.Grid;
				}
				else if (!insideUpdateViewTools)
				{
					tool.Checked = true;
				}
			}
		}

		[UltraToolHandler("viewAsText")]
		public void OnViewAsText(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					DisplayStyle = ResultDataDisplayStyle.Editor;
				}
				else if (!insideUpdateViewTools)
				{
					tool.Checked = true;
				}
			}
		}

		/// <summary>
		/// Header-icon filtering and the filter row exclude each other: checking one unchecks the
		/// other under the re-entry guard. Unchecking clears band 0's filters, so hidden rows
		/// reappear, and turns filtering off.
		/// </summary>
		[UltraToolHandler("viewFilterInColumns")]
		public void OnViewFilterInColumns(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (!inViewFilterChange)
				{
					inViewFilterChange = true;
					try
					{
						if (tool.Checked)
						{
							StateButtonTool tool2 = toolbarsManager.Tools["viewFilterRow"] as StateButtonTool;
							if (tool2 != null)
							{
								tool2.Checked = false;
							}
							grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
							grid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;
							grid.Refresh();
						}
						else
						{
							if (grid.DisplayLayout.Bands.Count != 0)
							{
								grid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
							}
							grid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;
							grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
							grid.Refresh();
						}
					}
					finally
					{
						inViewFilterChange = false;
					}
				}
			}
		}

		/// <summary>
		/// Counterpart of OnViewFilterInColumns; it selects the filter row instead of header icons.
		/// </summary>
		[UltraToolHandler("viewFilterRow")]
		public void OnViewFilterRow(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (!inViewFilterChange)
				{
					inViewFilterChange = true;
					try
					{
						if (tool.Checked)
						{
							StateButtonTool tool2 = toolbarsManager.Tools["viewFilterInColumns"] as StateButtonTool;
							if (tool2 != null)
							{
								tool2.Checked = false;
							}
							grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
							grid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
							grid.Refresh();
						}
						else
						{
							grid.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
							grid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;
							grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
							grid.Refresh();
						}
					}
					finally
					{
						inViewFilterChange = false;
					}
				}
			}
		}

		/// <summary>
		/// Turning fixed headers off first unfixes every header in band 0, so no column stays
		/// pinned.
		/// </summary>
		[UltraToolHandler("viewFixedColumnIndicators")]
		public void OnViewFixedColumnIndicators(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					grid.DisplayLayout.UseFixedHeaders = true;
				}
				else
				{
					if (grid.DisplayLayout.Bands.Count != 0)
					{
						grid.DisplayLayout.Bands[0].UnfixAllHeaders();
					}
					grid.DisplayLayout.UseFixedHeaders = false;
				}
			}
		}

		/// <summary>
		/// Turning the indicators off also releases every fixed row.
		/// </summary>
		[UltraToolHandler("viewFixedRowIndicators")]
		public void OnViewRowColumnIndicators(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					grid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.Button;
				}
				else
				{
					grid.DisplayLayout.Rows.FixedRows.Clear();
					grid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.None;
				}
			}
		}

		/// <summary>
		/// Checked means a header click sorts, with multi-column sorting; unchecked means a header
		/// click selects the column.
		/// </summary>
		[UltraToolHandler("viewGridHeaderSortMode")]
		public void OnViewGridHeaderSortMode(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
				}
				else
				{
					grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
				}
			}
		}

		/// <summary>
		/// The group-by box is shown by switching the band view style to OutlookGroupBy.
		/// </summary>
		[UltraToolHandler("viewGroupBy")]
		public void OnViewGroupBy(ToolClickEventArgs e)
		{
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null)
			{
				if (tool.Checked)
				{
					grid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
				}
				else
				{
					grid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
				}
			}
		}

		/// <summary>
		/// Works only in grid view. Discarding the saved layout before rebinding makes
		/// LoadDataToGrid reach SetGridLayout with null, which applies the defaults.
		/// </summary>
		[UltraToolHandler("viewResetLayout")]
		public void OnViewResetLayout(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.Grid != DisplayStyle)
			{
				return;
			}
			if (DataLayout != null)
			{
				DataLayout.GridLayout = null;
			}
			grid.DataSource = null;
			LoadDataToGrid();
			UpdateTools(true);
		}

		/// <summary>
		/// Zoom presets act only in diagram view and only when the button is checked; the trackbar
		/// is moved to match.
		/// </summary>
		[UltraToolHandler("viewZoom75")]
		public void OnViewZoom75(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.ExecutionPlan != DisplayStyle)
			{
				return;
			}
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null &&
				tool.Checked)
			{
				executionPlan.Zoom = 0.75f;
				zoomTrackBar.Value = 75;
			}
		}

		[UltraToolHandler("viewZoom100")]
		public void OnViewZoom100(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.ExecutionPlan != DisplayStyle)
			{
				return;
			}
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null &&
				tool.Checked)
			{
				executionPlan.Zoom = 1f;
				zoomTrackBar.Value = 100;
			}
		}

		[UltraToolHandler("viewZoom125")]
		public void OnViewZoom125(ToolClickEventArgs e)
		{
			if (ResultDataDisplayStyle.ExecutionPlan != DisplayStyle)
			{
				return;
			}
			StateButtonTool tool = e.Tool as StateButtonTool;
			if (tool != null &&
				tool.Checked)
			{
				executionPlan.Zoom = 1.25f;
				zoomTrackBar.Value = 125;
			}
		}

		/// <summary>
		/// Clears the layout, which reloads the default view for no data, then empties the file
		/// name base and returns to the grid view.
		/// </summary>
		public virtual void Reset()
		{
			ResetDataLayout();
			ResetDefaultFileNameBase();
			ResetDisplayStyle();
		}

		public void ResetDataLayout()
		{
			DataLayout = null;
		}

		public virtual void ResetDefaultFileNameBase()
		{
			DefaultFileNameBase = string.Empty;
		}

		public void ResetDisplayStyle()
		{
			DisplayStyle = ResultDataDisplayStyle.Grid;
		}

		/// <summary>
		/// A null or empty layout restores the defaults: vertical bands, filtering off, no fixed
		/// rows or fixed headers. Otherwise the saved layout is loaded, but the current
		/// header-click action is kept so the sort-mode toggle is not overridden. Load errors are
		/// ignored, and EndUpdate always pairs with BeginUpdate.
		/// </summary>
		private void SetGridLayout(byte[] layout)
		{
			if (layout == null ||
				layout.Length == 0)
			{
				grid.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
				grid.DisplayLayout.Override.FilterUIType = FilterUIType.HeaderIcons;
				grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
				grid.DisplayLayout.Override.FixedRowIndicator = FixedRowIndicator.None;
				grid.DisplayLayout.UseFixedHeaders = false;
			}
			else
			{
				MemoryStream ms = null;
				grid.BeginUpdate();
				try
				{
					HeaderClickAction headerClickAction = grid.DisplayLayout.Override.HeaderClickAction;
					ms = new MemoryStream(layout);
					grid.DisplayLayout.Load(ms);
					grid.DisplayLayout.Override.HeaderClickAction = headerClickAction;
				}
				catch (Exception)
				{
				}
				finally
				{
					grid.EndUpdate();
					if (ms != null)
					{
						ms.Close();
					}
				}
			}
		}

		/// <summary>
		/// True when any property differs from its reset value; of these, only DefaultFileNameBase
		/// and DisplayStyle can report true.
		/// </summary>
		public virtual bool ShouldSerialize()
		{
			return ShouldSerializeDataLayout() ||
				ShouldSerializeDataSource() ||
				ShouldSerializeDefaultFileNameBase() ||
				ShouldSerializeDefaultFileNameBaseResolved() ||
				ShouldSerializeDisplayStyle();
		}

		public bool ShouldSerializeDataLayout()
		{
			return false;
		}

		public bool ShouldSerializeDataSource()
		{
			return false;
		}

		/// <summary>
		/// Reports true whenever the value differs from the empty string that
		/// ResetDefaultFileNameBase sets, null included.
		/// </summary>
		public virtual bool ShouldSerializeDefaultFileNameBase()
		{
			return DefaultFileNameBase == null ||
				DefaultFileNameBase.Length != 0;
		}

		public virtual bool ShouldSerializeDefaultFileNameBaseResolved()
		{
			return false;
		}

		/// <summary>
		/// Grid is the reset value, so only the text and diagram views are worth serializing.
		/// </summary>
		public bool ShouldSerializeDisplayStyle()
		{
			return ResultDataDisplayStyle.Grid != DisplayStyle;
		}

		private void ShowExportError(string text, Exception ex)
		{
			// The export runs on the thread of this control's window; a call from another thread
			// shows the box there too, so that no window of the dialog is made on that thread.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(delegate { ShowExportError(text, ex); }));
				return;
			}
			// The message box is owned by the progress dialog while it is open, and by the parent
			// form otherwise.
			Form form = progressDialog ?? ParentForm;

			// Without an exception a plain message is shown instead of the exception handling
			// path.
			if (ex != null)
			{
				Lawg.StdExceptionProcessing(text,
					this, form, log, ex);
			}
			else
			{
				Lawg.StdCombineMessage( text,
					this, form);
			}
		}

		private delegate void ShowExportErrorDelegate(string text);

		private delegate void uiDelegate(object state);

		/// <summary>
		/// On a left double-click over a token that yields a line number, NavigateToLine is raised,
		/// the editor's own double-click handling is cancelled and the whole line is selected
		/// instead. Failures are ignored, leaving the default double-click.
		/// </summary>
		private void SyntaxEditor_ViewMouseDown(object sender,
			EditorViewMouseEventArgs e)
		{
			if (MouseButtons.Left == e.Button &&
				2 == e.Clicks)
			{
				IToken token = e.HitTestResult.Token;
				if (token != null)
				{
					try
					{
						if (OnNavigateToLine(token, true))
						{
							e.ResetClickCount = true;
							e.Cancel = true;
							editor.SelectLineAtOffset(token.StartOffset);
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private void toolbarsManager_ToolClick(object sender,
			Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			HandleToolClick(e);
		}

		/// <summary>
		/// Always posts the refresh and reports success.
		/// </summary>
		public override bool UpdateTools()
		{
			UpdateTools(true);
			return true;
		}

		private delegate void UpdateToolsDelegate(bool asynchronous);
		/// <summary>
		/// Uses the same posting pattern as LoadDataToVisibleControl. It refreshes the base tools
		/// and then the view tools inside one ToolManager update batch.
		/// </summary>
		public void UpdateTools(bool asynchronous)
		{
			if ((asynchronous && IsHandleCreated) || InvokeRequired)
			{
				BeginInvoke(
					new UpdateToolsDelegate(UpdateTools),
						new object[] { false });
				return;
			}

			if (IsDisposed)
			{
				return;
			}

			base.UpdateTools();
			ToolManager tm = ToolManager.Instance;
			tm.BeginUpdate();
			try
			{
				UpdateViewTools(false);
			}
			finally
			{
				tm.EndUpdate();
			}
		}

		private delegate void UpdateViewToolsDelegate(bool asynchronous);
		/// <summary>
		/// Derives each tool's state from the data source type, DisplayStyle and the grid's current
		/// settings. A view button is enabled when the data can be shown that way and checked only
		/// when that view is current and allowed, so with no data every view button is off.
		/// </summary>
		public void UpdateViewTools(bool asynchronous)
		{
			if ((asynchronous && IsHandleCreated) || InvokeRequired)
			{
				BeginInvoke(
					new UpdateViewToolsDelegate(UpdateViewTools),
					new object[] { false });
				return;
			}

			if (IsDisposed)
			{
				return;
			}

			ToolManager tm = ToolManager.Instance;
			tm.BeginUpdate();
			insideUpdateViewTools = true;

			try
			{
				bool viewAsEditor =
					ResultDataDisplayStyle.Editor == DisplayStyle;
				bool viewAsExecutionPlan =
					ResultDataDisplayStyle.ExecutionPlan == DisplayStyle;
				bool viewAsGrid =
					ResultDataDisplayStyle.Grid == DisplayStyle;
				bool viewHasEditor = false;
				bool viewHasExecutionPlan = false;
				bool viewHasGrid = false;

				// With no data, nothing is marked current, so every grid, export and zoom tool is
				// disabled as well.
				if (DataSource == null)
				{
					viewAsEditor = false;
					viewAsExecutionPlan = false;
					viewAsGrid = false;
				}
				else if (DataSource is ScriptDataGroupEx)
				{
					viewHasEditor = true;
					viewHasExecutionPlan = false;
					viewHasGrid = false;
				}
				else if (DataSource is SaveResultsDataGroupEx)
				{
					viewHasEditor = true;
					viewHasExecutionPlan = false;
					viewHasGrid = false;
				}
				else if (DataSource is ScriptDataSetEx)
				{
					viewHasEditor = true;
					viewHasExecutionPlan = false;
					viewHasGrid = false;
				}
				else if (DataSource is string)
				{
					viewHasEditor = true;
					viewHasExecutionPlan = false;
					viewHasGrid = false;
				}
				else
				{
					// Table-like data allows both grid and text; the diagram is allowed only for
					// an aggregated table flagged as an execution plan.
					if (DataSource is AggregatedDataTableEx)
					{
						AggregatedDataTableEx dataTable = DataSource as AggregatedDataTableEx;
						if (dataTable.IsExecutionPlan)
						{
							viewHasExecutionPlan = true;
						}
					}
					viewHasEditor = true;
					viewHasGrid = true;
				}

				tm.SetToolChecked("viewAsDiagram",
					viewAsExecutionPlan && viewHasExecutionPlan,
					toolbarsManager, false);
				tm.SetToolEnabled("viewAsDiagram",
					viewHasExecutionPlan,
					toolbarsManager, false);
				tm.SetToolChecked("viewAsGrid",
					viewAsGrid && viewHasGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("viewAsGrid",
					viewHasGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewAsText",
					viewAsEditor && viewHasEditor,
					toolbarsManager, false);
				tm.SetToolEnabled("viewAsText",
					viewHasEditor,
					toolbarsManager, false);
				tm.SetToolChecked("editCopy",
					viewAsEditor || viewAsGrid,
					toolbarsManager);

				// Grid Tools
				bool groupBy;
				bool viewFilterRow;
				bool viewFilterInColumns;
				bool viewFixedRowIndicators;
				bool viewFixedColumnIndicators;
				bool viewHeaderSortMode;

				groupBy = ViewStyleBand.OutlookGroupBy ==
					grid.DisplayLayout.ViewStyleBand;

				viewFilterRow = false;
				viewFilterInColumns = false;
				// The filter buttons show as checked only while filtering is on, and then by which
				// filter interface is active.
				if (Infragistics.Win.DefaultableBoolean.True == grid.DisplayLayout.Override.AllowRowFiltering)
				{
					viewFilterRow =
						(FilterUIType.FilterRow == grid.DisplayLayout.Override.FilterUIType);
					viewFilterInColumns =
						(FilterUIType.HeaderIcons == grid.DisplayLayout.Override.FilterUIType);
				}

				viewFixedRowIndicators =
				    FixedRowIndicator.Button ==
						grid.DisplayLayout.Override.FixedRowIndicator;
				viewFixedColumnIndicators =
					grid.DisplayLayout.UseFixedHeaders;
				// Any header action other than Select counts as sort mode.
				viewHeaderSortMode = HeaderClickAction.Select !=
					grid.DisplayLayout.Override.HeaderClickAction;

				tm.SetToolEnabled("viewGroupBy",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewGroupBy",
					groupBy,
					toolbarsManager, false);

				tm.SetToolEnabled("viewFilterPopup",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("viewFilterRow",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewFilterRow",
					viewFilterRow,
					toolbarsManager, false);
				tm.SetToolEnabled("viewFilterInColumns",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewFilterInColumns",
					viewFilterInColumns,
					toolbarsManager, false);

				tm.SetToolEnabled("viewFixedIndicatorsPopup",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("viewFixedRowIndicators",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewFixedRowIndicators",
					viewFixedRowIndicators,
					toolbarsManager, false);
				tm.SetToolEnabled("viewFixedColumnIndicators",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewFixedColumnIndicators",
					viewFixedColumnIndicators,
					toolbarsManager, false);

				tm.SetToolEnabled("viewGridHeaderSortMode",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolChecked("viewGridHeaderSortMode",
					viewHeaderSortMode,
					toolbarsManager, false);

				tm.SetToolChecked("viewResetLayout",
					viewAsGrid,
					toolbarsManager, false);

				tm.SetToolEnabled("fileExport",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("fileExportToDB",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("fileExportToCSV",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("fileExportToXML",
					viewAsGrid,
					toolbarsManager, false);
				tm.SetToolEnabled("fileExportToXLS",
					viewAsGrid,
					toolbarsManager, false);

				tm.SetToolEnabled("viewZoomPopup",
					viewAsExecutionPlan,
					toolbarsManager);
				tm.SetToolEnabled("viewZoom75",
					viewAsExecutionPlan,
					toolbarsManager);
				tm.SetToolEnabled("viewZoom100",
					viewAsExecutionPlan,
					toolbarsManager);
				tm.SetToolEnabled("viewZoom125",
					viewAsExecutionPlan,
					toolbarsManager);
				zoomTrackBar.Enabled = viewAsExecutionPlan;
				// The exact float comparisons match because zoom values come from these literals
				// or from trackbar/100: 75/100 gives exactly 0.75 and checks viewZoom75, while a
				// trackbar value of 150 gives 1.5 and leaves all three unchecked.
				if (0.75f == executionPlan.Zoom)
				{
					tm.SetToolChecked("viewZoom75", true, toolbarsManager);
				}
				else if (1f == executionPlan.Zoom)
				{
					tm.SetToolChecked("viewZoom100", true, toolbarsManager);
				}
				else if (1.25f == executionPlan.Zoom)
				{
					tm.SetToolChecked("viewZoom125", true, toolbarsManager);
				}
				else
				{
					tm.SetToolChecked("viewZoom75", false, toolbarsManager);
					tm.SetToolChecked("viewZoom100", false, toolbarsManager);
					tm.SetToolChecked("viewZoom125", false, toolbarsManager);
				}
			}
			finally
			{
				insideUpdateViewTools = false;
				tm.EndUpdate();
			}
		}

		/// <summary>
		/// Maps the trackbar's 50 to 200 onto a zoom of 0.5 to 2.0, so 150 gives 1.5. It is ignored
		/// outside diagram view, and the tools are then refreshed so the preset checks follow.
		/// </summary>
		private void zoomTrackBar_Scroll(object sender, EventArgs e)
		{
			if (ResultDataDisplayStyle.ExecutionPlan != DisplayStyle)
			{
				return;
			}
			executionPlan.Zoom = ((float)zoomTrackBar.Value) / 100;
			UpdateViewTools(true);
		}

		#region IFindReplaceHandler Members

		/// <summary>
		/// Searches only in the text view and reports NotSupported everywhere else.
		/// </summary>
		public FindReplaceResult Find(FindReplaceDirection direction)
		{
			if (ResultDataDisplayStyle.Editor == DisplayStyle)
			{
				return editorFindReplaceHandler.Find(direction);
			}
			return FindReplaceResult.NotSupported;
		}

		public string GetSelectedText()
		{
			if (ResultDataDisplayStyle.Editor == DisplayStyle)
			{
				return editorFindReplaceHandler.GetSelectedText();
			}
			return string.Empty;
		}

		/// <summary>
		/// The results document is read-only, so marking and replacing are never offered.
		/// </summary>
		public FindReplaceResult MarkAll()
		{
			return FindReplaceResult.NotSupported;
		}

		public FindReplaceResult Replace(FindReplaceDirection direction)
		{
			return FindReplaceResult.NotSupported;
		}

		public FindReplaceResult ReplaceAll()
		{
			return FindReplaceResult.NotSupported;
		}

		/// <summary>
		/// Options apply only in the text view; elsewhere this returns false without asking the
		/// editor handler.
		/// </summary>
		public bool UpdateOptions()
		{
			return (ResultDataDisplayStyle.Editor == DisplayStyle) &&
				editorFindReplaceHandler.UpdateOptions();
		}

		#endregion

		/// <summary>
		/// The delegate field is excluded from serialization; handlers receive the line number
		/// parsed from a message.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler<NavigateToLineEventArgs> NavigateToLine;
		protected virtual void OnNavigateToLine(
			NavigateToLineEventArgs e)
		{
			if (NavigateToLine != null)
			{
				NavigateToLine(this, e);
			}
		}

		protected virtual void OnNavigateToLine(
			int lineNumber)
		{
			NavigateToLineEventArgs e =
				new NavigateToLineEventArgs(lineNumber);

			OnNavigateToLine(e);
		}

		protected virtual bool OnNavigateToLine(
			IToken token, bool checkPrevious)
		{
			if (token == null)
			{
				return false;
			}

			try
			{
				string s = editor.SyntaxEditor.Document.GetTokenText(token);
				if (s != null)
				{
					if (s.Length > 0)
					{
						string seek = "Line ";
						int currentIndex = s.IndexOf(seek);
						if (-1 != currentIndex)
						{
							currentIndex += seek.Length;
							// A token that ends right after "Line " has no number to parse.
							if (currentIndex < s.Length)
							{
								string s2;
								int newIndex = s.IndexOf(' ', currentIndex);
								if (-1 != newIndex)
								{
									s2 = s.Substring(currentIndex, newIndex - currentIndex);
								}
								else
								{
									s2 = s.Substring(currentIndex);
								}

								int i = 0;
								if (int.TryParse(s2, out i))
								{
									OnNavigateToLine(i);
									return true;
								}
							}
						}
					}
				}

				if (checkPrevious)
				{
					TokenStream tokenStream =
						editor.SyntaxEditor.Document.GetTokenStream(token);

					IToken t = tokenStream.ReadReverse();
					while (t != null && t.IsWhitespace)
					{
						t = tokenStream.ReadReverse();
					}
					return OnNavigateToLine(t, false);
				}
			}
			catch (Exception)
			{
			}
			return false;
		}
	}
}
