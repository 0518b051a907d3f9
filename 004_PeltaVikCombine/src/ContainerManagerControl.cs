/*
 * Shows a tree of environments, folders, static and dynamic containers, databases and
 * repositories, with a toolbar and a context menu whose tool keys match the On... handlers tagged
 * with UltraToolHandlerAttribute. LoadSettings attaches the shared store manager from
 * ContainerSettings and starts each store's load, and Store_LoadFinished decrypts the loaded
 * objects, subscribes to their item events and rebuilds the tree. Most editing handlers run a
 * wizard or a tree operation, commit it, then save all stores and refresh the active-environment
 * combo, the property window and the tool states. ignoreItemEventsCount is the state they share:
 * while it is above zero, the item handlers and the BeforeSave handler do nothing, so a change
 * this control makes itself is saved by the handler that made it rather than a second time by the
 * events. Property-window and tool updates are posted to the UI thread with BeginInvoke, so they
 * do nothing until the control's handle exists.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using PeltaVik;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Scheduling;
using PeltaVik.Security.Cryptography;
using PeltaVik.Stores;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Combine
{
    /// <summary>
    /// Pane that edits the stores held by ContainerSettings.Instance.StoreManager; LoadSettings
    /// must run before the tree shows anything, since the tree gets its StoreManager only there.
    /// </summary>
    public class ContainerManagerControl : BaseUserControl
    {
        /// <summary>
        /// Signature used to post UpdatePropertyWindow back to the UI thread; the posted call
        /// always passes false, so on arrival it runs synchronously instead of posting itself
        /// again.
        /// </summary>
        private delegate void UpdatePropertyWindowDelegate(bool asynchronous);
        /// <summary>
        /// Same pattern as the delegate above, for posting UpdateTools with false.
        /// </summary>
        private delegate void UpdateToolsDelegate(bool asynchronous);
        /// <summary>
        /// Holds the single toolbar and both popup menus; UpdateTools passes it to ToolManager so
        /// enable and visible states also reach the tool instances this control owns.
        /// </summary>
        private PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx toolbarsManager;
        private UltraToolbarsDockArea _ContainerManagerControl_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _ContainerManagerControl_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _ContainerManagerControl_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _ContainerManagerControl_Toolbars_Dock_Area_Bottom;
        /// <summary>
        /// The container tree; every handler reads ActiveNode or SelectedNodes from it, and its
        /// StoreManager is assigned in LoadSettings.
        /// </summary>
        private PeltaVik.Containers.UI.ContainerTreeEx ultraTree1;

        /// <summary>
        /// Snapshot of the tree's appearance taken right after InitializeComponent, so Colors256
        /// can restore it after a 256-colour reset.
        /// </summary>
        protected Infragistics.Win.Appearance origAppearance;

        /// <summary>
        /// Nesting counter, not a flag: each increment is paired with a decrement, mostly in a
        /// finally block, and item events plus BeforeSave are ignored while it is not zero.
        /// Example: a wizard handler raises it to 1, its SaveSettings raises it to 2 and back to 1,
        /// and handlers stay muted until the outer finally returns it to 0. Drag and drop is the
        /// one pair split across two events.
        /// </summary>
        private int ignoreItemEventsCount;

        /// <summary>
        /// Standard logging helper.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Owns the components built with it, including toolbarsManager, which is constructed with
        /// this container; Dispose disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructors

        /// <summary>
        /// Builds the controls, then captures the tree appearance for Colors256; stores are not
        /// touched until LoadSettings.
        /// </summary>
        public ContainerManagerControl()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, since ultraTree1 does not exist before it; a clone
            // is kept so later changes to the tree's own appearance object do not alter the
            // snapshot.
            this.origAppearance = this.ultraTree1.Appearance.Clone() as Infragistics.Win.Appearance;
        }

        #endregion

        /// <summary>
        /// Besides disposing components, removes the two settings handlers LoadSettings added, so
        /// the ContainerSettings singleton no longer calls into this disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && null != this.components)
            {
                this.components.Dispose();
            }

            // The settings outlive this control (a later main window hooks up its own).
            if (disposing)
            {
                ContainerSettings.Instance.BeforeSave -= this.ContainerSettings_BeforeSave;
                ContainerSettings.Instance.SettingsChanged -= this.ContainerSettings_SettingsChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tool set: a tool key such as "editCopy" is defined once in
        /// toolbarsManager.Tools with its caption, image, category and shortcut, and appears again
        /// as an instance in the toolbar or in the "contextMenuTree" and "containerAddPopup"
        /// popups. The toolbar holds only Refresh and Properties, the tree gets "contextMenuTree"
        /// as its context menu and fills the area below the top dock area, ToolClick goes to
        /// toolbarsManager_ToolClick, and the tree's select, double-click, enter and drag-drop
        /// events go to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool62 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool63 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddEnvironment");
            Infragistics.Win.Appearance appearance44_1_1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeltaVik.Combine.ContainerManagerControl));
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            Infragistics.Win.Appearance appearance44_1_2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddStaticContainer");
            Infragistics.Win.Appearance appearance44_1_3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.Appearance appearance44_1_4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.Appearance appearance44_1_5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
            Infragistics.Win.Appearance appearance44_1_6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
            Infragistics.Win.Appearance appearance44_1_7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editRename");
            Infragistics.Win.Appearance appearance44_1_8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalOpen");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalLocate");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("containerAddPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerSetEnvironmentAsActive");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerEditEnvironmentVariables");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalExpandAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalCollapseAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWizard");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
            Infragistics.Win.Appearance appearance44_1_9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerImport");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerExport");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("containerAddPopup");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddEnvironment");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddStaticContainer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddDynamicContainer");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddDatabase");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddRepository");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuText");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalExpandAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalCollapseAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWizard");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerSetEnvironmentAsActive");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddDynamicContainer");
            Infragistics.Win.Appearance appearance44_2_1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            Infragistics.Win.Appearance appearance44_2_2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddDatabase");
            Infragistics.Win.Appearance appearance44_2_3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalOpen");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalLocate");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerEditEnvironmentVariables");
            Infragistics.Win.Appearance appearance44_2_4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("containerAddRepository");
            Infragistics.Win.Appearance appearance44_2_5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinTree.Override ultraTreeOverride1 = new Infragistics.Win.UltraWinTree.Override();
            PeltaVik.Containers.UI.ContainerTreeExSortComparer containerTreeExSortComparer1 = new PeltaVik.Containers.UI.ContainerTreeExSortComparer();
            PeltaVik.UI.UltraTreeExs.OverrideEx overrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
            this.toolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
            this.ultraTree1 = new PeltaVik.Containers.UI.ContainerTreeEx();
            this._ContainerManagerControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ContainerManagerControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ContainerManagerControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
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
            ultraToolbar2.DockedColumn = 0;
            ultraToolbar2.DockedRow = 0;
            ultraToolbar2.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar2.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar2.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Full;
            ultraToolbar2.Settings.PaddingLeft = 3;
            ultraToolbar2.ShowInToolbarList = false;
            ultraToolbar2.Text = "onlyToolbar";
            buttonTool63.InstanceProps.IsFirstInGroup = true;
            ultraToolbar2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool62,
            buttonTool63});
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar2});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            appearance44_1_1.Image = ((object)(resources.GetObject("appearance1.Image")));
            buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance44_1_1;
            buttonTool1.SharedProps.Caption = "Add &Envrionment...";
            buttonTool1.SharedProps.Category = "Container";
            appearance44_1_2.Image = ((object)(resources.GetObject("appearance2.Image")));
            buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance44_1_2;
            buttonTool2.SharedProps.Caption = "New Fol&der";
            buttonTool2.SharedProps.Category = "General";
            appearance44_1_3.Image = ((object)(resources.GetObject("appearance3.Image")));
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance44_1_3;
            buttonTool3.SharedProps.Caption = "&Add Static Container...";
            buttonTool3.SharedProps.Category = "Container";
            appearance44_1_4.Image = ((object)(resources.GetObject("appearance4.Image")));
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance44_1_4;
            buttonTool4.SharedProps.Caption = "P&roperties";
            buttonTool4.SharedProps.Category = "View";
            buttonTool4.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F4;
            appearance44_1_5.Image = ((object)(resources.GetObject("appearance5.Image")));
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance44_1_5;
            buttonTool5.SharedProps.Caption = "Cop&y";
            buttonTool5.SharedProps.Category = "Edit";
            buttonTool5.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            appearance44_1_6.Image = ((object)(resources.GetObject("appearance6.Image")));
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance44_1_6;
            buttonTool6.SharedProps.Caption = "Cu&t";
            buttonTool6.SharedProps.Category = "Edit";
            buttonTool6.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            appearance44_1_7.Image = ((object)(resources.GetObject("appearance7.Image")));
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance44_1_7;
            buttonTool7.SharedProps.Caption = "&Paste";
            buttonTool7.SharedProps.Category = "Edit";
            buttonTool7.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            appearance44_1_8.Image = ((object)(resources.GetObject("appearance8.Image")));
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance44_1_8;
            buttonTool8.SharedProps.Caption = "Rena&me";
            buttonTool8.SharedProps.Category = "Edit";
            buttonTool8.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            popupMenuTool2.SharedProps.Caption = "contextMenuTree";
            popupMenuTool3.InstanceProps.IsFirstInGroup = true;
            buttonTool11.InstanceProps.IsFirstInGroup = true;
            buttonTool16.InstanceProps.IsFirstInGroup = true;
            buttonTool18.InstanceProps.IsFirstInGroup = true;
            buttonTool20.InstanceProps.IsFirstInGroup = true;
            buttonTool21.InstanceProps.IsFirstInGroup = true;
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool9,
            buttonTool10,
            popupMenuTool3,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            buttonTool16,
            buttonTool17,
            buttonTool18,
            buttonTool19,
            buttonTool20,
            buttonTool21,
            buttonTool22});
            appearance44_1_9.Image = ((object)(resources.GetObject("appearance9.Image")));
            buttonTool23.SharedProps.AppearancesSmall.Appearance = appearance44_1_9;
            buttonTool23.SharedProps.Caption = "&Delete";
            buttonTool23.SharedProps.Category = "Edit";
            buttonTool23.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            buttonTool24.SharedProps.Caption = "&Import...";
            buttonTool24.SharedProps.Category = "Container";
            buttonTool25.SharedProps.Caption = "&Export...";
            buttonTool25.SharedProps.Category = "Container";
            popupMenuTool1.SharedProps.Caption = "&Add";
            popupMenuTool1.SharedProps.Category = "Container";
            buttonTool27.InstanceProps.IsFirstInGroup = true;
            buttonTool29.InstanceProps.IsFirstInGroup = true;
            buttonTool30.InstanceProps.IsFirstInGroup = true;
            buttonTool31.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool26,
            buttonTool27,
            buttonTool28,
            buttonTool29,
            buttonTool30,
            buttonTool31});
            popupMenuTool4.SharedProps.Caption = "contextMenuText";
            popupMenuTool4.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool32,
            buttonTool33});
            buttonTool34.SharedProps.Caption = "Select &All";
            buttonTool34.SharedProps.Category = "Edit";
            buttonTool35.SharedProps.Caption = "Expand All";
            buttonTool35.SharedProps.Category = "General";
            buttonTool36.SharedProps.Caption = "Collapse All";
            buttonTool36.SharedProps.Category = "General";
            appearance8.Image = ((object)(resources.GetObject("appearance10.Image")));
            buttonTool37.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool37.SharedProps.Caption = "Wizard...";
            buttonTool37.SharedProps.Category = "View";
            buttonTool37.SharedProps.Shortcut = System.Windows.Forms.Shortcut.ShiftF4;
            buttonTool38.SharedProps.Caption = "Set as Active Environment";
            buttonTool38.SharedProps.Category = "Container";
            appearance44_2_1.Image = ((object)(resources.GetObject("appearance11.Image")));
            buttonTool39.SharedProps.AppearancesSmall.Appearance = appearance44_2_1;
            buttonTool39.SharedProps.Caption = "Add &Dynamic Container...";
            buttonTool39.SharedProps.Category = "Container";
            appearance44_2_2.Image = ((object)(resources.GetObject("appearance12.Image")));
            buttonTool40.SharedProps.AppearancesSmall.Appearance = appearance44_2_2;
            buttonTool40.SharedProps.Caption = "Refresh";
            buttonTool40.SharedProps.Category = "View";
            buttonTool40.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
            appearance44_2_3.Image = ((object)(resources.GetObject("appearance13.Image")));
            buttonTool41.SharedProps.AppearancesSmall.Appearance = appearance44_2_3;
            buttonTool41.SharedProps.Caption = "Add Databases...";
            buttonTool41.SharedProps.Category = "Container";
            buttonTool42.SharedProps.Caption = "Open";
            buttonTool42.SharedProps.Category = "General";
            buttonTool43.SharedProps.Caption = "Locate";
            buttonTool43.SharedProps.Category = "General";
            appearance44_2_4.Image = ((object)(Properties.Resources.containerEnvironmentVariable));
            buttonTool44.SharedProps.AppearancesSmall.Appearance = appearance44_2_4;
            buttonTool44.SharedProps.Caption = "Edit Environment Variables...";
            buttonTool44.SharedProps.Category = "Container";
            buttonTool44.SharedProps.CustomizerCaption = "Edit Environment Variables";
            appearance44_2_5.Image = ((object)(Properties.Resources.containerRepositoryNew));
            buttonTool45.SharedProps.AppearancesSmall.Appearance = appearance44_2_5;
            buttonTool45.SharedProps.Caption = "Add Repository...";
            buttonTool45.SharedProps.Category = "Container";
            this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8,
            popupMenuTool2,
            buttonTool23,
            buttonTool24,
            buttonTool25,
            popupMenuTool1,
            popupMenuTool4,
            buttonTool34,
            buttonTool35,
            buttonTool36,
            buttonTool37,
            buttonTool38,
            buttonTool39,
            buttonTool40,
            buttonTool41,
            buttonTool42,
            buttonTool43,
            buttonTool44,
            buttonTool45});
            this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // ultraTree1
            // 
            this.ultraTree1.AllowDrop = true;
            this.ultraTree1.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.toolbarsManager.SetContextMenuUltra(this.ultraTree1, "contextMenuTree");
            this.ultraTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree1.DragDropEnabled = true;
            this.ultraTree1.HideSelection = false;
            this.ultraTree1.ImageSetName = "ContainerTreeEx";
            this.ultraTree1.Location = new System.Drawing.Point(0, 52);
            this.ultraTree1.Name = "ultraTree1";
            ultraTreeOverride1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
            ultraTreeOverride1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            ultraTreeOverride1.ShowEditorButtons = Infragistics.Win.UltraWinTree.ShowEditorButtons.Programmatic;
            ultraTreeOverride1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ultraTreeOverride1.SortComparer = containerTreeExSortComparer1;
            this.ultraTree1.Override = ultraTreeOverride1;
            overrideEx1.NodeDoubleClickActionEx = PeltaVik.UI.UltraTreeExs.NodeDoubleClickActionEx.ToggleExpansion;
            overrideEx1.RefreshNodesOnRefresh = PeltaVik.DefaultableBoolean.True;
            this.ultraTree1.OverrideEx = overrideEx1;
            this.ultraTree1.Size = new System.Drawing.Size(256, 364);
            this.ultraTree1.SkipReload = false;
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
            this.ultraTree1.NodeDoubleClicked += new PeltaVik.UI.UltraTreeExs.UltraTreeEx.NodeDoubleClickedHandler(this.ultraTree1_NodeDoubleClicked);
            this.ultraTree1.Enter += new System.EventHandler(this.ultraTree1_Enter);
            this.ultraTree1.BeforeDragDrop += new System.EventHandler<EventArgs>(this.ultraTree1_BeforeDragDrop);
            this.ultraTree1.AfterDragDrop += new System.EventHandler<EventArgs>(this.ultraTree1_AfterDragDrop);
            // 
            // _ContainerManagerControl_Toolbars_Dock_Area_Left
            // 
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 52);
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.Name = "_ContainerManagerControl_Toolbars_Dock_Area_Left";
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 364);
            this._ContainerManagerControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _ContainerManagerControl_Toolbars_Dock_Area_Right
            // 
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(256, 52);
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.Name = "_ContainerManagerControl_Toolbars_Dock_Area_Right";
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 364);
            this._ContainerManagerControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _ContainerManagerControl_Toolbars_Dock_Area_Top
            // 
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.Name = "_ContainerManagerControl_Toolbars_Dock_Area_Top";
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(256, 52);
            this._ContainerManagerControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _ContainerManagerControl_Toolbars_Dock_Area_Bottom
            // 
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 416);
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.Name = "_ContainerManagerControl_Toolbars_Dock_Area_Bottom";
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(256, 0);
            this._ContainerManagerControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // ContainerManagerControl
            // 
            this.Controls.Add(this.ultraTree1);
            this.Controls.Add(this._ContainerManagerControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ContainerManagerControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ContainerManagerControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ContainerManagerControl_Toolbars_Dock_Area_Bottom);
            this.Name = "ContainerManagerControl";
            this.Size = new System.Drawing.Size(256, 416);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.ResumeLayout(false);
        }

        #region Event Handlers

        /// <summary>
        /// Finds the nearest Container at or above the active node and reopens
        /// AddStaticContainerWizard on that existing container and its parent, passing true as the
        /// third argument where the plain add handler passes false. With no active node, or no
        /// Container on the path to the root, nothing happens.
        /// </summary>
        [UltraToolHandlerAttribute("containerAddDatabase")]
        public void OnContainerAddDatabase(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            // The walk includes the active node itself; a parent that is not an
            // ObjectBaseTreeNodeEx turns node into null and ends the walk with no match.
            while (null != node && !(node.ObjectBase is Container))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                // Ends any label edit in progress before the modal wizard opens, so the tree is
                // not in edit mode while the wizard's commit changes and reloads it.
                this.ultraTree1.EndLabelEdit();

                // Cannot be null here, because the loop stopped only on an ObjectBase that is a
                // Container.
                Container container = node.ObjectBase as Container;
                using (AddStaticContainerWizard wizard = new AddStaticContainerWizard(container.Parent, container, true))
                {
                    DialogResult dr = wizard.ShowDialog(this);

                    if (DialogResult.OK == dr)
                    {
                        // Mutes the item handlers while the commit changes stored objects; Reload
                        // and SaveSettings below do the refresh and save those handlers would
                        // otherwise do for each change.
                        ++this.ignoreItemEventsCount;
                        try
                        {
                            wizard.Commit();

                            //Recreate Static container list
                            this.ultraTree1.Reload();
                            this.SaveSettings();
                        }
                        finally
                        {
                            --this.ignoreItemEventsCount;
                        }
                    }
                }
            }
        }

        [UltraToolHandlerAttribute("containerAddDynamicContainer")]
        public void OnContainerAddDynamicContainer(ToolClickEventArgs e)
        {
            // CanAddDynamicContainer needs some Container under the enclosing Environment to hold
            // an MsSqlDatabaseInfo; otherwise the user is told why, and no wizard opens.
            if (!this.CanAddDynamicContainer())
            {
                MessageBox.Show("Dynamic Containers use a Static Container to hold the Reference database. There are currently no Static Containers in the Environment, or there are no databases contained in the Static Containers.\r\n\r\nFor more information please refer to Dynamic Containers documents in the help file.", "Static Container Required", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            // The new dynamic container's parent is the nearest Folder on the path from the active
            // node up to the root.
            while (null != node && !(node.ObjectBase is Folder))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                this.ultraTree1.EndLabelEdit();

                // The second argument is null here, whereas OnViewPropertiesWizard passes an
                // existing DynamicContainer to the same wizard.
                using (AddDynamicContainerWizard wizard = new AddDynamicContainerWizard(node.ObjectBase, null))
                {
                    DialogResult dr = wizard.ShowDialog(this);

                    if (DialogResult.OK == dr)
                    {
                        ++this.ignoreItemEventsCount;
                        try
                        {
                            wizard.Commit();
                            // Clears Modified on the related object's query right after the commit
                            // and before SaveSettings, while item events are still muted.
                            wizard.RelatedObject.Query.Modified = false;

                            this.SaveSettings();

                            // Posted through BeginInvoke, so the property window is updated only
                            // after this handler, including the Reload below, has returned to the
                            // message loop.
                            this.UpdatePropertyWindow(true);
                            this.ultraTree1.Reload();
                        }
                        finally
                        {
                            --this.ignoreItemEventsCount;
                        }

                        // Runs after the counter is back to zero and the tree has been reloaded,
                        // because the new query's node exists only after Reload.
                        if (wizard.OpenQueryWhenDone && null != wizard.RelatedObject.Query)
                        {                            
                            // OnGeneralOpen acts on ActiveNode, not on the selection, so the query
                            // node is made both the only selected node and the active node before
                            // the open.
                            this.ultraTree1.SelectedNodes.Clear();
                            
                            // Looked up by the query's key string; if Reload produced no node for
                            // it, nothing is selected or opened.
                            UltraTreeNode cn = this.ultraTree1.GetNodeByKey(wizard.RelatedObject.Query.Key.ToString());
                            if (null != cn)
                            {
                                cn.Selected = true;
                                this.ultraTree1.ActiveNode = cn;
                                cn.BringIntoView();
                                
                                //force a re-paint of the tree before opening the query
                                this.TopLevelControl.Refresh();

                                // do the open
                                this.OnGeneralOpen(null);
                            }
                        }
                        else
                        {
                            // Without the open option, the tree only scrolls to the new dynamic
                            // container itself, found by its key.
                            this.ultraTree1.BringIntoView(wizard.RelatedObject.Key.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an environment under the nearest StoredObjectBase at or above the active node, then
        /// rebuilds everything that depends on the environment list.
        /// </summary>
        [UltraToolHandlerAttribute("containerAddEnvironment")]
        public void OnContainerAddEnvironment(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            // Stops at the nearest object that is a StoredObjectBase, the type a store exposes as
            // its StoredObjectBase.
            while (null != node && !(node.ObjectBase is StoredObjectBase))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                this.ultraTree1.EndLabelEdit();

                using (AddEnvironmentWizard wizard = new AddEnvironmentWizard(node.ObjectBase, null))
                {
                    DialogResult dr = wizard.ShowDialog(this);
                    if (DialogResult.OK == dr)
                    {
                        // BeginUpdate is entered before the counter and left after it in the
                        // finally, so redraws stay suspended for the whole commit, save and
                        // reload.
                        this.ultraTree1.BeginUpdate();
                        ++this.ignoreItemEventsCount;
                        try
                        {
                            wizard.Commit();

                            // A new environment can change which one is active, so the active
                            // environment is recomputed and the main window's combo refilled
                            // before saving.
                            ContainerSettings.Instance.UpdateActiveEnvironment();
                            MainForm.Instance.PopulateActiveEnvironmentCombo();

                            this.SaveSettings();
                            this.UpdatePropertyWindow(true);
                            this.ultraTree1.Reload();
                            // Scrolls to the new environment by key; this needs the Reload just
                            // before, since the node does not exist until then.
                            this.ultraTree1.BringIntoView(wizard.RelatedObject.Key.ToString());
                        }
                        finally
                        {
                            --this.ignoreItemEventsCount;
                            this.ultraTree1.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other add handlers, this does not depend on the active node: the new
        /// repository store goes straight into the tree's StoreManager.
        /// </summary>
        [UltraToolHandlerAttribute("containerAddRepository")]
        public void OnContainerAddRepository(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            using (AddRepositoryWizard wizard = new AddRepositoryWizard(this.ultraTree1.StoreManager))
            {
                DialogResult dr = wizard.ShowDialog(this);
                if (DialogResult.OK == dr)
                {
                    // The store is built from the wizard's connection properties and starts with
                    // an empty StoredObjectBase marked "notloaded", which the loop below looks
                    // for.
                    ContainerDatabaseStore store = new ContainerDatabaseStore { ConnectionProperties = wizard.ConnectionProperties };
                    store.StoredObjectBase = store.CreateEmptyStoredObjectBase();
                    store.StoredObjectBase.State = "notloaded";
                    this.ultraTree1.StoreManager.Stores.Add(store);

                    //Load Added Repository
                    foreach (StoreBase sb in this.ultraTree1.StoreManager.Stores)
                    {
                        // Loads every store marked "notloaded", compared without regard to case,
                        // so any other store still in that state is loaded as well; loads run
                        // asynchronously and Store_LoadFinished completes them.
                        if (null != sb.StoredObjectBase && string.Equals(sb.StoredObjectBase.State, "notloaded", StringComparison.OrdinalIgnoreCase))
                        {
                            this.LoadStore(sb, true);
                        }
                    }

                    // Reloads at once to show the new store's node; its contents appear only when
                    // Store_LoadFinished reloads again.
                    this.ultraTree1.Reload();
                }
            }
        }

        /// <summary>
        /// Adds a static container under the nearest Folder at or above the active node; the wizard
        /// gets null as the existing container and false as the third argument.
        /// </summary>
        [UltraToolHandlerAttribute("containerAddStaticContainer")]
        public void OnContainerAddStaticContainer(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            while (null != node && !(node.ObjectBase is Folder))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                this.ultraTree1.EndLabelEdit();

                using (AddStaticContainerWizard wizard = new AddStaticContainerWizard(node.ObjectBase, null, false))
                {
                    DialogResult dr = wizard.ShowDialog(this);

                    if (DialogResult.OK == dr)
                    {
                        // The wait cursor covers commit, save and reload, which can take a while
                        // for a container with databases.
                        using (new WaitCursor())
                        {
                            ++this.ignoreItemEventsCount;
                            try
                            {
                                wizard.Commit();

                                this.SaveSettings();

                                this.UpdatePropertyWindow(true);
                                this.ultraTree1.Reload();

                                // Scrolls to the new container by key after the Reload that
                                // created its node.
                                this.ultraTree1.BringIntoView(wizard.RelatedObject.Key.ToString());
                            }
                            finally
                            {
                                --this.ignoreItemEventsCount;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the variable editor for the nearest Environment at or above the active node; the
        /// edited set is copied back only when the dialog returns OK.
        /// </summary>
        [UltraToolHandlerAttribute("containerEditEnvironmentVariables")]
        public void OnContainerEditEnvironmentVariables(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            while (null != node && !(node.ObjectBase is Environment))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                Environment environment = node.ObjectBase as Environment;
                if (null == environment)
                {
                    return;
                }

                this.ultraTree1.EndLabelEdit();

                // The dialog is built from environment.Variables; on OK its Variables are copied
                // into the environment's collection with InitializeFrom.
                EditEnvironmentVariableCollectionDialog dialog = new EditEnvironmentVariableCollectionDialog(environment.Variables);
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    environment.Variables.InitializeFrom(dialog.Variables);

                    // false updates the property window immediately, so the changed variables show
                    // at once instead of after a posted call.
                    this.UpdatePropertyWindow(false);
                }
            }
        }

        [UltraToolHandlerAttribute("containerExport")]
        public void OnContainerExport(ToolClickEventArgs e)
        {
            // CanExportEnvironments scans every store; with no Environment anywhere, the wizard is
            // not shown.
            if (!this.CanExportEnvironments())
            {
                MessageBox.Show("There are no Environments to export. Please create 1 or more Environments and try again.", "No Environments", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (ExportEnvironmentWizard wizard = new ExportEnvironmentWizard())
            {
                // The dialog result is not used; the wizard does the export itself.
                DialogResult dr = wizard.ShowDialog(this);
            }
        }

        /// <summary>
        /// Copies the environments chosen in the import wizard into the ContainerAppDataFileStore's
        /// root, alongside those already there, then selects the new nodes.
        /// </summary>
        [UltraToolHandlerAttribute("containerImport")]
        public void OnContainerImport(ToolClickEventArgs e)
        {
            FileStore store = null;
            // The loop does not stop at the first match, so if several stores are
            // ContainerAppDataFileStore, the last one wins.
            foreach (StoreBase sb in this.ultraTree1.StoreManager.Stores)
            {
                if (sb is ContainerAppDataFileStore)
                {
                    store = sb as FileStore;
                }
            }

            // With no such store, or one not loaded yet, an error box is shown instead of the
            // wizard.
            if (null != store && null != store.StoredObjectBase)
            {
                ObjectBase root = store.StoredObjectBase;
                using (ImportEnvironmentWizard wizard = new ImportEnvironmentWizard())
                {
                    if (DialogResult.OK == wizard.ShowDialog(this))
                    {
                        using (new WaitCursor())
                        {
                            StringCollection imported = new StringCollection();

                            foreach (ObjectBase ob in wizard.SelectedEnvironments)
                            {
                                // Each chosen object is cloned with Clone(true, false), and a
                                // clone that is not an Environment is skipped; GetUniqueName
                                // against the store root lets an import sit beside an existing
                                // environment of the same name.
                                Environment env = ob.Clone(true, false) as Environment;
                                if (null != env)
                                {
                                    env.Name = env.GetUniqueName(root, env.Name);

                                    store.StoredObjectBase.Items.Add(env);
                                    // Keys are kept because the new nodes exist only after the
                                    // Reload below, and they are found again by these keys.
                                    imported.Add(env.Key.ToString());
                                }
                            }
                            
                            // Reload and reselection run within one BeginUpdate/EndUpdate pair, so
                            // the tree repaints once with the imported nodes selected.
                            ultraTree1.BeginUpdate();
                            try
                            {
                                ultraTree1.Reload();

                                ultraTree1.SelectedNodes.Clear();
                                foreach (string key in imported)
                                {
                                    UltraTreeNode node = ultraTree1.GetNodeByKey(key);
                                    if (null != node)
                                    {
                                        node.Selected = true;
                                    }
                                }
                            }
                            finally
                            {
                                ultraTree1.EndUpdate();
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "Unable to find 'My Environments'.", "Unable to Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Makes the nearest Environment at or above the active node the active one; assigning
        /// ContainerSettings.Instance.ActiveEnvironment is the only change made here.
        /// </summary>
        [UltraToolHandlerAttribute("containerSetEnvironmentAsActive")]
        public void OnContainerSetEnvironmentAsActive(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            while (null != node && !(node.ObjectBase is Environment))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                this.ultraTree1.EndLabelEdit();

                ContainerSettings.Instance.ActiveEnvironment = node.ObjectBase as Environment;
            }
        }

        /// <summary>
        /// Copying leaves the stored objects unchanged, so there is no counter, save or reload;
        /// UpdateTools is posted so that Paste can become enabled through CanPaste.
        /// </summary>
        [UltraToolHandlerAttribute("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e)
        {
            using (new WaitCursor())
            {
                this.ultraTree1.EndLabelEdit();
                this.ultraTree1.CopySelectedObjectBases();

                this.UpdateTools(true);
            }
        }

        /// <summary>
        /// Runs CutSelectedObjectBases with item events muted, then does by hand what those
        /// handlers would have done: recompute the active environment, refill the combo, save,
        /// update the property window and call CloseOrphanedWindows.
        /// </summary>
        [UltraToolHandlerAttribute("editCut")]
        public void OnEditCut(ToolClickEventArgs e)
        {
            using (new WaitCursor())
            {
                this.ultraTree1.EndLabelEdit();

                ++this.ignoreItemEventsCount;
                try
                {
                    this.ultraTree1.CutSelectedObjectBases();
                }
                finally
                {
                    --this.ignoreItemEventsCount;
                }

                // Follows the finally, so these steps run once after the whole cut rather than
                // once for each affected item.
                ContainerSettings.Instance.UpdateActiveEnvironment();
                MainForm.Instance.PopulateActiveEnvironmentCombo();

                this.SaveSettings();
                this.UpdatePropertyWindow(true);
                MainForm.Instance.CloseOrphanedWindows(true, true);

                this.UpdateTools(true);
            }
        }

        /// <summary>
        /// Asks for confirmation first; only a Yes answer deletes, while the tool states are
        /// updated in both cases.
        /// </summary>
        [UltraToolHandlerAttribute("editDelete")]
        public void OnEditDelete(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            DialogResult dr = MessageBox.Show(this, "Are you sure you would like to delete the selected items?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (DialogResult.Yes == dr)
            {
                using (new WaitCursor())
                {
                    ++this.ignoreItemEventsCount;
                    try
                    {
                        // Deletes every selected object with item events muted; the steps after
                        // the finally cover all deletions at once.
                        this.ultraTree1.DeleteSelectedObjectBases();
                    }
                    finally
                    {
                        --this.ignoreItemEventsCount;
                    }

                    ContainerSettings.Instance.UpdateActiveEnvironment();
                    MainForm.Instance.PopulateActiveEnvironmentCombo();

                    this.SaveSettings();
                    this.UpdatePropertyWindow(true);
                    MainForm.Instance.CloseOrphanedWindows(true, true);
                }
            }

            this.UpdateTools(true);
        }

        /// <summary>
        /// Pastes at the tree's current target with item events muted, then recomputes the active
        /// environment, refreshes the combo, saves and closes orphaned windows, as Cut does.
        /// </summary>
        [UltraToolHandlerAttribute("editPaste")]
        public void OnEditPaste(ToolClickEventArgs e)
        {
            using (new WaitCursor())
            {
                this.ultraTree1.EndLabelEdit();

                ++this.ignoreItemEventsCount;
                try
                {
                    this.ultraTree1.PasteObjectBases();
                }
                finally
                {
                    --this.ignoreItemEventsCount;
                }

                ContainerSettings.Instance.UpdateActiveEnvironment();
                MainForm.Instance.PopulateActiveEnvironmentCombo();

                this.SaveSettings();
                this.UpdatePropertyWindow(true);
                this.UpdateTools(true);
                MainForm.Instance.CloseOrphanedWindows(true, true);
            }
        }

        /// <summary>
        /// Starts label editing on the active node; with no active node nothing happens.
        /// </summary>
        [UltraToolHandlerAttribute("editRename")]
        public void OnEditRename(ToolClickEventArgs e)
        {
            if (null != this.ultraTree1.ActiveNode)
            {
                this.ultraTree1.ActiveNode.BeginEdit();
            }
        }

        /// <summary>
        /// Selects every sibling of the active node, that is, all direct children of its parent, or
        /// the root nodes when there is no active node or it is at root level. Example: active node
        /// is a Folder inside an Environment, so every direct child of that Environment is
        /// selected, but none of their descendants.
        /// </summary>
        [UltraToolHandlerAttribute("editSelectAll")]
        public void OnEditSelectAll(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            // BeginSelection/EndSelection bracket the clear and reselect as one change to the
            // selection.
            this.ultraTree1.BeginSelection();
            try
            {
                this.ultraTree1.SelectedNodes.Clear();

                TreeNodesCollection nodes = null;
                if (null != this.ultraTree1.ActiveNode && null != this.ultraTree1.ActiveNode.Parent)
                {
                    nodes = this.ultraTree1.ActiveNode.Parent.Nodes;
                }
                else
                {
                    nodes = this.ultraTree1.Nodes;
                }

                foreach (UltraTreeNode node in nodes)
                {
                    node.Selected = true;
                }
            }
            finally
            {
                this.ultraTree1.EndSelection();
            }
        }

        /// <summary>
        /// Posts a property-window update when the pane gains focus, so the property grid shows
        /// this tree's selection before the base Enter handling runs.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            this.UpdatePropertyWindow(true);
            base.OnEnter(e);
        }

        /// <summary>
        /// Saves through ContainerSettings rather than SaveSettings; this control saves its stores
        /// from ContainerSettings_BeforeSave when that event is raised.
        /// </summary>
        [UltraToolHandlerAttribute("fileSave")]
        public void OnFileSave(ToolClickEventArgs e)
        {
            ContainerSettings.Instance.Save();
        }

        /// <summary>
        /// Expands the selected nodes as the tree's ExpandAllSelected defines it; nothing here
        /// checks node types.
        /// </summary>
        [UltraToolHandlerAttribute("generalExpandAll")]
        public void OnGeneralExpandAll(ToolClickEventArgs e)
        {
            this.ultraTree1.ExpandAllSelected();
        }

        [UltraToolHandlerAttribute("generalCollapseAll")]
        public void OnGeneralCollapseAll(ToolClickEventArgs e)
        {
            this.ultraTree1.CollapseAllSelected();
        }

        /// <summary>
        /// For a DynamicContainerReference, selects and scrolls to the static container it refers
        /// to; other object types are ignored.
        /// </summary>
        [UltraToolHandlerAttribute("generalLocate")]
        public void OnGeneralLocate(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            if (null == node || null == node.ObjectBase)
            {
                    return;
            }

            this.ultraTree1.EndLabelEdit();

            // Only a DynamicContainerReference acts; any other object type, after the label edit
            // ends, does nothing.
            if (node.ObjectBase is DynamicContainerReference)
            {
                DynamicContainerReference query = node.ObjectBase as DynamicContainerReference;
                // The warning shows when the reference's Container is null.
                if (null != query && null != query.Container)
                {
                    // The referenced container is found by key within this tree. If it has no
                    // node, nothing is moved.
                    UltraTreeNode refNode = this.ultraTree1.GetNodeByKey(query.Container.Key.ToString());
                    if (null != refNode)
                    {
                        // Moves activation and selection to the referenced node inside one
                        // BeginUpdate/EndUpdate(true) pair, so the tree redraws once with the new
                        // node active, visible and the only one selected.
                        this.ultraTree1.BeginUpdate();
                        this.ultraTree1.ActiveNode = refNode;
                        refNode.BringIntoView();
                        this.ultraTree1.SelectedNodes.Clear();
                        refNode.Selected = true;
                        this.ultraTree1.EndUpdate(true);
                    }
                }
                else
                {
                    MessageBox.Show(this, "The Referenced Static Container does not exist in this Environment.", "Missing Reference", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Adds a folder under the nearest Folder at or above the active node, using the same
        /// commit, save and reload order as the other add wizards.
        /// </summary>
        [UltraToolHandlerAttribute("generalNewFolder")]
        public void OnGeneralNewFolder(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            while (null != node && !(node.ObjectBase is Folder))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null != node && null != node.ObjectBase)
            {
                this.ultraTree1.EndLabelEdit();

                using (AddFolderWizard wizard = new AddFolderWizard(node.ObjectBase, null))
                {
                    DialogResult dr = wizard.ShowDialog(this);

                    if (DialogResult.OK == dr)
                    {
                        // BeginUpdate before the counter and EndUpdate after it in the finally,
                        // matching OnContainerAddEnvironment.
                        this.ultraTree1.BeginUpdate();
                        ++this.ignoreItemEventsCount;
                        try
                        {
                            wizard.Commit();

                            this.SaveSettings();

                            this.UpdatePropertyWindow(true);
                            this.ultraTree1.Reload();

                            this.ultraTree1.BringIntoView(wizard.RelatedObject.Key.ToString());
                        }
                        finally
                        {
                            --this.ignoreItemEventsCount;
                            this.ultraTree1.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a DynamicContainerQuery's script window for the active node; other types do
        /// nothing. OnContainerAddDynamicContainer and the double-click handler call this with
        /// null, so the argument is never read.
        /// </summary>
        [UltraToolHandlerAttribute("generalOpen")]
        public void OnGeneralOpen(ToolClickEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            if (null == node || null == node.ObjectBase)
            {
                    return;
            }

            this.ultraTree1.EndLabelEdit();

            if (node.ObjectBase is DynamicContainerQuery)
            {
                DynamicContainerQuery query = node.ObjectBase as DynamicContainerQuery;
                if (null != query)
                {
                    // SqlScriptChildForm.Create gets the query object itself, not a copy.
                    SqlScriptChildForm.Create(query);
                }
                else
                {
                    MessageBox.Show(this, "The query in the Dynamic Container could not be opened.", "Unable to Open", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Only shows the property window; what it displays is set by UpdatePropertyWindow.
        /// </summary>
        [UltraToolHandlerAttribute("viewPropertiesWindow")]
        public void OnViewPropertiesWindow(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();
            PropertyMgr.Instance.Show();
        }

        /// <summary>
        /// Reopens the matching wizard on the active node's existing object, and on OK commits,
        /// reloads and saves with item events muted. Only the first branch whose is test passes
        /// runs, so the order of these tests decides which wizard an object that passes several of
        /// them gets; other types do nothing.
        /// </summary>
        [UltraToolHandlerAttribute("viewPropertiesWizard")]
        public void OnViewPropertiesWizard(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            if (null != node)
            {
                if (node.ObjectBase is Environment)
                {
                    Environment env = node.ObjectBase as Environment;
                    using (AddEnvironmentWizard wizard = new AddEnvironmentWizard(env.Parent, env))
                    {
                        DialogResult dr = wizard.ShowDialog(this);
                        if (DialogResult.OK == dr)
                        {
                            ++this.ignoreItemEventsCount;
                            try
                            {
                                wizard.Commit();

                                // For an environment, the tree is reloaded before the active
                                // environment is recomputed and the combo refilled, since an edit
                                // can rename it.
                                this.ultraTree1.Reload();

                                ContainerSettings.Instance.UpdateActiveEnvironment();
                                MainForm.Instance.PopulateActiveEnvironmentCombo();

                                this.SaveSettings();
                            }
                            finally
                            {
                                --this.ignoreItemEventsCount;
                            }
                        }
                    }
                }
                else if (node.ObjectBase is Folder)
                {
                    Folder folder = node.ObjectBase as Folder;
                    using (AddFolderWizard wizard = new AddFolderWizard(folder.Parent, folder))
                    {
                        DialogResult dr = wizard.ShowDialog(this);
                        if (DialogResult.OK == dr)
                        {
                            ++this.ignoreItemEventsCount;
                            try
                            {
                                wizard.Commit();

                                this.ultraTree1.Reload();

                                this.SaveSettings();
                            }
                            finally
                            {
                                --this.ignoreItemEventsCount;
                            }
                        }
                    }
                }
                else if (node.ObjectBase is DynamicContainer)
                {
                    DynamicContainer dc = node.ObjectBase as DynamicContainer;
                    using (AddDynamicContainerWizard wizard = new AddDynamicContainerWizard(dc.Parent, dc))
                    {
                        DialogResult dr = wizard.ShowDialog(this);
                        if (DialogResult.OK == dr)
                        {
                            ++this.ignoreItemEventsCount;
                            try
                            {
                                wizard.Commit();

                                this.ultraTree1.Reload();
                                // Open MDI child titles are refreshed only for dynamic containers,
                                // as in StoredObjectBase_ItemModified.
                                MainForm.Instance.RefreshMdiChildrenTitles(true);
                                this.SaveSettings();
                            }
                            finally
                            {
                                --this.ignoreItemEventsCount;
                            }
                        }
                    }
                }
                else if (node.ObjectBase is Container)
                {
                    Container container = node.ObjectBase as Container;
                    // The third argument is false here, while OnContainerAddDatabase passes true
                    // for the same wizard on the same kind of object.
                    using (AddStaticContainerWizard wizard = new AddStaticContainerWizard(container.Parent, container, false))
                    {
                        DialogResult dr = wizard.ShowDialog(this);
                        if (DialogResult.OK == dr)
                        {
                            ++this.ignoreItemEventsCount;
                            try
                            {
                                wizard.Commit();

                                this.ultraTree1.Reload();
                                this.SaveSettings();
                            }
                            finally
                            {
                                --this.ignoreItemEventsCount;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the store behind each selected node whose object is a StoredObjectBase; other
        /// selected nodes are ignored, and UpdateRepositoryCredentials runs before any store is
        /// reloaded.
        /// </summary>
        [UltraToolHandlerAttribute("viewRefresh")]
        public void OnViewRefresh(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            using (new WaitCursor())
            {
                ContainerSettings.Instance.UpdateRepositoryCredentials();

                foreach (UltraTreeNode node in this.ultraTree1.SelectedNodes)
                {
                    PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx objNode = node as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                    if (null != objNode)
                    {
                        StoredObjectBase sob = objNode.ObjectBase as StoredObjectBase;
                        if (null != sob)
                        {
                            // LoadStore ignores a store that is already loading, so asking for the
                            // same store twice starts at most one load.
                            this.LoadStore(sob.Store, true);
                        }
                    }
                }

                // Runs right away, before the asynchronous loads finish; Store_LoadFinished
                // reloads the tree again for each store once it completes.
                this.ultraTree1.Reload();
                this.UpdatePropertyWindow(true);
            }
        }



        #endregion

        #region Public Methods

        /// <summary>
        /// Binds the tree to the shared store manager and loads every store as a first load. The
        /// settings events are hooked up only once the stores are attached. The main window runs
        /// this at start, whether or not this pane is shown yet, and calling it again would
        /// subscribe the settings handlers a second time.
        /// </summary>
        public void LoadSettings()
        {
            // The handle exists before the stores start loading asynchronously, so that their
            // LoadFinished comes back to this control's thread.
            if (!this.IsHandleCreated)
            {
                this.CreateHandle();
            }

            // Redraws stay suspended while the tree's store manager is replaced and every store's
            // load starts.
            this.ultraTree1.BeginUpdate();

            try
            {
                this.ultraTree1.StoreManager = ContainerSettings.Instance.StoreManager;

                foreach (StoreBase sb in this.ultraTree1.StoreManager.Stores)
                {
                    // firstLoading true makes LoadStore skip its active-environment, combo and
                    // orphaned-window steps, since nothing has been loaded yet.
                    this.LoadStore(sb, true, true);
                }

                // Subscribed only after the tree has its stores; Dispose removes both handlers
                // again.
                ContainerSettings.Instance.BeforeSave += this.ContainerSettings_BeforeSave;
                ContainerSettings.Instance.SettingsChanged += this.ContainerSettings_SettingsChanged;

                this.ultraTree1.Reload();
            }
            finally
            {
                this.ultraTree1.EndUpdate();
            }
        }

        /// <summary>
        /// Same as the three-argument form with firstLoading false, so after starting the load it
        /// also recomputes the active environment, refills the combo and calls
        /// CloseOrphanedWindows.
        /// </summary>
        public void LoadStore(StoreBase sb, bool asynchronous)
        {
            LoadStore(sb, asynchronous, false);
        }

        /// <summary>
        /// Starts loading one store; a null store or one already loading is ignored. The outcome
        /// arrives through LoadFinished in Store_LoadFinished, which calls EndLoad.
        /// </summary>
        public void LoadStore(StoreBase sb, bool asynchronous, bool firstLoading)
        {
            if (null == sb || sb.IsLoading)
            {
                return;
            }

            try
            {
                // Removing before adding keeps this control's handler from being added twice when
                // the same store is loaded again.
                sb.LoadFinished -= this.Store_LoadFinished;
                sb.LoadFinished += this.Store_LoadFinished;
                sb.BeginLoad(asynchronous, firstLoading);
                // On the first load the active environment, the combo and orphaned windows are not
                // updated here. Store_LoadFinished updates the active environment and the combo
                // once the data exists.
                if (!firstLoading)
                {
                    ContainerSettings.Instance.UpdateActiveEnvironment();
                    MainForm.Instance.PopulateActiveEnvironmentCombo();
                    MainForm.Instance.CloseOrphanedWindows(true, true);
                }
            }
            catch (Exception ex)
            {
                // A failure to start the load is passed to Lawg.StdExceptionProcessing and not
                // rethrown, so during LoadSettings one bad store does not keep the remaining
                // stores from starting.
                Lawg.StdExceptionProcessing(string.Format("An error occurred while loading the '{0}' environments.", sb.DisplayName), this, log, ex);
            }
        }

        /// <summary>
        /// Saves each store whose root exists and is not in the "error" state. An exception is
        /// caught per store, so one failing store does not stop the others.
        /// UpdateRepositoryCredentials then runs once after all stores.
        /// </summary>
        public void SaveSettings()
        {
            this.ultraTree1.BeginUpdate();
            try
            {
                foreach (PeltaVik.Stores.StoreBase sb in this.ultraTree1.StoreManager.Stores)
                {
                    try
                    {
                        bool save = false;
                        // The != compares string contents and is case-sensitive, unlike the
                        // case-insensitive "notloaded" and "error" checks elsewhere; a skipped
                        // store keeps its DescendantsModified flag.
                        if (null != sb.StoredObjectBase && "error" != sb.StoredObjectBase.State)
                        {
                            save = true;
                        }
                        if (save)
                        {
                            // Raised around the save so that BeforeSave and item events arriving
                            // meanwhile do not start a nested SaveSettings.
                            ++this.ignoreItemEventsCount;
                            try
                            {
                                if (sb.CanSave)
                                {
                                    // The clone, not the live store, is encrypted and saved, so
                                    // the objects shown in the tree stay in the decrypted form
                                    // Store_LoadFinished left them in.
                                    StoreBase clone = sb.Clone(true) as StoreBase;
                                    clone.StoredObjectBase.Encrypt(EncryptionType.DataProtection, "");
                                    clone.Save();
                                }
                                // Cleared whether or not CanSave allowed a save, so a store that
                                // cannot save stops counting as modified after this call.
                                sb.StoredObjectBase.DescendantsModified = false;
                            }
                            finally
                            {
                                --this.ignoreItemEventsCount;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged and reported per store; the loop continues with the next store.
                        Lawg.StdExceptionProcessing(string.Format("An error occurred while saving the '{0}' environments.", sb.DisplayName), this, log, ex);
                    }
                }

                ContainerSettings.Instance.UpdateRepositoryCredentials();
            }
            finally
            {
                // Runs even if something outside the per-store catch throws, so the tree always
                // repaints and leaves update mode.
                this.ultraTree1.Refresh();
                this.ultraTree1.EndUpdate();
            }
        }

        /// <summary>
        /// is256 true drops the tree appearance, turns off alpha blending and switches the toolbars
        /// to VisualStudio2005; false restores the snapshot taken in the constructor, turns on
        /// standard alpha blending and switches back to Office2003, the style InitializeComponent
        /// sets.
        /// </summary>
        protected override void Colors256(bool is256)
        {
            if (is256)
            {
                this.ultraTree1.Appearance.Reset();
                this.ultraTree1.AlphaBlendMode = AlphaBlendMode.Disabled;
                this.toolbarsManager.Style = ToolbarStyle.VisualStudio2005;
                this.toolbarsManager.AlphaBlendMode = AlphaBlendMode.Disabled;
            }
            else
            {
                // A fresh clone each time keeps origAppearance itself from becoming the tree's
                // live appearance, so it stays unchanged for the next switch.
                this.ultraTree1.Appearance = this.origAppearance.Clone() as Infragistics.Win.Appearance;
                this.ultraTree1.AlphaBlendMode = AlphaBlendMode.Standard;
                this.toolbarsManager.Style = ToolbarStyle.Office2003;
                this.toolbarsManager.AlphaBlendMode = AlphaBlendMode.Standard;
            }
        }

        #endregion
        #region Stores Events

        /// <summary>
        /// Store load finished event handler
        /// </summary>
        private void Store_LoadFinished(object sender, EventArgs e)
        {
            // The sender must be the StoreBase whose load finished; any other sender is ignored.
            StoreBase sb = sender as StoreBase;
            if (null == sb)
            {
                return;
            }

            try
            {
                // An EndLoad failure is reported and handling continues, so the tree is still
                // reloaded with whatever StoredObjectBase holds afterwards.
                sb.EndLoad();
            }
            catch (Exception ex)
            {
                Lawg.StdExceptionProcessing(string.Format("An error occurred while loading the '{0}' environments.", sb.DisplayName), this, log, ex);
            }

            // Raised for the whole block, so item events raised by decryption, the flag reset,
            // UpdateActiveEnvironment or Reload do not trigger saves; the finally undoes the
            // counter, cursor and update state in reverse order.
            ++this.ignoreItemEventsCount;
            this.ultraTree1.BeginUpdate();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (null != sb.StoredObjectBase)
                {
                    // Decrypts in place, the counterpart of the Encrypt that SaveSettings applies
                    // to a clone; DescendantsModified is reset right after, so the freshly loaded
                    // store starts out unmodified.
                    sb.StoredObjectBase.Decrypt("");
                    sb.StoredObjectBase.DescendantsModified = false;

                    // From here on, changes under this store reach the three item handlers, and
                    // load and save errors reach the message-box handlers.
                    sb.StoredObjectBase.ItemAdded += this.StoredObjectBase_ItemAdded;
                    sb.StoredObjectBase.ItemModified += this.StoredObjectBase_ItemModified;
                    sb.StoredObjectBase.ItemRemoved += this.StoredObjectBase_ItemRemoved;

                    sb.StoredObjectBase.LoadError += this.StoredObjectBase_LoadError;
                    sb.StoredObjectBase.SaveError += this.StoredObjectBase_SaveError;

                    // The active environment and combo are recomputed here because LoadStore
                    // skipped them on the first load.
                    ContainerSettings.Instance.UpdateActiveEnvironment();
                    MainForm.Instance.PopulateActiveEnvironmentCombo();

                    this.ultraTree1.Reload();

                    // Expands the store's root node and its direct children, one level only;
                    // deeper nodes keep their expansion state.
                    UltraTreeNode storeNode = this.ultraTree1.GetNodeByKey(sb.StoredObjectBase.Key.ToString());
                    if (null != storeNode)
                    {
                        storeNode.Expanded = true;
                        foreach (UltraTreeNode node in storeNode.Nodes)
                        {
                            node.Expanded = true;
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                this.ultraTree1.EndUpdate();
                --this.ignoreItemEventsCount;
            }
        }

        /// <summary>
        /// Reacts only to additions made outside this control's own muted operations; an added
        /// Environment can change the active one, and every addition is saved at once.
        /// </summary>
        private void StoredObjectBase_ItemAdded(object sender, ItemAffectedEventArgs e)
        {
            if (0 != this.ignoreItemEventsCount)
            {
                return;
            }

            if (e.Item is Environment)
            {
                ContainerSettings.Instance.UpdateActiveEnvironment();
                MainForm.Instance.PopulateActiveEnvironmentCombo();
            }

            this.SaveSettings();
        }

        /// <summary>
        /// Reacts only to changes made outside this control's muted operations; each such change
        /// repaints the tree, refreshes the combo and property window as needed, and saves at once.
        /// </summary>
        private void StoredObjectBase_ItemModified(object sender, ItemAffectedEventArgs e)
        {
            if (0 != this.ignoreItemEventsCount)
            {
                return;
            }

            // AffectedType only says where the change happened (the item itself, a child or a
            // deeper descendant), so every ItemModified event is a modification: the tree is
            // repainted, and a modified environment (renamed, say) is shown anew in the
            // environment combo; the active one is set again, so its path follows a rename.
            this.ultraTree1.Refresh();

            if (e.Item is Environment)
            {
                // Reference comparison: only the very object that is currently active is
                // reassigned, and another environment's change leaves the active setting alone.
                if (e.Item == ContainerSettings.Instance.ActiveEnvironment)
                {
                    ContainerSettings.Instance.ActiveEnvironment = (Environment)e.Item;
                }
                MainForm.Instance.PopulateActiveEnvironmentCombo();
            }

            this.UpdatePropertyWindow(true);

            // Open MDI child titles are refreshed when a dynamic container changes, as
            // OnViewPropertiesWizard does after editing one.
            if (e.Item is DynamicContainer)
            {
                MainForm.Instance.RefreshMdiChildrenTitles(true);
            }

            this.SaveSettings();
        }

        /// <summary>
        /// After an outside removal, saves first and then calls CloseOrphanedWindows, after any
        /// active-environment update an Environment removal needs.
        /// </summary>
        private void StoredObjectBase_ItemRemoved(object sender, ItemAffectedEventArgs e)
        {
            if (0 != this.ignoreItemEventsCount)
            {
                return;
            }

            if (e.Item is Environment)
            {
                ContainerSettings.Instance.UpdateActiveEnvironment();
                MainForm.Instance.PopulateActiveEnvironmentCombo();
            }

            this.SaveSettings();

            MainForm.Instance.CloseOrphanedWindows(true, true);
        }

        /// <summary>
        /// Shows the load error message only when the sender is a StoredObjectBase; the tree is not
        /// reloaded here.
        /// </summary>
        private void StoredObjectBase_LoadError(object sender, PeltaVik.Stores.ErrorEventArgs e)
        {
            PeltaVik.Stores.StoredObjectBase sob = sender as PeltaVik.Stores.StoredObjectBase;
            if (null != sob)
            {
                MessageBox.Show(this, e.Message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Credentials are refreshed whatever the sender; for a StoredObjectBase the user may
        /// reload its store asynchronously, and the tree reload and property-window update run in
        /// every case, before any such load finishes.
        /// </summary>
        private void StoredObjectBase_SaveError(object sender, PeltaVik.Stores.ErrorEventArgs e)
        {
            ContainerSettings.Instance.UpdateRepositoryCredentials();

            PeltaVik.Stores.StoredObjectBase sob = sender as PeltaVik.Stores.StoredObjectBase;
            if (null != sob)
            {
                string msg = e.Message + "\n\nWould you like to reload the repository?";
                DialogResult dr = MessageBox.Show(this, msg, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.Yes == dr)
                {
                    LoadStore(sob.Store, true);
                }
            }
            
            this.ultraTree1.Reload();
            this.UpdatePropertyWindow(true);
        }

        #endregion

        #region Container Settings Event Handlers

        /// <summary>
        /// Skipped while the counter is nonzero, which includes the time SaveSettings itself is
        /// saving and any wizard commit in progress; otherwise every store is saved.
        /// </summary>
        private void ContainerSettings_BeforeSave(object sender, EventArgs e)
        {
            if (0 != this.ignoreItemEventsCount)
            {
                return;
            }
            this.SaveSettings();
        }
        
        /// <summary>
        /// Not muted by the counter: any settings change reloads the tree and refills the
        /// environment combo.
        /// </summary>
        private void ContainerSettings_SettingsChanged(object sender, EventArgs e)
        {
            this.ultraTree1.Reload();
            MainForm.Instance.PopulateActiveEnvironmentCombo();
        }
        #endregion
        #region Other Events
        /// <summary>
        /// Every tool click goes to HandleToolClick; each handler above carries the tool key it
        /// serves in its UltraToolHandlerAttribute.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            this.HandleToolClick(e);
        }

        /// <summary>
        /// Closes the counter raised in ultraTree1_BeforeDragDrop, then does the combined follow-up
        /// for everything the drop moved. These two events must come in pairs: the counter is only
        /// compared with zero, so any imbalance, up or down, leaves item handlers muted.
        /// </summary>
        private void ultraTree1_AfterDragDrop(object sender, EventArgs e)
        {
            using (new WaitCursor())
            {
                --this.ignoreItemEventsCount;

                ContainerSettings.Instance.UpdateActiveEnvironment();
                MainForm.Instance.PopulateActiveEnvironmentCombo();

                this.SaveSettings();
                this.UpdatePropertyWindow(true);
                this.UpdateTools(true);
                MainForm.Instance.CloseOrphanedWindows(true, true);
            }
        }

        /// <summary>
        /// Mutes item events for the whole drag-drop operation; the matching decrement is in
        /// ultraTree1_AfterDragDrop.
        /// </summary>
        private void ultraTree1_BeforeDragDrop(object sender, EventArgs e)
        {
            ++this.ignoreItemEventsCount;
        }
       
        /// <summary>
        /// Every selection change posts a property-window update and refreshes UIManager at once.
        /// </summary>
        private void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
        {
            this.UpdatePropertyWindow(true);
            UIManager.Instance.Update();
        }

        /// <summary>
        /// Posts a tool update when the tree gains focus, so the shared tools reflect this tree's
        /// selection.
        /// </summary>
        private void ultraTree1_Enter(object sender, EventArgs e)
        {
            this.UpdateTools(true);
        }



        #endregion

        /// <summary>
        /// A DynamicContainerReference jumps to its static container and a DynamicContainerQuery
        /// opens its script, both working on ActiveNode; any other node, including one that is not
        /// an ObjectBaseTreeNodeEx, just toggles its expansion.
        /// </summary>
        private void ultraTree1_NodeDoubleClicked(object sender, PeltaVik.UI.UltraTreeExs.NodeDoubleClickedEventArgs e)
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx ebtn = e.Node as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            if (null != ebtn)
            {
                if (ebtn.ObjectBase is DynamicContainerReference)
                {
                    this.OnGeneralLocate(null);
                    return;
                }
                else if (ebtn.ObjectBase is DynamicContainerQuery)
                {
                    this.OnGeneralOpen(null);
                    return;
                }
            }

            if (null != e.Node)
            {
                e.Node.Expanded = !e.Node.Expanded;
            }
        }


        #region UI Update Methods

        /// <summary>
        /// Does nothing after disposal or before the handle exists, since BeginInvoke needs a
        /// handle. When asked to run asynchronously, or when called from another thread, it posts
        /// itself with false and returns, and the posted call does the work. One selected node
        /// shows the active node's object; several show every selected node's object; anything else
        /// clears the window.
        /// </summary>
        public void UpdatePropertyWindow(bool asynchronous)
        {
            if (this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }

            if (asynchronous || this.InvokeRequired)
            {
                this.BeginInvoke(new UpdatePropertyWindowDelegate(this.UpdatePropertyWindow), new object[] { false });
                return;
            }

            bool clearProps = true;

            // With one node selected, the active node is what is shown, not SelectedNodes[0]; if
            // the active node is not an ObjectBaseTreeNodeEx the window is cleared.
            if (1 == this.ultraTree1.SelectedNodes.Count)
            {
                PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx ebtNode = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                if (ebtNode != null)
                {
                    clearProps = false;
                    PropertyMgr.Instance.SelectedObject = ebtNode.ObjectBase;
                }
            }
            else if (1 < this.ultraTree1.SelectedNodes.Count)
            {
                clearProps = false;

                // Nodes without an ObjectBase are skipped; example: an Environment, a plain node
                // and a Folder selected give a two-element array.
                ArrayList objectBases = new ArrayList();
                for (int i = 0; i < this.ultraTree1.SelectedNodes.Count; ++i)
                {
                    PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx objNode = this.ultraTree1.SelectedNodes[i] as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
                    if (null != objNode && null != objNode.ObjectBase)
                    {
                        objectBases.Add(objNode.ObjectBase);
                    }
                }

                // Even when no selected node has an object, an empty array is assigned rather than
                // clearing the window.
                object[] objs = new object[objectBases.Count];
                objectBases.CopyTo(objs);
                PropertyMgr.Instance.SelectedObjects = objs;                
            }

            if (clearProps)
            {
                PropertyMgr.Instance.SelectedObject = null;
            }
        }

        /// <summary>
        /// Synchronous form for callers of the base type; it returns false only after disposal, and
        /// true even when the missing handle made the inner call do nothing.
        /// </summary>
        public override bool UpdateTools()
        {
            if (this.IsDisposed)
            {
                return false;
            }

            this.UpdateTools(false);
            return true;
        }

        /// <summary>
        /// Posts itself like UpdatePropertyWindow, then sets the enabled and visible state of every
        /// tool this pane owns from the current selection.
        /// </summary>
        public void UpdateTools(bool asynchronous)
        {
            if (this.IsDisposed || !this.IsHandleCreated)
            {
                return;
            }

            if (asynchronous || this.InvokeRequired)
            {
                this.BeginInvoke(new UpdateToolsDelegate(this.UpdateTools), new object[] { false });
                return;
            }

            // The base class's tool update runs first, then this control's states are applied on
            // top of it.
            base.UpdateTools();

            ToolManager tm = ToolManager.Instance;
            // All SetTool calls go between BeginUpdate and EndUpdate, and EndUpdate runs even if
            // something throws.
            tm.BeginUpdate();
            try
            {
                // Defaults depend only on the selection count: most add and edit tools need
                // exactly one node, Export and Refresh need at least one, and Import and the
                // properties window are always on.
                bool atLeastOneSelected = 0 < this.ultraTree1.SelectedNodes.Count;
                bool oneNodeSelected = 1 == this.ultraTree1.SelectedNodes.Count;

                bool enableCut = false;
                bool enableCopy = false;
                bool enableDelete = false;
                bool enablePaste = false;
                bool enableSelectAll = false;
                bool enableRename = false;

                bool enableAddPopup = oneNodeSelected;
                bool visibleAddPopup = oneNodeSelected;
                bool enableAddDatabase = oneNodeSelected;
                bool enableAddEnvironment = oneNodeSelected;
                bool enableAddStaticContainer = oneNodeSelected;
                bool enableAddDynamicContainer = oneNodeSelected;
                bool enableSetActiveEnvironment = oneNodeSelected;
                bool visibleSetActiveEnvironment = oneNodeSelected;
                bool enableEditEnvironmentVariables = oneNodeSelected;
                bool visibleEditEnvironmentVariables = oneNodeSelected;
                bool enableLocate = false;
                bool visibleLocate = false;
                bool enableNewFolder = oneNodeSelected;
                bool enableOpen = false;
                bool visibleOpen = false;
                bool enableImport = true;
                bool enableExport = atLeastOneSelected;
                bool enableExpandAll = false;
                bool visibleExpandAll = false;
                bool enableCollapseAll = false;
                bool visibleCollapseAll = false;
                bool enablePropertiesWindow = true;
                bool enablePropertiesWizard = oneNodeSelected;
                bool visiblePropertiesWizard = oneNodeSelected;
                bool enableRefresh = atLeastOneSelected;

                // Cut, copy and delete start enabled for any selection, even an empty one; only
                // the type checks below turn them off.
                enableCut = true;
                enableCopy = true;
                enableDelete = true;
                enablePaste = this.ultraTree1.CanPaste;
                enableSelectAll = atLeastOneSelected;
                enableRename = this.ultraTree1.CanRename;

                // Each selected object narrows the flags by its exact runtime type (GetType() ==),
                // so a type derived from, say, Folder matches no branch and keeps the defaults.
                // Across several objects, flags are mostly only switched off, so the result acts
                // like an intersection; Expand and Collapse All are turned on by any matching
                // type. Example: one Environment keeps Add popup, static and dynamic container,
                // set active, variables, new folder and wizard; Add Database, Add Environment and
                // Refresh go off.
                ObjectBaseCollection selOBs = this.ultraTree1.SelectedObjectBases;
                foreach (ObjectBase ob in selOBs)
                {
                    System.Type obType = ob.GetType();
                    if (typeof(StoredRepositoryEnvironments) == obType)
                    {
                        enableCut = false;
                        enableCopy = false;
                        enableRename = false;
                        enableAddDatabase = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        enableExpandAll = true;
                        visibleExpandAll = true;
                        enableCollapseAll = true;
                        visibleCollapseAll = true;
                        visiblePropertiesWizard = false;
                        enablePropertiesWizard = false;
                        // A repository root in the "error" state, compared without regard to case,
                        // also loses Paste and Add Environment; Delete stays enabled for a
                        // repository root, unlike the plain roots below.
                        if (string.Compare(ob.State, "error", true) == 0)
                        {
                            enablePaste = false;
                            enableAddEnvironment = false;
                        }
                    }
                    else if (typeof(StoredEnvironments) == obType || typeof(StoredObjectBase) == obType)
                    {
                        enableCut = false;
                        enableCopy = false;
                        enableDelete = false;
                        enableRename = false;
                        enableAddDatabase = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        enableExpandAll = true;
                        visibleExpandAll = true;
                        enableCollapseAll = true;
                        visibleCollapseAll = true;
                        visiblePropertiesWizard = false;
                        enablePropertiesWizard = false;
                    }
                    else if (typeof(Environment) == obType)
                    {
                        enableAddDatabase = false;
                        enableAddEnvironment = false;
                        enableExpandAll = true;
                        visibleExpandAll = true;
                        enableCollapseAll = true;
                        visibleCollapseAll = true;
                        enableRefresh = false;
                    }
                    else if (typeof(Folder) == obType)
                    {
                        enableAddDatabase = false;
                        enableAddEnvironment = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableExpandAll = true;
                        visibleExpandAll = true;
                        enableCollapseAll = true;
                        visibleCollapseAll = true;
                        enableRefresh = false;
                    }
                    else if (typeof(Container) == obType)
                    {
                        enableAddEnvironment = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        enableExpandAll = true;
                        visibleExpandAll = true;
                        enableCollapseAll = true;
                        visibleCollapseAll = true;
                        enableRefresh = false;
                    }
                    else if (typeof(DynamicContainer) == obType)
                    {
                        enableAddPopup = false;
                        visibleAddPopup = false;
                        enableAddDatabase = false;
                        enableAddEnvironment = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        enableExpandAll = true;
                        visibleExpandAll = true;
                        enableCollapseAll = true;
                        visibleCollapseAll = true;
                        enableRefresh = false;
                    }
                    else if (typeof(DynamicContainerReference) == obType)
                    {
                        enableCut = false;
                        enableDelete = false;
                        enablePaste = false;
                        enableRename = false;
                        enableAddPopup = false;
                        visibleAddPopup = false;
                        enableAddDatabase = false;
                        enableAddEnvironment = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        visibleLocate = oneNodeSelected;
                        enableLocate = oneNodeSelected;
                        visiblePropertiesWizard = false;
                        enablePropertiesWizard = false;
                        enableRefresh = false;
                    }
                    else if (typeof(DynamicContainerQuery) == obType)
                    {
                        enableCut = false;
                        enableDelete = false;
                        enablePaste = false;
                        enableRename = false;
                        enableAddPopup = false;
                        visibleAddPopup = false;
                        enableAddDatabase = false;
                        enableAddEnvironment = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        visibleOpen = oneNodeSelected;
                        enableOpen = oneNodeSelected;
                        visiblePropertiesWizard = false;
                        enablePropertiesWizard = false;
                        enableRefresh = false;
                    }
                    else if (typeof(MsSqlDatabaseInfo) == obType)
                    {
                        enablePaste = false;
                        enableAddPopup = false;
                        visibleAddPopup = false;
                        enableAddDatabase = false;
                        enableAddEnvironment = false;
                        enableAddStaticContainer = false;
                        enableAddDynamicContainer = false;
                        enableSetActiveEnvironment = false;
                        visibleSetActiveEnvironment = false;
                        enableEditEnvironmentVariables = false;
                        visibleEditEnvironmentVariables = false;
                        enableNewFolder = false;
                        visiblePropertiesWizard = false;
                        enablePropertiesWizard = false;
                        enableRefresh = false;
                    }
                }

                // Edit
                tm.SetToolEnabled("editPopup", true);
                // Undo and Redo are always disabled and the Edit and Container popups always
                // enabled while this pane updates the tools.
                tm.SetToolEnabled("editUndo", false);
                tm.SetToolEnabled("editRedo", false);
                tm.SetToolEnabled("editCut", enableCut, this.toolbarsManager);
                tm.SetToolEnabled("editCopy", enableCopy, this.toolbarsManager);
                tm.SetToolEnabled("editDelete", enableDelete, this.toolbarsManager);
                tm.SetToolEnabled("editPaste", enablePaste, this.toolbarsManager);
                tm.SetToolEnabled("editSelectAll", enableSelectAll);
                tm.SetToolEnabled("editRename", enableRename, this.toolbarsManager);

                // Container
                tm.SetToolEnabled("containerPopup", true);
                tm.SetToolVisible("containerAddPopup", visibleAddPopup, this.toolbarsManager);
                tm.SetToolEnabled("containerAddPopup", enableAddPopup, this.toolbarsManager);
                tm.SetToolEnabled("containerAddDatabase", enableAddDatabase, this.toolbarsManager);
                tm.SetToolEnabled("containerAddEnvironment", enableAddEnvironment, this.toolbarsManager);
                tm.SetToolEnabled("containerAddStaticContainer", enableAddStaticContainer, this.toolbarsManager);
                tm.SetToolEnabled("containerAddDynamicContainer", enableAddDynamicContainer, this.toolbarsManager);
                tm.SetToolEnabled("containerAddRepository", true, this.toolbarsManager);
                tm.SetToolVisible("containerSetEnvironmentAsActive", visibleSetActiveEnvironment, this.toolbarsManager);
                tm.SetToolEnabled("containerSetEnvironmentAsActive", enableSetActiveEnvironment, this.toolbarsManager);
                tm.SetToolVisible("containerEditEnvironmentVariables", visibleEditEnvironmentVariables, this.toolbarsManager);
                tm.SetToolEnabled("containerEditEnvironmentVariables", enableEditEnvironmentVariables, this.toolbarsManager);
                tm.SetToolVisible("generalLocate", visibleLocate, this.toolbarsManager);
                tm.SetToolEnabled("generalLocate", enableLocate, this.toolbarsManager);
                tm.SetToolEnabled("generalNewFolder", enableNewFolder, this.toolbarsManager);
                tm.SetToolVisible("generalOpen", visibleOpen, this.toolbarsManager);
                tm.SetToolEnabled("generalOpen", enableOpen, this.toolbarsManager);
                tm.SetToolEnabled("containerImport", enableImport, this.toolbarsManager);
                tm.SetToolEnabled("containerExport", enableExport, this.toolbarsManager);

                // View
                tm.SetToolVisible("generalExpandAll", visibleExpandAll, this.toolbarsManager);
                tm.SetToolEnabled("generalExpandAll", enableExpandAll, this.toolbarsManager);
                tm.SetToolVisible("generalCollapseAll", visibleCollapseAll, this.toolbarsManager);
                tm.SetToolEnabled("generalCollapseAll", enableCollapseAll, this.toolbarsManager);
                tm.SetToolEnabled("viewPropertiesWindow", enablePropertiesWindow, this.toolbarsManager);
                tm.SetToolVisible("viewPropertiesWizard", visiblePropertiesWizard, this.toolbarsManager);
                tm.SetToolEnabled("viewPropertiesWizard", enablePropertiesWizard, this.toolbarsManager);
                // Refresh is both disabled and hidden whenever its flag is off, for example when
                // any Environment, Folder or container is in the selection.
                tm.SetToolEnabled("viewRefresh", enableRefresh, this.toolbarsManager, true, false);
                tm.SetToolVisible("viewRefresh", enableRefresh, this.toolbarsManager, false);
            }
            finally
            {
                tm.EndUpdate();
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Walks up from the active node to the enclosing Environment and returns true as soon as
        /// one of the Containers found under it holds an MsSqlDatabaseInfo. Example: an Environment
        /// with an empty Container and one holding a database gives true at the second; with no
        /// Environment above the active node the answer is false.
        /// </summary>
        protected bool CanAddDynamicContainer()
        {
            PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx node = this.ultraTree1.ActiveNode as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            while (null != node && !(node.ObjectBase is Environment))
            {
                node = node.Parent as PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeNodeEx;
            }

            if (null == node || null == node.ObjectBase)
            {
                return false;
            }

            // A null or empty container list both give false before any database check.
            ObjectBaseCollection containerList = node.ObjectBase.Items.GetAllOfType(typeof(Container), true, null, false);
            if (null == containerList || 0 == containerList.Count)
            {
                return false;
            }
            foreach (ObjectBase item in containerList)
            {
                if (item.Items.ContainsType(typeof(MsSqlDatabaseInfo), false, null, false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True as soon as any store's root contains an Environment; a store that throws while
        /// being checked is logged at debug level and skipped, so it cannot block export from the
        /// others.
        /// </summary>
        protected bool CanExportEnvironments()
        {
            foreach (StoreBase sb in this.ultraTree1.StoreManager.Stores)
            {
                try
                {
                    if (null != sb && null != sb.StoredObjectBase && sb.StoredObjectBase.Items.ContainsType(typeof(Environment), true, null, false))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Lawg.Debug(log, "{0}", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike OnContainerImport, this first clears every item under the app-data store's root,
        /// so the environments from root replace the existing ones instead of joining them. Each
        /// direct child of root that clones to an Environment is added under a unique name, and the
        /// new nodes are selected after the reload.
        /// </summary>
        public void ImportEnvironments(ObjectBase root)
        {
            FileStore store = null;
            // As in OnContainerImport, the last ContainerAppDataFileStore in the list is the one
            // used.
            foreach (StoreBase sb in this.ultraTree1.StoreManager.Stores)
            {
                if (sb is ContainerAppDataFileStore)
                {
                    store = sb as FileStore;
                }
            }

            if (null != store && null != store.StoredObjectBase)
            {
                ObjectBase parent = store.StoredObjectBase;
                // Clears the root before anything is added, and outside any counter increment.
                parent.Items.Clear();

                StringCollection imported = new StringCollection();

                foreach (ObjectBase env in root.Items)
                {
                    Environment newEnv = env.Clone(true, false) as Environment;
                    if (null != newEnv)
                    {
                        // The parent was just cleared, so GetUniqueName only separates imported
                        // environments from each other; two children of root with the same name
                        // come out under different names.
                        newEnv.Name = newEnv.GetUniqueName(parent, newEnv.Name);

                        store.StoredObjectBase.Items.Add(newEnv);
                        imported.Add(newEnv.Key.ToString());
                    }
                }

                this.ultraTree1.BeginUpdate();
                try
                {
                    // The new nodes exist only after Reload, so selection by the collected keys
                    // follows it inside the same update block.
                    this.ultraTree1.Reload();

                    this.ultraTree1.SelectedNodes.Clear();
                    foreach (string key in imported)
                    {
                        UltraTreeNode node = this.ultraTree1.GetNodeByKey(key);
                        if (null != node)
                        {
                            node.Selected = true;
                        }
                    }
                }
                finally
                {
                    this.ultraTree1.EndUpdate();
                }
            }
            else
            {
                // Reached when no ContainerAppDataFileStore exists or its root is not loaded;
                // nothing is cleared in that case.
                MessageBox.Show(this, "Unable to find 'My Environments'.", "Unable to Import", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion
    }
}
