/*
 * Toolbar and menu handlers for the object browser control, plus a routine that loads imported
 * server lists into the browser tree. Each handler carries an UltraToolHandler attribute naming a
 * tool key, and its body forwards fixed arguments to a shared helper: ServiceControl for service
 * start and stop, GenerateScript for script output, and HandleCreateMenu for the create commands.
 * The view handlers act on ultraTree1 and the property window directly. ImportServersData reads
 * two named lists from an imported root, rebuilds the matching top-level nodes of ultraTree1
 * inside a BeginUpdate/EndUpdate pair, and creates either node when the tree lacks it.
 */
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using PeltaVik.UI;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Containers;
using PeltaVik.Packages;
using PeltaVik.Packages.UI;
using PeltaVik.ServiceProcess;
using PeltaVik.ObjectBrowser;


namespace PeltaVik.Combine
{
	public partial class ObjectBrowserControl : BaseUserControl
	{

        /// <summary>
        /// The service handlers pass a WindowsServiceType and WindowsServiceOperation pair to
        /// ServiceControl, which does the work. This file has start handlers for the agent and
        /// full-text search services, and stop handlers for SQL Server, the agent and full-text
        /// search.
        /// </summary>
        [UltraToolHandler("objectBrowserStartSQLServerAgent")]
		public void OnObjectBrowserStartSqlServerAgent(ToolClickEventArgs e)
		{
			// The ToolClickEventArgs argument is not read; the service and the operation come only
			// from the two enum values.
			ServiceControl(WindowsServiceType.SqlServerAgent, WindowsServiceOperation.Start);
		}

        [UltraToolHandler("objectBrowserStartSQLServerFullTextSearch")]
		public void OnObjectBrowserStartSqlServerFullTextSearch(ToolClickEventArgs e)
		{
			ServiceControl(WindowsServiceType.SqlServerFullTextSearch, WindowsServiceOperation.Start);
		}

        [UltraToolHandler("objectBrowserStopSQLServer")]
		public void OnObjectBrowserStopSqlServer(ToolClickEventArgs e)
		{
			ServiceControl(WindowsServiceType.SqlServer, WindowsServiceOperation.Stop);
		}

        [UltraToolHandler("objectBrowserStopSQLServerAgent")]
		public void OnObjectBrowserStopSqlServerAgent(ToolClickEventArgs e)
		{
			ServiceControl(WindowsServiceType.SqlServerAgent, WindowsServiceOperation.Stop);
		}

        [UltraToolHandler("objectBrowserStopSQLServerFullTextSearch")]
		public void OnObjectBrowserStopSqlServerFullTextSearch(ToolClickEventArgs e)
		{
			ServiceControl(WindowsServiceType.SqlServerFullTextSearch, WindowsServiceOperation.Stop);
		}


        /// <summary>
        /// The script handlers cover every pairing of six ScriptType values (Create, Delete, Drop,
        /// Execute, Insert, Select, Update minus none: seven in all) with five output targets. Each
        /// is a one-line call to GenerateScript, so a new target needs one handler per script type.
        /// </summary>
        [UltraToolHandler("scriptCreateToClipboard")]
		public void OnScriptCreateToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Create, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptCreateToCurrentWindow")]
		public void OnScriptCreateToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Create, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptCreateToFile")]
		public void OnScriptCreateToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Create, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptCreateToNewConnection")]
		public void OnScriptCreateToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Create, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptCreateToNewWindow")]
		public void OnScriptCreateToNewWindow(ToolClickEventArgs e)
		{
			// Tool keys ending in "NewWindow" pass ScriptOutputType.NewFile, not a separate window
			// value. The same mapping is used by every script type below.
			GenerateScript(ScriptType.Create, ScriptOutputType.NewFile);
		}

