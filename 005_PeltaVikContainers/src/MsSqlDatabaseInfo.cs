/*
 * Represents one SQL Server database as an org unit whose server, instance, port, data source and
 * catalog all live in the shared ConnectionProperties object, not in fields of its own. Setting
 * DataSource or DatabaseName raises a cancellable before event, writes the value, raises the after
 * event, marks the object modified and calls ExecuteRepositoryOperation with InsertUpdate.
 * InternalExecuteRepositoryOperation runs the insert, update or delete stored procedure and copies
 * the returned version back to the Environment. Equality, hashing and duplicate checks all use
 * MsSqlDatabaseInfoComparer over server, instance, port and catalog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace PeltaVik.Containers
{
	[XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	[Serializable]
	[DescriptionAttribute("SQL Server Database")]
	[EditorAttribute(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
	public class MsSqlDatabaseInfo : OrgUnitBase
	{
		public delegate void BeforeValueChangedHandler(MsSqlDatabaseInfo sender, BeforeValueChangedEventArgs e);
		[field: NonSerialized]
		public event BeforeValueChangedHandler BeforeDataSourceChanged;

		public delegate void AfterValueChangedHandler(MsSqlDatabaseInfo sender, EventArgs e);
		[field: NonSerialized]
		public event AfterValueChangedHandler AfterDataSourceChanged;

		#region Properties

		[XmlIgnore]
		public override bool AllowInvalidCharacters => true;

		#endregion

		#region Properties

		[XmlIgnore()]
		public override bool AllowRename => false;

		#endregion

		#region Properties

		[DescriptionAttribute("Indicates the name used when displaying the object.")]
		[MergableProperty(false)]
		[ParenthesizePropertyName(true)]
		[ReadOnlyAttribute(true)]
		public override string Name
		{
			// Name is derived, so the empty setter discards assigned values; for example,
			// DataSource "srv1" with DatabaseName "Sales" gives "srv1 [Sales]", and an empty
			// DatabaseName gives just "srv1".
			get { return DataSource + (DatabaseName.Length > 0 ? string.Format(" [{0}]", DatabaseName) : ""); }
			set { }
		}

		[XmlIgnore()]
		[Browsable(false)]
		public override string[] AlwaysOverridenPropertiesKeys
		{
			// These are the connection-string keywords this object supplies itself: Data Source
			// and Initial Catalog.
			get { return new string[2] { "Data Source", "Initial Catalog" }; }
		}

		#endregion

		#region Properties

		[XmlIgnore]
		[Browsable(false)]
		protected override bool SetCredentialsRequired => false;

		#endregion

		#region Properties

		[
		CategoryAttribute("Server and Database Info"),
		DescriptionAttribute("Indicates the name of the data soure to connect to."),
		DisplayName("Data Source"),
		XmlIgnore
		]
		public string DataSource
		{
			get
			{
				return ConnectionProperties.DataSource;
			}
			set
			{
				// Comparing first means assigning the current value raises no events, marks
				// nothing modified and writes nothing to the repository.
				if (value != ConnectionProperties.DataSource)
				{
					// NewValue has no setter, so a handler can only cancel the change, not replace
					// the value; e.NewValue below is therefore always the assigned value.
					BeforeValueChangedEventArgs e = new BeforeValueChangedEventArgs(ConnectionProperties.DataSource, value);
					OnBeforeDataSourceChanged(e);
					if (!e.Cancel)
					{
						ConnectionProperties.DataSource = e.NewValue;
						OnAfterDataSourceChanged();
						Modified = true;
						// Name is built from DataSource, so every accepted DataSource change is
						// also a name change.
						OnAfterNameChanged();
						ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
					}
				}
			}
		}

		[Browsable(false)]
		public string ServerName
		{
			get
			{
				return ConnectionProperties.ServerName;
			}
			set
			{
				ConnectionProperties.ServerName = value;
			}
		}

		[Browsable(false)]
		public string InstanceName
		{
			get
			{
				return ConnectionProperties.InstanceName;
			}
			set
			{
				ConnectionProperties.InstanceName = value;
			}
		}

		[Browsable(false)]
		public int ServerPort
		{
			get
			{
				return ConnectionProperties.ServerPort;
			}
			set
			{
				ConnectionProperties.ServerPort = value;
			}
		}

		[
		CategoryAttribute("Server and Database Info"),
		DisplayName("Database Name")
		]
		public string DatabaseName
		{
			get
			{
				return ConnectionProperties.InitialCatalog;
			}
			set
			{
				// Same sequence as the DataSource setter; DatabaseName maps to the Initial Catalog
				// of ConnectionProperties, and it too is part of Name.
				if (value != ConnectionProperties.InitialCatalog)
				{
					BeforeValueChangedEventArgs e = new BeforeValueChangedEventArgs(ConnectionProperties.InitialCatalog, value);
					OnBeforeDatabaseNameChanged(e);
					if (!e.Cancel)
					{
						ConnectionProperties.InitialCatalog = e.NewValue;
						OnAfterDatabaseNameChanged();
						Modified = true;
						OnAfterNameChanged();
						ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
					}
				}
			}
		}

		[XmlIgnore()]
		[Browsable(false)]
		public bool IsAdmin
		{
			// The tag is checked on DataSource here but stripped from ServerName below; for
			// example, ServerName "admin:srv1" yields "srv1", because the match ignores case and
			// only a leading tag is removed.
			get { return ConnectionProperties.DataSource.StartsWith("ADMIN:", StringComparison.OrdinalIgnoreCase); }
		}

		[XmlIgnore()]
		[Browsable(false)]
		public string ServerNameWithoutAdminTag
		{
			get { return Regex.Replace(ServerName, "^ADMIN:", "", RegexOptions.IgnoreCase); }
		}

		#endregion

		#region Events

		[field: NonSerialized]
		public event BeforeValueChangedHandler BeforeDatabaseNameChanged;

		[field: NonSerialized]
		public event AfterValueChangedHandler AfterDatabaseNameChanged;
		#endregion

		#region Constructors

		public MsSqlDatabaseInfo()
			: base()
		{
		}

		/// <summary>
		/// Maps stored entry names, including older and short forms, onto the current properties.
		/// Values assigned here go through the property setters.
		/// </summary>
		protected MsSqlDatabaseInfo(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case "DatabaseInfo+databaseName":	//Upgrade serialized value from .NET FW v1.0 to v2.0 compatible values
					case "DatabaseInfo+a":
						DatabaseName = entry.Value as string;
						break;
					case "DatabaseInfo+serverName":
					case "DatabaseInfo+b":
						ServerName = entry.Value as string;
						break;
					case "DatabaseInfo+serverPort":
					case "DatabaseInfo+c":
						// A port that is not a boxed int, or is zero or negative, is skipped and
						// ServerPort keeps its default.
						int? serverPort = entry.Value as int?;
						if (serverPort != null && serverPort > 0)
							ServerPort = (int)serverPort;
						break;
					case "MsSqlDatabaseInfo+instanceName"://Upgrade serialized value from .NET FW v1.0 to v2.0 compatible values
					case "a":
						InstanceName = entry.Value as string;
						break;
				}
			}
		}

		#endregion

		#region Object Methods

		public override string GetNameFormat()
		{
			return "New Database {0}";
		}

		public override bool Equals(object obj)
		{
			try
			{
				// Both base.Equals and the comparer must agree; any exception during comparison is
				// reported as not equal rather than thrown.
				if (base.Equals(obj))
				{
					MsSqlDatabaseInfo o = obj as MsSqlDatabaseInfo;
					if (o != null)
						return new MsSqlDatabaseInfoComparer().Equals(this, o);
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// Hashing uses the same comparer as Equals, so objects that compare equal hash alike.
			return new MsSqlDatabaseInfoComparer().GetHashCode(this);
		}

		/// <summary>
		/// Determines if this object is a duplicate of the specified object.
		/// </summary>
		public override bool IsDuplicateItem(ObjectBase item)
		{
			// Unlike Equals, this skips base.Equals, so two databases with the same server,
			// instance, port and catalog are duplicates whatever else differs.
			MsSqlDatabaseInfo o = item as MsSqlDatabaseInfo;
			if (o != null)
				return new MsSqlDatabaseInfoComparer().Equals(this, o);
			else
				return false;
		}

		public override string ToString()
		{
			return Name;
		}

		#endregion

		#region Overriden Methods

		protected override ObjectBase CreateInstance()
		{
			return new MsSqlDatabaseInfo();
		}

		protected override bool InternalExecuteRepositoryOperation(SqlConnection conn, RepositoryOperation operation)
		{

			Environment env = Environment;

			// Paired with EndRepoCredentialsUpdate in the finally block, so it is undone on every
			// return and on any exception.
			BeginRepoCredentialsUpdate();

			try
			{
				switch (operation)
				{
					case RepositoryOperation.Delete:
						// Delete needs an Environment because the stored procedure checks and
						// advances the environment-wide DatabaseVersion.
						if (null == env)
						{
							FireSaveError(string.Format("Unable to delete the '{0}' database: There is no associated Environment", Name));
							return false;
						}
						// A RepositoryID of -1 marks an object that has never been stored, so
						// there is no row to delete.
						if (-1 != RepositoryID)
						{
							try
							{
								PeltaVik.Containers.Repository.uspDeleteDatabase rps = new PeltaVik.Containers.Repository.uspDeleteDatabase(conn);

								rps.databaseID = RepositoryID;
								rps.version = env.DatabaseVersion;
								rps.Execute();
								// The new version is taken only when the procedure returns 1; any
								// other return value leaves the version unchanged, yet the method
								// still returns true.
								if (1 == rps.ReturnValue)
									env.DatabaseVersion = (long)rps.version;
							}
							catch (SqlException sqlExp)
							{
								FireSaveError(string.Format("Unable to delete the '{0}' database: {1}", Name, PeltaVik.Diagnostics.Lawg.GetExceptionMessages(sqlExp)));
								return false;
							}
						}
						else
						{
							FireSaveError(string.Format("Unable to delete the '{0}' database: Missing repository ID", Name));
							return false;
						}
						break;
					default:
						// The insert or update choice rests only on RepositoryID, so InsertUpdate
						// and any other non-Delete operation share this branch.
						if (-1 == RepositoryID)
						{
							if (null == env)
							{
								FireSaveError(string.Format("Unable to insert the '{0}' database: There is no associated Environment", Name));
								return false;
							}

							// The new row is attached to the nearest Container ancestor, whose
							// RepositoryID becomes the containerID.
							Container container = FindAncestor(typeof(Container)) as Container;
							if (null == container)
							{
								FireSaveError(string.Format("Unable to insert the '{0}' database: There is no associated Container", Name));
								return false;
							}
							try
							{
								PeltaVik.Containers.Repository.uspInsertDatabase rps = new PeltaVik.Containers.Repository.uspInsertDatabase(conn);

								rps.containerID = container.RepositoryID;
								rps.databaseName = DatabaseName;
								rps.description = Description;
								rps.serverName = DataSource;
								rps.version = env.DatabaseVersion;
								rps.Execute();
								if (1 == rps.ReturnValue)
								{
									// Storing the returned ID makes the next save take the update
									// path instead of inserting again.
									RepositoryID = (int)rps.databaseID;
									env.DatabaseVersion = (long)rps.version;
								}
							}
							catch (SqlException sqlExp)
							{
								FireSaveError(string.Format("Unable to insert the '{0}' database: {1}", Name, PeltaVik.Diagnostics.Lawg.GetExceptionMessages(sqlExp)));
								return false;
							}
						}
						else
						{
							if (null == env)
							{
								FireSaveError(string.Format("Unable to update the '{0}' database: There is no associated Environment", Name));
								return false;
							}
							try
							{
								PeltaVik.Containers.Repository.uspUpdateDatabase rps = new PeltaVik.Containers.Repository.uspUpdateDatabase(conn);

								// The update is keyed by RepositoryID and rewrites the name,
								// description and DataSource from the current state.
								rps.databaseID = RepositoryID;
								rps.databaseName = DatabaseName;
								rps.description = Description;
								rps.serverName = DataSource;
								rps.version = env.DatabaseVersion;
								rps.Execute();
								if (1 == rps.ReturnValue)
									env.DatabaseVersion = (long)rps.version;
							}
							catch (SqlException sqlExp)
							{
								FireSaveError(string.Format("Unable to update the '{0}' database: {1}", Name, PeltaVik.Diagnostics.Lawg.GetExceptionMessages(sqlExp)));
								return false;
							}
						}
						break;
				}
			}
			finally
			{
				EndRepoCredentialsUpdate();
			}

			return true;
		}


		#endregion

		#region Methods

		/*
		 * THERE SHOULD NEVER BE A CAUSE FOR SERIALIZING THESE VALUES SEPARATELY 
		 * FROM THE CONNECTION PROPERTIES'S SERIALIZED VALUES.
		 * 
		 * THIS CAN LEAD TO BUGS AS THE ORDER CANNOT BE GUARANTEED SINCE THE PROPERTIES
		 * BEING SERIALIZED ARE NOT BASE CLASS PROPERTIES 
		 */
		public bool ShouldSerializeServerName()
		{
			// Returning false keeps these four properties out of separate serialization; their
			// values still travel inside ConnectionProperties.
			return false;
		}

		public bool ShouldSerializeInstanceName()
		{
			return false;
		}

		public bool ShouldSerializeServerPort()
		{
			return false;
		}

		public bool ShouldSerializeDatabaseName()
		{
			return false;
		}
		#endregion

		#region Event Handling Methods

		/// <summary>
		/// Fires the before database name value is changed event.
		/// </summary>
		private void OnBeforeDatabaseNameChanged(BeforeValueChangedEventArgs e)
		{
			// While Initializing, no handler runs, so Cancel stays false and the setter always
			// applies the change.
			if (!Initializing)
			{
				if (null != BeforeDatabaseNameChanged)
					BeforeDatabaseNameChanged(this, e);
			}
		}

		/// <summary>
		/// Fires the after database name value changed event.
		/// </summary>
		private void OnAfterDatabaseNameChanged()
		{
			if (!Initializing)
			{
				if (null != AfterDatabaseNameChanged)
					AfterDatabaseNameChanged(this, EventArgs.Empty);
			}
		}

		private void OnBeforeDataSourceChanged(BeforeValueChangedEventArgs e)
		{
			if (!Initializing)
			{
				if (null != BeforeDataSourceChanged)
					BeforeDataSourceChanged(this, e);
			}
		}

		private void OnAfterDataSourceChanged()
		{
			if (!Initializing)
			{
				if (null != AfterDataSourceChanged)
					AfterDataSourceChanged(this, EventArgs.Empty);
			}
		}

		#endregion
	}

	/// <summary>
	/// Carries the current and proposed values to before-change handlers; only Cancel is writable,
	/// and one handler setting it is enough to veto.
	/// </summary>
	public class BeforeValueChangedEventArgs : EventArgs
	{
		public string Value
		{
			get;
		}

		public string NewValue
		{
			get;
		}

		public bool Cancel
		{
			get;
			set;
		}

		public BeforeValueChangedEventArgs( string value, string newValue )
		{
			Value = value;
			NewValue = newValue;
		}
	}

	/// <summary>
	/// Identifies a database by server, instance, port and catalog; the name parts ignore case, the
	/// port must match exactly, and DataSource is not compared.
	/// </summary>
	public class MsSqlDatabaseInfoComparer : System.Collections.Generic.EqualityComparer<MsSqlDatabaseInfo>
	{
		public override bool Equals( MsSqlDatabaseInfo x, MsSqlDatabaseInfo y )
		{
			// Matching references, including two nulls, count as equal without reading
			// ConnectionProperties.
			if ( object.ReferenceEquals( x, y ) )
				return true;

			return string.Equals( x.ConnectionProperties.ServerName, y.ConnectionProperties.ServerName, StringComparison.OrdinalIgnoreCase ) 
				&& string.Equals( x.ConnectionProperties.InstanceName, y.ConnectionProperties.InstanceName, StringComparison.OrdinalIgnoreCase )
				&& x.ConnectionProperties.ServerPort.Equals( y.ConnectionProperties.ServerPort )
				&& string.Equals( x.ConnectionProperties.InitialCatalog, y.ConnectionProperties.InitialCatalog, StringComparison.OrdinalIgnoreCase );
		}

		public override int GetHashCode( MsSqlDatabaseInfo obj )
		{
			if ( object.ReferenceEquals( null, obj ) )
				throw new ArgumentNullException( "obj" );

			// The four parts are joined and hashed ignoring case, so names differing only in case
			// hash alike; for example, "SRV", "inst", 1433, "Db" gives "SRVinst1433Db", the same
			// hash as "srvINST1433db".
			return StringComparer.OrdinalIgnoreCase.GetHashCode( string.Format( "{0}{1}{2}{3}", obj.ConnectionProperties.ServerName, obj.ConnectionProperties.InstanceName, obj.ConnectionProperties.ServerPort, obj.ConnectionProperties.InitialCatalog ) );
		}
	}
}
