using System;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;

using PeltaVik.UI.UltraToolbarExs;

namespace PeltaVik.Combine
{
	partial class MainForm
	{
		#region Tool keys

		// The menus of the main menu bar, each with the tools it shows (a key ending in "Popup"
		// or one of the submenu keys below is a submenu).
		private static readonly string[] MainMenuKeys = new string[] {
			"filePopup", "editPopup", "viewPopup", "queryPopup", "packagePopup", "containerPopup", "createPopup",
			"Source Control", "toolsPopup", "windowPopup", "helpPopup" };

		private static readonly string[][] MenuTools = new string[][] {
			new string[] { "filePopup", "fileNewPopup", "fileOpenPopup", "fileCloseFile", "fileClosePackage", "|fileSave",
				"fileSaveAs", "fileSaveAll", "|fileExport", "fileExportData", "fileImportData", "|fileOpenDeploymentPackage",
				"fileOpenDeploymentResults", "fileSaveAsDeploymentPackage", "fileSaveAsDeploymentResults", "fileOpenScript",
				"fileOpenScriptAfterVariables", "|filePageSetup", "filePrintPreview",
				"filePrint", "|fileRecentFiles", "fileRecentPackages", "|fileExit" },
			new string[] { "fileNewPopup", "fileNewFile", "fileNewPackage", "fileNewConnection" },
			new string[] { "fileOpenPopup", "fileOpenFile", "fileOpenPackage", "|fileOpenFileSCC", "fileOpenPackageSCC" },
			new string[] { "fileExport", "fileExportToCSV", "fileExportToXLS", "fileExportToXML", "fileExportToDB" },
			new string[] { "fileRecentFiles", "fileRecentFile1", "fileRecentFile2", "fileRecentFile3", "fileRecentFile4",
				"fileRecentFile5" },
			new string[] { "fileRecentPackages", "fileRecentPackage1", "fileRecentPackage2", "fileRecentPackage3",
				"fileRecentPackage4", "fileRecentPackage5" },
			new string[] { "editPopup", "editUndo", "editRedo", "|editCut", "editCopy", "editPaste", "editDelete",
				"editSelectAll", "editRename", "|editFindAndReplacePopup", "editGoto", "|editBookmarksPopup",
				"editOutliningPopup", "editAdvancedPopup", "|editInsertFileAsText", "editEnvironmentVariablesInsert",
				"editSystemVariablesInsert", "editCombineVariablesPopup", "|editIntelliPromptEnabled",
				"editIntelliPromptDBConnectionEnabled", "editIntelliPromptInsertSnippet", "editIntelliPromptSurroundWith" },
			new string[] { "editFindAndReplacePopup", "editFindAndReplaceFind", "editFindAndReplaceReplace",
				"editFindAndReplaceFindInPackage", "|editFindAndReplaceFindNext", "editFindAndReplaceFindPrevious",
				"editFindAndReplaceFindNextSelected", "editFindAndReplaceFindPreviousSelected", "|editFindAndReplaceMatchCase",
				"editFindAndReplaceMatchWholeWord", "editFindAndReplaceSearchUp", "editFindAndReplaceSearchHiddenText",
				"editFindAndReplaceSearchInSelection", "editFindAndReplaceUseRegularExpressions",
				"editFindAndReplaceUseWildcards", "|editFindAndReplaceFindResultsGotoCurrent",
				"editFindAndReplaceFindResultsGotoNext", "editFindAndReplaceFindResultsGotoPrevious",
				"editFindAndReplaceFindResultsClearAll", "editFindAndReplaceRefreshFind", "editFindAndReplaceStopFind" },
			new string[] { "editBookmarksPopup", "editBookmarksToggleBookmark", "editBookmarksNextBookmark",
				"editBookmarksPreviousBookmark", "editBookmarksClearBookmarks" },
			new string[] { "editOutliningPopup", "editOutliningToggleOutliningExpansion", "editOutliningToggleAllOutlining",
				"editOutliningStopOutlining", "editOutliningStopHidingCurrent", "editOutliningHideSelection",
				"editOutliningStartAutomaticOutlining" },
			new string[] { "editAdvancedPopup", "editAdvancedMakeUppercase", "editAdvancedMakeLowercase",
				"editAdvancedDeleteHorizontalWhiteSpace", "editAdvancedIncreaseLineIndent", "editAdvancedDecreaseLineIndent",
				"editAdvancedCommentSelection", "editAdvancedUncommentSelection", "|editAdvancedViewWhiteSpace",
				"editAdvancedWordWrap", "editAdvancedMarkLineModifications" },
			new string[] { "editCombineVariablesPopup", "editCombineVariablesPreview", "editCombineVariablesClearPreviewMarkers" },
			new string[] { "editMultiLevelUndoPopup", "editUndoLevel1", "editUndoLevel2", "editUndoLevel3", "editUndoLevel4",
				"editUndoLevel5" },
			new string[] { "editMultiLevelRedoPopup", "editRedoLevel1", "editRedoLevel2", "editRedoLevel3", "editRedoLevel4",
				"editRedoLevel5" },
			new string[] { "viewPopup", "viewPackageExplorer", "viewContainerManager", "viewObjectBrowser", "viewCodeSnippets",
				"viewPropertiesWindow", "viewFindResults", "viewExecutionStatus", "viewPackageOutput", "viewPackageResults",
				"|viewResults", "viewOutput", "|viewFilterPopup", "viewFixedIndicatorsPopup", "viewZoomPopup", "viewGroupBy",
				"viewGridHeaderSortMode", "viewShowColumnManager", "viewResetLayout", "|viewPropertiesWizard", "viewRefresh" },
			new string[] { "viewFilterPopup", "viewFilterRow", "viewFilterInColumns", "|viewFilterLogicalOpAnd",
				"viewFilterLogicalOpOr" },
			new string[] { "viewFixedIndicatorsPopup", "viewFixedColumnIndicators", "viewFixedRowIndicators" },
			new string[] { "viewZoomPopup", "viewZoom75", "viewZoom100", "viewZoom125" },
			new string[] { "queryPopup", "queryConnect", "queryDisconnect", "queryChangeConnection", "queryRefreshConnection",
				"|queryExecute", "queryScheduledExecute", "queryCancelExecutingQuery", "queryParse",
				"queryDisplayEstimatedExecutionPlan", "queryIncludeActualExecutionPlan", "|queryAggregationTypePopup" },
			new string[] { "queryExecutePopup", "queryExecute", "queryParse", "queryDisplayEstimatedExecutionPlan" },
			new string[] { "queryScheduledExecute", "queryScheduledExecuteRepeat1second", "queryScheduledExecuteRepeat5seconds",
				"queryScheduledExecuteRepeat10seconds", "queryScheduledExecuteRepeat30seconds", "queryScheduledExecuteCustom" },
			new string[] { "queryAggregationTypePopup", "queryAggregationTypeIdenticalSchema", "queryAggregationTypeByTablePosition" },
			new string[] { "packagePopup", "packageExecute", "packageCancelExecutingPackage", "packageParse",
				"packageDisplayEstimatedExecutionPlan", "packageIncludeActualExecutionPlan", "|packageAddSQLScriptPopup",
				"packageImportFiles", "packageExport", "|packageSetDescendants", "packageSetDescendantsToUseParentsContainer",
				"|Wrap", "Unwrap" },
			new string[] { "packageAddSQLScriptPopup", "packageAddSQLScriptNew", "packageAddSQLScriptFromFile",
				"packageAddSQLScriptAdvancedScripting", "packageAddSQLScriptSCC" },
			new string[] { "containerPopup", "containerAddPopup", "containerEditEnvironmentVariables",
				"containerSetEnvironmentAsActive", "|containerImport", "containerExport" },
			new string[] { "containerAddPopup", "containerAddEnvironment", "containerAddStaticContainer",
				"containerAddDynamicContainer", "containerAddDatabase", "containerAddRepository" },
			new string[] { "createPopup", "createPopupStoredProcedure", "createPopupFunction", "createPopupTable",
				"createPopupView", "createPopupKey", "createPopupIndex", "createPopupTrigger", "createPopupDefault",
				"createPopupDatabase", "createUser", "createRole", "createPopupLogin", "createAggregate", "createAssembly",
				"createCertificate", "createEndpoint", "createPopupEventNotification", "createExtendedproperty",
				"createFullTextCatalog", "createLinkedServer", "createPopupPartitioning", "createRule", "createSnapshot",
				"createPopupStatistics", "createSynonym", "createPopupType", "createPopupXML" },
			new string[] { "createPopupStoredProcedure", "createCreateStoredProcedure" },
			new string[] { "createPopupFunction", "createInlineTableFunction", "createMultistatementTableFunction",
				"createScalarFunction", "createCLRFunction" },
			new string[] { "createPopupTable", "createCreateTable", "createTableAddprimaryKey", "createTableAddForeignKey",
				"createTableAddColumns", "createTableAddCheckConstraint", "createTableAddDefaultConstraint",
				"createTableAddUniqueConstraint" },
			new string[] { "createPopupView", "createViewBasicView", "createViewIndexedView" },
			new string[] { "createPopupKey", "createTableAddprimaryKey", "createTableAddForeignKey" },
			new string[] { "createPopupIndex", "createIndexPrimaryKeyClusteredIndex", "createIndexUniqueClusteredIndex",
				"createIndexNonuniqueClusteredIndex", "createIndexUniqueNonclusteredIndex",
				"createIndexNonuniqueNonclusteredIndex", "createIndexFullTextIndex" },
			new string[] { "createPopupTrigger", "createTriggerTableTrigger", "createTriggerDBTrigger" },
			new string[] { "createPopupDefault", "createDefaultTableDefault", "createDefaultUserDefinedDefault" },
			new string[] { "createPopupDatabase", "createDatabaseOnonefilegroup", "createDatabaseOnmultiplefilegroups" },
			new string[] { "createPopupLogin", "createLoginWindowslogin", "createLoginSQLLogin" },
			new string[] { "createPopupEventNotification", "createNotificationDBEventNotification",
				"createNotificationServerEventNotification" },
			new string[] { "createPopupPartitioning", "createPartitioningPartitionFunction", "createPartitioningPartitionScheme",
				"createPartitioningPartitionedTable", "createPartitioningPartitionedNonClusteredIndex" },
			new string[] { "createPopupStatistics", "createStatisticsSampledStatistics", "createStatisticsFullScanStatistics",
				"createStatisticsFullScanNorecomputeStatistics" },
			new string[] { "createPopupType", "createTypeUserdefinedDataType", "createTypeTypefromAssembly" },
			new string[] { "createPopupXML", "createXMLPrimaryXMLIndex", "createXMLXMLIndexTypePath",
				"createXMLXMLIndexTypeProperty", "createXMLXMLIndexTypeValue", "createXMLXMLSchemaCollection" },
			new string[] { "Source Control", "ChangeSCC", "RunScc", "|CheckIn", "CheckOut", "UndoCheckout", "GetLatestVersion",
				"|SccCompare", "SccHistory", "|RefreshStatusSCC" },
			new string[] { "toolsPopup", "toolsAdvancedScripting", "toolsScheduledPackages", "toolsChangeHistory",
				"|toolsDockToolbars", "|toolsOptions" },
			new string[] { "windowPopup", "windowNewHorizontalTabGroup", "windowNewVerticalTabGroup",
				"windowMovetoPreviousTabGroup", "windowMovetoNextTabGroup", "|windowHorizontalSplit", "windowVerticalSplit",
				"windowFourWaySplit", "|windowTabbedDocuments", "windowCloseAllDocuments", "|windowMDIList" },
			new string[] { "helpPopup", "helpPrimaryContextSensitive", "helpSecondaryContextSensitive", "|helpContents",
				"helpIndex", "|helpLicense", "helpAbout" },
		};

