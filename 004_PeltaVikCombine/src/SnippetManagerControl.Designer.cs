namespace PeltaVik.Combine
{
    public partial class SnippetManagerControl : PeltaVik.Combine.BaseUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar onlyToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.UltraWinToolbars.ButtonTool propertiesToolBarButton = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool viewProjectOutputWindowButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool contextMenuTree = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool snippetOpenInNewConnectedQueryButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("snippetOpenInNewConnectedQuery");
            Infragistics.Win.UltraWinToolbars.ButtonTool snippetOpenInNewQueryButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("snippetOpenInNewQuery");
            Infragistics.Win.UltraWinToolbars.ButtonTool snippetOpenInCurrentQueryButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("snippetOpenInCurrentQuery");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool newSnippetFolderButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool expandAllButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalExpandAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalCollapseAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool refreshSnippetsButtonTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalExpandAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalCollapseAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool snippetOpenInNewQueryButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("snippetOpenInNewQuery");
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool snippetOpenInCurrentQueryButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("snippetOpenInCurrentQuery");
            Infragistics.Win.UltraWinToolbars.ButtonTool snippetOpenInNewConnectedQueryButtonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("snippetOpenInNewConnectedQuery");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet6 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinTree.Override override3 = new Infragistics.Win.UltraWinTree.Override();
            Snippets.UI.SnippetTreeExSortComparer SnippetTreeExSortComparer = new Snippets.UI.SnippetTreeExSortComparer();
            PeltaVik.UI.UltraTreeExs.OverrideEx overrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
            this.toolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
            this.ultraTree1 = new PeltaVik.Snippets.UI.SnippetTreeEx();
            this._SnippetManagerControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._SnippetManagerControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._SnippetManagerControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            onlyToolbar2.DockedColumn = 0;
            onlyToolbar2.DockedRow = 0;
            onlyToolbar2.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            onlyToolbar2.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            onlyToolbar2.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Near;
            onlyToolbar2.Settings.PaddingLeft = 3;
            onlyToolbar2.ShowInToolbarList = false;
            onlyToolbar2.Text = "onlyToolbar";
            buttonTool8.InstanceProps.IsFirstInGroup = true;
            buttonTool12.InstanceProps.IsFirstInGroup = true;
            onlyToolbar2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool8,
            buttonTool12});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            onlyToolbar2});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            appearance9.Image = global::PeltaVik.Combine.Properties.Resources.generalNewFolder;
            propertiesToolBarButton.SharedProps.AppearancesSmall.Appearance = appearance9;
            propertiesToolBarButton.SharedProps.Caption = "Add Snippet Fol&der";
            propertiesToolBarButton.SharedProps.Category = "General";
            appearance11.Image = global::PeltaVik.Combine.Properties.Resources.viewProperties;
            viewProjectOutputWindowButtonTool.SharedProps.AppearancesSmall.Appearance = appearance11;
            viewProjectOutputWindowButtonTool.SharedProps.Caption = "P&roperties";
            viewProjectOutputWindowButtonTool.SharedProps.Category = "View";
            viewProjectOutputWindowButtonTool.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F4;
            appearance13.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
            buttonTool15.SharedProps.AppearancesSmall.Appearance = appearance13;
            buttonTool15.SharedProps.Caption = "Copy Snippet Text";
            buttonTool15.SharedProps.Category = "Edit";
            buttonTool15.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            appearance14.Image = global::PeltaVik.Combine.Properties.Resources.editDelete;
            buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance14;
            buttonTool13.SharedProps.Caption = "&Remove";
            buttonTool13.SharedProps.Category = "Edit";
            buttonTool13.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            contextMenuTree.SharedProps.Caption = "contextMenuTree";
            snippetOpenInCurrentQueryButtonTool.InstanceProps.IsFirstInGroup = true;
            newSnippetFolderButtonTool.InstanceProps.IsFirstInGroup = true;
            expandAllButtonTool.InstanceProps.IsFirstInGroup = true;
            refreshSnippetsButtonTool.InstanceProps.IsFirstInGroup = true;
            contextMenuTree.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            snippetOpenInNewConnectedQueryButtonTool,
            snippetOpenInNewQueryButtonTool,
            snippetOpenInCurrentQueryButtonTool,
            btnTool1,
            newSnippetFolderButtonTool,
            btnTool2,
            expandAllButtonTool,
            btnTool3,
            refreshSnippetsButtonTool});
            btnTool4.SharedProps.Caption = "Expand All";
            btnTool4.SharedProps.Category = "General";
            btnTool.SharedProps.Caption = "Collapse All";
            btnTool.SharedProps.Category = "General";
            appearance32.Image = global::PeltaVik.Combine.Properties.Resources.viewRefresh2;
            btnTool5.SharedProps.AppearancesSmall.Appearance = appearance32;
            btnTool5.SharedProps.Caption = "Refresh";
            btnTool5.SharedProps.Category = "View";
            btnTool5.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
            appearance33.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            snippetOpenInNewQueryButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance33;
            snippetOpenInNewQueryButtonTool2.SharedProps.Caption = "Open in New Query";
            snippetOpenInNewQueryButtonTool2.SharedProps.Category = "Snippet";
            snippetOpenInCurrentQueryButtonTool2.SharedProps.Caption = "Open in Current Query";
            snippetOpenInCurrentQueryButtonTool2.SharedProps.Category = "Snippet";
            appearance8.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            snippetOpenInNewConnectedQueryButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance8;
            snippetOpenInNewConnectedQueryButtonTool2.SharedProps.Caption = "Open in New Connected Query";
            snippetOpenInNewConnectedQueryButtonTool2.SharedProps.Category = "Snippet";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            propertiesToolBarButton,
            viewProjectOutputWindowButtonTool,
            buttonTool15,
            buttonTool13,
            contextMenuTree,
            btnTool4,
            btnTool,
            btnTool5,
            snippetOpenInNewQueryButtonTool2,
            snippetOpenInCurrentQueryButtonTool2,
            snippetOpenInNewConnectedQueryButtonTool2});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // ultraTree1
            // 
            this.ultraTree1.AllowDrop = true;
            this.ultraTree1.ColumnSettings.RootColumnSet = ultraTreeColumnSet6;
            this.toolbarsManager.SetContextMenuUltra(this.ultraTree1, "contextMenuTree");
            this.ultraTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree1.HideSelection = false;
            this.ultraTree1.ImageSetName = "SnippetTreeEx";
            this.ultraTree1.Location = new System.Drawing.Point(0, 52);
            this.ultraTree1.Name = "ultraTree1";
            override3.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.EnterEditMode;
            override3.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            override3.ShowEditorButtons = Infragistics.Win.UltraWinTree.ShowEditorButtons.Hover;
            override3.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override3.SortComparer = SnippetTreeExSortComparer;
            this.ultraTree1.Override = override3;
            overrideEx1.NodeDoubleClickActionEx = PeltaVik.UI.UltraTreeExs.NodeDoubleClickActionEx.OpenItem;
            overrideEx1.RefreshNodesOnRefresh = PeltaVik.DefaultableBoolean.False;
            this.ultraTree1.OverrideEx = overrideEx1;
            this.ultraTree1.Size = new System.Drawing.Size(256, 364);
            this.ultraTree1.SkipReload = false;
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
            this.ultraTree1.NodeDoubleClicked += new PeltaVik.UI.UltraTreeExs.UltraTreeEx.NodeDoubleClickedHandler(this.ultraTree1_NodeDoubleClicked);
            this.ultraTree1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraTree1_KeyDown);
            this.ultraTree1.Enter += new System.EventHandler(this.ultraTree1_Enter);
            // 
            // _SnippetManagerControl_Toolbars_Dock_Area_Left
            // 
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 52);
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.Name = "_SnippetManagerControl_Toolbars_Dock_Area_Left";
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 364);
            this._SnippetManagerControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _SnippetManagerControl_Toolbars_Dock_Area_Right
            // 
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(256, 52);
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.Name = "_SnippetManagerControl_Toolbars_Dock_Area_Right";
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 364);
            this._SnippetManagerControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _SnippetManagerControl_Toolbars_Dock_Area_Top
            // 
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.Name = "_SnippetManagerControl_Toolbars_Dock_Area_Top";
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(256, 52);
            this._SnippetManagerControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _SnippetManagerControl_Toolbars_Dock_Area_Bottom
            // 
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 416);
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.Name = "_SnippetManagerControl_Toolbars_Dock_Area_Bottom";
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(256, 0);
            this._SnippetManagerControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // SnippetManagerControl
            // 
            this.Controls.Add(this.ultraTree1);
            this.Controls.Add(this._SnippetManagerControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._SnippetManagerControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._SnippetManagerControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._SnippetManagerControl_Toolbars_Dock_Area_Bottom);
            this.DoubleBuffered = true;
            this.Name = "SnippetManagerControl";
            this.Size = new System.Drawing.Size(256, 416);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.ResumeLayout(false);

        }

        private PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx toolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SnippetManagerControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SnippetManagerControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SnippetManagerControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _SnippetManagerControl_Toolbars_Dock_Area_Bottom;
        private PeltaVik.Snippets.UI.SnippetTreeEx ultraTree1;
    }
}
