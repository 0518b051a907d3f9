using System;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml.Serialization;
using PeltaVik.Data;
using PeltaVik.Security.Cryptography;
using System.ComponentModel;
using PeltaVik.Security.SecureStringEx;

namespace PeltaVik.ConnectionProperties
{
    /// <summary>
    /// Encapsulates parameters needed to open a SQL Server connection.
    /// </summary>
    /// <remarks>
    /// This object represents a logical connection in the context of the PeltaVik object hierarchy and in order to provide the best possible performance, SqlConnection objects are pooled and their underlying connections are reused whenever possible. 
    /// <para>
    /// See http://msdn.microsoft.com/en-us/library/8xx3tyca.aspx for details on default values.
    /// </para>
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SqlConnectionProperties : ConnectionProperties<SqlConnectionStringBuilder, SqlConnectionProperties>
    {
        /// <summary>
        /// Reported by ServerPort when DataSource carries no ",port" suffix.
        /// </summary>
        private const int DefaultServerPort = 1433;

        /// <summary>
        /// Gets or sets a value indicating whether to decrypt the <see cref="Password"/> when setting the <see cref="ConnectionString"/> property.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="Password"/> should be decrypted; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public bool ShouldDecrypt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to encrypt the <see cref="Password"/> when getting the <see cref="ConnectionString"/> property.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="Password"/> should be encrypted; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public bool ShouldEncrypt { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Password"/> contained in the <see cref="ConnectionString"/> is encrypted.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="Password"/> is encrypted; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool Encrypted
        {
            get
            {
                // Reports only what the getter of ConnectionStringWithEncryptedPassword would
                // emit: encryption on and a password actually present.
                return ShouldEncrypt && ConnectionStringBuilder.ShouldSerialize("Password");
            }
            set
            {
                // The setter does not change this getter; it only tells the text setter to
                // decrypt, and must be applied before ConnectionStringWithEncryptedPassword during
                // XML loading.
                ShouldDecrypt = value;
            }
        }

        /// <summary>
        /// Gets or sets a connection string which the <see cref="Password"/> is encrypted.
        /// </summary>
        [XmlText]
        [Browsable(false)]
        [DefaultValue("")]
        public string ConnectionStringWithEncryptedPassword
        {
            get
            {
                if (ShouldEncrypt && ConnectionStringBuilder.ShouldSerialize("Password"))
                {
                    // Encrypts into a copy so the live builder keeps the plain password for
                    // connecting.
                    return new SqlConnectionStringBuilder(ConnectionStringBuilder.ConnectionString) { Password = DataProtection.Encrypt(ConnectionStringBuilder.Password) }.ConnectionString;
                }

                return ConnectionStringBuilder.ConnectionString;
            }
            set
            {
                // Assigning replaces every key, so any earlier UserID or Password set directly is
                // lost.
                ConnectionStringBuilder.ConnectionString = value;
                // Decrypts only when Encrypted was read as true beforehand; otherwise the stored
                // password is kept as written.
                if (ShouldDecrypt && ConnectionStringBuilder.ShouldSerialize("Password"))
                {
                    ConnectionStringBuilder.Password = DataProtection.Decrypt(ConnectionStringBuilder.Password);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether User ID and Password are specified in the connection
        /// (when <code>false</code>) or whether the current Windows account credentials are
        /// used for authentication (when <code>true</code>).
        /// </summary>
        [XmlIgnore]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [Description("Indicates whether the connection is to be a secure connection or not. When integrated security is on, SQL Server leverages Windows NT authentication to validate SQL Server logon accounts.")]
        public bool IntegratedSecurity
        {
            get
            {
                return ConnectionStringBuilder.IntegratedSecurity;
            }
            set
            {
                if (ConnectionStringBuilder.IntegratedSecurity != value)
                {
                    if (value)
                    {
                        ConnectionStringBuilder.IntegratedSecurity = true;
                    }
                    else
                    {
                        // Removing the key rather than writing false keeps the connection string
                        // free of a default entry.
                        ConnectionStringBuilder.Remove("Integrated Security");
                    }
                    OnPropertyChanged("IntegratedSecurity");
                }
            }
        }

        /// <summary>
        /// Gets or sets the user ID to be used when connecting to <see cref="DataSource"/>.
        /// </summary>
        [XmlIgnore]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        [Description("Specifies username for SQL Server authentication login.")]
        public string UserID
        {
            get
            {
                return ConnectionStringBuilder.UserID;
            }
            set
            {
                if (ConnectionStringBuilder.UserID != value)
                {
                    // Null or empty removes the key so it is neither serialized nor counted by
                    // ShouldSerialize.
                    if (String.IsNullOrEmpty(value))
                    {
                        ConnectionStringBuilder.Remove("User ID");
                    }
                    else
                    {
                        ConnectionStringBuilder.UserID = value;
                    }
                    OnPropertyChanged("UserID");
                }
            }
        }

        /// <summary>
        /// Gets or sets the password for the account logging in to <see cref="DataSource"/>.
        /// </summary>
        [XmlIgnore]
        [RefreshProperties(RefreshProperties.All)]
        [PasswordPropertyText(true)]
        [DefaultValue("")]
        [Description("Specifies password for SQL Server authentication login.")]
        public string Password
        {
            get
            {
                return ConnectionStringBuilder.Password;
            }
            set
            {
                if (ConnectionStringBuilder.Password != value)
                {
                    // Null or empty removes the key, which also makes Encrypted false.
                    if (String.IsNullOrEmpty(value))
                    {
                        ConnectionStringBuilder.Remove("Password");
                    }
                    else
                    {
                        ConnectionStringBuilder.Password = value;
                    }
                    OnPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="SecureString" /> that contains the password for the account logging in to <see cref="DataSource" />.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public SecureString SecurePassword
        {
            get
            {
                return ConnectionStringBuilder.Password.ToSecureString();
            }
            set
            {
                // A null SecureString clears the password to an empty string; no PropertyChanged
                // is raised here.
                ConnectionStringBuilder.Password = (value != null ? value.ToPlainString() : null) ?? String.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the server name and instance or network address of the server you are connecting to.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string DataSource
        {
            get
            {
                return ConnectionStringBuilder.DataSource;
            }
            set
            {
                ConnectionStringBuilder.DataSource = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the database associated with the connection.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string InitialCatalog
        {
            get
            {
                return ConnectionStringBuilder.InitialCatalog;
            }
            set
            {
                ConnectionStringBuilder.InitialCatalog = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the application associated with the connection string.
        /// </summary>
        /// <value>
        /// The name of the application, or ".Net SqlClient Data Provider" if no name has been supplied.
        /// </value>
        [XmlIgnore]
        [Browsable(false)]
        public string ApplicationName
        {
            get
            {
                return ConnectionStringBuilder.ApplicationName;
            }
            set
            {
                ConnectionStringBuilder.ApplicationName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the server that hosts the database instance.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string ServerName
        {
            get
            {
                var dataSource = ConnectionStringBuilder.DataSource;
                var instanceNameIndex = dataSource.IndexOf('\\');
                var portNumberIndex = dataSource.LastIndexOf(',');
                // DataSource is "server[\instance][,port]"; the server ends at the first
                // backslash, or else at the last comma. Example: "db1\sales,1500" gives "db1".
                var servername = instanceNameIndex == -1 ? portNumberIndex == -1 ? dataSource : dataSource.Substring(0, portNumberIndex) : dataSource.Substring(0, instanceNameIndex);

                // Every loopback spelling is normalized to "(local)" so comparisons treat them as
                // one server.
                return String.Equals(servername, "(local)", StringComparison.OrdinalIgnoreCase) || String.Equals(servername, "localhost", StringComparison.OrdinalIgnoreCase) || servername == "127.0.0.1" || servername == "::1" || servername == "." ? "(local)" : servername;
            }
            set
            {
                // With no DataSource yet the value is taken whole, so it may itself contain an
                // instance or port.
                if(String.IsNullOrEmpty(ConnectionStringBuilder.DataSource) && !String.IsNullOrEmpty(value))
                {
                    ConnectionStringBuilder.DataSource = value;
                    return;
                }

                var dataSource = ConnectionStringBuilder.DataSource;
                // An empty server name becomes "." so an existing instance or port suffix still
                // has a host.
                var serverName = String.IsNullOrEmpty(value) ? "." : value;
                var instanceNameIndex = dataSource.IndexOf('\\');
                var portNumberIndex = dataSource.LastIndexOf(',');
                // Example: DataSource "old\sales,1500" with value "new" gives "new\sales,1500".
                ConnectionStringBuilder.DataSource = instanceNameIndex == -1 ? portNumberIndex == -1 ? serverName : serverName + dataSource.Substring(portNumberIndex) : serverName + dataSource.Substring(instanceNameIndex);
            }
        }

        /// <summary>
        /// Gets or sets the name of an instance of SQL Server hosted on <see cref="ServerName"/>.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string InstanceName
        {
            get
            {
                var dataSource = DataSource;
                var instanceNameIndex = dataSource.IndexOf('\\');
                var portNumberIndex = dataSource.LastIndexOf(',');

                if(instanceNameIndex != -1)
                {
                    // The pre-increment makes the length portNumberIndex - instanceNameIndex - 1.
                    // Example: "db1\sales,1500" gives "sales".
                    return portNumberIndex != -1 ? dataSource.Substring(instanceNameIndex + 1, portNumberIndex - ++instanceNameIndex) : dataSource.Substring(instanceNameIndex + 1);
                }

                return String.Empty;
            }
            set
            {
                if(String.IsNullOrEmpty(ConnectionStringBuilder.DataSource) && !String.IsNullOrEmpty(value))
                {
                    // Assumes the local host when only an instance name is known.
                    ConnectionStringBuilder.DataSource = string.Format(@".\{0}", value);
                    return;
                }

                var dataSource = DataSource;
                var instanceName = String.IsNullOrEmpty(value) ? String.Empty : string.Format(@"\{0}", value);
                var instanceNameIndex = dataSource.IndexOf('\\');
                var portNumberIndex = dataSource.LastIndexOf(',');
                // Example: "db1,1500" with value "sales" gives "db1\sales,1500"; an empty value
                // drops the instance and keeps the port.
                ConnectionStringBuilder.DataSource = instanceNameIndex == -1 ? portNumberIndex == -1 ? dataSource + instanceName : dataSource.Substring(0, portNumberIndex) + instanceName + dataSource.Substring(portNumberIndex) : dataSource.Substring(0, instanceNameIndex) + instanceName + (portNumberIndex == -1 ? String.Empty : dataSource.Substring(portNumberIndex));
            }
        }

        /// <summary>
        /// Gets or sets the port number where SQL Server accepts TCP/IP client connections.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public int ServerPort
        {
            get
            {
                var dataSource = DataSource;
                var portNumberIndex = dataSource.LastIndexOf(',');

                // int.Parse throws FormatException when text after the last comma is not a number.
                return portNumberIndex != -1 ? int.Parse(dataSource.Substring(portNumberIndex+1)) : DefaultServerPort;
            }
            set
            {
                // Zero or negative with no DataSource leaves it empty.
                if(String.IsNullOrEmpty(ConnectionStringBuilder.DataSource) && value > 0)
                {
                    ConnectionStringBuilder.DataSource = string.Format(".,{0}", value);
                    return;
                }

                var dataSource = DataSource;
                var portNumberIndex = dataSource.LastIndexOf(',');
                // A value of zero or less removes the port suffix. Example: "db1\sales" with 1500
                // gives "db1\sales,1500".
                ConnectionStringBuilder.DataSource = (portNumberIndex == -1 ? dataSource : dataSource.Substring(0, portNumberIndex)) + (value > 0 ? string.Format(",{0}", value) : String.Empty);
            }
        }

        /// <summary>
        /// Indicates whether the connection uses credentials (integrated or none).
        /// </summary>
        /// <returns>True if the connection uses credentials; otherwise, false.</returns>
        [XmlIgnore]
        [Browsable(false)]
        public bool ContainsCredentials
        {
            // SQL logins count only when both user and password are non-empty.
            get { return ConnectionStringBuilder.IntegratedSecurity || (!String.IsNullOrEmpty(ConnectionStringBuilder.UserID) && !String.IsNullOrEmpty(ConnectionStringBuilder.Password)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlConnectionProperties"/> class.
        /// </summary>
        public SqlConnectionProperties()
        {
            // Only this constructor sets the name and timeout; the string and deserialization
            // constructors keep what the string holds.
            ConnectionStringBuilder.ApplicationName = "TorvoLio Combine";

            var connectionTimeout = ConnectionSettings.Instance.ConnectionTimeout;
            // Assigned only when different so the key is not added when it already matches.
            if(this.ConnectionStringBuilder.ConnectTimeout != connectionTimeout)
            {
                this.ConnectionStringBuilder.ConnectTimeout = connectionTimeout;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlConnectionProperties"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public SqlConnectionProperties(string connectionString)
        {
            this.ConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionProperties&lt;TDbConnectionStringBuilder, TCloneable&gt;" /> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected SqlConnectionProperties(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Creates a new instance of a class with the same value as an existing instance.
        /// </summary>
        /// <returns>
        /// A clone of this instance.
        /// </returns>
        public override SqlConnectionProperties Clone()
        {
            // The builder is rebuilt from its string so the clone shares no state; event
            // subscribers are not copied.
            return new SqlConnectionProperties
                       {
                           ShouldEncrypt = ShouldEncrypt,
                           ShouldDecrypt = ShouldDecrypt,
                           ConnectionStringBuilder = new SqlConnectionStringBuilder(ConnectionStringBuilder.ConnectionString),
                       };
        }

        /// <summary>
        /// Converts this instance to a string.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance of <see cref="SqlConnectionProperties"/>.</returns>
        public override string ToString()
        {
            // Masks the password so the text can be shown or logged.
            return !String.IsNullOrEmpty(ConnectionStringBuilder.Password) ? new SqlConnectionStringBuilder(ConnectionStringBuilder.ConnectionString) { Password = "*****" }.ConnectionString : ConnectionStringBuilder.ConnectionString;
        }
    }
}