		// The toolbars: key, caption, tools.
		private static readonly string[][] ToolbarTools = new string[][] {
			new string[] { "Standard", "fileNewPopup", "fileOpenFile", "fileSave", "fileSaveAll", "|editCut", "editCopy",
				"editPaste", "|editMultiLevelUndoPopup", "editMultiLevelRedoPopup", "|editFindAndReplaceFindCombo",
				"editFindAndReplaceFind", "|viewPackageExplorer", "viewContainerManager", "viewObjectBrowser",
				"viewCodeSnippets", "viewPropertiesWindow" },
			new string[] { "Query", "queryContainersCombo", "queryDatabasesCombo", "|queryExecutePopup",
				"queryCancelExecutingQuery", "queryParse", "queryDisplayEstimatedExecutionPlan",
				"queryIncludeActualExecutionPlan", "|queryConnect", "queryDisconnect", "queryChangeConnection",
				"|viewResults", "viewOutput" },
			new string[] { "Package", "containerActiveEnvironmentCombo", "|packageExecute", "packageCancelExecutingPackage",
				"packageParse", "packageDisplayEstimatedExecutionPlan", "packageIncludeActualExecutionPlan" },
		};

		// Tools the windows name that are in no menu or toolbar of the main window.
		private static readonly string[] OtherToolKeys = new string[] {
			"generalCollapseAll", "generalExpandAll", "generalLocate", "generalNewFolder", "generalOpen",
			"scheduledTaskEdit", "scheduledTaskNew", "scheduledTaskWindowsTaskProperties" };

