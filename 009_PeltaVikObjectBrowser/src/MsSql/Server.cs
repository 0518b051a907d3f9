/*
 * Represents one SQL Server instance as the root node of the object browser. It wraps an SMO
 * Server built from SqlConnectionProperties and exposes its databases, linked servers, logins,
 * roles, credentials, jobs and server triggers as child items. The connection moves between
 * NotConnected, Connected and ConnectError through Connect, Disconnect and UpdateSmoServer, which
 * share one reentrant Monitor lock. LockConnection connects on demand and keeps that lock held
 * when it succeeds, so every caller pairs it with UnlockConnection in a finally block. Child lists
 * such as Databases and LinkedServers load lazily under the lock, are cached, and are dropped by
 * RefreshFolder or RefreshSMOObject so the next read reloads them. Windows service status, fed in
 * through the IServiceClient methods, combines with the connection state to build the State string
 * and the display name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SM = Microsoft.SqlServer.Management;
using SMA = Microsoft.SqlServer.Management.Smo.Agent;
using SMC = Microsoft.SqlServer.Management.Common;
using SMRS = Microsoft.SqlServer.Management.RegisteredServers;
using SMSFC = Microsoft.SqlServer.Management.Sdk.Sfc;
using SMSM = Microsoft.SqlServer.Management.Smo;

using log4net;
using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Containers;
using PeltaVik.ConnectionProperties;
using PeltaVik.Design;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Security.Cryptography;
using PeltaVik.ServiceProcess;
using PeltaVik.Text;

namespace PeltaVik.ObjectBrowser.MsSql
{
    /// <summary>
    /// SQL Server object source root class.
    /// </summary>
    /// <remarks>
    /// This class defines the top-level SQL Server class. All sources associated with the SQL Server have this class as their parent.
    /// </remarks>
    [global::System.Serializable]
    [global::System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [Description("Server")]
    [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class Server : MsSqlSource, IServiceClient, IServiceClientInfo
    {
        /// <summary>
        /// Logger for this type, used by CreateItem and RefreshSMOObject to record exceptions they
        /// swallow.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Events
        /// <summary>Indicates that the <see cref="IsConnected"/> property has changed.</summary>
        public event EventHandler<EventArgs> IsConnectedChanged;

        /// <summary>External global listeners can subscribe to determine when <see cref="IsConnected"/> has changed.</summary>
        public static event EventHandler<EventArgs> GlobalIsConnectedChanged;

        /// <summary>This event is fired whenever an <see cref="Server"/> requires password verification before it will connect.</summary>
        /// <remarks>The <see cref="PasswordNeeded"/> event is fired whenever an associated <see cref="Server.ConnectionProperties"/>
        /// doesn't contain the plain-text password. Subscribers to this event will either prompt the user for their password.</remarks>
        public static event EventHandler<PasswordNeededEventArgs> PasswordNeeded;
        #endregion Events

        #region Embedded Items
        /// <summary>
        /// Cached full database wrappers, filled lazily by the Databases getter. Null means not yet
        /// loaded, or cleared by a refresh so the next read reloads. Marked NonSerialized so a
        /// saved server never carries a live list.
        /// </summary>
        [NonSerialized]
        private IList<Database> databases;
        /// <summary>
        /// Cached light database wrappers, loaded with fewer prefetched fields. DatabasesLight only
        /// uses this list while the full list is still null.
        /// </summary>
        [NonSerialized]
        private IList<Database> databasesLight;
        /// <summary>
        /// Single Monitor lock for connecting, disconnecting and lazy child loading. Because
        /// Monitor is reentrant, a thread that already holds it through LockConnection can call
        /// Connect, Disconnect(true) or the cached-list setters without deadlocking.
        /// </summary>
        private readonly object connectionLock = new object();
        /// <summary>
        /// Display name for the connection, taken from a registered server's Name. When it is
        /// empty, the Name getter fills it from DataSource.
        /// </summary>
        private string connectionName = string.Empty;
        /// <summary>
        /// Starts as NotConnected. It changes only through the ConnectionState property, so every
        /// change refreshes the display name and raises the connection events.
        /// </summary>
        private ConnectionState connectionState = ConnectionState.NotConnected;
        [NonSerialized]
        private IList<LinkedServer> linkedServers;
        /// <summary>
        /// Registration passed to the two-argument RegisteredServer constructor. Delete drops it.
        /// </summary>
        private SMRS.RegisteredServer registeredServer2005;
        /// <summary>
        /// Registration passed to the one-argument RegisteredServer constructor. Delete drops it as
        /// well.
        /// </summary>
        private SMRS.RegisteredServer registeredServer;
        private SqlConnectionProperties connectionProperties = null;
        #endregion Embedded Items

        #region Implementation of IServiceClientInfo

        /// <summary>
        /// Machine part of the connected server's true name, with any instance suffix removed. For
        /// example, "srv1\inst" becomes "srv1", and "(local)" becomes an empty string. Before a
        /// connection exists, ServerName returns "Unknown", so this returns "Unknown" too.
        /// </summary>
        string IServiceClientInfo.MachineName
        {
            get
            {
                var machineName = ServerName;

                // The backslash separates the machine from a named instance. Without one, the
                // whole name is the machine.
                var pos = machineName.IndexOf('\\');
                if (-1 != pos)
                    machineName = machineName.Substring(0, pos);

                // Maps the local alias to an empty machine name, matched case-insensitively.
                if (string.Compare(machineName, "(local)", StringComparison.OrdinalIgnoreCase) == 0)
                    machineName = string.Empty;

                return machineName;
            }
        }

        /// <summary>
        /// Service group is the instance name from the connection properties. It is empty or null
        /// for a default instance.
        /// </summary>
        string IServiceClientInfo.ServiceGroup
        {
            get
            {
                return connectionProperties.InstanceName;
            }
        }

        /// <summary>
        /// Windows service name of the database engine. A named instance "SQLEXPRESS" gives
        /// "MSSQL$SQLEXPRESS", and an empty or null instance name gives "MSSQLServer".
        /// </summary>
        string IServiceClientInfo.ServiceName
        {
            get
            {
                if(!string.IsNullOrEmpty(connectionProperties.InstanceName))
                    return string.Format("MSSQL${0}", connectionProperties.InstanceName);

                return "MSSQLServer";
            }
        }
        #endregion Implementation of IServiceClientInfo

        #region Constructors
        /// <summary>
        /// Parameterless construction uses fresh connection properties. Through the main
        /// constructor's default, it also registers with the service monitor.
        /// </summary>
        public Server() : this(new SqlConnectionProperties()) { }
        #endregion Constructors

        #region Public Properties

        #region Restricted Browsable Attributes

        /// <summary>Indicates that source nodes can be renamed.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public override bool AllowRename
        {
            get { return false; }
        }

        /// <summary>Indicates that the node can be connected initially.</summary>
        [Browsable(false)]
        public override bool CanConnect
        {
            get { return true; }
        }

        /// <summary>Indicates that the node can be closed initially.</summary>
        [Browsable(false)]
        public override bool CanDelete
        {
            get { return true; }
        }

        /// <summary>Indicates that the node can be closed initially.</summary>
        [Browsable(false)]
        public override bool CanDisconnect
        {
            get { return true; }
        }

        /// <summary>Indicates whether the Object Browser is currently connected to the associated server.</summary>
        [DisplayName("Is Connected")]
        [Description("Indicates whether the Object Browser is currently connected to the associated server.")]
        [Category("Connection")]
        [Browsable(true)]
        public override bool IsConnected
        {
            // Only the Connected state counts. Both NotConnected and ConnectError report false.
            get { return ConnectionState == ConnectionState.Connected; }
        }

        /// <summary>The name associated with the node.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public override string Name
        {
            // When a connection name differs from DataSource ignoring case, the getter shows both.
            // For example, name "Prod" with DataSource "srv1" gives "Prod [srv1]". When no name is
            // stored, the first read copies DataSource into connectionName and returns it.
            get
            {
                if (string.IsNullOrEmpty(connectionName))
                {
                    connectionName = connectionProperties.DataSource;
                }
                else if (!string.Equals(connectionName, connectionProperties.DataSource, StringComparison.OrdinalIgnoreCase))
                {
                    return connectionName + string.Format(" [{0}]", connectionProperties.DataSource);
                }

                return connectionName;
            }
            // The setter ignores assignments. The name always derives from connectionName and the
            // connection properties.
            set
            {
                // do nothing;
            }
        }

        /// <summary>
        /// The current state of the source item.
        /// </summary>
        /// <remarks>
        /// The application defines several string constants for specifying a source
        /// item's state. The constants are:
        /// <list type="table">
        /// <term><c>connected</c></term>
        /// <description>Used to indicate that the source node is currently connected
        /// to its associated server. This corresponds to the <see cref="Server.IsConnected"/>
        /// property being set to <c>true</c>.</description>
        /// <term><c>notconnected</c></term>
        /// <description>Used to indicate that the source node is currently not connected
        /// to its associated server. This corresponds to the <see cref="Server.IsConnected"/>
        /// property being set to <c>false</c>.</description>
        /// <term><c>error</c></term>
        /// <description>Used to indicate that the source node is in an error state.
        /// </description>
        /// </list>
        /// </remarks>
        public override string State
        {
            // Builds a two-part state key from the connection state and the service status. For
            // example, Connected with a Running service gives "connected_running", and
            // ConnectError with StopPending gives "error_stopped". A service status outside the
            // listed cases adds no suffix, leaving just "connected", "notconnected" or "error".
            get
            {
                // Connected and any connection state not listed in the switch below keep this
                // default.
                var state = "connected";

                switch (ConnectionState)
                {
                    case ConnectionState.NotConnected:
                        state = "notconnected";
                        break;

                    case ConnectionState.ConnectError:
                        state = "error";
                        break;
                }

                switch (ServiceInfo.Status)
                {
                    case ServiceStatus.NotInstalled:
                        state += "_notinstalled";
                        break;

                    case ServiceStatus.Stopped:
                    case ServiceStatus.StopPending:
                        state += "_stopped";
                        break;

                    case ServiceStatus.StartPending:
                    case ServiceStatus.Running:
                    case ServiceStatus.ContinuePending:
                        state += "_running";
                        break;

                    case ServiceStatus.PausePending:
                    case ServiceStatus.Paused:
                        state += "_paused";
                        break;

                    default:
                        break;
                }

                return state;
            }
            // The setter ignores assignments, because the value is always computed.
            set
            {
                // read-only
            }
        }

        /// <summary>Indicates database engine version.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public override Version Version
        {
            // An empty Version (0.0) stands for "not connected" here, because SmoServer is null
            // until a connection succeeds.
            get { return (SmoServer != null) ? SmoServer.Version : new Version(); }
        }

        #endregion Restricted Browsable Attributes

        /// <summary>Version of the product.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("Version")]
        [Description("Version of the product.")]
        [Category("General")]
        public string ServerVersion
        {
            // Before connecting, this returns the text "Unknown" rather than an empty version.
            get { return (SmoServer != null) ? SmoServer.Version.ToString() : "Unknown"; }
        }

        /// <summary>Name of the product.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("Product")]
        [Description("Name of the product.")]
        [Category("General")]
        public string Product
        {
            // Composes a product label from SMO properties. A standalone engine with VersionMajor
            // 10 and VersionMinor 50 gets " 2008R2" after the product name, then ProductLevel and
            // Edition. Majors outside 6 to 14 get no year. Azure databases use Edition and
            // ProductLevel only. Unknown engine types and a missing connection give "Unknown".
            get
            {
                if (SmoServer != null)
                {
                    switch (SmoServer.ServerType)
                    {
                        case SMC.DatabaseEngineType.Standalone:
                            var xs = new StringBuilder(string.Format("{0}", SmoServer.Product));
                            switch (SmoServer.VersionMajor)
                            {
                                // For major version 6, minor 50 selects " 6.5" and any other minor
                                // selects " 6.0".
                                case 6: xs.Append((SmoServer.VersionMinor == 50) ? " 6.5" : " 6.0"); break;
                                case 7: xs.Append(" 7.0"); break;
                                case 8: xs.Append(" 2000"); break;
                                case 9: xs.Append(" 2005"); break;
                                // The R2 marker is appended directly, with no space, only when the
                                // minor version is 50.
                                case 10: xs.Append(" 2008"); if (SmoServer.VersionMinor == 50) xs.Append("R2"); break;
                                case 11: xs.Append(" 2012"); break;
                                case 12: xs.Append(" 2014"); break;
                                case 13: xs.Append(" 2016"); break;
                                case 14: xs.Append(" 2017"); break;
                            }
                            // ProductLevel and Edition follow for every standalone engine, whether
                            // or not a year was added.
                            xs.Append(string.Format(" {0} {1}", SmoServer.ProductLevel, SmoServer.Edition));
                            return xs.ToString();

                        case SMC.DatabaseEngineType.SqlAzureDatabase:
                            return string.Format("Microsoft {0} {1}", SmoServer.Edition, SmoServer.ProductLevel);

                        case SMC.DatabaseEngineType.Unknown:
                            return "Unknown";
                    }
                }

                return "Unknown";
            }
        }

        /// <summary>Server collation.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("Server Collation")]
        [Description("Server collation.")]
        [Category("General")]
        public string Collation
        {
            get { return (SmoServer != null) ? SmoServer.Collation : "Unknown"; }
        }

        /// <summary>The name of the login for the connection.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("Login Name")]
        [Description("The name of the login for the connection.")]
        [Category("Connection")]
        public string LoginName
        {
            // TrueLogin comes from the SMO connection context, so reading it requires SmoServer to
            // exist. Otherwise this returns "Unknown".
            get { return (SmoServer != null) ? SmoServer.ConnectionContext.TrueLogin : "Unknown"; }
        }

        /// <summary>Indicates the name, including the instance name if given, of the associated server.</summary>
        [DisplayName("Server Name")]
        [Description("Indicates the name, including the instance name if given, of the associated server.")]
        [Category("Connection")]
        [global::System.Xml.Serialization.XmlIgnore]
        public string ServerName
        {
            // TrueName comes from the SMO connection context. The MachineName property parses this
            // value.
            get { return (SmoServer != null) ? SmoServer.ConnectionContext.TrueName : "Unknown"; }
        }

        /// <summary>Contains a list of databases associated with the server.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public IList<Database> Databases
        {
            // Double-checked lazy load. The first null test avoids taking the lock once the list
            // exists. The second test, after LockConnection, covers another thread filling it
            // meanwhile. If LockConnection returns false (disposed, ConnectError, or failed
            // connect), the getter returns null. An exception from a failed connect propagates
            // from LockConnection.
            get
            {
                if (databases == null && LockConnection())
                {
                    try
                    {
                        if (databases == null)
                            databases = LoadDatabases(false);
                    }
                    finally
                    {
                        // Releases the extra lock level that a successful LockConnection leaves
                        // held.
                        UnlockConnection();
                    }
                }

                return databases;
            }

            // Used by the refresh methods with null to drop the cache. The assignment is skipped
            // when the lock cannot be taken.
            private set
            {
                if (LockConnection())
                {
                    try
                    {
                        databases = value;
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>Contains a list of light databases associated with the server.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public IList<Database> DatabasesLight
        {
            // Prefers the full list whenever it is loaded. Only when both caches are empty does
            // this load the light variant, which prefetches just IsSystemObject. Like Databases,
            // it returns null when LockConnection fails.
            get
            {
                if (databases == null && databasesLight == null && LockConnection())
                {
                    try
                    {
                        if (databasesLight == null)
                            databasesLight = LoadDatabases(true);
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }

                // Once a full load exists, it supersedes the light list, even if the light list
                // was loaded first.
                if (databases == null)
                    return databasesLight;

                return databases;
            }

            private set
            {
                if (LockConnection())
                {
                    try
                    {
                        databasesLight = value;
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>Contains the name of the instance associated with the given node.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public string InstanceName
        {
            // Reads the instance name straight from the connection properties, so it is available
            // before connecting.
            get { return connectionProperties.InstanceName; }
        }

        /// <summary>Contains the client to monitor a Windows service associated with the SQL Server Full Text.</summary>
        [Browsable(false)]
        public FullTextSearchServiceClient FullTextSearchServiceClient { get; }

        /// <summary>Contains information pertaining to the Windows service associated with the SQL Server Full Text.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("SQL Server Full Text Search")]
        [Description("Contains information pertaining to the Windows service associated with the SQL Server Full Text.")]
        [Category("Services")]
        public MonitoredServiceInfo FullTextSearchServiceInfo
        {
            // Null when the server was built with monitorService false, because the client is then
            // never created.
            get { return ((FullTextSearchServiceClient != null) ? FullTextSearchServiceClient.ServiceInfo : null); }
        }

        /// <summary>Contains the client to monitor a Windows service associated with the SQL Server.</summary>
        [Browsable(false)]
        public JobServerServiceClient JobServerServiceClient { get; }

        /// <summary>Contains information pertaining to the Windows service associated with the SQL Server Agent.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("SQL Server Agent")]
        [Description("Contains information pertaining to the Windows service associated with the SQL Server Agent.")]
        [Category("Services")]
        public MonitoredServiceInfo JobServerServiceInfo
        {
            // Null when the server was built with monitorService false, because the client is then
            // never created.
            get { return ((JobServerServiceClient != null) ? JobServerServiceClient.ServiceInfo : null); }
        }

        /// <summary>Contains a list of linked servers associated with the server.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public IList<LinkedServer> LinkedServers
        {
            // Lazy, locked load, built the same way as Databases. It stays null while SmoServer is
            // null, and also when the connection cannot be locked.
            get
            {
                if (linkedServers == null && LockConnection())
                {
                    try
                    {
                        if (linkedServers == null && SmoServer != null)
                        {
                            // Wraps every SMO linked server in a LinkedServer bound to this
                            // server. ToList runs the enumeration while the lock is held, and
                            // AsReadOnly stops callers from editing the cache.
                            linkedServers = SmoServer.LinkedServers.Cast<SMSM.LinkedServer>().Select(lk => new LinkedServer(this, lk)).ToList().AsReadOnly();
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }

                return linkedServers;
            }

            // The refresh methods use this with null to drop the cache. Assignment happens only
            // when a list is already cached and the lock can be taken.
            protected set
            {
                if (linkedServers != null && LockConnection())
                {
                    try
                    {
                        linkedServers = value;
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>Contains information associated with this source object.</summary>
        [Browsable(false)]
        [global::System.Xml.Serialization.XmlIgnore]
        public SMSM.Server SmoServer { get; private set; }

        /// <summary> Connection properties which associated with this item.</summary>
        [DisplayName("Connection properties")]
        [Description("Connection properties which associated with this item.")]
        [Category("Connection")]
        public SqlConnectionProperties ConnectionProperties
        {
            // The getter returns the live object, not a copy. Edits to it raise PropertyChanged,
            // which marks this server modified.
            get { return connectionProperties; }
            // When the new value differs (by Equals), it is stored and this server subscribes to
            // its PropertyChanged. The server is then marked Modified and the display name is
            // rebuilt. An equal value is ignored, so no handler is added twice for it.
            // UpdateSmoServer assigns through this setter so that a password supplied by a handler
            // marks the item modified.
            set
            {
                if (!connectionProperties.Equals(value))
                {
                    connectionProperties = value;
                    connectionProperties.PropertyChanged += ConnectionProperties_PropertyChanged;
                    Modified = true;
                    UpdateDisplayName();
                }
            }
        }

        /// <summary>Contains information pertaining to the Windows service associated with the SQL Server.</summary>
        [global::System.Xml.Serialization.XmlIgnore]
        [DisplayName("SQL Server")]
        [Description("Contains information pertaining to the Windows service associated with the SQL Server.")]
        [Category("Services")]
        public MonitoredServiceInfo ServiceInfo { get; } = new MonitoredServiceInfo();

        #region Protected Properties

        /// <summary>
        /// All connection-state changes go through this property. A change updates the display name
        /// first, then raises IsConnectedChanged and the static GlobalIsConnectedChanged. Assigning
        /// the current value does nothing.
        /// </summary>
        protected ConnectionState ConnectionState
        {
            get { return connectionState; }
            set
            {
                if (value != connectionState)
                {
                    connectionState = value;
                    UpdateDisplayName();

                    OnIsConnectedChanged();
                }
            }
        }
        #endregion Protected Properties
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Main constructor. It stores the given properties and subscribes to their changes. With
        /// monitorService true, it also creates the full-text and agent service clients and
        /// registers this server with the shared ServiceMonitor. Dispose later unregisters it.
        /// </summary>
        public Server(SqlConnectionProperties connectionProperties, bool monitorService = true)
        {
            this.connectionProperties = connectionProperties;
            this.connectionProperties.PropertyChanged += ConnectionProperties_PropertyChanged;

            if (monitorService)
            {
                FullTextSearchServiceClient = new FullTextSearchServiceClient(this);
                JobServerServiceClient = new JobServerServiceClient(this);
                ServiceMonitor.Instance.AddServiceClient(this);
            }
        }

        /// <summary>
        /// Shorthand for a Windows-authenticated connection to the named data source, with service
        /// monitoring on.
        /// </summary>
        public Server(string dataSource) : this(new SqlConnectionProperties() {IntegratedSecurity = true, DataSource = dataSource}, true) { }
        /// <summary>
        /// A call with a single RegisteredServer argument binds here rather than to the overload
        /// whose second parameter is optional. The connection string comes from the registration,
        /// and the registration's Name becomes the display name.
        /// </summary>
        public Server(SMRS.RegisteredServer registeredServer) : this(new SqlConnectionProperties(registeredServer.ConnectionString)) { this.registeredServer = registeredServer; connectionName = registeredServer.Name; }
        /// <summary>
        /// A registration of the Database Engine group: the current SMO keeps the login and the
        /// (decrypted) password in its connection string, so securePasswordSet no longer chooses
        /// where the password comes from.
        /// </summary>
        public Server(SMRS.RegisteredServer registeredServer, bool securePasswordSet = false) : this(new SqlConnectionProperties(registeredServer.ConnectionString))
        {
            // Stored separately from registeredServer so that Delete drops this registration.
            registeredServer2005 = registeredServer;
            // DataSource is overwritten with the registration's ServerName, whatever the
            // connection string held. The Name getter compares against this value.
            connectionProperties.DataSource = registeredServer.ServerName;

            connectionName = registeredServer.Name;
        }

        /// <summary>
        /// Lists database names for arbitrary connection properties, without creating a Server
        /// node. It opens its own ServerConnection and disconnects it in the finally block.
        /// </summary>
        public static IEnumerable<string> GetDatabaseNames(SqlConnectionProperties connectionProperties)
        {
            SMC.ServerConnection serverConnection = null;
            try
            {
                serverConnection = new SMC.ServerConnection() { ConnectionString = connectionProperties.ConnectionString };

                return new SMSM.Server(serverConnection).Databases.Cast<SMSM.Database>().Select(db => db.Name);
            }
            finally
            {
                serverConnection?.Disconnect();
            }
        }

        /// <summary>
        /// Tells SMO which properties to prefetch when it populates each collection type. true
        /// requests every property, and a name list restricts the fetch to those properties. A null
        /// server is ignored. Both UpdateSmoServer and GetNewSmoServer apply this, so every SMO
        /// server created for browsing uses the same settings.
        /// </summary>
        private static void SetDefaultInitFields(SMSM.Server server)
        {
            if (server != null)
            {
                server.SetDefaultInitFields(typeof(SMSM.ApplicationRole), true);
                server.SetDefaultInitFields(typeof(SMSM.AsymmetricKey), true);
                server.SetDefaultInitFields(typeof(SMSM.Certificate), true);
                server.SetDefaultInitFields(typeof(SMSM.Check), true);
                server.SetDefaultInitFields(typeof(SMSM.Column), true);
                server.SetDefaultInitFields(typeof(SMSM.Default), true);
                // Databases fetch only the four properties the tree needs, which keeps the
                // database list query small.
                server.SetDefaultInitFields(typeof(SMSM.Database), "IsAccessible", "IsSystemObject", "Name", "Owner");
                server.SetDefaultInitFields(typeof(SMSM.DatabaseOptions), "ReadOnly", "UserAccess");
                server.SetDefaultInitFields(typeof(SMSM.DatabaseRole), true);
                server.SetDefaultInitFields(typeof(SMSM.DatabaseDdlTrigger), true);
                server.SetDefaultInitFields(typeof(SMSM.FileGroup), true);
                server.SetDefaultInitFields(typeof(SMSM.ForeignKey), true);
                server.SetDefaultInitFields(typeof(SMSM.ForeignKeyColumn), true);
                server.SetDefaultInitFields(typeof(SMSM.Index), true);

                server.SetDefaultInitFields(typeof(SMSM.LinkedServer),
                    "Catalog", "CollationCompatible", "CollationName", "ConnectTimeout", "DataAccess", "DataSource", "DistPublisher",
                    "Distributor", "ID", "LazySchemaValidation", "Location", "Name", "ProductName", "ProviderName", "Publisher", "QueryTimeout",
                    "Rpc", "RpcOut", "Subscriber", "UseRemoteCollation");

                server.SetDefaultInitFields(typeof(SMSM.Login), true);

                server.SetDefaultInitFields(typeof(SMSM.Rule), "CreateDate", "Name", "Schema");
                server.SetDefaultInitFields(typeof(SMSM.Schema), true);
                server.SetDefaultInitFields(typeof(SMSM.ServerRole), true);
                server.SetDefaultInitFields(typeof(SMSM.ServerDdlTrigger), true);
                server.SetDefaultInitFields(typeof(SMSM.SqlAssembly), true);
                server.SetDefaultInitFields(typeof(SMSM.SqlAssemblyFile), true);
                server.SetDefaultInitFields(typeof(SMSM.Statistic), true);

                server.SetDefaultInitFields(typeof(SMSM.StoredProcedure), "IsSystemObject", "Name", "Schema");
                server.SetDefaultInitFields(typeof(SMSM.StoredProcedureParameter), true);
                server.SetDefaultInitFields(typeof(SMSM.Synonym), true);

                server.SetDefaultInitFields(typeof(SMSM.Table), true);
                server.SetDefaultInitFields(typeof(SMSM.Trigger), true);
                server.SetDefaultInitFields(typeof(SMSM.User), true);
                server.SetDefaultInitFields(typeof(SMSM.UserDefinedAggregate), true);
                server.SetDefaultInitFields(typeof(SMSM.UserDefinedAggregateParameter), true);
                server.SetDefaultInitFields(typeof(SMSM.UserDefinedDataType), true);

                server.SetDefaultInitFields(typeof(SMSM.UserDefinedFunction), "DataType", "FunctionType", "IsSystemObject", "Name", "Schema");
                server.SetDefaultInitFields(typeof(SMSM.UserDefinedFunctionParameter), true);

                server.SetDefaultInitFields(typeof(SMSM.View), "CreateDate", "HasAfterTrigger", "HasColumnSpecification", "HasDeleteTrigger", "HasIndex", "HasInsertTrigger", "HasInsteadOfTrigger", "HasUpdateTrigger", "IsEncrypted", "IsIndexable", "IsSchemaBound", "IsSystemObject", "Name", "Schema");
                server.SetDefaultInitFields(typeof(SMSM.XmlSchemaCollection), true);
            }
        }

        /// <summary>
        /// Raises the static event for one source. The handler list is copied to a local so that
        /// unsubscribing during the raise cannot null it. A handler whose target is an
        /// ISynchronizeInvoke needing a thread switch is queued with BeginInvoke and not awaited.
        /// Others run inline. Exceptions from any handler are swallowed, so later handlers still
        /// run.
        /// </summary>
        private static void OnGlobalIsConnectedChanged(object source)
        {
            var tempHandler = GlobalIsConnectedChanged;
            if (tempHandler != null)
            {
                var args = EventArgs.Empty;

                foreach (EventHandler<EventArgs> eventHandler in tempHandler.GetInvocationList())
                {
                    var sync = eventHandler.Target as ISynchronizeInvoke;

                    try
                    {
                        if (sync != null && sync.InvokeRequired)
                            sync.BeginInvoke(eventHandler, new[] { source, args });
                        else
                            eventHandler(source, args);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Resets the service info to the given status. The display name is rebuilt only when Reset
        /// returns true, and that result is passed back to the caller.
        /// </summary>
        bool IServiceClient.ResetServiceInfo(ServiceStatus status)
        {
            var flag = ServiceInfo.Reset(status);
            if (flag)
                UpdateDisplayName();

            return flag;
        }

        /// <summary>
        /// Merges the live Windows service state into ServiceInfo. The display name is rebuilt only
        /// when Merge returns true.
        /// </summary>
        bool IServiceClient.UpdateServiceInfo(System.ServiceProcess.ServiceController service)
        {
            var flag = ServiceInfo.Merge(service);
            if (flag)
                UpdateDisplayName();

            return flag;
        }

        /// <summary>
        /// Connects while holding the connection lock. Without forceConnection, only the
        /// NotConnected state triggers an attempt, so Connected and ConnectError are left alone. A
        /// cancelled password prompt ends in ConnectError. An exception also leaves ConnectError,
        /// because UpdateSmoServer sets it before rethrowing, and then propagates to the caller.
        /// </summary>
        public override void Connect(bool forceConnection = false)
        {
            Monitor.Enter(connectionLock);
            try
            {
                if (forceConnection || (ConnectionState == ConnectionState.NotConnected))
                {
                    // Tears down any previous SMO object first. The lock is already held, so the
                    // non-locking overload is used.
                    Disconnect(false);
                    ConnectionState = UpdateSmoServer() ? ConnectionState.Connected : ConnectionState.ConnectError;
                }
            }
            finally
            {
                Monitor.Exit(connectionLock);
            }
        }

        /// <summary>Creates the specified source item.</summary>
        /// <param name="layoutItem">Layout item to create.</param>
        /// <returns>The created object; otherwise <b>null</b>.</returns>
        /// <remarks>This method is called from the <see cref="Layout.CreateItem"/> method.</remarks>
        public override SourceObjectBase CreateItem(LayoutItem layoutItem)
        {
            // No child can be created without a live SMO server.
            if (SmoServer == null)
                return null;

            try
            {
                // A JobServer node is created only when the edition is not Express.
                if ((layoutItem.Type == typeof(JobServer)) && !IsExpressEdition())
                    return new JobServer(this, SmoServer.JobServer) { SortOrder = layoutItem.SortOrder };

                if (layoutItem.Type == typeof(FullTextSearch))
                    return new FullTextSearch(this, SmoServer.FullTextService) { SortOrder = layoutItem.SortOrder };
            }
            catch (Exception e)
            {
                // Creation failures are logged and the method returns null.
                Lawg.Error(Log, e);
            }

            return null;
        }

        /// <summary>
        /// Drops whichever server registrations this node was built from, then removes the node
        /// itself.
        /// </summary>
        public override void Delete()
        {
            if (registeredServer2005 != null)
            {
                registeredServer2005.Drop();
                registeredServer2005 = null;
            }
            if (registeredServer != null)
            {
                registeredServer.Drop();
                registeredServer = null;
            }

            Remove();
        }

        /// <summary>
        /// Provides a means for the container to disconnect an object.
        /// </summary>
        public override void Disconnect()
        {
            // The public overload takes the connection lock itself.
            Disconnect(true);
        }

        public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
        {
            base.InitializeFrom(source, deep, preserveKeys);

            var sourceServer = source as Server;

            // Copies a clone of the source server's connection properties, so the two servers do
            // not share one object. A non-Server source leaves the properties null.
            connectionProperties = (source is Server) ? sourceServer.ConnectionProperties.Clone() : null;
        }

        public override bool IsDuplicateItem(ObjectBase item)
        {
            var dupItem = item as Server;

            // Two servers count as duplicates when their data sources match, ignoring case.
            return ((null != dupItem) && (string.Compare(connectionProperties.DataSource, dupItem.ConnectionProperties.DataSource, StringComparison.OrdinalIgnoreCase) == 0));
        }

        /// <summary>
        /// Connects on demand and keeps the connection lock held when it succeeds. On true, the
        /// caller owns one level of the lock and must call UnlockConnection exactly once. On false
        /// or on an exception, the lock is already released. A disposed server returns false. In
        /// the ConnectError state, it returns false without trying to connect, until Refresh or
        /// ResetConnectFailedState clears that state.
        /// </summary>
        public override bool LockConnection()
        {
            if (IsDisposed)
                return false;

            var locked = false;
            Monitor.Enter(connectionLock); // Do NOT exit the lock if connected!
            Exception exception = null;

            try
            {
                if (ConnectionState != ConnectionState.ConnectError)
                {
                    // Connect re-enters the same reentrant lock, and only acts when the state is
                    // NotConnected.
                    Connect();
                    locked = (ConnectionState == ConnectionState.Connected);

                    // A connect that did not succeed leaves nothing half-open behind.
                    if (!locked)
                        Disconnect(false);
                }
            }
            catch (Exception e)
            {
                locked = false;
                exception = e;
            }

            // The lock is released only on failure. On success, it stays held for the caller.
            if (!locked)
                Monitor.Exit(connectionLock);

            // The exception is rethrown after the lock is released, so a failed connect never
            // leaves the lock held.
            if (exception != null)
                throw exception;

            return locked; // Monitor's lock is considered used for db connectivity...
        }
        #endregion Public Methods

        #region Protected Methods
        /// <summary>Populates the specified folder with the appropriate source item children.</summary>
        /// <param name="folder">Folder to populate.</param>
        /// <remarks>This method is called from the <see cref="SourceBase.PopulateFolder"/> method.</remarks>
        public override void PopulateFolder(SourceFolderBase folder)
        {
            // The whole population runs under the connection lock. The finally block releases it
            // even if reading a collection throws.
            if (LockConnection())
            {
                try
                {
                    if (SmoServer != null)
                    {
                        bool populateCredentials = false;
                        bool populateDatabases = false;
                        bool populateSystemDatabases = false;
                        bool populateJobs = false;
                        bool populateLinkedServers = false;
                        bool populateLogins = false;
                        bool populateRoles = false;
                        bool populateTriggers = false;
                        // Maps the folder's child type to the collections to read. The base
                        // Database type fills both user and system databases, and both
                        // ServerDdlTrigger and DdlTrigger folders read the server triggers. An
                        // unmatched type adds nothing.
                        if (folder.ChildSourceType == typeof(Credential))
                            populateCredentials = true;
                        else if (folder.ChildSourceType == typeof(UserDatabase))
                            populateDatabases = true;
                        else if (folder.ChildSourceType == typeof(SystemDatabase))
                            populateSystemDatabases = true;
                        else if (folder.ChildSourceType == typeof(Database))
                            populateDatabases = populateSystemDatabases = true;
                        else if (folder.ChildSourceType == typeof(Job))
                            populateJobs = true;
                        else if (folder.ChildSourceType == typeof(LinkedServer))
                            populateLinkedServers = true;
                        else if (folder.ChildSourceType == typeof(Login))
                            populateLogins = true;
                        else if (folder.ChildSourceType == typeof(ServerRole))
                            populateRoles = true;
                        else if (folder.ChildSourceType == typeof(ServerDdlTrigger))
                            populateTriggers = true;
                        else if (folder.ChildSourceType == typeof(DdlTrigger))
                            populateTriggers = true;

                        if (populateCredentials)
                        {
                            foreach (SMSM.Credential credential in SmoServer.Credentials)
                                folder.Items.Add(new Credential(credential));
                        }

                        // Reuses the cached Databases wrappers rather than new ones. Each is
                        // placed in the folder by its concrete type: user or system.
                        if (populateDatabases || populateSystemDatabases)
                        {
                            foreach (var db in Databases)
                            {
                                if ((populateDatabases && (db is UserDatabase)) || (populateSystemDatabases && (db is SystemDatabase)))
                                    folder.Items.Add(db);
                            }
                        }

                        if (populateJobs)
                        {
                            // Jobs are read only when the edition is not Express.
                            if (!IsExpressEdition())
                            {
                                foreach (SMA.Job job in SmoServer.JobServer.Jobs)
                                    folder.Items.Add(new Job(job));
                            }
                        }

                        if (populateLinkedServers)
                        {
                            // Adds the cached LinkedServer wrappers rather than building new ones.
                            foreach (var linkedServer in LinkedServers)
                                folder.Items.Add(linkedServer);
                        }

                        if (populateLogins)
                        {
                            foreach (SMSM.Login login in SmoServer.Logins)
                                folder.Items.Add(new Login(login));
                        }

                        if (populateRoles)
                        {
                            foreach (SMSM.ServerRole role in SmoServer.Roles)
                                folder.Items.Add(new ServerRole(role));
                        }

                        if (populateTriggers)
                        {
                            foreach (SMSM.ServerDdlTrigger trigger in SmoServer.Triggers)
                                folder.Items.Add(new ServerDdlTrigger(trigger));
                        }
                    }
                }
                finally
                {
                    UnlockConnection();
                }
            }
        }

        /// <summary>
        /// Clears a ConnectError first, so the next LockConnection is allowed to retry. The
        /// remaining steps run only when their flags are set, in this order: remove dynamic items,
        /// refresh SMO collections, run the base refresh with fixed flags, and update the display
        /// name.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSmoObject)
        {
            if (ConnectionState == ConnectionState.ConnectError)
                ConnectionState = ConnectionState.NotConnected;

            if (removeDynamicItems)
                RemoveDynamicItems();
            if (refreshSmoObject)
                RefreshSMOObject();
            if (callBaseRefresh)
                base.Refresh(true, false, false, false);
            if (updateDisplayName)
                UpdateDisplayName();
        }

        /// <summary>Refreshes the specified folder item.</summary>
        /// <param name="folder">Folder to refresh.</param>
        /// <remarks>This method is called from the <see cref="SourceBase.RefreshFolder"/> method.</remarks>
        public override void RefreshFolder(SourceFolderBase folder)
        {
            // The base refresh runs before the connection is locked, and runs even when no SMO
            // server exists.
            base.RefreshFolder(folder);
            if (SmoServer != null)
            {
                if (LockConnection())
                {
                    try
                    {
                        // Each branch clears the matching cached SMO collection field named here
                        // through TypeEx.SetFieldValue. When that call returns false, the
                        // collection's own Refresh() runs instead.
                        if (folder.ChildSourceType == typeof(Credential))
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "credentials", null))
                                SmoServer.Credentials.Refresh();
                        }
                        else if (folder.ChildSourceType == typeof(UserDatabase) || folder.ChildSourceType == typeof(SystemDatabase) || folder.ChildSourceType == typeof(Database))
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_Databases", null))
                                SmoServer.Databases.Refresh();
                            // Dropping both database caches makes the next Databases or
                            // DatabasesLight read reload through LoadDatabases.
                            Databases = null;
                            DatabasesLight = null;
                        }
                        else if (folder.ChildSourceType == typeof(Job))
                        {
                            if (!IsExpressEdition())
                            {
                                if (!TypeEx.SetFieldValue<SMA.JobServer>(SmoServer.JobServer, "jobs", null))
                                    SmoServer.JobServer.Jobs.Refresh();
                            }
                        }
                        else if (folder.ChildSourceType == typeof(LinkedServer))
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_LinkedServers", null))
                                SmoServer.LinkedServers.Refresh();
                            // Dropping the cached wrappers makes the next LinkedServers read
                            // rebuild them from the SMO collection.
                            LinkedServers = null;
                        }
                        else if (folder.ChildSourceType == typeof(Login))
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_Logins", null))
                                SmoServer.Logins.Refresh();
                        }
                        else if (folder.ChildSourceType == typeof(ServerRole))
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_Roles", null))
                                SmoServer.Roles.Refresh();
                        }
                        else if (folder.ChildSourceType == typeof(ServerDdlTrigger) || folder.ChildSourceType == typeof(DdlTrigger))
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "serverDdlTriggerCollection", null))
                                SmoServer.Triggers.Refresh();
                        }
                    }
                    catch (SMSFC.InvalidVersionEnumeratorException)
                    {
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>Refreshes SMO object.</summary>
        public override void RefreshSMOObject()
        {
            // Runs the same per-collection refresh as RefreshFolder, but for every collection.
            // Each step has its own try block, so one failing collection does not stop the rest.
            // Database and job failures are logged, and the other failures are ignored silently.
            base.RefreshSMOObject();
            if (SmoServer != null)
            {
                if (LockConnection())
                {
                    try
                    {
                        try
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "credentials", null))
                                SmoServer.Credentials.Refresh();
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_Databases", null))
                                SmoServer.Databases.Refresh();
                            Databases = null;
                            DatabasesLight = null;
                        }
                        catch (Exception e)
                        {
                            Lawg.Error(Log, e);
                        }
                        try
                        {
                            if (!IsExpressEdition())
                            {
                                if (!TypeEx.SetFieldValue<SMA.JobServer>(SmoServer.JobServer, "jobs", null))
                                    SmoServer.JobServer.Jobs.Refresh();
                            }
                        }
                        catch (Exception e)
                        {
                            Lawg.Error(Log, e);
                        }
                        try
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_LinkedServers", null))
                                SmoServer.LinkedServers.Refresh();
                            LinkedServers = null;
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_Logins", null))
                                SmoServer.Logins.Refresh();
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "m_Roles", null))
                                SmoServer.Roles.Refresh();
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            if (!TypeEx.SetFieldValue<SMSM.Server>(SmoServer, "serverDdlTriggerCollection", null))
                                SmoServer.Triggers.Refresh();
                        }
                        catch (Exception)
                        {
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>Returns a string that represents the current instance.</summary>
        /// <returns>A string representing the current instance.</returns>
        public override string ToString()
        {
            // Returns the raw data source, not the display name, so it does not include the
            // registration name or status.
            return connectionProperties.DataSource;
        }

        /// <summary>
        /// Releases one level of the lock taken by a successful LockConnection. Calling it without
        /// holding the lock makes Monitor.Exit throw.
        /// </summary>
        public override void UnlockConnection() { Monitor.Exit(connectionLock); }

        /// <summary>Releases the unmanaged resources used by an instance of the <see cref="Server"/> class and optionally releases the managed resources.</summary>
        /// <param name="disposing">Indicates whether to release both managed and unmanaged resources.</param>
        /// <remarks>
        /// This method is called by the public <see cref="Dispose()"/> method and the <see cref="Dispose(bool)"/>
        /// method when the object is explicitly disposed. For independently inherited instances, or instance disposed by the
        /// GC then only the instance's resources are disposed. For containment hierarchies, or instance disposed explicitly then
        /// contained resources are also disposed.
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            // The base dispose runs first. Managed cleanup then unregisters from the service
            // monitor, disposes the service clients, and drops the SMO connection.
            base.Dispose(disposing);

            if (disposing)
            {
                // Called even when the constructor never registered this server, that is, when
                // monitorService was false.
                ServiceMonitor.Instance.RemoveServiceClient(this);

                FullTextSearchServiceClient?.Dispose();
                JobServerServiceClient?.Dispose();
                // The non-locking overload is used, so disposal does not wait on the connection
                // lock.
                Disconnect(false);
            }
        }

        /// <summary>Raises the <see cref="SourceObjectBase.AfterNameChanged"/> event.</summary>
        /// <remarks>You should call this method to signal the setting of the <see cref="SourceObjectBase.Name"/> property.
        /// <para>This method fires the <see cref="SourceObjectBase.ItemModified"/> event.</para>
        /// <para>Any derived class that wishes to handle this event should call the base class method before executing
        /// any code so that proper event notification occurs.</para></remarks>
        protected override void OnAfterNameChanged()
        {
            // A rename also counts as a modification of the item.
            base.OnAfterNameChanged();
            OnItemModified();
        }

        /// <summary>Sets the current SMO object.</summary>
        /// <param name="sqlSmoObject">SMO object to set.</param>
        protected override void SetSMOObject(SMSM.SqlSmoObject sqlSmoObject)
        {
            // The cast leaves SmoServer null for a null or non-Server object. The following
            // Refresh only rebuilds the display name, which then drops or adds the version and
            // login.
            base.SetSMOObject(sqlSmoObject);

            SmoServer = sqlSmoObject as SMSM.Server;
            // This Refresh also turns a ConnectError into NotConnected. That is why callers set
            // ConnectError only after any SetSMOObject call.
            Refresh(false, false, true, false);
        }

        /// <summary>Updates the display name.</summary>
        protected override void UpdateDisplayName()
        {
            // Builds the display text from Name, then connection details, then a pending-service
            // suffix. For example, "Prod [srv1] (SQL Server 13.0.1601 - sa) (starting...)". Steady
            // service states add no suffix.
            var displayName = new StringBuilder(Name);

            // Append SQL Server version and instance login.
            if (SmoServer != null)
                displayName.Append(" (SQL Server ").Append(SmoServer.VersionString).Append(" - ").Append(SmoServer.ConnectionContext.TrueLogin).Append(")");

            switch (ServiceInfo.Status)
            {
                case ServiceStatus.ContinuePending:
                    displayName.Append(" (continuing...)");
                    break;

                case ServiceStatus.StartPending:
                    displayName.Append(" (starting...)");
                    break;

                case ServiceStatus.StopPending:
                    displayName.Append(" (stopping...)");
                    break;

                case ServiceStatus.PausePending:
                    displayName.Append(" (pausing...)");
                    break;
            }

            SetDisplayName(displayName.ToString());
        }

        /// <summary>Raises the <see cref="IsConnectedChanged"/> event.</summary>
        protected virtual void OnIsConnectedChanged()
        {
            // Same delivery pattern as the static raiser: a copied handler list, BeginInvoke for
            // ISynchronizeInvoke targets that need it, and swallowed handler exceptions. The
            // global event is raised after all per-instance handlers.
            var tempHandler = IsConnectedChanged;
            if (tempHandler != null)
            {
                var args = EventArgs.Empty;

                foreach (EventHandler<EventArgs> eventHandler in tempHandler.GetInvocationList())
                {
                    var sync = eventHandler.Target as ISynchronizeInvoke;

                    try
                    {
                        if (sync != null && sync.InvokeRequired)
                            sync.BeginInvoke(eventHandler, new object[] { this, args });
                        else
                            eventHandler(this, args);
                    }
                    catch
                    {
                    }
                }
            }

            OnGlobalIsConnectedChanged(this);
        }

        /// <summary>Raises the <see cref="PasswordNeeded"/> event.</summary>
        protected virtual void OnPasswordNeeded(PasswordNeededEventArgs e)
        {
            // Handlers that need a thread switch are called with Invoke, not BeginInvoke. This
            // blocks until the handler finishes, so UpdateSmoServer can read Cancel and the
            // filled-in properties as soon as this returns. Handler exceptions are swallowed.
            var tempHandler = PasswordNeeded;
            if (tempHandler != null)
            {
                foreach (EventHandler<PasswordNeededEventArgs> eventHandler in tempHandler.GetInvocationList())
                {
                    var sync = eventHandler.Target as ISynchronizeInvoke;

                    try
                    {
                        if (sync != null && sync.InvokeRequired)
                            sync.Invoke(eventHandler, new object[] { this, e });
                        else
                            eventHandler(this, e);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Gets another instance of the server from the connection provided with this instance.
        /// </summary>
        /// <returns>A new <see cref="SMSM.Server"/> instance.</returns>
        public SMSM.Server GetNewSmoServer()
        {
            // Returns null before a connection exists. Otherwise it creates a second SMO Server on
            // the same ConnectionContext, with the same prefetch settings applied.
            if (SmoServer == null)
                return null;

            var server = new SMSM.Server(SmoServer.ConnectionContext);
            SetDefaultInitFields(server);
            return server;
        }

        /// <summary>
        /// Clears only the error state. Connected and NotConnected are left untouched.
        /// </summary>
        public void ResetConnectFailedState()
        {
            if (ConnectionState == ConnectionState.ConnectError)
                ConnectionState = ConnectionState.NotConnected;
        }

        /// <summary>
        /// Forces the error state, which makes LockConnection refuse to connect until the state is
        /// reset.
        /// </summary>
        public void SetConnectFailedState()
        {
            ConnectionState = ConnectionState.ConnectError;
        }
        #endregion Protected Methods

        #region Private/Internal Methods
        /// <summary>
        /// Set lockConnection to false only when the caller already holds the connection lock. A
        /// Connected state becomes NotConnected, and a ConnectError stays as it is.
        /// </summary>
        protected void Disconnect(bool lockConnection)
        {
            if (lockConnection)
                Monitor.Enter(connectionLock);
            try
            {
                if (ConnectionState == ConnectionState.Connected)
                    ConnectionState = ConnectionState.NotConnected;

                // The SMO connection should be disconnected regardless whether if it is marked as disconnected.
                if (SmoServer != null)
                {
                    // Closes the SMO connection. Clearing the SMO object then also rebuilds the
                    // display name through SetSMOObject.
                    SmoServer.ConnectionContext.Disconnect();
                    SetSMOObject(null);
                }
            }
            finally
            {
                if (lockConnection)
                    Monitor.Exit(connectionLock);
            }
        }

        /// <summary>
        /// Any edit to the connection properties marks this server modified and refreshes the
        /// display name.
        /// </summary>
        private void ConnectionProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified = true;
            UpdateDisplayName();
        }

        /// <summary>
        /// Builds and installs a new SMO server from the current connection properties. It returns
        /// false when the user cancels the password prompt. On any exception, it disconnects, sets
        /// ConnectError and rethrows.
        /// </summary>
        private bool UpdateSmoServer()
        {
            // A password must be supplied before we can attempt to connect.
            if (!connectionProperties.ContainsCredentials)
            {
                // Handlers receive a clone, so edits made during the prompt do not touch the live
                // properties unless the prompt is accepted.
                var eventArgs = new PasswordNeededEventArgs(connectionProperties.Clone());

                OnPasswordNeeded(eventArgs);

                if (eventArgs.Cancel)
                {
                    // After a cancelled prompt, no SMO object is left behind, and Connect records
                    // ConnectError from the false result.
                    SetSMOObject(null);

                    return false;
                }

                // The setter subscribes to the new properties and marks the server modified.
                ConnectionProperties = eventArgs.ConnectionProperties;
            }

            try
            {
                var smcConnection = new SMC.ServerConnection() { ConnectionString = connectionProperties.ConnectionString };

                var smoServer = new SMSM.Server(smcConnection);

                SetDefaultInitFields(smoServer);

                // Installing the object also rebuilds the display name, which reads the server's
                // version and login. Exceptions from building or installing the object are handled
                // by the catch below.
                SetSMOObject(smoServer);

                return true;
            }
            catch (Exception)
            {
                // The state is set to ConnectError after Disconnect, because Disconnect's
                // SetSMOObject(null) runs Refresh, which would clear an earlier ConnectError.
                Disconnect();
                ConnectionState = ConnectionState.ConnectError;
                throw;
            }
        }

        private bool IsExpressEdition()
        {
            // Express is detected by edition text, and only from major version 9 on. For example,
            // an edition of "Express Edition (64-bit)" on version 10 counts, and any version-8
            // server never does. SmoServer must not be null; the callers shown check it first or
            // run only while connected.
            return (SmoServer.VersionMajor >= 9) && SmoServer.Edition.StartsWith("express edition", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Loads database wrappers through a separate connection built from the connection string.
        /// isLight true prefetches only IsSystemObject, and false adds IsAccessible. Each database
        /// becomes a UserDatabase or a SystemDatabase by IsSystemObject. ToList runs the query
        /// before the finally block disconnects, and the result is returned read-only.
        /// </summary>
        private IList<Database> LoadDatabases(bool isLight)
        {
            SMC.ServerConnection serverConnection = null;
            try
            {
                serverConnection = new SMC.ServerConnection() { ConnectionString = connectionProperties.ConnectionString };

                var server = new SMSM.Server(serverConnection);
                server.SetDefaultInitFields(typeof(SMSM.Database), isLight ? new[] { "IsSystemObject" } : new[] { "IsSystemObject", "IsAccessible" });
                return server.Databases.Cast<SMSM.Database>().Select(db =>
                {
                    if (!db.IsSystemObject)
                        return (Database)new UserDatabase(this, db);
                    else
                        return (Database)new SystemDatabase(this, db);
                }).ToList().AsReadOnly();
            }
            finally
            {
                serverConnection?.Disconnect();
            }
        }
        #endregion Private/Internal Methods
    }
}
