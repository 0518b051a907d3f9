using PeltaVik.UI.Editor;
using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine {
    partial class FindResultsControl {
        private System.ComponentModel.IContainer components;
        
        private PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx toolbarsManager;
        private System.Windows.Forms.Panel FindInPackageControl_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FindInPackageControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FindInPackageControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FindInPackageControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FindInPackageControl_Toolbars_Dock_Area_Bottom;
        private EditorControl editor;
        
        protected override void Dispose( bool disposing ) {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar onlyToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoCurrentToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoPreviousToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoPrevious");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoNextToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoNext");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsClearAllToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsClearAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceRefreshFindToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceRefreshFind");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceStopFindToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceStopFind");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoCurrent = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoCurrent");
            Infragistics.Win.Appearance editFindAndReplaceFindResultsGotoCurrentAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoNext = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoNext");
            Infragistics.Win.Appearance editFindAndReplaceFindResultsGotoNextAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoPrevious = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoPrevious");
            Infragistics.Win.Appearance editFindAndReplaceFindResultsGotoPreviousAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsClearAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsClearAll");
            Infragistics.Win.Appearance editFindAndReplaceFindResultsClearAllAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool editCopyToolbar = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.Appearance editCopyAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenuEditor = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuEditor");
            Infragistics.Win.UltraWinToolbars.ButtonTool editCopyContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool editSelectAllContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsClearAllContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsClearAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceRefreshFindContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceRefreshFind");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoCurrentContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoNextContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoNext");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceFindResultsGotoPreviousContextMenuEditor = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceFindResultsGotoPrevious");
            Infragistics.Win.UltraWinToolbars.ButtonTool editSelectAll = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceStopFind = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceStopFind");
            Infragistics.Win.Appearance editFindAndReplaceStopFindAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool editFindAndReplaceRefreshFind = new Infragistics.Win.UltraWinToolbars.ButtonTool("editFindAndReplaceRefreshFind");
            Infragistics.Win.Appearance editFindAndReplaceRefreshFindAppearance = new Infragistics.Win.Appearance();
            this.toolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
            this.editor = new PeltaVik.UI.Editor.EditorControl();
            this.FindInPackageControl_Fill_Panel = new System.Windows.Forms.Panel();
            this._FindInPackageControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FindInPackageControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FindInPackageControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.FindInPackageControl_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            onlyToolbar.DockedColumn = 0;
            onlyToolbar.DockedRow = 0;
            onlyToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            onlyToolbar.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            onlyToolbar.Settings.PaddingLeft = 3;
            onlyToolbar.ShowInToolbarList = false;
            onlyToolbar.Text = "onlyToolbar";
            editFindAndReplaceFindResultsGotoPreviousToolbar.InstanceProps.IsFirstInGroup = true;
            editFindAndReplaceFindResultsClearAllToolbar.InstanceProps.IsFirstInGroup = true;
            editFindAndReplaceRefreshFindToolbar.InstanceProps.IsFirstInGroup = true;
            onlyToolbar.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            editFindAndReplaceFindResultsGotoCurrentToolbar,
            editFindAndReplaceFindResultsGotoPreviousToolbar,
            editFindAndReplaceFindResultsGotoNextToolbar,
            editFindAndReplaceFindResultsClearAllToolbar,
            editFindAndReplaceRefreshFindToolbar,
            editFindAndReplaceStopFindToolbar});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            onlyToolbar});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            editFindAndReplaceFindResultsGotoCurrentAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceFindResultsGotoCurrent;
            editFindAndReplaceFindResultsGotoCurrent.SharedProps.AppearancesSmall.Appearance = editFindAndReplaceFindResultsGotoCurrentAppearance;
            editFindAndReplaceFindResultsGotoCurrent.SharedProps.Caption = "Goto Current";
            editFindAndReplaceFindResultsGotoCurrent.SharedProps.Category = "Edit";
            editFindAndReplaceFindResultsGotoCurrent.SharedProps.CustomizerCaption = "Find Results Goto Current";
            editFindAndReplaceFindResultsGotoNextAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceFindResultsGotoNext;
            editFindAndReplaceFindResultsGotoNext.SharedProps.AppearancesSmall.Appearance = editFindAndReplaceFindResultsGotoNextAppearance;
            editFindAndReplaceFindResultsGotoNext.SharedProps.Caption = "Goto Next";
            editFindAndReplaceFindResultsGotoNext.SharedProps.Category = "Edit";
            editFindAndReplaceFindResultsGotoNext.SharedProps.CustomizerCaption = "Find Results Goto Next";
            editFindAndReplaceFindResultsGotoPreviousAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceFindResultsGotoPrevious;
            editFindAndReplaceFindResultsGotoPrevious.SharedProps.AppearancesSmall.Appearance = editFindAndReplaceFindResultsGotoPreviousAppearance;
            editFindAndReplaceFindResultsGotoPrevious.SharedProps.Caption = "Goto Previous";
            editFindAndReplaceFindResultsGotoPrevious.SharedProps.Category = "Edit";
            editFindAndReplaceFindResultsGotoPrevious.SharedProps.CustomizerCaption = "Find Results Goto Previous";
            editFindAndReplaceFindResultsClearAllAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceFindResultsClearAll;
            editFindAndReplaceFindResultsClearAll.SharedProps.AppearancesSmall.Appearance = editFindAndReplaceFindResultsClearAllAppearance;
            editFindAndReplaceFindResultsClearAll.SharedProps.Caption = "Clear All";
            editFindAndReplaceFindResultsClearAll.SharedProps.Category = "Edit";
            editFindAndReplaceFindResultsClearAll.SharedProps.CustomizerCaption = "Find Results Clear All";
            editCopyAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
            editCopyToolbar.SharedProps.AppearancesSmall.Appearance = editCopyAppearance;
            editCopyToolbar.SharedProps.Caption = "Copy";
            editCopyToolbar.SharedProps.Category = "Edit";
            contextMenuEditor.SharedProps.Caption = "contextMenuEditor";
            editFindAndReplaceFindResultsClearAllContextMenuEditor.InstanceProps.IsFirstInGroup = true;
            editFindAndReplaceRefreshFindContextMenuEditor.InstanceProps.IsFirstInGroup = true;
            editFindAndReplaceFindResultsGotoCurrentContextMenuEditor.InstanceProps.IsFirstInGroup = true;
            contextMenuEditor.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            editCopyContextMenuEditor,
            editSelectAllContextMenuEditor,
            editFindAndReplaceFindResultsClearAllContextMenuEditor,
            editFindAndReplaceRefreshFindContextMenuEditor,
            editFindAndReplaceFindResultsGotoCurrentContextMenuEditor,
            editFindAndReplaceFindResultsGotoNextContextMenuEditor,
            editFindAndReplaceFindResultsGotoPreviousContextMenuEditor});
            editSelectAll.SharedProps.Caption = "Select All";
            editSelectAll.SharedProps.Category = "Edit";
            editFindAndReplaceStopFindAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceStopFind;
            editFindAndReplaceStopFind.SharedProps.AppearancesSmall.Appearance = editFindAndReplaceStopFindAppearance;
            editFindAndReplaceStopFind.SharedProps.Caption = "Stop Find";
            editFindAndReplaceStopFind.SharedProps.Category = "Edit";
            editFindAndReplaceRefreshFindAppearance.Image = global::PeltaVik.Combine.Properties.Resources.editFindAndReplaceRefreshFind;
            editFindAndReplaceRefreshFind.SharedProps.AppearancesSmall.Appearance = editFindAndReplaceRefreshFindAppearance;
            editFindAndReplaceRefreshFind.SharedProps.Caption = "Refresh Find";
            editFindAndReplaceRefreshFind.SharedProps.Category = "Edit";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            editFindAndReplaceFindResultsGotoCurrent,
            editFindAndReplaceFindResultsGotoNext,
            editFindAndReplaceFindResultsGotoPrevious,
            editFindAndReplaceFindResultsClearAll,
            editCopyToolbar,
            contextMenuEditor,
            editSelectAll,
            editFindAndReplaceStopFind,
            editFindAndReplaceRefreshFind});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            this.toolbarsManager.SetContextMenuUltra(this.editor, "contextMenuEditor");
            // 
            // editor
            // 
            this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editor.Location = new System.Drawing.Point(0, 0);
            this.editor.Name = "editor";
            this.editor.Size = new System.Drawing.Size(600, 374);
            this.editor.TabIndex = 0;
            // 
            // FindInPackageControl_Fill_Panel
            // 
            this.FindInPackageControl_Fill_Panel.Controls.Add(this.editor);
            this.FindInPackageControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FindInPackageControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FindInPackageControl_Fill_Panel.Location = new System.Drawing.Point(0, 27);
            this.FindInPackageControl_Fill_Panel.Name = "FindInPackageControl_Fill_Panel";
            this.FindInPackageControl_Fill_Panel.Size = new System.Drawing.Size(600, 374);
            this.FindInPackageControl_Fill_Panel.TabIndex = 0;
            // 
            // _FindInPackageControl_Toolbars_Dock_Area_Left
            // 
            this._FindInPackageControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FindInPackageControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FindInPackageControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FindInPackageControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FindInPackageControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 27);
            this._FindInPackageControl_Toolbars_Dock_Area_Left.Name = "_FindInPackageControl_Toolbars_Dock_Area_Left";
            this._FindInPackageControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 374);
            this._FindInPackageControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _FindInPackageControl_Toolbars_Dock_Area_Right
            // 
            this._FindInPackageControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FindInPackageControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FindInPackageControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FindInPackageControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FindInPackageControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(600, 27);
            this._FindInPackageControl_Toolbars_Dock_Area_Right.Name = "_FindInPackageControl_Toolbars_Dock_Area_Right";
            this._FindInPackageControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 374);
            this._FindInPackageControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _FindInPackageControl_Toolbars_Dock_Area_Top
            // 
            this._FindInPackageControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FindInPackageControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FindInPackageControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FindInPackageControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FindInPackageControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FindInPackageControl_Toolbars_Dock_Area_Top.Name = "_FindInPackageControl_Toolbars_Dock_Area_Top";
            this._FindInPackageControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(600, 27);
            this._FindInPackageControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _FindInPackageControl_Toolbars_Dock_Area_Bottom
            // 
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 401);
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.Name = "_FindInPackageControl_Toolbars_Dock_Area_Bottom";
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(600, 0);
            this._FindInPackageControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // FindResultsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FindInPackageControl_Fill_Panel);
            this.Controls.Add(this._FindInPackageControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FindInPackageControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FindInPackageControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FindInPackageControl_Toolbars_Dock_Area_Bottom);
            this.Name = "FindResultsControl";
            this.Size = new System.Drawing.Size(600, 401);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.FindInPackageControl_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
