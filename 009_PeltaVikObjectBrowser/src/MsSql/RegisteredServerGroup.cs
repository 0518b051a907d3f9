/*
 * Tree node for a server group in SMO's registered-servers store. Its children are the subgroups
 * and registered servers read from that group. AddGroup and AddServer first create the entry in
 * the store and then add a matching node, so the tree follows the store without a reload.
 * Description edits and Delete also write straight to the store. When no group is attached, as
 * after the parameterless constructor or after Delete, Name reads "Invalid Server Group", and
 * Description, Delete and loading do nothing.
 */
using Microsoft.SqlServer.Management.RegisteredServers;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using PeltaVik.ComponentModel;
using PeltaVik.ConnectionProperties;
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class RegisteredServerGroup : RegisteredServersBase
    {
        [XmlIgnore]
        public override string Description
        {
            get
            {
                if (SmoServerGroup == null)
                {
                    return string.Empty;
                }

                return SmoServerGroup.Description;
            }
            set
            {
                if (SmoServerGroup != null)
                {
                    // Alter is called only when the text differs, so setting the same description
                    // writes nothing to the store.
                    if (value != SmoServerGroup.Description)
                    {
                        SmoServerGroup.Description = value;
                        SmoServerGroup.Alter();
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool IsDynamicItem
        {
            get
            {
                return true;
            }
        }

        public override string Name
        {
            get
            {
                if (SmoServerGroup == null)
                {
                    return "Invalid Server Group";
                }

                return SmoServerGroup.DisplayName;
            }
            // Renames are ignored. The name always comes from the group's DisplayName.
            set { }
        }

        private ServerGroup SmoServerGroup { get; set; }

        [Browsable(false)]
        public override bool CanDelete { get; } = true;

        public RegisteredServerGroup()
        {
        }

        public RegisteredServerGroup(ServerGroup smoServerGroup)
            : this(smoServerGroup, true)
        {
        }

        public RegisteredServerGroup(ServerGroup smoServerGroup, bool canDelete)
        {
            SmoServerGroup = smoServerGroup;
            CanDelete = canDelete;
        }

        public override void Delete()
        {
            if (SmoServerGroup != null)
            {
                SmoServerGroup.Drop();
                // Clearing the reference makes a second Delete do nothing and makes Name return
                // "Invalid Server Group".
                SmoServerGroup = null;
            }
        }

        public override String GetNameFormat()
        {
            // A composite format string with one placeholder, used to form the names of new
            // groups.
            return "New Folder {0}";
        }

        public override Server AddServer(SqlConnectionProperties connectionProperties)
        {
            // DataSource is used both as the registration's name and as the server it points to.
            // The full connection string is stored, with login name and password kept alongside
            // it.
            RegisteredServer registeredServer = new RegisteredServer(SmoServerGroup, connectionProperties.DataSource)
            {
                ServerName = connectionProperties.DataSource,
                ConnectionString = connectionProperties.ConnectionString,
                CredentialPersistenceType = CredentialPersistenceType.PersistLoginNameAndPassword
            };

            // The registration is written to the store before the node is made, so a Create that
            // throws adds no node.
            registeredServer.Create();
            Server server = new Server(registeredServer);
            Items.Add(server);

            return server;
        }

        public override RegisteredServersBase AddGroup(string name, string description)
        {
            ServerGroup serverGroup = new ServerGroup(SmoServerGroup, name)
            {
                Description = description
            };
            // Created in the store first, so a failure here adds no child node.
            serverGroup.Create();

            RegisteredServerGroup registeredServerGroup = new RegisteredServerGroup(serverGroup);
            Items.Add(registeredServerGroup);

            return registeredServerGroup;
        }

        protected override void InternalLoadDynamicItems()
        {
            if (SmoServerGroup != null)
            {
                // Subgroups are added before servers, so group nodes come first in Items.
                foreach (ServerGroup serverGroup in SmoServerGroup.ServerGroups)
                {
                    Items.Add(new RegisteredServerGroup(serverGroup));
                }

                foreach (RegisteredServer registeredServer in SmoServerGroup.RegisteredServers)
                {
                    // A registration that the Server constructor rejects is skipped, so one bad
                    // entry does not stop the rest from loading.
                    try
                    {
                        Items.Add(new Server(registeredServer));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