		private static readonly string[] ComboToolKeys = new string[] {
			"containerActiveEnvironmentCombo", "editFindAndReplaceFindCombo", "queryContainersCombo", "queryDatabasesCombo" };

		private static readonly string[] StateToolKeys = new string[] {
			"editAdvancedMarkLineModifications", "editAdvancedViewWhiteSpace", "editAdvancedWordWrap",
			"editFindAndReplaceMatchCase", "editFindAndReplaceMatchWholeWord", "editFindAndReplaceSearchHiddenText",
			"editFindAndReplaceSearchInSelection", "editFindAndReplaceSearchUp", "editFindAndReplaceUseRegularExpressions",
			"editFindAndReplaceUseWildcards", "editIntelliPromptDBConnectionEnabled", "editIntelliPromptEnabled",
			"queryIncludeActualExecutionPlan", "packageIncludeActualExecutionPlan", "windowTabbedDocuments",
			"viewFilterRow", "viewFilterInColumns", "viewFilterLogicalOpAnd", "viewFilterLogicalOpOr",
			"viewFixedColumnIndicators", "viewFixedRowIndicators", "viewGridHeaderSortMode", "viewGroupBy",
			"viewZoom75", "viewZoom100", "viewZoom125" };

		// Option sets: one tool of each set is checked at a time.
		private static readonly string[][] OptionSetTools = new string[][] {
			new string[] { "viewFilterLogicalOp", "viewFilterLogicalOpAnd", "viewFilterLogicalOpOr" },
			new string[] { "viewZoom", "viewZoom75", "viewZoom100", "viewZoom125" },
		};

