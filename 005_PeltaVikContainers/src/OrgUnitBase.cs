/*
 * Holds one node's database connection settings in a tree of objects and works out which settings
 * apply to that node. When UseParentConnectionProperties is set, ResolvedConnectionProperties
 * clones the nearest OrgUnitBase parent's resolved settings, walking up the tree, and copies in
 * only the keys named by AlwaysOverridenPropertiesKeys from this node's own settings. Otherwise
 * the node's own ConnectionProperties are used. Changes to credential-related settings mark the
 * object Modified and ask the nearest StoredRepositoryEnvironments ancestor to save. That ancestor
 * holds the save back while a Begin/EndRepoCredentialsUpdate bracket is open. Binary serialization
 * writes the fields in GetObjectData and reads them back in the SerializationInfo constructor, and
 * OnDeserialization attaches the change handler again.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using PeltaVik.Collections.Generic;
using PeltaVik.ConnectionProperties;
using PeltaVik.Design;
using PeltaVik.Security.ProtectedObjects;

namespace PeltaVik.Containers
{
    /// <summary>
    /// Abstract base for nodes that carry connection settings; derived types can widen
    /// AlwaysOverridenPropertiesKeys and switch SetCredentialsRequired off.
    /// </summary>
    [Serializable]
    [System.ComponentModel.TypeConverter(typeof(ObjectBaseConverter))]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    [System.ComponentModel.Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    public abstract class OrgUnitBase : ObjectBase
    {
        #region Properties
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return Name; }
        }

        /// <summary>
        /// Empty by default, so a node that inherits copies nothing of its own into the parent's
        /// settings; a new array is built on each read.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public virtual string[] AlwaysOverridenPropertiesKeys
        {
            get { return new string[] { }; }
        }

        [System.ComponentModel.Category("Connection properties")]
        [System.ComponentModel.DisplayName("Use Parent connection properties")]
        [System.ComponentModel.Description("Indicates that will be used the parent connection properties.")]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool UseParentConnectionProperties
        {
            get { return useParentConnectionProperties; }
            set
            {
                // The equality check keeps a repeated assignment from marking the object modified
                // or requesting a repository save.
                if(value != useParentConnectionProperties)
                {
                    useParentConnectionProperties = value;
                    SaveRepoCredentials();
                    Modified = true;
                } // if
            }
        }

        /// <summary>
        /// Gate for the Credentials setter: when a derived type returns false, any assigned
        /// Credentials are ignored.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        protected virtual bool SetCredentialsRequired
        {
            get { return true; }
        }

        [System.ComponentModel.Category("Connection properties")]
        // The trailing space keeps the label apart from its category's name, which Mono's PropertyGrid would drop.
        [System.ComponentModel.DisplayName("Connection properties ")]
        [System.ComponentModel.Description("Connection properties which associated with this item.")]
        public SqlConnectionProperties ConnectionProperties
        {
            get
            {
                // Created on first read, so the getter never returns null; the constructor relies
                // on this to attach its handler.
                return
                    connectionProperties ??
                    (connectionProperties = new SqlConnectionProperties());
            }
            set
            {
                // The handler goes on the incoming object so later edits to it mark this node
                // modified; unlike the boolean setters, this setter does not compare values or
                // request a credentials save.
                connectionProperties = value;
                connectionProperties.PropertyChanged += ConnectionProperties_PropertyChanged;
                Modified = true;
            }
        }

        [System.ComponentModel.Category("Connection properties")]
        [System.ComponentModel.DisplayName("Prompt for credentials")]
        [System.ComponentModel.Description("Indicates that the user will be prompted for authentication credentials.")]
        [System.ComponentModel.DefaultValue(false)]
        public bool PromptForCredentials
        {
            get
            {
                return promptForCredentials;
            }
            set
            {
                if(value != promptForCredentials)
                {
                    promptForCredentials = value;
                    SaveRepoCredentials();
                    Modified = true;
                } // if
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Category("Connection properties")]
        [System.ComponentModel.DisplayName("Resolved Connection String")]
        [System.ComponentModel.Description("Connection string which will be used for this item.")]
        public string ResolvedConnectionString
        {
            get { return ResolvedConnectionProperties.ToString(); }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public SqlConnectionProperties ResolvedConnectionProperties
        {
            get
            {
                // Example: if the parent resolves to some server and user, and
                // AlwaysOverridenPropertiesKeys names a key present in this node's own builder,
                // the result is the parent's clone with that key added or replaced by this node's
                // value. A root with no OrgUnitBase parent starts from empty settings.
                if(UseParentConnectionProperties)
                {
                    // Recursion climbs through each ancestor that also inherits and stops at the
                    // first one that does not, or at a parent that is not an OrgUnitBase.
                    SqlConnectionProperties properties = (Parent as OrgUnitBase)?.ResolvedConnectionProperties?.Clone() ?? new SqlConnectionProperties();
                    foreach(string key in AlwaysOverridenPropertiesKeys)
                    {
                        if(ConnectionProperties.ConnectionStringBuilder.ContainsKey(key))
                            properties.ConnectionStringBuilder.Add(key, ConnectionProperties.ConnectionStringBuilder[key]);
                    }
                    return properties;
                } // if
                // When not inheriting, callers get the node's own settings object itself, so
                // changes to it fire this node's change handler.
                return ConnectionProperties;
            }
        }

        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Debug")]
        public bool PromptRequired
        {
            get
            {
                // True when prompting was requested or when the resolved settings report no
                // credentials.
                return PromptForCredentials || !ResolvedConnectionProperties.ContainsCredentials;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Debug")]
        [System.ComponentModel.DefaultValue(false)]
        public bool AreCredentialsEncrypted
        {
            get
            {
                return false;
            }
            set
            {
                // The setter stores areCredentialsEncrypted, which Decrypt reads to decide whether
                // to decrypt; the getter does not read that field.
                if(value != areCredentialsEncrypted)
                {
                    areCredentialsEncrypted = value;
                    Modified = true;
                } // if
            }
        }
        #endregion

        #region Serialized Properties
        [System.ComponentModel.DefaultValue("")]
        public string Description
        {
            get
            {
                return
                    description ??
                    (description = string.Empty);
            }
            set
            {
                // A different value marks the object modified and runs the repository
                // insert/update operation; the getter turns a null field into an empty string.
                if(value != description)
                {
                    description = value;
                    Modified = true;
                    ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        public Credentials Credentials
        {
            get
            {
                return null;
            }
            set
            {
                // A null value, or a type whose SetCredentialsRequired is false, leaves everything
                // unchanged.
                if(
                    (null != value) &&
                    SetCredentialsRequired
                    )
                {
                    // The boolean fields are written directly, so the property setters' Modified
                    // and save steps are skipped; NT authentication turns integrated security on,
                    // and SQL authentication turns it off and copies the user name and password.
                    switch(value.AuthenticationType)
                    {
                        // Prompt and UseParentSetting only raise a flag and leave the other
                        // settings as they were.
                        case AuthenticationType.Prompt:
                            promptForCredentials = true;
                            break;
                        case AuthenticationType.UseParentSetting:
                            useParentConnectionProperties = true;
                            break;
                        case AuthenticationType.NTAuthentication:
                            useParentConnectionProperties = false;
                            ConnectionProperties.IntegratedSecurity = true;
                            break;
                        case AuthenticationType.SqlAuthentication:
                            useParentConnectionProperties = false;
                            ConnectionProperties.IntegratedSecurity = false;
                            ConnectionProperties.UserID = value.UserName;
                            ConnectionProperties.Password = value.Password;
                            break;
                    } // switch
                    // Encryption is only ever switched on here, never off.
                    if(value.UseEncryption)
                        ConnectionProperties.ConnectionStringBuilder.Encrypt = true;
                } // if
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ProtectedObject EncryptedCredentials
        {
            get
            {
                return null;
            }
            set
            {
                // Only stored, for Decrypt to read later; the getter yields null.
                encryptedCredentials = value;
            }
        }
        #endregion

        #region Private Properties
        private bool areCredentialsEncrypted;
        private ProtectedObject encryptedCredentials;
        private SqlConnectionProperties connectionProperties;
        private bool promptForCredentials;
        private string description = string.Empty;
        /// <summary>
        /// Inheriting is the default, matching the property's DefaultValue(true) and the fallback
        /// used when deserialized data lacks this entry.
        /// </summary>
        private bool useParentConnectionProperties = true;
        #endregion

        #region Completely Hidden Properties
        [System.ComponentModel.Browsable(false)]
        [XmlIgnore]
        public Environment Environment
        {
            // Null when this object is not an Environment and has no Environment ancestor.
            get
            {
                // Look for the <Environment> object which owns this object..
                if(!(this is Environment))
                    return FindAncestor(typeof(Environment)) as Environment;
                // This object is the <Environment> object which we are looking for itself..
                return this as Environment;
            }
        }

        [XmlIgnore]
        public string RelativePath
        {
            get
            {
                // Find the instance of the Environment object which owns this object.
                Environment environment = FindAncestor(typeof(Environment)) as Environment;
                // With no Environment ancestor found, the full Path is returned instead.
                if(null != environment)
                    return GetRelativePath(this, environment);
                else
                    return Path;
            }
        }
        #endregion

        #region Constructors
        protected OrgUnitBase() : base()
        {
            // Reading ConnectionProperties here creates the default settings object, so the
            // handler is attached from the start.
            ConnectionProperties.PropertyChanged += ConnectionProperties_PropertyChanged;
        }

        /// <summary>
        /// No handler is attached here; OnDeserialization does that once deserialization completes.
        /// </summary>
        protected OrgUnitBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Entries are matched by name, so unknown entries are skipped and missing ones keep
            // the field initializers' values. Booleans of the wrong type fall back to false,
            // except useParentConnectionProperties, which falls back to true.
            foreach(var entry in info)
            {
                switch(entry.Name)
                {
                    case "OrgUnitBase+areCredentialsEncrypted":
                        areCredentialsEncrypted = (entry.Value as bool?).GetValueOrDefault();
                        break;
                    case "OrgUnitBase+credentials":
                        // Goes through the Credentials setter, which applies the value to
                        // connectionProperties and the flags; entries read later in the loop, such
                        // as connectionProperties or the flag entries, overwrite what it set.
                        Credentials = entry.Value as Credentials;
                        break;
                    case "OrgUnitBase+description":
                        description = entry.Value as string;
                        break;
                    case "OrgUnitBase+encryptedCredentials":
                        encryptedCredentials = entry.Value as ProtectedObject;
                        break;
                    case "OrgUnitBase+connectionProperties":
                        connectionProperties = entry.Value as SqlConnectionProperties;
                        break;
                    case "OrgUnitBase+promptForCredentials":
                        promptForCredentials = (entry.Value as bool?).GetValueOrDefault();
                        break;
                    case "OrgUnitBase+useParentConnectionProperties":
                        useParentConnectionProperties = (entry.Value as bool?).GetValueOrDefault(true);
                        break;
                } // switch
            } // foreach
        }
        #endregion

        #region Public Methods
        public override void Decrypt(string password)
        {
            // Base decryption runs first, then credentials are handled on their own.
            base.Decrypt(password);
            // Decrypt always the credentials. The parent might not be encrypted, but credentials could be by design..
            if(areCredentialsEncrypted)
            {
                // When no encrypted object is stored, a fresh Credentials is applied instead; a
                // result that is not a Credentials leaves everything as it was.
                Credentials decryptedCredentials = (encryptedCredentials != null ? DecryptObject(encryptedCredentials, password) : new Credentials()) as Credentials;
                if(null != decryptedCredentials)
                {
                    // Applied through the setter; then the encrypted copy is dropped and the flag
                    // cleared so a second Decrypt does nothing.
                    Credentials = decryptedCredentials;
                    EncryptedCredentials = null;
                    AreCredentialsEncrypted = false;
                } // if
            } // if
        }

        public override bool Equals(object obj)
        {
            // Compares base equality, connection settings and description; any exception during
            // the comparison yields false.
            try
            {
                return
                    base.Equals(obj) &&
                    (obj is OrgUnitBase options) &&
                    ConnectionProperties.Equals(options.ConnectionProperties) &&
                    Description == options.Description;
            } // try
            catch(Exception)
            {
                // Suppress exceptions.
            } // catch
            return false;
        }

        public override int GetHashCode()
        {
            // Kept as the base value, which stays consistent with Equals because equal objects
            // must already be equal under base.Equals.
            return base.GetHashCode();
        }

        public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
        {
            base.InitializeFrom(source, deep, preserveKeys);
            // The copy runs with Initializing set so SaveRepoCredentials does nothing during the
            // property setters; the finally clears the flag even if a step throws.
            // base.InitializeFrom runs before this bracket.
            Initializing = true;
            try
            {
                if(source is OrgUnitBase options)
                {
                    Description = options.Description;
                    // The setter attaches this object's change handler to the cloned settings.
                    ConnectionProperties = options.ConnectionProperties.Clone();
                    PromptForCredentials = options.PromptForCredentials;
                    UseParentConnectionProperties = options.UseParentConnectionProperties;
                } // if
            } // try
            finally
            {
                Initializing = false;
            } // finally
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // If no settings were stored, the getter first creates a fresh object, then the
            // handler is attached.
            ConnectionProperties.PropertyChanged += ConnectionProperties_PropertyChanged;
        }


        public override void Reset()
        {
            base.Reset();
            // Goes through the setters, so the object is marked modified;
            // UseParentConnectionProperties is not reset.
            ConnectionProperties = new SqlConnectionProperties();
            Description = string.Empty;
            PromptForCredentials = false;
        }
    
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
        {
            // Entry names must match the switch in the deserialization constructor. The
            // credentials entry holds the Credentials getter's value, and the encrypted flag is
            // written as false.
            base.GetObjectData (info, context);
            info.AddValue("OrgUnitBase+areCredentialsEncrypted", false);
            info.AddValue("OrgUnitBase+credentials", Credentials);
            info.AddValue("OrgUnitBase+description", description);
            info.AddValue("OrgUnitBase+connectionProperties", connectionProperties);
            info.AddValue("OrgUnitBase+promptForCredentials", promptForCredentials);
            info.AddValue("OrgUnitBase+useParentConnectionProperties", useParentConnectionProperties);
        }

        public virtual void FindEnvironmentVariables(Set<string> foundVars, Dictionary<ObjectBase, Set<string>> varToObjectMap)
        {
            // The base version only recurses into child items that are OrgUnitBase.
            foreach(ObjectBase item in Items)
            {
                (item as OrgUnitBase)?.FindEnvironmentVariables(foundVars, varToObjectMap);
            }
        }

        public void BeginRepoCredentialsUpdate()
        {
            // Must be paired with EndRepoCredentialsUpdate under the same Initializing state, or
            // the ancestor's counter is left unbalanced.
            if(!Initializing)
                FindAncestor<StoredRepositoryEnvironments>()?.BeginRepoCredentialsUpdate();
        }

        public void EndRepoCredentialsUpdate()
        {
            if(!Initializing)
                FindAncestor<StoredRepositoryEnvironments>()?.EndRepoCredentialsUpdate();
        }

        public void FireLoadError(string message)
        {
            // Reports through the nearest StoredObjectBase ancestor found with the true argument;
            // with none, the message is dropped.
            FindAncestor<PeltaVik.Stores.StoredObjectBase>(true)?.OnLoadError(message);
        }

        public void FireSaveError(string message)
        {
            FindAncestor<PeltaVik.Stores.StoredObjectBase>(true)?.OnSaveError(message);
        }

        public void OnCredentialsModified()
        {
            // Has the same effect as a change to the connection settings.
            Modified = true;
            SaveRepoCredentials();
        }

        public void SaveRepoCredentials()
        {
            // Nothing is saved while Initializing or when there is no StoredRepositoryEnvironments
            // ancestor; that ancestor also holds the save back while an update bracket is open.
            if(!Initializing && !Initializing)
                FindAncestor<StoredRepositoryEnvironments>()?.SaveRepoCredentials();
        }
        #endregion

        #region Event Handlers
        private void ConnectionProperties_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Modified = true;
            SaveRepoCredentials();
        }
        #endregion
    }


}
