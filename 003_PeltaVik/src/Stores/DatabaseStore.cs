using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Xml.Serialization;
using PeltaVik.ConnectionProperties;
using PeltaVik.Security.ProtectedObjects;
using PeltaVik.Data.SqlClient;

namespace PeltaVik.Stores
{
    /// <summary>Resource store supported by a relational database.</summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public abstract class DatabaseStore : StoreBase
    {
        /// <summary>
        /// Starts as an empty settings object, so DisplayName and the write-only setters below can
        /// use ConnectionProperties without a null check, until a caller assigns null.
        /// </summary>
        private SqlConnectionProperties connectionProperties = new SqlConnectionProperties();

        /// <summary>Database stores are ready-only and can never initiate a save.</summary>
        public override bool CanSave
        {
            get { return false; }
        }

        /// <summary>Database stores are always considered to exist, even if the database records don't.</summary>
        public override bool Exists
        {
            get { return true; }
        }

        /// <summary>Human-readable name of this store.</summary>
        public override string DisplayName
        {
            get
            {
                string server = ConnectionProperties.DataSource;
                string database = ConnectionProperties.InitialCatalog;

                // With no server the name is a placeholder; with a server but no database it is
                // the server alone; only with both is the database shown in brackets, e.g. "sql01
                // [Sales]".
                if (server.Length == 0 || database.Length == 0)
                {
                    if (server.Length == 0)
                        return "Unknown Database";
                    else
                        return server;
                }
                else
                {
                    return (server + " [" + database + ']');
                }
            }
        }

        /// <summary>Connection properties used by this store.</summary>
        public SqlConnectionProperties ConnectionProperties
        {
            get { return connectionProperties; }
            set { connectionProperties = value; }
        }

        /// <summary>Encrypted form of <see cref="DatabaseCredentials"/> used to access this store.</summary>
        [Browsable(false)]
        public ProtectedObject EncryptedCredentials
        {
            // Write-only in practice: the getter always returns null, so the credentials are never
            // serialized back out. A value is only consumed here and moved into
            // ConnectionProperties.
            get { return null; }
            set
            {
                DatabaseCredentials credentials = null;

                // Only an access token found under the empty-string key is tried. If there is no
                // token or the unlock fails, credentials stay null and ConnectionProperties is
                // left unchanged.
                AccessToken token = (value == null ? null : value.FindAccessToken(String.Empty));
                if (token != null && value.Unlock(token))
                    credentials = value.ObjectToProtect as DatabaseCredentials;

                if (credentials != null)
                {
                    // Integrated authentication switches IntegratedSecurity on and leaves any
                    // earlier UserID and Password in place. Any other type turns it off and copies
                    // both fields.
                    if (credentials.AuthenticationType == DatabaseAuthenticationType.NTAuthentication)
                        ConnectionProperties.IntegratedSecurity = true;
                    else
                    {
                        ConnectionProperties.IntegratedSecurity = false;
                        ConnectionProperties.UserID = credentials.UserName;
                        ConnectionProperties.Password = credentials.Password;
                    }
                    // Encryption is only ever switched on here, never off, so an earlier true
                    // value survives credentials that do not ask for it.
                    if (credentials.UseEncryption)
                        ConnectionProperties.ConnectionStringBuilder.Encrypt = true;
                }
            }
        }

        /// <summary>Database server name.</summary>
        [Browsable(false)]
        public string ServerName
        {
            // These setters forward to ConnectionProperties. The getters return fixed values
            // (null, or -1 for the port) so that these properties are never written back when the
            // store is serialized.
            get { return null; }
            set { ConnectionProperties.ServerName = value; }
        }

        /// <summary>Database server instance name.</summary>
        [Browsable(false)]
        public string InstanceName
        {
            get { return null; }
            set { ConnectionProperties.InstanceName = value; }
        }

        /// <summary>Database server port number.</summary>
        [Browsable(false), DefaultValue(-1)]
        public int ServerPort
        {
            get { return -1; }
            set { ConnectionProperties.ServerPort = value; }
        }

        /// <summary>Database name.</summary>
        [Browsable(false)]
        public string DatabaseName
        {
            get { return null; }
            // A null database name is stored as empty so DisplayName can read its Length without a
            // null check.
            set { ConnectionProperties.InitialCatalog = value ?? String.Empty; }
        }

        /// <summary>Default constructor.</summary>
        protected DatabaseStore()
            : base(null)
        {
        }

        /// <summary>Constructor.</summary>
        protected DatabaseStore(StoreManager storeManager)
            : base(storeManager)
        {
        }

        /// <summary>Initializes this object by replicating the settings from another existing object.</summary>
        /// <param name="source">The source object.</param>
        /// <param name="preserveKeys">True to preserve keys from <paramref name="source"/>; False to generate new keys.</param>
        public override void InitializeFrom(StoreBase source, bool preserveKeys)
        {
            base.InitializeFrom(source, preserveKeys);

            // Only another DatabaseStore supplies connection settings. The clone keeps the copy
            // separate from the source's ConnectionProperties, so later edits to one do not reach
            // the other.
            DatabaseStore storeSource = source as DatabaseStore;
            if (storeSource != null)
                ConnectionProperties = storeSource.ConnectionProperties.Clone();
        }

        /// <summary>Gets the String value of this instance.</summary>
        /// <returns>The value of the <see cref="DisplayName"/> property.</returns>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>Removes this store.</summary>
        public virtual void Remove()
        {
            // A store with no manager is not in any managed list, so there is nothing to remove.
            // StoreBaseCollection.Remove throws if the store is not found.
            if (storeManager != null)
                storeManager.Stores.Remove(this);
        }
    }
}
