namespace PeltaVik.Combine
{
    public partial class SqlScriptChildForm : BaseForm, IFindReplaceHandler
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("266ba9f8-cc8a-494a-a0e7-36ce65355a5f"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("d05e3e84-1323-4802-9bcc-f02d964a0dbc"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("266ba9f8-cc8a-494a-a0e7-36ce65355a5f"), -1);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("54e7d5b5-971c-4579-bcca-d99f658f051e"), new System.Guid("34910db6-5b4b-4b8c-82f9-81a34679d720"), -1, new System.Guid("266ba9f8-cc8a-494a-a0e7-36ce65355a5f"), 0);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("34910db6-5b4b-4b8c-82f9-81a34679d720"));
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlScriptChildForm));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel5 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel6 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel7 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel8 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel9 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningHideSelection");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningToggleOutliningExpansion");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningToggleAllOutlining");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningStopOutlining");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningStopHidingCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningStartAutomaticOutlining");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editOutliningPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningHideSelection");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningToggleOutliningExpansion");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningToggleAllOutlining");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningStopOutlining");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningStopHidingCurrent");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editOutliningStartAutomaticOutlining");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuEditor");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editCombineVariablesPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editIntelliPromptInsertSnippet");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editIntelliPromptSurroundWith");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editBookmarksPopup");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editOutliningPopup");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editIntelliPromptPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editBookmarksPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksToggleBookmark");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksNextBookmark");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksPreviousBookmark");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksClearBookmarks");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksToggleBookmark");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksNextBookmark");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksPreviousBookmark");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editBookmarksClearBookmarks");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editIntelliPromptPopup");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("editIntelliPromptEnabled", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("editIntelliPromptDBConnectionEnabled", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool9 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("editIntelliPromptDBConnectionEnabled", "");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool10 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("editIntelliPromptEnabled", "");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editEnvironmentVariablesInsert");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool10 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("editCombineVariablesPopup");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editEnvironmentVariablesInsert");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSystemVariablesInsert");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCombineVariablesPreview");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCombineVariablesClearPreviewMarkers");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCombineVariablesPreview");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCombineVariablesClearPreviewMarkers");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editIntelliPromptInsertSnippet");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editIntelliPromptSurroundWith");
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSystemVariablesInsert");
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
    
            this.resultPanel = new System.Windows.Forms.Panel();
            this.outputPanel = new System.Windows.Forms.Panel();
            this.executeProgress = new System.Windows.Forms.ProgressBar();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._SqlScriptChildFormUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SqlScriptChildFormUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SqlScriptChildFormUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SqlScriptChildFormUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._SqlScriptChildFormAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.executeTimer = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider = new PeltaVik.UI.HelpProviderEx();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.editor = new PeltaVik.UI.Editor.EditorControl();
            this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.imageListIntelli = new System.Windows.Forms.ImageList(this.components);
            this.toolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
            this._BaseForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._BaseForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this._SqlScriptChildFormAutoHideControl.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.statusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            //
            // resultPanel
            //
            this.resultPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultPanel.Location = new System.Drawing.Point(0, 20);
            this.resultPanel.Name = "resultPanel";
            this.resultPanel.Size = new System.Drawing.Size(603, 142);
            this.resultPanel.TabIndex = 0;
            //
            // outputPanel
            //
            this.outputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputPanel.Location = new System.Drawing.Point(0, 20);
            this.outputPanel.Name = "outputPanel";
            this.outputPanel.Size = new System.Drawing.Size(603, 162);
            this.outputPanel.TabIndex = 1;
            //
            // executeProgress
            //
            this.executeProgress.Enabled = false;
            this.executeProgress.Location = new System.Drawing.Point(486, 4);
            this.executeProgress.Name = "executeProgress";
            this.executeProgress.Size = new System.Drawing.Size(98, 17);
            this.executeProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.executeProgress.TabIndex = 11;
            //
            // ultraDockManager1
            //
            this.ultraDockManager1.AnimationSpeed = Infragistics.Win.UltraWinDock.AnimationSpeed.StandardSpeedPlus2;
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane1.DockedBefore = new System.Guid("34910db6-5b4b-4b8c-82f9-81a34679d720");
            dockableControlPane1.Control = this.resultPanel;
            dockableControlPane1.FlyoutSize = new System.Drawing.Size(-1, 162);
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(40, 222, 656, 170);
            dockableControlPane1.Pinned = false;
            appearance1.Image = global::PeltaVik.Combine.Properties.Resources.viewResults;
            dockableControlPane1.Settings.Appearance = appearance1;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Results";
            dockableControlPane2.Control = this.outputPanel;
            dockableControlPane2.FlyoutSize = new System.Drawing.Size(-1, 182);
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(209, 50, 200, 100);
            dockableControlPane2.Pinned = false;
            appearance2.Image = global::PeltaVik.Combine.Properties.Resources.viewOutput;
            dockableControlPane2.Settings.Appearance = appearance2;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            dockableControlPane2.Text = "Output";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1,
            dockableControlPane2});
            dockAreaPane1.Size = new System.Drawing.Size(603, 182);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(347, 339);
            dockAreaPane2.Size = new System.Drawing.Size(531, 95);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.ultraDockManager1.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
            this.ultraDockManager1.AfterDockChange += new Infragistics.Win.UltraWinDock.PaneEventHandler(this.ultraDockManager1_AfterDockChange);
            this.ultraDockManager1.AfterPaneButtonClick += new Infragistics.Win.UltraWinDock.PaneButtonEventHandler(this.ultraDockManager1_AfterPaneButtonClick);
            this.ultraDockManager1.AfterSplitterDrag += new Infragistics.Win.UltraWinDock.PanesEventHandler(this.ultraDockManager1_AfterSplitterDrag);
            this.ultraDockManager1.PaneActivate += new Infragistics.Win.UltraWinDock.ControlPaneEventHandler(this.ultraDockManager1_PaneActivate);
            this.ultraDockManager1.PaneDeactivate += new Infragistics.Win.UltraWinDock.ControlPaneEventHandler(this.ultraDockManager1_PaneDeactivate);
            //
            // _SqlScriptChildFormUnpinnedTabAreaLeft
            //
            this._SqlScriptChildFormUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._SqlScriptChildFormUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._SqlScriptChildFormUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._SqlScriptChildFormUnpinnedTabAreaLeft.Name = "_SqlScriptChildFormUnpinnedTabAreaLeft";
            this._SqlScriptChildFormUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._SqlScriptChildFormUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 524);
            this._SqlScriptChildFormUnpinnedTabAreaLeft.TabIndex = 0;
            //
            // _SqlScriptChildFormUnpinnedTabAreaRight
            //
            this._SqlScriptChildFormUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._SqlScriptChildFormUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._SqlScriptChildFormUnpinnedTabAreaRight.Location = new System.Drawing.Point(603, 0);
            this._SqlScriptChildFormUnpinnedTabAreaRight.Name = "_SqlScriptChildFormUnpinnedTabAreaRight";
            this._SqlScriptChildFormUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._SqlScriptChildFormUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 524);
            this._SqlScriptChildFormUnpinnedTabAreaRight.TabIndex = 1;
            //
            // _SqlScriptChildFormUnpinnedTabAreaTop
            //
            this._SqlScriptChildFormUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._SqlScriptChildFormUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._SqlScriptChildFormUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._SqlScriptChildFormUnpinnedTabAreaTop.Name = "_SqlScriptChildFormUnpinnedTabAreaTop";
            this._SqlScriptChildFormUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._SqlScriptChildFormUnpinnedTabAreaTop.Size = new System.Drawing.Size(603, 0);
            this._SqlScriptChildFormUnpinnedTabAreaTop.TabIndex = 2;
            //
            // _SqlScriptChildFormUnpinnedTabAreaBottom
            //
            this._SqlScriptChildFormUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._SqlScriptChildFormUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._SqlScriptChildFormUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 503);
            this._SqlScriptChildFormUnpinnedTabAreaBottom.Name = "_SqlScriptChildFormUnpinnedTabAreaBottom";
            this._SqlScriptChildFormUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._SqlScriptChildFormUnpinnedTabAreaBottom.Size = new System.Drawing.Size(603, 21);
            this._SqlScriptChildFormUnpinnedTabAreaBottom.TabIndex = 3;
            //
            // _SqlScriptChildFormAutoHideControl
            //
            this._SqlScriptChildFormAutoHideControl.Controls.Add(this.dockableWindow2);
            this._SqlScriptChildFormAutoHideControl.Controls.Add(this.dockableWindow1);
            this._SqlScriptChildFormAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._SqlScriptChildFormAutoHideControl.Location = new System.Drawing.Point(0, 468);
            this._SqlScriptChildFormAutoHideControl.Name = "_SqlScriptChildFormAutoHideControl";
            this._SqlScriptChildFormAutoHideControl.Owner = this.ultraDockManager1;
            this._SqlScriptChildFormAutoHideControl.Size = new System.Drawing.Size(603, 35);
            this._SqlScriptChildFormAutoHideControl.TabIndex = 4;
            //
            // dockableWindow2
            //
            this.dockableWindow2.Controls.Add(this.resultPanel);
            this.dockableWindow2.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(603, 162);
            this.dockableWindow2.TabIndex = 10;
            //
            // dockableWindow1
            //
            this.dockableWindow1.Controls.Add(this.outputPanel);
            this.dockableWindow1.Location = new System.Drawing.Point(-10000, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(603, 182);
            this.dockableWindow1.TabIndex = 11;
            //
            // executeTimer
            //
            this.executeTimer.Interval = 500;
            this.executeTimer.Tick += new System.EventHandler(this.executeTimer_Tick);
            //
            // imageList1
            //
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "queryDisconnected.png");
            this.imageList1.Images.SetKeyName(1, "queryConnect.png");
            this.imageList1.Images.SetKeyName(2, "queryExecuting.png");
            this.imageList1.Images.SetKeyName(3, "queryDisconnect.png");
            this.imageList1.Images.SetKeyName(4, "queryPendingExecution.png");
            this.imageList1.Images.SetKeyName(5, "sourceControlAdded.png");
            this.imageList1.Images.SetKeyName(6, "sourceControlAddedMissing.png");
            this.imageList1.Images.SetKeyName(7, "sourceControlCheckin.png");
            this.imageList1.Images.SetKeyName(8, "sourceControlCheckout.png");
            this.imageList1.Images.SetKeyName(9, "sourceControlCheckoutMissing.png");
            this.imageList1.Images.SetKeyName(10, "sourceControlCheckoutOther.png");
            this.imageList1.Images.SetKeyName(11, "sourceControlCheckoutOtherMissing.png");
            this.imageList1.Images.SetKeyName(12, "sourceControlLaunchClient.png");
            this.imageList1.Images.SetKeyName(13, "sourceControlLocked.png");
            this.imageList1.Images.SetKeyName(14, "sourceControlLockedMissing.png");
            this.imageList1.Images.SetKeyName(15, "sourceControlNotAvailable.png");
            this.imageList1.Images.SetKeyName(16, "sourceControlNotAvailableMissing.png");
            //
            // windowDockingArea1
            //
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 337);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(603, 187);
            this.windowDockingArea1.TabIndex = 5;
            //
            // windowDockingArea3
            //
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.windowDockingArea3.Location = new System.Drawing.Point(4, 4);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.ultraDockManager1;
            this.windowDockingArea3.Size = new System.Drawing.Size(531, 95);
            this.windowDockingArea3.TabIndex = 0;
            //
            // editor
            //
            this.toolbarsManager.SetContextMenuUltra(this.editor, "contextMenuEditor");
            this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editor.Location = new System.Drawing.Point(0, 0);
            this.editor.Name = "editor";
            this.editor.Size = new System.Drawing.Size(603, 503);
            this.editor.TabIndex = 0;
            //
            // statusBar
            //
            this.statusBar.Controls.Add(this.executeProgress);
            this.statusBar.ImageList = this.imageList1;
            this.statusBar.Location = new System.Drawing.Point(0, 524);
            this.statusBar.Name = "statusBar";
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.statusBar.PanelAppearance = appearance3;
            ultraStatusPanel1.Key = "status";
            ultraStatusPanel1.MinWidth = 200;
            ultraStatusPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
            ultraStatusPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel2.Control = this.executeProgress;
            ultraStatusPanel2.Key = "progress";
            ultraStatusPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Control;
            ultraStatusPanel2.Visible = false;
            ultraStatusPanel3.Key = "sccInfo";
            ultraStatusPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel3.Visible = false;
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel4.Key = "serverInfo";
            ultraStatusPanel4.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel4.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel5.Key = "userInfo";
            ultraStatusPanel5.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel5.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel6.Key = "dbInfo";
            ultraStatusPanel6.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel6.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel7.Key = "timeElapsed";
            ultraStatusPanel7.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel7.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel8.Key = "rowCount";
            ultraStatusPanel8.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel8.WrapText = Infragistics.Win.DefaultableBoolean.False;
            ultraStatusPanel9.Key = "charPos";
            ultraStatusPanel9.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            ultraStatusPanel9.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3,
            ultraStatusPanel4,
            ultraStatusPanel5,
            ultraStatusPanel6,
            ultraStatusPanel7,
            ultraStatusPanel8,
            ultraStatusPanel9});
            this.statusBar.Size = new System.Drawing.Size(603, 23);
            this.statusBar.TabIndex = 7;
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            //
            // imageListIntelli
            //
            this.imageListIntelli.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIntelli.ImageStream")));
            this.imageListIntelli.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIntelli.Images.SetKeyName(0, "database.png");
            this.imageListIntelli.Images.SetKeyName(1, "databaseCheckConstraint.png");
            this.imageListIntelli.Images.SetKeyName(2, "databaseColumn.png");
            this.imageListIntelli.Images.SetKeyName(3, "databaseDefaultConstraint.png");
            this.imageListIntelli.Images.SetKeyName(4, "databaseForeignKey.png");
            this.imageListIntelli.Images.SetKeyName(5, "databaseIndex.png");
            this.imageListIntelli.Images.SetKeyName(6, "databaseKeyword.png");
            this.imageListIntelli.Images.SetKeyName(7, "databaseLinkedServer.png");
            this.imageListIntelli.Images.SetKeyName(8, "databaseLogin.png");
            this.imageListIntelli.Images.SetKeyName(9, "databasePrimaryKey.png");
            this.imageListIntelli.Images.SetKeyName(10, "databaseReturnValue.png");
            this.imageListIntelli.Images.SetKeyName(11, "databaseServer.png");
            this.imageListIntelli.Images.SetKeyName(12, "databaseStoredProcedure.png");
            this.imageListIntelli.Images.SetKeyName(13, "databaseSystemVariable.png");
            this.imageListIntelli.Images.SetKeyName(14, "databaseTable.png");
            this.imageListIntelli.Images.SetKeyName(15, "databaseTrigger.png");
            this.imageListIntelli.Images.SetKeyName(16, "databaseUniqueKey.png");
            this.imageListIntelli.Images.SetKeyName(17, "databaseUserVariable.png");
            this.imageListIntelli.Images.SetKeyName(18, "databaseView.png");
            this.imageListIntelli.Images.SetKeyName(19, "databaseAlias.png");
            //
            // toolbarsManager
            //
            this.toolbarsManager.DesignerFlags = 0;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.DockWithinContainerBaseType = typeof(BaseForm);
            this.toolbarsManager.MdiMergeable = false;
            this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            //
            // buttonTool11
            //
            appearance4.Image = global::PeltaVik.Combine.Properties.Resources.editCut;
            buttonTool11.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool11.SharedProps.Caption = "Cu&t";
            buttonTool11.SharedProps.Category = "Edit";
            buttonTool11.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            //
            // buttonTool12
            //
            appearance5.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
            buttonTool12.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool12.SharedProps.Caption = "Cop&y";
            buttonTool12.SharedProps.Category = "Edit";
            buttonTool12.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            //
            // buttonTool13
            //
            appearance6.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance6;
            buttonTool13.SharedProps.Caption = "&Paste";
            buttonTool13.SharedProps.Category = "Edit";
            buttonTool13.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            //
            // buttonTool1
            //
            buttonTool1.SharedProps.Caption = "Hide Selection";
            buttonTool1.SharedProps.Category = "Edit";
            //
            // buttonTool2
            //
            buttonTool2.SharedProps.Caption = "Toggle Outlining Expansion";
            buttonTool2.SharedProps.Category = "Edit";
            //
            // buttonTool3
            //
            buttonTool3.SharedProps.Caption = "Toggle All Outlining";
            buttonTool3.SharedProps.Category = "Edit";
            //
            // buttonTool4
            //
            buttonTool4.SharedProps.Caption = "Stop Outlining";
            buttonTool4.SharedProps.Category = "Edit";
            //
            // buttonTool5
            //
            buttonTool5.SharedProps.Caption = "Stop Hiding Current";
            buttonTool5.SharedProps.Category = "Edit";
            //
            // buttonTool6
            //
            buttonTool6.SharedProps.Caption = "Start Automatic Outlining";
            buttonTool6.SharedProps.Category = "Edit";
            //
            // popupMenuTool1
            //
            popupMenuTool1.SharedProps.Caption = "Outlining";
            popupMenuTool1.SharedProps.Category = "Edit";
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool14,
            buttonTool15});
            //
            // popupMenuTool2
            //
            popupMenuTool2.SharedProps.Caption = "contextMenuEditor";
            popupMenuTool3.InstanceProps.IsFirstInGroup = true;
            buttonTool19.InstanceProps.IsFirstInGroup = true;
            popupMenuTool4.InstanceProps.IsFirstInGroup = true;
            buttonTool21.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool16,
            buttonTool17,
            buttonTool18,
            popupMenuTool3,
            buttonTool19,
            buttonTool20,
            popupMenuTool4,
            popupMenuTool5,
            popupMenuTool6,
            buttonTool21});
            //
            // buttonTool22
            //
            appearance7.Image = global::PeltaVik.Combine.Properties.Resources.viewProperties;
            buttonTool22.SharedProps.AppearancesSmall.Appearance = appearance7;
            buttonTool22.SharedProps.Caption = "Properties...";
            buttonTool22.SharedProps.Category = "View";
            //
            // popupMenuTool7
            //
            popupMenuTool7.SharedProps.Caption = "Bookmarks";
            popupMenuTool7.SharedProps.Category = "Edit";
            popupMenuTool7.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool23,
            buttonTool24,
            buttonTool25,
            buttonTool26});
            //
            // buttonTool27
            //
            appearance8.Image = global::PeltaVik.Combine.Properties.Resources.editBookmarksToggleBookmark;
            buttonTool27.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool27.SharedProps.Caption = "Toggle Bookmark";
            buttonTool27.SharedProps.Category = "Edit";
            buttonTool27.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlF2;
            //
            // buttonTool28
            //
            appearance9.Image = global::PeltaVik.Combine.Properties.Resources.editBookmarksNextBookmark;
            buttonTool28.SharedProps.AppearancesSmall.Appearance = appearance9;
            buttonTool28.SharedProps.Caption = "Next Bookmark";
            buttonTool28.SharedProps.Category = "Edit";
            buttonTool28.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            //
            // buttonTool29
            //
            appearance10.Image = global::PeltaVik.Combine.Properties.Resources.editBookmarksPreviousBookmark;
            buttonTool29.SharedProps.AppearancesSmall.Appearance = appearance10;
            buttonTool29.SharedProps.Caption = "Previous Bookmark";
            buttonTool29.SharedProps.Category = "Edit";
            buttonTool29.SharedProps.Shortcut = System.Windows.Forms.Shortcut.ShiftF2;
            //
            // buttonTool30
            //
            appearance11.Image = global::PeltaVik.Combine.Properties.Resources.editBookmarksClearBookmarks;
            buttonTool30.SharedProps.AppearancesSmall.Appearance = appearance11;
            buttonTool30.SharedProps.Caption = "Clear Bookmarks";
            buttonTool30.SharedProps.Category = "Edit";
            buttonTool30.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftF2;
            //
            // popupMenuTool9
            //
            popupMenuTool9.SharedProps.Caption = "Intelli-Prompt";
            popupMenuTool9.SharedProps.Category = "Edit";
            popupMenuTool9.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            stateButtonTool1,
            stateButtonTool2});
            //
            // stateButtonTool9
            //
            appearance13.Image = global::PeltaVik.Combine.Properties.Resources.editIntelliPromptDatabase;
            stateButtonTool9.SharedProps.AppearancesSmall.Appearance = appearance13;
            stateButtonTool9.SharedProps.Caption = "DB Connection Enabled";
            stateButtonTool9.SharedProps.Category = "Edit";
            stateButtonTool9.SharedProps.CustomizerCaption = "Intelli-Prompt DB Connection Enabled";
            //
            // stateButtonTool10
            //
            appearance14.Image = global::PeltaVik.Combine.Properties.Resources.editIntelliPrompt;
            stateButtonTool10.SharedProps.AppearancesSmall.Appearance = appearance14;
            stateButtonTool10.SharedProps.Caption = "Enabled";
            stateButtonTool10.SharedProps.Category = "Edit";
            stateButtonTool10.SharedProps.CustomizerCaption = "Intelli-Prompt Enabled";
            //
            // buttonTool32
            //
            appearance15.Image = global::PeltaVik.Combine.Properties.Resources.containerEnvironmentVariable;
            buttonTool32.SharedProps.AppearancesSmall.Appearance = appearance15;
            buttonTool32.SharedProps.Caption = "Insert Environment Variable";
            buttonTool32.SharedProps.Category = "Edit";
            //
            // popupMenuTool10
            //
            appearance16.Image = global::PeltaVik.Combine.Properties.Resources.containerCombineVariable;
            popupMenuTool10.SharedProps.AppearancesSmall.Appearance = appearance16;
            popupMenuTool10.SharedProps.Caption = "Combine Variables";
            popupMenuTool10.SharedProps.Category = "Edit";
            popupMenuTool10.SharedProps.CustomizerCaption = "Combine Variables Popup";
            buttonTool35.InstanceProps.IsFirstInGroup = true;
            popupMenuTool10.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool33,
            buttonTool34,
            buttonTool35,
            buttonTool36});
            //
            // buttonTool37
            //
            buttonTool37.SharedProps.Caption = "Preview Script...";
            buttonTool37.SharedProps.Category = "Edit";
            buttonTool37.SharedProps.CustomizerCaption = "Combine Variables Preview";
            //
            // buttonTool38
            //
            buttonTool38.SharedProps.Caption = "Clear Preview Markers";
            buttonTool38.SharedProps.Category = "Edit";
            buttonTool38.SharedProps.CustomizerCaption = "Combine Variables Clear Preview Markers";
            //
            // buttonTool39
            //
            appearance17.Image = global::PeltaVik.Combine.Properties.Resources.snippetInsert;
            buttonTool39.SharedProps.AppearancesSmall.Appearance = appearance17;
            buttonTool39.SharedProps.Caption = "Insert Snippet...";
            buttonTool39.SharedProps.Category = "Edit";
            buttonTool39.SharedProps.CustomizerCaption = "Insert Snippet";
            //
            // buttonTool40
            //
            appearance18.Image = global::PeltaVik.Combine.Properties.Resources.snippetSurroundWith;
            buttonTool40.SharedProps.AppearancesSmall.Appearance = appearance18;
            buttonTool40.SharedProps.Caption = "Surround With...";
            buttonTool40.SharedProps.Category = "Edit";
            buttonTool40.SharedProps.CustomizerCaption = "Surround With";
            //
            // buttonTool41
            //
            appearance19.Image = global::PeltaVik.Combine.Properties.Resources.containerSystemVariable;
            buttonTool41.SharedProps.AppearancesSmall.Appearance = appearance19;
            buttonTool41.SharedProps.Caption = "Insert System Variable";
            buttonTool41.SharedProps.Category = "Edit";
            //
            // toolbarsManager
            //
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            popupMenuTool1,
            popupMenuTool2,
            buttonTool22,
            popupMenuTool7,
            buttonTool27,
            buttonTool28,
            buttonTool29,
            buttonTool30,
            popupMenuTool9,
            stateButtonTool9,
            stateButtonTool10,
            buttonTool32,
            popupMenuTool10,
            buttonTool37,
            buttonTool38,
            buttonTool39,
            buttonTool40,
            buttonTool41});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            //
            // _BaseForm_Toolbars_Dock_Area_Left
            //
            this._BaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._BaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Left.Name = "_BaseForm_Toolbars_Dock_Area_Left";
            this._BaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 524);
            this._BaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            //
            // _BaseForm_Toolbars_Dock_Area_Right
            //
            this._BaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._BaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(603, 0);
            this._BaseForm_Toolbars_Dock_Area_Right.Name = "_BaseForm_Toolbars_Dock_Area_Right";
            this._BaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 524);
            this._BaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            //
            // _BaseForm_Toolbars_Dock_Area_Top
            //
            this._BaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._BaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.Name = "_BaseForm_Toolbars_Dock_Area_Top";
            this._BaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(603, 0);
            this._BaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            //
            // _BaseForm_Toolbars_Dock_Area_Bottom
            //
            this._BaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._BaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._BaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._BaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._BaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 524);
            this._BaseForm_Toolbars_Dock_Area_Bottom.Name = "_BaseForm_Toolbars_Dock_Area_Bottom";
            this._BaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(603, 0);
            this._BaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            //
            // SqlScriptChildForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(603, 547);
            this.Controls.Add(this._SqlScriptChildFormAutoHideControl);
            this.Controls.Add(this.editor);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._SqlScriptChildFormUnpinnedTabAreaTop);
            this.Controls.Add(this._SqlScriptChildFormUnpinnedTabAreaBottom);
            this.Controls.Add(this._SqlScriptChildFormUnpinnedTabAreaLeft);
            this.Controls.Add(this._SqlScriptChildFormUnpinnedTabAreaRight);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._BaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.statusBar);
            this.helpProvider.SetHelpKeyword(this, "/HTML/EditorWindows.MainEditorWindow.htm");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SqlScriptChildForm";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.Text = "Sql Script";
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this._SqlScriptChildFormAutoHideControl.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.statusBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
