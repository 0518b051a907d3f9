/*
 * A Windows Forms user control that shows a Server as the root of an object-browser tree and lets
 * the user check MsSqlNamedSource nodes (subclasses included). Each check change on a checkable
 * node increments a version counter and raises CheckedItemsChanged. Consumers then read
 * CheckedItems, or compare Version with a value they saved earlier. Assigning Server applies the
 * script layout manager to it before it becomes the tree's root, and OnLoad expands the root node.
 * The "viewRefresh" toolbar tool refreshes the selected nodes.
 */
using System;
using PeltaVik.UI;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Containers.UI;
using PeltaVik.UI.UltraTreeExs;
using PeltaVik.ObjectBrowser;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;


namespace PeltaVik.Combine
{
    public class ScriptingObjectBrowserControl : BaseUserControl
    {
        public delegate void CheckedItemsChangedHandler(object sender, EventArgs e);
        [field: NonSerialized]
        public event CheckedItemsChangedHandler CheckedItemsChanged;

        /// <summary>
        /// Starts at 0 and rises by one for each check change on a checkable node. If a caller sees
        /// an unchanged Version, the checked set has not changed in between.
        /// </summary>
        private int version = 0;
        public ScriptingObjectBrowserControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            if (!DesignMode)
            {

                // Checking is limited to MsSqlNamedSource and its subclasses, with group checking
                // off. These settings are applied after InitializeComponent, so they override the
                // designer values.
                objectBrowserTreeEx1.CheckableAllowSubclassTypes = true;
                objectBrowserTreeEx1.CheckableAllowUncheckableNodes = true;
                objectBrowserTreeEx1.CheckableGroupChecking = false;
                objectBrowserTreeEx1.CheckableType = typeof(MsSqlNamedSource);
                objectBrowserTreeEx1.UseStoreManager = false;
                objectBrowserTreeEx1.AfterCheck += new AfterNodeChangedEventHandler(objectBrowserTreeEx1_AfterCheck);
            }
        }

        [Browsable(false)]
        public Server Server
        {
            get
            {
                return objectBrowserTreeEx1.RootItem as Server;
            }
            set
            {
                if (null != value)
                {
                    // The layout manager is set before the value becomes the root item. Assigning
                    // null clears the root without touching any layout.
                    value.LayoutManager = SourceObjectBase.LayoutManagerScript;
                }
                objectBrowserTreeEx1.RootItem = value;
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                ObjectBase rootItem = objectBrowserTreeEx1.RootItem;
                if (null != rootItem)
                {
                    // The root node is found through its item's key converted to a string. If no
                    // node matches, the tree is left collapsed.
                    UltraTreeNode rootNode = objectBrowserTreeEx1.GetNodeByKey(rootItem.Key.ToString());
                    if (null != rootNode)
                    {
                        rootNode.Expanded = true;
                    }
                }
            }
        }

        private void objectBrowserTreeEx1_AfterCheck(object sender, NodeEventArgs e)
        {
            // Checks on nodes that are not checkable leave Version unchanged and raise no event.
            if (objectBrowserTreeEx1.IsCheckableNode(e.TreeNode))
            {
                version++;
                // Raise the CheckedItemsChanged event.
                OnCheckedItemsChanged();
            }
        }


        public void RefreshDynamicItemsOnSelectedNodes()
        {
            using (NodeEnumerator e = objectBrowserTreeEx1.SelectedNodes.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    UltraTreeNode node = e.Current;
                    // Selected nodes of other types are skipped, so a selection containing none of
                    // these does nothing.
                    if (node is ObjectBaseTreeNodeEx)
                    {
                        ObjectBaseTreeNodeEx noex = node as ObjectBaseTreeNodeEx;
                        noex.RefreshDynamicItems();
                    }
                }
            }
        }


        [Browsable(false)]
        public ObjectBaseCollection CheckedItems
        {
            get
            {
                // Read this after CheckedItemsChanged to get the current set of checked items.
                return objectBrowserTreeEx1.CheckableItems;
            }
        }

        [Browsable(false)]
        public int Version
        {
            get
            {
                return version;
            }
        }


        /// <summary>
        /// The attribute ties this method to the tool key "viewRefresh". It refreshes every
        /// selected node, whereas RefreshDynamicItemsOnSelectedNodes only refreshes dynamic items
        /// on ObjectBaseTreeNodeEx nodes.
        /// </summary>
        [UltraToolHandler("viewRefresh")]
        public void OnViewRefresh(ToolClickEventArgs e)
        {
            objectBrowserTreeEx1.RefreshSelectedNodes();
        }



        // Raises the CheckedItemsChanged event.
        protected virtual void OnCheckedItemsChanged()
        {
            // When there are no subscribers, nothing is raised.
            if (null != CheckedItemsChanged)
                CheckedItemsChanged(this, EventArgs.Empty);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            PeltaVik.UI.UltraTreeExs.OverrideEx overrideEx1 = new PeltaVik.UI.UltraTreeExs.OverrideEx();
            this.objectBrowserTreeEx1 = new PeltaVik.ObjectBrowser.UI.ObjectBrowserTreeEx();
            ((System.ComponentModel.ISupportInitialize)(this.objectBrowserTreeEx1)).BeginInit();
            this.SuspendLayout();
            // 
            // objectBrowserTreeEx1
            // 
            this.objectBrowserTreeEx1.CheckableSingleSelect = false;
            this.objectBrowserTreeEx1.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.objectBrowserTreeEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectBrowserTreeEx1.Location = new System.Drawing.Point(0, 0);
            this.objectBrowserTreeEx1.Name = "objectBrowserTreeEx1";
            this.objectBrowserTreeEx1.OverrideEx = overrideEx1;
            this.objectBrowserTreeEx1.Size = new System.Drawing.Size(338, 332);
            this.objectBrowserTreeEx1.SkipReload = false;
            this.objectBrowserTreeEx1.TabIndex = 0;
            this.objectBrowserTreeEx1.UseStoreManager = false;
            // 
            // ScriptingObjectBrowserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.objectBrowserTreeEx1);
            this.Name = "ScriptingObjectBrowserControl";
            this.Size = new System.Drawing.Size(338, 332);
            ((System.ComponentModel.ISupportInitialize)(this.objectBrowserTreeEx1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private PeltaVik.ObjectBrowser.UI.ObjectBrowserTreeEx objectBrowserTreeEx1;
    }
}
