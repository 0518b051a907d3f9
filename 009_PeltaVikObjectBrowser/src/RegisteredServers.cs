/*
 * Builds the root nodes for registered servers from the local registered-servers file store.
 * RegisteredServers reloads the store and adds one RegisteredServerGroup node for each of six
 * built-in root groups. RegisteredServers2005 works only inside the Database Engine root group: it
 * lists that group's folders and servers as children, and its AddServer and AddGroup create SMO
 * objects there and append matching nodes to Items. Both reload the store before listing so the
 * tree reflects its current contents.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.RegisteredServers;
using PeltaVik.ConnectionProperties;

namespace
									PeltaVik.ObjectBrowser.MsSql
{
    public class RegisteredServers : RegisteredServersBase
    {
        protected override void InternalLoadDynamicItems()
        {
            // Reload comes first so the LocalFileStore group properties read below come from the
            // refreshed store.
            Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.ReloadLocalFileStore();
            Items.Add(new RegisteredServerGroup(Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.LocalFileStore.AnalysisServicesServerGroup, false));
            Items.Add(new RegisteredServerGroup(Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.LocalFileStore.CentralManagementServerGroup, false));
            Items.Add(new RegisteredServerGroup(Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.LocalFileStore.DatabaseEngineServerGroup, false));
            Items.Add(new RegisteredServerGroup(Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.LocalFileStore.IntegrationServicesServerGroup, false));
            Items.Add(new RegisteredServerGroup(Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.LocalFileStore.ReportingServicesServerGroup, false));
            Items.Add(new RegisteredServerGroup(Microsoft.SqlServer.Management.RegisteredServers.RegisteredServersStore.LocalFileStore.SqlServerCompactEditionServerGroup, false));
        }
    }

    public class RegisteredServers2005 : RegisteredServersBase
    {
        /// <summary>
        /// Follows the same steps as RegisteredServerGroup2005.AddServer except for the parent
        /// group: the registration is named after DataSource, the login and password are persisted,
        /// and Create runs before the node is added to Items.
        /// </summary>
        public override Server AddServer(SqlConnectionProperties connectionProperties)
        {
            // Registers the server directly under the root Database Engine group rather than inside
            // a folder.
            RegisteredServer smoServer = new RegisteredServer(RegisteredServersStore.LocalFileStore.DatabaseEngineServerGroup, connectionProperties.DataSource);
            smoServer.ServerName = connectionProperties.DataSource;
            smoServer.ConnectionString = connectionProperties.ConnectionString;
            smoServer.CredentialPersistenceType = CredentialPersistenceType.PersistLoginNameAndPassword;

            smoServer.Create();

            Server server = new Server(smoServer, true);
            Items.Add(server);
            return server;
        }

        public override RegisteredServersBase AddGroup(String name, String description)
        {
            // The new folder is created at the root of the Database Engine group, the same level
            // that InternalLoadDynamicItems lists.
            ServerGroup group = new ServerGroup(RegisteredServersStore.LocalFileStore.DatabaseEngineServerGroup, name);

            if (group != null)
            {
                group.Description = description;
            
                // Create writes the folder to the store; if it throws, no node is added and
                // nothing is returned.
                group.Create();

                RegisteredServerGroup2005 folder = new RegisteredServerGroup2005(group);
                Items.Add(folder);
                return folder;
            }

            return null;
        }

        protected override void InternalLoadDynamicItems()
        {
            // Reload before listing so groups and servers added elsewhere show up.
            RegisteredServersStore.ReloadLocalFileStore();

            // Folders are listed before servers, which sets their order in Items.
            foreach (ServerGroup serverGroup in RegisteredServersStore.LocalFileStore.DatabaseEngineServerGroup.ServerGroups)
            {
                Items.Add(new RegisteredServerGroup2005(serverGroup));
            }

            foreach (RegisteredServer server in RegisteredServersStore.LocalFileStore.DatabaseEngineServerGroup.RegisteredServers)
            {
                try
                {
                    // A server whose node constructor throws is skipped so the rest still appear.
                    Items.Add(new Server(server, false));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
