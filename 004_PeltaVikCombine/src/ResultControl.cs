/*
 * Shows the results of script runs and Package deployments in a split view: a tree on the left
 * built from a DataSetEx or DataGroupEx, and a ResultDataControl on the right that displays the
 * ResultDataLayout stored in the selected node's Tag. Setting DataSource clears the tree, rebuilds
 * it through AddDataGroupEx and AddDataSetEx, picks the first node holding a table or message
 * collection, and then refreshes tool state through UpdateTools. Toolbar clicks are passed to the
 * inherited HandleToolClick. The public handlers, each marked with an UltraToolHandlerAttribute
 * tool key, save the results to a .cre file, write or open the stored Package stream, or store the
 * results in the Change History repository. Editing, find/replace and NavigateToLine are forwarded
 * between this control and resultDataControl1, and UpdateTools reposts itself to the UI thread
 * through BeginInvoke when asked to run asynchronously or when called off-thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;

using PeltaVik;
using PeltaVik.Packages;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.IO;
using PeltaVik.Data;
using PeltaVik.Packages.Repository;
using System.Reflection;


namespace PeltaVik.Combine
{
    /// <summary>
    /// Acts as the container: the tree decides what to show, and resultDataControl1 does the
    /// displaying, editing and searching, so IFindReplaceHandler is met purely by forwarding.
    /// </summary>
    public class ResultControl : BaseUserControl, IFindReplaceHandler
    {
        #region Appearances

        /// <summary>
        /// The constructor creates these named tree appearances once, outside design mode, and each
        /// new node of a given kind points at one of them through Override.NodeAppearance instead
        /// of getting its own image.
        /// </summary>
        private Infragistics.Win.Appearance containerDynamicContainerAppearance;
        private Infragistics.Win.Appearance databaseServerAppearance;
        private Infragistics.Win.Appearance databaseTableAppearance;
        private Infragistics.Win.Appearance generalFolderAppearance;
        private Infragistics.Win.Appearance messageAppearance;
        private Infragistics.Win.Appearance messagesAppearance;
        private Infragistics.Win.Appearance packagePackableSqlScriptAppearance;
        private Infragistics.Win.Appearance queryDisplayEstimatedExecutionPlanAppearance;
        private Infragistics.Win.Appearance queryIncludeActualExecutionPlanAppearance;
        private Infragistics.Win.Appearance rowsCopiedAppearance;
        private Infragistics.Win.Appearance saveResultsAppearance;
        private Infragistics.Win.Appearance viewOutputAppearance;
        private Infragistics.Win.Appearance containerEnvironmentVariableAppearance;

        #endregion

        /// <summary>
        /// When false, UpdateTools hides the Change History and Package tools. The default of true
        /// is what ResetCanContainPackageResults restores and what
        /// ShouldSerializeCanContainPackageResults treats as not worth saving.
        /// </summary>
        private bool canContainPackageResults = true;
        /// <summary>
        /// Holds a DataSetEx, a DataGroupEx or any other object; only the first two produce tree
        /// nodes, and any other value leaves the tree empty.
        /// </summary>
        private object dataSource = null;
        /// <summary>
        /// Empty means "use the default"; DefaultFileNameBaseResolved turns that into "Results" for
        /// the save dialog.
        /// </summary>
        private string defaultFileNameBase = string.Empty;

        private UltraTreeEx ultraTree1;
        private Splitter splitter1;
        private Panel panel1;
        /// <summary>
        /// The right-hand pane whose DataLayout follows the tree selection; the editing and
        /// find/replace members of this control all call through to it.
        /// </summary>
        private ResultDataControl resultDataControl1;
        private UltraToolbarsManager toolbarsManager;
        private Panel treePanel;
        private Panel treePanel_Fill_Panel;
        private UltraToolbarsDockArea _treePanel_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _treePanel_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _treePanel_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _treePanel_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// Owns toolbarsManager, which is created with it in InitializeComponent, and is disposed
        /// in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;


        public ResultControl()
        {
            // Must run first, because everything below uses ultraTree1, which InitializeComponent
            // creates.
            InitializeComponent();

            if (!this.DesignMode)
            {
                // Every node collection sorts descending with the alphabetical comparer, unless a
                // node overrides it, as the "Individual Results" folder does.
                ultraTree1.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Descending;
                ultraTree1.Override.SortComparer = new UltraTreeSortAlphabeticallyComparer();
                ultraTree1.OverrideEx.RefreshNodesOnRefresh = PeltaVik.DefaultableBoolean.False;

                containerDynamicContainerAppearance = ultraTree1.Appearances.Add("containerDynamicContainer");
                containerDynamicContainerAppearance.Image = Properties.Resources.containerDynamicContainer;

                databaseServerAppearance = ultraTree1.Appearances.Add("databaseServer");
                databaseServerAppearance.Image = Properties.Resources.databaseServer;

                databaseTableAppearance = ultraTree1.Appearances.Add("databaseTable");
                databaseTableAppearance.Image = Properties.Resources.databaseTable;

                generalFolderAppearance = ultraTree1.Appearances.Add("generalFolder");
                generalFolderAppearance.Image = Properties.Resources.generalFolder;

                messageAppearance = ultraTree1.Appearances.Add("message");
                messageAppearance.Image = Properties.Resources.message;

                messagesAppearance = ultraTree1.Appearances.Add("messages");
                messagesAppearance.Image = Properties.Resources.messages;

                packagePackableSqlScriptAppearance = ultraTree1.Appearances.Add("packagePackableSqlScript");
                packagePackableSqlScriptAppearance.Image = Properties.Resources.packagePackableSqlScript;

                queryDisplayEstimatedExecutionPlanAppearance = ultraTree1.Appearances.Add("queryDisplayEstimatedExecutionPlan");
                queryDisplayEstimatedExecutionPlanAppearance.Image = Properties.Resources.queryDisplayEstimatedExecutionPlan;

                queryIncludeActualExecutionPlanAppearance = ultraTree1.Appearances.Add("queryIncludeActualExecutionPlan");
                queryIncludeActualExecutionPlanAppearance.Image = Properties.Resources.queryIncludeActualExecutionPlan;

                rowsCopiedAppearance = ultraTree1.Appearances.Add("rowsCopiedAppearance");
                rowsCopiedAppearance.Image = Properties.Resources.saveResultsRowsCopied;

                saveResultsAppearance = ultraTree1.Appearances.Add("saveResultsAppearance");
                saveResultsAppearance.Image = Properties.Resources.saveResults;

                viewOutputAppearance = ultraTree1.Appearances.Add("viewOutput");
                viewOutputAppearance.Image = Properties.Resources.viewOutput;

                containerEnvironmentVariableAppearance = ultraTree1.Appearances.Add("containerEnvironmentVariable");
                containerEnvironmentVariableAppearance.Image = Properties.Resources.containerEnvironmentVariable;

                // Runs synchronously so the toolbar is correct from the start; with no data source
                // yet, the file-save tools come out disabled.
                UpdateTools(false);
            }
        }

        /// <summary>
        /// Builds the layout: treePanel docked left with the toolbar docked at its top, a splitter,
        /// and panel1 filling the rest with resultDataControl1. The tools in toolbarsManager.Tools
        /// carry the captions and images, while the toolbar and the popup hold instances by the
        /// same keys. panel1 is added to Controls before splitter1 and treePanel because WinForms
        /// docks the last-added control first, so the left dock is laid out before the fill.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSave");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveToChangeHistory");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packagePopup");
            PeltaVik.UI.UltraTreeExs.OverrideEx overrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSave");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveToChangeHistory");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveAsDeploymentPackage");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenDeploymentPackage");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packagePopup");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileOpenDeploymentPackage");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("fileSaveAsDeploymentPackage");
            this.panel1 = new System.Windows.Forms.Panel();
            this.resultDataControl1 = new PeltaVik.Combine.ResultDataControl();
            this.ultraTree1 = new PeltaVik.UI.UltraTreeExs.UltraTreeEx();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.treePanel = new System.Windows.Forms.Panel();
            this.treePanel_Fill_Panel = new System.Windows.Forms.Panel();
            this._treePanel_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._treePanel_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._treePanel_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._treePanel_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.treePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.resultDataControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(181, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(471, 368);
            this.panel1.TabIndex = 16;
            // 
            // resultDataControl1
            // 
            this.resultDataControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultDataControl1.Location = new System.Drawing.Point(0, 0);
            this.resultDataControl1.Name = "resultDataControl1";
            this.resultDataControl1.Size = new System.Drawing.Size(471, 368);
            this.resultDataControl1.TabIndex = 17;
            this.resultDataControl1.NavigateToLine += new System.EventHandler<NavigateToLineEventArgs>(this.resultDataControl1_NavigateToLine);
            // 
            // ultraTree1
            // 
            this.ultraTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree1.HideSelection = false;
            this.ultraTree1.Location = new System.Drawing.Point(0, 73);
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.OverrideEx = overrideEx1;
            this.ultraTree1.SettingsKey = "";
            this.ultraTree1.Size = new System.Drawing.Size(178, 295);
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.TopNodeKey = "";
            this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(178, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 368);
            this.splitter1.TabIndex = 10;
            this.splitter1.TabStop = false;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this.treePanel;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.MdiMergeable = false;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.WindowsXP;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            buttonTool2.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            popupMenuTool1});
            ultraToolbar1.Text = "onlyToolbar";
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
            this.toolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            this.toolbarsManager.ToolbarSettings.PaddingLeft = 3;
            appearance1.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance1;
            buttonTool3.SharedProps.Caption = "Save to File";
            buttonTool3.SharedProps.Category = "File";
            appearance2.Image = global::PeltaVik.Combine.Properties.Resources.fileSaveToChangeHistory;
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance2;
            buttonTool4.SharedProps.Caption = "Save to Change History";
            buttonTool4.SharedProps.Category = "File";
            appearance3.Image = global::PeltaVik.Combine.Properties.Resources.fileSaveAsPackage;
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool5.SharedProps.Caption = "Save Package As...";
            buttonTool5.SharedProps.Category = "File";
            appearance4.Image = global::PeltaVik.Combine.Properties.Resources.packagePackageOpen;
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool6.SharedProps.Caption = "Open Package";
            buttonTool6.SharedProps.Category = "File";
            appearance5.Image = global::PeltaVik.Combine.Properties.Resources.packagePackage;
            popupMenuTool2.SharedProps.AppearancesSmall.Appearance = appearance5;
            popupMenuTool2.SharedProps.Caption = "Package";
            popupMenuTool2.SharedProps.Category = "Package";
            popupMenuTool2.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7,
            buttonTool8});
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            popupMenuTool2});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // treePanel
            // 
            this.treePanel.Controls.Add(this.ultraTree1);
            this.treePanel.Controls.Add(this.treePanel_Fill_Panel);
            this.treePanel.Controls.Add(this._treePanel_Toolbars_Dock_Area_Left);
            this.treePanel.Controls.Add(this._treePanel_Toolbars_Dock_Area_Right);
            this.treePanel.Controls.Add(this._treePanel_Toolbars_Dock_Area_Top);
            this.treePanel.Controls.Add(this._treePanel_Toolbars_Dock_Area_Bottom);
            this.treePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.treePanel.Location = new System.Drawing.Point(0, 0);
            this.treePanel.Name = "treePanel";
            this.treePanel.Size = new System.Drawing.Size(178, 368);
            this.treePanel.TabIndex = 17;
            // 
            // treePanel_Fill_Panel
            // 
            this.treePanel_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.treePanel_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treePanel_Fill_Panel.Location = new System.Drawing.Point(0, 73);
            this.treePanel_Fill_Panel.Name = "treePanel_Fill_Panel";
            this.treePanel_Fill_Panel.Size = new System.Drawing.Size(178, 295);
            this.treePanel_Fill_Panel.TabIndex = 0;
            // 
            // _treePanel_Toolbars_Dock_Area_Left
            // 
            this._treePanel_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._treePanel_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._treePanel_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._treePanel_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._treePanel_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 73);
            this._treePanel_Toolbars_Dock_Area_Left.Name = "_treePanel_Toolbars_Dock_Area_Left";
            this._treePanel_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 295);
            this._treePanel_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _treePanel_Toolbars_Dock_Area_Right
            // 
            this._treePanel_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._treePanel_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._treePanel_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._treePanel_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._treePanel_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(178, 73);
            this._treePanel_Toolbars_Dock_Area_Right.Name = "_treePanel_Toolbars_Dock_Area_Right";
            this._treePanel_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 295);
            this._treePanel_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _treePanel_Toolbars_Dock_Area_Top
            // 
            this._treePanel_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._treePanel_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._treePanel_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._treePanel_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._treePanel_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._treePanel_Toolbars_Dock_Area_Top.Name = "_treePanel_Toolbars_Dock_Area_Top";
            this._treePanel_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(178, 73);
            this._treePanel_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _treePanel_Toolbars_Dock_Area_Bottom
            // 
            this._treePanel_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._treePanel_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._treePanel_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._treePanel_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._treePanel_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 368);
            this._treePanel_Toolbars_Dock_Area_Bottom.Name = "_treePanel_Toolbars_Dock_Area_Bottom";
            this._treePanel_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(178, 0);
            this._treePanel_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // ResultControl
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treePanel);
            this.Name = "ResultControl";
            this.Size = new System.Drawing.Size(652, 368);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.treePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only a real change triggers UpdateTools, so setting the same value again does no tool
        /// work.
        /// </summary>
        public bool CanContainPackageResults
        {
            get { return canContainPackageResults; }
            set
            {
                if (value != this.canContainPackageResults)
                {
                    this.canContainPackageResults = value;
                    // Runs synchronously, so tool visibility is already updated when the setter
                    // returns on the UI thread.
                    UpdateTools(false);
                }
            }
        }

        protected object DataSource
        {
            get { return dataSource; }
            set
            {
                // Stored before the rebuild because UpdateTools and the file handlers read
                // DataSource, not the argument.
                this.dataSource = value;

                ultraTree1.Nodes.Clear();

                // Clears the right pane so nothing from the old source stays visible if no new
                // node qualifies for selection.
                resultDataControl1.DataLayout = null;

                // A bare DataSetEx is added with no parent node, so its Script, Table and Messages
                // nodes sit directly at the tree root. A DataGroupEx goes in as the root item,
                // which also adds the root-only message and environment nodes.
                if (this.dataSource is DataSetEx)
                    AddDataSetEx(null, this.dataSource as DataSetEx, null);
                else if (this.dataSource is DataGroupEx)
                    AddDataGroupEx(null, this.dataSource as DataGroupEx, true);

                // Picks the first node worth showing; if none is found, this clears the pane
                // again.
                SelectFirstNodeWithDataTable();
                UpdateTools(false);
            }
        }

        public string DefaultFileNameBase
        {
            get { return defaultFileNameBase; }
            set { defaultFileNameBase = value; }
        }

        /// <summary>
        /// For example, an empty base yields "Results" and OnFileSaveAs suggests "Results.cre",
        /// while a base of "Deploy" suggests "Deploy.cre".
        /// </summary>
        public string DefaultFileNameBaseResolved
        {
            get
            {
                if (this.DefaultFileNameBase.Length == 0)
                    return "Results";

                return DefaultFileNameBase;
            }
        }

        /// <summary>
        /// Adds one group recursively. putn is the parent node, or null for the tree root, and
        /// isRootItem is true only on the top call from DataSource. Children are added in this
        /// order: the group's own node if one is made, then sub groups, inserted rows, aggregated
        /// tables, aggregated messages, the "Individual Results" folder, and the SaveResults group.
        /// For the root item only, the all-messages, output and environment nodes follow at the
        /// tree root.
        /// </summary>
        protected void AddDataGroupEx(UltraTreeNode putn, DataGroupEx dataGroup, bool isRootItem)
        {
            if (dataGroup != null)
            {
                int index = 0;
                string text;
                UltraTreeNodeEx utn = null;
                // Starts at the tree root; it is switched to the group node's children only when a
                // node for the group is created.
                TreeNodesCollection tnc = this.ultraTree1.Nodes;

                // Add nodes
                bool addRow = putn != null || !isRootItem || dataGroup is ScriptDataGroupEx;
                // addRow is false only for a plain root group with no parent, so such a group gets
                // no node and its contents land directly at the tree root. A root
                // ScriptDataGroupEx still gets its own node, and so does every nested group.
                if (addRow)
                {
                    if (dataGroup.Name.Length != 0)
                        text = dataGroup.Name;
                    else
                        text = "Group";

                    // A fresh GUID key keeps every node key unique, even when several groups share
                    // a name or fall back to "Group".
                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);

                    bool expanded = true;

                    // Script and save-results groups carry a layout of the group itself, so
                    // selecting them shows the group. A plain folder's Tag is null, and selecting
                    // it clears the pane. Save-results nodes start collapsed.
                    if (dataGroup is ScriptDataGroupEx)
                    {
                        utn.Override.NodeAppearance = packagePackableSqlScriptAppearance;
                        utn.Tag = new ResultDataLayout(dataGroup);
                    }
                    else if (dataGroup is SaveResultsDataGroupEx)
                    {
                        utn.Override.NodeAppearance = saveResultsAppearance;
                        utn.Tag = new ResultDataLayout(dataGroup);
                        expanded = false;
                    }
                    else
                    {
                        utn.Override.NodeAppearance = generalFolderAppearance;
                        utn.Tag = null;
                    }

                    // The error marker is drawn as a right-side image and leaves the node's main
                    // appearance unchanged.
                    if (dataGroup.HasErrors)
                        utn.RightImages.Add(Properties.Resources.errorSmall);

                    if (putn == null)
                        this.ultraTree1.Nodes.Add(utn);
                    else
                        putn.Nodes.Add(utn);

                    // From here on, putn and tnc point at the new node, so sub groups, tables and
                    // messages nest beneath it.
                    putn = utn;
                    utn.Expanded = expanded;
                    tnc = utn.Nodes;
                }

                // Sub groups
                foreach (DataGroupEx dataGroupAggregated in dataGroup.SubGroups)
                    AddDataGroupEx(putn, dataGroupAggregated, false);

                

                // The inserted-rows node appears only for a save-results group whose RowsInserted
                // table exists and has at least one row, for example "Rows Inserted (12 items)".
                SaveResultsDataGroupEx srdg = dataGroup as SaveResultsDataGroupEx;
                if (srdg != null && srdg.RowsInserted != null && srdg.RowsInserted.Rows.Count != 0)
                {
                    text = string.Format("Rows Inserted ({0} items)", srdg.RowsInserted.Rows.Count);
                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                    utn.Override.NodeAppearance = rowsCopiedAppearance;
                    utn.Tag = new ResultDataLayout(srdg.RowsInserted);
                    tnc.Add(utn);
                }

                // Aggregated tables
                foreach (DataTableEx dataTable in dataGroup.AggregatedTables)
                {
                    // Numbering starts at 1 per call, so the first table reads "Aggregated Table 1
                    // (40 rows)".
                    index++;

                    text = string.Format("Aggregated Table {0} ({1} rows)", index, dataTable.Rows.Count);

                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                    utn.Override.NodeAppearance = databaseTableAppearance;
                    utn.Tag = new ResultDataLayout(dataTable);
                    tnc.Add(utn);
                }

                // Aggregated messages
                if (dataGroup.AggregatedMessages.Count != 0)
                {
                    // Skipped when there are no aggregated messages, unlike AddDataSetEx, which
                    // always adds its Messages node.
                    text = string.Format("Aggregated Messages ({0} items)", dataGroup.AggregatedMessages.Count);
                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                    utn.Override.NodeAppearance = messageAppearance;
                    utn.Tag = new ResultDataLayout(dataGroup.AggregatedMessages);
                    tnc.Add(utn);
                }

                // Data sets
                if (dataGroup.Sets.Count != 0)
                {
                    // The folder turns off sorting for its children, so individual result sets
                    // keep the order of dataGroup.Sets instead of the tree's descending sort.
                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), "Individual Results");
                    utn.Override.NodeAppearance = generalFolderAppearance;
                    utn.Nodes.Override.Sort = Infragistics.Win.UltraWinTree.SortType.None;
                    utn.Tag = null;
                    tnc.Add(utn);

                    // Individual data sets
                    foreach (DataSetEx dataSetEx in dataGroup.Sets)
                        AddDataSetEx(utn, dataSetEx, dataGroup);
                }

                // Save results?
                ScriptDataGroupEx sdg = dataGroup as ScriptDataGroupEx;
                // The save-results group of a script group is added as a non-root child of putn,
                // so it always gets its own node, placed after the individual results.
                if (sdg != null && sdg.SaveResults != null)
                    AddDataGroupEx(putn, sdg.SaveResults, false);

                // These nodes go straight into ultraTree1.Nodes rather than tnc, so for a root
                // group that has its own node they appear beside it, not inside it.
                if (isRootItem)
                {
                    // Aggregated all messages
                    if (dataGroup.AllAggregatedMessages != null && dataGroup.AllAggregatedMessages.Count != 0)
                    {
                        text = string.Format("All Aggregated Messages ({0} items)", dataGroup.AllAggregatedMessages.Count);
                        utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                        utn.Override.NodeAppearance = messagesAppearance;
                        utn.Tag = new ResultDataLayout(dataGroup.AllAggregatedMessages);
                        this.ultraTree1.Nodes.Add(utn);
                    }

                    // Output messages
                    if (dataGroup.OutputMessages != null && dataGroup.OutputMessages.Count != 0)
                    {
                        text = string.Format("Output ({0} items)", dataGroup.OutputMessages.Count);
                        utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                        utn.Override.NodeAppearance = viewOutputAppearance;
                        utn.Tag = new ResultDataLayout(dataGroup.OutputMessages);
                        this.ultraTree1.Nodes.Add(utn);
                    }

                    // Environment variables?
                    bool hasDyniamicContainers = dataGroup.EnvironmentVariablesDynamicContainers != null && dataGroup.EnvironmentVariablesDynamicContainers.Rows.Count != 0;
                    // The parent "Environment Variables" node is made only when at least one of
                    // the two tables has rows, and it gets only the children that have rows.
                    bool hasEnvironmentVariables = dataGroup.EnvironmentVariables != null && dataGroup.EnvironmentVariables.Rows.Count != 0;

                    if (hasDyniamicContainers || hasEnvironmentVariables)
                    {
                        utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), "Environment Variables");
                        utn.Override.NodeAppearance = containerEnvironmentVariableAppearance;
                        utn.Tag = null;
                        this.ultraTree1.Nodes.Add(utn);

                        // Dynamic containers
                        if (hasDyniamicContainers)
                        {
                            text = string.Format("Dynamic Containers ({0} items)", dataGroup.EnvironmentVariablesDynamicContainers.Rows.Count);
                            UltraTreeNodeEx utn2 = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                            utn2.Override.NodeAppearance = containerDynamicContainerAppearance;
                            utn2.Tag = new ResultDataLayout(dataGroup.EnvironmentVariablesDynamicContainers);
                            utn.Nodes.Add(utn2);
                        }

                        // Scripts
                        if (hasEnvironmentVariables)
                        {
                            text = string.Format("Scripts ({0} items)", dataGroup.EnvironmentVariables.Rows.Count);
                            UltraTreeNodeEx utn2 = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                            utn2.Override.NodeAppearance = packagePackableSqlScriptAppearance;
                            utn2.Tag = new ResultDataLayout(dataGroup.EnvironmentVariables);
                            utn.Nodes.Add(utn2);
                        }

                        // Expanded fully so both child tables are visible without a click.
                        utn.ExpandAll();
                    }
                }
            }
        }

        /// <summary>
        /// Adds one result set. With a parent, the set gets a "server [database]" node, such as
        /// "ServerA [Sales]", and its children go under it. Without one, the children go straight
        /// to the tree root. dataGroup supplies fallback content for the Script node when the set
        /// has no script text of its own.
        /// </summary>
        protected void AddDataSetEx(UltraTreeNode putn, DataSetEx dataSet, DataGroupEx dataGroup)
        {
            if (dataSet != null)
            {
                int index = 0;
                string text;
                UltraTreeNodeEx utn;
                Infragistics.Win.UltraWinTree.TreeNodesCollection tnc = null;

                // Add nodes
                if (putn != null)
                {
                    text = string.Format("{0} [{1}]", dataSet.ServerName, dataSet.DatabaseName);
                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                    utn.Override.NodeAppearance = databaseServerAppearance;

                    if (dataSet.HasErrors)
                        utn.RightImages.Add(Properties.Resources.errorSmall);

                    putn.Nodes.Add(utn);
                    // Children of this set are added under the server node from here on.
                    tnc = utn.Nodes;
                }
                else
                    tnc = this.ultraTree1.Nodes;

                // Script
                text = "Script";
                // The Script node is always added. Its Tag comes from the first match in this
                // order: the set's own script text, the script group's Text, or a save-results
                // group. If none applies, the Tag stays null and selecting the node clears the
                // pane.
                utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                utn.Override.NodeAppearance = packagePackableSqlScriptAppearance;
                if (dataSet is ScriptDataSetEx)
                {
                    ScriptDataSetEx sd = dataSet as ScriptDataSetEx;
                    if (!string.IsNullOrEmpty(sd.Text))
                        utn.Tag = new ResultDataLayout(dataSet);
                }
                if (utn.Tag == null && dataGroup is ScriptDataGroupEx)
                {
                    ScriptDataGroupEx sd = dataGroup as ScriptDataGroupEx;
                    utn.Tag = new ResultDataLayout(sd.Text);
                }
                if (utn.Tag == null && dataGroup is SaveResultsDataGroupEx)
                {
                    utn.Tag = new ResultDataLayout(dataGroup);
                }
                tnc.Add(utn);

                // Tables
                foreach (DataTableEx dataTable in dataSet.Tables)
                {
                    // Counts only this set's tables, so every server node restarts at "Table 1".
                    index++;

                    text = string.Format("Table {0} ({1} rows)", index, dataTable.Rows.Count);

                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                    utn.Override.NodeAppearance = databaseTableAppearance;
                    utn.Tag = new ResultDataLayout(dataTable);
                    tnc.Add(utn);
                }

                // Query Plan
                if (dataSet.ExecutionPlan.Tables.Count != 0)
                {
                    Infragistics.Win.Appearance appearance = null;

                    // The node label and icon follow HasActualExecutionPlanColumns: "Actual
                    // Execution Plan" when those columns exist, otherwise "Estimated Execution
                    // Plan".
                    if (dataSet.ExecutionPlan.HasActualExecutionPlanColumns)
                    {
                        text = "Actual Execution Plan";
                        appearance = queryIncludeActualExecutionPlanAppearance;
                    }
                    else
                    {
                        text = "Estimated Execution Plan";
                        appearance = queryDisplayEstimatedExecutionPlanAppearance;
                    }

                    utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                    utn.Override.NodeAppearance = appearance;
                    utn.Tag = new ResultDataLayout(dataSet.ExecutionPlan);
                    tnc.Add(utn);
                }

                // Messages
                text = string.Format("Messages ({0} items)", dataSet.Messages.Count);
                // Always added, even with zero messages, as "Messages (0 items)".
                utn = new UltraTreeNodeEx(Guid.NewGuid().ToString(), text);
                utn.Override.NodeAppearance = messageAppearance;
                utn.Tag = new ResultDataLayout(dataSet.Messages);

                // At the root there is no server node to carry the error marker, so it goes on the
                // Messages node instead.
                if (putn == null && dataSet.HasErrors)
                    utn.RightImages.Add(Properties.Resources.errorSmall);

                tnc.Add(utn);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolbarsManager, so disposing it here releases the toolbar as well.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Editing -- Delegated to resultDataControl1

        /// <summary>
        /// The three editing handlers forward the click to resultDataControl1, which holds the
        /// displayed data.
        /// </summary>
        [UltraToolHandlerAttribute("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e)
        {
            this.resultDataControl1.OnEditCopy(e);
        }

        [UltraToolHandlerAttribute("editFindAndReplaceFind")]
        public void OnEditFindReplaceFind(ToolClickEventArgs e)
        {
            this.resultDataControl1.OnEditFindReplaceFind(e);
        }

        [UltraToolHandlerAttribute("editSelectAll")]
        public void OnEditSelectAll(ToolClickEventArgs e)
        {
            this.resultDataControl1.OnEditSelectAll(e);
        }

        #endregion

        #region "File" Menu Event Handlers

        [UltraToolHandlerAttribute("fileOpenDeploymentPackage")]
        public void OnFileOpenDeploymentPackage(ToolClickEventArgs e)
        {
            // Uses the same four checks as SaveDeploymentPackage and UpdateTools. On success the
            // package is written to a temp file and then opened.
            DataGroupEx dataGroup = this.DataSource as DataGroupEx;
            if (dataGroup == null || string.IsNullOrEmpty(dataGroup.DeploymentID) || dataGroup.PackageInfo == null || string.IsNullOrEmpty(dataGroup.PackageInfo.Stream))
                MessageBox.Show(this, "The current results do not contain an associated Package that can be opened.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                this.SaveDeploymentPackage(dataGroup, null, true);
        }

        [UltraToolHandlerAttribute("fileSave")]
        public void OnFileSave(ToolClickEventArgs e)
        {
            // Plain Save always prompts for a file name, just like Save As.
            OnFileSaveAs(e);
        }

        [UltraToolHandlerAttribute("fileSaveAs")]
        public void OnFileSaveAs(ToolClickEventArgs e)
        {
            // Any other kind of DataSource, including null, makes this handler do nothing.
            if (this.DataSource is DataGroupEx || this.DataSource is DataSetEx)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.AddExtension = true;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = "cre";
                dlg.DereferenceLinks = true;
                dlg.Filter = "Combine Result Files (*.cre)|*.cre|All files (*.*)|*.*";
                dlg.OverwritePrompt = true;
                dlg.RestoreDirectory = false;
                dlg.FileName = this.DefaultFileNameBaseResolved + ".cre";
                // The dialog is shown again only when the user answers No to the write-protection
                // prompt. Every other path, including a failed save, leaves after one attempt.
                while (DialogResult.OK == dlg.ShowDialog(this))
                {
                    try
                    {
                        string fileName = dlg.FileName;

                        // Read-only file?
                        if (File.Exists(fileName) && FileAttributesEx.GetReadOnly(fileName))
                        {
                            string text = string.Format("The selected file cannot be saved because it is write-protected. Would you like Combine to remove the write-protection and overwrite the file?\n\nFile: {0}", fileName);
                            DialogResult dr = MessageBox.Show(this, text, "Combine", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (DialogResult.Cancel == dr)
                                break;
                            // No means "choose another file", so the loop shows the save dialog
                            // again.
                            if (DialogResult.No == dr)
                                continue;

                            // Clears the read-only flag so the save below can overwrite the
                            // existing file.
                            FileAttributesEx.SetReadOnly(fileName, false);
                        }

                        // Save
                        DataResultEx dre = new DataResultEx();
                        // The whole data source, whether a group or a set, is wrapped in a
                        // DataResultEx and written as one file.
                        dre.Item = this.DataSource;
                        dre.Save(fileName);
                    }
                    catch (Exception x)
                    {
                        // Errors are handed to Lawg with this control and the class logger, and
                        // the loop then ends through the break below.
                        Diagnostics.Lawg.StdExceptionProcessing("Combine was unable to save the results.", this, log, x);
                    }

                    // Ends the loop after one save attempt, whether it succeeded or not.
                    break;
                }
            }
        }

        [UltraToolHandlerAttribute("fileSaveAsDeploymentPackage")]
        public void OnFileSaveAsDeploymentPackage(ToolClickEventArgs e)
        {
            DataGroupEx dataGroup = this.DataSource as DataGroupEx;
            // Same availability rule as OnFileOpenDeploymentPackage; here the user picks the .cpa
            // target, and nothing is opened afterwards.
            if (dataGroup == null || string.IsNullOrEmpty(dataGroup.DeploymentID) || dataGroup.PackageInfo == null || string.IsNullOrEmpty(dataGroup.PackageInfo.Stream))
                MessageBox.Show(this, "The current results do not contain an associated Package that can be saved.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.AddExtension = true;
                dlg.CheckPathExists = true;
                dlg.DefaultExt = "cpa";
                dlg.DereferenceLinks = true;
                dlg.Filter = "Combine Packages (*.cpa)|*.cpa|All files (*.*)|*.*";
                dlg.OverwritePrompt = true;
                dlg.RestoreDirectory = false;
                if (DialogResult.OK == dlg.ShowDialog(this))
                    this.SaveDeploymentPackage(dataGroup, dlg.FileName, false);
            }
        }

        [UltraToolHandlerAttribute("fileSaveToChangeHistory")]
        public void OnFileSaveToChangeHistory(ToolClickEventArgs e)
        {
            DataGroupEx dataGroup = this.DataSource as DataGroupEx;
            // A group without a DeploymentID gets this specific message first, before the general
            // Package check below.
            if (dataGroup != null && string.IsNullOrEmpty(dataGroup.DeploymentID))
            {
                MessageBox.Show(this, "Deployment results created from older versions of Combine cannot be saved to the Change History repository.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Requires a group flagged as both Package results and execution results; a bare
            // DataSetEx or a null source lands here.
            if (dataGroup == null || !dataGroup.IsPackageResults || !dataGroup.IsExecutionResults)
            {
                MessageBox.Show(this, "Only results from Package deployments can be saved to the Change History repository.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Checked last, after the results themselves have proven eligible.
            if (!PackageSettings.Instance.IsRepositoryDefined)
            {
                MessageBox.Show(this, "The results cannot be saved because the Change History repository is not properly defined. Please check your Change History settings.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Also save the DB Change Script in the change history repository?
            DialogResult dialogResult = MessageBox.Show(this, "Would you like to save the DB Change details to the Change History repository?\n\nNote: If you choose No, then only the general Package information will be saved to the Change History repository.", "Combine", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            // Yes saves the DB Change details as well, No saves only general Package information,
            // and Cancel stops without saving.
            if (DialogResult.Cancel == dialogResult)
                return;

            using (WaitCursor wc = new WaitCursor())
            {
                // Save in the change history repository
                try
                {
                    // The Yes/No answer becomes the flag that includes change details, and
                    // compression follows the repository setting in PackageSettings.
                    RepositoryManager.Save(dataGroup, false, DialogResult.Yes == dialogResult, PackageSettings.Instance.RepositoryCompressData);
                    MessageBox.Show(this, "The results were successfully saved to the Change History repository.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception x)
                {
                    // Restores the normal cursor before the error dialog, since the WaitCursor is
                    // still active inside the using block.
                    wc.RestoreCursor();
                    Diagnostics.Lawg.StdExceptionProcessing("Combine was unable to save the results to the Change History repository.", this, log, x);
                }
            }
        }

        #endregion

        /// <summary>
        /// Resets this to the default setting
        /// </summary>
        public virtual void Reset()
        {
            // Resets each property to its default; resetting the data source also clears the tree
            // and the pane.
            this.ResetCanContainPackageResults();
            this.ResetDataSource();
            this.ResetDefaultFileNameBase();
        }

        /// <summary>
        /// Resets this to the default setting
        /// </summary>
        public virtual void ResetCanContainPackageResults()
        {
            CanContainPackageResults = true;
        }

        /// <summary>
        /// Resets this to the default setting
        /// </summary>
        public virtual void ResetDataSource()
        {
            // Goes through the DataSource setter, so the tree is cleared and the tools are
            // refreshed.
            this.DataSource = null;
        }

        /// <summary>
        /// Resets this to the default setting
        /// </summary>
        public virtual void ResetDefaultFileNameBase()
        {
            this.DefaultFileNameBase = String.Empty;
        }

        private void resultDataControl1_NavigateToLine(object sender, NavigateToLineEventArgs e)
        {
            // Re-raises the data pane's event with this control as the sender.
            this.OnNavigateToLine(e);
        }

        /// <summary>
        /// Writes the group's PackageInfo.Stream to a .cpa file and, if asked, opens it in the main
        /// form. It returns quietly unless the group has a DeploymentID and a non-empty stream. A
        /// null fileName means a temp file named after the DeploymentID, for example "&lt;temp
        /// path&gt;\abc.cpa" for ID "abc".
        /// </summary>
        private void SaveDeploymentPackage(DataGroupEx dataGroupEx, string fileName, bool openAfterSave)
        {
            if (dataGroupEx == null || string.IsNullOrEmpty(dataGroupEx.DeploymentID) ||
                dataGroupEx.PackageInfo == null || string.IsNullOrEmpty(dataGroupEx.PackageInfo.Stream))
                return;

            using (WaitCursor wc = new WaitCursor())
            {
                // File name
                if (fileName == null)
                    fileName = Path.Combine(Path.GetTempPath(), dataGroupEx.DeploymentID.ToString() + ".cpa");

                // Save the package
                try
                {
                    // If the write fails, the error is reported and the method returns, so nothing
                    // is opened.
                    EncodedFile.WriteText(fileName, dataGroupEx.PackageInfo.Stream);
                }
                catch (Exception x)
                {
                    wc.RestoreCursor();
                    Diagnostics.Lawg.StdExceptionProcessing("An error occurred while saving the package.", this, log, x);
                    return;
                }

                // Open?
                if (openAfterSave)
                    MainForm.Instance.OpenFile(fileName, null);
            }
        }

        /// <summary>
        /// Tries each root node in order and stops at the first subtree that yields a match, so the
        /// topmost qualifying node in display order wins.
        /// </summary>
        public void SelectFirstNodeWithDataTable()
        {
            // Find first node that the user might be interested in
            bool dataFound = false;
            foreach (Infragistics.Win.UltraWinTree.UltraTreeNode utn in this.ultraTree1.Nodes)
                if (SelectFirstNodeWithDataTable(utn))
                {
                    dataFound = true;
                    break;
                }
            // With no qualifying node, the pane is emptied rather than left showing a previous
            // layout.
            if (!dataFound)
                this.resultDataControl1.DataLayout = null;
        }

        /// <summary>
        /// Depth-first, checking the node itself before its children. Only layouts over a table, a
        /// table extension, an aggregated table or a message collection count, so Script and
        /// execution plan nodes are never chosen automatically. Returns true once a node has been
        /// activated and selected.
        /// </summary>
        public bool SelectFirstNodeWithDataTable(UltraTreeNode node)
        {
            if (node != null)
            {
                if (node.Tag is ResultDataLayout)
                {
                    ResultDataLayout rdl = node.Tag as ResultDataLayout;
                    if (rdl.DataSource is DataTable || rdl.DataSource is DataTableEx || rdl.DataSource is AggregatedDataTableEx ||
                        rdl.DataSource is DataMessageExCollection)
                    {
                        this.ultraTree1.ActiveNode = node;
                        node.Selected = true;
                        return true;
                    }
                }
                foreach (UltraTreeNode n in node.Nodes)
                    if (SelectFirstNodeWithDataTable(n))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// The old source is captured before the replacement and disposed only after the tree has
        /// been rebuilt for the new one. It is disposed only when the caller asks and the object
        /// implements IDisposable.
        /// </summary>
        public void SetDataSource(object dataSource, bool disposeOfExistingDataSource)
        {
            object oldDataSource = this.DataSource;
            this.DataSource = dataSource;

            if (disposeOfExistingDataSource && oldDataSource is IDisposable)
                (oldDataSource as IDisposable).Dispose();
        }

        /// <summary>
        /// Follows the component-model ShouldSerialize convention: returns true when any property
        /// differs from its default.
        /// </summary>
        public virtual bool ShouldSerialize()
        {
            return this.ShouldSerializeCanContainPackageResults() || this.ShouldSerializeDataSource() ||
                this.ShouldSerializeDefaultFileNameBase() || this.ShouldSerializeDefaultFileNameBaseResolved();
        }

        public virtual bool ShouldSerializeCanContainPackageResults()
        {
            // Only the non-default value false is worth serializing.
            return !this.CanContainPackageResults;
        }

        public virtual bool ShouldSerializeDataSource()
        {
            // The data source is never serialized.
            return false;
        }

        public virtual bool ShouldSerializeDefaultFileNameBase()
        {
            // True when the base is non-empty; null counts as well, since it differs from the
            // empty-string default.
            return this.DefaultFileNameBase == null || this.DefaultFileNameBase.Length != 0;
        }

        public virtual bool ShouldSerializeDefaultFileNameBaseResolved()
        {
            // Derived from DefaultFileNameBase, so it is never serialized on its own.
            return false;
        }

        private void toolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Lets the inherited handler dispatch the click to the matching tool handler.
            this.HandleToolClick(e);
        }

        private void ultraTree1_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // Only the first selected node counts. A node whose Tag is not a ResultDataLayout,
            // such as a folder, makes the as-cast yield null and clears the pane.
            if (e.NewSelections.Count != 0)
                this.resultDataControl1.DataLayout = e.NewSelections[0].Tag as ResultDataLayout;
            else
                this.resultDataControl1.DataLayout = null;
        }

        /// <summary>
        /// Queue updating of tools
        /// </summary>
        public override bool UpdateTools()
        {
            // Always queues the update and returns true straight away; the real work happens later
            // on the UI thread.
            this.UpdateTools(true);
            return true;
        }

        /// <summary>
        /// Update tools with an optional update thread switch
        /// </summary>
        public void UpdateTools(bool asynchronous)
        {
            // A disposed control has no tools to update, so the call does nothing.
            if (this.IsDisposed)
                return;
            else if (asynchronous || this.InvokeRequired)
            {
                // BeginInvoke posts the delegate to the control's thread, where UpdateTools(false)
                // runs the synchronous branch. ObjectDisposedException is ignored because the
                // control may be disposed between the check above and the post.
                try
                {
                    MethodInvoker method = new MethodInvoker(delegate()
                    {
                        this.UpdateTools(false);
                        return;
                    });
                    this.BeginInvoke(method);
                }
                catch (ObjectDisposedException)
                {
                }
                return;
            }
            else
            {
                // Invoke base
                base.UpdateTools();

                ToolManager tm = ToolManager.Instance;
                // Tool changes are batched between BeginUpdate and EndUpdate, and the finally
                // block makes sure EndUpdate always runs.
                tm.BeginUpdate();
                try
                {

                    // File menu
                    bool canDoFileMenu = false;
                    bool isPackageDeploymentResult = false;
                    // Any non-null source enables saving. The Package tools additionally need a
                    // group with a DeploymentID and a non-empty PackageInfo.Stream, the same rule
                    // the Package handlers check.
                    if (this.DataSource != null)
                    {
                        canDoFileMenu = true;

                        DataGroupEx dataGroup = this.DataSource as DataGroupEx;
                        if (dataGroup != null && !string.IsNullOrEmpty(dataGroup.DeploymentID) && dataGroup.PackageInfo != null && !string.IsNullOrEmpty(dataGroup.PackageInfo.Stream))
                            isPackageDeploymentResult = true;
                    }

                    tm.SetToolEnabled("filePopup", true);
                    tm.SetToolEnabled("fileSave", canDoFileMenu, this.toolbarsManager);
                    tm.SetToolEnabled("fileSaveAs", canDoFileMenu);
                    // Visibility follows CanContainPackageResults. Enabled state is set only while
                    // the tools are visible, so hidden tools keep whatever state they had before.
                    toolbarsManager.Tools["fileSaveToChangeHistory"].SharedProps.Visible = CanContainPackageResults;
                    toolbarsManager.Tools["packagePopup"].SharedProps.Visible = CanContainPackageResults;
                    if (CanContainPackageResults)
                    {
                        tm.SetToolEnabled("fileSaveToChangeHistory", canDoFileMenu, this.toolbarsManager, false);
                        tm.SetToolEnabled("packagePopup", isPackageDeploymentResult, this.toolbarsManager, false);
                        tm.SetToolEnabled("fileOpenDeploymentPackage", isPackageDeploymentResult, this.toolbarsManager, false);
                        tm.SetToolEnabled("fileSaveAsDeploymentPackage", isPackageDeploymentResult, this.toolbarsManager, false);
                    }

                    // Edit menu
                    tm.SetToolEnabled("editPopup", true);
                    tm.SetToolEnabled("editCopy", true);
                    tm.SetToolEnabled("editPaste", true);
                    tm.SetToolEnabled("editSelectAll", true);

                }
                finally
                {
                    tm.EndUpdate();
                }
            }
        }

        #region IFindReplaceHandler Members

        /// <summary>
        /// Every find/replace member forwards to resultDataControl1 and returns its result
        /// unchanged.
        /// </summary>
        public FindReplaceResult Find(FindReplaceDirection direction)
        {
            return this.resultDataControl1.Find(direction);
        }

        public string GetSelectedText()
        {
            return this.resultDataControl1.GetSelectedText();
        }

        public FindReplaceResult MarkAll()
        {
            return this.resultDataControl1.MarkAll();
        }

        public FindReplaceResult Replace(FindReplaceDirection direction)
        {
            return this.resultDataControl1.Replace(direction);
        }

        public FindReplaceResult ReplaceAll()
        {
            return this.resultDataControl1.ReplaceAll();
        }

        public bool UpdateOptions()
        {
            return this.resultDataControl1.UpdateOptions();
        }

        #endregion

        #region Events

        /// <summary>
        /// Marks the event's backing field as non-serialized, so subscribers are not carried along
        /// when the object is serialized.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event EventHandler<NavigateToLineEventArgs> NavigateToLine;

        protected virtual void OnNavigateToLine(NavigateToLineEventArgs e)
        {
            // Raised only when there are subscribers, and always with this control as the sender.
            if (this.NavigateToLine != null)
                this.NavigateToLine(this, e);
        }

        #endregion

        /// <summary>
        /// Shared by all instances and passed to Lawg whenever a save or a package write fails.
        /// </summary>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
