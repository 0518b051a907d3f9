/*
 * A WinForms user control that shows one package in a PackageTreeEx, where only script nodes can
 * be checked, and exposes that package to the rest of the application. The package is always read
 * from the first item of the first store held by the tree's StoreManager. Package returns that
 * item unchanged, PackageCheckedOnly returns a clone marked for execution, and CanExecute reports
 * whether the item is checked. Two properties scan the MDI children of MainForm.Instance for
 * modified package script documents; one of them is limited to scripts under the selected nodes
 * through the recursive ScriptBelongsToContainer. The constructor configures the tree and wires
 * its events only outside design mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using log4net;
using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Packages.UI;
using PeltaVik.Packages;
using PeltaVik.Stores;
using PeltaVik.Containers.UI;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.Combine.Documents;
using PeltaVik.CYDEBEX;

namespace PeltaVik.Combine
{
	public partial class PackageExplorerControl : BaseUserControl
	{
		public const string csSCCFILEEXTENSION = "csc";
		public const string csSCCNoProvider = "None";
		private const string csSCCPackageProperties = "SCCPackageProperties";
		private const string csSCCdatabaseName = "databaseName";
		private const string csSCCprojectName = "projectName";
		private const string csSCCprojectNameDisplay = "projectNameDisplay";
		private const string csSCClocalPath = "localPath";
		private const string csSCCreferencedFile = "referencedFile";

		public bool EnableEditing { get; set; } = true;

		protected Infragistics.Win.Appearance origAppearance;
		private bool openingPackage = false;
		private bool readScriptTextDuringRemove = false;

		private UltraToolbarsManagerEx toolbarsManager;
		private UltraToolbarsDockArea _PackageExplorerControl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _PackageExplorerControl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _PackageExplorerControl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _PackageExplorerControl_Toolbars_Dock_Area_Bottom;
		private PackageTreeEx ultraTree;
		private System.ComponentModel.IContainer components;

		private Dictionary<string, string> dicFileCollectedForPreDragDropValidation = new Dictionary<string, string>();

		private readonly object checkedScriptsLock = new object();
		/// <summary>
		/// The volatile keyword covers only the set reference stored in these fields, not changes
		/// made inside the sets; checkedScriptsLock is the object available to serialize those
		/// changes.
		/// </summary>
		private volatile HashSet<Guid> checkedScripts = new HashSet<Guid>();
		private volatile HashSet<Guid> uncheckedScripts = new HashSet<Guid>();
		private bool nodeNameWasModifiedByUser = true;
		private volatile bool isCancelingChecking = false;

		private bool sourceControlHandlersInitialized;
		private SFCCIManaged _sourceControlHandler;
		private SFCCIManaged _sourceControlHandlerNonPackage;
		private bool scriptNodeNameWasModifiedByUser;
		private bool userCancelledSCCOperation;
		private string currentSelectedSCCProviderName = string.Empty;
		private string currentSelectedAnyFileMappingLocalFolder = string.Empty;
		private string currentSelectedAnyFileMappingSCCProject = string.Empty;
		private string currentSelectedAnyFileMappingSCCServer = string.Empty;
		private Hashtable htSCCChangedFilesThatDoNotHaveToBeReopened = new Hashtable();

		public event ChangeCheckingItemsHandler ChangeCheckingItems;

		private SqlScriptChildForm.SaveDocumentDelegate saveDocumentDelegate;
		public PackageExplorerControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// In the designer this skips copying the appearance, setting up source control and
			// subscribing to tree events, so the designer gets a plain tree.
			if (!this.DesignMode)
			{
				// Add any initialization after the InitializeComponent() call
				this.origAppearance = this.ultraTree.Appearance.Clone() as Infragistics.Win.Appearance;
				// Check boxes are tied to nodes whose object is a PackableSqlScript; the flag
				// below lets the tree also hold nodes that cannot be checked.
				this.ultraTree.CheckableType = typeof(PeltaVik.Packages.PackableSqlScript);
				this.ultraTree.CheckableAllowUncheckableNodes = true;

				// Source control is set up before the drag-drop SCC event is subscribed, so the
				// handler is only attached once setup has run.
				this.SetupSourceControl();
				this.ultraTree.InternalOnDragDrop_SCCInvoked += new EventHandler(ultraTree_InternalOnDragDrop_SCCInvoked);

				this.ultraTree.PasteCompleted += new EventHandler<SingleEventArgs<bool>>(ultraTree_PasteCompleted);

				// Runs last so the toolbar tools reflect the fully configured tree.
				this.UpdateTools();
			}
		}

		#region Public Properties

		private Dictionary<string, string> itemsCreatedByDragDropOperation;

        /// <summary>
        /// True only when a store manager exists, it has at least one store, store 0 is non-null
        /// and holds at least one item; the answer then comes from IsItemChecked on item 0 cast to
        /// Package, which is null if that item is not a Package.
        /// </summary>
        public bool CanExecute
		{
			get
			{
				if (this.ultraTree.StoreManager != null && this.ultraTree.StoreManager.Stores.Count > 0)
				{
					StoreBase storeBase = this.ultraTree.StoreManager.Stores[0];
					if (null != storeBase && storeBase.StoredObjectBase.Items.Count > 0)
					{
						Package package = storeBase.StoredObjectBase.Items[0] as Package;
						return this.IsItemChecked(package);
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Same lookup as CanExecute; returns null when there is no store manager, no store, a null
		/// store 0, no items, or when item 0 is not a Package.
		/// </summary>
		public Package Package
		{
			get
			{
				if (this.ultraTree.StoreManager != null && this.ultraTree.StoreManager.Stores.Count > 0)
				{
					StoreBase storeBase = this.ultraTree.StoreManager.Stores[0];
					if (null != storeBase && storeBase.StoredObjectBase.Items.Count > 0)
					{
						return storeBase.StoredObjectBase.Items[0] as Package;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns null when the package is not checked; otherwise the caller gets a clone, so the
		/// package shown in the tree is never altered by this property.
		/// </summary>
		public Package PackageCheckedOnly
		{
			get
			{
				if (this.ultraTree.StoreManager != null && this.ultraTree.StoreManager.Stores.Count > 0)
				{
					StoreBase storeBase = this.ultraTree.StoreManager.Stores[0];
					if (null != storeBase && storeBase.StoredObjectBase.Items.Count > 0)
					{
						Package package = storeBase.StoredObjectBase.Items[0] as Package;

						if (this.IsItemChecked(package))
						{
							// We are cloning the package here so that we can possibly change the clone
							// and don't touch the package in the tree. We need to mark checked containers
							// and scripts as unchecked in the clone.
							package = package.CloneForExecution();
							this.MarkUncheckedScripts(package);
							return package;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Only a FileStore in position 0 carries a file name; for any other store type the getter
		/// gives an empty string and the setter does nothing.
		/// </summary>
		public string PackageFile
        {
			get
			{
				if (this.ultraTree.StoreManager != null && this.ultraTree.StoreManager.Stores.Count > 0)
				{
					// Like the other properties, this checks the store count before indexing
					// store 0, so an empty store list gives an empty path.
					StoreBase storeBase = this.ultraTree.StoreManager.Stores[0];
					if (storeBase is FileStore)
					{
						return ((FileStore)storeBase).FileName;
					}
				}
				return string.Empty;
			}
			set
            {
				if (this.ultraTree.StoreManager != null && this.ultraTree.StoreManager.Stores.Count > 0)
				{
					StoreBase storeBase = this.ultraTree.StoreManager.Stores[0];
					if (storeBase is FileStore)
					{
						((FileStore)storeBase).FileName = value;
					}
				}
			}
        }

		/// <summary>
		/// Looks at every MDI child of MainForm.Instance, not just those tied to this control's
		/// package, and returns true at the first modified PackableSqlScriptOpenDocument; the local
		/// flag is never set, so reaching the end means false.
		/// </summary>
		public bool PackageContainsModifiedScriptsOpenedInEditor
		{
			get
			{
				bool packageContainsModifiedScriptsOpenedInEditor = false;
				foreach (Form childForm in MainForm.Instance.MdiChildren)
				{
					// We are looking for SqlScriptChildForms only!
					SqlScriptChildForm sqlScriptChildForm = childForm as SqlScriptChildForm;
					if (null != sqlScriptChildForm)
					{
						// If the document is PackableSqlScriptOpenDocument...
						PackableSqlScriptOpenDocument packableSqlScriptOpenDocument = sqlScriptChildForm.Document as PackableSqlScriptOpenDocument;
						if (null != packableSqlScriptOpenDocument)
						{
							// We are looking for modified Package scripts only!
							if (false == (null == packableSqlScriptOpenDocument) && packableSqlScriptOpenDocument.Modified)
							{
								return true;
							}
						}
					}
				}
				return packageContainsModifiedScriptsOpenedInEditor;
			}
		}

		/// <summary>
		/// Like PackageContainsModifiedScriptsOpenedInEditor, but a modified document counts only
		/// if its script sits at or under one of the selected nodes.
		/// </summary>
		public bool PackageSelectedNodesContainModifiedScriptsOpenedInEditor
		{
			get
			{
				bool packageSelectedNodesContainModifiedScriptsOpenedInEditor = false;

				// Of course, there could be no nodes selected at all!
				if (null == this.ultraTree.SelectedNodes || this.ultraTree.SelectedNodes.Count <= 0)
				{
					return packageSelectedNodesContainModifiedScriptsOpenedInEditor;
				}

				foreach (Form childForm in MainForm.Instance.MdiChildren)
				{
					// We are looking for SqlScriptChildForms only!
					SqlScriptChildForm sqlScriptChildForm = childForm as SqlScriptChildForm;
					if (null != sqlScriptChildForm)
					{
						// If the document is PackableSqlScriptOpenDocument...
						PackableSqlScriptOpenDocument packableSqlScriptOpenDocument = sqlScriptChildForm.Document as PackableSqlScriptOpenDocument;
						if (null != packableSqlScriptOpenDocument)
						{
							// If the document isn't dirty (modified), then nothing to do here!
							// Also, if the package script object isn't loaded in the document,
							// there is nothing to do here either!
							if (false == (null == packableSqlScriptOpenDocument) && packableSqlScriptOpenDocument.Modified && null != packableSqlScriptOpenDocument.Script)
							{
								foreach (ObjectBaseTreeNodeEx selectedNode in this.ultraTree.SelectedNodes)
								{
									// The key is passed as a string, and each selected node is
									// searched in turn until one contains the script.
									if (ScriptBelongsToContainer(packableSqlScriptOpenDocument.Script.Key.ToString(), selectedNode))
									{
										return true;
									}
								}
							}
						}
					}
				}
				return packageSelectedNodesContainModifiedScriptsOpenedInEditor;
			}
		}

		/// <summary>
		/// Depth-first search: a script node ends the search on its branch by comparing keys
		/// case-insensitively, and any other node passes the search to its children. For example, a
		/// folder node whose grandchild script has key K returns true for K, and a null node or a
		/// node without children returns false.
		/// </summary>
		private bool ScriptBelongsToContainer(string key, ObjectBaseTreeNodeEx node)
		{
			if (null == node)
			{
				return false;
			}

			if (null != node.ObjectBase as PackableSqlScript)
			{
				PackableSqlScript packableSqlScript = node.ObjectBase as PackableSqlScript;
				return 0 == String.Compare(key, packableSqlScript.Key.ToString(), true);
			}

			// Each child is cast to ObjectBaseTreeNodeEx by the foreach, so a child node of
			// another type would raise InvalidCastException.
			foreach (ObjectBaseTreeNodeEx childNode in node.Nodes)
			{
				if (ScriptBelongsToContainer(key, childNode))
				{
					return true;
				}
			}
			return false;
		}

		#endregion Public Properties
	}
}
