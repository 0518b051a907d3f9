using System;
using System.ComponentModel;
using System.Linq;
using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.Diagnostics;

namespace PeltaVik.Containers
{
	/// <summary>
	/// Provides a container.
	/// </summary>
	[Serializable()]
	[Description("Static Container")]
	[Editor(typeof(ObjectBaseEditor), typeof (System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof (ObjectBaseConverter))]
	[System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	public class Container : OrgUnitBase
	{
		/// <summary>
		/// Creates a new instance of a Container.
		/// </summary>
		public Container() { }

		/// <summary>
		/// Adds support for deserialization.
		/// </summary>
		/// <param name="info">Serialized data about the object.</param>
		/// <param name="context">Stream context.</param>
		protected Container(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#region methods
		/// <summary>
		/// Name format for new nodes.
		/// </summary>
		/// <returns>Format string.</returns>
		public override string GetNameFormat()
		{
			return "New Static Container {0}";
		}

		/// <summary>
		/// Gets the types allowed as children of this node.
		/// </summary>
		/// <returns>An array of types decorated with the specified attribute.</returns>
		public override Type[] GetValidChildTypes()
		{
			return ValidChildTypes;
		}

		/// <summary>
		/// Creates a new instance of this.
		/// </summary>
		protected override ObjectBase CreateInstance()
		{
			return new Container();
		}

		/// <summary>
		/// Executes the repo operation.
		/// </summary>
		/// <param name="conn">database connection (only for DB repositories), could be null</param>
		/// <param name="operation">The type of repository operation.</param>
		protected override bool InternalExecuteRepositoryOperation(System.Data.SqlClient.SqlConnection conn, RepositoryOperation operation)
		{
			Environment environment = Environment;
			// Every path out of the switch, including the early returns and caught SQL errors,
			// reaches the finally block, so the begin and end calls always stay paired.
			BeginRepoCredentialsUpdate();
			try
			{
				switch (operation)
				{
					case RepositoryOperation.Delete:
						if (null == environment)
						{
							FireSaveError(string.Format("Unable to delete the '{0}' static container: " +
								"There is no associated Environment", Name));

							return false;
						}

						// A RepositoryID of -1 marks a node never written to the repository, so
						// there is no row to delete.
						if (-1 == RepositoryID)
						{
							FireSaveError(string.Format("Unable to delete the '{0}' static container: " +
								"Missing repository ID", Name));

							return false;
						}

						try
						{
							var up = new Repository.uspDeleteStaticContainer(conn)
							{
								containerID = RepositoryID,
								version = environment.DatabaseVersion
							};

							up.Execute();

							// The environment version is only advanced when the procedure returns
							// 1; on any other return value the method still returns true and the
							// old version is kept.
							if (1 == up.ReturnValue)
							{
								// Each repository write passes the environment's current version
								// and stores the new one it returns, so the next write from this
								// environment uses the latest version.
								environment.DatabaseVersion = (long)up.version;
							}
						}
						catch (System.Data.SqlClient.SqlException ex)
						{
							FireSaveError(string.Format("Unable to delete the '{0}' static container: {1}",
								Name, Lawg.GetExceptionMessages(ex)));

							return false;
						}
						break;

					default:
						if (null == environment)
						{
							FireSaveError(string.Format("Unable to {0} the '{1}' static container: There is no associated Environment",
								( -1 == RepositoryID ? "insert" : "update" ), Name));

							return false;
						}

						if (-1 == RepositoryID)
						{
							try
							{
								var up = new Repository.uspInsertStaticContainer(conn)
								{
									description = Description,
									environmentID = environment.RepositoryID,
									name = Name,
									parentFolderID = (Parent is Folder && !(Parent is Environment) ? Parent.RepositoryID : -1),
									version = environment.DatabaseVersion
								};

								up.Execute();

								if (1 == up.ReturnValue)
								{
									// The new container ID is assigned before the children are
									// created, so each child's insert can refer to its parent's
									// repository ID.
									RepositoryID = (int)up.containerID;
									environment.DatabaseVersion = (long)up.version;

									// Any stops at the first child that fails, so the children
									// after it are not created and the method returns false.
									if (Items.Cast<ObjectBase>().Any(o =>
										!o.ExecuteRepositoryOperation(conn, RepositoryOperation.InsertUpdate, false))) return false;
								}
							}
							catch (System.Data.SqlClient.SqlException ex)
							{
								FireSaveError(string.Format("Unable to insert the '{0}' static container: {1}",
									Name, Lawg.GetExceptionMessages(ex)));

								return false;
							}
						}
						else
						{
							try
							{
								var up = new Repository.uspUpdateStaticContainer(conn)
								{
									containerID = RepositoryID,
									description = Description,
									name = Name,
									version = environment.DatabaseVersion
								};

								up.Execute();

								if (1 == up.ReturnValue)
								{
									environment.DatabaseVersion = (long)up.version;
								}
							}
							catch (System.Data.SqlClient.SqlException ex)
							{
								FireSaveError(string.Format("Unable to update the '{0}' static container: {1}",
									Name, Lawg.GetExceptionMessages(ex)));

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

		/// <summary>
		/// The value -1 means the count is stale; the getter recounts on the next read and caches
		/// the result until a reset.
		/// </summary>
		[NonSerialized()]private int databaseCount = -1;
		[Category("Summary")]
		[Description("Indiciates the number of databases in this Container")]
		[DisplayName("Database Count")]
		[System.Xml.Serialization.XmlIgnore]
		public virtual int DatabaseCount
		{
			get
			{
				if (-1 == databaseCount)
				{
					databaseCount = 0;

					// Only MsSqlDatabaseInfo items are counted; with no items the count is 0.
					foreach (ObjectBase obj in Items) 
					if (obj is MsSqlDatabaseInfo) databaseCount++;
				}
				return databaseCount;
			}
		}

		[NonSerialized()]private int distinctServerCount = -1;
		[Category("Summary")]
		[Description("Indiciates the number of distinct servers in this Container")]
		[DisplayName("Server Count")]
		[System.Xml.Serialization.XmlIgnore]
		public virtual int DistinctServerCount
		{
			get
			{
				if (-1 == distinctServerCount)
				{
					// The count is set to 0 before the try, so if the set throws, the getter
					// reports and caches 0 until the next reset.
					distinctServerCount = 0;
					try
					{
						// Server names are compared case-insensitively, so "SRV1" and "srv1" count
						// as one server.
						var dict = new PeltaVik.Collections.Generic.Set<string>(System.StringComparer.CurrentCultureIgnoreCase);

						foreach (ObjectBase obj in Items) 
						if (obj is MsSqlDatabaseInfo) dict.Add(((MsSqlDatabaseInfo)obj).DataSource);

						distinctServerCount = dict.Count;
					}
					catch (System.Exception) {}
				}
				return distinctServerCount;
			}
		}

		/// <summary>
		/// Actions to take after an item is added, and before the OnObjectChanged event fires.
		/// </summary>
		/// <param name="e">An ItemAffectedEventArgs that provides information about the affected item.</param>
		protected override void OnItemAdded(ItemAffectedEventArgs e)
		{
			base.OnItemAdded(e);
			// Both cached counts are marked stale after each add or remove, so the next read
			// recounts them.
			ResetDatabaseCount();
			ResetDistinctServerCount();
		}

		/// <summary>
		/// Actions to take after an item is removed, and before the OnObjectChanged event fires.
		/// </summary>
		/// <param name="e">An ItemAffectedEventArgs that provides information about the affected item.</param>
		protected override void OnItemRemoved(ItemAffectedEventArgs e)
		{
			base.OnItemRemoved(e);
			ResetDatabaseCount();
			ResetDistinctServerCount();
		}

		/// <summary>
		/// Resets the database count.
		/// </summary>
		public void ResetDatabaseCount()
		{
			databaseCount = -1;
		}

		/// <summary>
		/// Resets the distinct server count.
		/// </summary>
		public void ResetDistinctServerCount()
		{
			distinctServerCount = -1;
		}
		#endregion

		#region fields
		/// <summary>
		/// Database entries are the only child type allowed in a static container.
		/// </summary>
		static readonly Type[] ValidChildTypes = new Type[] { typeof(MsSqlDatabaseInfo) };
		#endregion
	}
}
