/*
 * Hosts an object-browser tree and turns toolbar commands into changes on the objects behind the
 * selected nodes. The constructor builds the tree around a hidden root and subscribes to
 * connection, password, settings and service-info events. Each command handler first ends any
 * label edit and reads the selection or active node. It then maps the tree nodes to their
 * ObjectBase items, changes those items (copy, cut, paste, delete, new folder, new server,
 * connect), and reloads the affected tree nodes. Afterwards it refreshes the property window and
 * the toolbar through UpdatePropertyWindow and UpdateTools. Tree node keys are the string form of
 * each object's Key, which is how new items are found again after a reload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PeltaVik.Containers;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.ObjectBrowser.UI;
using PeltaVik.Scheduling;
using PeltaVik.ServiceProcess;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Microsoft.SqlServer.MessageBox;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

namespace PeltaVik.Combine
{
    public partial class ObjectBrowserControl : BaseUserControl
    {
        #region Data Members

        private readonly Dictionary<string, bool> serviceManagersAccess = new Dictionary<string, bool>();

        // UI Controls
        private UltraToolbarsManagerEx toolbarsManager;
        private ObjectBrowserTreeEx ultraTree1;

        /// <summary>
        /// Copy of the tree's appearance taken at construction, so Colors256 can restore the full
        /// appearance after a reset for 256-colour mode.
        /// </summary>
        private readonly Infragistics.Win.Appearance OrigAppearance;

        #endregion Data Members

        #region Constructor(s) & Destructor

        public ObjectBrowserControl()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();

            // Hooked up only after InitializeComponent has run, because the toolbars manager field
            // is not set anywhere earlier in this class.
            this.toolbarsManager.BeforeMiniToolbarShown += this.BeforeMiniToolbarShown;

            // Prepare assorted state information.
            OrigAppearance = this.ultraTree1.Appearance.Clone() as Infragistics.Win.Appearance;

            // In design mode the constructor stops here: no root item is assigned and none of the
            // event subscriptions below are made.
            if (DesignMode)
            {
                return;
            }

            // RootObjectBase is registered as an invisible type before a root of that type is
            // assigned below.
            this.ultraTree1.InvisibleTypes.Add(typeof(RootObjectBase));

            // Use the internal sourec object store manager.
            this.ultraTree1.UseStoreManager = false;

            this.ultraTree1.RootItem = new RootObjectBase();

            // These subscriptions go to Server and to the shared settings and service-monitor
            // instances, not to objects owned by this control.
            Server.GlobalIsConnectedChanged += this.Server_GlobalIsConnectedChanged;
            Server.PasswordNeeded += this.Server_PasswordNeeded;

            ObjectBrowserSettings.Instance.SettingsChanged += this.ObjectBrowser_SettingsChanged;
            ServiceMonitor.Instance.ServiceInfoChanged += this.ServiceMonitor_ServiceInfoChanged;
        }

        #endregion Constructor(s) & Destructor

        #region Utilities

        /// <summary>
        /// Registers one non-group entry under node. It returns early for a null entry, a group
        /// entry or a null node, and it adds nothing if an item with the same name already exists.
        /// </summary>
        private static void AddRegisteredServer(CombineServerInfo info, RegisteredServersBase node)
        {
            if (null == info || info.IsGroup || null == node)
            {
                return;
            }

            // Dynamic items are loaded before the name lookup so FindItem sees the existing
            // children; otherwise a server that is already registered could be added a second
            // time.
            if (!node.DynamicItemsLoaded)
            {
                node.LoadDynamicItems();
            }

            // If it is already there, we are done.
            if (null == node.FindItem(info.Name))
            {
                node.AddServer(info.ConnectionProperties);
            }
        }

        /// <summary>
        /// Mirrors a group entry and its whole subtree under node. For example, group A holding
        /// server S and group B first finds or creates A, then calls AddRegisteredServer(S, A) and
        /// AddRegisteredGroup(B, A).
        /// </summary>
        private static void AddRegisteredGroup(CombineServerInfo info, RegisteredServersBase node)
        {
            if (null == info || !info.IsGroup || null == node)
            {
                return;
            }

            if (!node.DynamicItemsLoaded)
            {
                node.LoadDynamicItems();
            }

            // An existing group with the same name is reused, so running this twice merges into
            // the same group rather than creating a duplicate.
            RegisteredServersBase group = node.FindItem(info.Name) as RegisteredServersBase;
            if (null == group)
            {
                try
                {
                    group = node.AddGroup(info.Name, info.Description);
                }
                catch (Exception exc)
                {
                    // If AddGroup throws, the error is logged and group stays null; the recursive
                    // calls below then return at once on the null node, so that group's members
                    // are skipped.
                    Lawg.Error(Log, exc);
                }
            }

            foreach (CombineServerInfo m in info.Items)
            {
                if (m.IsGroup)
                {
                    AddRegisteredGroup(m, group);
                }
                else
                {
                    AddRegisteredServer(m, group);
                }
            }
        }

        #endregion Utilities

        #region Methods

        /// <summary>
        /// Returns false for a disposed control without touching the toolbar. Otherwise it
        /// refreshes through the bool overload with false and reports true.
        /// </summary>
        public override bool UpdateTools()
        {
            if (IsDisposed)
            {
                return false;
            }

            UpdateTools(false);

            return true;
        }

        #endregion Methods

        #region Overridden Methods

        protected override void Colors256(bool is256)
        {
            // In 256-colour mode the tree appearance is reset and alpha blending is turned off on
            // both tree and toolbar, with the VisualStudio2005 toolbar style.
            if (is256)
            {
                this.ultraTree1.Appearance.Reset();
                this.ultraTree1.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;

                this.toolbarsManager.Style = ToolbarStyle.VisualStudio2005;
                this.toolbarsManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Disabled;
            }
            else
            {
                // A clone of the saved appearance is assigned rather than OrigAppearance itself,
                // so the saved copy is kept apart from the object the tree uses and can be reused
                // on each switch back.
                this.ultraTree1.Appearance = this.OrigAppearance.Clone() as Infragistics.Win.Appearance;
                this.ultraTree1.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;

                this.toolbarsManager.Style = ToolbarStyle.Office2003;
                this.toolbarsManager.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            // The property window is refreshed before base.OnEnter raises Enter, so any Enter
            // subscribers run after it has been updated.
            UpdatePropertyWindow(true);

            base.OnEnter(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first; then the CombineServers item under the root is located and
            // its tree node is expanded. The node is looked up by the item's Key as a string.
            base.OnLoad(e);

            RootObjectBase root = this.ultraTree1.RootItem as RootObjectBase;
            if (null != root)
            {
                CombineServers servers = root.FindItem<CombineServers>(false, true);
                if (null != servers)
                {
                    UltraTreeNode node = this.ultraTree1.GetNodeByKey(servers.Key.ToString());
                    if (null != node)
                    {
                        node.Expanded = true;
                    }
                }
            }
        }

        #endregion Overridden Methods

        #region Handlers

        /// <summary>
        /// Called when the base has determined to do an Edit -> Copy action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("editCopy")]
        public void OnEditCopy(ToolClickEventArgs e)
        {
            try
            {
                // A pending label edit is ended first, so the selection and node text are settled
                // before they are copied.
                this.ultraTree1.EndLabelEdit();

                SelectedNodesCollection selectedNodes = this.ultraTree1.SelectedNodes;

                if (null != selectedNodes && 0 != selectedNodes.Count)
                {
                    // Sorting by position puts the clipboard items in tree order rather than in
                    // the order the nodes were selected.
                    selectedNodes.SortByPosition();

                    ServerClipboardData scd = new ServerClipboardData();


                    foreach (UltraTreeNode n in selectedNodes)
                    {
                        scd.AddNode(n as ObjectBrowserTreeNodeEx);
                    }

                    // The clipboard is written only when at least one node produced an item.
                    if (0 < scd.Items.Count)
                    {
                        // IsCopy true marks the data as a copy; OnEditPaste uses this flag to
                        // rename pasted groups whose names clash.
                        ClipboardEx ce = new ClipboardEx();
                        ce.Data = scd;
                        ce.IsCopy = true;
                        ce.SaveToClipboard();
                    }
                }

                // Update the toolbar.
                UpdateTools(true);
            }
            catch (Exception exc)
            {
                Lawg.Error(Log, exc);
            }
        }

        /// <summary>
        /// Called when the base has determined to do an Edit -> Cut action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("editCut")]
        public void OnEditCut(ToolClickEventArgs e)
        {
            try
            {
                this.ultraTree1.EndLabelEdit();

                SelectedNodesCollection selectedNodes = this.ultraTree1.SelectedNodes;

                if (null != selectedNodes && 0 != selectedNodes.Count)
                {
                    selectedNodes.SortByPosition();

                    ServerClipboardData scd = new ServerClipboardData();


                    foreach (UltraTreeNode n in selectedNodes)
                    {
                        scd.AddNode(n as ObjectBrowserTreeNodeEx);
                    }

                    // The selected objects are deleted only after the clipboard has been written,
                    // and only when it received items; a selection that yields nothing is left in
                    // place.
                    if (0 < scd.Items.Count)
                    {
                        ClipboardEx ce = new ClipboardEx();

                        ce.Data = scd;
                        // IsCopy false makes a later paste keep group names as they are, with no
                        // duplicate-name renaming.
                        ce.IsCopy = false;

                        ce.SaveToClipboard();

                        this.ultraTree1.DeleteSelectedSourceObjectBases();
                    }
                }
                // The property window is refreshed because the objects it was showing may have
                // just been deleted.
                UpdatePropertyWindow(true);

                // Update the toolbar.
                UpdateTools(true);
            }
            catch (Exception exc)
            {
                Lawg.Error(Log, exc);
            }
        }

        /// <summary>
        /// Called when the base has determined to do an Edit -> Delete action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("editDelete")]
        public void OnEditDelete(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            // Button1 (Yes) is the default button, so pressing Enter confirms. Nothing is deleted
            // unless Yes is chosen.
            if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(this, "Are you sure you would like to delete the selected items?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
            {
                this.ultraTree1.DeleteSelectedSourceObjectBases();

                UpdatePropertyWindow(true);

                // Update the toolbar.
                UpdateTools(true);
            }
        }

        /// <summary>
        /// Called when the base has determined to do an Edit -> Paste action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("editPaste")]
        public void OnEditPaste(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            // Every early return below leaves the using block, so the wait cursor is disposed on
            // each path.
            using (WaitCursor wc = new WaitCursor())
            {
                ObjectBrowserTreeNodeEx activeNodeEx = this.ultraTree1.ActiveNode as ObjectBrowserTreeNodeEx;
                if (null == activeNodeEx)
                {
                    return;
                }

                SourceObjectBase sourceObject = activeNodeEx.ObjectBase as SourceObjectBase;

                if (null == sourceObject)
                {
                    return;
                }

                CombineServers servers = null;
                // Walks from the paste target up through its parents and stops at the first
                // CombineServers, which may be the target itself. For example, pasting onto a
                // group directly under CombineServers checks the group, then its parent, and stops
                // there. If there is no such ancestor, nothing is pasted.
                for (ObjectBase p = sourceObject; null != p && null == servers; p = p.Parent)
                {
                    servers = p as CombineServers;
                }

                if (null == servers)
                {
                    return;
                }

                ClipboardEx ce = ClipboardEx.LoadFromClipboard(typeof (ServerClipboardData));

                // LoadFromClipboard may return null, or data of another type; either case, or an
                // empty item list, ends the paste with no changes.
                ServerClipboardData scd = ce?.Data as ServerClipboardData;

                if (scd?.Items == null || 0 == scd.Items.Count)
                {
                    return;
                }

                // Updates are suspended on both the servers object and the tree; the nested
                // finally blocks below resume them in reverse order even if a step throws.
                servers.BeginUpdate();

                this.ultraTree1.BeginUpdate();

                try
                {

                    // Collects the keys of the items added to the target during this paste, so
                    // they can be selected once the tree is reloaded.
                    List<string> newKeys = new List<string>();

                    try
                    {
                        sourceObject.ItemAdded += delegate (ObjectBase sender, ItemAffectedEventArgs de)
                            {
                                // Only item additions with a non-null item are recorded; other
                                // kinds of ItemAdded notification are ignored.
                                if (ItemAffectedType.Item == de.AffectedType && null != de.Item)
                                {
                                    newKeys.Add(de.Item.Key.ToString());
                                }
                            };

                        foreach (CombineServerInfo i in scd.Items)
                        {
                            // Each clipboard entry is pasted inside its own try, so one failure
                            // shows a message and the loop goes on to the next entry.
                            try
                            {
                                if (!i.IsGroup)
                                {
                                    // Servers are added as they come, with no duplicate-name
                                    // check; only groups are checked below.
                                    Server ws = i.ToServer();
                                    if (null != ws)
                                    {
                                        sourceObject.Items.Add(ws);
                                    }
                                }
                                else
                                {
                                    CombineGroup fc = i.ToGroup();
                                    if (null != fc)
                                    {
                                        // A name clash is resolved only for copies: a copied group
                                        // gets a unique copy name, while a cut group keeps its
                                        // original name.
                                        if (ce.IsCopy && ValidateResult.DuplicateName == fc.ValidateName(fc.Name, sourceObject))
                                        {
                                            fc.Name = fc.GetUniqueCopyOfName(sourceObject);
                                        }

                                        sourceObject.Items.Add(fc);
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                new ExceptionMessageBox(exc) { Caption = string.Format("Could Not Paste '{0}'", i.DataSource) }
                                    .Show(this);

                                // The message box changes the cursor, so the wait cursor is set
                                // back before the next entry is processed.
                                wc.ResetWaitCursor();
                            }
                        }
                    }
                    finally
                    {
                        // Runs even if the loop throws: the target node is reloaded so the new
                        // children appear, and the nodes whose keys were collected are selected.
                        this.ultraTree1.Reload(activeNodeEx);

                        this.ultraTree1.SelectNodes(newKeys, true, true);
                    }
                }
                finally
                {
                    this.ultraTree1.EndUpdate();

                    servers.EndUpdate();
                }

                UpdatePropertyWindow(true);

                // Update the toolbar.
                UpdateTools(true);
            }
        }

        /// <summary>
        /// Called when the base has determined to do an Edit -> Rename action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("editRename")]
        public void OnEditRename(ToolClickEventArgs e)
        {
            // Renaming needs exactly one selected node; with none or several selected, nothing
            // happens.
            if (1 == this.ultraTree1.SelectedNodes.Count)
            {
                this.ultraTree1.SelectedNodes[0].BeginEdit();
            }
        }

        /// <summary>
        /// Called when the base has determined to do an Edit -> Select All action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("editSelectAll")]
        public void OnEditSelectAll(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            // BeginSelection and EndSelection bracket the changes so the selection is updated as
            // one batch; the finally block makes sure EndSelection runs.
            this.ultraTree1.BeginSelection();

            try
            {
                this.ultraTree1.SelectedNodes.Clear();

                // Selects all siblings of the active node, including the node itself. If there is
                // no active node, or it has no parent, all top-level nodes are selected instead.
                foreach (UltraTreeNode un in (null != this.ultraTree1.ActiveNode?.Parent) ?
                    this.ultraTree1.ActiveNode.Parent.Nodes : this.ultraTree1.Nodes)
                {
                    un.Selected = true;
                }
            }
            finally
            {
                this.ultraTree1.EndSelection();
            }
        }

        /// <summary>
        /// Called when the base has determined to do a File -> New -> New Connection action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("fileNewConnection")]
        public void OnFileNewConnection(ToolClickEventArgs e)
        {
            // If the tree yields database info and this control has focus, a script editor is
            // opened and connected to that database. Otherwise the command is handed to the main
            // form.
            MsSqlDatabaseInfo di = this.ultraTree1.GetFirstDatabaseInfo();

            if (null != di && ContainsFocus)
            {
                SqlScriptChildForm editor = SqlScriptChildForm.Create();
                // The save delegate is set before Connect, so the editor already has its save
                // handler once it is connected.
                editor.saveDocumentDelegate = MainForm.Instance.OnSaveChildScriptFormDoc;

                editor.Connect(di, true);
            }
            else
            {
                MainForm.Instance.OnFileNewConnection(e);
            }
        }

        /// <summary>
        /// Called when the base has determined to do a General -> Folder action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("generalNewFolder")]
        public void OnGeneralNewFolder(ToolClickEventArgs e)
        {
            // The node where to add the folder.
            ObjectBaseTreeNodeEx treeNode = null;

            // The service servers or group where to add the group.
            RegisteredServersBase serversBase = null;

            // The combine-server or -group where to add the group.
            SourceObjectBase sourceObject = null;

            // A target is chosen only when exactly one node is selected. A RegisteredServersBase
            // item takes priority over a CombineServers or CombineGroup item, because it is
            // checked first below.
            if (1 == this.ultraTree1.SelectedNodes.Count)
            {
                treeNode = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx;
                if (null != treeNode)
                {
                    serversBase = treeNode.ObjectBase as RegisteredServersBase;
                    // The cast to SourceObjectBase gives both operands of ?? the same type; the
                    // result is null when the item is neither CombineServers nor CombineGroup.
                    sourceObject = treeNode.ObjectBase as CombineServers ?? (SourceObjectBase)(treeNode.ObjectBase as CombineGroup);
                }
            }

            if (null == serversBase && null == sourceObject)
            {
                return;
            }

            this.ultraTree1.EndLabelEdit();

            NewServerGroupDialog dlg = new NewServerGroupDialog();

            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                try
                {
                    string newKey = string.Empty;

                    if (null != serversBase)
                    {
                        // The selected node was a service object explorer. Create a new group in the tree on the server as well.
                        // Its items are loaded first, as AddRegisteredGroup does, or a later load would list the new group again.
                        if (!serversBase.DynamicItemsLoaded)
                        {
                            serversBase.LoadDynamicItems();
                        }
                        // AddGroup may return null; the ?. then leaves newKey null, and the
                        // IsNullOrEmpty check below skips the tree update.
                        newKey = serversBase.AddGroup(dlg.FolderName, dlg.FolderDescription)?.Key.ToString();
                    }
                    else
                    {
                        // Apparently, the Object Browser tab was selected. Create a new group in the tree.
                        CombineGroup newGroup = new CombineGroup { Name = dlg.FolderName };
                        newGroup.Description = dlg.FolderDescription;

                        // The group is added only when ValidateAsChild returns Valid. Any other
                        // result is shown through its enum description, and newKey stays empty.
                        ValidateResult vr = newGroup.ValidateAsChild(sourceObject);

                        if (ValidateResult.Valid == vr)
                        {
                            sourceObject.Items.Add(newGroup);

                            newKey = newGroup.Key.ToString();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(
                                this,
                                string.Format("Cannot create the folder {0}. {1}", newGroup.Name, EnumEx.GetDescription(vr, null)),
                                "Combine",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1);
                        }
                    }
                    if (!string.IsNullOrEmpty(newKey))
                    {
                        // After a successful add, the parent node is reloaded so the new node
                        // exists, then it is found by key, scrolled into view and made the only
                        // selected node and the active node.
                        this.ultraTree1.Reload(treeNode, false);

                        UltraTreeNode utn = this.ultraTree1.GetNodeByKey(newKey);

                        if (null != utn)
                        {
                            // The new node's expansion indicator is set back to Default.
                            utn.Override.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Default;
                            utn.BringIntoView();
                            this.ultraTree1.SelectedNodes.Clear();
                            utn.Selected = true;
                            this.ultraTree1.ActiveNode = utn;
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any exception from adding or reloading is shown in a message box rather than
                    // passed on to the caller.
                    new ExceptionMessageBox(exc) { Caption = "Could Not Create Folder" }.Show(this);
                }
            }
        }

        /// <summary>
        /// Called when the base has determined to do a Object Browser -> Connect action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("objectBrowserConnect")]
        public void OnObjectBrowserConnect(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Non-server nodes in the selection are skipped; each server is connected
                // separately, so one failure does not stop the others.
                foreach (UltraTreeNode utn in this.ultraTree1.SelectedNodes)
                {
                    ObjectBaseTreeNodeEx obtn = utn as ObjectBaseTreeNodeEx;
                    if (null == obtn)
                    {
                        continue;
                    }

                    Server server = obtn.ObjectBase as Server;
                    if (null == server)
                    {
                        continue;
                    }

                    try
                    {
                        // The failed-connect state is cleared before each attempt and set again in
                        // the catch if Connect throws.
                        server.ResetConnectFailedState();
                        server.Connect(false);
                    }
                    catch (Exception exc)
                    {
                        server.SetConnectFailedState();
                        // The default cursor is shown while the error box is open, then the wait
                        // cursor comes back for the remaining servers.
                        Cursor.Current = Cursors.Default;
                        ExceptionMessageBox emb = new ExceptionMessageBox(exc) { Caption = "Combine" };
                        emb.Show(this);
                        Cursor.Current = Cursors.WaitCursor;
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Called when the base has determined to do an Object Browser -> Disconnect action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("objectBrowserDisconnect")]
        public void OnObjectBrowserDisconnect(ToolClickEventArgs e)
        {
            this.ultraTree1.EndLabelEdit();

            Cursor.Current = Cursors.WaitCursor;

            // The whole loop sits in one try, so an exception from one server's disconnect or
            // reload ends processing of the remaining selected servers.
            try
            {
                foreach (UltraTreeNode utn in this.ultraTree1.SelectedNodes)
                {
                    ObjectBaseTreeNodeEx obtn = utn as ObjectBaseTreeNodeEx;
                    if (null == obtn)
                    {
                        continue;
                    }

                    Server server = obtn.ObjectBase as Server;
                    if (null == server)
                    {
                        continue;
                    }

                    server.Disconnect();

                    // Each server's node is reloaded right after the disconnect so the tree shows
                    // the new state.
                    this.ultraTree1.Reload(obtn);
                }
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                ExceptionMessageBox emb = new ExceptionMessageBox(exc) { Caption = "Combine" };
                emb.Show(this);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Called when the base has determined to do a Object Browser -> New Server action.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("objectBrowserNewServer")]
        public void OnObjectBrowserNewServer(ToolClickEventArgs e)
        {
            // The node where to add the server.
            ObjectBaseTreeNodeEx treeNode = null;

            // The service servers or group where to add the server.
            RegisteredServersBase serversBase = null;

            // The combine-server or -group where to add the server.
            SourceObjectBase sourceObject = null;

            // The target is chosen exactly as in OnGeneralNewFolder: one selected node, with a
            // RegisteredServersBase item taking priority over a CombineServers or CombineGroup
            // item.
            if (1 == this.ultraTree1.SelectedNodes.Count)
            {
                treeNode = this.ultraTree1.SelectedNodes[0] as ObjectBaseTreeNodeEx;
                if (null != treeNode)
                {
                    serversBase = treeNode.ObjectBase as RegisteredServersBase;
                    sourceObject = treeNode.ObjectBase as CombineServers ?? (SourceObjectBase)(treeNode.ObjectBase as CombineGroup);
                }
            }

            if (null == serversBase && null == sourceObject)
            {
                return;
            }

            this.ultraTree1.EndLabelEdit();

            MultiConnectDialog mcd = new MultiConnectDialog();

            if (DialogResult.OK == mcd.ShowDialog(this))
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The dialog can return several connection property sets; each is registered
                    // on its own, and a failure shows a message naming its data source and moves
                    // on to the next.
                    foreach (var cp in mcd.ConnectionPropertiesCollection)
                    {
                        try
                        {
                            if (null != serversBase)
                            {
                                // The selected node was a service object explorer. Register the server as well.
                                // Its items are loaded first, as New Folder does, or a later load would list the server again.
                                if (!serversBase.DynamicItemsLoaded)
                                {
                                    serversBase.LoadDynamicItems();
                                }
                                serversBase.AddServer(cp);
                            }
                            else
                            {
                                // Apparently, the Object Browser tab was selected. Register the server in the tree.
                                sourceObject.Items.Add(new Server(cp, true));
                            }
                        }
                        catch (Exception exc)
                        {
                            Cursor.Current = Cursors.Default;
                            new ExceptionMessageBox(exc) { Caption = "Could Not Register '" + cp.DataSource + "'" }
                                .Show(this);

                            Cursor.Current = Cursors.WaitCursor;
                        }
                    }

                    // treeNode is non-null here, because a target was found only when it was set.
                    // It is reloaded once after all servers are added, then expanded to show them.
                    this.ultraTree1.Reload(treeNode, false);

                    treeNode.Expanded = true;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Called when the base has determined to pause the SQL services.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("objectBrowserPauseSQLServer")]
        public void OnObjectBrowserPauseSqlServer(ToolClickEventArgs e)
        {
            // Both service handlers pass the SqlServer service type to ServiceControl and differ
            // only in the operation, Pause here and Start below.
            ServiceControl(WindowsServiceType.SqlServer, WindowsServiceOperation.Pause);
        }

        /// <summary>
        /// Called when the base has determined to start the SQL services.
        /// </summary>
        /// <param name="e">An event instance.</param>
        [UltraToolHandlerAttribute("objectBrowserStartSQLServer")]
        public void OnObjectBrowserStartSqlServer(ToolClickEventArgs e)
        {
            ServiceControl(WindowsServiceType.SqlServer, WindowsServiceOperation.Start);
        }

        #endregion Handlers
    }
}