        [UltraToolHandler("scriptDeleteToClipboard")]
		public void OnScriptDeleteToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Delete, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptDeleteToCurrentWindow")]
		public void OnScriptDeleteToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Delete, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptDeleteToFile")]
		public void OnScriptDeleteToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Delete, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptDeleteToNewConnection")]
		public void OnScriptDeleteToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Delete, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptDeleteToNewWindow")]
		public void OnScriptDeleteToNewWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Delete, ScriptOutputType.NewFile);
		}

        [UltraToolHandler("scriptDropToClipboard")]
		public void OnScriptDropToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Drop, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptDropToCurrentWindow")]
		public void OnScriptDropToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Drop, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptDropToFile")]
		public void OnScriptDropToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Drop, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptDropToNewConnection")]
		public void OnScriptDropToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Drop, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptDropToNewWindow")]
		public void OnScriptDropToNewWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Drop, ScriptOutputType.NewFile);
		}

        [UltraToolHandler("scriptExecuteToClipboard")]
		public void OnScriptExecuteToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Execute, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptExecuteToCurrentWindow")]
		public void OnScriptExecuteToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Execute, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptExecuteToFile")]
		public void OnScriptExecuteToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Execute, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptExecuteToNewConnection")]
		public void OnScriptExecuteToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Execute, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptExecuteToNewWindow")]
		public void OnScriptExecuteToNewWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Execute, ScriptOutputType.NewFile);
		}

        [UltraToolHandler("scriptInsertToClipboard")]
		public void OnScriptInsertToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Insert, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptInsertToCurrentWindow")]
		public void OnScriptInsertToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Insert, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptInsertToFile")]
		public void OnScriptInsertToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Insert, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptInsertToNewConnection")]
		public void OnScriptInsertToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Insert, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptInsertToNewWindow")]
		public void OnScriptInsertToNewWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Insert, ScriptOutputType.NewFile);
		}

        [UltraToolHandler("scriptSelectToClipboard")]
		public void OnScriptSelectToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Select, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptSelectToCurrentWindow")]
		public void OnScriptSelectToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Select, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptSelectToFile")]
		public void OnScriptSelectToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Select, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptSelectToNewConnection")]
		public void OnScriptSelectToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Select, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptSelectToNewWindow")]
		public void OnScriptSelectToNewWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Select, ScriptOutputType.NewFile);
		}

        [UltraToolHandler("scriptUpdateToClipboard")]
		public void OnScriptUpdateToClipboard(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Update, ScriptOutputType.Clipboard);
		}

        [UltraToolHandler("scriptUpdateToCurrentWindow")]
		public void OnScriptUpdateToCurrentWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Update, ScriptOutputType.CurrentWindow);
		}

        [UltraToolHandler("scriptUpdateToFile")]
		public void OnScriptUpdateToFile(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Update, ScriptOutputType.File);
		}

        [UltraToolHandler("scriptUpdateToNewConnection")]
		public void OnScriptUpdateToNewConnection(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Update, ScriptOutputType.NewConnection);
		}

        [UltraToolHandler("scriptUpdateToNewWindow")]
		public void OnScriptUpdateToNewWindow(ToolClickEventArgs e)
		{
			GenerateScript(ScriptType.Update, ScriptOutputType.NewFile);
		}


        [UltraToolHandler("viewPropertiesWindow")]
		public void OnViewPropertiesWindow(ToolClickEventArgs e)
		{
			// Ends any label edit still open in the tree before the property window is shown.
			ultraTree1.EndLabelEdit();
			// The property manager is reached through its shared Instance, so this handler does
			// not own or create the window.
			PeltaVik.UI.PropertyMgr.Instance.Show();
		}

        [UltraToolHandler("viewRefresh")]
		public void OnViewRefresh(ToolClickEventArgs e)
		{
			// Only the selected nodes are refreshed, not the whole tree.
			ultraTree1.RefreshSelectedNodes();
			// Runs after the refresh so the property window shows the reloaded state of the
			// selected nodes; the true argument is passed through to UpdatePropertyWindow.
			UpdatePropertyWindow(true);
		}



        /// <summary>
        /// All create handlers have the same body and hand e.Tool to HandleCreateMenu. The clicked
        /// tool is the only thing that tells them apart, so HandleCreateMenu must pick the object
        /// kind from the tool it receives.
        /// </summary>
        [UltraToolHandler("createAssembly")]
		public void CreateAssembly(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createCertificate")]
		public void CreateCertificate(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createDatabaseOnonefilegroup")]
		public void CreateDatabaseOnonefilegroup(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createDatabaseOnmultiplefilegroups")]
		public void CreateDatabaseOnmultiplefilegroups(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTriggerDBTrigger")]
		public void CreateTriggerDbTrigger(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createDefaultUserDefinedDefault")]
		public void CreateDefaultUserDefinedDefault(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createInlineTableFunction")]
		public void CreateInlineTableFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createMultistatementTableFunction")]
		public void CreateMultistatementTableFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createScalarFunction")]
		public void CreateScalarFunction(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createLinkedServer")]
		public void CreateLinkedServer(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createLoginWindowslogin")]
		public void CreateLoginWindowslogin(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createLoginSQLLogin")]
		public void CreateLoginSqlLogin(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createRole")]
		public void CreateRole(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createRule")]
		public void CreateRule(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createCreateStoredProcedure")]
		public void CreateCreateStoredProcedure(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createSynonym")]
		public void CreateSynonym(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createCreateTable")]
		public void CreateCreateTable(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTableAddprimaryKey")]
		public void CreateTableAddprimaryKey(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTableAddForeignKey")]
		public void CreateTableAddForeignKey(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTableAddColumns")]
		public void CreateTableAddColumns(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTableAddCheckConstraint")]
		public void CreateTableAddCheckConstraint(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTableAddDefaultConstraint")]
		public void CreateTableAddDefaultConstraint(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTableAddUniqueConstraint")]
		public void CreateTableAddUniqueConstraint(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createUser")]
		public void CreateUser(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createTypeUserdefinedDataType")]
		public void CreateTypeUserdefinedDataType(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createViewBasicView")]
		public void CreateViewBasicView(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        [UltraToolHandler("createViewIndexedView")]
		public void CreateViewIndexedView(ToolClickEventArgs e)
		{
			HandleCreateMenu(e.Tool);
		}

        /// <summary>
        /// Rebuilds the combine-servers and registered-servers nodes of ultraTree1 from an imported
        /// root. Every item of root must cast to CombineServerInfo, or the cast throws. The root
        /// should hold an entry for each list that is used: if a list's entry is missing, its temp
        /// variable stays null and enumerating its Items throws.
        /// </summary>
        internal void ImportServersData(ObjectBase root)
        {
            // These hold the imported lists found by name in root; they stay null until a match is
            // seen.
            PeltaVik.ObjectBrowser.CombineServerInfo tempCompineServers = null;
            PeltaVik.ObjectBrowser.CombineServerInfo tempRegisteredServers = null;
            // Entries are matched by Name against the short type names of CombineServers and
            // RegisteredServersBase. If two entries share a name, the later one wins. Entries with
            // other names are ignored.
            foreach (ObjectBase Combine in root.Items)
            {
                PeltaVik.ObjectBrowser.CombineServerInfo combine = (PeltaVik.ObjectBrowser.CombineServerInfo)Combine;
                if (typeof(PeltaVik.ObjectBrowser.CombineServers).Name == combine.Name)
                {
                    tempCompineServers = combine;
                }
                else if (typeof(PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase).Name == combine.Name)
                {
                    tempRegisteredServers = combine;
                }
            }

            // These record whether the tree already has each top-level node; a null after the scan
            // means the node must be created below.
            ObjectBase newCompineServers = null;
            ObjectBase newRegisteredServers = null;
            // BeginUpdate and EndUpdate are paired through try/finally, so the tree leaves update
            // mode even if a cast or an add throws.
            ultraTree1.BeginUpdate();
            try
            {
                // Top-level nodes are matched by runtime type here, not by name as in the scan of
                // root above.
                foreach (ObjectBase ob in ultraTree1.RootItem.Items)
                {
                    if (ob is PeltaVik.ObjectBrowser.CombineServers)
                    {
                        newCompineServers = ob;
                        // The existing node is emptied first, so its old children are replaced by
                        // the imported ones rather than merged with them.
                        newCompineServers.Items.Clear();

                        // Each imported entry becomes a group or a server according to IsGroup.
                        // For example, a list holding one group and two servers yields one ToGroup
                        // child and two ToServer children, in the imported order.
                        foreach (ObjectBase combine in tempCompineServers.Items)
                        {
                            PeltaVik.ObjectBrowser.CombineServerInfo cs = (PeltaVik.ObjectBrowser.CombineServerInfo)combine;
                            if (cs.IsGroup)
                            {
                                // ob and newCompineServers refer to the same node here, so adding
                                // to ob.Items fills the node that was just cleared.
                                ob.Items.Add(cs.ToGroup());
                            }
                            else
                            {
                                ob.Items.Add(cs.ToServer());
                            }
                        }
                    }
                    else if (ob is PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase)
                    {
                        newRegisteredServers = ob;
                        newRegisteredServers.Items.Clear();
                        // Dynamic items are loaded after the clear and before the imported
                        // entries, so both end up under the node. The imported groups and servers
                        // are added after the dynamic ones.
                        newRegisteredServers.LoadDynamicItems();
                        foreach (ObjectBase combine in tempRegisteredServers.Items)
                        {
                            PeltaVik.ObjectBrowser.CombineServerInfo cs = (PeltaVik.ObjectBrowser.CombineServerInfo)combine;
                            if (cs.IsGroup)
                            {
                                // Registered entries go through AddRegisteredGroup and
                                // AddRegisteredServer rather than straight into Items. The node is
                                // passed as its RegisteredServersBase type.
                                AddRegisteredGroup(cs, ob as PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase);
                            }
                            else
                            {
                                AddRegisteredServer(cs, ob as PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase);
                            }
                        }
                       
                    }
                }
                // When the tree had no combine-servers node, a new one is added. The imported
                // combine entries are copied into it, as in the registered-servers case below.
                if (null == newCompineServers)
                {
                    // The new combine node is filled before it is attached to the root. After the
                    // fill it is always added to the tree.
                    newCompineServers = new PeltaVik.ObjectBrowser.CombineServers();
                    foreach (ObjectBase combine in tempCompineServers.Items)
                    {
                        PeltaVik.ObjectBrowser.CombineServerInfo cs = (PeltaVik.ObjectBrowser.CombineServerInfo)combine;
                        if (cs.IsGroup)
                        {
                            newCompineServers.Items.Add(cs.ToGroup());
                        }
                        else
                        {
                            newCompineServers.Items.Add(cs.ToServer());
                        }
                    }
                    // Only a node created here is added to the root; a node found in the tree
                    // during the scan is already attached.
                    ultraTree1.RootItem.Items.Add(newCompineServers);
                }
                if (null == newRegisteredServers)
                {
                    // This new node is filled from the imported list only. LoadDynamicItems is not
                    // called on it, unlike the existing node above.
                    newRegisteredServers = new PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase();
                    foreach (ObjectBase combine in tempRegisteredServers.Items)
                    {
                        PeltaVik.ObjectBrowser.CombineServerInfo cs = (PeltaVik.ObjectBrowser.CombineServerInfo)combine;
                        if (cs.IsGroup)
                        {
                            AddRegisteredGroup(cs, newRegisteredServers as PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase);
                        }
                        else
                        {
                            AddRegisteredServer(cs, newRegisteredServers as PeltaVik.ObjectBrowser.MsSql.RegisteredServersBase);
                        }
                    }

                    // When ShowRegisteredServers is false, the new node is built but not attached
                    // to the tree, so the imported registered servers are not shown.
                    if (ObjectBrowserSettings.Instance.ShowRegisteredServers)
                        ultraTree1.RootItem.Items.Add(newRegisteredServers);
                }
                // Reload runs once, after both nodes have been rebuilt and while updates are still
                // suspended.
                ultraTree1.Reload();
            }
            finally
            {
                // Runs whether the rebuild succeeds or throws, so the tree always leaves update
                // mode.
                ultraTree1.EndUpdate();
            }

        }

	}
}
