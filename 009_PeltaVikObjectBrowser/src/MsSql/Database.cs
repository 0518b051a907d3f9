/*
 * Wraps one SQL Server database, read through an SMO Database object, as a browsable node: it
 * shows the database's properties and fills child folders with wrapped database objects. Most
 * child object kinds are built into lazily cached read-only lists. Each list loads on first read
 * under LockConnection, and assigning to its protected setter drops it, so the next read reloads
 * it. The scalar properties are shown as "Not Retrieved" until RetrieveProperties loads them, and
 * LocalRefresh marks them unloaded again. RefreshFolder and RefreshSMOObject reset the SMO-side
 * collections and the matching cached lists, so the next PopulateFolder call reads fresh data.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Containers;
using PeltaVik.ComponentModel;
using PeltaVik.ConnectionProperties;
using PeltaVik.Design;
using PeltaVik.IO;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
{
    /// <summary>
    /// Property grids and designers use the editor and converter attributes. The [NonSerialized]
    /// fields hold only values loaded at run time and are left out of binary serialization, and the
    /// [XmlIgnore] collection properties are left out of XML serialization. Whatever is serialized,
    /// the cached lists and loaded values start empty after deserialization and reload from SMO.
    /// </summary>
    [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [Description("Database")]
    public class Database : MsSqlNamedSource
    {
        #region Public Constructors
        /// <summary>
        /// The base constructor receives the same SMO object. This class also keeps its own
        /// readonly reference, which every loader and refresh method here reads through
        /// SMODatabase.
        /// </summary>
        public Database(Server server, Microsoft.SqlServer.Management.Smo.Database smoDatabase) : base(server, smoDatabase)
        {
            this.smoDatabase = smoDatabase;
            // With every flag false, LocalRefresh skips the base refresh, the dynamic-item
            // removal, the SMO reset and the display-name update. Its only effect is to mark each
            // loaded property as not retrieved, which their initial values already do.
            this.LocalRefresh(false, false, false, false);
        }
        #endregion

        #region Public Properties
        #region Overridden
        /// <summary>
        /// An inaccessible database never reports dynamic items, whatever the base class says. This
        /// matches InternalLoadDynamicItems, which loads nothing in that case.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public override bool ContainsDynamicItems
        {
            get
            {
                return IsAccessible && base.ContainsDynamicItems;
            }
        }

        /// <summary>
        /// Falls back to false when there is no SMO object or when reading the SMO property throws
        /// for any reason, so a database the browser cannot query is treated as a user database.
        /// </summary>
        [Browsable(false)]
        public override bool IsSystemObject
        {
            get
            {
                // Any exception from SMO is swallowed here, because a property getter used by the
                // UI should not throw.
                try
                {
                    if (this.SMODatabase != null)
                    {
                        return this.SMODatabase.IsSystemObject;
                    }
                }
                catch (Exception) { }
                return false;
            }
        }

        /// <summary>
        /// Derived from two values. A database that is not accessible is "inaccessible". An
        /// accessible one is "readonly" only once IsReadOnly has been loaded and is true, and
        /// "normal" otherwise. So before RetrieveProperties runs, an accessible read-only database
        /// still reports "normal".
        /// </summary>
        public override string State
        {
            get
            {
                if (this.IsAccessible)
                {
                    if (!this.IsReadOnly)
                    {
                        return "normal";
                    }
                    return "readonly";
                }
                return "inaccessible";
            }

            // The setter ignores the assigned value, because State is always computed from
            // accessibility and the read-only flag.
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// Lists every data file of every file group in the database, as wrappers built by
        /// LoadDataFiles. The getter loads the list on first use; the list is read-only.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<DataFile> DataFiles
        {
            // If LoadDataFiles cannot take the connection lock, the field stays null and this
            // getter returns null. Callers that enumerate the list must allow for that.
            get { if (this.dataFiles == null) this.LoadDataFiles(); return this.dataFiles; }
            // Any value assigned here, including a non-null list, is discarded. Assigning only
            // clears the cache, and RefreshFolder and RefreshSMOObject use it to force a reload on
            // the next read.
            protected set
            {
                // The cache is cleared only when it holds a list and the lock is taken. If
                // LockConnection fails, the stale list stays in place.
                if ((null != this.dataFiles) && this.LockConnection())
                {
                    // The null check is repeated inside the lock, the same way the loaders check
                    // again before they build.
                    try { if (null != this.dataFiles) { this.dataFiles = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means "not loaded yet". An empty read-only list means it was loaded and
        /// nothing was found or the database was not accessible.
        /// </summary>
        [NonSerialized()]
        private IList<DataFile> dataFiles = null;

        /// <summary>
        /// Shows "Not Retrieved" before LoadDateCreated runs. After that it shows the formatted
        /// creation date, or "N/A" if reading it failed and left an empty string.
        /// </summary>
        [DisplayName("Date Created")]
        public string DateCreated
        {
            get
            {
                if (this.dateCreatedLoaded)
                {
                    // An empty string after loading means the SMO read threw. For example, an SMO
                    // exception gives dateCreated = "" and so the display value "N/A".
                    return this.dateCreated.Length > 0 ? this.dateCreated : "N/A";
                }
                return "Not Retrieved";
            }
        }

        /// <summary>
        /// Holds the creation date formatted with the "g" pattern (short date and short time in the
        /// current culture), or empty after a failure.
        /// </summary>
        [NonSerialized()]
        private string dateCreated = string.Empty;

        /// <summary>
        /// Set to true by LoadDateCreated whether or not the read succeeded. LocalRefresh sets it
        /// back to false.
        /// </summary>
        [NonSerialized()]
        private bool dateCreatedLoaded = false;

        /// <summary>
        /// Holds the database's defaults as wrappers, loaded by LoadDefaults on first read.
        /// Assigning to the setter only clears the cache, following the same pattern as DataFiles.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<Default> Defaults
        {
            get { if (null == this.defaults) this.LoadDefaults(); return this.defaults; }
            protected set
            {
                if ((null != this.defaults) && this.LockConnection())
                {
                    try { if (null != this.defaults) { this.defaults = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the defaults are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<Default> defaults = null;

        /// <summary>
        /// The file groups themselves. DataFiles walks the same SMO file groups but keeps a
        /// separate cache, so clearing one list does not clear the other.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<FileGroup> FileGroups
        {
            get { if (null == this.fileGroups) this.LoadFileGroups(); return this.fileGroups; }
            protected set
            {
                if ((null != this.fileGroups) && this.LockConnection())
                {
                    try { if (null != this.fileGroups) { this.fileGroups = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the file groups are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<FileGroup> fileGroups = null;

        /// <summary>
        /// Holds all user-defined functions, already split into the scalar, table-valued, user and
        /// system wrapper types by LoadFunctions. PopulateFolder filters this one list by wrapper
        /// type.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<Function> Functions
        {
            get { if (null == this.functions) this.LoadFunctions(); return this.functions; }
            protected set
            {
                if ((null != this.functions) && this.LockConnection())
                {
                    try { if (null != this.functions) { this.functions = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the functions are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<Function> functions = null;

        /// <summary>
        /// Shows index space as a size string built from kilobytes. It shows "Unknown" when loading
        /// failed or the database was not accessible, and "Not Retrieved" before loading.
        /// </summary>
        [DisplayName("Index Space Used")]
        public string IndexSpaceUsed
        {
            get
            {
                if (this.indexSpaceUsedLoaded)
                {
                    // LoadIndexSpaceUsed stores an empty string both when the database is not
                    // accessible and when SMO throws, so both cases show "Unknown".
                    return this.indexSpaceUsed.Length > 0 ? this.indexSpaceUsed : "Unknown";
                }
                return "Not Retrieved";
            }
        }

        /// <summary>
        /// Holds the formatted size string, or empty when no value could be read.
        /// </summary>
        [NonSerialized()]
        private string indexSpaceUsed = string.Empty;

        /// <summary>
        /// Set to true by LoadIndexSpaceUsed and set back to false by LocalRefresh.
        /// </summary>
        [NonSerialized()]
        private bool indexSpaceUsedLoaded = false;
        
        /// <summary>
        /// Read live from SMO on each call rather than cached. No SMO object, or any exception,
        /// counts as not accessible, and that gates the loaders, dynamic items and property
        /// retrieval.
        /// </summary>
        [DisplayName("Is Accessible")]
        public bool IsAccessible
        {
            get
            {
                try
                {
                    if (this.SMODatabase != null)
                    {
                        return this.SMODatabase.IsAccessible;
                    }
                }
                catch (Exception) { }
                return false;
            }
        }

        /// <summary>
        /// The raw read-only option. It is meaningful only while isReadOnlyLoaded is true.
        /// </summary>
        [NonSerialized()]
        private bool isReadOnly = false;

        /// <summary>
        /// Set to true by LoadIsReadOnly and cleared by LocalRefresh.
        /// </summary>
        [NonSerialized()]
        private bool isReadOnlyLoaded = false;

        /// <summary>
        /// True only when the option has been loaded and is set. Before loading it reads false,
        /// which affects State and UpdateDisplayName.
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnly
        {
            get { return this.isReadOnlyLoaded && this.isReadOnly; }
        }

        /// <summary>
        /// A three-state display of the same value: "Not Retrieved", "True" or "False".
        /// </summary>
        [DisplayName("Is Read-Only")]
        public string IsReadOnlyDisplay
        {
            get
            {
                if (this.isReadOnlyLoaded)
                {
                    return this.isReadOnly ? "True" : "False";
                }
                return "Not Retrieved";
            }
        }

        /// <summary>
        /// Holds the transaction log files as wrappers, loaded by LoadLogFiles on first read and
        /// cleared by assigning to the setter.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<LogFile> LogFiles
        {
            get { if (null == this.logFiles) this.LoadLogFiles(); return this.logFiles; }
            protected set
            {
                if ((null != this.logFiles) && this.LockConnection())
                {
                    try { if (null != this.logFiles) { this.logFiles = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the log files are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<LogFile> logFiles = null;

        /// <summary>
        /// Read live from SMO on each call. It gives an empty string when there is no SMO object or
        /// the read throws.
        /// </summary>
        public string Owner
        {
            get
            {
                try
                {
                    if (this.SMODatabase != null)
                    {
                        return this.SMODatabase.Owner;
                    }
                }
                catch (Exception) { }
                return string.Empty;
            }
        }

        /// <summary>
        /// Read live from SMO on each call. It gives an empty string when there is no SMO object or
        /// the read throws.
        /// </summary>
        [DisplayName("Primary File Path")]
        public string PrimaryFilePath
        {
            get
            {
                try
                {
                    if (this.SMODatabase != null)
                    {
                        return this.SMODatabase.PrimaryFilePath;
                    }
                }
                catch (Exception) { }
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Holds the database roles as wrappers, loaded by LoadRoles on first read and cleared by
        /// assigning to the setter.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<DatabaseRole> Roles
        {
            get { if (null == this.roles) this.LoadRoles(); return this.roles; }
            protected set
            {
                if ((null != this.roles) && this.LockConnection())
                {
                    try { if (null != this.roles) { this.roles = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the roles are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<DatabaseRole> roles = null;

        /// <summary>
        /// Holds the rules as wrappers, loaded by LoadRules on first read and cleared by assigning
        /// to the setter.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<Rule> Rules
        {
            get { if (null == this.rules) this.LoadRules(); return this.rules; }
            protected set
            {
                if ((null != this.rules) && this.LockConnection())
                {
                    try { if (null != this.rules) { this.rules = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the rules are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<Rule> rules = null;

        /// <summary>
        /// Holds the schemas as wrappers. LoadSchemas tolerates an
        /// InvalidVersionEnumeratorException, so this list can be empty even for an accessible
        /// database.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<Schema> Schemas
        {
            get { if (null == this.schemas) this.LoadSchemas(); return this.schemas; }
            protected set
            {
                if ((null != this.schemas) && this.LockConnection())
                {
                    try { if (null != this.schemas) { this.schemas = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the schemas are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<Schema> schemas = null;

        /// <summary>
        /// Shows the database size as a string built from megabytes, unlike the kilobyte-based
        /// space properties. It shows "Unknown" on failure and "Not Retrieved" before loading.
        /// </summary>
        public string Size
        {
            get
            {
                if (this.sizeLoaded)
                {
                    return this.size.Length > 0 ? this.size : "Unknown";
                }
                return "Not Retrieved";
            }
        }

        /// <summary>
        /// Holds the formatted size, or empty when the database was not accessible or the read
        /// threw.
        /// </summary>
        [NonSerialized()]
        private string size = string.Empty;

        /// <summary>
        /// Set to true by LoadSize and cleared by LocalRefresh.
        /// </summary>
        [NonSerialized()]
        private bool sizeLoaded = false;

        /// <summary>
        /// Readonly, so the wrapper stays bound to one SMO object for its whole life. Refreshes
        /// reset that object's collections instead of replacing it.
        /// </summary>
        [NonSerialized()]
        private readonly Microsoft.SqlServer.Management.Smo.Database smoDatabase = null;

        [XmlIgnore()]
        [Browsable(false)]
        public Microsoft.SqlServer.Management.Smo.Database SMODatabase
        {
            get { return this.smoDatabase; }
        }

        /// <summary>
        /// Shows free space as a string built from kilobytes, with the same "Unknown" and "Not
        /// Retrieved" fallbacks as IndexSpaceUsed.
        /// </summary>
        [DisplayName("Space Available")]
        public string SpaceAvailable
        {
            get
            {
                if (this.spaceAvailableLoaded)
                {
                    return this.spaceAvailable.Length > 0 ? this.spaceAvailable : "Unknown";
                }
                return "Not Retrieved";
            }
        }

        /// <summary>
        /// Holds the formatted free space, or empty when the database was not accessible or the
        /// read threw.
        /// </summary>
        [NonSerialized()]
        private string spaceAvailable = string.Empty;

        /// <summary>
        /// Set to true by LoadSpaceAvailable and cleared by LocalRefresh.
        /// </summary>
        [NonSerialized()]
        private bool spaceAvailableLoaded = false;

        /// <summary>
        /// Shows the SMO status value as its enum text, "Unknown" if reading it threw, and "Not
        /// Retrieved" before LoadStatus runs.
        /// </summary>
        public string Status
        {
            get
            {
                if (this.statusLoaded)
                {
                    return this.status.Length > 0 ? this.status : "Unknown";
                }
                return "Not Retrieved";
            }
        }

        /// <summary>
        /// Holds the status enum text, or empty after a failed read.
        /// </summary>
        [NonSerialized()]
        private string status = string.Empty;

        /// <summary>
        /// Set to true by LoadStatus and cleared by LocalRefresh.
        /// </summary>
        [NonSerialized()]
        private bool statusLoaded = false;

        /// <summary>
        /// Holds every stored procedure, already split into user and system wrappers.
        /// PopulateFolder selects from this one list according to the folder type.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<StoredProcedure> StoredProcedures
        {
            get { if (null == this.storedProcedures) this.LoadStoredProcedures(); return this.storedProcedures; }
            protected set
            {
                if ((null != this.storedProcedures) && this.LockConnection())
                {
                    try { if (null != this.storedProcedures) { this.storedProcedures = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the stored procedures are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<StoredProcedure> storedProcedures = null;

        /// <summary>
        /// Holds every table, already split into user and system wrappers by IsSystemObject, for
        /// PopulateFolder to filter.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<Table> Tables
        {
            get { if (null == this.tables) this.LoadTables(); return this.tables; }
            protected set
            {
                if ((null != this.tables) && this.LockConnection())
                {
                    try { if (null != this.tables) { this.tables = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the tables are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<Table> tables = null;

        /// <summary>
        /// Starts as Multiple, which is also the value used for any SMO value that cannot be mapped
        /// and for any failure while loading.
        /// </summary>
        [NonSerialized()]
        private DatabaseUserAccess userAccess = DatabaseUserAccess.Multiple;

        /// <summary>
        /// Set to true by LoadUserAccess and cleared by LocalRefresh.
        /// </summary>
        [NonSerialized()]
        private bool userAccessLoaded = false;

        /// <summary>
        /// Reports Multiple until the value is loaded. UpdateDisplayName therefore adds no access
        /// suffix before RetrieveProperties has run.
        /// </summary>
        [Browsable(false)]
        public DatabaseUserAccess UserAccess
        {
            get { return this.userAccessLoaded ? this.userAccess : DatabaseUserAccess.Multiple; }
        }

        /// <summary>
        /// Uses the enum description text once loaded, and "Not Retrieved" before that.
        /// </summary>
        [DisplayName("User Access")]
        public string UserAccessDisplay
        {
            get { return this.userAccessLoaded ? EnumEx.GetDescription(this.userAccess, null) : "Not Retrieved"; }
        }

        /// <summary>
        /// Holds the alias data types as wrappers built from the SMO items alone, without the
        /// server reference that the other loaders pass.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<UserDefinedDataType> UserDefinedDataTypes
        {
            get { if (null == this.userDefinedDataTypes) this.LoadUserDefinedDataTypes(); return this.userDefinedDataTypes; }
            protected set
            {
                if ((null != this.userDefinedDataTypes) && this.LockConnection())
                {
                    try { if (null != this.userDefinedDataTypes) { this.userDefinedDataTypes = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the data types are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<UserDefinedDataType> userDefinedDataTypes = null;

        /// <summary>
        /// Holds the database users as wrappers, loaded by LoadUsers on first read and cleared by
        /// assigning to the setter.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<User> Users
        {
            get { if (null == this.users) this.LoadUsers(); return this.users; }
            protected set
            {
                if ((null != this.users) && this.LockConnection())
                {
                    try { if (null != this.users) { this.users = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the users are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<User> users = null;

        /// <summary>
        /// Holds every view, split into user and system wrappers, for PopulateFolder to filter.
        /// </summary>
        [XmlIgnore()]
        [Browsable(false)]
        public IList<View> Views
        {
            get { if (null == this.views) this.LoadViews(); return this.views; }
            protected set
            {
                if ((null != this.views) && this.LockConnection())
                {
                    try { if (null != this.views) { this.views = null; } }
                    finally { this.UnlockConnection(); }
                }
            }
        }

        /// <summary>
        /// A null value means the views are not loaded yet.
        /// </summary>
        [NonSerialized()]
        private IList<View> views = null;
        #endregion

        #region Public Methods
        /// <summary>
        /// Fills a folder with the child objects whose kind matches the folder's ChildSourceType.
        /// The first pass sets one or more flags from the type. The second pass adds items from
        /// either the SMO collections or the cached wrapper lists. Nothing is added when there is
        /// no SMO object, the lock is not taken, or the type matches no branch.
        /// </summary>
        public override void PopulateFolder(SourceFolderBase folder)
        {
            // The whole population runs under the connection lock. The cached-list getters called
            // below take the lock again through their loaders, so LockConnection must allow a
            // nested call from the same caller.
            if ((null != this.SMODatabase) && this.LockConnection())
            {
                try
                {
                    // Each flag selects one category of child objects. Using flags lets a general
                    // folder type turn on several specific categories at once.
                    bool loadUserDefinedAggregates = false;
                    bool loadApplicationRoles = false;
                    bool loadSqlAssemblies = false;
                    bool loadAsymmetricKeys = false;
                    bool loadCertificates = false;
                    bool loadDatabaseRoles = false;
                    bool loadDataFiles = false;
                    bool loadLogFiles = false;
                    bool loadDefaults = false;
                    bool loadFileGroups = false;
                    bool loadScalarValuedUserFunctions = false;
                    bool loadScalarValuedSystemFunctions = false;
                    bool loadTableValuedUserFunctions = false;
                    bool loadTableValuedSystemFunctions = false;
                    bool loadRules = false;
                    bool loadSchemas = false;
                    bool loadUserDefinedStoredProcedures = false;
                    bool loadSystemDefinedStoredProcedures = false;
                    bool loadSymmetricKeys = false;
                    bool loadSynonyms = false;
                    bool loadUserDefinedTables = false;
                    bool loadSystemDefinedTables = false;
                    bool loadDatabaseDdlTriggers = false;
                    bool loadUsers = false;
                    bool loadUserDefinedDataTypes = false;
                    bool loadUserDefinedTypes = false;
                    bool loadUserDefinedViews = false;
                    bool loadSystemDefinedViews = false;
                    bool loadXmlSchemaCollections = false;
                    // The comparisons are exact type matches, not inheritance checks. A folder
                    // whose ChildSourceType is a subclass of one of these types therefore matches
                    // nothing, and the folder stays empty.
                    if (folder.ChildSourceType == typeof(Aggregate))
                    {
                        loadUserDefinedAggregates = true;
                    }
                    else if (folder.ChildSourceType == typeof(ApplicationRole))
                    {
                        loadApplicationRoles = true;
                    }
                    else if (folder.ChildSourceType == typeof(SqlAssembly))
                    {
                        loadSqlAssemblies = true;
                    }
                    else if (folder.ChildSourceType == typeof(AsymmetricKey))
                    {
                        loadAsymmetricKeys = true;
                    }
                    else if (folder.ChildSourceType == typeof(Certificate))
                    {
                        loadCertificates = true;
                    }
                    else if (folder.ChildSourceType == typeof(DatabaseRole))
                    {
                        loadDatabaseRoles = true;
                    }
                    else if (folder.ChildSourceType == typeof(DataFile))
                    {
                        loadDataFiles = true;
                    }
                    else if (folder.ChildSourceType == typeof(LogFile))
                    {
                        loadLogFiles = true;
                    }
                    else if (folder.ChildSourceType == typeof(DatabaseFile))
                    {
                        // The general database-file type shows both data files and log files in
                        // one folder, data files first because of the order of the blocks below.
                        loadDataFiles = loadLogFiles = true;
                    }
                    else if (folder.ChildSourceType == typeof(Default))
                    {
                        loadDefaults = true;
                    }
                    else if (folder.ChildSourceType == typeof(FileGroup))
                    {
                        loadFileGroups = true;
                    }
                    else if (folder.ChildSourceType == typeof(ScalarValuedUserFunction))
                    {
                        loadScalarValuedUserFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(ScalarValuedSystemFunction))
                    {
                        loadScalarValuedSystemFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(TableValuedUserFunction))
                    {
                        loadTableValuedUserFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(TableValuedSystemFunction))
                    {
                        loadTableValuedSystemFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(UserFunction))
                    {
                        // A user function folder takes both scalar-valued and table-valued user
                        // functions but no system functions.
                        loadScalarValuedUserFunctions = loadTableValuedUserFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(SystemFunction))
                    {
                        // A system function folder takes both scalar-valued and table-valued
                        // system functions.
                        loadScalarValuedSystemFunctions = loadTableValuedSystemFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(Function))
                    {
                        // The general Function type turns on all four function flags, so every
                        // item in Functions passes the filter below.
                        loadTableValuedSystemFunctions = loadTableValuedUserFunctions = loadScalarValuedSystemFunctions = loadScalarValuedUserFunctions = true;
                    }
                    else if (folder.ChildSourceType == typeof(Rule))
                    {
                        loadRules = true;
                    }
                    else if (folder.ChildSourceType == typeof(Schema))
                    {
                        loadSchemas = true;
                    }
                    else if (folder.ChildSourceType == typeof(UserStoredProcedure))
                    {
                        loadUserDefinedStoredProcedures = true;
                    }
                    else if (folder.ChildSourceType == typeof(SystemStoredProcedure))
                    {
                        loadSystemDefinedStoredProcedures = true;
                    }
                    else if (folder.ChildSourceType == typeof(StoredProcedure))
                    {
                        // The general StoredProcedure type turns on both flags, so the user and
                        // system procedures appear together.
                        loadUserDefinedStoredProcedures = loadSystemDefinedStoredProcedures = true;
                    }
                    else if (folder.ChildSourceType == typeof(SymmetricKey))
                    {
                        loadSymmetricKeys = true;
                    }
                    else if (folder.ChildSourceType == typeof(Synonym))
                    {
                        loadSynonyms = true;
                    }
                    else if (folder.ChildSourceType == typeof(UserTable))
                    {
                        loadUserDefinedTables = true;
                    }
                    else if (folder.ChildSourceType == typeof(SystemTable))
                    {
                        loadSystemDefinedTables = true;
                    }
                    else if (folder.ChildSourceType == typeof(Table))
                    {
                        // The general Table type shows user and system tables together.
                        loadUserDefinedTables = loadSystemDefinedTables = true;
                    }
                    else if (folder.ChildSourceType == typeof(DatabaseDdlTrigger))
                    {
                        loadDatabaseDdlTriggers = true;
                    }
                    else if (folder.ChildSourceType == typeof(DdlTrigger))
                    {
                        // The general DdlTrigger type maps to the same database-level DDL triggers
                        // as DatabaseDdlTrigger.
                        loadDatabaseDdlTriggers = true;
                    }
                    else if (folder.ChildSourceType == typeof(User))
                    {
                        loadUsers = true;
                    }
                    else if (folder.ChildSourceType == typeof(UserDefinedDataType))
                    {
                        loadUserDefinedDataTypes = true;
                    }
                    else if (folder.ChildSourceType == typeof(UserDefinedType))
                    {
                        loadUserDefinedTypes = true;
                    }
                    else if (folder.ChildSourceType == typeof(UserView))
                    {
                        loadUserDefinedViews = true;
                    }
                    else if (folder.ChildSourceType == typeof(SystemView))
                    {
                        loadSystemDefinedViews = true;
                    }
                    else if (folder.ChildSourceType == typeof(View))
                    {
                        // The general View type shows user and system views together.
                        loadUserDefinedViews = loadSystemDefinedViews = true;
                    }
                    else if (folder.ChildSourceType == typeof(XmlSchemaCollection))
                    {
                        loadXmlSchemaCollections = true;
                    }

                    // The categories read straight from an SMO collection get new wrapper objects
                    // on every call, with no cache. Refreshing them therefore needs only the
                    // SMO-side reset done in RefreshFolder.
                    if (loadUserDefinedAggregates)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.UserDefinedAggregate item in this.SMODatabase.UserDefinedAggregates)
                        {
                            Aggregate obj = new Aggregate(item);
                            folder.Items.Add(obj);
                        }
                    }
                    if (loadApplicationRoles)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.ApplicationRole item in this.SMODatabase.ApplicationRoles)
                        {
                            ApplicationRole obj = new ApplicationRole(item);
                            folder.Items.Add(obj);
                        }
                    }
                    if (loadSqlAssemblies)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.SqlAssembly item in this.SMODatabase.Assemblies)
                        {
                            SqlAssembly obj = new SqlAssembly(item);
                            folder.Items.Add(obj);
                        }
                    }
                    if (loadAsymmetricKeys)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.AsymmetricKey item in this.SMODatabase.AsymmetricKeys)
                        {
                            AsymmetricKey obj = new AsymmetricKey(item);
                            folder.Items.Add(obj);
                        }
                    }
                    if (loadCertificates)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.Certificate item in this.SMODatabase.Certificates)
                        {
                            Certificate obj = new Certificate(item);
                            folder.Items.Add(obj);
                        }
                    }
                    // The categories backed by a cached list add the same wrapper instances on
                    // every call. They stay stale until the list is cleared through its setter.
                    if (loadDatabaseRoles)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.DatabaseRole item in this.Roles)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    // If the DataFiles getter returns null because the lock could not be taken,
                    // this foreach throws a NullReferenceException. The same applies to each
                    // cached-list block below.
                    if (loadDataFiles)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.DataFile item in this.DataFiles)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    if (loadLogFiles)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.LogFile item in this.LogFiles)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    if (loadDefaults)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.Default item in this.Defaults)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    if (loadFileGroups)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.FileGroup item in this.FileGroups)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    // All four function kinds share one cached list, so a single pass filters by
                    // wrapper type against the flags set above.
                    if (loadScalarValuedUserFunctions || loadScalarValuedSystemFunctions || loadTableValuedUserFunctions || loadTableValuedSystemFunctions)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.Function item in this.Functions)
                        {
                            // For example, a UserFunction folder sets the two user flags only. A
                            // TableValuedSystemFunction item matches neither and is skipped.
                            if (((item is ScalarValuedUserFunction) && loadScalarValuedUserFunctions) ||
                                ((item is ScalarValuedSystemFunction) && loadScalarValuedSystemFunctions) ||
                                ((item is TableValuedUserFunction) && loadTableValuedUserFunctions) ||
                                ((item is TableValuedSystemFunction) && loadTableValuedSystemFunctions))
                            {
                                folder.Items.Add(item);
                            }
                        }
                    }
                    if (loadRules)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.Rule item in this.Rules)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    if (loadSchemas)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.Schema item in this.Schemas)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    // Stored procedures share one list holding both user and system wrappers, and
                    // the flags choose which ones are shown.
                    if (loadUserDefinedStoredProcedures || loadSystemDefinedStoredProcedures)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.StoredProcedure item in this.StoredProcedures)
                        {
                            if (((item is UserStoredProcedure) && loadUserDefinedStoredProcedures) ||
                                ((item is SystemStoredProcedure) && loadSystemDefinedStoredProcedures))
                            {
                                folder.Items.Add(item);
                            }
                        }
                    }
                    if (loadSymmetricKeys)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.SymmetricKey item in this.SMODatabase.SymmetricKeys)
                        {
                            SymmetricKey obj = new SymmetricKey(item);
                            folder.Items.Add(obj);
                        }
                    }
                    if (loadSynonyms)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.Synonym item in this.SMODatabase.Synonyms)
                        {
                            Synonym obj = new Synonym(item);
                            folder.Items.Add(obj);
                        }
                    }
                    // Tables are filtered the same way: UserTable items need the user flag and
                    // SystemTable items need the system flag.
                    if (loadUserDefinedTables || loadSystemDefinedTables)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.Table item in this.Tables)
                        {
                            if (((item is UserTable) && loadUserDefinedTables) ||
                                ((item is SystemTable) && loadSystemDefinedTables))
                            {
                                folder.Items.Add(item);
                            }
                        }
                    }
                    if (loadDatabaseDdlTriggers)
                    {
                        // Reads SMO's database-level Triggers collection, which is what both
                        // trigger folder types display.
                        foreach (Microsoft.SqlServer.Management.Smo.DatabaseDdlTrigger item in this.SMODatabase.Triggers)
                        {
                            DatabaseDdlTrigger obj = new DatabaseDdlTrigger(item);
                            folder.Items.Add(obj);
                        }
                    }
                    if (loadUsers)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.User item in this.Users)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    if (loadUserDefinedDataTypes)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.UserDefinedDataType item in this.UserDefinedDataTypes)
                        {
                            folder.Items.Add(item);
                        }
                    }
                    if (loadUserDefinedTypes)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.UserDefinedType item in this.SMODatabase.UserDefinedTypes)
                        {
                            UserDefinedType obj = new UserDefinedType(item);
                            folder.Items.Add(obj);
                        }
                    }
                    // Views are filtered the same way, by the UserView and SystemView wrapper
                    // types.
                    if (loadUserDefinedViews || loadSystemDefinedViews)
                    {
                        foreach (PeltaVik.ObjectBrowser.MsSql.View item in this.Views)
                        {
                            if (((item is UserView) && loadUserDefinedViews) ||
                                ((item is SystemView) && loadSystemDefinedViews))
                            {
                                folder.Items.Add(item);
                            }
                        }
                    }
                    if (loadXmlSchemaCollections)
                    {
                        foreach (Microsoft.SqlServer.Management.Smo.XmlSchemaCollection item in this.SMODatabase.XmlSchemaCollections)
                        {
                            XmlSchemaCollection obj = new XmlSchemaCollection(item);
                            folder.Items.Add(obj);
                        }
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }



        /// <summary>
        /// Only passes the call through to LocalRefresh. The constructor also calls LocalRefresh
        /// directly, so no virtual Refresh is invoked during construction.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            this.LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }

        /// <summary>
        /// Makes the next PopulateFolder call for this folder read fresh data. The base class runs
        /// first. Then, under the lock, the SMO collection for the folder's type is reset, and the
        /// matching cached wrapper list is cleared when one exists.
        /// </summary>
        public override void RefreshFolder(SourceFolderBase folder)
        {
            base.RefreshFolder(folder);
            // Nothing SMO-side is reset when there is no SMO object or the lock cannot be taken.
            // Only the base refresh has run by then.
            if (null != this.SMODatabase && LockConnection())
            {
                try
                {
                    // The branch is chosen by exact type, like PopulateFolder. Each general and
                    // specific type of one category leads to the same reset, because they share
                    // one SMO collection.
                    if (folder.ChildSourceType == typeof(Aggregate))
                    {
                        // TypeEx.SetFieldValue is given the SMO database, an internal field name
                        // and null. When it returns false, the code falls back to calling Refresh
                        // on the public SMO collection. The same pattern repeats in every branch
                        // below.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedAggregates", null))
                        {
                            this.SMODatabase.UserDefinedAggregates.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(ApplicationRole))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_ApplcicationRoles", null))
                        {
                            this.SMODatabase.ApplicationRoles.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(SqlAssembly))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_SqlAssemblies", null))
                        {
                            this.SMODatabase.Assemblies.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(AsymmetricKey))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "asymmetricKeyCollection", null))
                        {
                            this.SMODatabase.AsymmetricKeys.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(Certificate))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "certificateCollection", null))
                        {
                            this.SMODatabase.Certificates.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.DatabaseRole))
                    {
                        // Roles have a cached wrapper list, so after the SMO reset the list is
                        // also dropped through the Roles setter.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Roles", null))
                        {
                            this.SMODatabase.Roles.Refresh();
                        }
                        this.Roles = null;
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.DataFile))
                    {
                        // Data files are reached through the file groups, because LoadDataFiles
                        // enumerates FileGroups and then each group's Files. So the file-group
                        // collection is what gets reset here.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_FileGroups", null))
                        {
                            this.SMODatabase.FileGroups.Refresh();
                        }
                        this.DataFiles = null;
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.LogFile))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_LogFiles", null))
                        {
                            this.SMODatabase.LogFiles.Refresh();
                        }
                        this.LogFiles = null;
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.DatabaseFile))
                    {
                        // The combined folder resets both sources, file groups for data files and
                        // LogFiles for log files, and then drops both cached lists.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_FileGroups", null))
                        {
                            this.SMODatabase.FileGroups.Refresh();
                        }
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_LogFiles", null))
                        {
                            this.SMODatabase.LogFiles.Refresh();
                        }
                        this.DataFiles = null;
                        this.LogFiles = null;
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.Default))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Defaults", null))
                        {
                            this.SMODatabase.Defaults.Refresh();
                        }
                        this.Defaults = null;
                    }
                    else if (folder.ChildSourceType == typeof(FileGroup))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_FileGroups", null))
                        {
                            this.SMODatabase.FileGroups.Refresh();
                        }
                        this.FileGroups = null;
                    }
                    else if (folder.ChildSourceType == typeof(ScalarValuedUserFunction) || folder.ChildSourceType == typeof(ScalarValuedSystemFunction) || folder.ChildSourceType == typeof(TableValuedUserFunction) || folder.ChildSourceType == typeof(TableValuedSystemFunction) || folder.ChildSourceType == typeof(UserFunction) || folder.ChildSourceType == typeof(SystemFunction) || folder.ChildSourceType == typeof(Function))
                    {
                        // All seven function folder types share SMO's UserDefinedFunctions
                        // collection and the single Functions cache.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedFunctions", null))
                        {
                            this.SMODatabase.UserDefinedFunctions.Refresh();
                        }
                        this.Functions = null;
                    }
                    else if (folder.ChildSourceType == typeof(Rule))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Rules", null))
                        {
                            this.SMODatabase.Rules.Refresh();
                        }
                        this.Rules = null;
                    }
                    else if (folder.ChildSourceType == typeof(Schema))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Schemas", null))
                        {
                            this.SMODatabase.Schemas.Refresh();
                        }
                        this.Schemas = null;
                    }
                    else if (folder.ChildSourceType == typeof(UserStoredProcedure) || folder.ChildSourceType == typeof(SystemStoredProcedure) || folder.ChildSourceType == typeof(StoredProcedure))
                    {
                        // User, system and general stored procedure folders share one SMO
                        // collection and one cache.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_StoredProcedures", null))
                        {
                            this.SMODatabase.StoredProcedures.Refresh();
                        }
                        this.StoredProcedures = null;
                    }
                    else if (folder.ChildSourceType == typeof(SymmetricKey))
                    {
                        // Symmetric keys, synonyms, triggers, user-defined types and XML schema
                        // collections have no wrapper cache here. PopulateFolder wraps them fresh
                        // from SMO, so the SMO reset is all that is needed.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "symmetricKeyCollection", null))
                        {
                            this.SMODatabase.SymmetricKeys.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(Synonym))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Synonyms", null))
                        {
                            this.SMODatabase.Synonyms.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(UserTable) || folder.ChildSourceType == typeof(SystemTable) || folder.ChildSourceType == typeof(Table))
                    {
                        // User, system and general table folders share one SMO collection and one
                        // cache.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Tables", null))
                        {
                            this.SMODatabase.Tables.Refresh();
                        }
                        this.Tables = null;
                    }
                    else if (folder.ChildSourceType == typeof(DatabaseDdlTrigger) || folder.ChildSourceType == typeof(DdlTrigger))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "databaseDdlTriggerCollection", null))
                        {
                            this.SMODatabase.Triggers.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.User))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Users", null))
                        {
                            this.SMODatabase.Users.Refresh();
                        }
                        this.Users = null;
                    }
                    else if (folder.ChildSourceType == typeof(PeltaVik.ObjectBrowser.MsSql.UserDefinedDataType))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedDataTypes", null))
                        {
                            this.SMODatabase.UserDefinedDataTypes.Refresh();
                        }
                        this.UserDefinedDataTypes = null;
                    }
                    else if (folder.ChildSourceType == typeof(UserDefinedType))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedTypes", null))
                        {
                            this.SMODatabase.UserDefinedTypes.Refresh();
                        }
                    }
                    else if (folder.ChildSourceType == typeof(UserView) || folder.ChildSourceType == typeof(SystemView) || folder.ChildSourceType == typeof(View))
                    {
                        // User, system and general view folders share one SMO collection and one
                        // cache.
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Views", null))
                        {
                            this.SMODatabase.Views.Refresh();
                        }
                        this.Views = null;
                    }
                    else if (folder.ChildSourceType == typeof(XmlSchemaCollection))
                    {
                        if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_XmlSchemaCollections", null))
                        {
                            this.SMODatabase.XmlSchemaCollections.Refresh();
                        }
                    }


                }
                finally
                {
                    this.UnlockConnection();
                }
            }
        }

        /// <summary>
        /// Loads the seven displayed properties only when the base class says properties should be
        /// retrieved and the database exists and is accessible. Otherwise every flag stays unloaded
        /// and each property shows "Not Retrieved". Unlike the list loaders, this method does not
        /// take the connection lock.
        /// </summary>
        public override void RetrieveProperties()
        {
            if (ShouldRetrievePropertiesResolved)
            {
                if (this.SMODatabase != null)
                {
                    if (this.IsAccessible)
                    {
                        // Call initialize to make sure everything about the database is loaded (refresh current data)
                        this.SMODatabase.Initialize(true);

                        // Each loader catches its own exceptions and sets its loaded flag
                        // regardless. One failing read therefore shows as "Unknown" or "N/A"
                        // without stopping the rest.
                        this.LoadDateCreated();
                        this.LoadIndexSpaceUsed();
                        this.LoadIsReadOnly();
                        this.LoadSize();
                        this.LoadSpaceAvailable();
                        this.LoadStatus();
                        this.LoadUserAccess();
                    }
                }
            }
        }



        /// <summary>
        /// Resets every SMO child collection this class uses and clears every cached wrapper list,
        /// so that all later reads go back to SMO. Each category sits in its own try block, so a
        /// SqlServerManagementException in one does not stop the others. Any other exception type
        /// propagates out and ends the method.
        /// </summary>
        public override void RefreshSMOObject()
        {
            // The base class refreshes first, and then this database's collections are reset.
            base.RefreshSMOObject();
            if (null != this.SMODatabase)
            {
                // Same reset as in RefreshFolder: an internal field cleared through TypeEx when it
                // succeeds, and otherwise a Refresh on the public collection.
                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedAggregates", null))
                    {
                        this.SMODatabase.UserDefinedAggregates.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_ApplcicationRoles", null))
                    {
                        this.SMODatabase.ApplicationRoles.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_SqlAssemblies", null))
                    {
                        this.SMODatabase.Assemblies.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "asymmetricKeyCollection", null))
                    {
                        this.SMODatabase.AsymmetricKeys.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "certificateCollection", null))
                    {
                        this.SMODatabase.Certificates.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Roles", null))
                    {
                        this.SMODatabase.Roles.Refresh();
                    }
                    this.Roles = null;
                }
                catch (SqlServerManagementException)
                {
                }


                // Only the DataFiles cache is cleared here. The file groups that data files are
                // read through are reset further down, in the FileGroups block.
                try
                {
                    this.DataFiles = null;
                }
                catch (SqlServerManagementException)
                {
                }

                // Log files: the SMO collection is reset, then the cached list is dropped.
                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_LogFiles", null))
                    {
                        this.SMODatabase.LogFiles.Refresh();
                    }
                    this.LogFiles = null;
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Defaults", null))
                    {
                        this.SMODatabase.Defaults.Refresh();
                    }
                    this.Defaults = null;
                }
                catch (SqlServerManagementException)
                {
                }


                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_FileGroups", null))
                    {
                        this.SMODatabase.FileGroups.Refresh();
                    }
                    this.FileGroups = null;
                }
                catch (SqlServerManagementException)
                {
                }

                // One reset covers all four function kinds, because they share one SMO collection
                // and one cache.
                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedFunctions", null))
                    {
                        this.SMODatabase.UserDefinedFunctions.Refresh();
                    }
                    this.Functions = null;
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Rules", null))
                    {
                        this.SMODatabase.Rules.Refresh();
                    }
                    this.Rules = null;
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Schemas", null))
                    {
                        this.SMODatabase.Schemas.Refresh();
                    }
                    this.Schemas = null;
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_StoredProcedures", null))
                    {
                        this.SMODatabase.StoredProcedures.Refresh();
                    }
                    this.StoredProcedures = null;
                }
                catch (SqlServerManagementException)
                {
                }


                // Symmetric keys, synonyms, triggers, user-defined types and XML schema
                // collections only need the SMO reset, because no wrapper cache exists for them.
                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "symmetricKeyCollection", null))
                    {
                        this.SMODatabase.SymmetricKeys.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Synonyms", null))
                    {
                        this.SMODatabase.Synonyms.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Tables", null))
                    {
                        this.SMODatabase.Tables.Refresh();
                    }
                    this.Tables = null;
                }
                catch (SqlServerManagementException)
                {
                }


                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "databaseDdlTriggerCollection", null))
                    {
                        this.SMODatabase.Triggers.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Users", null))
                    {
                        this.SMODatabase.Users.Refresh();
                    }
                    this.Users = null;
                }
                catch (SqlServerManagementException)
                {
                }


                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedDataTypes", null))
                    {
                        this.SMODatabase.UserDefinedDataTypes.Refresh();
                    }
                    this.UserDefinedDataTypes = null;
                }
                catch (SqlServerManagementException)
                {
                }

                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_UserDefinedTypes", null))
                    {
                        this.SMODatabase.UserDefinedTypes.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }


                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_Views", null))
                    {
                        this.SMODatabase.Views.Refresh();
                    }
                    this.Views = null;
                }
                catch (SqlServerManagementException)
                {
                }


                try
                {
                    if (!TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.Database>(this.SMODatabase, "m_XmlSchemaCollections", null))
                    {
                        this.SMODatabase.XmlSchemaCollections.Refresh();
                    }
                }
                catch (SqlServerManagementException)
                {
                }
            }
        }
        #endregion

        #region Protected Methods
        #region Overridden
        /// <summary>
        /// An inaccessible database gets no dynamic items, which is consistent with
        /// ContainsDynamicItems returning false in that case.
        /// </summary>
        protected override void InternalLoadDynamicItems()
        {
            if (!this.IsAccessible)
            {
                return;
            }

            base.InternalLoadDynamicItems();
        }

        /// <summary>
        /// Builds the shown name from Name plus a parenthesised suffix for restricted access and
        /// read-only state. An empty Name leaves the display name unchanged.
        /// </summary>
        protected override void UpdateDisplayName()
        {
            if (this.Name.Length > 0)
            {
                string name = this.Name;
                string addition = string.Empty;
                // Multiple access adds nothing. Because UserAccess reads Multiple until it is
                // loaded, no access suffix appears before RetrieveProperties has run.
                if (DatabaseUserAccess.Single == this.UserAccess)
                {
                    addition = "Single User";
                }
                else if (DatabaseUserAccess.Restricted == this.UserAccess)
                {
                    addition = "Restricted User";
                }

                // The parts are joined with ", ". For example, a database named "Sales" that is
                // loaded as single-user and read-only becomes "Sales (Single User, Read-Only)".
                if (this.IsReadOnly)
                {
                    if (addition.Length > 0)
                    {
                        addition += ", ";
                    }
                    addition += "Read-Only";
                }

                if (addition.Length > 0)
                {
                    name += " (" + addition + ")";
                }

                // LocalRefresh clears the loaded flags before calling this method. A refresh with
                // updateDisplayName therefore shows the bare name until the properties are
                // retrieved and the name is updated again.
                this.SetDisplayName(name);
            }
        }
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// Builds the DataFiles cache by walking every SMO file group and then each group's data
        /// files. All files from all groups end up in one flat list, in SMO enumeration order.
        /// </summary>
        public void LoadDataFiles()
        {
            // Does nothing when the list is already cached or the lock cannot be taken. In the
            // second case the field stays null, and the DataFiles getter returns null.
            if ((null == this.dataFiles) && this.LockConnection())
            {
                try
                {
                    // Checked again after taking the lock, so a list that is already cached is not
                    // rebuilt.
                    if (null == this.dataFiles)
                    {
                        List<DataFile> dataFileList = new List<DataFile>();
                        // An inaccessible or missing database still produces an empty list. That
                        // empty list is cached, so nothing is retried until the cache is cleared.
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            // Server is read once and passed to every wrapper, so all data files
                            // refer to the same server node.
                            foreach (Microsoft.SqlServer.Management.Smo.FileGroup item in this.SMODatabase.FileGroups)
                            {
                                foreach (Microsoft.SqlServer.Management.Smo.DataFile smoDataFile in item.Files)
                                {
                                    DataFile dataFile = new DataFile(server, smoDataFile);
                                    dataFileList.Add(dataFile);
                                }
                            }
                        }
                        // Stored as a read-only view, so callers of DataFiles cannot add or remove
                        // entries.
                        this.dataFiles = dataFileList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Defaults cache by wrapping each SMO default with the server. It has the same
        /// lock, re-check and empty-list rules as LoadDataFiles.
        /// </summary>
        public void LoadDefaults()
        {
            if ((null == this.defaults) && this.LockConnection())
            {
                try
                {
                    if (null == this.defaults)
                    {
                        List<Default> defaultList = new List<Default>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            foreach (Microsoft.SqlServer.Management.Smo.Default item in this.SMODatabase.Defaults)
                            {
                                Default obj = new Default(server, item);
                                defaultList.Add(obj);
                            }
                        }
                        this.defaults = defaultList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the FileGroups cache by wrapping each SMO file group. The SMO FileGroups
        /// collection is also read by LoadDataFiles for the files inside the groups.
        /// </summary>
        public void LoadFileGroups()
        {
            if ((null == this.fileGroups) && this.LockConnection())
            {
                try
                {
                    if (null == this.fileGroups)
                    {
                        List<FileGroup> fileGroupList = new List<FileGroup>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            foreach (Microsoft.SqlServer.Management.Smo.FileGroup item in this.SMODatabase.FileGroups)
                            {
                                FileGroup fileGroup = new FileGroup(server, item);
                                fileGroupList.Add(fileGroup);
                            }
                        }
                        this.fileGroups = fileGroupList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Functions cache by sorting each SMO user-defined function into one of four
        /// wrapper types, by result kind and by IsSystemObject.
        /// </summary>
        public void LoadFunctions()
        {
            if ((null == this.functions) && this.LockConnection())
            {
                try
                {
                    if (null == this.functions)
                    {
                        List<Function> functionList = new List<Function>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            foreach (Microsoft.SqlServer.Management.Smo.UserDefinedFunction item in this.SMODatabase.UserDefinedFunctions)
                            {
                                Function function = null;
                                // Scalar functions become scalar-valued wrappers: a user wrapper
                                // unless SMO flags the function as a system object.
                                if (UserDefinedFunctionType.Scalar == item.FunctionType)
                                {
                                    if (!item.IsSystemObject)
                                    {
                                        function = new ScalarValuedUserFunction(server, item);
                                    }
                                    else
                                    {
                                        function = new ScalarValuedSystemFunction(server, item);
                                    }
                                }
                                else if (UserDefinedFunctionType.Table == item.FunctionType || UserDefinedFunctionType.Inline == item.FunctionType)
                                {
                                    // Table-valued and inline functions both count as
                                    // table-valued. IsSystemObject again picks the user or system
                                    // wrapper.
                                    if (!item.IsSystemObject)
                                    {
                                        function = new TableValuedUserFunction(server, item);
                                    }
                                    else
                                    {
                                        function = new TableValuedSystemFunction(server, item);
                                    }
                                }
                                functionList.Add(function);
                            }
                        }
                        // Stored read-only. PopulateFolder relies on the concrete wrapper types in
                        // this list to filter by kind.
                        this.functions = functionList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the LogFiles cache by wrapping each SMO log file with the server. It has the same
        /// lock, re-check and empty-list rules as the other loaders.
        /// </summary>
        public void LoadLogFiles()
        {
            if ((null == this.logFiles) && this.LockConnection())
            {
                try
                {
                    if (null == this.logFiles)
                    {
                        List<LogFile> logFileList = new List<LogFile>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            foreach (Microsoft.SqlServer.Management.Smo.LogFile item in this.SMODatabase.LogFiles)
                            {
                                LogFile logFile = new LogFile(server, item);
                                logFileList.Add(logFile);
                            }
                        }
                        this.logFiles = logFileList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Roles cache by wrapping each SMO database role with the server.
        /// </summary>
        public void LoadRoles()
        {
            if ((null == this.roles) && this.LockConnection())
            {
                try
                {
                    if (null == this.roles)
                    {
                        List<DatabaseRole> roleList = new List<DatabaseRole>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            foreach (Microsoft.SqlServer.Management.Smo.DatabaseRole item in this.SMODatabase.Roles)
                            {
                                DatabaseRole role = new DatabaseRole(server, item);
                                roleList.Add(role);
                            }
                        }
                        this.roles = roleList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Rules cache by wrapping each SMO rule with the server.
        /// </summary>
        public void LoadRules()
        {
            if ((null == this.rules) && this.LockConnection())
            {
                try
                {
                    if (null == this.rules)
                    {
                        List<Rule> ruleList = new List<Rule>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            foreach (Microsoft.SqlServer.Management.Smo.Rule item in this.SMODatabase.Rules)
                            {
                                Rule rule = new Rule(server, item);
                                ruleList.Add(rule);
                            }
                        }
                        this.rules = ruleList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Schemas cache like the other loaders, but it survives an
        /// InvalidVersionEnumeratorException raised while reading SMO's Schemas.
        /// </summary>
        public void LoadSchemas()
        {
            if ((null == this.schemas) && this.LockConnection())
            {
                try
                {
                    if (null == this.schemas)
                    {
                        List<Schema> schemaList = new List<Schema>();

                        // If that exception is thrown part-way through, the schemas collected so
                        // far are kept, and the list is still cached below. It is not retried
                        // until the cache is cleared.
                        try
                        {
                            if (null != this.SMODatabase && this.IsAccessible)
                            {
                                Server server = this.Server;
                                foreach (Microsoft.SqlServer.Management.Smo.Schema item in this.SMODatabase.Schemas)
                                {
                                    Schema schema = new Schema(server, item);
                                    schemaList.Add(schema);
                                }
                            }
                        }
                        catch (InvalidVersionEnumeratorException)
                        {
                        }
                        this.schemas = schemaList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the StoredProcedures cache, choosing a system or user wrapper for each SMO
        /// procedure by IsSystemObject.
        /// </summary>
        public void LoadStoredProcedures()
        {
            if ((null == this.storedProcedures) && this.LockConnection())
            {
                try
                {
                    if (null == this.storedProcedures)
                    {
                        List<StoredProcedure> storedProcedureList = new List<StoredProcedure>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;

                            // The typed range variable in the query casts each element of the
                            // non-generic SMO collection. The explicit casts to StoredProcedure
                            // give both arms of the conditional a common type.
                            storedProcedureList.AddRange
                                ((
                                    from Microsoft.SqlServer.Management.Smo.StoredProcedure item in this.SMODatabase.StoredProcedures
                                    select item.IsSystemObject ? 
                                    (StoredProcedure) new SystemStoredProcedure(server, item) :
                                    (StoredProcedure) new UserStoredProcedure(server, item)
                                    )
                                );
                        }
                        this.storedProcedures = storedProcedureList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Tables cache, choosing a SystemTable or UserTable wrapper for each SMO table
        /// by IsSystemObject, in the same way as the stored procedures.
        /// </summary>
        public void LoadTables()
        {
            if ((null == this.tables) && this.LockConnection())
            {
                try
                {
                    if (null == this.tables)
                    {
                        List<Table> tableList = new List<Table>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            tableList.AddRange
                                ((
                                    from Microsoft.SqlServer.Management.Smo.Table item in this.SMODatabase.Tables
                                    select item.IsSystemObject ?
                                    (Table)new SystemTable(server, item) :
                                    (Table)new UserTable(server, item)
                                    )
                                );
                        }
                        this.tables = tableList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the UserDefinedDataTypes cache. Each wrapper is built from the SMO item alone;
        /// the server value read just before is not passed in.
        /// </summary>
        public void LoadUserDefinedDataTypes()
        {
            if ((null == this.userDefinedDataTypes) && this.LockConnection())
            {
                try
                {
                    if (null == this.userDefinedDataTypes)
                    {
                        List<UserDefinedDataType> userDefinedDataTypeList = new List<UserDefinedDataType>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            userDefinedDataTypeList.AddRange
                                ((
                                    from Microsoft.SqlServer.Management.Smo.UserDefinedDataType item in this.SMODatabase.UserDefinedDataTypes
                                    select new UserDefinedDataType(item)
                                    )
                                );
                        }
                        this.userDefinedDataTypes = userDefinedDataTypeList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Users cache by wrapping each SMO user with the server.
        /// </summary>
        public void LoadUsers()
        {
            if ((null == this.users) && this.LockConnection())
            {
                try
                {
                    if (null == this.users)
                    {
                        List<User> userList = new List<User>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            userList.AddRange
                                ((
                                    from Microsoft.SqlServer.Management.Smo.User item in this.SMODatabase.Users
                                    select new User(server, item)
                                    )
                                );
                        }
                        this.users = userList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }

        /// <summary>
        /// Builds the Views cache, choosing a SystemView or UserView wrapper for each SMO view by
        /// IsSystemObject.
        /// </summary>
        public void LoadViews()
        {
            if ((null == this.views) && this.LockConnection())
            {
                try
                {
                    if (null == this.views)
                    {
                        List<View> viewList = new List<View>();
                        if ((null != this.SMODatabase) && this.IsAccessible)
                        {
                            Server server = this.Server;
                            viewList.AddRange
                                ((
                                    from Microsoft.SqlServer.Management.Smo.View item in this.SMODatabase.Views
                                    select item.IsSystemObject ?
                                    (View) new SystemView(server, item) :
                                    (View) new UserView(server, item)
                                    )
                                );
                        }
                        this.views = viewList.AsReadOnly();
                    }
                }
                finally { this.UnlockConnection(); }
            }
        }



        /// <summary>
        /// Packages the connection settings and the database name into a MsSqlDatabaseInfo object,
        /// and returns null when this database has no server.
        /// </summary>
        public MsSqlDatabaseInfo ToMsSqlDatabaseInfo()
        {
            Server server = this.Server;
            if (null != server)
            {
                // The connection properties are cloned, so changes made through the returned info
                // object do not reach the server node's own settings.
                return new MsSqlDatabaseInfo() {
                    ConnectionProperties = server.ConnectionProperties.Clone(),
                    DatabaseName = this.Name
                };
            }
            return null;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Stores the creation date formatted with the "g" pattern. Any exception, including one
        /// caused by a null SMO object, leaves an empty string, which DateCreated shows as "N/A".
        /// </summary>
        private void LoadDateCreated()
        {
            try
            {
                this.dateCreated = this.SMODatabase.CreateDate.ToString("g");
            }
            catch (Exception)
            {
                this.dateCreated = string.Empty;
            }
            // Marked as loaded even after a failure, so the display moves from "Not Retrieved" to
            // a value or a fallback.
            this.dateCreatedLoaded = true;
        }

        /// <summary>
        /// Converts SMO's index space usage with the kilobyte helper. It stores an empty string
        /// when the database is not accessible or the read throws.
        /// </summary>
        private void LoadIndexSpaceUsed()
        {
            try
            {
                this.indexSpaceUsed = this.IsAccessible ? FileSizeEx.ConvertKilobyteToString(this.SMODatabase.IndexSpaceUsage) : string.Empty;
            }
            catch (Exception)
            {
                this.indexSpaceUsed = string.Empty;
            }
            this.indexSpaceUsedLoaded = true;
        }

        /// <summary>
        /// Reads the ReadOnly database option and treats a null options object, or any exception,
        /// as not read-only.
        /// </summary>
        private void LoadIsReadOnly()
        {
            try
            {
                this.isReadOnly = this.SMODatabase.DatabaseOptions != null && this.SMODatabase.DatabaseOptions.ReadOnly;
            }
            catch (Exception)
            {
                this.isReadOnly = false;
            }
            this.isReadOnlyLoaded = true;
        }

        /// <summary>
        /// Converts SMO's Size with the megabyte helper. It stores an empty string when the
        /// database is not accessible or the read throws.
        /// </summary>
        private void LoadSize()
        {
            try
            {
                this.size = this.IsAccessible ? FileSizeEx.ConvertMegabyteToString(this.SMODatabase.Size) : string.Empty;
            }
            catch (Exception)
            {
                this.size = string.Empty;
            }
            this.sizeLoaded = true;
        }

        /// <summary>
        /// Converts SMO's SpaceAvailable with the kilobyte helper, with the same empty-string
        /// fallback as the other size values.
        /// </summary>
        private void LoadSpaceAvailable()
        {
            try
            {
                this.spaceAvailable = this.IsAccessible ? FileSizeEx.ConvertKilobyteToString(this.SMODatabase.SpaceAvailable) : string.Empty;
            }
            catch (Exception)
            {
                this.spaceAvailable = string.Empty;
            }
            this.spaceAvailableLoaded = true;
        }

        /// <summary>
        /// Stores the SMO Status enum as text. Any exception leaves an empty string, which Status
        /// shows as "Unknown".
        /// </summary>
        private void LoadStatus()
        {
            try
            {
                this.status = this.SMODatabase.Status.ToString();
            }
            catch (Exception)
            {
                this.status = string.Empty;
            }
            this.statusLoaded = true;
        }

        /// <summary>
        /// Maps SMO's user-access option onto this project's own DatabaseUserAccess enum. Multiple
        /// is the fallback for null options, for any value not mapped explicitly, and for any
        /// exception.
        /// </summary>
        private void LoadUserAccess()
        {
            try
            {
                // Starts from Multiple, so a database without an options object reads as
                // unrestricted.
                Microsoft.SqlServer.Management.Smo.DatabaseUserAccess smoUserAccess = Microsoft.SqlServer.Management.Smo.DatabaseUserAccess.Multiple;
                if (this.SMODatabase.DatabaseOptions != null)
                {
                    smoUserAccess = this.SMODatabase.DatabaseOptions.UserAccess;
                }
                switch (smoUserAccess)
                {
                    case Microsoft.SqlServer.Management.Smo.DatabaseUserAccess.Multiple:
                        this.userAccess = DatabaseUserAccess.Multiple;
                        break;
                    case Microsoft.SqlServer.Management.Smo.DatabaseUserAccess.Restricted:
                        this.userAccess = DatabaseUserAccess.Restricted;
                        break;
                    case Microsoft.SqlServer.Management.Smo.DatabaseUserAccess.Single:
                        this.userAccess = DatabaseUserAccess.Single;
                        break;
                    // Any SMO value other than the three handled above is shown as Multiple, so
                    // the display name gets no access suffix for it.
                    default:
                        this.userAccess = DatabaseUserAccess.Multiple;
                        break;
                }
            }
            catch (Exception)
            {
                this.userAccess = DatabaseUserAccess.Multiple;
            }
            this.userAccessLoaded = true;
        }

        /// <summary>
        /// Shared by the constructor and the Refresh override. The flags choose which steps run;
        /// the loaded-property reset always runs when there is an SMO object.
        /// </summary>
        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            // Dynamic items are removed before the SMO reset, so the old child nodes are gone
            // before their data sources are cleared.
            if (removeDynamicItems)
            {
                this.RemoveDynamicItems();
            }
            // RefreshSMOObject is virtual, so a subclass override runs here as well.
            if (refreshSMOObject)
            {
                this.RefreshSMOObject();
            }
            if (callBaseRefresh)
            {
                // The base refresh is told not to remove items, update the name or refresh SMO,
                // because this method handles those steps itself.
                base.Refresh(callBaseRefresh, false, false, false);
            }

            // Clearing the flags makes every loaded property show "Not Retrieved" until
            // RetrieveProperties runs again. The stored strings are kept but not shown.
            if (null != this.SMODatabase)
            {
                this.dateCreatedLoaded = false;
                this.indexSpaceUsedLoaded = false;
                this.isReadOnlyLoaded = false;
                this.sizeLoaded = false;
                this.spaceAvailableLoaded = false;
                this.statusLoaded = false;
                this.userAccessLoaded = false;
            }

            // The name is rebuilt last, after the flags are cleared, so it loses any access or
            // read-only suffix until the properties are loaded again.
            if (updateDisplayName)
            {
                this.UpdateDisplayName();
            }
        }
        #endregion
    }
}
