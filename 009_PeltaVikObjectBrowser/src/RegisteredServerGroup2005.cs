/*
 * Represents one registered-server folder as a browsable node backed by an SMO ServerGroup from
 * the registered-servers store. Name and Description read straight through to that group, and a
 * changed Description is written back with Alter. AddServer and AddGroup first create the SMO
 * object under this group and only then add a wrapper node to Items, so a failed Create leaves
 * Items unchanged. InternalLoadDynamicItems fills Items with child groups first and then servers.
 * While the group is null, as after the parameterless constructor or after Delete, the node shows
 * placeholder text and loads no children.
 */
using System;
using Microsoft.SqlServer.Management.RegisteredServers;
using PeltaVik.ConnectionProperties;
using System.Xml.Serialization;
using PeltaVik.Design;
using PeltaVik.ComponentModel;
using System.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class RegisteredServerGroup2005 : RegisteredServersBase
    {
        [XmlIgnore]
        public override string Description
        {
            get
            {
                return (SmoServerGroup != null) ? SmoServerGroup.Description : String.Empty;
            }
            set
            {
                // Skips the store write when the text is unchanged; with no backing group the
                // assigned value is dropped.
                if (SmoServerGroup != null && value != SmoServerGroup.Description)
                {
                    SmoServerGroup.Description = value;
                    SmoServerGroup.Alter();
                }
            }
        }

        /// <summary>
        /// Null until set by the one-argument constructor and null again after Delete; Name,
        /// Description, Delete and child loading check it before touching SMO.
        /// </summary>
        private ServerGroup SmoServerGroup
        {
            get;
            set;
        }

        [Browsable(false)]
        [XmlIgnore]
        public override Boolean IsDynamicItem
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        public override Boolean CanDelete
        {
            get
            {
                return true;
            }
        }

        public override String Name
        {
            get
            {
                return (SmoServerGroup != null) ? SmoServerGroup.Name : "Invalid Server Group";
            }
            // Assignments are ignored because the name always comes from the SMO group.
            set
            {
            }
        }

        public RegisteredServerGroup2005(ServerGroup smoServerGroup)
            : this()
        {
            SmoServerGroup = smoServerGroup;
        }

        public RegisteredServerGroup2005()
            : base()
        {
        }

        public override void Delete()
        {
            if (SmoServerGroup != null)
            {
                SmoServerGroup.Drop();
            }
            // Cleared even when there was nothing to drop, so afterwards the node reports the
            // placeholder name and loads no children.
            SmoServerGroup = null;
        }

        public override String GetNameFormat()
        {
            // Pattern with one placeholder: String.Format with 3 yields "New Folder 3".
            return "New Folder {0}";
        }

        public override Server AddServer(SqlConnectionProperties connectionProperties)
        {
            // The registration is named after the data source, so its registered name and
            // ServerName match.
            RegisteredServer smoServer = new RegisteredServer(SmoServerGroup, connectionProperties.DataSource);
            smoServer.ServerName = connectionProperties.DataSource;
            smoServer.ConnectionString = connectionProperties.ConnectionString;
            // Stores the login name and password with the registration.
            smoServer.CredentialPersistenceType = CredentialPersistenceType.PersistLoginNameAndPassword;

            // Persists to the store before the node exists, so an exception here adds nothing to
            // Items.
            smoServer.Create();

            Server server = new Server(smoServer, true);
            Items.Add(server);
            return server;
        }

        public override RegisteredServersBase AddGroup(String name, String description)
        {
            ServerGroup group = new ServerGroup(SmoServerGroup, name);
            group.Description = description;
            
            group.Create();

            RegisteredServerGroup2005 folder = new RegisteredServerGroup2005(group);
            Items.Add(folder);
            return folder;
        }

        protected override void InternalLoadDynamicItems()
        {
            if (SmoServerGroup != null)
            {
                // Child groups are added before servers, which sets their order in Items.
                foreach (ServerGroup serverGroup in SmoServerGroup.ServerGroups)
                {
                    Items.Add(new RegisteredServerGroup2005(serverGroup));
                }

                foreach (RegisteredServer server in SmoServerGroup.RegisteredServers)
                {
                    try
                    {
                        // A server whose node constructor throws is left out so the remaining
                        // servers still load.
                        Items.Add(new Server(server, false));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
