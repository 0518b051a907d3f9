using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.Configuration;
using Settings = PeltaVik.Configuration.Settings;
using System.ComponentModel.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
    /// <summary>
    /// Provides the common script generation options.
    /// </summary>
    [Serializable]
    [SettingsBitmap(typeof(ScriptSettings))]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	public class ScriptSettings : Settings 
    
    {
        /// <summary>
        /// This file name is used both to load the shared instance in CreateInstance and as the
        /// default for saving.
        /// </summary>
        private static readonly string fileName = "ScriptSettings.xml";
        /// <summary>
        /// True for the shared instance, whose defaults are fixed constants. False for working
        /// copies, whose defaults are the shared Instance values.
        /// </summary>
        private bool isSingleton;
        private static ScriptSettings instance = null;

        private bool agentAlertJob;
        private bool agentJobId;
        private bool agentNotify;
        private bool allowSystemObjects;
        private bool ansiPadding;
        private bool bindings;
        private bool clusteredIndexes;
        private bool commentsEnabled;
        private bool commentsIncludeDate;
        private bool commentsIncludeSeparator;
        private bool commentsMakeRegions;
        private bool continueScriptingOnError;
        private bool convertUserDefinedDataTypesToBaseType;
        private bool createSingleScript;
        private bool ddlBodyOnly;
        private bool ddlHeaderOnly;
        private bool _default;
        private bool driAll;
        private bool driAllConstraints;
        private bool driAllKeys;
        private bool driChecks;
        private bool driClustered;
        private bool driDefaults;
        private bool driForeignKeys;
        private bool driIncludeSystemNames;
        private bool driIndexes;
        private bool driNonClustered;
        private bool driPrimaryKey;
        private bool driUniqueKeys;
        private bool driWithNoCheck;
        private bool extendedProperties;
        private bool fullTextCatalogs;
        private bool fullTextIndexes;
        private bool groupDropsBeforeCreates;
        private bool includeDatabaseContext;
        private bool includeDependencies;
        private bool includeIfExists;
        private bool includeIfNotExists;
        private bool indexes;
        private bool loginSid;
        private bool noAssemblies;
        private bool noCollation;
        private bool noExecuteAs;
        private bool noFileGroup;
        private bool noIdentities;
        private bool noIndexPartitioningSchemes;
        private bool noMailProfileAccounts;
        private bool noMailProfilePrincipals;
        private bool nonClusteredIndexes;
        private bool noTablePartitioningSchemes;
        private bool noViewColumns;
        private bool noXmlNamespaces;
        private bool optimizerData;
        private bool permissions;
        private bool schemaQualify;
        private bool schemaQualifyForeignKeysReferences;
        private ScriptingType scriptingType;
        private bool statistics;
        private TargetServerVersion targetServerVersion;
        private bool timestampToBinary;
        private bool transactionsEnabled;
        private TransactionLevel transactionLevel;
        /// <summary>
        /// SetDefaults runs in every constructor and overwrites these initial values.
        /// </summary>
        private bool triggers = true;
        private bool xmlIndexes = true;


        /// <summary>
        /// Gets the title of the properties grid for these options.
        /// </summary>
        public override string DisplayName
        {
            get { return "Scripting"; }
        }

        /// <summary>
        /// Gets the file name where the solution load and save
        /// their serialized settings when SaveToFile and LoadFromFile are called without a file name.
        /// </summary>
        public override string FileName
        {
            get { return fileName; }
        }

        ///<summary>
        /// Determines if the settings are common for all options pages
        /// or identified by page order numeber.
        ///</summary>
        public override bool ShowInOptions
        {
            get { return true; }
        }

        /// <summary>
        /// Specifies whether to include SQL Server Agent alerts and jobs in the script.
        /// </summary>
        [Description("Specifies whether to include SQL Server Agent alerts and jobs in the script.")]
        [DisplayName("Include Agent Alerts and Jobs")]
        public bool AgentAlertJob
        {
            get { return agentAlertJob; }
            // The change event is raised only when the value really changes, so assigning the same
            // value twice does not mark the settings dirty. Every setter below follows this
            // pattern.
            set { if (value != agentAlertJob) { agentAlertJob = value; OnSettingsChanged(); } }
        }
            /// <summary>
        /// Specifies whether to include SQL Server Agent job ID value in the script.
        /// </summary>
        [Description("Specifies whether to include SQL Server Agent job ID value in the script.")]
        [DisplayName("Include Agent Job ID")]
        public bool AgentJobId
        {
            get { return agentJobId; }
            set { if (value != agentJobId) { agentJobId = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether to include notifications for any SQL Server Agent alerts in the
        ///             script.
        /// </summary>
        [Description("Specifies whether to include notifications for any SQL Server Agent alerts in the script.")]
        [DisplayName("Include Agent Notifications")]
        public bool AgentNotify
        {
            get { return agentNotify; }
            set { if (value != agentNotify) { agentNotify = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether system objects can be scripted.
        /// </summary>
        [Description("Specifies whether system objects can be scripted.")]
        [Category("Main")]
        [DisplayName("Allow System Objects")]
        public bool AllowSystemObjects
        {
            get { return allowSystemObjects; }
            set { if (value != allowSystemObjects) { allowSystemObjects = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether the generated script contains the Transact-SQL statements 
        ///             SET ANSI_PADDING ON and SET ANSI_PADDING OFF before and after the CREATE TABLE 
        ///             statement respectively.
        /// </summary>
        [Description("Specifies whether the generated script contains the Transact-SQL statements SET ANSI_PADDING ON and SET ANSI_PADDING OFF before and after the CREATE TABLE statement respectively.")]
        [DisplayName("Include Ansi Padding Statements")]
        public bool AnsiPadding
        {
            get { return ansiPadding; }
            set { if (value != ansiPadding) { ansiPadding = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether the binding statements sp_binddefault and sp_bindrule are included 
        ///             in the generated script.
        /// </summary>
        [Description("Specifies whether the binding statements sp_binddefault and sp_bindrule are included in the generated script.")]
        [DisplayName("Include Bindings")]
        public bool Bindings
        {
            get { return bindings; }
            set { if (value != bindings) { bindings = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether statements that define clustered indexes are included in the generated 
        ///             script.
        /// </summary>
        [Description("Specifies whether statements that define clustered indexes are included in the generated script.")]
        [DisplayName("Include Clustered Indexes")]
        public bool ClusteredIndexes
        {
            get { return clusteredIndexes; }
            set { if (value != clusteredIndexes) { clusteredIndexes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether the generated script 
        ///             will include comments.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether the generated script will include comments.")]
        [Category("Comments")]
        [DisplayName("Include Comments")]
        public bool CommentsEnabled
        {
            get { return commentsEnabled; }
            set { if (value != commentsEnabled) { commentsEnabled = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether the generated script 
        ///             will include the date and time the object was scripted.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether the generated script will include the date and time the object was scripted.")]
        [Category("Comments")]
        [DisplayName("Include Date Scripted")]
        public bool CommentsIncludeDate
        {
            get { return commentsIncludeDate; }
            set { if (value != commentsIncludeDate) { commentsIncludeDate = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether the generated script 
        ///             will include section separators.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether the generated script will include section separators.")]
        [Category("Comments")]
        [DisplayName("Include Separators")]
        public bool CommentsIncludeSeparator
        {
            get { return commentsIncludeSeparator; }
            set { if (value != commentsIncludeSeparator) { commentsIncludeSeparator = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether the generated scripts 
        ///             will be surrounded by region outlining keywords.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether the generated scripts will be surrounded by region outlining keywords.")]
        [Category("Comments")]
        [DisplayName("Make Into Regions")]
        public bool CommentsMakeRegions
        {
            get { return commentsMakeRegions; }
            set { if (value != commentsMakeRegions) { commentsMakeRegions = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether the scripting operation continues after an error is encountered.
        /// </summary>
        [Description("Specifies whether the scripting operation continues after an error is encountered.")]
        [Category("Main")]
        [DisplayName("Continue Scripting on Error")]
        public bool ContinueScriptingOnError
        {
            get { return continueScriptingOnError; }
            set { if (value != continueScriptingOnError) { continueScriptingOnError = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether user-defined data types are converted to the most appropriate 
        ///             Microsoft SQL Server base data types in the generated script.
        /// </summary>
        [Description("Specifies whether user-defined data types are converted to the most appropriate Microsoft SQL Server base data types in the generated script.")]
        [Category("Conversion")]
        [DisplayName("Convert User-defined Data Types to Base Type")]
        public bool ConvertUserDefinedDataTypesToBaseType
        {
            get { return convertUserDefinedDataTypesToBaseType; }
            set { if (value != convertUserDefinedDataTypesToBaseType) { convertUserDefinedDataTypesToBaseType = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether the objects should be scripted to a single file or to multiple 
        ///             files.
        /// </summary>
        [Description("Specifies whether the objects should be scripted to a single file or to multiple files.")]
        [Category("Main")]
        [DisplayName("Create a Single Script")]
        public bool CreateSingleScript
        {
            get { return createSingleScript; }
            set { if (value != createSingleScript) { createSingleScript = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether to script only the text definition for data definition language 
        ///             (DDL) objects that have a text body, such as stored procedures and triggers.
        /// </summary>
        [Description("Specifies whether to script only the text definition for data definition language (DDL) objects that have a text body, such as stored procedures and triggers.")]
        [DisplayName("Script DDL Body Only")]
        public bool DdlBodyOnly
        {
            get { return ddlBodyOnly; }
            set { if (value != ddlBodyOnly) { ddlBodyOnly = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether to script only the header information for data definition language 
        ///             (DDL) objects that have a text body, such as stored procedures and triggers.
        /// </summary>
        [Description("Specifies whether to script only the header information for data definition language (DDL) objects that have a text body, such as stored procedures and triggers.")]
        [DisplayName("Script DDL Header Only")]
        public bool DdlHeaderOnly
        {
            get { return ddlHeaderOnly; }
            set { if (value != ddlHeaderOnly) { ddlHeaderOnly = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Specifies whether to include defaults in the generated script.
        /// </summary>
        [Browsable(false)]
        [Description("Specifies whether to include defaults in the generated script.")]
        [DisplayName("Include Defaults")]
        public bool Default
        {
            get { return _default; }
            set { if (value != _default) { _default = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether all DRI objects are 
        ///             included in the generated script.
        /// </summary>
        [Browsable(false)]
        [Description("Gets or sets the Boolean property value that specifies whether all DRI objects are included in the generated script.")]
        [DisplayName("Script All Objects")]
        public bool DriAll
        {
            get { return driAll; }
            set { if (value != driAll) { driAll = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether all DRI constraints 
        ///             are included in the generated script.
        /// </summary>
        [Browsable(false)]
        [Description("Gets or sets the Boolean property value that specifies whether all DRI constraints are included in the generated script.")]
        [DisplayName("Script All Constraints")]
        public bool DriAllConstraints
        {
            get { return driAllConstraints; }
            set { if (value != driAllConstraints) { driAllConstraints = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether the dependency relationships 
        ///             defined by all DRI keys are included in the generated script.
        /// </summary>
        [Browsable(false)]
        [Description("Gets or sets the Boolean property value that specifies whether the dependency relationships defined by all DRI keys are included in the generated script.")]
        [DisplayName("Script All Keys")]
        public bool DriAllKeys
        {
            get { return driAllKeys; }
            set { if (value != driAllKeys) { driAllKeys = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether column specific dependency 
        ///             relationships defined in check constraints with enforced declarative referential 
        ///             integrity are included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether column specific dependency relationships defined in check constraints with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Check Constraints")]
        public bool DriChecks
        {
            get { return driChecks; }
            set { if (value != driChecks) { driChecks = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether dependency relationships 
        ///             defined in clustered indexes with enforced declarative referential integrity 
        ///             are included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether dependency relationships defined in clustered indexes with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Clustered Indexes")]
        public bool DriClustered
        {
            get { return driClustered; }
            set { if (value != driClustered) { driClustered = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether dependency relationships 
        ///             defined in defaults with enforced declarative referential integrity are included 
        ///             in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether dependency relationships defined in defaults with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Defaults")]
        public bool DriDefaults
        {
            get { return driDefaults; }
            set { if (value != driDefaults) { driDefaults = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether dependency relationships 
        ///             defined in foreign keys with enforced declarative referential integrity are included 
        ///             in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether dependency relationships defined in foreign keys with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Foreign Keys")]
        public bool DriForeignKeys
        {
            get { return driForeignKeys; }
            set { if (value != driForeignKeys) { driForeignKeys = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether the system generated 
        ///             constraint names used to enforce declarative referential integrity are included 
        ///             in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether the system generated constraint names used to enforce declarative referential integrity are included in the script.")]
        [DisplayName("Script System Generated Names")]
        public bool DriIncludeSystemNames
        {
            get { return driIncludeSystemNames; }
            set { if (value != driIncludeSystemNames) { driIncludeSystemNames = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether PRIMARY KEY constraints 
        ///             using a unique index to implement the declarative referential integrity are 
        ///             included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether PRIMARY KEY constraints using a unique index to implement the declarative referential integrity are included in the script.")]
        [DisplayName("Script Indexes")]
        public bool DriIndexes
        {
            get { return driIndexes; }
            set { if (value != driIndexes) { driIndexes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether dependency relationships 
        ///             defined in non-clustered indexes with enforced declarative referential integrity 
        ///             are included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether dependency relationships defined in non-clustered indexes with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Non Clustered Indexes")]
        public bool DriNonClustered
        {
            get { return driNonClustered; }
            set { if (value != driNonClustered) { driNonClustered = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether dependency relationships 
        ///             defined in primary keys with enforced declarative referential integrity are 
        ///             included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether dependency relationships defined in primary keys with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Primary Keys")]
        public bool DriPrimaryKey
        {
            get { return driPrimaryKey; }
            set { if (value != driPrimaryKey) { driPrimaryKey = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether dependency relationships 
        ///             defined in unique keys with enforced declarative referential integrity are 
        ///             included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether dependency relationships defined in unique keys with enforced declarative referential integrity are included in the script.")]
        [DisplayName("Script Unique Keys")]
        public bool DriUniqueKeys
        {
            get { return driUniqueKeys; }
            set { if (value != driUniqueKeys) { driUniqueKeys = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether the no check statement 
        ///             is included in the script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether the no check statement is included in the script.")]
        [DisplayName("Script with NO CHECK")]
        public bool DriWithNoCheck
        {
            get { return driWithNoCheck; }
            set { if (value != driWithNoCheck) { driWithNoCheck = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether extended object 
        ///             properties are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether extended object properties are included in the generated script.")]
        [DisplayName("Script Extended Properties")]
        public bool ExtendedProperties
        {
            get { return extendedProperties; }
            set { if (value != extendedProperties) { extendedProperties = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether full-text catalogs 
        ///             are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether full-text catalogs are included in the generated script.")]
        [DisplayName("Script Full-text Catalogs")]
        public bool FullTextCatalogs
        {
            get { return fullTextCatalogs; }
            set { if (value != fullTextCatalogs) { fullTextCatalogs = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether full-text indexes 
        ///             are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether full-text indexes are included in the generated script.")]
        [DisplayName("Script Full-text Indexes")]
        public bool FullTextIndexes
        {
            get { return fullTextIndexes; }
            set { if (value != fullTextIndexes) { fullTextIndexes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether all the drop statements 
        ///             should be generated before the create statements.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether all the drop statements should be generated before the create statements.")]
        [Category("Main")]
        [DisplayName("Group Drops Before Creates")]
        public bool GroupDropsBeforeCreates
        {
            get { return groupDropsBeforeCreates; }
            set { if (value != groupDropsBeforeCreates) { groupDropsBeforeCreates = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether database content 
        ///             is included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether database content is included in the generated script.")]
        [DisplayName("Include USE Clause")]
        public bool IncludeDatabaseContext
        {
            get { return includeDatabaseContext; }
            set { if (value != includeDatabaseContext) { includeDatabaseContext = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether dependencies of the 
        ///             selected objects will be included in the generated script.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether dependencies of the selected objects will be included in the generated script.")]
        [Category("Main")]
        [DisplayName("Include Dependencies")]
        public bool IncludeDependencies
        {
            get { return includeDependencies; }
            set { if (value != includeDependencies) { includeDependencies = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether to check the 
        ///             existence of an object before dropping it in the script.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether to check the existence of an object before dropping it in the script.")]
        [Category("Drop")]
        [DisplayName("Include IF EXISTS around DROP")]
        public bool IncludeIfExists
        {
            get { return includeIfExists; }
            set { if (value != includeIfExists) { includeIfExists = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets a Boolean property value that specifies whether to check the 
        ///             existence of an object before creating it in the script.
        /// </summary>
        [Description("Gets or sets a Boolean property value that specifies whether to check the existence of an object before creating it in the script.")]
        [Category("Create")]
        [DisplayName("Include IF NOT EXISTS around CREATE")]
        public bool IncludeIfNotExists
        {
            get { return includeIfNotExists; }
            set { if (value != includeIfNotExists) { includeIfNotExists = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether indexes are included 
        ///             in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether indexes are included in the generated script.")]
        [DisplayName("Include Indexes")]
        public bool Indexes
        {
            get { return indexes; }
            set { if (value != indexes) { indexes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether the security identifiers 
        ///             are included for any scripted logins in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether the security identifiers are included for any scripted logins in the generated script.")]
        [DisplayName("Script Security Identifiers for Logins")]
        public bool LoginSid
        {
            get { return loginSid; }
            set { if (value != loginSid) { loginSid = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether assemblies are 
        ///             included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether assemblies are included in the generated script.")]
        [DisplayName("Exclude Assemblies")]
        public bool NoAssemblies
        {
            get { return noAssemblies; }
            set { if (value != noAssemblies) { noAssemblies = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether to include the 
        ///             collection in the generated script if the server is running SQL Server 7.0 
        ///             or later.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether to include the collection in the generated script if the server is running SQL Server 7.0 or later.")]
        [DisplayName("Exclude Collation")]
        public bool NoCollation
        {
            get { return noCollation; }
            set { if (value != noCollation) { noCollation = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether the EXECUTE AS 
        ///             options for stored procedures and user-defined functions are included in the 
        ///             script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether the EXECUTE AS options for stored procedures and user-defined functions are included in the script.")]
        [DisplayName("Exclude EXECUTE AS")]
        public bool NoExecuteAs
        {
            get { return noExecuteAs; }
            set { if (value != noExecuteAs) { noExecuteAs = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether to include the 
        ///             'ON &lt;filegroup&gt;' clause in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether to include the 'ON <filegroup>' clause in the generated script.")]
        [DisplayName("Exclude ON <FILEGROUP> Clause")]
        public bool NoFileGroup
        {
            get { return noFileGroup; }
            set { if (value != noFileGroup) { noFileGroup = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether definitions of 
        ///             identity property seed and increment are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether definitions of identity property seed and increment are included in the generated script.")]
        [DisplayName("Exclude IDENTITY Clause")]
        public bool NoIdentities
        {
            get { return noIdentities; }
            set { if (value != noIdentities) { noIdentities = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether partition schemes 
        ///             for indexes are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether partition schemes for indexes are included in the generated script.")]
        [DisplayName("Exclude Index Partitioning Schemes")]
        public bool NoIndexPartitioningSchemes
        {
            get { return noIndexPartitioningSchemes; }
            set { if (value != noIndexPartitioningSchemes) { noIndexPartitioningSchemes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether mail accounts referenced 
        ///             by mail profiles are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether mail accounts referenced by mail profiles are included in the generated script.")]
        [DisplayName("Exclude Mail Profile Accounts")]
        public bool NoMailProfileAccounts
        {
            get { return noMailProfileAccounts; }
            set { if (value != noMailProfileAccounts) { noMailProfileAccounts = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether principals referenced 
        ///             by mail profiles are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether principals referenced by mail profiles are included in the generated script.")]
        [DisplayName("Exclude Mail Profile Principals")]
        public bool NoMailProfilePrincipals
        {
            get { return noMailProfilePrincipals; }
            set { if (value != noMailProfilePrincipals) { noMailProfilePrincipals = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether non-clustered indexes 
        ///             are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether non-clustered indexes are included in the generated script.")]
        [DisplayName("Include Non Clustered Indexes")]
        public bool NonClusteredIndexes
        {
            get { return nonClusteredIndexes; }
            set { if (value != nonClusteredIndexes) { nonClusteredIndexes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether partition schemes 
        ///             for tables are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether partition schemes for tables are included in the generated script.")]
        [DisplayName("Exclude Table Partitioning Schemes")]
        public bool NoTablePartitioningSchemes
        {
            get { return noTablePartitioningSchemes; }
            set { if (value != noTablePartitioningSchemes) { noTablePartitioningSchemes = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether to include the 
        ///             specified columns for a view.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether to include the specified columns for a view.")]
        [DisplayName("Exclude View Columns")]
        public bool NoViewColumns
        {
            get { return noViewColumns; }
            set { if (value != noViewColumns) { noViewColumns = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether XML namespaces 
        ///             are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether XML namespaces are included in the generated script.")]
        [DisplayName("Exclude XML Namespaces")]
        public bool NoXmlNamespaces
        {
            get { return noXmlNamespaces; }
            set { if (value != noXmlNamespaces) { noXmlNamespaces = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether script optimizer 
        ///             data for the referenced objects are included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether script optimizer data for the referenced objects are included in the generated script.")]
        [DisplayName("Include Optimizer Data")]
        public bool OptimizerData
        {
            get { return optimizerData; }
            set { if (value != optimizerData) { optimizerData = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether to all permissions 
        ///             in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether to all permissions in the generated script.")]
        [DisplayName("Include Permissions")]
        public bool Permissions
        {
            get { return permissions; }
            set { if (value != permissions) { permissions = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether objects will be 
        ///             qualified with the associated schema.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether objects will be qualified with the associated schema.")]
        [DisplayName("Qualify Objects with Schema")]
        public bool SchemaQualify
        {
            get { return schemaQualify; }
            set { if (value != schemaQualify) { schemaQualify = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether objects in a 
        ///             Foreign key statement will be qualified with the associated schema.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether objects in a Foreign key statement will be qualified with the associated schema.")]
        [DisplayName("Qualify FK Objects with Schema")]
        public bool SchemaQualifyForeignKeysReferences
        {
            get { return schemaQualifyForeignKeysReferences; }
            set { if (value != schemaQualifyForeignKeysReferences) { schemaQualifyForeignKeysReferences = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Determines whether the CREATE script, DROP script, or both scripts will be generated.
        /// </summary>
        [Description("Determines whether the CREATE script, DROP script, or both scripts will be generated.")]
        [Category("Main")]
        [DisplayName("Scripting Type")]
        public ScriptingType ScriptingType
        {
            get { return scriptingType; }
            set { if (value != scriptingType) { scriptingType = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether statistics for any 
        ///             table or view that is included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether statistics for any table or view that is included in the generated script.")]
        [DisplayName("Include Statistics")]
        public bool Statistics
        {
            get { return statistics; }
            set { if (value != statistics) { statistics = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the version of the instance of SQL Server for which the generated 
        ///             script is intended.
        /// </summary>
        [Description("Gets or sets the version of the instance of SQL Server for which the generated script is intended.")]
        [Category("Main")]
        [DisplayName("Target Server Version")]
        public TargetServerVersion TargetServerVersion
        {
            get { return targetServerVersion; }
            set { if (value != targetServerVersion) { targetServerVersion = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether to convert timestamp 
        ///             data types to a binary(8) data types when scripting the creation of a table 
        ///             or user defined data type. 
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether to convert timestamp data types to a binary(8) data types when scripting the creation of a table or user defined data type.")]
        [Category("Conversion")]
        [DisplayName("Convert TIMESTAMP to BINARY(8)")]
        public bool TimestampToBinary
        {
            get { return timestampToBinary; }
            // The comparison is written the other way round here, but it has the same effect as
            // the other setters.
            set { if (timestampToBinary != value) { timestampToBinary = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether transactions and 
        ///             error handling will be included in the script. If this option is enabled then 
        ///             a multiple script generation is not supported.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether transactions and error handling will be included in the script. If this option is enabled then a multiple script generation is not supported.")]
        [Category("Transaction")]
        [DisplayName("Include Transactions In Script")]
        public bool TransactionsEnabled
        {
            get { return transactionsEnabled; }
            set { if (transactionsEnabled != value) { transactionsEnabled = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the transaction level used if transcations are included in the script.
        /// </summary>
        [Description("Gets or sets the transaction level used if transcations are included in the script.")]
        [Category("Transaction")]
        [DisplayName("Transaction Level")]
        public TransactionLevel TransactionLevel
        {
            get { return transactionLevel; }
            set { if (transactionLevel != value) { transactionLevel = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether to include the 
        ///             definition for triggers in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether to include the definition for triggers in the generated script.")]
        [DisplayName("Include Triggers")]
        public bool Triggers
        {
            get { return triggers; }
            set { if (value != triggers) { triggers = value; OnSettingsChanged(); } }
        }
        /// <summary>
        /// Gets or sets the Boolean property value that specifies whether XML indexes are 
        ///             included in the generated script.
        /// </summary>
        [Description("Gets or sets the Boolean property value that specifies whether XML indexes are included in the generated script.")]
        [DisplayName("Include XML Indexes")]
        public bool XmlIndexes
        {
            get { return xmlIndexes; }
            set { if (value != xmlIndexes) { xmlIndexes = value; OnSettingsChanged(); } }
        }



        /// <summary>
        /// Gets the default instance of the settings.
        /// </summary>
        public static ScriptSettings Instance
        {
            get 
            {
                // The unlocked null check is only a fast path. CreateInstance checks again under
                // its lock before creating anything.
                if (instance == null)
                    CreateInstance();
                return instance;
            }
        }

        /// <summary>
        /// Gets or sets whether the settings is a read-only singleton.
        /// </summary>
        [XmlIgnore]
        protected bool IsSingleton
        {
            get { return isSingleton; }
            // Changing the mode re-applies defaults and discards the current values. A singleton
            // gets the fixed defaults and any other instance copies the shared Instance.
            set { if(isSingleton != value) { isSingleton = value; SetDefaults(); } }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="isSingleton">Determines whether the instance is identical with static Instance getter.</param>
        public ScriptSettings(bool isSingleton)
        {
            // The flag must be set before SetDefaults, because it decides whether the fixed
            // defaults or the values of Instance are used. A non-singleton constructed before
            // Instance exists triggers CreateInstance from SetDefaults.
            this.isSingleton = isSingleton;
            SetDefaults();
        }
        /// <summary>
        /// Serializer constructor which should not be used in code.
        /// </summary>
        protected ScriptSettings() : this(true)
        {

        }

        /// <summary>
        /// Creates the default instance.
        /// </summary>
        public static void CreateInstance()
        {
            // The lock makes the null check and the assignment of the shared instance a single
            // step, so two threads cannot both load and register an instance.
            lock (typeof(ScriptSettings))
            {
                bool registerNew = false;
                if (instance == null)
                {
                    // Load may return null, for example when the file cannot be read. The next
                    // block then falls back to a new instance with the built-in defaults.
                    instance = Settings.Load(fileName,
                        typeof(ScriptSettings)) as ScriptSettings;
                    registerNew = true;
                }
                if (instance == null) 
                { 
                    // The protected constructor creates a singleton, so SetDefaults uses the fixed
                    // values and does not read Instance. A non-singleton here would call back into
                    // CreateInstance while instance is still null. Because the lock is re-entrant,
                    // that would recurse without end.
                    instance = new ScriptSettings();
                    registerNew = true;
                }
                
                // Only an instance created in this call is registered and auto-saved, so repeated
                // calls never add the same settings to Settings.Items twice.
                if (registerNew && instance != null)
                {
                    instance.AutoSaveEnabled = true;
                    Settings.Items.Add(instance);
                }
            }
        }

        /// <summary>
        /// Determines if the properties should be serialized.
        /// This method is used by the xml serializer.
        /// </summary>
        public bool ShouldSerialize()
        {
            // True when at least one property differs from its default, as judged by the matching
            // per-property method. Any property added to the class must also be added to this
            // chain.
            return ShouldSerializeAgentAlertJob()
                || ShouldSerializeAgentJobId()
                || ShouldSerializeAgentNotify()
                || ShouldSerializeAllowSystemObjects()
                || ShouldSerializeAnsiPadding()
                || ShouldSerializeBindings()
                || ShouldSerializeClusteredIndexes()
                || ShouldSerializeCommentsEnabled()
                || ShouldSerializeCommentsIncludeDate()
                || ShouldSerializeCommentsIncludeSeparator()
                || ShouldSerializeCommentsMakeRegions()
                || ShouldSerializeContinueScriptingOnError()
                || ShouldSerializeConvertUserDefinedDataTypesToBaseType()
                || ShouldSerializeCreateSingleScript()
                || ShouldSerializeDdlBodyOnly()
                || ShouldSerializeDdlHeaderOnly()
                || ShouldSerializeDefault()
                || ShouldSerializeDriAll()
                || ShouldSerializeDriAllConstraints()
                || ShouldSerializeDriAllKeys()
                || ShouldSerializeDriChecks()
                || ShouldSerializeDriClustered()
                || ShouldSerializeDriDefaults()
                || ShouldSerializeDriForeignKeys()
                || ShouldSerializeDriIncludeSystemNames()
                || ShouldSerializeDriIndexes()
                || ShouldSerializeDriNonClustered()
                || ShouldSerializeDriPrimaryKey()
                || ShouldSerializeDriUniqueKeys()
                || ShouldSerializeDriWithNoCheck()
                || ShouldSerializeExtendedProperties()
                || ShouldSerializeFullTextCatalogs()
                || ShouldSerializeFullTextIndexes()
                || ShouldSerializeGroupDropsBeforeCreates()
                || ShouldSerializeIncludeDatabaseContext()
                || ShouldSerializeIncludeDependencies()
                || ShouldSerializeIncludeIfExists()
                || ShouldSerializeIncludeIfNotExists()
                || ShouldSerializeIndexes()
                || ShouldSerializeLoginSid()
                || ShouldSerializeNoAssemblies()
                || ShouldSerializeNoCollation()
                || ShouldSerializeNoExecuteAs()
                || ShouldSerializeNoFileGroup()
                || ShouldSerializeNoIdentities()
                || ShouldSerializeNoIndexPartitioningSchemes()
                || ShouldSerializeNoMailProfileAccounts()
                || ShouldSerializeNoMailProfilePrincipals()
                || ShouldSerializeNonClusteredIndexes()
                || ShouldSerializeNoTablePartitioningSchemes()
                || ShouldSerializeNoViewColumns()
                || ShouldSerializeNoXmlNamespaces()
                || ShouldSerializeOptimizerData()
                || ShouldSerializePermissions()
                || ShouldSerializeSchemaQualify()
                || ShouldSerializeSchemaQualifyForeignKeysReferences()
                || ShouldSerializeScriptingType()
                || ShouldSerializeStatistics()
                || ShouldSerializeTargetServerVersion()
                || ShouldSerializeTimestampToBinary()
                || ShouldSerializeTransactionsEnabled()
                || ShouldSerializeTransactionLevel()
                || ShouldSerializeTriggers()
                || ShouldSerializeXmlIndexes();
        }

        /// <summary>
        /// Resets the AgentAlertJob value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAgentAlertJob()
        {
            // Like every reset whose singleton default is true, `IsSingleton || Instance.X` equals
            // `IsSingleton ? true : Instance.X`. A singleton returns to the fixed default. Any
            // other instance copies the current value from the shared Instance.
            AgentAlertJob = IsSingleton || Instance.AgentAlertJob;
        }
        /// <summary>
        /// Resets the AgentJobId value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAgentJobId()
        {
            // Like every reset whose singleton default is false, a singleton returns to false and
            // any other instance copies the shared Instance value. The default applied here must
            // match the one in SetDefaults and ShouldSerializeAgentJobId, or reset and
            // serialization will disagree.
            AgentJobId = IsSingleton ? false : Instance.AgentJobId;
        }
        /// <summary>
        /// Resets the AgentNotify value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAgentNotify()
        {
            AgentNotify = IsSingleton ? false : Instance.AgentNotify;
        }
        /// <summary>
        /// Resets the AllowSystemObjects value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAllowSystemObjects()
        {
            AllowSystemObjects = IsSingleton ? false : Instance.AllowSystemObjects;
        }
        /// <summary>
        /// Resets the AnsiPadding value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetAnsiPadding()
        {
            AnsiPadding = IsSingleton ? false : Instance.AnsiPadding;
        }
        /// <summary>
        /// Resets the Bindings value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetBindings()
        {
            Bindings = IsSingleton || Instance.Bindings;
        }
        /// <summary>
        /// Resets the ClusteredIndexes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetClusteredIndexes()
        {
            ClusteredIndexes = IsSingleton || Instance.ClusteredIndexes;
        }
        /// <summary>
        /// Resets the CommentsEnabled value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCommentsEnabled()
        {
            CommentsEnabled = IsSingleton ? false : Instance.CommentsEnabled;
        }
        /// <summary>
        /// Resets the CommentsIncludeDate value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCommentsIncludeDate()
        {
            CommentsIncludeDate = IsSingleton || Instance.CommentsIncludeDate;
        }
        /// <summary>
        /// Resets the CommentsIncludeSeparator value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCommentsIncludeSeparator()
        {
            CommentsIncludeSeparator = IsSingleton || Instance.CommentsIncludeSeparator;
        }
        /// <summary>
        /// Resets the CommentsMakeRegions value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCommentsMakeRegions()
        {
            CommentsMakeRegions = IsSingleton || Instance.CommentsMakeRegions;
        }
        /// <summary>
        /// Resets the ContinueScriptingOnError value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetContinueScriptingOnError()
        {
            ContinueScriptingOnError = IsSingleton || Instance.ContinueScriptingOnError;
        }
        /// <summary>
        /// Resets the ConvertUserDefinedDataTypesToBaseType value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetConvertUserDefinedDataTypesToBaseType()
        {
            ConvertUserDefinedDataTypesToBaseType = IsSingleton ? false : Instance.ConvertUserDefinedDataTypesToBaseType;
        }
        /// <summary>
        /// Resets the CreateSingleScript value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetCreateSingleScript()
        {
            CreateSingleScript = IsSingleton ? false : Instance.CreateSingleScript;
        }
        /// <summary>
        /// Resets the DdlBodyOnly value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDdlBodyOnly()
        {
            DdlBodyOnly = IsSingleton ? false : Instance.DdlBodyOnly;
        }
        /// <summary>
        /// Resets the DdlHeaderOnly value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDdlHeaderOnly()
        {
            DdlHeaderOnly = IsSingleton ? false : Instance.DdlHeaderOnly;
        }
        /// <summary>
        /// Resets the Default value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDefault()
        {
            Default = IsSingleton || Instance.Default;
        }
        /// <summary>
        /// Resets the DriAll value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriAll()
        {
            DriAll = IsSingleton ? false : Instance.DriAll;
        }
        /// <summary>
        /// Resets the DriAllConstraints value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriAllConstraints()
        {
            DriAllConstraints = IsSingleton ? false : Instance.DriAllConstraints;
        }
        /// <summary>
        /// Resets the DriAllKeys value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriAllKeys()
        {
            DriAllKeys = IsSingleton ? false : Instance.DriAllKeys;
        }
        /// <summary>
        /// Resets the DriChecks value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriChecks()
        {
            DriChecks = IsSingleton || Instance.DriChecks;
        }
        /// <summary>
        /// Resets the DriClustered value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriClustered()
        {
            DriClustered = IsSingleton || Instance.DriClustered;
        }
        /// <summary>
        /// Resets the DriDefaults value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriDefaults()
        {
            DriDefaults = IsSingleton || Instance.DriDefaults;
        }
        /// <summary>
        /// Resets the DriForeignKeys value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriForeignKeys()
        {
            DriForeignKeys = IsSingleton || Instance.DriForeignKeys;
        }
        /// <summary>
        /// Resets the DriIncludeSystemNames value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriIncludeSystemNames()
        {
            DriIncludeSystemNames = IsSingleton ? false : Instance.DriIncludeSystemNames;
        }
        /// <summary>
        /// Resets the DriIndexes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriIndexes()
        {
            DriIndexes = IsSingleton || Instance.DriIndexes;
        }
        /// <summary>
        /// Resets the DriNonClustered value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriNonClustered()
        {
            DriNonClustered = IsSingleton || Instance.DriNonClustered;
        }
        /// <summary>
        /// Resets the DriPrimaryKey value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriPrimaryKey()
        {
            DriPrimaryKey = IsSingleton || Instance.DriPrimaryKey;
        }
        /// <summary>
        /// Resets the DriUniqueKeys value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriUniqueKeys()
        {
            DriUniqueKeys = IsSingleton || Instance.DriUniqueKeys;
        }
        /// <summary>
        /// Resets the DriWithNoCheck value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDriWithNoCheck()
        {
            DriWithNoCheck = IsSingleton || Instance.DriWithNoCheck;
        }
        /// <summary>
        /// Resets the ExtendedProperties value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetExtendedProperties()
        {
            ExtendedProperties = IsSingleton || Instance.ExtendedProperties;
        }
        /// <summary>
        /// Resets the FullTextCatalogs value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetFullTextCatalogs()
        {
            FullTextCatalogs = IsSingleton || Instance.FullTextCatalogs;
        }
        /// <summary>
        /// Resets the FullTextIndexes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetFullTextIndexes()
        {
            FullTextIndexes = IsSingleton || Instance.FullTextIndexes;
        }
        /// <summary>
        /// Resets the GroupDropsBeforeCreates value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetGroupDropsBeforeCreates()
        {
            GroupDropsBeforeCreates = IsSingleton || Instance.GroupDropsBeforeCreates;
        }
        /// <summary>
        /// Resets the IncludeDatabaseContext value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetIncludeDatabaseContext()
        {
            IncludeDatabaseContext = IsSingleton ? false : Instance.IncludeDatabaseContext;
        }
        /// <summary>
        /// Resets the IncludeDependencies value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetIncludeDependencies()
        {
            IncludeDependencies = IsSingleton ? false : Instance.IncludeDependencies;
        }
        /// <summary>
        /// Resets the IncludeIfExists value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetIncludeIfExists()
        {
            IncludeIfExists = IsSingleton || Instance.IncludeIfExists;
        }
        /// <summary>
        /// Resets the IncludeIfNotExists value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetIncludeIfNotExists()
        {
            IncludeIfNotExists = IsSingleton ? false : Instance.IncludeIfNotExists;
        }
        /// <summary>
        /// Resets the Indexes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetIndexes()
        {
            Indexes = IsSingleton || Instance.Indexes;
        }
        /// <summary>
        /// Resets the LoginSid value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetLoginSid()
        {
            LoginSid = IsSingleton ? false : Instance.LoginSid;
        }
        /// <summary>
        /// Resets the NoAssemblies value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoAssemblies()
        {
            NoAssemblies = IsSingleton ? false : Instance.NoAssemblies;
        }
        /// <summary>
        /// Resets the NoCollation value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoCollation()
        {
            NoCollation = IsSingleton ? false : Instance.NoCollation;
        }
        /// <summary>
        /// Resets the NoExecuteAs value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoExecuteAs()
        {
            NoExecuteAs = IsSingleton ? false : Instance.NoExecuteAs;
        }
        /// <summary>
        /// Resets the NoFileGroup value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoFileGroup()
        {
            NoFileGroup = IsSingleton ? false : Instance.NoFileGroup;
        }
        /// <summary>
        /// Resets the NoIdentities value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoIdentities()
        {
            NoIdentities = IsSingleton ? false : Instance.NoIdentities;
        }
        /// <summary>
        /// Resets the NoIndexPartitioningSchemes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoIndexPartitioningSchemes()
        {
            NoIndexPartitioningSchemes = IsSingleton ? false : Instance.NoIndexPartitioningSchemes;
        }
        /// <summary>
        /// Resets the NoMailProfileAccounts value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoMailProfileAccounts()
        {
            NoMailProfileAccounts = IsSingleton ? false : Instance.NoMailProfileAccounts;
        }
        /// <summary>
        /// Resets the NoMailProfilePrincipals value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoMailProfilePrincipals()
        {
            NoMailProfilePrincipals = IsSingleton ? false : Instance.NoMailProfilePrincipals;
        }
        /// <summary>
        /// Resets the NonClusteredIndexes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNonClusteredIndexes()
        {
            NonClusteredIndexes = IsSingleton || Instance.NonClusteredIndexes;
        }
        /// <summary>
        /// Resets the NoTablePartitioningSchemes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoTablePartitioningSchemes()
        {
            NoTablePartitioningSchemes = IsSingleton ? false : Instance.NoTablePartitioningSchemes;
        }
        /// <summary>
        /// Resets the NoViewColumns value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoViewColumns()
        {
            NoViewColumns = IsSingleton ? false : Instance.NoViewColumns;
        }
        /// <summary>
        /// Resets the NoXmlNamespaces value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetNoXmlNamespaces()
        {
            NoXmlNamespaces = IsSingleton ? false : Instance.NoXmlNamespaces;
        }
        /// <summary>
        /// Resets the OptimizerData value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetOptimizerData()
        {
            OptimizerData = IsSingleton ? false : Instance.OptimizerData;
        }
        /// <summary>
        /// Resets the Permissions value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetPermissions()
        {
            Permissions = IsSingleton || Instance.Permissions;
        }
        /// <summary>
        /// Resets the SchemaQualify value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetSchemaQualify()
        {
            SchemaQualify = IsSingleton || Instance.SchemaQualify;
        }
        /// <summary>
        /// Resets the SchemaQualifyForeignKeysReferences value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetSchemaQualifyForeignKeysReferences()
        {
            SchemaQualifyForeignKeysReferences = IsSingleton ? false : Instance.SchemaQualifyForeignKeysReferences;
        }
        /// <summary>
        /// Resets the ScriptingType value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetScriptingType()
        {
            // The singleton default is CreateAndDrop, matching SetDefaults.
            ScriptingType = IsSingleton ? MsSql.ScriptingType.CreateAndDrop : Instance.ScriptingType;
        }
        /// <summary>
        /// Resets the Statistics value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetStatistics()
        {
            Statistics = IsSingleton ? false : Instance.Statistics;
        }
        /// <summary>
        /// Resets the TargetServerVersion value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetTargetServerVersion()
        {
            // The singleton default is UseSourceServerVersion, which SetScripterOptions resolves
            // against the connected server.
            TargetServerVersion = IsSingleton ? MsSql.TargetServerVersion.UseSourceServerVersion : Instance.TargetServerVersion;
        }
        /// <summary>
        /// Resets the TimestampToBinary value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetTimestampToBinary()
        {
            TimestampToBinary = IsSingleton ? false : Instance.TimestampToBinary;
        }
        /// <summary>
        /// Resets the TransactionsEnabled value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetTransactionsEnabled()
        {
            TransactionsEnabled = IsSingleton ? false : Instance.TransactionsEnabled;
        }
        /// <summary>
        /// Resets the TransactionLevel value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetTransactionLevel()
        {
            // The singleton default is ReadCommitted, matching SetDefaults.
            TransactionLevel = IsSingleton ? MsSql.TransactionLevel.ReadCommitted : Instance.TransactionLevel;
        }
        /// <summary>
        /// Resets the Triggers value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetTriggers()
        {
            Triggers = IsSingleton || Instance.Triggers;
        }
        /// <summary>
        /// Resets the XmlIndexes value to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetXmlIndexes()
        {
            XmlIndexes = IsSingleton || Instance.XmlIndexes;
        }

        /// <summary>
        /// Assigns the Scripter Option settings to SMO Scripter.
        /// </summary>
        public void SetScripterOptions(Microsoft.SqlServer.Management.Smo.Scripter scripter)
        {
            // Only properties with a matching SMO option are copied. The comment, single-script,
            // drop/create grouping, dependency, IF EXISTS, scripting type and transaction settings
            // are not assigned to the scripter here.
            ScriptingOptions options = scripter.Options;
            // These options are copied one to one. The scripter's options object is changed in
            // place, so its earlier values are overwritten.
            options.AgentAlertJob = AgentAlertJob;
            options.AgentJobId = AgentJobId;
            options.AgentNotify = AgentNotify;
            options.AllowSystemObjects = AllowSystemObjects;
            options.AnsiPadding = AnsiPadding;
            options.Bindings = Bindings;
            options.ClusteredIndexes = ClusteredIndexes;
            options.ContinueScriptingOnError = ContinueScriptingOnError;
            options.ConvertUserDefinedDataTypesToBaseType = ConvertUserDefinedDataTypesToBaseType;
            options.DdlBodyOnly = DdlBodyOnly;
            options.DdlHeaderOnly = DdlHeaderOnly;
            options.Default = Default;
            options.DriAll = DriAll;
            options.DriAllConstraints = DriAllConstraints;
            options.DriAllKeys = DriAllKeys;
            options.DriChecks = DriChecks;
            options.DriClustered = DriClustered;
            options.DriDefaults = DriDefaults;
            options.DriForeignKeys = DriForeignKeys;
            options.DriIncludeSystemNames = DriIncludeSystemNames;
            options.DriIndexes = DriIndexes;
            options.DriNonClustered = DriNonClustered;
            options.DriPrimaryKey = DriPrimaryKey;
            options.DriUniqueKeys = DriUniqueKeys;
            options.DriWithNoCheck = DriWithNoCheck;
            options.ExtendedProperties = ExtendedProperties;
            options.FullTextCatalogs = FullTextCatalogs;
            options.FullTextIndexes = FullTextIndexes;
            options.IncludeDatabaseContext = IncludeDatabaseContext;
            options.Indexes = Indexes;
            options.LoginSid = LoginSid;
            options.NoAssemblies = NoAssemblies;
            options.NoCollation = NoCollation;
            options.NoExecuteAs = NoExecuteAs;
            options.NoFileGroup = NoFileGroup;
            options.NoIdentities = NoIdentities;
            options.NoIndexPartitioningSchemes = NoIndexPartitioningSchemes;
            options.NoMailProfileAccounts = NoMailProfileAccounts;
            options.NoMailProfilePrincipals = NoMailProfilePrincipals;
            options.NonClusteredIndexes = NonClusteredIndexes;
            options.NoTablePartitioningSchemes = NoTablePartitioningSchemes;
            options.NoViewColumns = NoViewColumns;
            options.NoXmlNamespaces = NoXmlNamespaces;
            options.OptimizerData = OptimizerData;
            options.Permissions = Permissions;
            options.SchemaQualify = SchemaQualify;
            options.SchemaQualifyForeignKeysReferences = SchemaQualifyForeignKeysReferences;
            options.Statistics = Statistics;
            // UseSourceServerVersion is resolved against the connected server. Version90 is set
            // first so it stays in place when there is no server or the version query throws.
            if (TargetServerVersion == TargetServerVersion.UseSourceServerVersion)
            {
                options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version90;
                if (scripter.Server != null)
                {
                    try
                    {
                        // Major 7 or 8 maps to Version80 and 9 maps to Version90. Every other
                        // major maps to Version100, including anything below 7. For example, major
                        // 10 and major 11 both give Version100.
                        int targetServerMajor = scripter.Server.Information.Version.Major;
                        if (targetServerMajor == 7 || targetServerMajor == 8)
                            options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version80;
                        else if (targetServerMajor == 9)
                            options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version90;
                        else
                            options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version100;
                    }
                    catch (Exception) { }
                }
            }
            else if (TargetServerVersion == TargetServerVersion.Sql2008)
                options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version100;
            else if (TargetServerVersion == TargetServerVersion.Sql2005)
                options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version90;
            else
                options.TargetServerVersion = Microsoft.SqlServer.Management.Smo.SqlServerVersion.Version80;
            // These are assigned after the version mapping, but they do not depend on it.
            options.TimestampToBinary = TimestampToBinary;
            options.Triggers = Triggers;
            options.XmlIndexes = XmlIndexes;

        }

        /// <summary>
        /// Determines if the AgentAlertJob value is changed from default.
        /// </summary>
        public bool ShouldSerializeAgentAlertJob()
        {
            // For the singleton, a value counts as changed when it differs from the fixed default
            // in SetDefaults (true here). For any other instance, it counts as changed when it
            // differs from the shared Instance. Changing a default means editing SetDefaults, the
            // Reset method and this method together.
            return IsSingleton ? (true != AgentAlertJob) : Instance.AgentAlertJob != this.AgentAlertJob;
        }
        /// <summary>
        /// Determines if the AgentJobId value is changed from default.
        /// </summary>
        public bool ShouldSerializeAgentJobId()
        {
            return IsSingleton ? (false != AgentJobId) : Instance.AgentJobId != this.AgentJobId;
        }
        /// <summary>
        /// Determines if the AgentNotify value is changed from default.
        /// </summary>
        public bool ShouldSerializeAgentNotify()
        {
            return IsSingleton ? (false != AgentNotify) : Instance.AgentNotify != this.AgentNotify;
        }
        /// <summary>
        /// Determines if the AllowSystemObjects value is changed from default.
        /// </summary>
        public bool ShouldSerializeAllowSystemObjects()
        {
            return IsSingleton ? (false != AllowSystemObjects) : Instance.AllowSystemObjects != this.AllowSystemObjects;
        }
        /// <summary>
        /// Determines if the AnsiPadding value is changed from default.
        /// </summary>
        public bool ShouldSerializeAnsiPadding()
        {
            return IsSingleton ? (false != AnsiPadding) : Instance.AnsiPadding != this.AnsiPadding;
        }
        /// <summary>
        /// Determines if the Bindings value is changed from default.
        /// </summary>
        public bool ShouldSerializeBindings()
        {
            return IsSingleton ? (true != Bindings) : Instance.Bindings != this.Bindings;
        }
        /// <summary>
        /// Determines if the ClusteredIndexes value is changed from default.
        /// </summary>
        public bool ShouldSerializeClusteredIndexes()
        {
            return IsSingleton ? (true != ClusteredIndexes) : Instance.ClusteredIndexes != this.ClusteredIndexes;
        }
        /// <summary>
        /// Determines if the CommentsEnabled value is changed from default.
        /// </summary>
        public bool ShouldSerializeCommentsEnabled()
        {
            return IsSingleton ? (false != CommentsEnabled) : Instance.CommentsEnabled != this.CommentsEnabled;
        }
        /// <summary>
        /// Determines if the CommentsIncludeDate value is changed from default.
        /// </summary>
        public bool ShouldSerializeCommentsIncludeDate()
        {
            return IsSingleton ? (true != CommentsIncludeDate) : Instance.CommentsIncludeDate != this.CommentsIncludeDate;
        }
        /// <summary>
        /// Determines if the CommentsIncludeSeparator value is changed from default.
        /// </summary>
        public bool ShouldSerializeCommentsIncludeSeparator()
        {
            return IsSingleton ? (true != CommentsIncludeSeparator) : Instance.CommentsIncludeSeparator != this.CommentsIncludeSeparator;
        }
        /// <summary>
        /// Determines if the CommentsMakeRegions value is changed from default.
        /// </summary>
        public bool ShouldSerializeCommentsMakeRegions()
        {
            return IsSingleton ? (true != CommentsMakeRegions) : Instance.CommentsMakeRegions != this.CommentsMakeRegions;
        }
        /// <summary>
        /// Determines if the ContinueScriptingOnError value is changed from default.
        /// </summary>
        public bool ShouldSerializeContinueScriptingOnError()
        {
            return IsSingleton ? (true != ContinueScriptingOnError) : Instance.ContinueScriptingOnError != this.ContinueScriptingOnError;
        }
        /// <summary>
        /// Determines if the ConvertUserDefinedDataTypesToBaseType value is changed from default.
        /// </summary>
        public bool ShouldSerializeConvertUserDefinedDataTypesToBaseType()
        {
            return IsSingleton ? (false != ConvertUserDefinedDataTypesToBaseType) : Instance.ConvertUserDefinedDataTypesToBaseType != this.ConvertUserDefinedDataTypesToBaseType;
        }
        /// <summary>
        /// Determines if the CreateSingleScript value is changed from default.
        /// </summary>
        public bool ShouldSerializeCreateSingleScript()
        {
            return IsSingleton ? (false != CreateSingleScript) : Instance.CreateSingleScript != this.CreateSingleScript;
        }
        /// <summary>
        /// Determines if the DdlBodyOnly value is changed from default.
        /// </summary>
        public bool ShouldSerializeDdlBodyOnly()
        {
            return IsSingleton ? (false != DdlBodyOnly) : Instance.DdlBodyOnly != this.DdlBodyOnly;
        }
        /// <summary>
        /// Determines if the DdlHeaderOnly value is changed from default.
        /// </summary>
        public bool ShouldSerializeDdlHeaderOnly()
        {
            return IsSingleton ? (false != DdlHeaderOnly) : Instance.DdlHeaderOnly != this.DdlHeaderOnly;
        }
        /// <summary>
        /// Determines if the Default value is changed from default.
        /// </summary>
        public bool ShouldSerializeDefault()
        {
            return IsSingleton ? (true != Default) : Instance.Default != this.Default;
        }
        /// <summary>
        /// Determines if the DriAll value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriAll()
        {
            return IsSingleton ? (false != DriAll) : Instance.DriAll != this.DriAll;
        }
        /// <summary>
        /// Determines if the DriAllConstraints value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriAllConstraints()
        {
            return IsSingleton ? (false != DriAllConstraints) : Instance.DriAllConstraints != this.DriAllConstraints;
        }
        /// <summary>
        /// Determines if the DriAllKeys value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriAllKeys()
        {
            return IsSingleton ? (false != DriAllKeys) : Instance.DriAllKeys != this.DriAllKeys;
        }
        /// <summary>
        /// Determines if the DriChecks value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriChecks()
        {
            return IsSingleton ? (true != DriChecks) : Instance.DriChecks != this.DriChecks;
        }
        /// <summary>
        /// Determines if the DriClustered value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriClustered()
        {
            return IsSingleton ? (true != DriClustered) : Instance.DriClustered != this.DriClustered;
        }
        /// <summary>
        /// Determines if the DriDefaults value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriDefaults()
        {
            return IsSingleton ? (true != DriDefaults) : Instance.DriDefaults != this.DriDefaults;
        }
        /// <summary>
        /// Determines if the DriForeignKeys value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriForeignKeys()
        {
            return IsSingleton ? (true != DriForeignKeys) : Instance.DriForeignKeys != this.DriForeignKeys;
        }
        /// <summary>
        /// Determines if the DriIncludeSystemNames value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriIncludeSystemNames()
        {
            return IsSingleton ? (false != DriIncludeSystemNames) : Instance.DriIncludeSystemNames != this.DriIncludeSystemNames;
        }
        /// <summary>
        /// Determines if the DriIndexes value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriIndexes()
        {
            return IsSingleton ? (true != DriIndexes) : Instance.DriIndexes != this.DriIndexes;
        }
        /// <summary>
        /// Determines if the DriNonClustered value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriNonClustered()
        {
            return IsSingleton ? (true != DriNonClustered) : Instance.DriNonClustered != this.DriNonClustered;
        }
        /// <summary>
        /// Determines if the DriPrimaryKey value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriPrimaryKey()
        {
            return IsSingleton ? (true != DriPrimaryKey) : Instance.DriPrimaryKey != this.DriPrimaryKey;
        }
        /// <summary>
        /// Determines if the DriUniqueKeys value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriUniqueKeys()
        {
            return IsSingleton ? (true != DriUniqueKeys) : Instance.DriUniqueKeys != this.DriUniqueKeys;
        }
        /// <summary>
        /// Determines if the DriWithNoCheck value is changed from default.
        /// </summary>
        public bool ShouldSerializeDriWithNoCheck()
        {
            return IsSingleton ? (true != DriWithNoCheck) : Instance.DriWithNoCheck != this.DriWithNoCheck;
        }
        /// <summary>
        /// Determines if the ExtendedProperties value is changed from default.
        /// </summary>
        public bool ShouldSerializeExtendedProperties()
        {
            return IsSingleton ? (true != ExtendedProperties) : Instance.ExtendedProperties != this.ExtendedProperties;
        }
        /// <summary>
        /// Determines if the FullTextCatalogs value is changed from default.
        /// </summary>
        public bool ShouldSerializeFullTextCatalogs()
        {
            return IsSingleton ? (true != FullTextCatalogs) : Instance.FullTextCatalogs != this.FullTextCatalogs;
        }
        /// <summary>
        /// Determines if the FullTextIndexes value is changed from default.
        /// </summary>
        public bool ShouldSerializeFullTextIndexes()
        {
            return IsSingleton ? (true != FullTextIndexes) : Instance.FullTextIndexes != this.FullTextIndexes;
        }
        /// <summary>
        /// Determines if the GroupDropsBeforeCreates value is changed from default.
        /// </summary>
        public bool ShouldSerializeGroupDropsBeforeCreates()
        {
            return IsSingleton ? (true != GroupDropsBeforeCreates) : Instance.GroupDropsBeforeCreates != this.GroupDropsBeforeCreates;
        }
        /// <summary>
        /// Determines if the IncludeDatabaseContext value is changed from default.
        /// </summary>
        public bool ShouldSerializeIncludeDatabaseContext()
        {
            return IsSingleton ? (false != IncludeDatabaseContext) : Instance.IncludeDatabaseContext != this.IncludeDatabaseContext;
        }
        /// <summary>
        /// Determines if the IncludeDependencies value is changed from default.
        /// </summary>
        public bool ShouldSerializeIncludeDependencies()
        {
            return IsSingleton ? (false != IncludeDependencies) : Instance.IncludeDependencies != this.IncludeDependencies;
        }
        /// <summary>
        /// Determines if the IncludeIfExists value is changed from default.
        /// </summary>
        public bool ShouldSerializeIncludeIfExists()
        {
            return IsSingleton ? (true != IncludeIfExists) : Instance.IncludeIfExists != this.IncludeIfExists;
        }
        /// <summary>
        /// Determines if the IncludeIfNotExists value is changed from default.
        /// </summary>
        public bool ShouldSerializeIncludeIfNotExists()
        {
            return IsSingleton ? (false != IncludeIfNotExists) : Instance.IncludeIfNotExists != this.IncludeIfNotExists;
        }
        /// <summary>
        /// Determines if the Indexes value is changed from default.
        /// </summary>
        public bool ShouldSerializeIndexes()
        {
            return IsSingleton ? (true != Indexes) : Instance.Indexes != this.Indexes;
        }
        /// <summary>
        /// Determines if the LoginSid value is changed from default.
        /// </summary>
        public bool ShouldSerializeLoginSid()
        {
            return IsSingleton ? (false != LoginSid) : Instance.LoginSid != this.LoginSid;
        }
        /// <summary>
        /// Determines if the NoAssemblies value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoAssemblies()
        {
            return IsSingleton ? (false != NoAssemblies) : Instance.NoAssemblies != this.NoAssemblies;
        }
        /// <summary>
        /// Determines if the NoCollation value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoCollation()
        {
            return IsSingleton ? (false != NoCollation) : Instance.NoCollation != this.NoCollation;
        }
        /// <summary>
        /// Determines if the NoExecuteAs value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoExecuteAs()
        {
            return IsSingleton ? (false != NoExecuteAs) : Instance.NoExecuteAs != this.NoExecuteAs;
        }
        /// <summary>
        /// Determines if the NoFileGroup value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoFileGroup()
        {
            return IsSingleton ? (false != NoFileGroup) : Instance.NoFileGroup != this.NoFileGroup;
        }
        /// <summary>
        /// Determines if the NoIdentities value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoIdentities()
        {
            return IsSingleton ? (false != NoIdentities) : Instance.NoIdentities != this.NoIdentities;
        }
        /// <summary>
        /// Determines if the NoIndexPartitioningSchemes value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoIndexPartitioningSchemes()
        {
            return IsSingleton ? (false != NoIndexPartitioningSchemes) : Instance.NoIndexPartitioningSchemes != this.NoIndexPartitioningSchemes;
        }
        /// <summary>
        /// Determines if the NoMailProfileAccounts value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoMailProfileAccounts()
        {
            return IsSingleton ? (false != NoMailProfileAccounts) : Instance.NoMailProfileAccounts != this.NoMailProfileAccounts;
        }
        /// <summary>
        /// Determines if the NoMailProfilePrincipals value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoMailProfilePrincipals()
        {
            return IsSingleton ? (false != NoMailProfilePrincipals) : Instance.NoMailProfilePrincipals != this.NoMailProfilePrincipals;
        }
        /// <summary>
        /// Determines if the NonClusteredIndexes value is changed from default.
        /// </summary>
        public bool ShouldSerializeNonClusteredIndexes()
        {
            return IsSingleton ? (true != NonClusteredIndexes) : Instance.NonClusteredIndexes != this.NonClusteredIndexes;
        }
        /// <summary>
        /// Determines if the NoTablePartitioningSchemes value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoTablePartitioningSchemes()
        {
            return IsSingleton ? (false != NoTablePartitioningSchemes) : Instance.NoTablePartitioningSchemes != this.NoTablePartitioningSchemes;
        }
        /// <summary>
        /// Determines if the NoViewColumns value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoViewColumns()
        {
            return IsSingleton ? (false != NoViewColumns) : Instance.NoViewColumns != this.NoViewColumns;
        }
        /// <summary>
        /// Determines if the NoXmlNamespaces value is changed from default.
        /// </summary>
        public bool ShouldSerializeNoXmlNamespaces()
        {
            return IsSingleton ? (false != NoXmlNamespaces) : Instance.NoXmlNamespaces != this.NoXmlNamespaces;
        }
        /// <summary>
        /// Determines if the OptimizerData value is changed from default.
        /// </summary>
        public bool ShouldSerializeOptimizerData()
        {
            return IsSingleton ? (false != OptimizerData) : Instance.OptimizerData != this.OptimizerData;
        }
        /// <summary>
        /// Determines if the Permissions value is changed from default.
        /// </summary>
        public bool ShouldSerializePermissions()
        {
            return IsSingleton ? (true != Permissions) : Instance.Permissions != this.Permissions;
        }
        /// <summary>
        /// Determines if the SchemaQualify value is changed from default.
        /// </summary>
        public bool ShouldSerializeSchemaQualify()
        {
            return IsSingleton ? (true != SchemaQualify) : Instance.SchemaQualify != this.SchemaQualify;
        }
        /// <summary>
        /// Determines if the SchemaQualifyForeignKeysReferences value is changed from default.
        /// </summary>
        public bool ShouldSerializeSchemaQualifyForeignKeysReferences()
        {
            return IsSingleton ? (false != SchemaQualifyForeignKeysReferences) : Instance.SchemaQualifyForeignKeysReferences != this.SchemaQualifyForeignKeysReferences;
        }
        /// <summary>
        /// Determines if the ScriptingType value is changed from default.
        /// </summary>
        public bool ShouldSerializeScriptingType()
        {
            // For the singleton, this compares against CreateAndDrop, the default set in
            // SetDefaults.
            return IsSingleton ? (MsSql.ScriptingType.CreateAndDrop != ScriptingType) : Instance.ScriptingType != this.ScriptingType;
        }
        /// <summary>
        /// Determines if the Statistics value is changed from default.
        /// </summary>
        public bool ShouldSerializeStatistics()
        {
            return IsSingleton ? (false != Statistics) : Instance.Statistics != this.Statistics;
        }
        /// <summary>
        /// Determines if the TargetServerVersion value is changed from default.
        /// </summary>
        public bool ShouldSerializeTargetServerVersion()
        {
            // For the singleton, this compares against UseSourceServerVersion, so only an
            // explicitly chosen version is written.
            return IsSingleton ? (MsSql.TargetServerVersion.UseSourceServerVersion != TargetServerVersion) : Instance.TargetServerVersion != this.TargetServerVersion;
        }
        /// <summary>
        /// Determines if the TimestampToBinary value is changed from default.
        /// </summary>
        public bool ShouldSerializeTimestampToBinary()
        {
            return IsSingleton ? (false != TimestampToBinary) : Instance.TimestampToBinary != this.TimestampToBinary;
        }
        /// <summary>
        /// Determines if the TransactionsEnabled value is changed from default.
        /// </summary>
        public bool ShouldSerializeTransactionsEnabled()
        {
            return IsSingleton ? (false != TransactionsEnabled) : Instance.TransactionsEnabled != this.TransactionsEnabled;
        }
        /// <summary>
        /// Determines if the TransactionLevel value is changed from default.
        /// </summary>
        public bool ShouldSerializeTransactionLevel()
        {
            // For the singleton, this compares against ReadCommitted, the default set in
            // SetDefaults.
            return IsSingleton ? (MsSql.TransactionLevel.ReadCommitted != TransactionLevel) : Instance.TransactionLevel != this.TransactionLevel;
        }
        /// <summary>
        /// Determines if the Triggers value is changed from default.
        /// </summary>
        public bool ShouldSerializeTriggers()
        {
            return IsSingleton ? (true != Triggers) : Instance.Triggers != this.Triggers;
        }
        /// <summary>
        /// Determines if the XmlIndexes value is changed from default.
        /// </summary>
        public bool ShouldSerializeXmlIndexes()
        {
            return IsSingleton ? (true != XmlIndexes) : Instance.XmlIndexes != this.XmlIndexes;
        }

        /// <summary>
        /// Set default value.
        /// </summary>
        protected void SetDefaults()
        {
            // The fixed defaults here must stay in step with each Reset and ShouldSerialize method
            // for the same property.
            if (IsSingleton)
            {
                // Fields are assigned directly rather than through the properties, so one change
                // notification is raised at the end instead of one for each value.
                agentAlertJob = true;
                agentJobId = false;
                agentNotify = false;
                allowSystemObjects = false;
                ansiPadding = false;
                bindings = true;
                clusteredIndexes = true;
                commentsEnabled = false;
                commentsIncludeDate = true;
                commentsIncludeSeparator = true;
                commentsMakeRegions = true;
                continueScriptingOnError = true;
                convertUserDefinedDataTypesToBaseType = false;
                createSingleScript = false;
                ddlBodyOnly = false;
                ddlHeaderOnly = false;
                _default = true;
                driAll = false;
                driAllConstraints = false;
                driAllKeys = false;
                driChecks = true;
                driClustered = true;
                driDefaults = true;
                driForeignKeys = true;
                driIncludeSystemNames = false;
                driIndexes = true;
                driNonClustered = true;
                driPrimaryKey = true;
                driUniqueKeys = true;
                driWithNoCheck = true;
                extendedProperties = true;
                fullTextCatalogs = true;
                fullTextIndexes = true;
                groupDropsBeforeCreates = true;
                includeDatabaseContext = false;
                includeDependencies = false;
                includeIfExists = true;
                includeIfNotExists = false;
                indexes = true;
                loginSid = false;
                noAssemblies = false;
                noCollation = false;
                noExecuteAs = false;
                noFileGroup = false;
                noIdentities = false;
                noIndexPartitioningSchemes = false;
                noMailProfileAccounts = false;
                noMailProfilePrincipals = false;
                nonClusteredIndexes = true;
                noTablePartitioningSchemes = false;
                noViewColumns = false;
                noXmlNamespaces = false;
                optimizerData = false;
                permissions = true;
                schemaQualify = true;
                schemaQualifyForeignKeysReferences = false;
                scriptingType = MsSql.ScriptingType.CreateAndDrop;
                statistics = false;
                targetServerVersion = MsSql.TargetServerVersion.UseSourceServerVersion;
                timestampToBinary = false;
                transactionsEnabled = false;
                transactionLevel = MsSql.TransactionLevel.ReadCommitted;
                triggers = true;
                xmlIndexes = true;            
            }
            else
            {
                // A non-singleton starts as a copy of the shared Instance. Reading Instance here
                // loads or creates it if it does not exist yet.
                agentAlertJob = Instance.AgentAlertJob;
                agentJobId = Instance.AgentJobId;
                agentNotify = Instance.AgentNotify;
                allowSystemObjects = Instance.AllowSystemObjects;
                ansiPadding = Instance.AnsiPadding;
                bindings = Instance.Bindings;
                clusteredIndexes = Instance.ClusteredIndexes;
                commentsEnabled = Instance.CommentsEnabled;
                commentsIncludeDate = Instance.CommentsIncludeDate;
                commentsIncludeSeparator = Instance.CommentsIncludeSeparator;
                commentsMakeRegions = Instance.CommentsMakeRegions;
                continueScriptingOnError = Instance.ContinueScriptingOnError;
                convertUserDefinedDataTypesToBaseType = Instance.ConvertUserDefinedDataTypesToBaseType;
                createSingleScript = Instance.CreateSingleScript;
                ddlBodyOnly = Instance.DdlBodyOnly;
                ddlHeaderOnly = Instance.DdlHeaderOnly;
                _default = Instance.Default;
                driAll = Instance.DriAll;
                driAllConstraints = Instance.DriAllConstraints;
                driAllKeys = Instance.DriAllKeys;
                driChecks = Instance.DriChecks;
                driClustered = Instance.DriClustered;
                driDefaults = Instance.DriDefaults;
                driForeignKeys = Instance.DriForeignKeys;
                driIncludeSystemNames = Instance.DriIncludeSystemNames;
                driIndexes = Instance.DriIndexes;
                driNonClustered = Instance.DriNonClustered;
                driPrimaryKey = Instance.DriPrimaryKey;
                driUniqueKeys = Instance.DriUniqueKeys;
                driWithNoCheck = Instance.DriWithNoCheck;
                extendedProperties = Instance.ExtendedProperties;
                fullTextCatalogs = Instance.FullTextCatalogs;
                fullTextIndexes = Instance.FullTextIndexes;
                groupDropsBeforeCreates = Instance.GroupDropsBeforeCreates;
                includeDatabaseContext = Instance.IncludeDatabaseContext;
                includeDependencies = Instance.IncludeDependencies;
                includeIfExists = Instance.IncludeIfExists;
                includeIfNotExists = Instance.IncludeIfNotExists;
                indexes = Instance.Indexes;
                loginSid = Instance.LoginSid;
                noAssemblies = Instance.NoAssemblies;
                noCollation = Instance.NoCollation;
                noExecuteAs = Instance.NoExecuteAs;
                noFileGroup = Instance.NoFileGroup;
                noIdentities = Instance.NoIdentities;
                noIndexPartitioningSchemes = Instance.NoIndexPartitioningSchemes;
                noMailProfileAccounts = Instance.NoMailProfileAccounts;
                noMailProfilePrincipals = Instance.NoMailProfilePrincipals;
                nonClusteredIndexes = Instance.NonClusteredIndexes;
                noTablePartitioningSchemes = Instance.NoTablePartitioningSchemes;
                noViewColumns = Instance.NoViewColumns;
                noXmlNamespaces = Instance.NoXmlNamespaces;
                optimizerData = Instance.OptimizerData;
                permissions = Instance.Permissions;
                schemaQualify = Instance.SchemaQualify;
                schemaQualifyForeignKeysReferences = Instance.SchemaQualifyForeignKeysReferences;
                scriptingType = Instance.ScriptingType;
                statistics = Instance.Statistics;
                targetServerVersion = Instance.TargetServerVersion;
                timestampToBinary = Instance.TimestampToBinary;
                transactionsEnabled = Instance.TransactionsEnabled;
                transactionLevel = Instance.TransactionLevel;
                triggers = Instance.Triggers;
                xmlIndexes = Instance.XmlIndexes;
            }
            // Raised even when no value actually changed, so listeners always see the reset.
            OnSettingsChanged();
        }




    }

}
