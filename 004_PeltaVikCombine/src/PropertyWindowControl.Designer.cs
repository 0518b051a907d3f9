namespace PeltaVik.Combine {
  partial class PropertyWindowControl {
    private System.ComponentModel.IContainer components;
    private PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx ultraToolbarsManager1;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertyWindowControl_Toolbars_Dock_Area_Left;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertyWindowControl_Toolbars_Dock_Area_Right;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertyWindowControl_Toolbars_Dock_Area_Top;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PropertyWindowControl_Toolbars_Dock_Area_Bottom;
    private System.Windows.Forms.Panel fillPanel;
    private PeltaVik.UI.PropertyGridEx propertyGrid;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.UltraWinToolbars.OptionSet optionSet1 = new Infragistics.Win.UltraWinToolbars.OptionSet("view");
      Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
      Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewCategorized", "view");
      Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewSortAlphabeticallyAscending", "view");
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
      Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewCategorized", "view");
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyWindowControl));
      Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("viewSortAlphabeticallyAscending", "view");
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      this.ultraToolbarsManager1 = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
      this.fillPanel = new System.Windows.Forms.Panel();
      this.propertyGrid = new PeltaVik.UI.PropertyGridEx();
      this._PropertyWindowControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._PropertyWindowControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._PropertyWindowControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
      ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
      this.fillPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // ultraToolbarsManager1
      // 
      this.ultraToolbarsManager1.DesignerFlags = 1;
      this.ultraToolbarsManager1.DockWithinContainer = this;
      this.ultraToolbarsManager1.MenuAnimationStyle = Infragistics.Win.UltraWinToolbars.MenuAnimationStyle.Slide;
      optionSet1.AllowAllUp = false;
      this.ultraToolbarsManager1.OptionSets.Add(optionSet1);
      this.ultraToolbarsManager1.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
      this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
      this.ultraToolbarsManager1.ShowQuickCustomizeButton = false;
      this.ultraToolbarsManager1.ShowShortcutsInToolTips = true;
      this.ultraToolbarsManager1.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
      ultraToolbar1.DockedColumn = 0;
      ultraToolbar1.DockedRow = 0;
      stateButtonTool1.Checked = true;
      buttonTool1.InstanceProps.IsFirstInGroup = true;
      ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool1,
            stateButtonTool2,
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
      this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
      stateButtonTool3.Checked = true;
      stateButtonTool3.OptionSetKey = "view";
      appearance4.Image = resources.GetObject("appearance4.Image");
      stateButtonTool3.SharedProps.AppearancesSmall.Appearance = appearance4;
      stateButtonTool3.SharedProps.Caption = "Categorized";
      stateButtonTool3.SharedProps.Category = "View";
      stateButtonTool3.SharedProps.CustomizerCaption = "View Categorized";
      stateButtonTool4.OptionSetKey = "view";
      appearance5.Image = resources.GetObject("appearance5.Image");
      stateButtonTool4.SharedProps.AppearancesSmall.Appearance = appearance5;
      stateButtonTool4.SharedProps.Caption = "Alphabetic";
      stateButtonTool4.SharedProps.Category = "View";
      appearance6.Image = resources.GetObject("appearance6.Image");
      buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance6;
      buttonTool2.SharedProps.Caption = "Refresh";
      buttonTool2.SharedProps.Category = "View";
      buttonTool2.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
      this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool3,
            stateButtonTool4,
            buttonTool2});
      this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
      // 
      // fillPanel
      // 
      this.fillPanel.Controls.Add(this.propertyGrid);
      this.fillPanel.Cursor = System.Windows.Forms.Cursors.Default;
      this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.fillPanel.Location = new System.Drawing.Point(0, 26);
      this.fillPanel.Name = "fillPanel";
      this.fillPanel.Size = new System.Drawing.Size(248, 124);
      this.fillPanel.TabIndex = 0;
      // 
      // propertyGrid
      // 
      this.propertyGrid.AllowResetAll = false;
      this.propertyGrid.BackColor = System.Drawing.SystemColors.Control;
      this.propertyGrid.CommandsBackColor = System.Drawing.SystemColors.Control;
      this.propertyGrid.CommandsForeColor = System.Drawing.SystemColors.ControlText;
      this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.propertyGrid.LineColor = System.Drawing.SystemColors.ControlLight;
      this.propertyGrid.Location = new System.Drawing.Point(0, 0);
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.ShowContextMenu = true;
      this.propertyGrid.Size = new System.Drawing.Size(248, 124);
      this.propertyGrid.TabIndex = 0;
      this.propertyGrid.ToolbarVisible = false;
      this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
      // 
      // _PropertyWindowControl_Toolbars_Dock_Area_Left
      // 
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.Name = "_PropertyWindowControl_Toolbars_Dock_Area_Left";
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 124);
      this._PropertyWindowControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
      // 
      // _PropertyWindowControl_Toolbars_Dock_Area_Right
      // 
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(248, 26);
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.Name = "_PropertyWindowControl_Toolbars_Dock_Area_Right";
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 124);
      this._PropertyWindowControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
      // 
      // _PropertyWindowControl_Toolbars_Dock_Area_Top
      // 
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.Name = "_PropertyWindowControl_Toolbars_Dock_Area_Top";
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(248, 26);
      this._PropertyWindowControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
      // 
      // _PropertyWindowControl_Toolbars_Dock_Area_Bottom
      // 
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 150);
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.Name = "_PropertyWindowControl_Toolbars_Dock_Area_Bottom";
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(248, 0);
      this._PropertyWindowControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
      // 
      // PropertyWindowControl
      // 
      this.Controls.Add(this.fillPanel);
      this.Controls.Add(this._PropertyWindowControl_Toolbars_Dock_Area_Left);
      this.Controls.Add(this._PropertyWindowControl_Toolbars_Dock_Area_Right);
      this.Controls.Add(this._PropertyWindowControl_Toolbars_Dock_Area_Top);
      this.Controls.Add(this._PropertyWindowControl_Toolbars_Dock_Area_Bottom);
      this.Name = "PropertyWindowControl";
      this.Size = new System.Drawing.Size(248, 150);
      ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
      this.fillPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