		// Segmented popups: a click on the button runs the tool, the arrow opens the menu.
		private static readonly string[] SegmentedPopupKeys = new string[] {
			"editMultiLevelUndoPopup", "editMultiLevelRedoPopup", "queryExecutePopup" };

		// The tools' shortcut keys. The docked windows' tools of the same keys carry the same ones and take the main
		// window's when their state is set (SqlScriptChildForm.SetToolEnabled); the rest are the usual editor keys.
		private static readonly object[][] ToolShortcuts = new object[][] {
			new object[] { "fileNewFile", Shortcut.CtrlN }, new object[] { "fileOpenFile", Shortcut.CtrlO },
			new object[] { "fileSave", Shortcut.CtrlS }, new object[] { "filePrint", Shortcut.CtrlP },
			new object[] { "editCut", Shortcut.CtrlX }, new object[] { "editCopy", Shortcut.CtrlC },
			new object[] { "editPaste", Shortcut.CtrlV }, new object[] { "editDelete", Shortcut.Del },
			new object[] { "editSelectAll", Shortcut.CtrlA }, new object[] { "editRename", Shortcut.F2 },
			new object[] { "editFindAndReplaceFind", Shortcut.CtrlF }, new object[] { "editFindAndReplaceReplace", Shortcut.CtrlH },
			new object[] { "editFindAndReplaceFindNext", Shortcut.F3 },
			new object[] { "editFindAndReplaceFindPrevious", Shortcut.ShiftF3 }, new object[] { "editGoto", Shortcut.CtrlG },
			new object[] { "editBookmarksToggleBookmark", Shortcut.CtrlF2 }, new object[] { "editBookmarksNextBookmark", Shortcut.F2 },
			new object[] { "editBookmarksPreviousBookmark", Shortcut.ShiftF2 },
			new object[] { "editBookmarksClearBookmarks", Shortcut.CtrlShiftF2 },
			new object[] { "viewPropertiesWindow", Shortcut.F4 }, new object[] { "viewPropertiesWizard", Shortcut.ShiftF4 },
			new object[] { "viewRefresh", Shortcut.F5 }, new object[] { "queryExecute", Shortcut.F5 },
			new object[] { "queryCancelExecutingQuery", Shortcut.ShiftF12 } };

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolbarsManager = new UltraToolbarsManagerEx(this.components);
			this._MainForm_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
			this._MainForm_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
			this.ultraDockManager1 = new UltraDockManager(this.components);
			this.tabbedMdiManager = new UltraTabbedMdiManager(this.components);
			this.ultraStatusBar1 = new UltraStatusBar();
			this.helpProvider = new PeltaVik.UI.HelpProviderEx();
			this.containerTreePopup = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.imageList = new ImageList(this.components);
			this.timerAutosave = new System.Windows.Forms.Timer(this.components);
			this.packageExplorerPanel = new Panel();
			this.containerManagerPanel = new Panel();
			this.objectBrowserPanel = new Panel();
			this.snippetsManagerPanel = new Panel();
			this.propertyWindowPanel = new Panel();
			this.outputPanel = new Panel();
			this.findResults1Panel = new Panel();
			this.executionStatusPanel = new Panel();
			this.resultPanel = new Panel();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowShortcutsInToolTips = true;
			this.toolbarsManager.Style = ToolbarStyle.Office2003;
			foreach (string[] optionSet in OptionSetTools)
			{
				this.toolbarsManager.OptionSets.Add(new OptionSet(optionSet[0]));
			}
			this.CreateTools();
			this.ArrangeTools();
			this.toolbarsManager.ToolClick += new ToolClickEventHandler(this.toolbarsManager_ToolClick);
			this.toolbarsManager.ToolValueChanged += new ToolEventHandler(this.toolbarsManager_ToolValueChanged);
			this.toolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(this.toolbarsManager_BeforeToolDropdown);
			this.toolbarsManager.AfterToolCloseup += new ToolDropdownEventHandler(this.toolbarsManager_AfterToolCloseup);
			// 
			// _MainForm_Toolbars_Dock_Area_Left
			// 
			this._MainForm_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
			this._MainForm_Toolbars_Dock_Area_Left.Name = "_MainForm_Toolbars_Dock_Area_Left";
			this._MainForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Right
			// 
			this._MainForm_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
			this._MainForm_Toolbars_Dock_Area_Right.Name = "_MainForm_Toolbars_Dock_Area_Right";
			this._MainForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Top
			// 
			this._MainForm_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
			this._MainForm_Toolbars_Dock_Area_Top.Name = "_MainForm_Toolbars_Dock_Area_Top";
			this._MainForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _MainForm_Toolbars_Dock_Area_Bottom
			// 
			this._MainForm_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
			this._MainForm_Toolbars_Dock_Area_Bottom.Name = "_MainForm_Toolbars_Dock_Area_Bottom";
			this._MainForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// tool window panels
			// 
			this.packageExplorerPanel.Name = "packageExplorerPanel";
			this.containerManagerPanel.Name = "containerManagerPanel";
			this.objectBrowserPanel.Name = "objectBrowserPanel";
			this.snippetsManagerPanel.Name = "snippetsManagerPanel";
			this.propertyWindowPanel.Name = "propertyWindowPanel";
			this.outputPanel.Name = "outputPanel";
			this.findResults1Panel.Name = "findResults1Panel";
			this.executionStatusPanel.Name = "executionStatusPanel";
			this.resultPanel.Name = "resultPanel";
			// 
			// ultraDockManager1
			// 
			DockAreaPane dockAreaLeft = new DockAreaPane(DockedLocation.DockedLeft);
			dockAreaLeft.Size = new System.Drawing.Size(260, 500);
			dockAreaLeft.Panes.AddRange(new DockablePaneBase[] {
				new DockableControlPane("packageExplorer", "Package Explorer", this.packageExplorerPanel),
				new DockableControlPane("containerManager", "Container Manager", this.containerManagerPanel),
				new DockableControlPane("objectBrowser", "Object Browser", this.objectBrowserPanel),
				new DockableControlPane("snippetsManager", "Code Snippets", this.snippetsManagerPanel) });
			DockAreaPane dockAreaRight = new DockAreaPane(DockedLocation.DockedRight);
			dockAreaRight.Size = new System.Drawing.Size(240, 500);
			dockAreaRight.Panes.AddRange(new DockablePaneBase[] {
				new DockableControlPane("propertyWindow", "Properties", this.propertyWindowPanel) });
			DockAreaPane dockAreaBottom = new DockAreaPane(DockedLocation.DockedBottom);
			dockAreaBottom.Size = new System.Drawing.Size(800, 180);
			dockAreaBottom.Panes.AddRange(new DockablePaneBase[] {
				new DockableControlPane("output", "Package Output", this.outputPanel),
				new DockableControlPane("results", "Package Results", this.resultPanel),
				new DockableControlPane("executionStatus", "Execution Status", this.executionStatusPanel),
				new DockableControlPane("findResults1", "Find Results", this.findResults1Panel) });
			this.ultraDockManager1.DockAreas.AddRange(new DockAreaPane[] { dockAreaLeft, dockAreaRight, dockAreaBottom });
			this.ultraDockManager1.HostControl = this;
			// 
			// tabbedMdiManager
			// 
			this.tabbedMdiManager.MdiParent = this;
			this.tabbedMdiManager.InitializeContextMenu += new MdiTabContextMenuEventHandler(this.tabbedMdiManager_InitializeContextMenu);
			this.tabbedMdiManager.TabClosed += new MdiTabEventHandler(this.tabbedMdiManager_TabClosed);
			this.tabbedMdiManager.TabDisplayed += new MdiTabEventHandler(this.tabbedMdiManager_TabDisplayed);
			this.tabbedMdiManager.TabMoved += new MdiTabEventHandler(this.tabbedMdiManager_TabMoved);
			this.tabbedMdiManager.TabGroupScrolled += new MdiTabGroupScrolledEventHandler(this.tabbedMdiManager_TabGroupScrolled);
			// 
			// containerTreePopup
			// 
			this.containerTreePopup.Opening += new System.ComponentModel.CancelEventHandler(this.containerTreePopup_Opening);
			// 
			// ultraStatusBar1
			// 
			UltraStatusPanel statusPanel = new UltraStatusPanel();
			statusPanel.Key = "status";
			statusPanel.SizingMode = PanelSizingMode.Spring;
			statusPanel.Text = "Ready";
			UltraStatusPanel ovrPanel = new UltraStatusPanel();
			ovrPanel.Key = "ovr";
			ovrPanel.Width = 40;
			this.ultraStatusBar1.Dock = DockStyle.Bottom;
			this.ultraStatusBar1.Name = "ultraStatusBar1";
			this.ultraStatusBar1.Panels.AddRange(new UltraStatusPanel[] { statusPanel, ovrPanel });
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.IsMdiContainer = true;
			// The dock manager lays its areas out first, so the toolbars and the status bar added after
			// them span the whole window.
			((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
			this.ClientSize = new System.Drawing.Size(1024, 740);
			this.Controls.Add(this.ultraStatusBar1);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._MainForm_Toolbars_Dock_Area_Bottom);
			this.Name = "MainForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Combine";
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Tools

		/// <summary>
		/// Adds every tool of the main window to the toolbars manager, of the kind its use asks for.
		/// </summary>
		private void CreateTools()
		{
			foreach (string key in AllToolKeys())
			{
				if (this.toolbarsManager.Tools.Exists(key))
				{
					continue;
				}

				ToolBase tool;
				if (Array.IndexOf(ComboToolKeys, key) >= 0)
				{
					tool = new ComboBoxTool(key);
				}
				else if (Array.IndexOf(StateToolKeys, key) >= 0)
				{
					string optionSetKey = null;
					foreach (string[] optionSet in OptionSetTools)
					{
						if (Array.IndexOf(optionSet, key, 1) >= 0)
						{
							optionSetKey = optionSet[0];
						}
					}
					tool = (null == optionSetKey) ? new StateButtonTool(key) : new StateButtonTool(key, optionSetKey);
				}
				else if ("windowMDIList" == key)
				{
					tool = new MdiWindowListTool(key);
				}
				else if (IsMenuKey(key))
				{
					PopupMenuTool popupMenuTool = new PopupMenuTool(key);
					if (Array.IndexOf(SegmentedPopupKeys, key) >= 0)
					{
						popupMenuTool.DropDownArrowStyle = DropDownArrowStyle.Segmented;
					}
					tool = popupMenuTool;
				}
				else
				{
					tool = new ButtonTool(key);
				}
				tool.SharedProps.Caption = CaptionFromKey(key);
				this.toolbarsManager.Tools.Add(tool);
			}

			foreach (object[] shortcut in ToolShortcuts)
			{
				this.toolbarsManager.Tools[(string)shortcut[0]].SharedProps.Shortcut = (Shortcut)shortcut[1];
			}
		}

		/// <summary>
		/// Fills the menus and toolbars with instances of the tools.
		/// </summary>
		private void ArrangeTools()
		{
			foreach (string[] menu in MenuTools)
			{
				PopupMenuTool popupMenuTool = (PopupMenuTool)this.toolbarsManager.Tools[menu[0]];
				AddToolInstances(popupMenuTool.Tools, menu);
			}

			UltraToolbar mainMenu = new UltraToolbar("mainMenu");
			mainMenu.IsMainMenuBar = true;
			mainMenu.Text = "Menu Bar";
			mainMenu.DockedRow = 0;
			this.toolbarsManager.Toolbars.Add(mainMenu);
			foreach (string key in MainMenuKeys)
			{
				mainMenu.Tools.AddTool(key);
			}

			for (int i = 0; i < ToolbarTools.Length; i++)
			{
				UltraToolbar toolbar = new UltraToolbar(ToolbarTools[i][0]);
				toolbar.Text = ToolbarTools[i][0];
				toolbar.DockedRow = 1 + i;
				this.toolbarsManager.Toolbars.Add(toolbar);
				AddToolInstances(toolbar.Tools, ToolbarTools[i]);
			}
		}

		/// <summary>
		/// Adds the tools named in <paramref name="keys"/> (after the first, the owner's key); a
		/// key starting with '|' begins a group.
		/// </summary>
		private static void AddToolInstances(ToolsCollection tools, string[] keys)
		{
			for (int i = 1; i < keys.Length; i++)
			{
				string key = keys[i].TrimStart('|');
				ToolBase instance = tools.AddTool(key);
				if (keys[i].StartsWith("|"))
				{
					instance.InstanceProps.IsFirstInGroup = true;
				}
			}
		}

		private static System.Collections.Generic.IEnumerable<string> AllToolKeys()
		{
			foreach (string key in MainMenuKeys)
			{
				yield return key;
			}
			foreach (string[] menu in MenuTools)
			{
				foreach (string key in menu)
				{
					yield return key.TrimStart('|');
				}
			}
			foreach (string[] toolbar in ToolbarTools)
			{
				for (int i = 1; i < toolbar.Length; i++)
				{
					yield return toolbar[i].TrimStart('|');
				}
			}
			foreach (string key in OtherToolKeys)
			{
				yield return key;
			}
		}

		private static bool IsMenuKey(string key)
		{
			foreach (string[] menu in MenuTools)
			{
				if (menu[0] == key)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The caption a tool's key gives: the words after the menu prefix, e.g. "fileNewFile"
		/// gives "New File" and "filePopup" gives "File".
		/// </summary>
		private static string CaptionFromKey(string key)
		{
			string[] prefixes = new string[] { "file", "edit", "view", "query", "package", "container", "create",
				"tools", "window", "help", "general", "scheduledTask" };
			string name = key;
			foreach (string prefix in prefixes)
			{
				if (key.StartsWith(prefix) && key.Length > prefix.Length && char.IsUpper(key[prefix.Length]))
				{
					name = key.Substring(prefix.Length);
					if ("Popup" == name)
					{
						name = prefix;
					}
					break;
				}
			}
			if (name.EndsWith("Popup") && name.Length > "Popup".Length)
			{
				name = name.Substring(0, name.Length - "Popup".Length);
			}
			if (name.StartsWith("Popup"))
			{
				name = name.Substring("Popup".Length);
			}

			StringBuilder caption = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				if (i > 0 && char.IsUpper(c) && ' ' != name[i - 1] && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
				{
					caption.Append(' ');
				}
				else if (i > 0 && char.IsDigit(c) && !char.IsDigit(name[i - 1]))
				{
					caption.Append(' ');
				}
				caption.Append(0 == i ? char.ToUpper(c) : c);
			}
			return caption.ToString();
		}

		#endregion
	}
}
