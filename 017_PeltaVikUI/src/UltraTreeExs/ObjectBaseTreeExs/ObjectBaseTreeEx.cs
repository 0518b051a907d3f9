using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using log4net;
using PeltaVik.Diagnostics;
using PeltaVik.Stores;
using PeltaVik.UI.MessageBoxExs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs
{
    /// <summary>
    /// Extension of <see cref="UltraTreeEx"/> for <see cref="ObjectBase"/>.
    /// </summary>
    public class ObjectBaseTreeEx : UltraTreeEx
    {
        #region Static Fields - Log

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Fields

        private bool checkableAllowCheckableItemsToHaveDescendents = true;
        private bool checkableAllowSubclassTypes = false;
        private bool checkableAllowUncheckableNodes = false;
        private bool checkableGroupChecking = true;
        private TypeCollection checkableGroupTypes = new TypeCollection();
        private bool checkableIncludeAllCheckedItems = false;
        private bool checkableSingleSelect = false;
        private Type checkableType = null;
        private ObjectBaseCollection filterItems = new ObjectBaseCollection();
        private TypeCollection filterTypes = new TypeCollection();
        private ObjectBaseCollection invisibleItems = new ObjectBaseCollection();
        private TypeCollection invisibleTypes = new TypeCollection();
        private bool ignoreOnAfterCheck = false;
        private bool ignoreOnAfterCheckGroup = false;
        private ObjectBase rootItem = null;
        private bool skipReload = false;
        private StoreManager storeManager = null;
        private bool useStoreManager = true;
        private System.ComponentModel.Container components;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when <see cref="InternalOnDragDrop_SCC(Infragistics.Win.UltraWinTree.SelectedNodesCollection,ObjectBase,bool,bool,DragDropEffects)"/> is invoked.
        /// </summary>
        public event EventHandler InternalOnDragDrop_SCCInvoked;

        /// <summary>
        /// Occurs when paste is completed.
        /// </summary>
        public event EventHandler<SingleEventArgs<bool>> PasteCompleted;

        /// <summary>
        /// Occurs when all items have been checked.
        /// </summary>
        public event AfterCheckingItemsHandler AfterCheckingItems;

        #endregion

        #region Delegates

        /// <summary>
        /// Delegate method for the <see cref="AfterCheckingItems"/> event.
        /// </summary>
        public delegate void AfterCheckingItemsHandler();

        #endregion

        private bool isCheckingStarted;

        #region Structors

        /// <summary>
        /// Constructs a instance of the <see cref="ObjectBaseTreeEx"/> class.
        /// </summary>
        public ObjectBaseTreeEx()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ObjectBaseTreeEx"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The tree disposes RootItem, so the item must not be used after the control is
            // disposed. Setting the property to null also runs Reload.
            if (disposing && null != RootItem)
            {
                RootItem.Dispose();
                RootItem = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Properties - Public

        /// <summary>
        /// Whether paste is available or not.
        /// </summary>
        public override bool CanPaste
        {
            // Paste is offered only when the clipboard holds object data, the active node has an
            // item, and no clipboard item reports an invalid parent type for that item.
            get
            {
                ClipboardEx clipboard = ClipboardEx.LoadFromClipboard(typeof(ObjectBaseClipboardData));
                if (null != clipboard)
                {
                    ObjectBaseClipboardData objectBaseClipboardData = clipboard.Data as ObjectBaseClipboardData;

                    if (null != objectBaseClipboardData)
                    {
                        ObjectBaseTreeNodeEx node;
                        if (null != (node = ActiveNode as ObjectBaseTreeNodeEx) && null != node.ObjectBase)
                        {
                            return objectBaseClipboardData.Items.Cast<ObjectBase>().All(item =>
                                ValidateResult.InvalidChildType != item.ValidateAsChild(node.ObjectBase));
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Whether rename is available or not.
        /// </summary>
        [Browsable(false)]
        public override bool CanRename
        {
            get
            {
                // Rename needs exactly one selected node whose item allows renaming.
                if (1 == SelectedNodes.Count)
                {
                    ObjectBaseTreeNodeEx node;
                    if (null != (node = SelectedNodes[0] as ObjectBaseTreeNodeEx) && null != node.ObjectBase)
                    {
                        return node.ObjectBase.AllowRename;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Indicates if a <see cref="PeltaVik.Stores.StoredObjectBase"/> is selected.
        /// </summary>
        public virtual bool StoredObjectBaseSelected
        {
            get
            {
                return SelectedNodes.Cast<UltraTreeNode>().Any(node =>
                    node is ObjectBaseTreeNodeEx objectBaseTreeNodeEx
                    && objectBaseTreeNodeEx.ObjectBase is StoredObjectBase);
            }
        }

        /// <summary>
        /// Whether check-able nodes can have descendants.
        /// </summary>
        public bool CheckableAllowCheckableItemsToHaveDescendents
        {
            get
            {
                return checkableAllowCheckableItemsToHaveDescendents;
            }
            // Every configuration setter below reloads the whole tree. Set SkipReload first when
            // changing several of them, then call Reload once.
            set
            {
                this.checkableAllowCheckableItemsToHaveDescendents = value;
                Reload();
            }
        }

        /// <summary>
        /// Whether check-able items can have subclass types.
        /// </summary>
        public bool CheckableAllowSubclassTypes
        {
            get
            {
                return checkableAllowSubclassTypes;
            }
            set
            {
                this.checkableAllowSubclassTypes = value;
                Reload();
            }
        }

        /// <summary>
        /// Whether nodes can be checked that are not check-able items.
        /// </summary>
        public bool CheckableAllowUncheckableNodes
        {
            get
            {
                return checkableAllowUncheckableNodes;
            }
            set
            {
                this.checkableAllowUncheckableNodes = value;
                Reload();
            }
        }

        /// <summary>
        /// Whether grouping check-able items is enabled.
        /// </summary>
        public bool CheckableGroupChecking
        {
            get
            {
                return checkableGroupChecking;
            }
            set
            {
                this.checkableGroupChecking = value;
                Reload();
            }
        }

        /// <summary>
        /// The types of check-able items with grouping enabled.
        /// </summary>
        [Browsable(false)]
        public TypeCollection CheckableGroupTypes
        {
            get
            {
                return checkableGroupTypes;
            }
            set
            {
                this.checkableGroupTypes = value;
                Reload();
            }
        }

        /// <summary>
        /// Whether all check-able items that are checked should be included in the checked list,
        /// not just those that are of specific type <see cref="CheckableType"/> or sub class types.
        /// </summary>
        public bool CheckableIncludeAllCheckedItems
        {
            get
            {
                return checkableIncludeAllCheckedItems;
            }
            set
            {
                this.checkableIncludeAllCheckedItems = value;
                Reload();
            }
        }

        /// <summary>
        /// The check-able tree items collection.
        /// </summary>
        [Browsable(false)]
        public ObjectBaseCollection CheckableItems
        {
            get
            {
                ObjectBaseCollection checkableItems = new ObjectBaseCollection();

                // The cast assumes every root node is an ObjectBaseTreeNodeEx.
                foreach (ObjectBaseTreeNodeEx node in Nodes)
                {
                    GetCheckableItems(node, checkableItems);
                }

                return checkableItems;
            }
        }

        /// <summary>
        /// Whether check-able nodes are single-select (like a radio button) and not multi-select (like a checkbox).
        /// </summary>
        public bool CheckableSingleSelect
        {
            get
            {
                return checkableSingleSelect;
            }
            set
            {
                this.checkableSingleSelect = value;
                Reload();
            }
        }

        /// <summary>
        /// The <see cref="Type"/> of the items <see cref="ObjectBase"/> which are able to be checked if the checkbox value is not <c>CheckState.Indeterminate</c>.
        /// </summary>
        [Browsable(false)]
        public Type CheckableType
        {
            get
            {
                return checkableType;
            }
            set
            {
                this.checkableType = value;
                Reload();
            }
        }

        /// <summary>
        /// The root filter items collection.
        /// </summary>
        [Browsable(false)]
        public ObjectBaseCollection FilterItems
        {
            get
            {
                return filterItems;
            }
            set
            {
                this.filterItems = value;
                Reload();
            }
        }

        /// <summary>
        /// The root filter type collection.
        /// </summary>
        [Browsable(false)]
        public TypeCollection FilterTypes
        {
            get
            {
                return filterTypes;
            }
            set
            {
                this.filterTypes = value;
                Reload();
            }
        }

        /// <summary>
        /// The root invisible items collection.
        /// </summary>
        [Browsable(false)]
        public ObjectBaseCollection InvisibleItems
        {
            get
            {
                return invisibleItems;
            }
            set
            {
                this.invisibleItems = value;
                Reload();
            }
        }

        /// <summary>
        /// The root invisible type collection.
        /// </summary>
        [Browsable(false)]
        public TypeCollection InvisibleTypes
        {
            get
            {
                return invisibleTypes;
            }
            set
            {
                this.invisibleTypes = value;
                Reload();
            }
        }


        /// <summary>
        /// The root item.
        /// </summary>
        public ObjectBase RootItem
        {
            get
            {
                return rootItem;
            }
            set
            {
                this.rootItem = value;
                Reload();
            }
        }

        /// <summary>
        /// The selected <see cref="ObjectBase"/> objects.
        /// </summary>
        [Browsable(false)]
        public ObjectBaseCollection SelectedObjectBases
        {
            get
            {
                ObjectBaseCollection items = new ObjectBaseCollection();

                if (0 != SelectedNodes.Count)
                {
                    // The cast assumes every selected node is an ObjectBaseTreeNodeEx. Nodes
                    // without an item are skipped.
                    foreach (ObjectBaseTreeNodeEx node in SelectedNodes)
                    {
                        if (null != node && null != node.ObjectBase)
                        {
                            items.Add(node.ObjectBase);
                        }
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Whether to skip the reload operation.
        /// </summary>
        public bool SkipReload
        {
            get
            {
                return skipReload;
            }
            set
            {
                this.skipReload = value;
            }
        }

        /// <summary>
        /// The <see cref="PeltaVik.Stores.StoreManager"/>.
        /// </summary>
        [Browsable(false)]
        public StoreManager StoreManager
        {
            get
            {
                return storeManager;
            }
            set
            {
                this.storeManager = value;
                Reload();
            }
        }

        /// <summary>
        /// Whether or not this tree uses the <see cref="StoreManager"/> designated.
        /// </summary>
        public bool UseStoreManager
        {
            get
            {
                return useStoreManager;
            }
            set
            {
                // Unlike the other setters, this one reloads only when the value actually changes.
                if (value != useStoreManager)
                {
                    this.useStoreManager = value;
                    Reload();
                }
            }
        }

        #endregion

        #region Methods - Protected

        /// <summary>
        /// Handles an internal drag and drop onto the tree.
        /// </summary>
        /// <param name="e">Event args.</param>
        /// <param name="dropHighLightDrawFilter">Draw filter instance.</param>
        protected override void InternalOnDragDrop(DragEventArgs e, UltraTreeDropHighLightDrawFilter dropHighLightDrawFilter)
        {
            using (new WaitCursor())
            {
                // The drop target is read from the draw filter's highlighted node. When nothing is
                // highlighted, the drop does nothing.
                ObjectBaseTreeNodeEx targetNode = dropHighLightDrawFilter.DropHighLightNode as ObjectBaseTreeNodeEx;
                SelectedNodesCollection selectedNodes = null;
                ObjectBase targetItem = null;
                bool drop = true;
                List<string> newKeys = new List<string>();

                if (null != targetNode)
                {
                    BeginUpdate();

                    // skipReload stops the property setters and merge side effects from rebuilding
                    // the tree in the middle of the merge. One reload is done in the finally block
                    // instead.
                    skipReload = true;

                    ObjectBaseTreeNodeEx node = GetReloadNode(targetNode);
                    ObjectBaseTreeNodeEx reloadNode = null;

                    try
                    {
                        selectedNodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));

                        // The first pass lets handlers veto the drop before anything changes.
                        // Returning false here still runs the finally block, which restores the
                        // tree.
                        if (!InternalOnDragDrop_SCC(selectedNodes, targetItem, true, false, e.Effect))
                        {
                            return;
                        }

                        // The nodes are sorted so items are merged in tree order, whatever order
                        // they were selected in.
                        selectedNodes.SortByPosition();

                        CollisionSolution initialCollisionSolution = CollisionSolution.Rename;
                        // Only a move starts by asking about clashes (None). A copy starts with
                        // Rename, so the merge code gives a name clash a unique copy name. The
                        // variable is passed by ref, so an OverwriteAll answer carries over to the
                        // later items.
                        if (e.Effect == DragDropEffects.Move)
                        {
                            initialCollisionSolution = CollisionSolution.None;
                        }

                        ObjectBase pivotItem = null;
                        bool insertBefore = false;
                        bool addToTargetItemItems = false;

                        switch (dropHighLightDrawFilter.DropLinePosition)
                        {
                            // A drop on a node adds the items into that node's item. A drop above
                            // or below a node adds them to the node's parent, placed next to it. A
                            // top-level target has no parent item, so nothing is merged.
                            case UltraTreeDropLinePosition.OnNode:
                                {
                                    targetItem = targetNode.ObjectBase;
                                    addToTargetItemItems = true;
                                }
                                break;

                            case UltraTreeDropLinePosition.BelowNode:
                                {
                                    pivotItem = targetNode.ObjectBase;
                                    insertBefore = true;
                                    if (targetNode.Parent is ObjectBaseTreeNodeEx targetNodeParent)
                                    {
                                        targetItem = targetNodeParent.ObjectBase;
                                    }
                                }
                                break;

                            case UltraTreeDropLinePosition.AboveNode:
                                {
                                    pivotItem = targetNode.ObjectBase;
                                    insertBefore = false;
                                    if (targetNode.Parent is ObjectBaseTreeNodeEx targetNodeParent)
                                    {
                                        targetItem = targetNodeParent.ObjectBase;
                                    }
                                }
                                break;
                        }

                        if (null != targetItem)
                        {
                            targetItem.MergeItemsCollisionDetected += new ObjectBase.MergeItemsCollisionDetectedHandler(ObjectBase_MergeItemsCollisionDetected);
                            // This handler collects the keys of newly added items, so the new
                            // nodes can be selected, and checked in check mode, after the reload.
                            targetItem.ItemAdded += (sender, de) => {
                                if (ItemAffectedType.Item == de.AffectedType && null != de.Item)
                                {
                                    newKeys.Add(de.Item.Key.ToString());
                                }
                            };

                            try
                            {
                                // pivotIndex is passed by ref to each MergeItem call, so
                                // consecutive items keep their order next to the pivot.
                                int pivotIndex = targetItem.GetMergeIndex(pivotItem, insertBefore);

                                bool setExpanded = addToTargetItemItems;
                                foreach (ObjectBaseTreeNodeEx sourceNode in selectedNodes)
                                {
                                    // Uses GetReloadNode for the first source node
                                    if (null == reloadNode)
                                    {
                                        reloadNode = GetReloadNode(sourceNode);
                                    }

                                    // If target node is in selected nodes dont setExpanded
                                    if (sourceNode.Key == targetNode.Key)
                                    {
                                        setExpanded = false;
                                    }

                                    bool shouldMove = e.Effect == DragDropEffects.Move;
                                    // A node that cannot move is copied, even during a move drag.
                                    if (!sourceNode.CanMove())
                                    {
                                        shouldMove = false;
                                    }

                                    targetItem.MergeItem(sourceNode.ObjectBase, ref initialCollisionSolution,
                                        shouldMove, ref pivotIndex);
                                }

                                if (setExpanded)
                                {
                                    targetNode.Expanded = true;
                                }
                            }
                            finally
                            {
                                // The collision handler is removed even if a merge throws, so
                                // later merges on this item do not prompt from this tree.
                                targetItem.MergeItemsCollisionDetected -= new ObjectBase.MergeItemsCollisionDetectedHandler(ObjectBase_MergeItemsCollisionDetected);
                            }

                            // The second pass reports the finished merge. Its result is stored but
                            // does not stop the cleanup below.
                            drop = InternalOnDragDrop_SCC(selectedNodes, targetItem, false, false, e.Effect);
                        }
                    }
                    finally
                    {
                        skipReload = false;

                        // With no partial-reload nodes a full reload is done. Otherwise only the
                        // source and target subtrees are rebuilt, and just one of them when they
                        // are the same node.
                        if (null == reloadNode || null == node)
                        {
                            Reload();
                        }
                        else if (reloadNode.Key == node.Key)
                        {
                            Reload(reloadNode);
                        }
                        else
                        {
                            Reload(reloadNode);
                            Reload(node);
                        }

                        // The new nodes exist only after the reload, so the selection and checking
                        // must follow it.
                        SelectNodes(newKeys, true, true);

                        // Check new nodes if in check-able mode
                        if (null != CheckableType)
                        {
                            CheckNodes(newKeys, false);
                        }

                        EndUpdate();

                        // Called after the tree is updated with new nodes
                        if (null != targetItem)
                        {
                            // The last pass runs after EndUpdate, so handlers see the tree already
                            // rebuilt.
                            InternalOnDragDrop_SCC(selectedNodes, targetItem, false, true, e.Effect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="UltraTreeEx.AfterCheck"/> event.
        /// </summary>
        /// <param name="e">An <see cref="Infragistics.Win.UltraWinTree.NodeEventArgs"/> that contains the event data.</param>
        protected override void OnAfterCheck(NodeEventArgs e)
        {
            // The AfterCheck handler re-enters itself whenever it sets CheckedState on other
            // nodes. Only the outermost call owns isCheckingStarted, so AfterCheckingItems fires
            // once per user action and not once per cascaded change.
            bool firstTimeInHere = false;

            try
            {
                if (!isCheckingStarted)
                {
                    firstTimeInHere = true;
                    isCheckingStarted = true;
                }

                // Check-able group check
                if (!CheckableSingleSelect && Control.ModifierKeys.HasFlag(Keys.Shift)
                    && !ignoreOnAfterCheckGroup && !ignoreOnAfterCheck)
                {
                    // This flag stays set while the nested calls run, so they skip
                    // UpdateCheckableChecks. The outer call then recomputes the tree once after
                    // the group pass.
                    ignoreOnAfterCheckGroup = true;
                    try
                    {
                        // Check if shift is held while checking a node, and perform group check
                        foreach (UltraTreeNode node in SelectedNodes)
                        {
                            if (node != e.TreeNode)
                            {
                                node.CheckedState = e.TreeNode.CheckedState;
                            }
                        }
                    }
                    finally
                    {
                        ignoreOnAfterCheckGroup = false;
                    }
                }

                // Check-able events
                if (null != CheckableType && !ignoreOnAfterCheck)
                {
                    ignoreOnAfterCheck = true;

                    try
                    {
                        if (e.TreeNode is ObjectBaseTreeNodeEx node && null != node.ObjectBase)
                        {
                            Type objectType = node.ObjectBase.GetType();

                            if (!CheckableSingleSelect)
                            {
                                // Check-able multi-select

                                // Update items that are not of the check-able type
                                if (!IsCheckableType(objectType))
                                {
                                    if (CheckState.Checked == node.CheckedState)
                                    {
                                        node.CheckAll();
                                    }
                                    else
                                    {
                                        node.UncheckAll();
                                    }
                                }

                                // Skip over if it is a group check, otherwise update check-able item checks
                                if (!ignoreOnAfterCheckGroup)
                                {
                                    UpdateCheckableChecks();
                                }
                            }
                            else
                            {
                                // Check-able single select

                                // Uncheck if its a check-able type
                                if (IsCheckableType(objectType))
                                {
                                    UncheckAll(node);
                                }
                            }
                        }
                    }
                    finally
                    {
                        ignoreOnAfterCheck = false;
                    }
                }

                base.OnAfterCheck(e);
            }
            finally
            {
                // The finally block makes sure the outer call resets the flag and raises the event
                // even if a nested check throws.
                if (firstTimeInHere)
                {
                    isCheckingStarted = false;

                    AfterCheckingItems?.Invoke();
                }
            }
        }

        #endregion

        #region Methods - Public

        /// <summary>
        /// Reloads the tree items. Changes made to the tree are not persisted when the tree is reloaded.
        /// </summary>
        public virtual void Reload()
        {
            // Reload does nothing while a label is being edited or while skipReload is set.
            // Callers that set skipReload must clear it and call Reload themselves.
            if (!IsEditing && !skipReload)
            {
                using (new WaitCursor())
                {
                    BeginUpdate();

                    try
                    {
                        // Sorting is turned off while nodes are added and restored once
                        // afterwards, so the tree is sorted one time instead of on every insert.
                        SortType sortType = Override.Sort;
                        Override.Sort = SortType.None;

                        try
                        {
                            ignoreOnAfterCheck = true;

                            try
                            {
                                // The layout is captured before the nodes are cleared, so
                                // expansion and similar state can be put back onto the rebuilt
                                // nodes.
                                UltraTreeLayout layout = UltraTreeLayout.Create(this);

                                Nodes.Clear();

                                // The stores in StoreManager take priority over RootItem.
                                // UseStoreManager = false falls back to RootItem. When both are
                                // absent the tree is left empty.
                                if (null != StoreManager && UseStoreManager)
                                {
                                    foreach (StoreBase store in StoreManager.Stores)
                                    {
                                        AddNodeFromObjectBase(store.StoredObjectBase, null);
                                    }

                                    layout.Restore(this);
                                }
                                else if (null != RootItem)
                                {
                                    AddNodeFromObjectBase(RootItem, null);

                                    layout.Restore(this);
                                }

                                UpdateCheckableChecks();
                            }
                            finally
                            {
                                ignoreOnAfterCheck = false;
                            }
                        }
                        finally
                        {
                            Override.Sort = sortType;
                            RefreshSort();
                        }
                    }
                    catch (Exception exception)
                    {
                        // On any error the tree is left empty rather than half-built, and the
                        // error goes through the standard handler instead of being thrown.
                        Nodes.Clear();

                        Lawg.StdExceptionProcessing("An error occurred while populating the tree view.", this, Log, exception);
                    }
                    finally
                    {
                        EndUpdate(true);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the tree item, with a full reload.
        /// </summary>
        /// <param name="node">The node to reload.</param>
        public virtual void Reload(ObjectBaseTreeNodeEx node)
        {
            Reload(node, true);
        }

        /// <summary>
        /// Reloads the tree item.
        /// </summary>
        /// <param name="node">The node to reload.</param>
        /// <param name="fullReload">If false, does not clear nodes in collection.</param>
        public virtual void Reload(ObjectBaseTreeNodeEx node, bool fullReload)
        {
            // A null node means a full tree reload.
            if (null == node)
            {
                Reload();
                return;
            }

            if (!IsEditing && !skipReload)
            {
                using (new WaitCursor())
                {
                    BeginUpdate();

                    try
                    {
                        SortType sortType = node.Override.Sort;
                        node.Override.Sort = SortType.None;

                        try
                        {
                            // A full reload rebuilds the children from scratch. A partial reload
                            // keeps the existing child nodes, matched on the key string, and only
                            // adds missing items and removes stale nodes.
                            if (fullReload)
                            {
                                UltraTreeLayout layout = UltraTreeLayout.Create(node);

                                node.Nodes.Clear();

                                foreach (ObjectBase item in node.ObjectBase.Items)
                                {
                                    AddNodeFromObjectBase(item, node, true);
                                }

                                layout.Restore(node);
                            }
                            else
                            {
                                foreach (ObjectBase item in node.ObjectBase.Items)
                                {
                                    bool match = false;
                                    foreach (UltraTreeNode treeNode in node.Nodes)
                                    {
                                        if (treeNode.Key == item.Key.ToString())
                                        {
                                            match = true;
                                            break;
                                        }
                                    }

                                    if (!match)
                                    {
                                        AddNodeFromObjectBase(item, node, true);
                                    }
                                }

                                // A copy of node.Nodes is enumerated, so removing a node does
                                // not change the collection during the loop.
                                foreach (UltraTreeNode treeNode in node.Nodes.Cast<UltraTreeNode>().ToList())
                                {
                                    bool match = false;
                                    foreach (ObjectBase item in node.ObjectBase.Items)
                                    {
                                        if (treeNode.Key == item.Key.ToString())
                                        {
                                            match = true;
                                            break;
                                        }
                                    }

                                    if (!match)
                                    {
                                        treeNode.Remove();
                                    }
                                }
                            }
                        }
                        finally
                        {
                            node.Override.Sort = sortType;
                            RefreshSort();
                        }
                    }
                    catch (Exception exception)
                    {
                        // An error while reloading one subtree clears the whole tree.
                        Nodes.Clear();

                        Lawg.StdExceptionProcessing("An error occurred while populating the tree view.", this, Log, exception);
                    }
                    finally
                    {
                        EndUpdate(true);
                    }
                }
            }
        }

        /// <summary>
        /// Add a tree node (and it's children if the object is an item) from the object base.
        /// </summary>
        /// <param name="o">The object base.</param>
        /// <param name="parentNode">The parent node. If <c>null</c>, <c>o</c> is the root.</param>
        protected virtual void AddNodeFromObjectBase(ObjectBase o, ObjectBaseTreeNodeEx parentNode)
        {
            AddNodeFromObjectBase(o, parentNode, false);
        }

        /// <summary>
        /// Add a tree node (and it's children if the object is an item) from the object base.
        /// </summary>
        /// <param name="o">The object base.</param>
        /// <param name="parentNode">The parent node. If <c>null</c>, <c>o</c> is the root.</param>
        /// <param name="descendantOfRootItem">Whether it is a descendant of the root item or not.</param>
        protected virtual void AddNodeFromObjectBase(ObjectBase o, ObjectBaseTreeNodeEx parentNode, bool descendantOfRootItem)
        {
            // This method builds the node for o and recurses into its items. Filtered items and
            // types are dropped together with their whole subtree. Invisible items and types get
            // no node of their own, but their children are still added under the parent.
            if (null != o)
            {
                if (null == FilterItems || !FilterItems.ContainsKey(o.Key))
                {
                    if (null == FilterTypes || !FilterTypes.Contains(o.GetType()))
                    {
                        // It is part of check-able sub nodes if its a check-able type
                        bool isCheckableItem = false;
                        if (null != CheckableType)
                        {
                            if (IsCheckableType(o.GetType()))
                            {
                                isCheckableItem = true;
                            }
                            // Otherwise, if it does not have check-able descendants, it also should not be in a check-able tree
                            else if (!CheckableAllowUncheckableNodes && !o.Items.ContainsType(CheckableType, true, null, CheckableAllowSubclassTypes))
                            {
                                return;
                            }
                        }

                        ObjectBaseTreeNodeEx node = null;
                        // When RootItem is set, nodes are created only from RootItem downwards.
                        // After the first match the flag is passed on, so the rest of the subtree
                        // is not tested against RootItem again.
                        if (null == RootItem || descendantOfRootItem || o == RootItem)
                        {
                            node = CreateTreeNode(o);

                            descendantOfRootItem = true;
                        }

                        if (null != node)
                        {
                            if (null == InvisibleItems || !InvisibleItems.ContainsKey(o.Key))
                            {
                                if (null == InvisibleTypes || !InvisibleTypes.Contains(o.GetType()))
                                {
                                    // Added the item
                                    if (null == parentNode)
                                    {
                                        Nodes.Add(node);
                                    }
                                    else
                                    {
                                        parentNode.Nodes.Add(node);
                                    }

                                    // Set the node style based on check-able settings
                                    if (null != CheckableType)
                                    {
                                        // Multi-select
                                        if (!checkableSingleSelect)
                                        {
                                            // If sub check-able, set the node style
                                            if (isCheckableItem)
                                            {
                                                // Only checkable nodes and group nodes get a
                                                // checkbox. Any other node keeps the default style
                                                // and cannot be checked.
                                                node.Override.NodeStyle = NodeStyle.CheckBox;
                                            }
                                            // Else if there is group checking,...
                                            else if (CheckableGroupChecking)
                                            {
                                                // ...and there are no checkable group types, or it is a check-able group type,
                                                // set the node to have a checkbox which will turn into chevrons when the mouse is hovered over
                                                if (null == CheckableGroupTypes || CheckableGroupTypes.Count == 0 || CheckableGroupTypes.Contains(o.GetType()))
                                                {
                                                    node.Override.NodeStyle = NodeStyle.CheckBox;
                                                }
                                            }

                                            // Set the checked state of the node
                                            if (NodeStyle.CheckBox == node.Override.NodeStyle && null != parentNode
                                                && CheckState.Checked == parentNode.CheckedState)
                                            {
                                                node.CheckedState = CheckState.Checked;
                                            }
                                        }
                                        // Single select
                                        else if (isCheckableItem)
                                        {
                                            node.Override.NodeStyle = NodeStyle.OptionButton;
                                        }
                                    }

                                    // Set the object base
                                    node.ObjectBase = o;

                                    if (!o.AllowRename)
                                    {
                                        node.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
                                    }
                                }
                                else
                                {
                                    // The hidden node is thrown away and the parent stands in for
                                    // it. Children of a hidden item are then attached to the
                                    // nearest visible ancestor, or at the top level if there is
                                    // none.
                                    node.Dispose();
                                    node = parentNode;
                                }
                            }
                            else
                            {
                                node.Dispose();
                                node = parentNode;
                            }

                            // Added the sub-items (if items is not allowed as a check-able item, skip it's children)
                            //
                            // NOTE: THIS ASSUMES, IF THERE ARE NO PLUS SIGNS, THAT THERE ARE NO SUB-NODES 
                            // IN CHECK-ABLE MODE TO SAVE ON ADDING NODES AFTER THE FIRST CLICK OF THE NODE
                            if (!isCheckableItem || CheckableAllowCheckableItemsToHaveDescendents)
                            {
                                foreach (ObjectBase item in o.Items)
                                {
                                    AddNodeFromObjectBase(item, node, descendantOfRootItem);
                                }
                            }
                        }
                        else if (null != RootItem)
                        {
                            // This happens when a sub-item becomes the new root later,
                            // and when filtering results in an item being excluded that was a sub-item
                            foreach (ObjectBase item in o.Items)
                            {
                                AddNodeFromObjectBase(item, null, descendantOfRootItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a tree node instance.
        /// </summary>
        /// <param name="o">The object base from which the creation of a tree node is based.</param>
        /// <returns>A new instance of an instance of a derived class of <see cref="ObjectBaseTreeNodeEx"/>.</returns>
        protected virtual ObjectBaseTreeNodeEx CreateTreeNode(ObjectBase o)
        {
            // Subclasses override this method to supply their own node type. The base ignores o.
            return new ObjectBaseTreeNodeEx();
        }

        /// <summary>
        /// Gets the appropriate node for partial reload operations.
        /// </summary>
        /// <param name="node">The node to restructure.</param>
        /// <returns>The node appropriate for reload operations.</returns>
        protected virtual ObjectBaseTreeNodeEx GetReloadNode(ObjectBaseTreeNodeEx node)
        {
            // Returning null makes drop and paste fall back to a full reload. Subclasses return a
            // node to limit the reload to its subtree.
            return null;
        }

        #endregion

        #region Methods - Public

        /// <summary>
        /// If the tree contains an ObjectBaseTreeNodeEx with the key given, expands and brings into view.
        /// </summary>
        /// <param name="key">The key of the node to bring into view.</param>
        public void BringIntoView(string key)
        {
            // Nothing happens when no node has the key.
            UltraTreeNode node = GetNodeByKey(key);
            if (null != node)
            {
                node.BringIntoView();
            }
        }

        /// <summary>
        /// Checks node using names path given.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public bool CheckFromPath(string path)
        {
            ObjectBaseTreeNodeEx node = GetNodeFromPath(path);
            if (null != node)
            {
                node.CheckedState = CheckState.Checked;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Copy the selected object bases.
        /// </summary>
        public void CopySelectedObjectBases()
        {
            ClipboardEx selectedClipboard = GetClipboardExFromSelectedNodes();
            if (null != selectedClipboard)
            {
                selectedClipboard.IsCopy = true;
                selectedClipboard.SaveToClipboard();
            }
        }

        /// <summary>
        /// Cut the selected object bases.
        /// </summary>
        public void CutSelectedObjectBases()
        {
            ClipboardEx selectedClipboard = GetClipboardExFromSelectedNodes();
            if (null != selectedClipboard)
            {
                selectedClipboard.IsCopy = false;
                // The items are deleted only if the clipboard save succeeds, so a failed cut loses
                // nothing.
                if (selectedClipboard.SaveToClipboard())
                {
                    DeleteSelectedObjectBases();
                }
            }
        }

        /// <summary>
        /// Cut the specified nodes.
        /// </summary>
        /// <param name="nodes">The nodes to cut.</param>
        public void CutObjectBases(List<ObjectBaseTreeNodeEx> nodes)
        {
            ClipboardEx selectedClipboard = GetClipboardExFromNodes(nodes);
            if (null != selectedClipboard)
            {
                selectedClipboard.IsCopy = false;
                // As with cutting the selection, the nodes are deleted only after a successful
                // save.
                if (selectedClipboard.SaveToClipboard())
                {
                    DeleteObjectBases(nodes);
                }
            }
        }

        /// <summary>
        /// Deletes the selected object bases.
        /// </summary>
        public void DeleteSelectedObjectBases()
        {
            // The deletions are made with reloads turned off. The tree is rebuilt once when the
            // loop ends.
            BeginUpdate(true);

            // Don't reload if deleting all nodes
            skipReload = true;
            try
            {
                // Delete selected nodes in reverse order which will be opposite of how they got into the clipboard
                for (int i = SelectedNodes.Count - 1; i >= 0; i--)
                {
                    if (SelectedNodes[i] is ObjectBaseTreeNodeEx node)
                    {
                        // Clearing ObjectBase on the node breaks its link to the removed object.
                        // After a cut, the clipboard data then stays the only holder of that
                        // object.
                        node.ObjectBase.Remove();

                        // Since paste from the clipboard may be done, remove reference to the deleted object
                        node.ObjectBase = null;
                    }
                }
            }
            finally
            {
                skipReload = false;

                Reload();
                EndUpdate();
            }
        }

        /// <summary>
        /// Delete the specified nodes.
        /// </summary>
        /// <param name="nodes">The nodes to delete.</param>
        public void DeleteObjectBases(List<ObjectBaseTreeNodeEx> nodes)
        {
            if (null == nodes || nodes.Count == 0)
            {
                return;
            }

            BeginUpdate(true);

            // Don't reload if deleting all nodes
            skipReload = true;
            try
            {
                foreach (ObjectBaseTreeNodeEx node in nodes)
                {
                    node.ObjectBase.Remove();

                    // Since paste from the clipboard may be done, remove reference to the deleted object
                    node.ObjectBase = null;
                }
            }
            finally
            {
                skipReload = false;

                Reload();
                EndUpdate();
            }
        }

        /// <summary>
        /// Expands a node with the key given.
        /// </summary>
        /// <param name="key">The key of the node to expand.</param>
        public void Expand(string key)
        {
            UltraTreeNode node = GetNodeByKey(key);

            if (null != node)
            {
                node.Expanded = true;
            }
        }

        /// <summary>
        /// Returns the <see cref="ObjectBaseTreeNodeEx"/> given the path of names.
        /// </summary>
        /// <param name="path">The path of names of the tree node to retrieve.</param>
        /// <returns>The <see cref="ObjectBaseTreeNodeEx"/> instance with the path of names given, <c>null</c> otherwise.</returns>
        public ObjectBaseTreeNodeEx GetNodeFromPath(string path)
        {
            // A path that is blank after trimming finds nothing. A non-null path is required.
            path = path.Trim();
            if (0 == path.Length)
            {
                return null;
            }

            ObjectBaseTreeNodeEx findStartNode = null;

            foreach (ObjectBaseTreeNodeEx rootIndexNode in Nodes)
            {
                if (null != rootIndexNode && null != rootIndexNode.ObjectBase)
                {
                    string possibleStart = rootIndexNode.ObjectBase.Path;
                    if (path == possibleStart)
                    {
                        // An exact match leaves an empty remainder to look up below the root node.
                        path = string.Empty;
                        findStartNode = rootIndexNode;
                        break;
                    }

                    // A prefix match is accepted only if the start path is followed by the path
                    // separator in the given path; the separator is then skipped. For example,
                    // a root path "A" with the given path "A\B" leaves "B" to look up below that
                    // root, while "AB\C" does not match it.
                    if (0 != possibleStart.Length && possibleStart.Length < path.Length && possibleStart + "\\" == path.Substring(0, possibleStart.Length + 1))
                    {
                        path = path.Substring(possibleStart.Length + 1);
                        findStartNode = rootIndexNode;
                        break;
                    }
                }
            }

            if (null != findStartNode)
            {
                ObjectBase item = findStartNode.ObjectBase.GetItem(path);
                if (null != item)
                {
                    return GetNodeByKey(item.Key.ToString()) as ObjectBaseTreeNodeEx;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns whether the specifed node is checkable or not.
        /// </summary>
        /// <param name="node">The node to check.</param>
        /// <returns><c>true</c> the node is checkable, <c>false</c> otherwise.</returns>
        public bool IsCheckableNode(UltraTreeNode node)
        {
            return node is ObjectBaseTreeNodeEx objectBaseNode && null != objectBaseNode.ObjectBase
                && IsCheckableType(objectBaseNode.ObjectBase.GetType());
        }

        /// <summary>
        /// Paste the object bases.
        /// </summary>
        public void PasteObjectBases()
        {
            ClipboardEx clipboard = ClipboardEx.LoadFromClipboard(typeof(ObjectBaseClipboardData));
            if (null != clipboard)
            {
                ObjectBaseClipboardData objectBaseClipboardData = clipboard.Data as ObjectBaseClipboardData;

                if (null != objectBaseClipboardData)
                {
                    ObjectBaseTreeNodeEx node;
                    if (null != (node = ActiveNode as ObjectBaseTreeNodeEx) && null != node.ObjectBase)
                    {
                        ObjectBase activeItem = node.ObjectBase;
                        List<string> newKeys = new List<string>();

                        BeginUpdate();

                        skipReload = true;

                        ObjectBaseTreeNodeEx reloadNode = GetReloadNode(node);

                        try
                        {
                            activeItem.MergeItemsCollisionDetected += new ObjectBase.MergeItemsCollisionDetectedHandler(ObjectBase_MergeItemsCollisionDetected);
                            activeItem.ItemAdded += (sender, de) => {
                                if (ItemAffectedType.Item == de.AffectedType && null != de.Item)
                                {
                                    newKeys.Add(de.Item.Key.ToString());
                                }
                            };

                            // A paste from a cut asks about clashes (None). A paste from a copy
                            // renames on a name clash.
                            CollisionSolution collisionSolution = clipboard.IsCopy ? CollisionSolution.Rename : CollisionSolution.None;
                            activeItem.MergeItems(objectBaseClipboardData.Items, ref collisionSolution, false);
                        }
                        finally
                        {
                            activeItem.MergeItemsCollisionDetected -= new ObjectBase.MergeItemsCollisionDetectedHandler(ObjectBase_MergeItemsCollisionDetected);

                            skipReload = false;

                            // GetReloadNode returns null by default, and a null node makes this a
                            // full reload.
                            Reload(reloadNode);

                            SelectNodes(newKeys, true, true);

                            // Check new nodes if in check-able mode
                            if (null != CheckableType)
                            {
                                CheckNodes(newKeys, false);
                            }

                            // PasteCompleted is raised before EndUpdate, while the tree is still
                            // in update mode.
                            OnPasteCompleted(clipboard.IsCopy);

                            EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets <see cref="CheckableAllowCheckableItemsToHaveDescendents"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableAllowCheckableItemsToHaveDescendents()
        {
            CheckableAllowCheckableItemsToHaveDescendents = true;
        }

        /// <summary>
        /// Resets <see cref="CheckableAllowSubclassTypes"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableAllowSubclassTypes()
        {
            CheckableAllowSubclassTypes = false;
        }

        /// <summary>
        /// Resets <see cref="CheckableAllowUncheckableNodes"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableAllowUncheckableNodes()
        {
            CheckableAllowUncheckableNodes = false;
        }

        /// <summary>
        /// Resets <see cref="CheckableGroupChecking"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableGroupChecking()
        {
            CheckableGroupChecking = true;
        }

        /// <summary>
        /// Resets <see cref="CheckableGroupTypes"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableGroupTypes()
        {
            // When the collection exists it is cleared in place. Clear does not reload the tree;
            // only the else branch goes through the setter and reloads.
            if (null != CheckableGroupTypes)
                CheckableGroupTypes.Clear();
            else
                CheckableGroupTypes = new TypeCollection();
        }

        /// <summary>
        /// Resets <see cref="CheckableIncludeAllCheckedItems"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableIncludeAllCheckedItems()
        {
            CheckableIncludeAllCheckedItems = false;
        }

        /// <summary>
        /// Resets <see cref="CheckableSingleSelect"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableSingleSelect()
        {
            CheckableSingleSelect = false;
        }

        /// <summary>
        /// Resets <see cref="CheckableType"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCheckableType()
        {
            CheckableType = null;
        }

        /// <summary>
        /// Resets <see cref="FilterItems"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetFilterItems()
        {
            // Clearing in place does not reload the tree; only the else branch goes through the
            // setter and reloads.
            if (null != FilterItems)
                FilterItems.Clear();
            else
                FilterItems = new ObjectBaseCollection();
        }

        /// <summary>
        /// Resets <see cref="FilterTypes"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetFilterTypes()
        {
            if (null != FilterTypes)
                FilterTypes.Clear();
            else
                FilterTypes = new TypeCollection();
        }

        /// <summary>
        /// Resets <see cref="InvisibleItems"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetInvisibleItems()
        {
            if (null != InvisibleItems)
                InvisibleItems.Clear();
            else
                InvisibleItems = new ObjectBaseCollection();
        }

        /// <summary>
        /// Resets <see cref="InvisibleTypes"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetInvisibleTypes()
        {
            if (null != InvisibleTypes)
                InvisibleTypes.Clear();
            else
                InvisibleTypes = new TypeCollection();
        }

        /// <summary>
        /// Resets <see cref="RootItem"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetRootItem()
        {
            RootItem = null;
        }

        /// <summary>
        /// Resets <see cref="StoreManager"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetStoreManager()
        {
            StoreManager = null;
        }

        /// <summary>
        /// Resets <see cref="UseStoreManager"/> to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetUseStoreManager()
        {
            UseStoreManager = true;
        }

        /// <summary>
        /// Selects node using names path given.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns><c>true</c> if the node is found, <c>false</c> otherwise.</returns>
        public bool SelectFromPath(string path)
        {
            ObjectBaseTreeNodeEx node = GetNodeFromPath(path);
            if (null != node)
            {
                node.Selected = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the node's check-able check if it is a check-able type.
        /// </summary>
        /// <param name="node">The node to set the check-able check.</param>
        public void SetCheckableCheck(ObjectBaseTreeNodeEx node)
        {
            if (null != node && null != node.ObjectBase && IsCheckableType(node.ObjectBase.GetType()))
            {
                UltraTreeNode parentNode = node.Parent;
                if (null != parentNode)
                {
                    // The node copies a checked parent. An Indeterminate parent also gives
                    // Checked, and only an Unchecked parent gives Unchecked.
                    node.CheckedState = CheckState.Unchecked == parentNode.CheckedState ? CheckState.Unchecked : CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableAllowCheckableItemsToHaveDescendents"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableAllowCheckableItemsToHaveDescendents()
        {
            return !CheckableAllowCheckableItemsToHaveDescendents;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableAllowSubclassTypes"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableAllowSubclassTypes()
        {
            return CheckableAllowSubclassTypes;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableAllowUncheckableNodes"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableAllowUncheckableNodes()
        {
            return CheckableAllowUncheckableNodes;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableGroupChecking"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableGroupChecking()
        {
            return !CheckableGroupChecking;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableGroupTypes"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableGroupTypes()
        {
            // A null collection also counts as a change from the default empty collection.
            return null == CheckableGroupTypes || CheckableGroupTypes.Count != 0;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableIncludeAllCheckedItems"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableIncludeAllCheckedItems()
        {
            return CheckableIncludeAllCheckedItems;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableSingleSelect"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableSingleSelect()
        {
            return CheckableSingleSelect;
        }

        /// <summary>
        /// Determines whether the <see cref="CheckableType"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeCheckableType()
        {
            return null != CheckableType;
        }

        /// <summary>
        /// Determines whether the <see cref="FilterItems"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeFilterItems()
        {
            return null == FilterItems || FilterItems.Count != 0;
        }

        /// <summary>
        /// Determines whether the <see cref="FilterTypes"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeFilterTypes()
        {
            return null == FilterTypes || FilterTypes.Count != 0;
        }

        /// <summary>
        /// Determines whether the <see cref="InvisibleItems"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeInvisibleItems()
        {
            return null == InvisibleItems || InvisibleItems.Count != 0;
        }

        /// <summary>
        /// Determines whether the <see cref="InvisibleTypes"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeInvisibleTypes()
        {
            return null == InvisibleTypes || InvisibleTypes.Count != 0;
        }

        /// <summary>
        /// Determines whether the <see cref="RootItem"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; othwerise, <c>false</c>.</returns>
        public bool ShouldSerializeRootItem()
        {
            return null != RootItem;
        }

        /// <summary>
        /// Determines whether the <see cref="StoreManager"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; otherwise, <c>false</c>.</returns>
        public bool ShouldSerializeStoreManager()
        {
            return null != StoreManager;
        }

        /// <summary>
        /// Determines whether the <see cref="UseStoreManager"/> property should be serialized.
        /// </summary>
        /// <returns><c>true</c> if the property value has changed from its default; otherwise, <c>false</c>.</returns>
        public bool ShouldSerializeUseStoreManager()
        {
            return !UseStoreManager;
        }

        /// <summary>
        /// Unechecks node using names path given.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns><c>true</c> if the node is found, <c>false</c> otherwise.</returns>
        public bool UncheckFromPath(string path)
        {
            ObjectBaseTreeNodeEx node = GetNodeFromPath(path);
            if (null != node)
            {
                node.CheckedState = CheckState.Unchecked;
                return true;
            }

            return false;
        }

        #endregion

        #region Methods - Protected

        /// <summary>
        /// Gets check-able tree items from the tree.
        /// </summary>
        /// <param name="node">The current node.</param>
        /// <param name="checkableItems">The check-able items collection.</param>
        protected void GetCheckableItems(ObjectBaseTreeNodeEx node, ObjectBaseCollection checkableItems)
        {
            if (null != node && null != node.ObjectBase)
            {
                // With CheckableIncludeAllCheckedItems set, checked container nodes are returned
                // as well as checkable ones. Children are always visited, even under an unchecked
                // node.
                if (CheckState.Checked == node.CheckedState && (CheckableIncludeAllCheckedItems || IsCheckableType(node.ObjectBase.GetType())))
                {
                    checkableItems.Add(node.ObjectBase);
                }

                foreach (ObjectBaseTreeNodeEx subNode in node.Nodes)
                {
                    GetCheckableItems(subNode, checkableItems);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="ClipboardEx"/> instance loaded with the selected nodes.
        /// </summary>
        /// <returns>A <see cref="ClipboardEx"/> instance loaded with the selected nodes.</returns>
        protected ClipboardEx GetClipboardExFromSelectedNodes()
        {
            ClipboardEx clipboard = null;
            if (0 != SelectedNodes.Count)
            {
                ObjectBaseClipboardData objectBaseClipboardData = new ObjectBaseClipboardData();

                SelectedNodesCollection selectedNodes = SelectedNodes;
                if (null != selectedNodes && 0 != selectedNodes.Count)
                {
                    selectedNodes.SortByPosition();
                }

                // An empty selection gives null, so callers do nothing.
                foreach (ObjectBaseTreeNodeEx node in selectedNodes)
                {
                    objectBaseClipboardData.AddNode(node);
                }

                clipboard = new ClipboardEx
                {
                    Data = objectBaseClipboardData
                };
            }

            return clipboard;
        }

        /// <summary>
        /// Gets a <see cref="ClipboardEx"/> instance loaded with the specifed nodes.
        /// </summary>
        /// <param name="nodes">The nodes with which the returned clipboard will be loaded.</param>
        /// <returns>A <see cref="ClipboardEx"/> instance loaded with the specifed nodes.</returns>
        protected ClipboardEx GetClipboardExFromNodes(List<ObjectBaseTreeNodeEx> nodes)
        {
            ClipboardEx clipboard = null;
            // A non-null list is required. An empty list gives null.
            if (nodes.Count != 0)
            {
                ObjectBaseClipboardData objectBaseClipboardData = new ObjectBaseClipboardData();

                foreach (ObjectBaseTreeNodeEx node in nodes)
                {
                    objectBaseClipboardData.AddNode(node);
                }

                clipboard = new ClipboardEx
                {
                    Data = objectBaseClipboardData
                };
            }

            return clipboard;
        }

        /// <summary>
        /// Process an internal drag and drop.
        /// </summary>
        /// <param name="selectedNodes">The selected nodes.</param>
        /// <param name="dropItem">The drop item.</param>
        /// <param name="prepareForDragDrop">Stage of drop?</param>
        /// <param name="refreshOnly">Is it a refresh?</param>
        /// <param name="dragDropEffect">The drag drop effect enumeration.</param>
        /// <returns>The result.</returns>
        protected bool InternalOnDragDrop_SCC(SelectedNodesCollection selectedNodes, ObjectBase dropItem, bool prepareForDragDrop, bool refreshOnly, DragDropEffects dragDropEffect)
        {
            // Any exception thrown by a handler is logged and treated as a veto, returning false.
            // When no handler is attached, the drop always goes ahead.
            try
            {
                if (null != InternalOnDragDrop_SCCInvoked)
                {
                    ObjectBaseTreeExDragDropEventArgs e = new ObjectBaseTreeExDragDropEventArgs(selectedNodes, dropItem, prepareForDragDrop)
                    {
                        RefreshOnly = refreshOnly,
                        DragDropEffect = dragDropEffect
                    };

                    InternalOnDragDrop_SCCInvoked(this, e);

                    return e.OK;
                }

                return true;
            }
            catch (Exception exception)
            {
                Lawg.StdExceptionProcessing("Error occurred while processing drop event.", this, Log, exception);
                return false;
            }
        }

        /// <summary>
        /// Returns whether the <see cref="CheckableType"/> or sub class types is the specified type given.
        /// </summary>
        /// <param name="type">The type to check against the <see cref="CheckableType"/> or sub class types.</param>
        /// <returns><c>true</c> the type given matches the <see cref="CheckableType"/>, or <c>CheckableAllowSubclassTypes</c> is <c>true</c>
        /// and part of the object is a sub-class type, <c>false</c> otherwise.</returns>
        protected bool IsCheckableType(Type type)
        {
            // An exact type match always counts. A subclass counts only when
            // CheckableAllowSubclassTypes is set. A null CheckableType matches no non-null type.
            return type == CheckableType || (CheckableAllowSubclassTypes && type.IsSubclassOf(CheckableType));
        }

        /// <summary>
        /// Updates all check-able node states.
        /// </summary>
        protected void UpdateCheckableChecks()
        {
            if (null != CheckableType)
            {
                // This cast assumes every root node is an ObjectBaseTreeNodeEx, which holds for
                // nodes built by AddNodeFromObjectBase.
                foreach (ObjectBaseTreeNodeEx node in Nodes)
                {
                    UpdateCheckableCheck(node);
                }
            }
        }

        /// <summary>
        /// Updates all check-able node states.
        /// </summary>
        /// <param name="node">The node to update.</param>
        /// <returns>The node state.</returns>
        protected CheckState UpdateCheckableCheck(ObjectBaseTreeNodeEx node)
        {
            // Return check state of check-able node
            if (null == CheckableType || IsCheckableType(node.ObjectBase.GetType()))
            {
                return node.CheckedState;
            }

            // Get check state from sub nodes
            bool setCheckState = true;
            CheckState newCheckState = CheckState.Checked;
            // Every child is visited before the result is used, so each nested container gets
            // updated even after Indeterminate is already known.
            if (0 != node.Nodes.Count)
            {
                foreach (ObjectBaseTreeNodeEx subNode in node.Nodes)
                {
                    CheckState subNodeCheckState = UpdateCheckableCheck(subNode);

                    if (setCheckState)
                    {
                        newCheckState = subNodeCheckState;
                        setCheckState = false;
                    }
                    else if (newCheckState != subNodeCheckState)
                    {
                        newCheckState = CheckState.Indeterminate;
                    }
                }

                node.CheckedState = newCheckState;
            }
            else
            {
                newCheckState = node.CheckedState;
            }

            return newCheckState;
        }

        /// <summary>
        /// Raises the <see cref="PasteCompleted"/> event.
        /// </summary>
        /// <param name="isCopy">Whether the pasted items were copied rather than cut.</param>
        protected void OnPasteCompleted(bool isCopy)
        {
            PasteCompleted?.Invoke(this, new SingleEventArgs<bool>(isCopy));
        }

        #endregion

        #region Event Handlers - Control

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #region Event Handlers - ObjectBase

        // Collision of item to place in condition item
        private delegate void ObjectBase_MergeItemsCollisionDetectedDelegate(object sender, MergeItemsCollisionDetectedEventArgs e);

        /// <summary>
        /// Answers a name or key clash raised while items are merged into a target during drop or
        /// paste. It shows a question box and writes the user's choice back into
        /// e.CollisionSolution, which the merge code reads when the handler returns.
        /// </summary>
        private void ObjectBase_MergeItemsCollisionDetected(object sender, MergeItemsCollisionDetectedEventArgs e)
        {
            // Merges can raise this event off the UI thread. The call is marshalled to the
            // control's thread and waits there through EndInvoke, so the merge only goes on once a
            // solution has been set.
            if (InvokeRequired)
            {
                IAsyncResult asyncResult = BeginInvoke(new ObjectBase_MergeItemsCollisionDetectedDelegate(ObjectBase_MergeItemsCollisionDetected), sender, e);
                EndInvoke(asyncResult);
                return;
            }

            // A non-null but empty array of valid child types means the source item can have no
            // children. In that case the replace text warns that items below the existing one will
            // be lost.
            bool isValidParentType = true;
            Type[] validChildTypes = e.SourceItem.GetValidChildTypes();
            if (null != validChildTypes)
            {
                if (validChildTypes.Length == 0)
                {
                    // Valid child types, but the length is 0, so no valid child types exist
                    isValidParentType = false;
                }
            }
            // An item counts as a group only if it has children and wants its children merged. The
            // Yes to All button is offered only when both source and target are groups.
            bool sourceItemIsGroup = 0 != e.SourceItem.Items.Count && e.SourceItem.ShouldMergeItems;
            bool targetItemIsGroup = 0 != e.TargetItem.Items.Count && e.TargetItem.ShouldMergeItems;

            Type type = e.TargetItem.GetType();
            MessageBoxEx messageBox = MessageBoxExManager.CreateMessageBox("CollisionSolution");
            messageBox.Caption = string.Format("Confirm {0} Replace", TypeEx.GetDescription(type));
            if (e.CollisionType == CollisionType.Name)
            {
                if (sourceItemIsGroup && targetItemIsGroup)
                {
                    messageBox.Text = string.Format("{0} {1} with the name '{2}' already exists.\n\nIf the items in the existing {1} have the same name as items in the {1} you are moving or copying, they will be replaced. Do you sill want to move or copy the {1}?",
                        TypeEx.GetDescriptionPrefix(type), TypeEx.GetDescription(type), e.TargetItem.Name);
                }
                else if (!isValidParentType && targetItemIsGroup)
                {
                    messageBox.Text = string.Format("{0} {1} with the name '{2}' already exists. Would you like to replace the existing {1}?\n\nAny items below the existing {1} will be lost.",
                        TypeEx.GetDescriptionPrefix(type), TypeEx.GetDescription(type), e.TargetItem.Name);
                }
                else
                {
                    messageBox.Text = string.Format("{0} {1} with the name '{2}' already exists. Would you like to replace the existing {1}?",
                        TypeEx.GetDescriptionPrefix(type), TypeEx.GetDescription(type), e.TargetItem.Name);
                }
            }
            else
            {
                string possibleName = e.TargetItem.ToString();
                if (possibleName.Length != 0)
                {
                    messageBox.Text = string.Format("The {0} '{1}' already exists. Would you like to replace the existing {0}?",
                        TypeEx.GetDescription(type), possibleName);
                }
                else
                {
                    messageBox.Text = string.Format("The {0} already exists. Would you like to replace the existing {0}?", TypeEx.GetDescription(type));
                }

                // A clash that is not about names always gets the plain two-button box, because
                // the target is no longer treated as a group.
                targetItemIsGroup = false;
            }

            MessageBoxExButton yesButton = new MessageBoxExButton { Text = "&Yes", Value = "Yes" };
            MessageBoxExButton yesToAllButton = new MessageBoxExButton { Text = "Yes to &All", Value = "Yes to All" };
            MessageBoxExButton noButton = new MessageBoxExButton { Text = "&No", Value = "No" };
            MessageBoxExButton cancelButton = new MessageBoxExButton { Text = "&Cancel", Value = "Cancel" };

            if (sourceItemIsGroup && targetItemIsGroup)
            {
                messageBox.AddButton(yesButton);
                messageBox.AddButton(yesToAllButton);
                messageBox.AddButton(noButton);
                messageBox.AddButton(cancelButton);

                // Escape maps to Cancel in the four-button box and to No in the two-button box.
                cancelButton.IsCancelButton = true;
            }
            else
            {
                messageBox.AddButton(yesButton);
                messageBox.AddButton(noButton);

                noButton.IsCancelButton = true;
            }

            messageBox.Icon = MessageBoxExIcon.Question;
            messageBox.Font = new Font("Tahoma", 8.0f);
            string result = messageBox.Show(this);
            // The box is registered by name in the manager, so it is removed after each prompt and
            // the next clash creates a fresh one.
            MessageBoxExManager.DeleteMessageBox("CollisionSolution");
            // Yes to all
            if ("Yes to All" == result)
            {
                e.CollisionSolution = CollisionSolution.OverwriteAll;
            }
            // Yes
            else if ("Yes" == result)
            {
                e.CollisionSolution = CollisionSolution.Overwrite;
            }
            // No
            else if ("No" == result)
            {
                e.CollisionSolution = CollisionSolution.Skip;
            }
            // Cancel and escape
            else
            {
                e.CollisionSolution = CollisionSolution.Cancel;
            }
        }

        #endregion

    }
}
