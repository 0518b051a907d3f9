namespace PeltaVik.Combine {
    using System;
    using System.Windows.Forms;
    
    
    public partial class ObjectBrowserControl : global::PeltaVik.Combine.BaseUserControl {

        #region Designer

        private void InitializeComponent() {
            this.components = new global::System.ComponentModel.Container();
            global::Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new global::Infragistics.Win.UltraWinToolbars.UltraToolbar("onlyToolbar");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserNewServer");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            global::Infragistics.Win.Appearance appearance1 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            global::Infragistics.Win.Appearance appearance2 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editRename");
            global::Infragistics.Win.Appearance appearance3 = new global::Infragistics.Win.Appearance();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ObjectBrowserControl));
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("contextMenuTree");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createAssembly");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createCertificate");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupDatabase");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTriggerDBTrigger");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createDefaultUserDefinedDefault");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool3 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createLinkedServer");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool4 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupLogin");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createRole");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createRule");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createCreateStoredProcedure");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createSynonym");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool5 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupTable");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool17 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTypeUserdefinedDataType");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool18 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createUser");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool6 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupView");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool19 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserNewServer");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool20 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("generalNewFolder");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool21 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("fileNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool22 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserConnect");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool23 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserDisconnect");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool7 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserStartPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool8 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserStopPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool9 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserPausePopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool10 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool24 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool25 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool26 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool27 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool28 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editRename");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool29 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool30 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool31 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("viewPropertiesWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool32 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editDelete");
            global::Infragistics.Win.Appearance appearance4 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool33 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editSelectAll");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool34 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("viewRefresh");
            global::Infragistics.Win.Appearance appearance5 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool35 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createCreateTable");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool11 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupTable");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool36 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createCreateTable");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool37 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddprimaryKey");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool38 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddForeignKey");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool39 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddColumns");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool40 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddCheckConstraint");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool41 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddDefaultConstraint");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool42 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddUniqueConstraint");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool43 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddprimaryKey");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool44 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddForeignKey");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool45 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddColumns");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool46 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddCheckConstraint");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool47 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddDefaultConstraint");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool48 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserNewServer");
            global::Infragistics.Win.Appearance appearance6 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool12 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupView");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool49 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createViewBasicView");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool50 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createViewIndexedView");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool51 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createViewBasicView");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool52 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createViewIndexedView");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool13 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool53 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createInlineTableFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool54 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createMultistatementTableFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool55 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createScalarFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool56 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createInlineTableFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool57 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createMultistatementTableFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool58 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createScalarFunction");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool59 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createCreateStoredProcedure");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool14 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupDatabase");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool60 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createDatabaseOnonefilegroup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool61 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createDatabaseOnmultiplefilegroups");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool62 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createDatabaseOnonefilegroup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool63 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createDatabaseOnmultiplefilegroups");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool64 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTypeUserdefinedDataType");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool65 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createSynonym");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool66 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTriggerDBTrigger");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool67 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createAssembly");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool68 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createRule");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool69 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createDefaultUserDefinedDefault");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool70 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createUser");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool71 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createRole");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool72 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createCertificate");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool15 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("createPopupLogin");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool73 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createLoginWindowslogin");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool74 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createLoginSQLLogin");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool75 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createLoginWindowslogin");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool76 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createLoginSQLLogin");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool77 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createLinkedServer");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool16 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptPopup");
            global::Infragistics.Win.Appearance appearance7 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool17 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptCreateToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool18 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptDropToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool19 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptSelectToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool20 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptInsertToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool21 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptUpdateToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool22 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptDeleteToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool23 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptExecuteToPopup");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool24 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptCreateToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool78 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool79 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool80 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool81 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool82 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToFile");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool25 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptDropToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool83 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool84 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool85 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool86 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool87 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToFile");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool26 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptSelectToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool88 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool89 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool90 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool91 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool92 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToFile");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool27 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptInsertToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool93 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool94 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool95 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool96 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool97 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToFile");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool28 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptDeleteToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool98 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool99 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool100 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool101 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool102 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToFile");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool29 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptUpdateToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool103 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool104 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool105 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool106 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool107 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToFile");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool30 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("scriptExecuteToPopup");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool108 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToNewConnection");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool109 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToNewWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool110 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool111 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToClipboard");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool112 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToFile");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool113 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToNewConnection");
            global::Infragistics.Win.Appearance appearance8 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool114 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToNewConnection");
            global::Infragistics.Win.Appearance appearance9 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool115 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToNewConnection");
            global::Infragistics.Win.Appearance appearance10 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool116 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToNewConnection");
            global::Infragistics.Win.Appearance appearance11 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool117 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToNewConnection");
            global::Infragistics.Win.Appearance appearance12 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool118 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToNewConnection");
            global::Infragistics.Win.Appearance appearance13 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool119 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToNewConnection");
            global::Infragistics.Win.Appearance appearance14 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool120 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToClipboard");
            global::Infragistics.Win.Appearance appearance15 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool121 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToClipboard");
            global::Infragistics.Win.Appearance appearance16 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool122 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToClipboard");
            global::Infragistics.Win.Appearance appearance17 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool123 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToClipboard");
            global::Infragistics.Win.Appearance appearance18 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool124 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToClipboard");
            global::Infragistics.Win.Appearance appearance19 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool125 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToClipboard");
            global::Infragistics.Win.Appearance appearance20 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool126 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToClipboard");
            global::Infragistics.Win.Appearance appearance21 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool127 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToFile");
            global::Infragistics.Win.Appearance appearance22 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool128 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToFile");
            global::Infragistics.Win.Appearance appearance23 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool129 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToFile");
            global::Infragistics.Win.Appearance appearance24 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool130 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToFile");
            global::Infragistics.Win.Appearance appearance25 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool131 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToFile");
            global::Infragistics.Win.Appearance appearance26 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool132 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToFile");
            global::Infragistics.Win.Appearance appearance27 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool133 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToFile");
            global::Infragistics.Win.Appearance appearance28 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool134 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToNewWindow");
            global::Infragistics.Win.Appearance appearance29 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool135 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToNewWindow");
            global::Infragistics.Win.Appearance appearance30 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool136 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToNewWindow");
            global::Infragistics.Win.Appearance appearance31 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool137 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToNewWindow");
            global::Infragistics.Win.Appearance appearance32 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool138 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToNewWindow");
            global::Infragistics.Win.Appearance appearance33 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool139 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToNewWindow");
            global::Infragistics.Win.Appearance appearance34 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool140 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToNewWindow");
            global::Infragistics.Win.Appearance appearance35 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool141 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("createTableAddUniqueConstraint");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool142 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserConnect");
            global::Infragistics.Win.Appearance appearance36 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool143 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserDisconnect");
            global::Infragistics.Win.Appearance appearance37 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool144 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptUpdateToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool145 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptSelectToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool146 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptInsertToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool147 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptExecuteToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool148 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDropToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool149 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptDeleteToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool150 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("scriptCreateToCurrentWindow");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool151 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("fileNewConnection");
            global::Infragistics.Win.Appearance appearance38 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool152 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editCopy");
            global::Infragistics.Win.Appearance appearance39 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool153 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editCut");
            global::Infragistics.Win.Appearance appearance40 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool154 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("editPaste");
            global::Infragistics.Win.Appearance appearance41 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool31 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserStartPopup");
            global::Infragistics.Win.Appearance appearance42 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool155 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStartSQLServer");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool156 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStartSQLServerAgent");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool157 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStartSQLServerFullTextSearch");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool32 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserStopPopup");
            global::Infragistics.Win.Appearance appearance43 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool158 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStopSQLServer");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool159 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStopSQLServerAgent");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool160 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStopSQLServerFullTextSearch");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool33 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserPausePopup");
            global::Infragistics.Win.Appearance appearance44 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool161 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserPauseSQLServer");
            global::Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool34 = new global::Infragistics.Win.UltraWinToolbars.PopupMenuTool("objectBrowserRestartPopup");
            global::Infragistics.Win.Appearance appearance45 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool162 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserRestartSQLServer");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool163 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserRestartSQLServerAgent");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool164 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserRestartSQLServerFullTextSearch");
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool165 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStartSQLServer");
            global::Infragistics.Win.Appearance appearance46 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool166 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStartSQLServerAgent");
            global::Infragistics.Win.Appearance appearance47 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool167 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStartSQLServerFullTextSearch");
            global::Infragistics.Win.Appearance appearance48 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool168 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStopSQLServer");
            global::Infragistics.Win.Appearance appearance49 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool169 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStopSQLServerAgent");
            global::Infragistics.Win.Appearance appearance50 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool170 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserStopSQLServerFullTextSearch");
            global::Infragistics.Win.Appearance appearance51 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool171 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserPauseSQLServer");
            global::Infragistics.Win.Appearance appearance52 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool172 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserRestartSQLServer");
            global::Infragistics.Win.Appearance appearance53 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool173 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserRestartSQLServerAgent");
            global::Infragistics.Win.Appearance appearance54 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool174 = new global::Infragistics.Win.UltraWinToolbars.ButtonTool("objectBrowserRestartSQLServerFullTextSearch");
            global::Infragistics.Win.Appearance appearance55 = new global::Infragistics.Win.Appearance();
            global::Infragistics.Win.UltraWinTree.Override ultraTree1_Override = new global::Infragistics.Win.UltraWinTree.Override();
            global::PeltaVik.ObjectBrowser.UI.ObjectBrowserTreeExSortComparer ultraTree1_Override_SortComparer = new global::PeltaVik.ObjectBrowser.UI.ObjectBrowserTreeExSortComparer();
            global::PeltaVik.UI.UltraTreeExs.OverrideEx ultraTree1_OverrideEx = new global::PeltaVik.UI.UltraTreeExs.OverrideEx();
            this.toolbarsManager = new global::PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx(this.components);
            this.ultraTree1 = new global::PeltaVik.ObjectBrowser.UI.ObjectBrowserTreeEx();
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((global::System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 0;
            this.toolbarsManager.DockWithinContainer = this;
            this.toolbarsManager.LockToolbars = true;
            this.toolbarsManager.RuntimeCustomizationOptions = global::Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.toolbarsManager.ShowFullMenusDelay = 500;
            this.toolbarsManager.ShowQuickCustomizeButton = false;
            this.toolbarsManager.ShowShortcutsInToolTips = true;
            this.toolbarsManager.Style = global::Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            buttonTool4.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.NonInheritedTools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool1,
                        buttonTool2,
                        buttonTool3,
                        buttonTool4});
            ultraToolbar1.Settings.AllowCustomize = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockBottom = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockLeft = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockRight = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowDockTop = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowFloating = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.AllowHiding = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Settings.FillEntireRow = global::Infragistics.Win.DefaultableBoolean.True;
            ultraToolbar1.Settings.GrabHandleStyle = global::Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            ultraToolbar1.Settings.PaddingLeft = 3;
            ultraToolbar1.ShowInToolbarList = false;
            ultraToolbar1.Text = "onlyToolbar";
            this.toolbarsManager.Toolbars.AddRange(new global::Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
                        ultraToolbar1});
            this.toolbarsManager.ToolbarSettings.AllowCustomize = global::Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockBottom = global::Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockLeft = global::Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockRight = global::Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowDockTop = global::Infragistics.Win.DefaultableBoolean.True;
            this.toolbarsManager.ToolbarSettings.AllowFloating = global::Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.AllowHiding = global::Infragistics.Win.DefaultableBoolean.False;
            this.toolbarsManager.ToolbarSettings.FillEntireRow = global::Infragistics.Win.DefaultableBoolean.True;
            appearance1.Image = global::PeltaVik.Combine.Properties.Resources.generalNewFolder;
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance1;
            buttonTool5.SharedProps.Caption = "New Fol&der";
            buttonTool5.SharedProps.Category = "General";
            appearance2.Image = global::PeltaVik.Combine.Properties.Resources.viewProperties;
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance2;
            buttonTool6.SharedProps.Caption = "P&roperties";
            buttonTool6.SharedProps.Category = "View";
            buttonTool6.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F4;
            appearance3.Image = resources.GetObject("appearance3.Image");
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance3;
            buttonTool7.SharedProps.Caption = "Rena&me";
            buttonTool7.SharedProps.Category = "Edit";
            buttonTool7.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F2;
            popupMenuTool1.SharedProps.Caption = "contextMenuTree";
            buttonTool19.InstanceProps.IsFirstInGroup = true;
            buttonTool21.InstanceProps.IsFirstInGroup = true;
            buttonTool22.InstanceProps.IsFirstInGroup = true;
            popupMenuTool7.InstanceProps.IsFirstInGroup = true;
            popupMenuTool10.InstanceProps.IsFirstInGroup = true;
            buttonTool24.InstanceProps.IsFirstInGroup = true;
            buttonTool29.InstanceProps.IsFirstInGroup = true;
            buttonTool30.InstanceProps.IsFirstInGroup = true;
            popupMenuTool1.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool8,
                        buttonTool9,
                        popupMenuTool2,
                        buttonTool10,
                        buttonTool11,
                        popupMenuTool3,
                        buttonTool12,
                        popupMenuTool4,
                        buttonTool13,
                        buttonTool14,
                        buttonTool15,
                        buttonTool16,
                        popupMenuTool5,
                        buttonTool17,
                        buttonTool18,
                        popupMenuTool6,
                        buttonTool19,
                        buttonTool20,
                        buttonTool21,
                        buttonTool22,
                        buttonTool23,
                        popupMenuTool7,
                        popupMenuTool8,
                        popupMenuTool9,
                        popupMenuTool10,
                        buttonTool24,
                        buttonTool25,
                        buttonTool26,
                        buttonTool27,
                        buttonTool28,
                        buttonTool29,
                        buttonTool30,
                        buttonTool31});
            appearance4.Image = global::PeltaVik.Combine.Properties.Resources.editDelete;
            buttonTool32.SharedProps.AppearancesSmall.Appearance = appearance4;
            buttonTool32.SharedProps.Caption = "&Delete";
            buttonTool32.SharedProps.Category = "Edit";
            buttonTool32.SharedProps.Shortcut = System.Windows.Forms.Shortcut.Del;
            buttonTool33.SharedProps.Caption = "Select &All";
            buttonTool33.SharedProps.Category = "Edit";
            appearance5.Image = global::PeltaVik.Combine.Properties.Resources.viewRefresh2;
            buttonTool34.SharedProps.AppearancesSmall.Appearance = appearance5;
            buttonTool34.SharedProps.Caption = "Refresh";
            buttonTool34.SharedProps.Category = "View";
            buttonTool34.SharedProps.Shortcut = System.Windows.Forms.Shortcut.F5;
            buttonTool35.SharedProps.Caption = "Create Table";
            buttonTool35.SharedProps.Category = "Create";
            popupMenuTool11.SharedProps.Caption = "Create Table";
            popupMenuTool11.SharedProps.Category = "Create";
            popupMenuTool11.SharedProps.CustomizerCaption = "Create Table Popup";
            popupMenuTool11.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool36,
                        buttonTool37,
                        buttonTool38,
                        buttonTool39,
                        buttonTool40,
                        buttonTool41,
                        buttonTool42});
            buttonTool43.SharedProps.Caption = "Add Primary Key";
            buttonTool43.SharedProps.Category = "Create";
            buttonTool43.SharedProps.CustomizerCaption = "Create Table (Add Primary Key)";
            buttonTool44.SharedProps.Caption = "Add Foreign Key";
            buttonTool44.SharedProps.Category = "Create";
            buttonTool44.SharedProps.CustomizerCaption = "Create Table (Add Foreign Key)";
            buttonTool45.SharedProps.Caption = "Add Columns";
            buttonTool45.SharedProps.Category = "Create";
            buttonTool45.SharedProps.CustomizerCaption = "Create Table (Add Columns)";
            buttonTool46.SharedProps.Caption = "Add Check Constraint";
            buttonTool46.SharedProps.Category = "Create";
            buttonTool46.SharedProps.CustomizerCaption = "Create Table (Add Check Constraint)";
            buttonTool47.SharedProps.Caption = "Add Default Constraint";
            buttonTool47.SharedProps.Category = "Create";
            buttonTool47.SharedProps.CustomizerCaption = "Create Table (Add Default Constraint)";
            appearance6.Image = global::PeltaVik.Combine.Properties.Resources.objectBrowserNewServer;
            buttonTool48.SharedProps.AppearancesSmall.Appearance = appearance6;
            buttonTool48.SharedProps.Caption = "New Server...";
            buttonTool48.SharedProps.Category = "Object Browser";
            popupMenuTool12.SharedProps.Caption = "Create View";
            popupMenuTool12.SharedProps.Category = "Create";
            popupMenuTool12.SharedProps.CustomizerCaption = "Create View Popup";
            popupMenuTool12.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool49,
                        buttonTool50});
            buttonTool51.SharedProps.Caption = "Basic View";
            buttonTool51.SharedProps.Category = "Create";
            buttonTool51.SharedProps.CustomizerCaption = "Create View (Basic)";
            buttonTool52.SharedProps.Caption = "Indexed View";
            buttonTool52.SharedProps.Category = "Create";
            buttonTool52.SharedProps.CustomizerCaption = "Create View (Indexed)";
            popupMenuTool13.SharedProps.Caption = "Create Function";
            popupMenuTool13.SharedProps.Category = "Create";
            popupMenuTool13.SharedProps.CustomizerCaption = "Create Function Popup";
            popupMenuTool13.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool53,
                        buttonTool54,
                        buttonTool55});
            buttonTool56.SharedProps.Caption = "Inline Table Function";
            buttonTool56.SharedProps.Category = "Create";
            buttonTool56.SharedProps.CustomizerCaption = "Create Function (Inline Table)";
            buttonTool57.SharedProps.Caption = "Multi-statement Table Function";
            buttonTool57.SharedProps.Category = "Create";
            buttonTool57.SharedProps.CustomizerCaption = "Create Function (Multi-statement Table)";
            buttonTool58.SharedProps.Caption = "Scalar Function";
            buttonTool58.SharedProps.Category = "Create";
            buttonTool58.SharedProps.CustomizerCaption = "Create Function (Scalar)";
            buttonTool59.SharedProps.Caption = "Create Stored Procedure";
            buttonTool59.SharedProps.Category = "Create";
            popupMenuTool14.SharedProps.Caption = "Create Database";
            popupMenuTool14.SharedProps.Category = "Create";
            popupMenuTool14.SharedProps.CustomizerCaption = "Create Database Popup";
            popupMenuTool14.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool60,
                        buttonTool61});
            buttonTool62.SharedProps.Caption = "On One Filegroup";
            buttonTool62.SharedProps.Category = "Create";
            buttonTool62.SharedProps.CustomizerCaption = "Create Database (One Filegroup)";
            buttonTool63.SharedProps.Caption = "On Multiple Filegroups";
            buttonTool63.SharedProps.Category = "Create";
            buttonTool63.SharedProps.CustomizerCaption = "Create Database (Multiple Filegroups)";
            buttonTool64.SharedProps.Caption = "Create User-defined Data Type";
            buttonTool64.SharedProps.Category = "Create";
            buttonTool65.SharedProps.Caption = "Create Synonym";
            buttonTool65.SharedProps.Category = "Create";
            buttonTool66.SharedProps.Caption = "Create Database Trigger";
            buttonTool66.SharedProps.Category = "Create";
            buttonTool67.SharedProps.Caption = "Create Assembly";
            buttonTool67.SharedProps.Category = "Create";
            buttonTool68.SharedProps.Caption = "Create Rule";
            buttonTool68.SharedProps.Category = "Create";
            buttonTool69.SharedProps.Caption = "Create Default";
            buttonTool69.SharedProps.Category = "Create";
            buttonTool70.SharedProps.Caption = "Create User";
            buttonTool70.SharedProps.Category = "Create";
            buttonTool71.SharedProps.Caption = "Create Role";
            buttonTool71.SharedProps.Category = "Create";
            buttonTool72.SharedProps.Caption = "Create Certificate";
            buttonTool72.SharedProps.Category = "Create";
            popupMenuTool15.SharedProps.Caption = "Create Login";
            popupMenuTool15.SharedProps.Category = "Create";
            popupMenuTool15.SharedProps.CustomizerCaption = "Create Login Popup";
            popupMenuTool15.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool73,
                        buttonTool74});
            buttonTool75.SharedProps.Caption = "Windows Login";
            buttonTool75.SharedProps.Category = "Create";
            buttonTool75.SharedProps.CustomizerCaption = "Create Login (Windows)";
            buttonTool76.SharedProps.Caption = "SQL Login";
            buttonTool76.SharedProps.Category = "Create";
            buttonTool76.SharedProps.CustomizerCaption = "Create Login (SQL)";
            buttonTool77.SharedProps.Caption = "Create Linked Server";
            buttonTool77.SharedProps.Category = "Create";
            appearance7.Image = global::PeltaVik.Combine.Properties.Resources.toolsAdvancedScripting;
            popupMenuTool16.SharedProps.AppearancesSmall.Appearance = appearance7;
            popupMenuTool16.SharedProps.Caption = "Script";
            popupMenuTool16.SharedProps.Category = "Script";
            popupMenuTool19.InstanceProps.IsFirstInGroup = true;
            popupMenuTool23.InstanceProps.IsFirstInGroup = true;
            popupMenuTool16.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        popupMenuTool17,
                        popupMenuTool18,
                        popupMenuTool19,
                        popupMenuTool20,
                        popupMenuTool21,
                        popupMenuTool22,
                        popupMenuTool23});
            popupMenuTool24.SharedProps.Caption = "CREATE To";
            popupMenuTool24.SharedProps.Category = "Script";
            buttonTool80.InstanceProps.IsFirstInGroup = true;
            buttonTool81.InstanceProps.IsFirstInGroup = true;
            popupMenuTool24.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool78,
                        buttonTool79,
                        buttonTool80,
                        buttonTool81,
                        buttonTool82});
            popupMenuTool25.SharedProps.Caption = "DROP To";
            popupMenuTool25.SharedProps.Category = "Script";
            buttonTool85.InstanceProps.IsFirstInGroup = true;
            buttonTool86.InstanceProps.IsFirstInGroup = true;
            popupMenuTool25.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool83,
                        buttonTool84,
                        buttonTool85,
                        buttonTool86,
                        buttonTool87});
            popupMenuTool26.SharedProps.Caption = "SELECT To";
            popupMenuTool26.SharedProps.Category = "Script";
            buttonTool90.InstanceProps.IsFirstInGroup = true;
            buttonTool91.InstanceProps.IsFirstInGroup = true;
            popupMenuTool26.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool88,
                        buttonTool89,
                        buttonTool90,
                        buttonTool91,
                        buttonTool92});
            popupMenuTool27.SharedProps.Caption = "INSERT To";
            popupMenuTool27.SharedProps.Category = "Script";
            buttonTool95.InstanceProps.IsFirstInGroup = true;
            buttonTool96.InstanceProps.IsFirstInGroup = true;
            popupMenuTool27.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool93,
                        buttonTool94,
                        buttonTool95,
                        buttonTool96,
                        buttonTool97});
            popupMenuTool28.SharedProps.Caption = "DELETE To";
            popupMenuTool28.SharedProps.Category = "Script";
            buttonTool100.InstanceProps.IsFirstInGroup = true;
            buttonTool101.InstanceProps.IsFirstInGroup = true;
            popupMenuTool28.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool98,
                        buttonTool99,
                        buttonTool100,
                        buttonTool101,
                        buttonTool102});
            popupMenuTool29.SharedProps.Caption = "UPDATE To";
            popupMenuTool29.SharedProps.Category = "Script";
            buttonTool105.InstanceProps.IsFirstInGroup = true;
            buttonTool106.InstanceProps.IsFirstInGroup = true;
            popupMenuTool29.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool103,
                        buttonTool104,
                        buttonTool105,
                        buttonTool106,
                        buttonTool107});
            popupMenuTool30.SharedProps.Caption = "EXECUTE To";
            popupMenuTool30.SharedProps.Category = "Script";
            buttonTool110.InstanceProps.IsFirstInGroup = true;
            buttonTool111.InstanceProps.IsFirstInGroup = true;
            popupMenuTool30.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool108,
                        buttonTool109,
                        buttonTool110,
                        buttonTool111,
                        buttonTool112});
            appearance8.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool113.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool113.SharedProps.Caption = "New Connected Query";
            buttonTool113.SharedProps.Category = "Script";
            buttonTool113.SharedProps.CustomizerCaption = "New Connected Query (Create)";
            appearance9.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool114.SharedProps.AppearancesSmall.Appearance = appearance9;
            buttonTool114.SharedProps.Caption = "New Connected Query";
            buttonTool114.SharedProps.Category = "Script";
            buttonTool114.SharedProps.CustomizerCaption = "New Connected Query (Delete)";
            appearance10.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool115.SharedProps.AppearancesSmall.Appearance = appearance10;
            buttonTool115.SharedProps.Caption = "New Connected Query";
            buttonTool115.SharedProps.Category = "Script";
            buttonTool115.SharedProps.CustomizerCaption = "New Connected Query (Drop)";
            appearance11.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool116.SharedProps.AppearancesSmall.Appearance = appearance11;
            buttonTool116.SharedProps.Caption = "New Connected Query";
            buttonTool116.SharedProps.Category = "Script";
            buttonTool116.SharedProps.CustomizerCaption = "New Connected Query (Execute)";
            appearance12.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool117.SharedProps.AppearancesSmall.Appearance = appearance12;
            buttonTool117.SharedProps.Caption = "New Connected Query";
            buttonTool117.SharedProps.Category = "Script";
            buttonTool117.SharedProps.CustomizerCaption = "New Connected Query (Insert)";
            appearance13.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool118.SharedProps.AppearancesSmall.Appearance = appearance13;
            buttonTool118.SharedProps.Caption = "New Connected Query";
            buttonTool118.SharedProps.Category = "Script";
            buttonTool118.SharedProps.CustomizerCaption = "New Connected Query (Select)";
            appearance14.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool119.SharedProps.AppearancesSmall.Appearance = appearance14;
            buttonTool119.SharedProps.Caption = "New Connected Query";
            buttonTool119.SharedProps.Category = "Script";
            buttonTool119.SharedProps.CustomizerCaption = "New Connected Query (Update)";
            appearance15.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool120.SharedProps.AppearancesSmall.Appearance = appearance15;
            buttonTool120.SharedProps.Caption = "Clipboard";
            buttonTool120.SharedProps.Category = "Script";
            buttonTool120.SharedProps.CustomizerCaption = "Clipboard (Create)";
            appearance16.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool121.SharedProps.AppearancesSmall.Appearance = appearance16;
            buttonTool121.SharedProps.Caption = "Clipboard";
            buttonTool121.SharedProps.Category = "Script";
            buttonTool121.SharedProps.CustomizerCaption = "Clipboard (Delete)";
            appearance17.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool122.SharedProps.AppearancesSmall.Appearance = appearance17;
            buttonTool122.SharedProps.Caption = "Clipboard";
            buttonTool122.SharedProps.Category = "Script";
            buttonTool122.SharedProps.CustomizerCaption = "Clipboard (Drop)";
            appearance18.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool123.SharedProps.AppearancesSmall.Appearance = appearance18;
            buttonTool123.SharedProps.Caption = "Clipboard";
            buttonTool123.SharedProps.Category = "Script";
            buttonTool123.SharedProps.CustomizerCaption = "Clipboard (Execute)";
            appearance19.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool124.SharedProps.AppearancesSmall.Appearance = appearance19;
            buttonTool124.SharedProps.Caption = "Clipboard";
            buttonTool124.SharedProps.Category = "Script";
            buttonTool124.SharedProps.CustomizerCaption = "Clipboard (Insert)";
            appearance20.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool125.SharedProps.AppearancesSmall.Appearance = appearance20;
            buttonTool125.SharedProps.Caption = "Clipboard";
            buttonTool125.SharedProps.Category = "Script";
            buttonTool125.SharedProps.CustomizerCaption = "Clipboard (Select)";
            appearance21.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool126.SharedProps.AppearancesSmall.Appearance = appearance21;
            buttonTool126.SharedProps.Caption = "Clipboard";
            buttonTool126.SharedProps.Category = "Script";
            buttonTool126.SharedProps.CustomizerCaption = "Clipboard (Update)";
            appearance22.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool127.SharedProps.AppearancesSmall.Appearance = appearance22;
            buttonTool127.SharedProps.Caption = "File...";
            buttonTool127.SharedProps.Category = "Script";
            buttonTool127.SharedProps.CustomizerCaption = "File (Create)";
            appearance23.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool128.SharedProps.AppearancesSmall.Appearance = appearance23;
            buttonTool128.SharedProps.Caption = "File...";
            buttonTool128.SharedProps.Category = "Script";
            buttonTool128.SharedProps.CustomizerCaption = "File (Delete)";
            appearance24.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool129.SharedProps.AppearancesSmall.Appearance = appearance24;
            buttonTool129.SharedProps.Caption = "File...";
            buttonTool129.SharedProps.Category = "Script";
            buttonTool129.SharedProps.CustomizerCaption = "File (Drop)";
            appearance25.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool130.SharedProps.AppearancesSmall.Appearance = appearance25;
            buttonTool130.SharedProps.Caption = "File...";
            buttonTool130.SharedProps.Category = "Script";
            buttonTool130.SharedProps.CustomizerCaption = "File (Execute)";
            appearance26.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool131.SharedProps.AppearancesSmall.Appearance = appearance26;
            buttonTool131.SharedProps.Caption = "File...";
            buttonTool131.SharedProps.Category = "Script";
            buttonTool131.SharedProps.CustomizerCaption = "File (Insert)";
            appearance27.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool132.SharedProps.AppearancesSmall.Appearance = appearance27;
            buttonTool132.SharedProps.Caption = "File...";
            buttonTool132.SharedProps.Category = "Script";
            buttonTool132.SharedProps.CustomizerCaption = "File (Select)";
            appearance28.Image = global::PeltaVik.Combine.Properties.Resources.fileSave;
            buttonTool133.SharedProps.AppearancesSmall.Appearance = appearance28;
            buttonTool133.SharedProps.Caption = "File...";
            buttonTool133.SharedProps.Category = "Script";
            buttonTool133.SharedProps.CustomizerCaption = "File (Update)";
            appearance29.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool134.SharedProps.AppearancesSmall.Appearance = appearance29;
            buttonTool134.SharedProps.Caption = "New Query";
            buttonTool134.SharedProps.Category = "Script";
            buttonTool134.SharedProps.CustomizerCaption = "New Query (Update)";
            appearance30.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool135.SharedProps.AppearancesSmall.Appearance = appearance30;
            buttonTool135.SharedProps.Caption = "New Query";
            buttonTool135.SharedProps.Category = "Script";
            buttonTool135.SharedProps.CustomizerCaption = "New Query (Select)";
            appearance31.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool136.SharedProps.AppearancesSmall.Appearance = appearance31;
            buttonTool136.SharedProps.Caption = "New Query";
            buttonTool136.SharedProps.Category = "Script";
            buttonTool136.SharedProps.CustomizerCaption = "New Query (Insert)";
            appearance32.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool137.SharedProps.AppearancesSmall.Appearance = appearance32;
            buttonTool137.SharedProps.Caption = "New Query";
            buttonTool137.SharedProps.Category = "Script";
            buttonTool137.SharedProps.CustomizerCaption = "New Query (Execute)";
            appearance33.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool138.SharedProps.AppearancesSmall.Appearance = appearance33;
            buttonTool138.SharedProps.Caption = "New Query";
            buttonTool138.SharedProps.Category = "Script";
            buttonTool138.SharedProps.CustomizerCaption = "New Query (Drop)";
            appearance34.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool139.SharedProps.AppearancesSmall.Appearance = appearance34;
            buttonTool139.SharedProps.Caption = "New Query";
            buttonTool139.SharedProps.Category = "Script";
            buttonTool139.SharedProps.CustomizerCaption = "New Query (Delete)";
            appearance35.Image = global::PeltaVik.Combine.Properties.Resources.fileNewFile;
            buttonTool140.SharedProps.AppearancesSmall.Appearance = appearance35;
            buttonTool140.SharedProps.Caption = "New Query";
            buttonTool140.SharedProps.Category = "Script";
            buttonTool140.SharedProps.CustomizerCaption = "New Query (Create)";
            buttonTool141.SharedProps.Caption = "Add Unique Constraint";
            buttonTool141.SharedProps.Category = "Create";
            buttonTool141.SharedProps.CustomizerCaption = "Create Table (Add Unique Constraint)";
            appearance36.Image = global::PeltaVik.Combine.Properties.Resources.objectBrowserConnect;
            buttonTool142.SharedProps.AppearancesSmall.Appearance = appearance36;
            buttonTool142.SharedProps.Caption = "Connect";
            buttonTool142.SharedProps.Category = "Object Browser";
            appearance37.Image = global::PeltaVik.Combine.Properties.Resources.objectBrowserDisconnect;
            buttonTool143.SharedProps.AppearancesSmall.Appearance = appearance37;
            buttonTool143.SharedProps.Caption = "Disconnect";
            buttonTool143.SharedProps.Category = "Object Browser";
            buttonTool144.SharedProps.Caption = "Current Query";
            buttonTool144.SharedProps.Category = "Script";
            buttonTool144.SharedProps.CustomizerCaption = "Current Query (Update)";
            buttonTool145.SharedProps.Caption = "Current Query";
            buttonTool145.SharedProps.Category = "Script";
            buttonTool145.SharedProps.CustomizerCaption = "Current Query (Select)";
            buttonTool146.SharedProps.Caption = "Current Query";
            buttonTool146.SharedProps.Category = "Script";
            buttonTool146.SharedProps.CustomizerCaption = "Current Query (Insert)";
            buttonTool147.SharedProps.Caption = "Current Query";
            buttonTool147.SharedProps.Category = "Script";
            buttonTool147.SharedProps.CustomizerCaption = "Current Query (Execute)";
            buttonTool148.SharedProps.Caption = "Current Query";
            buttonTool148.SharedProps.Category = "Script";
            buttonTool148.SharedProps.CustomizerCaption = "Current Query (Drop)";
            buttonTool149.SharedProps.Caption = "Current Query";
            buttonTool149.SharedProps.Category = "Script";
            buttonTool149.SharedProps.CustomizerCaption = "Current Query (Delete)";
            buttonTool150.SharedProps.Caption = "Current Query";
            buttonTool150.SharedProps.Category = "Script";
            buttonTool150.SharedProps.CustomizerCaption = "Current Query (Create)";
            appearance38.Image = global::PeltaVik.Combine.Properties.Resources.fileNewConnection;
            buttonTool151.SharedProps.AppearancesSmall.Appearance = appearance38;
            buttonTool151.SharedProps.Caption = "New Connected Query";
            buttonTool151.SharedProps.Category = "File";
            appearance39.Image = global::PeltaVik.Combine.Properties.Resources.editCopy;
            buttonTool152.SharedProps.AppearancesSmall.Appearance = appearance39;
            buttonTool152.SharedProps.Caption = "Copy";
            buttonTool152.SharedProps.Category = "Edit";
            appearance40.Image = global::PeltaVik.Combine.Properties.Resources.editCut;
            buttonTool153.SharedProps.AppearancesSmall.Appearance = appearance40;
            buttonTool153.SharedProps.Caption = "Cut";
            buttonTool153.SharedProps.Category = "Edit";
            buttonTool153.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            appearance41.Image = global::PeltaVik.Combine.Properties.Resources.editPaste;
            buttonTool154.SharedProps.AppearancesSmall.Appearance = appearance41;
            buttonTool154.SharedProps.Caption = "Paste";
            buttonTool154.SharedProps.Category = "Edit";
            buttonTool154.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            popupMenuTool31.DropDownArrowStyle = global::Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.None;
            appearance42.Image = global::PeltaVik.Combine.Properties.Resources.serviceStart;
            popupMenuTool31.SharedProps.AppearancesSmall.Appearance = appearance42;
            popupMenuTool31.SharedProps.Caption = "Start";
            popupMenuTool31.SharedProps.Category = "Object Browser";
            popupMenuTool31.SharedProps.CustomizerCaption = "Start Popup";
            buttonTool156.InstanceProps.IsFirstInGroup = true;
            popupMenuTool31.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool155,
                        buttonTool156,
                        buttonTool157});
            popupMenuTool32.DropDownArrowStyle = global::Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.None;
            appearance43.Image = global::PeltaVik.Combine.Properties.Resources.serviceStop;
            popupMenuTool32.SharedProps.AppearancesSmall.Appearance = appearance43;
            popupMenuTool32.SharedProps.Caption = "Stop";
            popupMenuTool32.SharedProps.Category = "Object Browser";
            popupMenuTool32.SharedProps.CustomizerCaption = "Stop Popup";
            buttonTool159.InstanceProps.IsFirstInGroup = true;
            popupMenuTool32.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool158,
                        buttonTool159,
                        buttonTool160});
            popupMenuTool33.DropDownArrowStyle = global::Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.None;
            appearance44.Image = global::PeltaVik.Combine.Properties.Resources.servicePause;
            popupMenuTool33.SharedProps.AppearancesSmall.Appearance = appearance44;
            popupMenuTool33.SharedProps.Caption = "Pause";
            popupMenuTool33.SharedProps.Category = "Object Browser";
            popupMenuTool33.SharedProps.CustomizerCaption = "Pause Popup";
            popupMenuTool33.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool161});
            popupMenuTool34.DropDownArrowStyle = global::Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.None;
            appearance45.Image = global::PeltaVik.Combine.Properties.Resources.serviceRestart;
            popupMenuTool34.SharedProps.AppearancesSmall.Appearance = appearance45;
            popupMenuTool34.SharedProps.Caption = "Restart";
            popupMenuTool34.SharedProps.Category = "Object Browser";
            popupMenuTool34.SharedProps.CustomizerCaption = "Restart Popup";
            buttonTool163.InstanceProps.IsFirstInGroup = true;
            popupMenuTool34.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool162,
                        buttonTool163,
                        buttonTool164});
            appearance46.Image = global::PeltaVik.Combine.Properties.Resources.databaseServerServiceRunning;
            buttonTool165.SharedProps.AppearancesSmall.Appearance = appearance46;
            buttonTool165.SharedProps.Caption = "SQL Server";
            buttonTool165.SharedProps.Category = "Object Browser";
            buttonTool165.SharedProps.CustomizerCaption = "Start SQL Server";
            appearance47.Image = global::PeltaVik.Combine.Properties.Resources.databaseJobServerServiceRunning;
            buttonTool166.SharedProps.AppearancesSmall.Appearance = appearance47;
            buttonTool166.SharedProps.Caption = "Agent";
            buttonTool166.SharedProps.Category = "Object Browser";
            buttonTool166.SharedProps.CustomizerCaption = "Start SQL Server Agent";
            appearance48.Image = global::PeltaVik.Combine.Properties.Resources.databaseFullTextServiceRunning;
            buttonTool167.SharedProps.AppearancesSmall.Appearance = appearance48;
            buttonTool167.SharedProps.Caption = "Full Text Search";
            buttonTool167.SharedProps.Category = "Object Browser";
            buttonTool167.SharedProps.CustomizerCaption = "Start SQL Server Full Text Search";
            appearance49.Image = global::PeltaVik.Combine.Properties.Resources.databaseServerServiceStopped;
            buttonTool168.SharedProps.AppearancesSmall.Appearance = appearance49;
            buttonTool168.SharedProps.Caption = "SQL Server";
            buttonTool168.SharedProps.Category = "Object Browser";
            buttonTool168.SharedProps.CustomizerCaption = "Stop SQL Server";
            appearance50.Image = global::PeltaVik.Combine.Properties.Resources.databaseJobServerServiceStopped;
            buttonTool169.SharedProps.AppearancesSmall.Appearance = appearance50;
            buttonTool169.SharedProps.Caption = "Agent";
            buttonTool169.SharedProps.Category = "Object Browser";
            buttonTool169.SharedProps.CustomizerCaption = "Stop SQL Server Agent";
            appearance51.Image = global::PeltaVik.Combine.Properties.Resources.databaseFullTextServiceStopped;
            buttonTool170.SharedProps.AppearancesSmall.Appearance = appearance51;
            buttonTool170.SharedProps.Caption = "Full Text Search";
            buttonTool170.SharedProps.Category = "Object Browser";
            buttonTool170.SharedProps.CustomizerCaption = "Stop SQL Server Full Text Search";
            appearance52.Image = global::PeltaVik.Combine.Properties.Resources.databaseServerServicePaused;
            buttonTool171.SharedProps.AppearancesSmall.Appearance = appearance52;
            buttonTool171.SharedProps.Caption = "SQL Server";
            buttonTool171.SharedProps.Category = "Object Browser";
            buttonTool171.SharedProps.CustomizerCaption = "Pause SQL Server";
            appearance53.Image = global::PeltaVik.Combine.Properties.Resources.databaseServerServiceRestart;
            buttonTool172.SharedProps.AppearancesSmall.Appearance = appearance53;
            buttonTool172.SharedProps.Caption = "SQL Server";
            buttonTool172.SharedProps.Category = "Object Browser";
            buttonTool172.SharedProps.CustomizerCaption = "Restart SQL Server";
            appearance54.Image = global::PeltaVik.Combine.Properties.Resources.databaseJobServerServiceRestart;
            buttonTool173.SharedProps.AppearancesSmall.Appearance = appearance54;
            buttonTool173.SharedProps.Caption = "Agent";
            buttonTool173.SharedProps.Category = "Object Browser";
            buttonTool173.SharedProps.CustomizerCaption = "Restart SQL Server Agent";
            appearance55.Image = global::PeltaVik.Combine.Properties.Resources.databaseFullTextServiceRestart;
            buttonTool174.SharedProps.AppearancesSmall.Appearance = appearance55;
            buttonTool174.SharedProps.Caption = "Full Text Search";
            buttonTool174.SharedProps.Category = "Object Browser";
            buttonTool174.SharedProps.CustomizerCaption = "Restart SQL Server Full Text Search";
            this.toolbarsManager.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
                        buttonTool5,
                        buttonTool6,
                        buttonTool7,
                        popupMenuTool1,
                        buttonTool32,
                        buttonTool33,
                        buttonTool34,
                        buttonTool35,
                        popupMenuTool11,
                        buttonTool43,
                        buttonTool44,
                        buttonTool45,
                        buttonTool46,
                        buttonTool47,
                        buttonTool48,
                        popupMenuTool12,
                        buttonTool51,
                        buttonTool52,
                        popupMenuTool13,
                        buttonTool56,
                        buttonTool57,
                        buttonTool58,
                        buttonTool59,
                        popupMenuTool14,
                        buttonTool62,
                        buttonTool63,
                        buttonTool64,
                        buttonTool65,
                        buttonTool66,
                        buttonTool67,
                        buttonTool68,
                        buttonTool69,
                        buttonTool70,
                        buttonTool71,
                        buttonTool72,
                        popupMenuTool15,
                        buttonTool75,
                        buttonTool76,
                        buttonTool77,
                        popupMenuTool16,
                        popupMenuTool24,
                        popupMenuTool25,
                        popupMenuTool26,
                        popupMenuTool27,
                        popupMenuTool28,
                        popupMenuTool29,
                        popupMenuTool30,
                        buttonTool113,
                        buttonTool114,
                        buttonTool115,
                        buttonTool116,
                        buttonTool117,
                        buttonTool118,
                        buttonTool119,
                        buttonTool120,
                        buttonTool121,
                        buttonTool122,
                        buttonTool123,
                        buttonTool124,
                        buttonTool125,
                        buttonTool126,
                        buttonTool127,
                        buttonTool128,
                        buttonTool129,
                        buttonTool130,
                        buttonTool131,
                        buttonTool132,
                        buttonTool133,
                        buttonTool134,
                        buttonTool135,
                        buttonTool136,
                        buttonTool137,
                        buttonTool138,
                        buttonTool139,
                        buttonTool140,
                        buttonTool141,
                        buttonTool142,
                        buttonTool143,
                        buttonTool144,
                        buttonTool145,
                        buttonTool146,
                        buttonTool147,
                        buttonTool148,
                        buttonTool149,
                        buttonTool150,
                        buttonTool151,
                        buttonTool152,
                        buttonTool153,
                        buttonTool154,
                        popupMenuTool31,
                        popupMenuTool32,
                        popupMenuTool33,
                        popupMenuTool34,
                        buttonTool165,
                        buttonTool166,
                        buttonTool167,
                        buttonTool168,
                        buttonTool169,
                        buttonTool170,
                        buttonTool171,
                        buttonTool172,
                        buttonTool173,
                        buttonTool174});
            this.toolbarsManager.ToolClick += new global::Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
            // 
            // ultraTree1
            // 
            this.ultraTree1.AllowDrop = true;
            this.toolbarsManager.SetContextMenuUltra(this.ultraTree1, "contextMenuTree");
            this.ultraTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree1.DragDropEnabled = true;
            this.ultraTree1.HideSelection = false;
            this.ultraTree1.ImageSetName = "ObjectBrowserTreeEx";
            this.ultraTree1.Location = new System.Drawing.Point(0, 26);
            this.ultraTree1.Name = "ultraTree1";
            ultraTree1_Override.NodeDoubleClickAction = global::Infragistics.Win.UltraWinTree.NodeDoubleClickAction.ToggleExpansion;
            ultraTree1_Override.SelectionType = global::Infragistics.Win.UltraWinTree.SelectType.Extended;
            ultraTree1_Override.ShowEditorButtons = global::Infragistics.Win.UltraWinTree.ShowEditorButtons.Always;
            ultraTree1_Override.Sort = global::Infragistics.Win.UltraWinTree.SortType.Ascending;
            ultraTree1_Override.SortComparer = ultraTree1_Override_SortComparer;
            this.ultraTree1.Override = ultraTree1_Override;
            ultraTree1_OverrideEx.NodeDoubleClickActionEx = global::PeltaVik.UI.UltraTreeExs.NodeDoubleClickActionEx.NodeActivated;
            ultraTree1_OverrideEx.RefreshNodesOnRefresh = global::PeltaVik.DefaultableBoolean.False;
            this.ultraTree1.OverrideEx = ultraTree1_OverrideEx;
            this.ultraTree1.Size = new System.Drawing.Size(256, 390);
            this.ultraTree1.SkipReload = false;
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.UseStoreManager = false;
            this.ultraTree1.AfterLabelEdit += new global::Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree1_AfterLabelEdit);
            this.ultraTree1.AfterSelect += new global::Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
            this.ultraTree1.Enter += new global::System.EventHandler(this.ultraTree1_Enter);
            // 
            // _ObjectBrowserControl_Toolbars_Dock_Area_Left
            // 
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 26);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.Name = "_ObjectBrowserControl_Toolbars_Dock_Area_Left";
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 390);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // _ObjectBrowserControl_Toolbars_Dock_Area_Right
            // 
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(256, 26);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.Name = "_ObjectBrowserControl_Toolbars_Dock_Area_Right";
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 390);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _ObjectBrowserControl_Toolbars_Dock_Area_Top
            // 
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.Name = "_ObjectBrowserControl_Toolbars_Dock_Area_Top";
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(256, 26);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _ObjectBrowserControl_Toolbars_Dock_Area_Bottom
            // 
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = global::System.Windows.Forms.AccessibleRole.Grouping;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 416);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.Name = "_ObjectBrowserControl_Toolbars_Dock_Area_Bottom";
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(256, 0);
            this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // ObjectBrowserControl
            // 
            this.Controls.Add(this.ultraTree1);
            this.Controls.Add(this._ObjectBrowserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ObjectBrowserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ObjectBrowserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ObjectBrowserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "ObjectBrowserControl";
            this.Size = new System.Drawing.Size(256, 416);
            ((global::System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer

        private global::System.ComponentModel.IContainer components;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ObjectBrowserControl_Toolbars_Dock_Area_Left;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ObjectBrowserControl_Toolbars_Dock_Area_Right;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ObjectBrowserControl_Toolbars_Dock_Area_Top;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ObjectBrowserControl_Toolbars_Dock_Area_Bottom;
    }
}
