using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.InteropServices;


using PeltaVik;

using System.Security.Cryptography;


using log4net;

using PeltaVik.CYDEBEX;

using PeltaVik.UI;

using PeltaVik.UI.UltraTreeExs;

using PeltaVik.UI.UltraToolbarExs;

using PeltaVik.Containers;
using PeltaVik.Containers.UI;

using PeltaVik.Packages;
using PeltaVik.Packages.UI;

using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

using Infragistics.Win;


namespace PeltaVik.Combine
{
	public partial class PackageExplorerControl : BaseUserControl
	{
		/// <summary>
		/// Menu and toolbar entries are matched by key to the tools in toolbarsManager.Tools, whose
		/// SharedProps supply captions and images, so renaming a key string breaks that link.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool12 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packageAddSQLScriptPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageImportFiles");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptNew");
			Infragistics.Win.Appearance appearance337 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
			Infragistics.Win.Appearance appearance339 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
			Infragistics.Win.Appearance appearance341 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
			Infragistics.Win.Appearance appearance343 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalExpandAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalCollapseAll");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool13 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuTree");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalOpen");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool14 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packageAddSQLScriptPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageImportFiles");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageExport");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editRename");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageExecute");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool15 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packageSetDescendants");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalExpandAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalCollapseAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool46 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CheckIn");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool47 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CheckOut");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool48 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UndoCheckout");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool49 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GetLatestVersion");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool50 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SccCompare");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool51 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SccHistory");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool52 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RefreshStatusSCC");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool53 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Wrap");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool54 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unwrap");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool55 = new Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool16 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packageAddSQLScriptPopup");
			Infragistics.Win.Appearance appearance345 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool56 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptNew");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool57 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptFromFile");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool58 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptAdvancedScripting");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool59 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptSCC");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool60 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptFromFile");
			Infragistics.Win.Appearance appearance347 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool61 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
			Infragistics.Win.Appearance appearance349 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool62 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
			Infragistics.Win.Appearance appearance351 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool63 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
			Infragistics.Win.Appearance appearance353 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool64 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool65 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
			Infragistics.Win.Appearance appearance355 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool66 = new Infragistics.Win.UltraWinToolbars.ButtonTool("editRename");
			Infragistics.Win.Appearance appearance357 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool67 = new Infragistics.Win.UltraWinToolbars.ButtonTool("generalOpen");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool17 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packageSetDescendants");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool68 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageSetDescendantsToUseParentsContainer");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool69 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageSetDescendantsToUseParentsContainer");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool70 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageImportFiles");
			Infragistics.Win.Appearance appearance359 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PackageExplorerControl));
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool71 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageExport");
			Infragistics.Win.Appearance appearance361 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool72 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CheckOut");
			Infragistics.Win.Appearance appearance363 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool73 = new Infragistics.Win.UltraWinToolbars.ButtonTool("GetLatestVersion");
			Infragistics.Win.Appearance appearance365 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool74 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CheckIn");
			Infragistics.Win.Appearance appearance367 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool75 = new Infragistics.Win.UltraWinToolbars.ButtonTool("UndoCheckout");
			Infragistics.Win.Appearance appearance369 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool76 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SccCompare");
			Infragistics.Win.Appearance appearance371 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool77 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptAdvancedScripting");
			Infragistics.Win.Appearance appearance373 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool78 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Wrap");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool79 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Unwrap");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool80 = new Infragistics.Win.UltraWinToolbars.ButtonTool("RefreshStatusSCC");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool81 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageExecute");
			Infragistics.Win.Appearance appearance375 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool82 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SccHistory");
			Infragistics.Win.Appearance appearance377 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool83 = new Infragistics.Win.UltraWinToolbars.ButtonTool("packageAddSQLScriptSCC");
			Infragistics.Win.Appearance appearance379 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			PeltaVik.Packages.UI.PackageTreeExSortComparer packageTreeExSortComparer1 = new PeltaVik.Packages.UI.PackageTreeExSortComparer();
			Infragistics.Win.UltraWinTree.Override __Override1 = new Infragistics.Win.UltraWinTree.Override();
			PeltaVik.UI.UltraTreeExs.OverrideEx overrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
			this.toolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
			this.ultraTree = new PeltaVik.Packages.UI.PackageTreeEx();
			this._PackageExplorerControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._PackageExplorerControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._PackageExplorerControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTree)).BeginInit();
			this.SuspendLayout();

			//
			// toolbarsManager
			//
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowQuickCustomizeButton = false;
			this.toolbarsManager.ShowShortcutsInToolTips = true;
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			ultraToolbar1.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
			ultraToolbar1.Settings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.Hidden;
			ultraToolbar1.Settings.PaddingLeft = 3;
			ultraToolbar1.ShowInToolbarList = false;
			ultraToolbar1.Text = "onlyToolbar";
			buttonTool22.InstanceProps.IsFirstInGroup = true;
			buttonTool24.InstanceProps.IsFirstInGroup = true;
			ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			popupMenuTool12,
			buttonTool16,
			buttonTool19,
			buttonTool22,
			buttonTool24});
			this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar1});
			appearance337.Image = global::PeltaVik.Combine.Properties.Resources.packagePackableSqlScriptNew;
			buttonTool26.SharedProps.AppearancesSmall.Appearance = appearance337;
			buttonTool26.SharedProps.Caption = "New";
			buttonTool26.SharedProps.Category = "Package";
			buttonTool26.SharedProps.CustomizerCaption = "Add SQL Script New";
			appearance339.Image = global::PeltaVik.Combine.Properties.Resources.generalNewFolder;
			buttonTool27.SharedProps.AppearancesSmall.Appearance = appearance339;
			buttonTool27.SharedProps.Caption = "New Fol&der";
			buttonTool27.SharedProps.Category = "General";
			buttonTool27.SharedProps.CustomizerCaption = "New Folder";
			appearance341.Image = global::PeltaVik.Combine.Properties.Resources.viewRefresh2;
			buttonTool29.SharedProps.AppearancesSmall.Appearance = appearance341;
			buttonTool29.SharedProps.Caption = "Refresh";
			buttonTool29.SharedProps.Category = "View";
			buttonTool29.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
			appearance343.Image = global::PeltaVik.Combine.Properties.Resources.viewProperties;
			buttonTool31.SharedProps.AppearancesSmall.Appearance = appearance343;
			buttonTool31.SharedProps.Caption = "Properties";
			buttonTool31.SharedProps.Category = "View";
			buttonTool32.SharedProps.Caption = "Expand All";
			buttonTool32.SharedProps.Category = "General";
			buttonTool33.SharedProps.Caption = "Collapse All";
			buttonTool33.SharedProps.Category = "General";
			popupMenuTool13.SharedProps.Caption = "contextMenuTree";
			popupMenuTool14.InstanceProps.IsFirstInGroup = true;
			buttonTool38.InstanceProps.IsFirstInGroup = true;
			buttonTool43.InstanceProps.IsFirstInGroup = true;
			popupMenuTool15.InstanceProps.IsFirstInGroup = true;
			buttonTool44.InstanceProps.IsFirstInGroup = true;
			buttonTool46.InstanceProps.IsFirstInGroup = true;
			buttonTool47.InstanceProps.IsFirstInGroup = true;
			buttonTool53.InstanceProps.IsFirstInGroup = true;
			buttonTool54.InstanceProps.IsFirstInGroup = true;
			buttonTool55.InstanceProps.IsFirstInGroup = true;
			popupMenuTool13.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool34,
			popupMenuTool14,
			buttonTool35,
			buttonTool36,
			buttonTool37,
			buttonTool38,
			buttonTool39,
			buttonTool40,
			buttonTool41,
			buttonTool42,
			buttonTool43,
			popupMenuTool15,
			buttonTool44,
			buttonTool45,
			buttonTool46,
			buttonTool47,
			buttonTool48,
			buttonTool49,
			buttonTool50,
			buttonTool51,
			buttonTool52,
			buttonTool53,
			buttonTool54,
			buttonTool55});
			appearance345.Image = global::PeltaVik.Combine.Properties.Resources.packagePackableSqlScriptNew;
			popupMenuTool16.SharedProps.AppearancesSmall.Appearance = appearance345;
			popupMenuTool16.SharedProps.Caption = "Add SQL Script";
			popupMenuTool16.SharedProps.Category = "Package";
			popupMenuTool16.SharedProps.CustomizerCaption = "Add SQL Script Popup";
			popupMenuTool16.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
			buttonTool58.InstanceProps.IsFirstInGroup = true;
			popupMenuTool16.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool56,
			buttonTool57,
			buttonTool58,
			buttonTool59});
			appearance347.Image = global::PeltaVik.Combine.Properties.Resources.fileOpenFile;
			buttonTool60.SharedProps.AppearancesSmall.Appearance = appearance347;
			buttonTool60.SharedProps.Caption = "From File...";
			buttonTool60.SharedProps.Category = "Package";
			buttonTool60.SharedProps.CustomizerCaption = "Add SQL Script From File";
			appearance349.Image = global::PeltaVik.Combine.Properties.Resources.editCut;
			buttonTool61.SharedProps.AppearancesSmall.Appearance = appearance349;
			buttonTool61.SharedProps.Caption = "Cut";
			buttonTool61.SharedProps.Category = "Edit";
			appearance351.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
			buttonTool62.SharedProps.AppearancesSmall.Appearance = appearance351;
			buttonTool62.SharedProps.Caption = "Copy";
			buttonTool62.SharedProps.Category = "Edit";
			appearance353.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
			buttonTool63.SharedProps.AppearancesSmall.Appearance = appearance353;
			buttonTool63.SharedProps.Caption = "Paste";
			buttonTool63.SharedProps.Category = "Edit";
			buttonTool64.SharedProps.Caption = "Select All";
			buttonTool64.SharedProps.Category = "Edit";
			appearance355.Image = global::PeltaVik.Combine.Properties.Resources.editDelete;
			buttonTool65.SharedProps.AppearancesSmall.Appearance = appearance355;
			buttonTool65.SharedProps.Caption = "Delete";
			buttonTool65.SharedProps.Category = "Edit";
			appearance357.Image = global::PeltaVik.Combine.Properties.Resources.editRename;
			buttonTool66.SharedProps.AppearancesSmall.Appearance = appearance357;
			buttonTool66.SharedProps.Caption = "Rename";
			buttonTool66.SharedProps.Category = "Edit";
			buttonTool67.SharedProps.Caption = "Open";
			buttonTool67.SharedProps.Category = "General";
			popupMenuTool17.SharedProps.Caption = "Set Descendants";
			popupMenuTool17.SharedProps.Category = "Package";
			popupMenuTool17.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool68});
			buttonTool69.SharedProps.Caption = "To Use Parent's Container";
			buttonTool69.SharedProps.Category = "Package";
			buttonTool69.SharedProps.CustomizerCaption = "Set Descendants To Use Parent's Container";
			appearance359.Image = ((object)(resources.GetObject("appearance13.Image")));
			buttonTool70.SharedProps.AppearancesSmall.Appearance = appearance359;
			buttonTool70.SharedProps.Caption = "Import Files...";
			buttonTool70.SharedProps.Category = "Package";
			buttonTool70.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyInMenus;
			buttonTool70.SharedProps.ToolTipText = "Import Files";
			appearance361.Image = ((object)(resources.GetObject("appearance14.Image")));
			buttonTool71.SharedProps.AppearancesSmall.Appearance = appearance361;
			buttonTool71.SharedProps.Caption = "Export Scripts...";
			buttonTool71.SharedProps.Category = "Package";
			appearance363.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlCheckout;
			buttonTool72.SharedProps.AppearancesSmall.Appearance = appearance363;
			buttonTool72.SharedProps.Caption = "Check Out";
			buttonTool72.SharedProps.Category = "Source Control";
			appearance365.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlGet;
			buttonTool73.SharedProps.AppearancesSmall.Appearance = appearance365;
			buttonTool73.SharedProps.Caption = "Get Latest Version";
			buttonTool73.SharedProps.Category = "Source Control";
			appearance367.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlCheckin;
			buttonTool74.SharedProps.AppearancesSmall.Appearance = appearance367;
			buttonTool74.SharedProps.Caption = "Check In";
			buttonTool74.SharedProps.Category = "Source Control";
			appearance369.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlUndoCheckout;
			buttonTool75.SharedProps.AppearancesSmall.Appearance = appearance369;
			buttonTool75.SharedProps.Caption = "Undo Checkout";
			buttonTool75.SharedProps.Category = "Source Control";
			appearance371.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlCompare;
			buttonTool76.SharedProps.AppearancesSmall.Appearance = appearance371;
			buttonTool76.SharedProps.Caption = "Compare";
			buttonTool76.SharedProps.Category = "Source Control";
			appearance373.Image = global::PeltaVik.Combine.Properties.Resources.toolsAdvancedScripting;
			buttonTool77.SharedProps.AppearancesSmall.Appearance = appearance373;
			buttonTool77.SharedProps.Caption = "From Advanced Scripting...";
			buttonTool77.SharedProps.Category = "Package";
			buttonTool77.SharedProps.CustomizerCaption = "Add SQL Script From Advanced Scripting";
			buttonTool78.SharedProps.Caption = "Wrap";
			buttonTool78.SharedProps.Category = "Package";
			buttonTool79.SharedProps.Caption = "Unwrap";
			buttonTool79.SharedProps.Category = "Package";
			buttonTool80.SharedProps.Caption = "Refresh SCC Status";
			buttonTool80.SharedProps.Category = "Package";
			appearance375.Image = global::PeltaVik.Combine.Properties.Resources.queryExecute;
			buttonTool81.SharedProps.AppearancesSmall.Appearance = appearance375;
			buttonTool81.SharedProps.Caption = "Execute Package";
			buttonTool81.SharedProps.Category = "Package";
			buttonTool81.SharedProps.CustomizerCaption = "Execute Package";
			appearance377.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlViewHistory;
			buttonTool82.SharedProps.AppearancesSmall.Appearance = appearance377;
			buttonTool82.SharedProps.Caption = "View History";
			buttonTool82.SharedProps.Category = "Source Control";
			appearance379.Image = global::PeltaVik.Combine.Properties.Resources.sourceControlGet;
			buttonTool83.SharedProps.AppearancesSmall.Appearance = appearance379;
			buttonTool83.SharedProps.Caption = "From Source Control....";
			buttonTool83.SharedProps.Category = "Package";
			buttonTool83.SharedProps.CustomizerCaption = "Add SQL Script From Source Control";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			buttonTool26,
			buttonTool27,
			buttonTool29,
			buttonTool31,
			buttonTool32,
			buttonTool33,
			popupMenuTool13,
			popupMenuTool16,
			buttonTool60,
			buttonTool61,
			buttonTool62,
			buttonTool63,
			buttonTool64,
			buttonTool65,
			buttonTool66,
			buttonTool67,
			popupMenuTool17,
			buttonTool69,
			buttonTool70,
			buttonTool71,
			buttonTool72,
			buttonTool73,
			buttonTool74,
			buttonTool75,
			buttonTool76,
			buttonTool77,
			buttonTool78,
			buttonTool79,
			buttonTool80,
			buttonTool81,
			buttonTool82,
			buttonTool83});
			this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);


			//
			// ultraTree
			//
			this.ultraTree.AllowDrop = true;
			this.ultraTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			this.toolbarsManager.SetContextMenuUltra(this.ultraTree, "contextMenuTree");
			this.ultraTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraTree.DragDropEnabled = true;
			this.ultraTree.HideSelection = false;
			this.ultraTree.ImageSetName = "PackageTreeEx";
			this.ultraTree.Location = new System.Drawing.Point(0, 52);
			this.ultraTree.Name = "ultraTree";
			__Override1.NodeDoubleClickAction = Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
			__Override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
			__Override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			__Override1.SortComparer = packageTreeExSortComparer1;
			this.ultraTree.Override = __Override1;
			overrideEx1.NodeDoubleClickActionEx = PeltaVik.UI.UltraTreeExs.NodeDoubleClickActionEx.ExecuteJobProperties;
			this.ultraTree.OverrideEx = overrideEx1;
			this.ultraTree.Size = new System.Drawing.Size(312, 316);
			this.ultraTree.SkipReload = false;
			this.ultraTree.TabIndex = 8;
			this.ultraTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree_AfterSelect);
			this.ultraTree.NodeDoubleClicked += new PeltaVik.UI.UltraTreeExs.UltraTreeEx.NodeDoubleClickedHandler(this.ultraTree_NodeDoubleClicked);
			this.ultraTree.AfterLabelEdit += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree_AfterLabelEdit);
			this.ultraTree.ValidateLabelEdit += new Infragistics.Win.UltraWinTree.ValidateLabelEditEventHandler(this.ultraTree_ValidateLabelEdit);
			this.ultraTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraTree_KeyDown);
			this.ultraTree.Enter += new System.EventHandler(this.ultraTree_Enter);
			this.ultraTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree_AfterCheck);
			this.ultraTree.AfterCheckingItems += new PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs.ObjectBaseTreeEx.AfterCheckingItemsHandler(this.ultraTree_AfterCheckingItems);


			//
			// _PackageExplorerControl_Toolbars_Dock_Area_Left
			//
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 52);
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.Name = "_PackageExplorerControl_Toolbars_Dock_Area_Left";
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 316);
			this._PackageExplorerControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;

			//
			// _PackageExplorerControl_Toolbars_Dock_Area_Right
			//
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(312, 52);
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.Name = "_PackageExplorerControl_Toolbars_Dock_Area_Right";
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 316);
			this._PackageExplorerControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;

			//
			// _PackageExplorerControl_Toolbars_Dock_Area_Top
			//
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.Name = "_PackageExplorerControl_Toolbars_Dock_Area_Top";
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(312, 52);
			this._PackageExplorerControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;

			//
			// _PackageExplorerControl_Toolbars_Dock_Area_Bottom
			//
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 368);
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.Name = "_PackageExplorerControl_Toolbars_Dock_Area_Bottom";
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(312, 0);
			this._PackageExplorerControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			this.Controls.Add(this.ultraTree);
			this.Controls.Add(this._PackageExplorerControl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._PackageExplorerControl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._PackageExplorerControl_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._PackageExplorerControl_Toolbars_Dock_Area_Bottom);
			this.Name = "PackageExplorerControl";
			this.Size = new System.Drawing.Size(312, 368);
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTree)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
