using System;
using PeltaVik.Configuration;
using PeltaVik.Snippets;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.IO;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Maps the items of the create menu to the snippet files they insert
	/// </summary>
	[Serializable]
    [SettingsBitmap(typeof(CreateMenuSnippetMappingSettings))]
    [XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
	public class CreateMenuSnippetMappingSettings : PeltaVik.Configuration.Settings
	{
        #region CreateMenuKeys Static Variable

        /// <summary>
        /// CreateMenuKeys 
        /// </summary>
        public static readonly string[] CreateMenuKeys = new string[]{	"createPopup", 
                                                                           "createPopupStoredProcedure" , 
                                                                           "createCreateStoredProcedure", 
                                                                           "createPopupFunction", 
                                                                           "createInlineTableFunction", 
                                                                           "createMultistatementTableFunction", 
                                                                           "createScalarFunction", 
                                                                           "createCLRFunction", 
                                                                           "createPopupTable", 
                                                                           "createCreateTable", 
                                                                           "createTableAddprimaryKey", 
                                                                           "createTableAddForeignKey", 
                                                                           "createTableAddColumns", 
                                                                           "createTableAddCheckConstraint", 
                                                                           "createTableAddDefaultConstraint", 
                                                                           "createTableAddUniqueConstraint", 
                                                                           "createPopupView", 
                                                                           "createViewBasicView", 
                                                                           "createViewIndexedView", 
                                                                           "createPopupKey", 
                                                                           "createPopupIndex", 
                                                                           "createIndexPrimaryKeyClusteredIndex", 
                                                                           "createIndexUniqueClusteredIndex", 
                                                                           "createIndexNonuniqueClusteredIndex", 
                                                                           "createIndexUniqueNonclusteredIndex", 
                                                                           "createIndexNonuniqueNonclusteredIndex", 
                                                                           "createIndexFullTextIndex", 
                                                                           "createPopupTrigger", 
                                                                           "createTriggerTableTrigger", 
                                                                           "createTriggerDBTrigger", 
                                                                           "createPopupDefault", 
                                                                           "createDefaultTableDefault", 
                                                                           "createDefaultUserDefinedDefault", 
                                                                           "createPopupDatabase", 
                                                                           "createDatabaseOnonefilegroup", 
                                                                           "createDatabaseOnmultiplefilegroups", 
                                                                           "createUser", 
                                                                           "createRole", 
                                                                           "createPopupLogin", 
                                                                           "createLoginWindowslogin", 
                                                                           "createLoginSQLLogin", 
                                                                           "createAggregate", 
                                                                           "createAssembly", 
                                                                           "createCertificate", 
                                                                           "createEndpoint", 
                                                                           "createPopupEventNotification", 
                                                                           "createNotificationDBEventNotification", 
                                                                           "createNotificationServerEventNotification", 
                                                                           "createExtendedproperty", 
                                                                           "createFullTextCatalog", 
                                                                           "createLinkedServer", 
                                                                           "createPopupPartitioning", 
                                                                           "createPartitioningPartitionedNonClusteredIndex", 
                                                                           "createPartitioningPartitionFunction", 
                                                                           "createPartitioningPartitionedTable", 
                                                                           "createPartitioningPartitionScheme", 
                                                                           "createRule", 
                                                                           "createSnapshot", 
                                                                           "createPopupStatistics", 
                                                                           "createStatisticsSampledStatistics", 
                                                                           "createStatisticsFullScanStatistics", 
                                                                           "createStatisticsFullScanNorecomputeStatistics", 
                                                                           "createSynonym", 
                                                                           "createPopupType", 
                                                                           "createTypeUserdefinedDataType", 
                                                                           "createTypeTypefromAssembly", 
                                                                           "createPopupXML", 
                                                                           "createXMLPrimaryXMLIndex", 
                                                                           "createXMLXMLIndexTypePath", 
                                                                           "createXMLXMLIndexTypeProperty", 
                                                                           "createXMLXMLIndexTypeValue", 
                                                                           "createXMLXMLSchemaCollection"};

        #endregion CreateMenuKeys Static Variable

        #region FileName

        /// <summary>
        /// This file name is passed to Load in CreateInstance and also returned through the
        /// FileName override, so both use the same settings file.
        /// </summary>
        private static readonly String  fileName = "CreateMenuMappingSettings.xml";

        #endregion
		#region Fields

		/// <summary>
		/// This is the single shared instance, created by CreateInstance. Stay with Instance rather
		/// than constructing new objects, because only this one is registered in Settings.Items and
		/// auto-saved.
		/// </summary>
		private static CreateMenuSnippetMappingSettings instance;
		/// <summary>
		/// Every mapping field starts as string.Empty, which means "not set". The matching Resolved
		/// property then falls back to its default snippet path.
		/// </summary>
		private string createAggregate=string.Empty;
		private string createAssembly=string.Empty;
		private string createCertificate=string.Empty;
		private string createCLRFunction=string.Empty;
		private string createDatabaseOnmultiplefilegroups=string.Empty;
		private string createDatabaseOnonefilegroup=string.Empty;
		private string createDefaultTableDefault=string.Empty;
		private string createDefaultUserDefinedDefault=string.Empty;
		private string createEndpoint=string.Empty;
		private string createExtendedproperty=string.Empty;
		private string createFullTextCatalog=string.Empty;
		private string createIndexFullTextIndex=string.Empty;
		private string createIndexNonuniqueClusteredIndex=string.Empty;
		private string createIndexNonuniqueNonclusteredIndex=string.Empty;
		private string createIndexPrimaryKeyClusteredIndex=string.Empty;
		private string createIndexUniqueClusteredIndex=string.Empty;
		private string createIndexUniqueNonclusteredIndex=string.Empty;
		private string createInlineTableFunction=string.Empty;
		private string createLinkedServer=string.Empty;
		private string createLoginSQLLogin=string.Empty;
		private string createLoginWindowslogin=string.Empty;
		private string createMultiStatementTableFunction=string.Empty;
		private string createNotificationDBEventNotification=string.Empty;
		private string createNotificationServerEventNotification=string.Empty;
		private string createPartitioningPartitionedNonClusteredIndex=string.Empty;
		private string createPartitioningPartitionedTable=string.Empty;
		private string createPartitioningPartitionFunction=string.Empty;
		private string createPartitioningPartitionScheme=string.Empty;
		private string createRole=string.Empty;
		private string createRule=string.Empty;
		private string createScalarTableFunction=string.Empty;
		private string createSnapshot=string.Empty;
		private string createStatisticsFullScanNorecomputeStatistics=string.Empty;
		private string createStatisticsFullScanStatistics=string.Empty;
		private string createStatisticsSampledStatistics=string.Empty;
		private string createStoredProcedure=string.Empty;
		private string createSynonym=string.Empty;
		private string createTable=string.Empty;
		private string createTableAddCheckConstraint=string.Empty;
		private string createTableAddColumns=string.Empty;
		private string createTableAddDefaultConstraint=string.Empty;
		private string createTableAddForeignKey=string.Empty;
		private string createTableAddPrimaryKey=string.Empty;
		private string createTableAddUniqueConstraint=string.Empty;
		private string createTriggerDBTrigger=string.Empty;
		private string createTriggerTableTrigger=string.Empty;
		private string createTypeTypefromAssembly=string.Empty;
		private string createTypeUserdefinedDataType=string.Empty;
		private string createUser=string.Empty;
		private string createViewBasicView=string.Empty;
		private string createViewIndexedView=string.Empty;
		private string createXMLPrimaryXMLIndex=string.Empty;
		private string createXMLXMLIndexTypePath=string.Empty;
		private string createXMLXMLIndexTypeProperty=string.Empty;
		private string createXMLXMLIndexTypeValue=string.Empty;
		private string createXMLXMLSchemaCollection=string.Empty;

		#endregion Fields

		#region Properties

		#region Settings overrides

		/// <summary>
		/// This is the caption under which these settings appear in the options dialog.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return "Create Menu";
			}
		}

		public override string FileName
		{
			get
			{
				return fileName;
			}
		}

		/// <summary>
		/// Returning true makes this settings object appear in the options grid, where each mapping
		/// property is edited with a file name picker.
		/// </summary>
		public override Boolean ShowInOptions
		{
			get
			{
				return true;
			}
		}

		#endregion Settings overrides

		#region Create Aggregate

		/// <summary>
		/// Sets or gets create Aggregate
		/// </summary>
		[Category("Aggregate")]
		[Description("Specifies the snippet used to create an Aggregate.")]
		[DisplayName("Create Aggregate")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateAggregate
		{
			get
			{
				return createAggregate;
			}
			set
			{
				// Assigning the value it already holds does nothing, so OnSettingsChanged fires
				// only on a real change. Every mapping setter below follows this pattern.
				if(value!=createAggregate)
				{
					createAggregate=value;
					// Notify only after the field is updated, so handlers of the change see the
					// new value.
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Aggregate

		#region Create Assembly

		/// <summary>
		/// Sets or gets create Assembly
		/// </summary>
		[Category("Assembly")]
		[Description("Specifies the snippet used to create an Assembly.")]
		[DisplayName("Create Assembly")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateAssembly
		{
			get
			{
				return createAssembly;
			}
			set
			{
				if(value!=createAssembly)
				{
					createAssembly=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Assembly

		#region Create Certificate

		/// <summary>
		/// Sets or gets create Certificate
		/// </summary>
		[Category("Certificate")]
		[Description("Specifies the snippet used to create a Certificate.")]
		[DisplayName("Create Certificate")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateCertificate
		{
			get
			{
				return createCertificate;
			}
			set
			{
				if(value!=createCertificate)
				{
					createCertificate=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Certificate

		#region Create CLR Function

		/// <summary>
		/// Sets or gets create CLR Function
		/// </summary>
		[Category("CLR Function")]
		[Description("Specifies the snippet used to create a CLR Function.")]
		[DisplayName("Create CLR Function")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateCLRFunction
		{
			get
			{
				return createCLRFunction;
			}
			set
			{
				if(value!=createCLRFunction)
				{
					createCLRFunction=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create CLR Function

		#region Create Database on multiple filegroups

		/// <summary>
		/// Sets or gets create Database on multiple filegroups
		/// </summary>
		[Category("Database")]
		[Description("Specifies the snippet used to Create Database on Multiple Filegroups.")]
		[DisplayName("Create Database on Multiple Filegroups")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateDatabaseOnmultiplefilegroups
		{
			get
			{
				return createDatabaseOnmultiplefilegroups;
			}
			set
			{
				if(value!=createDatabaseOnmultiplefilegroups)
				{
					createDatabaseOnmultiplefilegroups=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Database on multiple filegroups

		#region Create Database on one filegroup

		/// <summary>
		/// Sets or gets create Database on one filegroup
		/// </summary>
		[Category("Database")]
		[Description("Specifies the snippet used to Create Database on a Single Filegroup.")]
		[DisplayName("Create Database on a Single Filegroup")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateDatabaseOnonefilegroup
		{
			get
			{
				return createDatabaseOnonefilegroup;
			}
			set
			{
				if(value!=createDatabaseOnonefilegroup)
				{
					createDatabaseOnonefilegroup=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Database on one filegroup

		#region Create table default

		/// <summary>
		/// Sets or gets create table default
		/// </summary>
		[Category("Defaults")]
		[Description("Specifies the snippet used to create a table default.")]
		[DisplayName("Create Table Default")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateDefaultTableDefault
		{
			get
			{
				return createDefaultTableDefault;
			}
			set
			{
				if(value!=createDefaultTableDefault)
				{
					createDefaultTableDefault=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create table default

		#region Create user-defined default

		/// <summary>
		/// Sets or gets create user-defined default
		/// </summary>
		[Category("Defaults")]
		[Description("Specifies the snippet used to create a user-defined default.")]
		[DisplayName("Create User-Defined Default")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateDefaultUserDefinedDefault
		{
			get
			{
				return createDefaultUserDefinedDefault;
			}
			set
			{
				if(value!=createDefaultUserDefinedDefault)
				{
					createDefaultUserDefinedDefault=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create user-defined default

		#region Create Endpoint

		/// <summary>
		/// Sets or gets create Endpoint
		/// </summary>
		[Category("Endpoint")]
		[Description("Specifies the snippet used to create an Endpoint.")]
		[DisplayName("Create Endpoint")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateEndpoint
		{
			get
			{
				return createEndpoint;
			}
			set
			{
				if(value!=createEndpoint)
				{
					createEndpoint=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Endpoint

		#region Create Extended property

		/// <summary>
		/// Sets or gets create Extended property
		/// </summary>
		[Category("Extended property")]
		[Description("Specifies the snippet used to create an Extended Property.")]
		[DisplayName("Create Extended Property")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateExtendedproperty
		{
			get
			{
				return createExtendedproperty;
			}
			set
			{
				if(value!=createExtendedproperty)
				{
					createExtendedproperty=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Extended property

		#region Create Full-text catalog

		/// <summary>
		/// Sets or gets create Full-text catalog
		/// </summary>
		[Category("FullTextCatalog")]
		[Description("Specifies the snippet used to create Full-Text Catalog.")]
		[DisplayName("Create Full-Text Catalog")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateFullTextCatalog
		{
			get
			{
				return createFullTextCatalog;
			}
			set
			{
				if(value!=createFullTextCatalog)
				{
					createFullTextCatalog=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Full-text catalog

		#region Create index full-text index

		/// <summary>
		/// Sets or gets create index full-text index
		/// </summary>
		[Category("Index")]
		[Description("Specifies the snippet used to create full-text index.")]
		[DisplayName("Create Full-Text Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateIndexFullTextIndex
		{
			get
			{
				return createIndexFullTextIndex;
			}
			set
			{
				if(value!=createIndexFullTextIndex)
				{
					createIndexFullTextIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create index full-text index

		#region Create index non-unique clustered index

		/// <summary>
		/// Sets or gets create index non-unique clustered index
		/// </summary>
		[Category("Index")]
		[Description("Specifies the snippet used to create a non-unique clustered index.")]
		[DisplayName("Create Non-Unique Clustered Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateIndexNonuniqueClusteredIndex
		{
			get
			{
				return createIndexNonuniqueClusteredIndex;
			}
			set
			{
				if(value!=createIndexNonuniqueClusteredIndex)
				{
					createIndexNonuniqueClusteredIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create index non-unique clustered index

		#region Create index non-unique non-clustered index

		/// <summary>
		/// Sets or gets create index non-unique non-clustered index
		/// </summary>
		[Category("Index")]
		[Description("Specifies the snippet used to create a non-unique non-clustered index.")]
		[DisplayName("Create Non-Unique Non-Clustered Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateIndexNonuniqueNonclusteredIndex
		{
			get
			{
				return createIndexNonuniqueNonclusteredIndex;
			}
			set
			{
				if(value!=createIndexNonuniqueNonclusteredIndex)
				{
					createIndexNonuniqueNonclusteredIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create index non-unique non-clustered index

		#region Create index primary key clustered index

		/// <summary>
		/// Sets or gets create index primary key clustered index
		/// </summary>
		[Category("Index")]
		[Description("Specifies the snippet used to Create Primary Key Clustered Index.")]
		[DisplayName("Create Primary Key Clustered Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateIndexPrimaryKeyClusteredIndex
		{
			get
			{
				return createIndexPrimaryKeyClusteredIndex;
			}
			set
			{
				if(value!=createIndexPrimaryKeyClusteredIndex)
				{
					createIndexPrimaryKeyClusteredIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create index primary key clustered index

		#region Create index unique clustered index

		/// <summary>
		/// Sets or gets create index unique clustered index
		/// </summary>
		[Category("Index")]
		[Description("Specifies the snippet used to create a unique clustered index.")]
		[DisplayName("Create Unique Clustered Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateIndexUniqueClusteredIndex
		{
			get
			{
				return createIndexUniqueClusteredIndex;
			}
			set
			{
				if(value!=createIndexUniqueClusteredIndex)
				{
					createIndexUniqueClusteredIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create index unique clustered index

		#region Create index unique non-clustered index

		/// <summary>
		/// Sets or gets create index unique non-clustered index
		/// </summary>
		[Category("Index")]
		[Description("Specifies the snippet used to create a unique non-clustered index.")]
		[DisplayName("Create Unique Non-Clustered Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateIndexUniqueNonclusteredIndex
		{
			get
			{
				return createIndexUniqueNonclusteredIndex;
			}
			set
			{
				if(value!=createIndexUniqueNonclusteredIndex)
				{
					createIndexUniqueNonclusteredIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create index unique non-clustered index

		#region Create Inline Table Function

		/// <summary>
		/// Sets or gets create Inline Table Function
		/// </summary>
		[Category("Function")]
		[Description("Specifies the snippet used to create an Inline Table Function.")]
		[DisplayName("Create Inline Table Function")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateInlineTableFunction
		{
			get
			{
				return createInlineTableFunction;
			}
			set
			{
				if(value!=createInlineTableFunction)
				{
					createInlineTableFunction=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Inline Table Function

		#region Create Linked Server

		/// <summary>
		/// Sets or gets create Linked Server
		/// </summary>
		[Category("Linked Server")]
		[Description("Specifies the snippet used to create Linked Server.")]
		[DisplayName("Create Linked Server")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateLinkedServer
		{
			get
			{
				return createLinkedServer;
			}
			set
			{
				if(value!=createLinkedServer)
				{
					createLinkedServer=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Linked Server

		#region Create SQL Login

		/// <summary>
		/// Sets or gets create SQL Login
		/// </summary>
		[Category("Login")]
		[Description("Specifies the snippet used to Create a SQL Login.")]
		[DisplayName("Create SQL Login")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateLoginSQLLogin
		{
			get
			{
				return createLoginSQLLogin;
			}
			set
			{
				if(value!=createLoginSQLLogin)
				{
					createLoginSQLLogin=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create SQL Login

		#region Create Windows Login

		/// <summary>
		/// Sets or gets create Windows Login
		/// </summary>
		[Category("Login")]
		[Description("Specifies the snippet used to create a Windows Login.")]
		[DisplayName("Create Windows Login")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateLoginWindowslogin
		{
			get
			{
				return createLoginWindowslogin;
			}
			set
			{
				if(value!=createLoginWindowslogin)
				{
					createLoginWindowslogin=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Windows Login

		#region Create Multi-Statement Table Function

		/// <summary>
		/// Sets or gets create Multi-Statement Table Function
		/// </summary>
		[Category("Function")]
		[Description("Specifies the snippet used to create a Multi-Statement Table Function.")]
		[DisplayName("Create Multi-Statement Table Function")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateMultiStatementTableFunction
		{
			get
			{
				return createMultiStatementTableFunction;
			}
			set
			{
				if(value!=createMultiStatementTableFunction)
				{
					createMultiStatementTableFunction=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Multi-Statement Table Function

		#region Create Event Notification (Database)

		/// <summary>
		/// Sets or gets create Event Notification (Database)
		/// </summary>
		[Category("Event Notification")]
		[Description("Specifies the snippet used to Create Event Notification (Database).")]
		[DisplayName("Create Event Notification (Database)")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateNotificationDBEventNotification
		{
			get
			{
				return createNotificationDBEventNotification;
			}
			set
			{
				if(value!=createNotificationDBEventNotification)
				{
					createNotificationDBEventNotification=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Event Notification (Database)

		#region Create Event Notification (Server)

		/// <summary>
		/// Sets or gets create Event Notification (Server)
		/// </summary>
		[Category("Event Notification")]
		[Description("Specifies the snippet used to Create Event Notification (Server).")]
		[DisplayName("Create Event Notification (Server)")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateNotificationServerEventNotification
		{
			get
			{
				return createNotificationServerEventNotification;
			}
			set
			{
				if(value!=createNotificationServerEventNotification)
				{
					createNotificationServerEventNotification=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Event Notification (Server)

		#region Create Partitioned Non-Clustered Index

		/// <summary>
		/// Sets or gets create Partitioned Non-Clustered Index
		/// </summary>
		[Category("Partitioning")]
		[Description("Specifies the snippet used to Create Partitioned Non-Clustered Index.")]
		[DisplayName("Create Partitioned Non-Clustered Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreatePartitioningPartitionedNonClusteredIndex
		{
			get
			{
				return createPartitioningPartitionedNonClusteredIndex;
			}
			set
			{
				if(value!=createPartitioningPartitionedNonClusteredIndex)
				{
					createPartitioningPartitionedNonClusteredIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Partitioned Non-Clustered Index

		#region Create Partitioned Table

		/// <summary>
		/// Sets or gets create Partitioned Table
		/// </summary>
		[Category("Partitioning")]
		[Description("Specifies the snippet used to Create Partitioned Table.")]
		[DisplayName("Create Partitioned Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreatePartitioningPartitionedTable
		{
			get
			{
				return createPartitioningPartitionedTable;
			}
			set
			{
				if(value!=createPartitioningPartitionedTable)
				{
					createPartitioningPartitionedTable=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Partitioned Table

		#region Create Partition Function

		/// <summary>
		/// Sets or gets create Partition Function
		/// </summary>
		[Category("Partitioning")]
		[Description("Specifies the snippet used to Create Partition Function.")]
		[DisplayName("Create Partition Function")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreatePartitioningPartitionFunction
		{
			get
			{
				return createPartitioningPartitionFunction;
			}
			set
			{
				if(value!=createPartitioningPartitionFunction)
				{
					createPartitioningPartitionFunction=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Partition Function

		#region Create Partition Scheme

		/// <summary>
		/// Sets or gets create Partition Scheme
		/// </summary>
		[Category("Partitioning")]
		[Description("Specifies the snippet used to Create Partition Scheme.")]
		[DisplayName("Create Partition Scheme")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreatePartitioningPartitionScheme
		{
			get
			{
				return createPartitioningPartitionScheme;
			}
			set
			{
				if(value!=createPartitioningPartitionScheme)
				{
					createPartitioningPartitionScheme=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Partition Scheme

		#region Create Database Role

		/// <summary>
		/// Sets or gets create Database Role
		/// </summary>
		[Category("Role")]
		[Description("Specifies the snippet used to create a role.")]
		[DisplayName("Create Role")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateRole
		{
			get
			{
				return createRole;
			}
			set
			{
				if(value!=createRole)
				{
					createRole=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Database Role

		#region Create bound rule

		/// <summary>
		/// Sets or gets create bound rule
		/// </summary>
		[Category("Rule")]
		[Description("Specifies the snippet used to create a bound rule.")]
		[DisplayName("Create Bound Rule")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateRule
		{
			get
			{
				return createRule;
			}
			set
			{
				if(value!=createRule)
				{
					createRule=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create bound rule

		#region Create Scalar Table Function

		/// <summary>
		/// Sets or gets create Scalar Table Function
		/// </summary>
		[Category("Function")]
		[Description("Specifies the snippet used to create a Scalar Table Function.")]
		[DisplayName("Create Scalar Table Function")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateScalarTableFunction
		{
			get
			{
				return createScalarTableFunction;
			}
			set
			{
				if(value!=createScalarTableFunction)
				{
					createScalarTableFunction=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Scalar Table Function

		#region Create Snapshot

		/// <summary>
		/// Sets or gets create Snapshot
		/// </summary>
		[Category("Snapshot")]
		[Description("Specifies the snippet used to Create Snapshot.")]
		[DisplayName("Create Snapshot")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateSnapshot
		{
			get
			{
				return createSnapshot;
			}
			set
			{
				if(value!=createSnapshot)
				{
					createSnapshot=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Snapshot

		#region Create Full-Scan No-recompute Statistics

		/// <summary>
		/// Sets or gets create Full-Scan No-recompute Statistics
		/// </summary>
		[Category("Statistics")]
		[Description("Specifies the snippet used to Create Full-Scan No-recompute Statistics.")]
		[DisplayName("Create Full-Scan No-recompute Statistics")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateStatisticsFullScanNorecomputeStatistics
		{
			get
			{
				return createStatisticsFullScanNorecomputeStatistics;
			}
			set
			{
				if(value!=createStatisticsFullScanNorecomputeStatistics)
				{
					createStatisticsFullScanNorecomputeStatistics=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Full-Scan No-recompute Statistics

		#region Create Full-Scan Statistics

		/// <summary>
		/// Sets or gets create Full-Scan Statistics
		/// </summary>
		[Category("Statistics")]
		[Description("Specifies the snippet used to Create Full-Scan Statistics.")]
		[DisplayName("Create Full-Scan Statistics")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateStatisticsFullScanStatistics
		{
			get
			{
				return createStatisticsFullScanStatistics;
			}
			set
			{
				if(value!=createStatisticsFullScanStatistics)
				{
					createStatisticsFullScanStatistics=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Full-Scan Statistics

		#region Create Sampled Statistics

		/// <summary>
		/// Sets or gets create Sampled Statistics
		/// </summary>
		[Category("Statistics")]
		[Description("Specifies the snippet used to Create Sampled Statistics.")]
		[DisplayName("Create Sampled Statistics")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateStatisticsSampledStatistics
		{
			get
			{
				return createStatisticsSampledStatistics;
			}
			set
			{
				if(value!=createStatisticsSampledStatistics)
				{
					createStatisticsSampledStatistics=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Sampled Statistics

		#region Create Stored Procedure

		/// <summary>
		/// Sets or gets create Stored Procedure
		/// </summary>
		[Category("Stored Procedure")]
		[Description("Specifies the snippet used to create a Stored Procedure.")]
		[DisplayName("Create Stored Procedure")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateStoredProcedure
		{
			get
			{
				return createStoredProcedure;
			}
			set
			{
				if(value!=createStoredProcedure)
				{
					createStoredProcedure=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Stored Procedure

		#region Create Synonym

		/// <summary>
		/// Sets or gets create Synonym
		/// </summary>
		[Category("Synonym")]
		[Description("Specifies the snippet used to Create Synonym.")]
		[DisplayName("Create Synonym")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateSynonym
		{
			get
			{
				return createSynonym;
			}
			set
			{
				if(value!=createSynonym)
				{
					createSynonym=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Synonym

		#region Create Table

		/// <summary>
		/// Sets or gets create Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to create a Table.")]
		[DisplayName("Create Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTable
		{
			get
			{
				return createTable;
			}
			set
			{
				if(value!=createTable)
				{
					createTable=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Table

		#region Add Check Constraint to a Table

		/// <summary>
		/// Sets or gets add Check Constraint to a Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to Add Check Constraint to a Table.")]
		[DisplayName("Add Check Constraint to a Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTableAddCheckConstraint
		{
			get
			{
				return createTableAddCheckConstraint;
			}
			set
			{
				if(value!=createTableAddCheckConstraint)
				{
					createTableAddCheckConstraint=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Add Check Constraint to a Table

		#region Add Columns to a Table

		/// <summary>
		/// Sets or gets add Columns to a Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to Add Columns to a Table.")]
		[DisplayName("Add Columns to a Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTableAddColumns
		{
			get
			{
				return createTableAddColumns;
			}
			set
			{
				if(value!=createTableAddColumns)
				{
					createTableAddColumns=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Add Columns to a Table

		#region Add Default Constraint to a Table

		/// <summary>
		/// Sets or gets add Default Constraint to a Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to Add Default Constraint to a Table.")]
		[DisplayName("Add Default Constraint to a Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTableAddDefaultConstraint
		{
			get
			{
				return createTableAddDefaultConstraint;
			}
			set
			{
				if(value!=createTableAddDefaultConstraint)
				{
					createTableAddDefaultConstraint=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Add Default Constraint to a Table

		#region Add Foreign Key to a Table

		/// <summary>
		/// Sets or gets add Foreign Key to a Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to Add Foreign Key to a Table.")]
		[DisplayName("Add Foreign Key to a Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTableAddForeignKey
		{
			get
			{
				return createTableAddForeignKey;
			}
			set
			{
				if(value!=createTableAddForeignKey)
				{
					createTableAddForeignKey=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Add Foreign Key to a Table

		#region Add Primary Key to a Table

		/// <summary>
		/// Sets or gets add Primary Key to a Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to Add Primary Key to a Table.")]
		[DisplayName("Add Primary Key to a Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTableAddPrimaryKey
		{
			get
			{
				return createTableAddPrimaryKey;
			}
			set
			{
				if(value!=createTableAddPrimaryKey)
				{
					createTableAddPrimaryKey=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Add Primary Key to a Table

		#region Add Unique Constraint to a Table

		/// <summary>
		/// Sets or gets add Unique Constraint to a Table
		/// </summary>
		[Category("Table")]
		[Description("Specifies the snippet used to Add Unique Constraint to a Table.")]
		[DisplayName("Add Unique Constraint to a Table")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTableAddUniqueConstraint
		{
			get
			{
				return createTableAddUniqueConstraint;
			}
			set
			{
				if(value!=createTableAddUniqueConstraint)
				{
					createTableAddUniqueConstraint=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Add Unique Constraint to a Table

		#region Create Database Trigger

		/// <summary>
		/// Sets or gets create Database Trigger
		/// </summary>
		[Category("Trigger")]
		[Description("Specifies the snippet used to create a database trigger.")]
		[DisplayName("Create Database Trigger")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTriggerDBTrigger
		{
			get
			{
				return createTriggerDBTrigger;
			}
			set
			{
				if(value!=createTriggerDBTrigger)
				{
					createTriggerDBTrigger=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Database Trigger

		#region Create Table Trigger

		/// <summary>
		/// Sets or gets create Table Trigger
		/// </summary>
		[Category("Trigger")]
		[Description("Specifies the snippet used to create a table trigger.")]
		[DisplayName("Create Table Trigger")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTriggerTableTrigger
		{
			get
			{
				return createTriggerTableTrigger;
			}
			set
			{
				if(value!=createTriggerTableTrigger)
				{
					createTriggerTableTrigger=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Table Trigger

		#region Create Type from Assembly

		/// <summary>
		/// Sets or gets create Type from Assembly
		/// </summary>
		[Category("Type")]
		[Description("Specifies the snippet used to Create Type from Assembly.")]
		[DisplayName("Create Type from Assembly")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTypeTypefromAssembly
		{
			get
			{
				return createTypeTypefromAssembly;
			}
			set
			{
				if(value!=createTypeTypefromAssembly)
				{
					createTypeTypefromAssembly=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Type from Assembly

		#region Create User-defined Data Type

		/// <summary>
		/// Sets or gets create User-defined Data Type
		/// </summary>
		[Category("Type")]
		[Description("Specifies the snippet used to Create User-defined Data Type.")]
		[DisplayName("Create User-defined Data Type")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateTypeUserdefinedDataType
		{
			get
			{
				return createTypeUserdefinedDataType;
			}
			set
			{
				if(value!=createTypeUserdefinedDataType)
				{
					createTypeUserdefinedDataType=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create User-defined Data Type

		#region Create User

		/// <summary>
		/// Sets or gets create User
		/// </summary>
		[Category("User")]
		[Description("Specifies the snippet used to create a user.")]
		[DisplayName("Create User")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateUser
		{
			get
			{
				return createUser;
			}
			set
			{
				if(value!=createUser)
				{
					createUser=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create User

		#region Create Basic View

		/// <summary>
		/// Sets or gets create Basic View
		/// </summary>
		[Category("View")]
		[Description("Specifies the snippet used to create a basic view.")]
		[DisplayName("Create Basic View")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateViewBasicView
		{
			get
			{
				return createViewBasicView;
			}
			set
			{
				if(value!=createViewBasicView)
				{
					createViewBasicView=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Basic View

		#region Create Indexed View

		/// <summary>
		/// Sets or gets create Indexed View
		/// </summary>
		[Category("View")]
		[Description("Specifies the snippet used to create an Indexed view.")]
		[DisplayName("Create Indexed View")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateViewIndexedView
		{
			get
			{
				return createViewIndexedView;
			}
			set
			{
				if(value!=createViewIndexedView)
				{
					createViewIndexedView=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Indexed View

		#region Create Primary XML Index

		/// <summary>
		/// Sets or gets Create Primary XML Index
		/// </summary>
		[Category("XML")]
		[Description("Specifies the snippet used to Create Primary XML Index.")]
		[DisplayName("Create Primary XML Index")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateXMLPrimaryXMLIndex
		{
			get
			{
				return createXMLPrimaryXMLIndex;
			}
			set
			{
				if(value!=createXMLPrimaryXMLIndex)
				{
					createXMLPrimaryXMLIndex=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create Primary XML Index

		#region Create XML Index Type Path

		/// <summary>
		/// Sets or gets Create XML Index Type Path
		/// </summary>
		[Category("XML")]
		[Description("Specifies the snippet used to Create XML Index Type Path.")]
		[DisplayName("Create XML Index Type Path")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateXMLXMLIndexTypePath
		{
			get
			{
				return createXMLXMLIndexTypePath;
			}
			set
			{
				if(value!=createXMLXMLIndexTypePath)
				{
					createXMLXMLIndexTypePath=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create XML Index Type Path

		#region Create XML Index Type Property

		/// <summary>
		/// Sets or gets Create XML Index Type Property
		/// </summary>
		[Category("XML")]
		[Description("Specifies the snippet used to Create XML Index Type Property.")]
		[DisplayName("Create XML Index Type Property")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateXMLXMLIndexTypeProperty
		{
			get
			{
				return createXMLXMLIndexTypeProperty;
			}
			set
			{
				if(value!=createXMLXMLIndexTypeProperty)
				{
					createXMLXMLIndexTypeProperty=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create XML Index Type Property

		#region Create XML Index Type Value

		/// <summary>
		/// Sets or gets Create XML Index Type Value
		/// </summary>
		[Category("XML")]
		[Description("Specifies the snippet used to Create XML Index Type Value.")]
		[DisplayName("Create XML Index Type Value")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateXMLXMLIndexTypeValue
		{
			get
			{
				return createXMLXMLIndexTypeValue;
			}
			set
			{
				if(value!=createXMLXMLIndexTypeValue)
				{
					createXMLXMLIndexTypeValue=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create XML Index Type Value

		#region Create XML Schema Collection

		/// <summary>
		/// Sets or gets Create XML Schema Collection
		/// </summary>
		[Category("XML")]
		[Description("Specifies the snippet used to Create XML Schema Collection.")]
		[DisplayName("Create XML Schema Collection")]
		[Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
		public string CreateXMLXMLSchemaCollection
		{
			get
			{
				return createXMLXMLSchemaCollection;
			}
			set
			{
				if(value!=createXMLXMLSchemaCollection)
				{
					createXMLXMLSchemaCollection=value;
					OnSettingsChanged();
				}
			}
		}

		#endregion Create XML Schema Collection

		#region Browsable resolved properties

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateAggregateResolved
		{
			get
			{
				// IsNullOrEmpty treats null, from a missing element in the loaded file, the same
				// as empty. Both fall back to the default.
				if(!string.IsNullOrEmpty(CreateAggregate))
				{
					return CreateAggregate;
				}
				// The default is the snippet root joined with a relative path. With a root of
				// C:\Snippets this gives C:\Snippets\Aggregate\Create Aggregate.snippet. A custom
				// value is returned as it was entered and is not joined to the root.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Aggregate\Create Aggregate.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateAssemblyResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateAssembly))
				{
					return CreateAssembly;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Assembly\Create Assembly.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateCertificateResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateCertificate))
				{
					return CreateCertificate;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Certificate\Create Certificate.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateCLRFunctionResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateCLRFunction))
				{
					return CreateCLRFunction;
				}
				// The CLR function default sits in the Function folder, the same folder as the
				// other function snippets.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Function\Create CLR Function.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateDatabaseOnmultiplefilegroupsResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateDatabaseOnmultiplefilegroups))
				{
					return CreateDatabaseOnmultiplefilegroups;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Database\Create Database on Multiple Filegroups.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateDatabaseOnonefilegroupResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateDatabaseOnonefilegroup))
				{
					return CreateDatabaseOnonefilegroup;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Database\Create Database with One Filegroup.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateDefaultTableDefaultResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateDefaultTableDefault))
				{
					return CreateDefaultTableDefault;
				}
				// The table default and the "add default constraint" entries both fall back to
				// this same Create Column Default Constraint snippet.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Create Column Default Constraint.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateDefaultUserDefinedDefaultResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateDefaultUserDefinedDefault))
				{
					return CreateDefaultUserDefinedDefault;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Default\Create User-Default and Binding.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateEndpointResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateEndpoint))
				{
					return CreateEndpoint;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Endpoint\Create Endpoint.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateExtendedpropertyResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateExtendedproperty))
				{
					return CreateExtendedproperty;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Extended Property\Create Extended Property.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateFullTextCatalogResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateFullTextCatalog))
				{
					return CreateFullTextCatalog;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Full-text\Create Full-Text Catalog.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateIndexFullTextIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateIndexFullTextIndex))
				{
					return CreateIndexFullTextIndex;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Full-text\Create Full-Text Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateIndexNonuniqueClusteredIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateIndexNonuniqueClusteredIndex))
				{
					return CreateIndexNonuniqueClusteredIndex;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create Non-Unique Clustered Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateIndexNonuniqueNonclusteredIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateIndexNonuniqueNonclusteredIndex))
				{
					return CreateIndexNonuniqueNonclusteredIndex;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create Non-Unique Non-Clustered Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateIndexPrimaryKeyClusteredIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateIndexPrimaryKeyClusteredIndex))
				{
					return CreateIndexPrimaryKeyClusteredIndex;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create Primary Key Clustered Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateIndexUniqueClusteredIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateIndexUniqueClusteredIndex))
				{
					return CreateIndexUniqueClusteredIndex;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create Unique Clustered Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateIndexUniqueNonclusteredIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateIndexUniqueNonclusteredIndex))
				{
					return CreateIndexUniqueNonclusteredIndex;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create Unique Non-Clustered Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateInlineTableFunctionResolved
		{
			// Resolved properties carry Browsable(false) and XmlIgnore. They never appear in the
			// options grid and are never written to the settings file, so a default path is always
			// recomputed from the current snippet root rather than stored.
			get
			{
				if(!string.IsNullOrEmpty(CreateInlineTableFunction))
				{
					return CreateInlineTableFunction;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Function\Create Inline Table Function.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateLinkedServerResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateLinkedServer))
				{
					return CreateLinkedServer;
				}
				// The linked server default file is named "Add Linked Server", not "Create".
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Linked Server\Add Linked Server.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateLoginSQLLoginResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateLoginSQLLogin))
				{
					return CreateLoginSQLLogin;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Login\Create SQL Authentication Login.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateLoginWindowsloginResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateLoginWindowslogin))
				{
					return CreateLoginWindowslogin;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Login\Create Windows Authentication Login.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateMultiStatementTableFunctionResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateMultiStatementTableFunction))
				{
					return CreateMultiStatementTableFunction;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Function\Create Multi-Statement Table Function.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateNotificationDBEventNotificationResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateNotificationDBEventNotification))
				{
					return CreateNotificationDBEventNotification;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Event Notification\Create Database Event Notification.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateNotificationServerEventNotificationResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateNotificationServerEventNotification))
				{
					return CreateNotificationServerEventNotification;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Event Notification\Create Server Event Notification.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreatePartitioningPartitionedNonClusteredIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreatePartitioningPartitionedNonClusteredIndex))
				{
					return CreatePartitioningPartitionedNonClusteredIndex;
				}
				// The partitioned non-clustered index default lives in the Partition Scheme
				// folder.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Partition Scheme\Create Partitioned Non-Clustered Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreatePartitioningPartitionedTableResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreatePartitioningPartitionedTable))
				{
					return CreatePartitioningPartitionedTable;
				}
				// The partitioned table default lives in the Partition Function folder, not the
				// Partition Scheme folder.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Partition Function\Create Partitioned Table.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreatePartitioningPartitionFunctionResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreatePartitioningPartitionFunction))
				{
					return CreatePartitioningPartitionFunction;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Partition Function\Create Partition Function.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreatePartitioningPartitionSchemeResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreatePartitioningPartitionScheme))
				{
					return CreatePartitioningPartitionScheme;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Partition Scheme\Create Partition Scheme.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateRoleResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateRole))
				{
					return CreateRole;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Role\Create Database Role.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateRuleResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateRule))
				{
					return CreateRule;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Rule\Create Bound Rule.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateScalarTableFunctionResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateScalarTableFunction))
				{
					return CreateScalarTableFunction;
				}
				// The scalar function default is "Create Scalar Function.snippet", although the
				// property is named ScalarTableFunction.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Function\Create Scalar Function.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateSnapshotResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateSnapshot))
				{
					return CreateSnapshot;
				}
				// The snapshot default is found in the Database folder.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Database\Create Snapshot.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateStatisticsFullScanNorecomputeStatisticsResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateStatisticsFullScanNorecomputeStatistics))
				{
					return CreateStatisticsFullScanNorecomputeStatistics;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Statistics\Create Fullscan Norecompute Statistics.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateStatisticsFullScanStatisticsResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateStatisticsFullScanStatistics))
				{
					return CreateStatisticsFullScanStatistics;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Statistics\Create Fullscan Statistics.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateStatisticsSampledStatisticsResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateStatisticsSampledStatistics))
				{
					return CreateStatisticsSampledStatistics;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Statistics\Create Sampled Statistics.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateStoredProcedureResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateStoredProcedure))
				{
					return CreateStoredProcedure;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Stored Procedure\Create Stored Procedure.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateSynonymResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateSynonym))
				{
					return CreateSynonym;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Synonym\Create Synonym.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTable))
				{
					return CreateTable;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Create Table.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableAddCheckConstraintResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTableAddCheckConstraint))
				{
					return CreateTableAddCheckConstraint;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Add Check Constraint.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableAddColumnsResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTableAddColumns))
				{
					return CreateTableAddColumns;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Add Column.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableAddDefaultConstraintResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTableAddDefaultConstraint))
				{
					return CreateTableAddDefaultConstraint;
				}
				// This shares its default file with CreateDefaultTableDefaultResolved, so both
				// menu entries insert the same snippet until one of them is customised.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Create Column Default Constraint.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableAddForeignKeyResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTableAddForeignKey))
				{
					return CreateTableAddForeignKey;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Add Foreign Key.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableAddPrimaryKeyResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTableAddPrimaryKey))
				{
					return CreateTableAddPrimaryKey;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Add Primary Key.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTableAddUniqueConstraintResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTableAddUniqueConstraint))
				{
					return CreateTableAddUniqueConstraint;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Table\Add Unique Constraint.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTriggerDBTriggerResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTriggerDBTrigger))
				{
					return CreateTriggerDBTrigger;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Database Trigger\Create Database Trigger.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTriggerTableTriggerResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTriggerTableTrigger))
				{
					return CreateTriggerTableTrigger;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Trigger\Create Trigger.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTypeTypefromAssemblyResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTypeTypefromAssembly))
				{
					return CreateTypeTypefromAssembly;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"User-Defined Type\Create Type.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateTypeUserdefinedDataTypeResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateTypeUserdefinedDataType))
				{
					return CreateTypeUserdefinedDataType;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"User-Defined Data Type\Create User-Defined Data Type.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateUserResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateUser))
				{
					return CreateUser;
				}
				// The user default points at a snippet that creates a login and a user and adds
				// the user to a role.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"User\Create Login, User, and Add User to Role.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateViewBasicViewResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateViewBasicView))
				{
					return CreateViewBasicView;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"View\Create View.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateViewIndexedViewResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateViewIndexedView))
				{
					return CreateViewIndexedView;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"View\Create Indexed View.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateXMLPrimaryXMLIndexResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateXMLPrimaryXMLIndex))
				{
					return CreateXMLPrimaryXMLIndex;
				}
				// The primary XML index and the XML index type defaults sit in the Index folder,
				// not in an XML folder.
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create Primary XML Index.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateXMLXMLIndexTypePathResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateXMLXMLIndexTypePath))
				{
					return CreateXMLXMLIndexTypePath;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create XML Index Type Path.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateXMLXMLIndexTypePropertyResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateXMLXMLIndexTypeProperty))
				{
					return CreateXMLXMLIndexTypeProperty;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create XML Index Type Property.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateXMLXMLIndexTypeValueResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateXMLXMLIndexTypeValue))
				{
					return CreateXMLXMLIndexTypeValue;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"Index\Create XML Index Type Value.snippet");
			}
		}

		/// <summary>
		/// Snippet file name, or the default constructed file name when none is set.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public string CreateXMLXMLSchemaCollectionResolved
		{
			get
			{
				if(!string.IsNullOrEmpty(CreateXMLXMLSchemaCollection))
				{
					return CreateXMLXMLSchemaCollection;
				}
				return Path.Combine(SnippetSettings.GetDefaultRootFolder(),@"XML Schema Collections\Create XML Schema Collection.snippet");
			}
		}

		#endregion Browsable resolved properties

		#region Instance

		/// <summary>
		/// Gets the single instance, creating it on first use
		/// </summary>
		public static CreateMenuSnippetMappingSettings Instance
		{
			get
			{
				// The instance is created lazily on first access. After that, the same object is
				// always returned.
				if(instance==null)
				{
					CreateInstance();
				}
				return instance;
			}
		}

		#endregion Instance

		#endregion Properties

		#region CreateInstance

		/// <summary>
		/// static create instance
		/// </summary>
		public static void CreateInstance()
		{
			// Locking on the type object serializes first-time creation across threads. The
			// getter's null check runs outside this lock, so the check is repeated inside.
			lock(typeof(CreateMenuSnippetMappingSettings))
			{
				Boolean initInstance=false;
				// Only try to load from disk when no instance exists yet. If another thread
				// created one while this thread waited on the lock, nothing is loaded again.
				if(instance==null)
				{
					// The "as" cast yields null when Load returns nothing or an object of another
					// type. The next block then falls back to a fresh instance with every mapping
					// empty.
					instance=PeltaVik.Configuration.Settings.Load(fileName,typeof(CreateMenuSnippetMappingSettings),null) as CreateMenuSnippetMappingSettings;
					initInstance=true;
				}
				// A fresh instance starts with all fields set to string.Empty, so every Resolved
				// property returns its default path under the snippet root.
				if(instance==null)
				{
					instance=new CreateMenuSnippetMappingSettings();
					initInstance=true;
				}
		
				// Auto-save is switched on and the instance is registered only when it was created
				// in this call. Calling CreateInstance again never adds a second entry to
				// Settings.Items.
				if(initInstance&&instance!=null)
				{
					// Auto-save is enabled only after loading, so filling the properties during
					// Load does not count as a user change.
					instance.AutoSaveEnabled=true;
					PeltaVik.Configuration.Settings.Items.Add(instance);
				}
			}
		}
		
		#endregion CreateInstanc
		#region GetSettingValueForMenuKey

		/// <summary>
		/// GetSettingValueForMenuKey: returns the snippet file name for the 
		/// particular menu item.
		/// </summary>
		public string GetSettingValueForMenuKey(string menuKey)
		{
			// Matching is ordinal and ignores case.
			if(string.Compare(menuKey,"createCreateStoredProcedure",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateStoredProcedureResolved;
			}
			if(string.Compare(menuKey,"createInlineTableFunction",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateInlineTableFunctionResolved;
			}
			if(string.Compare(menuKey,"createMultistatementTableFunction",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateMultiStatementTableFunctionResolved;
			}
			if(string.Compare(menuKey,"createScalarFunction",StringComparison.OrdinalIgnoreCase)==0)
			{
				// The menu key says "ScalarFunction", but the property it reads is
				// CreateScalarTableFunction. Renaming either side breaks this mapping.
				return CreateScalarTableFunctionResolved;
			}
			if(string.Compare(menuKey,"createCLRFunction",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateCLRFunctionResolved;
			}
			if(string.Compare(menuKey,"createCreateTable",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableResolved;
			}
			// The key keeps the lower-case "primary" from CreateMenuKeys. The comparison ignores
			// case, so it still matches.
			if(string.Compare(menuKey,"createTableAddprimaryKey",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableAddPrimaryKeyResolved;
			}
			if(string.Compare(menuKey,"createTableAddForeignKey",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableAddForeignKeyResolved;
			}
			if(string.Compare(menuKey,"createTableAddColumns",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableAddColumnsResolved;
			}
			if(string.Compare(menuKey,"createTableAddCheckConstraint",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableAddCheckConstraintResolved;
			}
			if(string.Compare(menuKey,"createTableAddDefaultConstraint",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableAddDefaultConstraintResolved;
			}
			if(string.Compare(menuKey,"createTableAddUniqueConstraint",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTableAddUniqueConstraintResolved;
			}
			if(string.Compare(menuKey,"createViewBasicView",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateViewBasicViewResolved;
			}
			if(string.Compare(menuKey,"createViewIndexedView",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateViewIndexedViewResolved;
			}
			if(string.Compare(menuKey,"createIndexPrimaryKeyClusteredIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateIndexPrimaryKeyClusteredIndexResolved;
			}
			if(string.Compare(menuKey,"createIndexUniqueClusteredIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateIndexUniqueClusteredIndexResolved;
			}
			if(string.Compare(menuKey,"createIndexNonuniqueClusteredIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateIndexNonuniqueClusteredIndexResolved;
			}
			if(string.Compare(menuKey,"createIndexUniqueNonclusteredIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateIndexUniqueNonclusteredIndexResolved;
			}
			if(string.Compare(menuKey,"createIndexNonuniqueNonclusteredIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateIndexNonuniqueNonclusteredIndexResolved;
			}
			if(string.Compare(menuKey,"createIndexFullTextIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateIndexFullTextIndexResolved;
			}
			if(string.Compare(menuKey,"createTriggerTableTrigger",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTriggerTableTriggerResolved;
			}
			if(string.Compare(menuKey,"createTriggerDBTrigger",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTriggerDBTriggerResolved;
			}
			if(string.Compare(menuKey,"createDefaultTableDefault",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateDefaultTableDefaultResolved;
			}
			if(string.Compare(menuKey,"createDefaultUserDefinedDefault",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateDefaultUserDefinedDefaultResolved;
			}
			if(string.Compare(menuKey,"createDatabaseOnonefilegroup",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateDatabaseOnonefilegroupResolved;
			}
			if(string.Compare(menuKey,"createDatabaseOnmultiplefilegroups",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateDatabaseOnmultiplefilegroupsResolved;
			}
			if(string.Compare(menuKey,"createUser",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateUserResolved;
			}
			if(string.Compare(menuKey,"createRole",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateRoleResolved;
			}
			if(string.Compare(menuKey,"createLoginWindowslogin",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateLoginWindowsloginResolved;
			}
			if(string.Compare(menuKey,"createLoginSQLLogin",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateLoginSQLLoginResolved;
			}
			if(string.Compare(menuKey,"createAggregate",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateAggregateResolved;
			}
			if(string.Compare(menuKey,"createAssembly",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateAssemblyResolved;
			}
			if(string.Compare(menuKey,"createCertificate",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateCertificateResolved;
			}
			if(string.Compare(menuKey,"createEndpoint",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateEndpointResolved;
			}
			if(string.Compare(menuKey,"createNotificationDBEventNotification",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateNotificationDBEventNotificationResolved;
			}
			if(string.Compare(menuKey,"createNotificationServerEventNotification",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateNotificationServerEventNotificationResolved;
			}
			if(string.Compare(menuKey,"createExtendedproperty",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateExtendedpropertyResolved;
			}
			if(string.Compare(menuKey,"createFullTextCatalog",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateFullTextCatalogResolved;
			}
			if(string.Compare(menuKey,"createLinkedServer",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateLinkedServerResolved;
			}
			if(string.Compare(menuKey,"createPartitioningPartitionedNonClusteredIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreatePartitioningPartitionedNonClusteredIndexResolved;
			}
			if(string.Compare(menuKey,"createPartitioningPartitionFunction",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreatePartitioningPartitionFunctionResolved;
			}
			if(string.Compare(menuKey,"createPartitioningPartitionedTable",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreatePartitioningPartitionedTableResolved;
			}
			if(string.Compare(menuKey,"createPartitioningPartitionScheme",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreatePartitioningPartitionSchemeResolved;
			}
			if(string.Compare(menuKey,"createRule",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateRuleResolved;
			}
			if(string.Compare(menuKey,"createSnapshot",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateSnapshotResolved;
			}
			if(string.Compare(menuKey,"createStatisticsSampledStatistics",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateStatisticsSampledStatisticsResolved;
			}
			if(string.Compare(menuKey,"createStatisticsFullScanStatistics",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateStatisticsFullScanStatisticsResolved;
			}
			if(string.Compare(menuKey,"createStatisticsFullScanNorecomputeStatistics",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateStatisticsFullScanNorecomputeStatisticsResolved;
			}
			if(string.Compare(menuKey,"createSynonym",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateSynonymResolved;
			}
			if(string.Compare(menuKey,"createTypeUserdefinedDataType",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTypeUserdefinedDataTypeResolved;
			}
			if(string.Compare(menuKey,"createTypeTypefromAssembly",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateTypeTypefromAssemblyResolved;
			}
			if(string.Compare(menuKey,"createXMLPrimaryXMLIndex",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateXMLPrimaryXMLIndexResolved;
			}
			if(string.Compare(menuKey,"createXMLXMLIndexTypePath",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateXMLXMLIndexTypePathResolved;
			}
			if(string.Compare(menuKey,"createXMLXMLIndexTypeProperty",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateXMLXMLIndexTypePropertyResolved;
			}
			if(string.Compare(menuKey,"createXMLXMLIndexTypeValue",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateXMLXMLIndexTypeValueResolved;
			}
			if(string.Compare(menuKey,"createXMLXMLSchemaCollection",StringComparison.OrdinalIgnoreCase)==0)
			{
				return CreateXMLXMLSchemaCollectionResolved;
			}
			// Any key not matched above ends here. That includes every "createPopup..." entry in
			// CreateMenuKeys, so callers should only pass leaf menu keys. A null key matches none
			// of the comparisons and also ends here, with an empty name in the message.
			throw new ArgumentException(string.Format("Menu Key {0} does not have matching setting.",menuKey));
		}
		
		#endregion GetSettingValueForMenuKey

		#region Reset methods

		/// <summary>
		/// Sets Create Stored Procedure to default constructed file name
		/// </summary>
		public void ResetCreateStoredProcedure()
		{
			// Clearing the value through the property raises the change notification, and the
			// Resolved property returns the default path again. Each Reset method below does the
			// same, except where it writes the field directly.
			CreateStoredProcedure=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Stored Procedure is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateStoredProcedure()
		{
			// Under the property grid's ShouldSerialize and Reset convention, an empty value
			// counts as default, so the grid shows the entry as not modified and offers Reset only
			// when a custom path is set.
			return !String.IsNullOrEmpty(CreateStoredProcedure);
		}

		/// <summary>
		/// Sets Create Inline Table Function to default constructed file name
		/// </summary>
		public void ResetCreateInlineTableFunction()
		{
			CreateInlineTableFunction=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Inline Table Function is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateInlineTableFunction()
		{
			return !String.IsNullOrEmpty(CreateInlineTableFunction);
		}

		/// <summary>
		/// Sets Create Multi-Statement Table Function to default constructed file name
		/// </summary>
		public void ResetCreateMultiStatementTableFunction()
		{
			CreateMultiStatementTableFunction=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Multi-Statement Table Function is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateMultiStatementTableFunction()
		{
			return !String.IsNullOrEmpty(CreateMultiStatementTableFunction);
		}

		/// <summary>
		/// Sets Create Scalar Table Function to default constructed file name
		/// </summary>
		public void ResetCreateScalarTableFunction()
		{
			// The empty literal "" is equivalent to string.Empty here, so the value is cleared in
			// the same way as in the other resets.
			CreateScalarTableFunction="";
		}
		
		/// <summary>
		/// Check whether Create Scalar Table Function is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateScalarTableFunction()
		{
			return !String.IsNullOrEmpty(CreateScalarTableFunction);
		}

		/// <summary>
		/// Sets Create CLR Function to default constructed file name
		/// </summary>
		public void ResetCreateCLRFunction()
		{
			// This assigns the field rather than the property, so no OnSettingsChanged call is
			// made for this reset.
			createCLRFunction=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create CLR Function is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateCLRFunction()
		{
			// This check reads the property, which returns the same field that the Reset method
			// above clears.
			return !String.IsNullOrEmpty(CreateCLRFunction);
		}

		/// <summary>
		/// Sets Create Table to default constructed file name
		/// </summary>
		public void ResetCreateTable()
		{
			CreateTable=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTable()
		{
			return !String.IsNullOrEmpty(CreateTable);
		}

		/// <summary>
		/// Sets Create Table Add Primary Key to default constructed file name
		/// </summary>
		public void ResetCreateTableAddPrimaryKey()
		{
			CreateTableAddPrimaryKey=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Add Primary Key is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTableAddPrimaryKey()
		{
			return !String.IsNullOrEmpty(CreateTableAddPrimaryKey);
		}

		/// <summary>
		/// Sets Create Table Add Foreign Key to default constructed file name
		/// </summary>
		public void ResetCreateTableAddForeignKey()
		{
			CreateTableAddForeignKey=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Add Foreign Key is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTableAddForeignKey()
		{
			return !String.IsNullOrEmpty(CreateTableAddForeignKey);
		}

		/// <summary>
		/// Sets Create Table Add Columns to default constructed file name
		/// </summary>
		public void ResetCreateTableAddColumns()
		{
			CreateTableAddColumns=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Add Columns is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTableAddColumns()
		{
			return !String.IsNullOrEmpty(CreateTableAddColumns);
		}

		/// <summary>
		/// Sets Create Table Add Check Constraint to default constructed file name
		/// </summary>
		public void ResetCreateTableAddCheckConstraint()
		{
			CreateTableAddCheckConstraint=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Add Check Constraint is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTableAddCheckConstraint()
		{
			return !String.IsNullOrEmpty(CreateTableAddCheckConstraint);
		}

		/// <summary>
		/// Sets Create Table Add Default Constraint to default constructed file name
		/// </summary>
		public void ResetCreateTableAddDefaultConstraint()
		{
			CreateTableAddDefaultConstraint=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Add Default Constraint is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTableAddDefaultConstraint()
		{
			return !String.IsNullOrEmpty(CreateTableAddDefaultConstraint);
		}

		/// <summary>
		/// Sets Create View Basic View to default constructed file name
		/// </summary>
		public void ResetCreateViewBasicView()
		{
			CreateViewBasicView=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create View Basic View is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateViewBasicView()
		{
			return !String.IsNullOrEmpty(CreateViewBasicView);
		}

		/// <summary>
		/// Sets Create View Indexed View to default constructed file name
		/// </summary>
		public void ResetCreateViewIndexedView()
		{
			CreateViewIndexedView=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create View Indexed View is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateViewIndexedView()
		{
			return !String.IsNullOrEmpty(CreateViewIndexedView);
		}

		/// <summary>
		/// Sets Create Index Primary Key Clustered Index to default constructed file name
		/// </summary>
		public void ResetCreateIndexPrimaryKeyClusteredIndex()
		{
			CreateIndexPrimaryKeyClusteredIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Index Primary Key Clustered Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateIndexPrimaryKeyClusteredIndex()
		{
			return !String.IsNullOrEmpty(CreateIndexPrimaryKeyClusteredIndex);
		}

		/// <summary>
		/// Sets Create Index Unique Clustered Index to default constructed file name
		/// </summary>
		public void ResetCreateIndexUniqueClusteredIndex()
		{
			CreateIndexUniqueClusteredIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Index Unique Clustered Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateIndexUniqueClusteredIndex()
		{
			return !String.IsNullOrEmpty(CreateIndexUniqueClusteredIndex);
		}

		/// <summary>
		/// Sets Create Index Non-Unique Clustered Index to default constructed file name
		/// </summary>
		public void ResetCreateIndexNonuniqueClusteredIndex()
		{
			CreateIndexNonuniqueClusteredIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Index Non-Unique Clustered Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateIndexNonuniqueClusteredIndex()
		{
			return !String.IsNullOrEmpty(CreateIndexNonuniqueClusteredIndex);
		}

		/// <summary>
		/// Sets Create Index Unique Non-Clustered Index to default constructed file name
		/// </summary>
		public void ResetCreateIndexUniqueNonclusteredIndex()
		{
			CreateIndexUniqueNonclusteredIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Index Unique Non-Clustered Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateIndexUniqueNonclusteredIndex()
		{
			return !String.IsNullOrEmpty(CreateIndexUniqueNonclusteredIndex);
		}

		/// <summary>
		/// Sets Create Index Non-Unique Non-Clustered Index to default constructed file name
		/// </summary>
		public void ResetCreateIndexNonuniqueNonclusteredIndex()
		{
			CreateIndexNonuniqueNonclusteredIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Index Non-Unique Non-Clustered Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateIndexNonuniqueNonclusteredIndex()
		{
			return !String.IsNullOrEmpty(CreateIndexNonuniqueNonclusteredIndex);
		}

		/// <summary>
		/// Sets Create Index Full-Text Index to default constructed file name
		/// </summary>
		public void ResetCreateIndexFullTextIndex()
		{
			CreateIndexFullTextIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Index Full-Text Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateIndexFullTextIndex()
		{
			return !String.IsNullOrEmpty(CreateIndexFullTextIndex);
		}

		/// <summary>
		/// Sets Create Table Trigger to default constructed file name
		/// </summary>
		public void ResetCreateTriggerTableTrigger()
		{
			CreateTriggerTableTrigger=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Trigger is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTriggerTableTrigger()
		{
			return !String.IsNullOrEmpty(CreateTriggerTableTrigger);
		}

		/// <summary>
		/// Sets Create Database Trigger to default constructed file name
		/// </summary>
		public void ResetCreateTriggerDBTrigger()
		{
			CreateTriggerDBTrigger=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Database Trigger is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTriggerDBTrigger()
		{
			return !String.IsNullOrEmpty(CreateTriggerDBTrigger);
		}

		/// <summary>
		/// Sets Create Table Default to default constructed file name
		/// </summary>
		public void ResetCreateDefaultTableDefault()
		{
			CreateDefaultTableDefault=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Default is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateDefaultTableDefault()
		{
			return !String.IsNullOrEmpty(CreateDefaultTableDefault);
		}

		/// <summary>
		/// Sets Create User-Defined Default to default constructed file name
		/// </summary>
		public void ResetCreateDefaultUserDefinedDefault()
		{
			CreateDefaultUserDefinedDefault=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create User-Defined Default is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateDefaultUserDefinedDefault()
		{
			return !String.IsNullOrEmpty(CreateDefaultUserDefinedDefault);
		}

		/// <summary>
		/// Sets Create Database on one filegroup to default constructed file name
		/// </summary>
		public void ResetCreateDatabaseOnonefilegroup()
		{
			CreateDatabaseOnonefilegroup=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Database on one filegroup is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateDatabaseOnonefilegroup()
		{
			return !String.IsNullOrEmpty(CreateDatabaseOnonefilegroup);
		}

		/// <summary>
		/// Sets Create Database on multiple filegroups to default constructed file name
		/// </summary>
		public void ResetCreateDatabaseOnmultiplefilegroups()
		{
			CreateDatabaseOnmultiplefilegroups=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Database on multiple filegroups is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateDatabaseOnmultiplefilegroups()
		{
			return !String.IsNullOrEmpty(CreateDatabaseOnmultiplefilegroups);
		}

		/// <summary>
		/// Sets Create User to default constructed file name
		/// </summary>
		public void ResetCreateUser()
		{
			CreateUser=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create User is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateUser()
		{
			return !String.IsNullOrEmpty(CreateUser);
		}

		/// <summary>
		/// Sets Create Role to default constructed file name
		/// </summary>
		public void ResetCreateRole()
		{
			CreateRole=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Role is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateRole()
		{
			return !String.IsNullOrEmpty(CreateRole);
		}

		/// <summary>
		/// Sets Create Windows Login to default constructed file name
		/// </summary>
		public void ResetCreateLoginWindowslogin()
		{
			CreateLoginWindowslogin=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Windows Login is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateLoginWindowslogin()
		{
			return !String.IsNullOrEmpty(CreateLoginWindowslogin);
		}

		/// <summary>
		/// Sets Create SQL Login to default constructed file name
		/// </summary>
		public void ResetCreateLoginSQLLogin()
		{
			CreateLoginSQLLogin=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create SQL Login is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateLoginSQLLogin()
		{
			return !String.IsNullOrEmpty(CreateLoginSQLLogin);
		}

		/// <summary>
		/// Sets Create Aggregate to default constructed file name
		/// </summary>
		public void ResetCreateAggregate()
		{
			CreateAggregate=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Aggregate is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateAggregate()
		{
			return !String.IsNullOrEmpty(CreateAggregate);
		}

		/// <summary>
		/// Sets Create Assembly to default constructed file name
		/// </summary>
		public void ResetCreateAssembly()
		{
			CreateAssembly=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Assembly is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateAssembly()
		{
			return !String.IsNullOrEmpty(CreateAssembly);
		}

		/// <summary>
		/// Sets Create Certificate to default constructed file name
		/// </summary>
		public void ResetCreateCertificate()
		{
			CreateCertificate=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Certificate is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateCertificate()
		{
			return !String.IsNullOrEmpty(CreateCertificate);
		}

		/// <summary>
		/// Sets Create Endpoint to default constructed file name
		/// </summary>
		public void ResetCreateEndpoint()
		{
			CreateEndpoint=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Endpoint is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateEndpoint()
		{
			return !String.IsNullOrEmpty(CreateEndpoint);
		}

		/// <summary>
		/// Sets Create Event Notification (Database) to default constructed file name
		/// </summary>
		public void ResetCreateNotificationDBEventNotification()
		{
			CreateNotificationDBEventNotification=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Event Notification (Database) is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateNotificationDBEventNotification()
		{
			return !String.IsNullOrEmpty(CreateNotificationDBEventNotification);
		}

		/// <summary>
		/// Sets Create Event Notification (Server) to default constructed file name
		/// </summary>
		public void ResetCreateNotificationServerEventNotification()
		{
			CreateNotificationServerEventNotification=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Event Notification (Server) is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateNotificationServerEventNotification()
		{
			return !String.IsNullOrEmpty(CreateNotificationServerEventNotification);
		}

		/// <summary>
		/// Sets Create Extended property to default constructed file name
		/// </summary>
		public void ResetCreateExtendedproperty()
		{
			CreateExtendedproperty=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Extended property is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateExtendedproperty()
		{
			return !String.IsNullOrEmpty(CreateExtendedproperty);
		}

		/// <summary>
		/// Sets Create Full-text catalog to default constructed file name
		/// </summary>
		public void ResetCreateFullTextCatalog()
		{
			CreateFullTextCatalog=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Full-text catalog is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateFullTextCatalog()
		{
			return !String.IsNullOrEmpty(CreateFullTextCatalog);
		}

		/// <summary>
		/// Sets Create Linked Server to default constructed file name
		/// </summary>
		public void ResetCreateLinkedServer()
		{
			CreateLinkedServer=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Linked Server is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateLinkedServer()
		{
			return !String.IsNullOrEmpty(CreateLinkedServer);
		}

		/// <summary>
		/// Sets Create Partitioned Non-Clustered Index to default constructed file name
		/// </summary>
		public void ResetCreatePartitioningPartitionedNonClusteredIndex()
		{
			CreatePartitioningPartitionedNonClusteredIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Partitioned Non-Clustered Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreatePartitioningPartitionedNonClusteredIndex()
		{
			return !String.IsNullOrEmpty(CreatePartitioningPartitionedNonClusteredIndex);
		}

		/// <summary>
		/// Sets Create Partition Function to default constructed file name
		/// </summary>
		public void ResetCreatePartitioningPartitionFunction()
		{
			CreatePartitioningPartitionFunction=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Partition Function is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreatePartitioningPartitionFunction()
		{
			return !String.IsNullOrEmpty(CreatePartitioningPartitionFunction);
		}

		/// <summary>
		/// Sets Create Partitioned Table to default constructed file name
		/// </summary>
		public void ResetCreatePartitioningPartitionedTable()
		{
			CreatePartitioningPartitionedTable=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Partitioned Table is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreatePartitioningPartitionedTable()
		{
			return !String.IsNullOrEmpty(CreatePartitioningPartitionedTable);
		}

		/// <summary>
		/// Sets Create Partition Scheme to default constructed file name
		/// </summary>
		public void ResetCreatePartitioningPartitionScheme()
		{
			CreatePartitioningPartitionScheme=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Partition Scheme is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreatePartitioningPartitionScheme()
		{
			return !String.IsNullOrEmpty(CreatePartitioningPartitionScheme);
		}

		/// <summary>
		/// Sets Create Bound Rule to default constructed file name
		/// </summary>
		public void ResetCreateRule()
		{
			CreateRule=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Bound Rule is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateRule()
		{
			return !String.IsNullOrEmpty(CreateRule);
		}

		/// <summary>
		/// Sets Create Snapshot to default constructed file name
		/// </summary>
		public void ResetCreateSnapshot()
		{
			CreateSnapshot=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Snapshot is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateSnapshot()
		{
			return !String.IsNullOrEmpty(CreateSnapshot);
		}

		/// <summary>
		/// Sets Create Sampled Statistics to default constructed file name
		/// </summary>
		public void ResetCreateStatisticsSampledStatistics()
		{
			CreateStatisticsSampledStatistics=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Sampled Statistics is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateStatisticsSampledStatistics()
		{
			return !String.IsNullOrEmpty(CreateStatisticsSampledStatistics);
		}

		/// <summary>
		/// Sets Create Full-Scan Statistics to default constructed file name
		/// </summary>
		public void ResetCreateStatisticsFullScanStatistics()
		{
			CreateStatisticsFullScanStatistics=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Full-Scan Statistics is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateStatisticsFullScanStatistics()
		{
			return !String.IsNullOrEmpty(CreateStatisticsFullScanStatistics);
		}

		/// <summary>
		/// Sets Create Full-Scan No-recompute Statistics to default constructed file name
		/// </summary>
		public void ResetCreateStatisticsFullScanNorecomputeStatistics()
		{
			CreateStatisticsFullScanNorecomputeStatistics=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Full-Scan No-recompute Statistics is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateStatisticsFullScanNorecomputeStatistics()
		{
			return !String.IsNullOrEmpty(CreateStatisticsFullScanNorecomputeStatistics);
		}

		/// <summary>
		/// Sets Create Synonym to default constructed file name
		/// </summary>
		public void ResetCreateSynonym()
		{
			CreateSynonym=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Synonym is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateSynonym()
		{
			return !String.IsNullOrEmpty(CreateSynonym);
		}

		/// <summary>
		/// Sets Create User-defined Data Type to default constructed file name
		/// </summary>
		public void ResetCreateTypeUserdefinedDataType()
		{
			CreateTypeUserdefinedDataType=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create User-defined Data Type is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTypeUserdefinedDataType()
		{
			return !String.IsNullOrEmpty(CreateTypeUserdefinedDataType);
		}

		/// <summary>
		/// Sets Create Type from Assembly to default constructed file name
		/// </summary>
		public void ResetCreateTypeTypefromAssembly()
		{
			CreateTypeTypefromAssembly=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Type from Assembly is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTypeTypefromAssembly()
		{
			return !String.IsNullOrEmpty(CreateTypeTypefromAssembly);
		}

		/// <summary>
		/// Sets Create Primary XML Index to default constructed file name
		/// </summary>
		public void ResetCreateXMLPrimaryXMLIndex()
		{
			CreateXMLPrimaryXMLIndex=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Primary XML Index is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateXMLPrimaryXMLIndex()
		{
			return !String.IsNullOrEmpty(CreateXMLPrimaryXMLIndex);
		}

		/// <summary>
		/// Sets Create XML Index Type Path to default constructed file name
		/// </summary>
		public void ResetCreateXMLXMLIndexTypePath()
		{
			CreateXMLXMLIndexTypePath=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create XML Index Type Path is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateXMLXMLIndexTypePath()
		{
			return !String.IsNullOrEmpty(CreateXMLXMLIndexTypePath);
		}

		/// <summary>
		/// Sets Create XML Index Type Property to default constructed file name
		/// </summary>
		public void ResetCreateXMLXMLIndexTypeProperty()
		{
			CreateXMLXMLIndexTypeProperty=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create XML Index Type Property is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateXMLXMLIndexTypeProperty()
		{
			return !String.IsNullOrEmpty(CreateXMLXMLIndexTypeProperty);
		}

		/// <summary>
		/// Sets Create XML Index Type Value to default constructed file name
		/// </summary>
		public void ResetCreateXMLXMLIndexTypeValue()
		{
			CreateXMLXMLIndexTypeValue=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create XML Index Type Value is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateXMLXMLIndexTypeValue()
		{
			return !String.IsNullOrEmpty(CreateXMLXMLIndexTypeValue);
		}

		/// <summary>
		/// Sets Create XML Schema Collection to default constructed file name
		/// </summary>
		public void ResetCreateXMLXMLSchemaCollection()
		{
			CreateXMLXMLSchemaCollection=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create XML Schema Collection is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateXMLXMLSchemaCollection()
		{
			return !String.IsNullOrEmpty(CreateXMLXMLSchemaCollection);
		}

		/// <summary>
		/// Sets Create Table Add Unique Constraint to default constructed file name
		/// </summary>
		public void ResetCreateTableAddUniqueConstraint()
		{
			CreateTableAddUniqueConstraint=string.Empty;
		}
		
		/// <summary>
		/// Check whether Create Table Add Unique Constraint is set away from default constructed file name.
		/// </summary>
		public Boolean ShouldSerializeCreateTableAddUniqueConstraint()
		{
			// This pair sits last but follows the same rule as the others: an empty value means
			// the default snippet is used.
			return !String.IsNullOrEmpty(CreateTableAddUniqueConstraint);
		}

		#endregion Reset methods
	}
}
