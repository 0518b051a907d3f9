using System;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using PeltaVik.UI;
namespace PeltaVik.Combine
{
	partial class ChangeHistoryChildForm
	{
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.OptionSet optionSet1 = new Infragistics.Win.UltraWinToolbars.OptionSet("viewFilterLogicalOp");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("otherToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("queryExecute");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("queryCancelExecutingQuery");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("fileExport");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGroupBy", "");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterPopup");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFixedIndicatorsPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewShowColumnManager");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXLS");
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool39 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGroupBy", "");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterPopup");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool40 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool41 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterLogicalOpPopup");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool42 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool43 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFixedIndicatorsPopup");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool44 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool45 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool46 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool47 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool48 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool49 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterLogicalOpAnd", "viewFilterLogicalOp");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool50 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterLogicalOpOr", "viewFilterLogicalOp");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterLogicalOpPopup");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool51 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterLogicalOpAnd", "viewFilterLogicalOp");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool52 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterLogicalOpOr", "viewFilterLogicalOp");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("fileExport");
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToCSV");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXML");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXLS");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToCSV");
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileExportToXML");
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenDeploymentResults");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenDeploymentPackage");
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool10 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("deploymentGridContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenDeploymentPackage");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenDeploymentResults");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveAsDeploymentPackage");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveAsDeploymentResults");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterLogicalOpPopup");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool7 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("detailsGridContextMenu");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenScript");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenScriptAfterVariables");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool8 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewGridHeaderSortMode", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterInColumns", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFilterRow", "");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool13 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("viewFilterLogicalOpPopup");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedColumnIndicators", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool12 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewFixedRowIndicators", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewResetLayout");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveAsDeploymentPackage");
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveAsDeploymentResults");
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("queryCancelExecutingQuery");
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("queryExecute");
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewShowColumnManager");
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenScript");
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenScriptAfterVariables");
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel5 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel6 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar3 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("filterToolbar");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool1 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("viewDBFilter");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool2 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("viewDBFilter");
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeHistoryChildForm));
            this.executeProgress = new System.Windows.Forms.ProgressBar();
            this.toolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
            this.mainPanel = new System.Windows.Forms.Panel();
            this.gridsPanel = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.deploymentPanel = new System.Windows.Forms.Panel();
            this.deploymentPanel2 = new System.Windows.Forms.Panel();
            this.deploymentNoDataLabel = new Infragistics.Win.Misc.UltraLabel();
            this.deploymentGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.deploymentLabel = new Infragistics.Win.Misc.UltraLabel();
            this.detailsPanel = new System.Windows.Forms.Panel();
            this.detailPanel2 = new System.Windows.Forms.Panel();
            this.detailsNoDataLabel = new Infragistics.Win.Misc.UltraLabel();
            this.detailsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.detailsLabel = new Infragistics.Win.Misc.UltraLabel();
            this.changeHistoryDBFilterControl1 = new PeltaVik.Combine.ChangeHistoryDBFilterControl();
            this._mainPanel_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._mainPanel_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._mainPanel_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._mainPanel_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.gridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.filterToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._BaseForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.gridsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.deploymentPanel.SuspendLayout();
            this.deploymentPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deploymentGrid)).BeginInit();
            this.detailsPanel.SuspendLayout();
            this.detailPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.detailsGrid)).BeginInit();
            this.statusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.filterToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // executeProgress
            // 
            this.executeProgress.Location = new System.Drawing.Point(499, 4);
            this.executeProgress.Name = "executeProgress";
            this.executeProgress.Size = new System.Drawing.Size(98, 17);
            this.executeProgress.TabIndex = 1;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this.mainPanel;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.MdiMergeable = false;
            optionSet1.AllowAllUp = false;
            this.toolbarsManager.OptionSets.Add(optionSet1);
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            popupMenuTool1.InstanceProps.IsFirstInGroup = true;
            stateButtonTool1.InstanceProps.IsFirstInGroup = true;
            stateButtonTool2.InstanceProps.IsFirstInGroup = true;
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool25,
            buttonTool26,
            popupMenuTool1,
            stateButtonTool1,
            stateButtonTool2,
            popupMenuTool2,
            popupMenuTool3,
            buttonTool1,
            buttonTool2});
            ultraToolbar1.Settings.PaddingLeft = 3;
            ultraToolbar1.Text = "Other Toolbar";
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
            appearance36.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToXLS;
            buttonTool28.SharedProps.AppearancesSmall.Appearance = appearance36;
            buttonTool28.SharedProps.Caption = "Excel File";
            buttonTool28.SharedProps.Category = "File";
            buttonTool28.SharedProps.CustomizerCaption = "Export to Excel File";
            appearance10.Image = global::PeltaVik.Combine.Properties.Resources.viewGroupBy;
            stateButtonTool39.SharedProps.AppearancesSmall.Appearance = appearance10;
            stateButtonTool39.SharedProps.Caption = "Group By Box";
            stateButtonTool39.SharedProps.Category = "View";
            appearance11.Image = global::PeltaVik.Combine.Properties.Resources.viewFilter;
            popupMenuTool5.SharedProps.AppearancesSmall.Appearance = appearance11;
            popupMenuTool5.SharedProps.Caption = "Filter";
            popupMenuTool5.SharedProps.Category = "View";
            popupMenuTool5.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            popupMenuTool6.InstanceProps.IsFirstInGroup = true;
            popupMenuTool5.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool40,
            stateButtonTool41,
            popupMenuTool6});
            appearance12.Image = global::PeltaVik.Combine.Properties.Resources.viewFilterInColumns;
            stateButtonTool42.SharedProps.AppearancesSmall.Appearance = appearance12;
            stateButtonTool42.SharedProps.Caption = "Filter in Columns";
            stateButtonTool42.SharedProps.Category = "View";
            appearance13.Image = global::PeltaVik.Combine.Properties.Resources.viewFilterRow;
            stateButtonTool43.SharedProps.AppearancesSmall.Appearance = appearance13;
            stateButtonTool43.SharedProps.Caption = "Filter Row";
            stateButtonTool43.SharedProps.Category = "View";
            appearance14.Image = global::PeltaVik.Combine.Properties.Resources.viewFixedIndicators;
            popupMenuTool7.SharedProps.AppearancesSmall.Appearance = appearance14;
            popupMenuTool7.SharedProps.Caption = "Fixed Indicators";
            popupMenuTool7.SharedProps.Category = "View";
            popupMenuTool7.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            popupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool44,
            stateButtonTool45});
            appearance15.Image = global::PeltaVik.Combine.Properties.Resources.viewFixedColumnIndicators;
            stateButtonTool46.SharedProps.AppearancesSmall.Appearance = appearance15;
            stateButtonTool46.SharedProps.Caption = "Fixed Column Indicators";
            stateButtonTool46.SharedProps.Category = "View";
            appearance16.Image = global::PeltaVik.Combine.Properties.Resources.viewFixedRowIndicators;
            stateButtonTool47.SharedProps.AppearancesSmall.Appearance = appearance16;
            stateButtonTool47.SharedProps.Caption = "Fixed Row Indicators";
            stateButtonTool47.SharedProps.Category = "View";
            appearance17.Image = global::PeltaVik.Combine.Properties.Resources.viewResetLayout;
            buttonTool30.SharedProps.AppearancesSmall.Appearance = appearance17;
            buttonTool30.SharedProps.Caption = "Reset Layout";
            buttonTool30.SharedProps.Category = "View";
            appearance18.Image = global::PeltaVik.Combine.Properties.Resources.viewGridHeaderModeSort;
            stateButtonTool48.SharedProps.AppearancesSmall.Appearance = appearance18;
            stateButtonTool48.SharedProps.Caption = "Sort Mode";
            stateButtonTool48.SharedProps.Category = "View";
            stateButtonTool49.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool49.OptionSetKey = "viewFilterLogicalOp";
            stateButtonTool49.SharedProps.Caption = "And";
            stateButtonTool49.SharedProps.Category = "View";
            stateButtonTool49.SharedProps.CustomizerCaption = "Filter And";
            stateButtonTool50.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool50.OptionSetKey = "viewFilterLogicalOp";
            stateButtonTool50.SharedProps.Caption = "Or";
            stateButtonTool50.SharedProps.Category = "View";
            stateButtonTool50.SharedProps.CustomizerCaption = "Filter Or";
            popupMenuTool8.SharedProps.Caption = "Logical Operation";
            popupMenuTool8.SharedProps.Category = "View";
            popupMenuTool8.SharedProps.CustomizerCaption = "Filter Logical Operation";
            stateButtonTool51.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            stateButtonTool52.MenuDisplayStyle = Infragistics.Win.UltraWinToolbars.StateButtonMenuDisplayStyle.DisplayCheckmark;
            popupMenuTool8.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool51,
            stateButtonTool52});
            appearance38.Image = global::PeltaVik.Combine.Properties.Resources.fileExport;
            popupMenuTool9.SharedProps.AppearancesSmall.Appearance = appearance38;
            popupMenuTool9.SharedProps.Caption = "Export to";
            popupMenuTool9.SharedProps.Category = "File";
            popupMenuTool9.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool29,
            buttonTool32,
            buttonTool33});
            appearance39.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToCVS;
            buttonTool27.SharedProps.AppearancesSmall.Appearance = appearance39;
            buttonTool27.SharedProps.Caption = "CSV File";
            buttonTool27.SharedProps.Category = "File";
            buttonTool27.SharedProps.CustomizerCaption = "Export to CSV File";
            appearance40.Image = global::PeltaVik.Combine.Properties.Resources.fileExportToXML;
            buttonTool31.SharedProps.AppearancesSmall.Appearance = appearance40;
            buttonTool31.SharedProps.Caption = "XML File";
            buttonTool31.SharedProps.Category = "File";
            buttonTool31.SharedProps.CustomizerCaption = "Export to XML File";
            appearance19.Image = global::PeltaVik.Combine.Properties.Resources.fileOpenResults;
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance19;
            buttonTool3.SharedProps.Caption = "Open Results";
            buttonTool3.SharedProps.Category = "File";
            appearance20.Image = global::PeltaVik.Combine.Properties.Resources.packagePackageOpen;
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance20;
            buttonTool5.SharedProps.Caption = "Open Package";
            buttonTool5.SharedProps.Category = "File";
            popupMenuTool10.SharedProps.Caption = "Deployment Grid";
            buttonTool12.InstanceProps.IsFirstInGroup = true;
            buttonTool14.InstanceProps.IsFirstInGroup = true;
            stateButtonTool3.InstanceProps.IsFirstInGroup = true;
            stateButtonTool4.InstanceProps.IsFirstInGroup = true;
            stateButtonTool6.InstanceProps.IsFirstInGroup = true;
            buttonTool16.InstanceProps.IsFirstInGroup = true;
            popupMenuTool10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool10,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            stateButtonTool3,
            stateButtonTool4,
            stateButtonTool5,
            popupMenuTool11,
            stateButtonTool6,
            stateButtonTool7,
            buttonTool16});
            popupMenuTool12.SharedProps.Caption = "Details Grid";
            buttonTool19.InstanceProps.IsFirstInGroup = true;
            stateButtonTool8.InstanceProps.IsFirstInGroup = true;
            stateButtonTool9.InstanceProps.IsFirstInGroup = true;
            stateButtonTool11.InstanceProps.IsFirstInGroup = true;
            buttonTool6.InstanceProps.IsFirstInGroup = true;
            popupMenuTool12.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool17,
            buttonTool18,
            buttonTool19,
            buttonTool20,
            stateButtonTool8,
            stateButtonTool9,
            stateButtonTool10,
            popupMenuTool13,
            stateButtonTool11,
            stateButtonTool12,
            buttonTool6});
            appearance21.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
            buttonTool21.SharedProps.AppearancesSmall.Appearance = appearance21;
            buttonTool21.SharedProps.Caption = "Copy";
            buttonTool21.SharedProps.Category = "Edit";
            buttonTool21.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            buttonTool22.SharedProps.Caption = "Select All";
            buttonTool22.SharedProps.Category = "Edit";
            buttonTool22.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            appearance22.Image = global::PeltaVik.Combine.Properties.Resources.fileSaveAsPackage;
            buttonTool34.SharedProps.AppearancesSmall.Appearance = appearance22;
            buttonTool34.SharedProps.Caption = "Save Package As...";
            buttonTool34.SharedProps.Category = "File";
            appearance23.Image = global::PeltaVik.Combine.Properties.Resources.fileSaveAsResults;
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance23;
            buttonTool4.SharedProps.Caption = "Save Results As...";
            buttonTool4.SharedProps.Category = "File";
            appearance35.Image = global::PeltaVik.Combine.Properties.Resources.queryCancel;
            buttonTool24.SharedProps.AppearancesSmall.Appearance = appearance35;
            buttonTool24.SharedProps.Caption = "Cancel Executing Query";
            buttonTool24.SharedProps.Category = "Query";
            buttonTool24.SharedProps.Shortcut = System.Windows.Forms.Shortcut.ShiftF12;
            appearance34.Image = global::PeltaVik.Combine.Properties.Resources.queryExecute;
            buttonTool23.SharedProps.AppearancesSmall.Appearance = appearance34;
            buttonTool23.SharedProps.Caption = "Execute";
            buttonTool23.SharedProps.Category = "Query";
            buttonTool23.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
            appearance24.Image = global::PeltaVik.Combine.Properties.Resources.columnManager;
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance24;
            buttonTool7.SharedProps.Caption = "Show Column Manager";
            buttonTool7.SharedProps.Category = "View";
            appearance25.Image = global::PeltaVik.Combine.Properties.Resources.fileOpenFile;
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance25;
            buttonTool8.SharedProps.Caption = "Open Script";
            buttonTool8.SharedProps.Category = "File";
            appearance26.Image = global::PeltaVik.Combine.Properties.Resources.fileOpenFile;
            buttonTool9.SharedProps.AppearancesSmall.Appearance = appearance26;
            buttonTool9.SharedProps.Caption = "Open Script (After Variables)";
            buttonTool9.SharedProps.Category = "File";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool28,
            stateButtonTool39,
            popupMenuTool5,
            stateButtonTool42,
            stateButtonTool43,
            popupMenuTool7,
            stateButtonTool46,
            stateButtonTool47,
            buttonTool30,
            stateButtonTool48,
            stateButtonTool49,
            stateButtonTool50,
            popupMenuTool8,
            popupMenuTool9,
            buttonTool27,
            buttonTool31,
            buttonTool3,
            buttonTool5,
            popupMenuTool10,
            popupMenuTool12,
            buttonTool21,
            buttonTool22,
            buttonTool34,
            buttonTool4,
            buttonTool24,
            buttonTool23,
            buttonTool7,
            buttonTool8,
            buttonTool9});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.gridsPanel);
            this.mainPanel.Controls.Add(this.changeHistoryDBFilterControl1);
            this.mainPanel.Controls.Add(this._mainPanel_Toolbars_Dock_Area_Left);
            this.mainPanel.Controls.Add(this._mainPanel_Toolbars_Dock_Area_Right);
            this.mainPanel.Controls.Add(this._mainPanel_Toolbars_Dock_Area_Top);
            this.mainPanel.Controls.Add(this._mainPanel_Toolbars_Dock_Area_Bottom);
            this.mainPanel.Controls.Add(this.statusBar);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 179);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(665, 306);
            this.mainPanel.TabIndex = 0;
            // 
            // gridsPanel
            // 
            this.gridsPanel.Controls.Add(this.splitContainer1);
            this.gridsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridsPanel.Location = new System.Drawing.Point(0, 26);
            this.gridsPanel.Name = "gridsPanel";
            this.gridsPanel.Size = new System.Drawing.Size(665, 257);
            this.gridsPanel.TabIndex = 11;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.deploymentPanel);
            this.splitContainer1.Panel1MinSize = 45;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.detailsPanel);
            this.splitContainer1.Panel2MinSize = 45;
            this.splitContainer1.Size = new System.Drawing.Size(665, 257);
            this.splitContainer1.SplitterDistance = 138;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 8;
            // 
            // deploymentPanel
            // 
            this.deploymentPanel.Controls.Add(this.deploymentPanel2);
            this.deploymentPanel.Controls.Add(this.deploymentLabel);
            this.deploymentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deploymentPanel.Location = new System.Drawing.Point(0, 0);
            this.deploymentPanel.Name = "deploymentPanel";
            this.deploymentPanel.Size = new System.Drawing.Size(665, 138);
            this.deploymentPanel.TabIndex = 5;
            // 
            // deploymentPanel2
            // 
            this.deploymentPanel2.Controls.Add(this.deploymentNoDataLabel);
            this.deploymentPanel2.Controls.Add(this.deploymentGrid);
            this.deploymentPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deploymentPanel2.Location = new System.Drawing.Point(0, 23);
            this.deploymentPanel2.Name = "deploymentPanel2";
            this.deploymentPanel2.Size = new System.Drawing.Size(665, 115);
            this.deploymentPanel2.TabIndex = 2;
            // 
            // deploymentNoDataLabel
            // 
            appearance27.BackColor = System.Drawing.SystemColors.Window;
            appearance27.ForeColor = System.Drawing.SystemColors.GrayText;
            appearance27.TextHAlignAsString = "Center";
            this.deploymentNoDataLabel.Appearance = appearance27;
            this.deploymentNoDataLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.InsetSoft;
            this.deploymentNoDataLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deploymentNoDataLabel.InnerBorderPadding = new System.Drawing.Size(0, 8);
            this.deploymentNoDataLabel.Location = new System.Drawing.Point(0, 0);
            this.deploymentNoDataLabel.Name = "deploymentNoDataLabel";
            this.deploymentNoDataLabel.Size = new System.Drawing.Size(665, 115);
            this.deploymentNoDataLabel.TabIndex = 0;
            this.deploymentNoDataLabel.Text = "No data loaded";
            // 
            // deploymentGrid
            // 
            this.toolbarsManager.SetContextMenuUltra(this.deploymentGrid, "deploymentGridContextMenu");
            appearance28.BackColor = System.Drawing.SystemColors.Window;
            appearance28.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.deploymentGrid.DisplayLayout.Appearance = appearance28;
            ultraGridBand1.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.deploymentGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.deploymentGrid.DisplayLayout.GroupByBox.ButtonConnectorColor = System.Drawing.SystemColors.ActiveBorder;
            this.deploymentGrid.DisplayLayout.GroupByBox.Style = Infragistics.Win.UltraWinGrid.GroupByBoxStyle.Compact;
            this.deploymentGrid.DisplayLayout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.LoadOnDemand;
            this.deploymentGrid.DisplayLayout.MaxColScrollRegions = 2;
            this.deploymentGrid.DisplayLayout.MaxRowScrollRegions = 2;
            this.deploymentGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.deploymentGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.deploymentGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
            this.deploymentGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.deploymentGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.deploymentGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.deploymentGrid.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.False;
            this.deploymentGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.deploymentGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
            appearance1.AlphaLevel = ((short)(50));
            appearance1.BackColor = System.Drawing.SystemColors.Highlight;
            appearance1.ForegroundAlpha = Infragistics.Win.Alpha.Opaque;
            this.deploymentGrid.DisplayLayout.Override.FixedCellAppearance = appearance1;
            appearance2.BackColor = System.Drawing.SystemColors.ControlDark;
            appearance2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.deploymentGrid.DisplayLayout.Override.FixedHeaderAppearance = appearance2;
            appearance4.AlphaLevel = ((short)(50));
            appearance4.BackColor = System.Drawing.SystemColors.Highlight;
            appearance4.ForegroundAlpha = Infragistics.Win.Alpha.Opaque;
            this.deploymentGrid.DisplayLayout.Override.FixedRowCellAppearance = appearance4;
            appearance6.AlphaLevel = ((short)(75));
            appearance6.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance6.BorderColor = System.Drawing.SystemColors.ControlDark;
            appearance6.ForegroundAlpha = Infragistics.Win.Alpha.Opaque;
            appearance6.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
            this.deploymentGrid.DisplayLayout.Override.GroupByRowAppearance = appearance6;
            appearance7.BackColor = System.Drawing.SystemColors.Control;
            appearance7.ForeColor = System.Drawing.SystemColors.ControlText;
            appearance7.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.deploymentGrid.DisplayLayout.Override.HeaderAppearance = appearance7;
            this.deploymentGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance8.BackColor = System.Drawing.SystemColors.ControlLight;
            appearance8.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.deploymentGrid.DisplayLayout.Override.RowAlternateAppearance = appearance8;
            appearance42.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.deploymentGrid.DisplayLayout.Override.RowAppearance = appearance42;
            this.deploymentGrid.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
            this.deploymentGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.deploymentGrid.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.VisibleIndex;
            this.deploymentGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.deploymentGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.deploymentGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.deploymentGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.deploymentGrid.DisplayLayout.Override.SpecialRowSeparator = Infragistics.Win.UltraWinGrid.SpecialRowSeparator.FilterRow;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            this.deploymentGrid.DisplayLayout.Override.SpecialRowSeparatorAppearance = appearance9;
            this.deploymentGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.deploymentGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.deploymentGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.deploymentGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deploymentGrid.Location = new System.Drawing.Point(0, 0);
            this.deploymentGrid.Name = "deploymentGrid";
            this.deploymentGrid.Size = new System.Drawing.Size(665, 115);
            this.deploymentGrid.TabIndex = 0;
            this.deploymentGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.deploymentGrid_AfterSelectChange);
            this.deploymentGrid.BeforeSortChange += new Infragistics.Win.UltraWinGrid.BeforeSortChangeEventHandler(this.grid_BeforeSortChange);
            this.deploymentGrid.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.grid_AfterSortChange);
            this.deploymentGrid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grid_AfterColPosChanged);
            this.deploymentGrid.BeforeRowFilterChanged += new Infragistics.Win.UltraWinGrid.BeforeRowFilterChangedEventHandler(this.grid_BeforeRowFilterChanged);
            this.deploymentGrid.AfterRowFilterChanged += new Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventHandler(this.grid_AfterRowFilterChanged);
            this.deploymentGrid.BeforeColumnChooserDisplayed += new Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventHandler(this.grid_BeforeColumnChooserDisplayed);
            this.deploymentGrid.GotFocus += new System.EventHandler(this.grid_GotFocus);
            this.deploymentGrid.LostFocus += new System.EventHandler(this.grid_LostFocus);
            this.deploymentGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grid_MouseDown);
            // 
            // deploymentLabel
            // 
            appearance29.BackColor = System.Drawing.SystemColors.ControlDark;
            appearance29.TextHAlignAsString = "Center";
            appearance29.TextVAlignAsString = "Middle";
            this.deploymentLabel.Appearance = appearance29;
            this.deploymentLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.deploymentLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.deploymentLabel.Location = new System.Drawing.Point(0, 0);
            this.deploymentLabel.Name = "deploymentLabel";
            this.deploymentLabel.Size = new System.Drawing.Size(665, 23);
            this.deploymentLabel.TabIndex = 0;
            this.deploymentLabel.Text = "Deployments - General Package Info";
            // 
            // detailsPanel
            // 
            this.detailsPanel.Controls.Add(this.detailPanel2);
            this.detailsPanel.Controls.Add(this.detailsLabel);
            this.detailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsPanel.Location = new System.Drawing.Point(0, 0);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new System.Drawing.Size(665, 113);
            this.detailsPanel.TabIndex = 7;
            // 
            // detailPanel2
            // 
            this.detailPanel2.Controls.Add(this.detailsNoDataLabel);
            this.detailPanel2.Controls.Add(this.detailsGrid);
            this.detailPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailPanel2.Location = new System.Drawing.Point(0, 23);
            this.detailPanel2.Name = "detailPanel2";
            this.detailPanel2.Size = new System.Drawing.Size(665, 90);
            this.detailPanel2.TabIndex = 3;
            // 
            // detailsNoDataLabel
            // 
            appearance30.BackColor = System.Drawing.SystemColors.Window;
            appearance30.ForeColor = System.Drawing.SystemColors.GrayText;
            appearance30.TextHAlignAsString = "Center";
            this.detailsNoDataLabel.Appearance = appearance30;
            this.detailsNoDataLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.InsetSoft;
            this.detailsNoDataLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsNoDataLabel.InnerBorderPadding = new System.Drawing.Size(0, 8);
            this.detailsNoDataLabel.Location = new System.Drawing.Point(0, 0);
            this.detailsNoDataLabel.Name = "detailsNoDataLabel";
            this.detailsNoDataLabel.Size = new System.Drawing.Size(665, 90);
            this.detailsNoDataLabel.TabIndex = 0;
            this.detailsNoDataLabel.Text = "No data loaded";
            // 
            // detailsGrid
            // 
            this.toolbarsManager.SetContextMenuUltra(this.detailsGrid, "detailsGridContextMenu");
            appearance31.BackColor = System.Drawing.SystemColors.Window;
            appearance31.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.detailsGrid.DisplayLayout.Appearance = appearance31;
            ultraGridBand2.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.detailsGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.detailsGrid.DisplayLayout.GroupByBox.ButtonConnectorColor = System.Drawing.SystemColors.ActiveBorder;
            this.detailsGrid.DisplayLayout.GroupByBox.Style = Infragistics.Win.UltraWinGrid.GroupByBoxStyle.Compact;
            this.detailsGrid.DisplayLayout.LoadStyle = Infragistics.Win.UltraWinGrid.LoadStyle.LoadOnDemand;
            this.detailsGrid.DisplayLayout.MaxColScrollRegions = 2;
            this.detailsGrid.DisplayLayout.MaxRowScrollRegions = 2;
            this.detailsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.detailsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.detailsGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
            this.detailsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.detailsGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.detailsGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.detailsGrid.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.False;
            this.detailsGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            this.detailsGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
            appearance32.AlphaLevel = ((short)(50));
            appearance32.BackColor = System.Drawing.SystemColors.Highlight;
            appearance32.ForegroundAlpha = Infragistics.Win.Alpha.Opaque;
            this.detailsGrid.DisplayLayout.Override.FixedCellAppearance = appearance32;
            appearance37.BackColor = System.Drawing.SystemColors.ControlDark;
            appearance37.ForeColor = System.Drawing.SystemColors.ControlText;
            this.detailsGrid.DisplayLayout.Override.FixedHeaderAppearance = appearance37;
            appearance33.AlphaLevel = ((short)(50));
            appearance33.BackColor = System.Drawing.SystemColors.Highlight;
            appearance33.ForegroundAlpha = Infragistics.Win.Alpha.Opaque;
            this.detailsGrid.DisplayLayout.Override.FixedRowCellAppearance = appearance33;
            appearance41.AlphaLevel = ((short)(75));
            appearance41.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance41.BorderColor = System.Drawing.SystemColors.ControlDark;
            appearance41.ForegroundAlpha = Infragistics.Win.Alpha.Opaque;
            appearance41.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
            this.detailsGrid.DisplayLayout.Override.GroupByRowAppearance = appearance41;
            appearance43.BackColor = System.Drawing.SystemColors.Control;
            appearance43.ForeColor = System.Drawing.SystemColors.ControlText;
            appearance43.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.detailsGrid.DisplayLayout.Override.HeaderAppearance = appearance43;
            this.detailsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance44.BackColor = System.Drawing.SystemColors.ControlLight;
            appearance44.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.detailsGrid.DisplayLayout.Override.RowAlternateAppearance = appearance44;
            appearance45.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.detailsGrid.DisplayLayout.Override.RowAppearance = appearance45;
            this.detailsGrid.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
            this.detailsGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.detailsGrid.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.VisibleIndex;
            this.detailsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.detailsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.detailsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.detailsGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;
            this.detailsGrid.DisplayLayout.Override.SpecialRowSeparator = Infragistics.Win.UltraWinGrid.SpecialRowSeparator.FilterRow;
            appearance46.BackColor = System.Drawing.SystemColors.Control;
            this.detailsGrid.DisplayLayout.Override.SpecialRowSeparatorAppearance = appearance46;
            this.detailsGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.detailsGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.detailsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.detailsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailsGrid.Location = new System.Drawing.Point(0, 0);
            this.detailsGrid.Name = "detailsGrid";
            this.detailsGrid.Size = new System.Drawing.Size(665, 90);
            this.detailsGrid.TabIndex = 1;
            this.detailsGrid.BeforeSortChange += new Infragistics.Win.UltraWinGrid.BeforeSortChangeEventHandler(this.grid_BeforeSortChange);
            this.detailsGrid.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.grid_AfterSortChange);
            this.detailsGrid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grid_AfterColPosChanged);
            this.detailsGrid.BeforeRowFilterChanged += new Infragistics.Win.UltraWinGrid.BeforeRowFilterChangedEventHandler(this.grid_BeforeRowFilterChanged);
            this.detailsGrid.AfterRowFilterChanged += new Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventHandler(this.grid_AfterRowFilterChanged);
            this.detailsGrid.BeforeColumnChooserDisplayed += new Infragistics.Win.UltraWinGrid.BeforeColumnChooserDisplayedEventHandler(this.grid_BeforeColumnChooserDisplayed);
            this.detailsGrid.GotFocus += new System.EventHandler(this.grid_GotFocus);
            this.detailsGrid.LostFocus += new System.EventHandler(this.grid_LostFocus);
            this.detailsGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grid_MouseDown);
            // 
            // detailsLabel
            // 
            appearance47.BackColor = System.Drawing.SystemColors.ControlDark;
            appearance47.TextHAlignAsString = "Center";
            appearance47.TextVAlignAsString = "Middle";
            this.detailsLabel.Appearance = appearance47;
            this.detailsLabel.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Etched;
            this.detailsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.detailsLabel.Location = new System.Drawing.Point(0, 0);
            this.detailsLabel.Name = "detailsLabel";
            this.detailsLabel.Size = new System.Drawing.Size(665, 23);
            this.detailsLabel.TabIndex = 0;
            this.detailsLabel.Text = "Deployment Details - Database Change Info";
            // 
            // changeHistoryDBFilterControl1
            // 
            this.changeHistoryDBFilterControl1.AutoScroll = true;
            this.changeHistoryDBFilterControl1.BackColor = System.Drawing.Color.Transparent;
            this.changeHistoryDBFilterControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.changeHistoryDBFilterControl1.MaximumSize = new System.Drawing.Size(581, 174);
            this.changeHistoryDBFilterControl1.MinimumSize = new System.Drawing.Size(581, 174);
            this.changeHistoryDBFilterControl1.Name = "changeHistoryDBFilterControl1";
            this.changeHistoryDBFilterControl1.Size = new System.Drawing.Size(581, 174);
            this.changeHistoryDBFilterControl1.TabIndex = 4;
            // 
            // _mainPanel_Toolbars_Dock_Area_Left
            // 
            this._mainPanel_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._mainPanel_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._mainPanel_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._mainPanel_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._mainPanel_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._mainPanel_Toolbars_Dock_Area_Left.Name = "_mainPanel_Toolbars_Dock_Area_Left";
            this._mainPanel_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 257);
            this._mainPanel_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _mainPanel_Toolbars_Dock_Area_Right
            // 
            this._mainPanel_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._mainPanel_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._mainPanel_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._mainPanel_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._mainPanel_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(665, 26);
            this._mainPanel_Toolbars_Dock_Area_Right.Name = "_mainPanel_Toolbars_Dock_Area_Right";
            this._mainPanel_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 257);
            this._mainPanel_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _mainPanel_Toolbars_Dock_Area_Top
            // 
            this._mainPanel_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._mainPanel_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._mainPanel_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._mainPanel_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._mainPanel_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._mainPanel_Toolbars_Dock_Area_Top.Name = "_mainPanel_Toolbars_Dock_Area_Top";
            this._mainPanel_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(665, 26);
            this._mainPanel_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _mainPanel_Toolbars_Dock_Area_Bottom
            // 
            this._mainPanel_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._mainPanel_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._mainPanel_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._mainPanel_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._mainPanel_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 283);
            this._mainPanel_Toolbars_Dock_Area_Bottom.Name = "_mainPanel_Toolbars_Dock_Area_Bottom";
            this._mainPanel_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(665, 0);
            this._mainPanel_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // statusBar
            // 
            this.statusBar.Controls.Add(this.executeProgress);
            this.statusBar.Location = new System.Drawing.Point(0, 283);
            this.statusBar.Name = "statusBar";
            appearance48.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.statusBar.PanelAppearance = appearance48;
            ultraStatusPanel1.Key = "status";
            ultraStatusPanel1.MinWidth = 200;
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel1.Text = "Ready";
            ultraStatusPanel1.Width = 200;
            ultraStatusPanel2.Control = this.executeProgress;
            ultraStatusPanel2.Key = "progress";
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.ControlContainer;
            ultraStatusPanel2.Visible = false;
            ultraStatusPanel3.Key = "deploymentCount";
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Fixed;
            ultraStatusPanel3.Text = "No deployments";
            ultraStatusPanel4.Key = "detailsCount";
            ultraStatusPanel4.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Fixed;
            ultraStatusPanel4.Text = "No details";
            ultraStatusPanel5.Key = "date";
            ultraStatusPanel5.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Fixed;
            ultraStatusPanel5.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Date;
            ultraStatusPanel6.Key = "time";
            ultraStatusPanel6.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Fixed;
            ultraStatusPanel6.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Time;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3,
            ultraStatusPanel4,
            ultraStatusPanel5,
            ultraStatusPanel6});
            this.statusBar.Size = new System.Drawing.Size(665, 23);
            this.statusBar.TabIndex = 0;
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            this.statusBar.WrapText = false;
            // 
            // gridExcelExporter
            // 
            this.gridExcelExporter.FileLimitBehaviour = Infragistics.Win.UltraWinGrid.ExcelExport.FileLimitBehaviour.TruncateData;
            this.gridExcelExporter.RowExporting += new Infragistics.Win.UltraWinGrid.ExcelExport.RowExportingEventHandler(this.gridExcelExporter_RowExporting);
            this.gridExcelExporter.EndExport += new Infragistics.Win.UltraWinGrid.ExcelExport.EndExportEventHandler(this.gridExcelExporter_EndExport);
            // 
            // filterToolbarsManager
            // 
            this.filterToolbarsManager.DesignerFlags = 1;
            this.filterToolbarsManager.DockWithinContainer = this;
            this.filterToolbarsManager.DockWithinContainerBaseType = typeof(PeltaVik.Combine.BaseForm);
            this.filterToolbarsManager.LockToolbars = true;
            this.filterToolbarsManager.MdiMergeable = false;
            this.filterToolbarsManager.ShowFullMenusDelay = 500;
            this.filterToolbarsManager.ShowQuickCustomizeButton = false;
            this.filterToolbarsManager.ShowShortcutsInToolTips = true;
            this.filterToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar3.DockedColumn = 0;
            ultraToolbar3.DockedRow = 0;
            controlContainerTool1.ControlName = "changeHistoryDBFilterControl1";
            ultraToolbar3.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            controlContainerTool1});
            ultraToolbar3.Text = "Filter Toolbar";
            this.filterToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar3});
            this.filterToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.filterToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.filterToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.filterToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.filterToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.filterToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.filterToolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.filterToolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            this.filterToolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
            controlContainerTool2.ControlName = "changeHistoryDBFilterControl1";
            appearance53.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            controlContainerTool2.SharedProps.AppearancesLarge.Appearance = appearance53;
            appearance54.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            controlContainerTool2.SharedProps.AppearancesSmall.Appearance = appearance54;
            controlContainerTool2.SharedProps.Caption = "DB Filter";
            controlContainerTool2.SharedProps.Category = "View";
            this.filterToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            controlContainerTool2});
            // 
            // _BaseForm_Toolbars_Dock_Area_Left
            // 
            this._BaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 179);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 306);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.filterToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Right
            // 
            this._BaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(665, 179);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 306);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.filterToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Top
            // 
            this._BaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(665, 179);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.filterToolbarsManager;
            // 
            // _BaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._BaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 485);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(665, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.filterToolbarsManager;
            // 
            // ChangeHistoryChildForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(665, 485);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChangeHistoryChildForm";
            this.Text = "Change History";
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.gridsPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.deploymentPanel.ResumeLayout(false);
            this.deploymentPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deploymentGrid)).EndInit();
            this.detailsPanel.ResumeLayout(false);
            this.detailPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.detailsGrid)).EndInit();
            this.statusBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.filterToolbarsManager)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
