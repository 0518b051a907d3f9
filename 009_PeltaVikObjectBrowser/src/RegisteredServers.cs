using System;
using System.Linq;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.RegisteredServers;
using PeltaVik.ConnectionProperties;
using PeltaVik.Extensions;

namespace
									PeltaVik.ObjectBrowser.MsSql
{
    public class RegisteredServers : RegisteredServersBase
    {
        protected override void InternalLoadDynamicItems()
        {
            // Reloading first makes the six root groups reflect the file store as it is now, not a
            // cached copy.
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
        public override Server AddServer(SqlConnectionProperties connectionProperties)
        {
            // Registers the server directly under the root registrations rather than inside a
            // folder.
            RegisteredServer smoServer = new RegisteredServer(SqlServerRegistrations.RegisteredServers, connectionProperties.DataSource);
            smoServer.ServerInstance = connectionProperties.DataSource;
            smoServer.Login = connectionProperties.UserID;
            smoServer.SecurePassword = connectionProperties.SecurePassword;
            smoServer.LoginSecure = connectionProperties.IntegratedSecurity;

            smoServer.Create();

            Server server = new Server(smoServer, true);
            Items.Add(server);
            return server;
        }

        public override RegisteredServersBase AddGroup(String name, String description)
        {
            ServerGroup group = null;
            // The constructor is looked up by reflection, including non-public ones, because the
            // wanted overload takes a RegSvrCollectionBase and a name.
            var constructors = typeof(ServerGroup).GetConstructors(System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

            // Picks the first constructor whose parameters are exactly (RegSvrCollectionBase,
            // String); if none exists, no group is made.
            var constructorInfo = constructors.Select(lci => new { lci, pis = lci.GetParameters() }).
                    Where(t => t.pis.Length == 2 && typeof(RegSvrCollectionBase) == t.pis[0].ParameterType && typeof(String) == t.pis[1].ParameterType).
                    Select(t => t.lci).FirstOrDefault();

            if (null != constructorInfo)
            {
                group = constructorInfo.Invoke(new Object[] { SqlServerRegistrations.ServerGroups, name }) as ServerGroup;
            }

            if (group != null)
            {
                group.Description = description;
            
                group.Create();

                RegisteredServerGroup2005 folder = new RegisteredServerGroup2005(group);
                Items.Add(folder);
                return folder;
            }

            // Null tells the caller that no group could be built; nothing was created in the
            // store.
            return null;
        }

        protected override void InternalLoadDynamicItems()
        {
            // Refresh before listing so groups and servers added elsewhere show up.
            SqlServerRegistrations.Refresh();

            foreach (ServerGroup serverGroup in SqlServerRegistrations.ServerGroups)
            {
                Items.Add(new RegisteredServerGroup2005(serverGroup));
            }

            foreach (RegisteredServer server in SqlServerRegistrations.RegisteredServers)
            {
                // Servers that fail to wrap are left out rather than aborting the whole list.
                try
                {
                    Items.Add(new Server(server, false));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
