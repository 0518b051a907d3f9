/*
 * Loads a whole tree of environments from a repository database over one SqlConnection into a
 * StoredRepositoryEnvironments. Each kind of record comes from its own stored-procedure call, in
 * this order: environments, variables, folders, static containers, databases, dynamic containers.
 * Each record is attached under its environment, found by repository ID, and records whose
 * environment or parent cannot be found are skipped without error. Folders are resolved before any
 * container so that later rows can find their parent folders, and databases come after static
 * containers because they attach to them. Saving writes nothing and reports success.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PeltaVik.ConnectionProperties;
using PeltaVik.Diagnostics;
using PeltaVik.Stores;
using System.Xml.Serialization;

namespace PeltaVik.Containers
{
	/// <summary>
	/// Store for environments kept in a repository database.
	/// </summary>
	[Serializable()]
	[XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	public class ContainerDatabaseStore : DatabaseStore
	{
		/// <summary>
		/// Creates a new instance of an ContainerDatabaseStore.
		/// </summary>
		public ContainerDatabaseStore() {}

		/// <summary>
		/// Creates a new instance of an ContainerDatabaseStore.
		/// </summary>
		/// <param name="storeManager">The store manager.</param>
		public ContainerDatabaseStore(StoreManager storeManager)
			: base( storeManager )
		{
		}

		/// <summary>
		/// Returns a new stored object base.
		/// </summary>
		/// <returns>StoredObjectsBase.</returns>
		public override StoredObjectBase CreateEmptyStoredObjectBase()
		{
			// The same type that InternalLoad fills, so an empty store and a loaded one hold the
			// same kind of root.
			return new StoredRepositoryEnvironments();
		}

		/// <summary>
		/// Internally loads the data from the repository database.
		/// </summary>
		/// <returns>StoredData.</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Reviewed."), 
		SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.LastIndexOf(System.String,System.StringComparison)", Justification = "Reviewed.")]
		protected override StoredObjectBase InternalLoad()
		{
			StoredObjectBase data;
			try
			{
				// The connection is disposed when this block ends, which is after the
				// ContainerSettings call below.
				using (var conn = new SqlConnection(ConnectionProperties.ConnectionString))
				{
					data = new StoredRepositoryEnvironments();

					var getEnvironments = new Repository.uspGetEnvironments(conn);
					Collection<Repository.uspGetEnvironmentsRow> environmentRows = getEnvironments.Execute();
					foreach (Repository.uspGetEnvironmentsRow row in environmentRows)
					{
						var item = new Environment()
						{
							RepositoryID = (int)row.ID,
							Name = row.Name.ToString(),
							DatabaseVersion = (long)row.Version,
							Description = row.Description.ToString()
						};
						// Environments must be loaded first, because every later row finds its
						// place through data.GetItemByRepositoryID<Environment>.
						data.Items.Add(item, true);
					}

					var getVariables = new Repository.uspGetEnvironmentVariables(conn);
					Collection<Repository.uspGetEnvironmentVariablesRow> variableRows = getVariables.Execute();
					foreach (Repository.uspGetEnvironmentVariablesRow row in variableRows)
					{
						var item = new EnvironmentVariable()
						{
							RepositoryID = (int)row.ID,
							Description = row.Description.ToString(),
							Name = row.Name.ToString(),
							Value = row.Value.ToString()
						};

						// A variable whose EnvironmentID matches no loaded environment is dropped.
						var environment = data.GetItemByRepositoryID<Environment>((int)row.EnvironmentID, false);
						if (null != environment) environment.Variables.Add(item, true);
					}

					// folders
					var getFolders = new Repository.uspGetFolders(conn);
					Collection<Repository.uspGetFoldersRow> folderRows = getFolders.Execute();
					bool anyAttached;
					// Folder rows can arrive before their parent folders. Each pass attaches every
					// row whose parent already exists, and repeats while any row was attached. A
					// row whose parent never appears stays in folderRows and is left out.
					do
					{
						anyAttached = false;

						// Walking backwards lets RemoveAt(i) drop the current row without shifting
						// rows not yet visited. Example: rows [A child of B, B under environment];
						// i=1 attaches B and removes it, then i=0 finds B and attaches A; the next
						// pass attaches nothing and the loop ends.
						for (int i = folderRows.Count -1; i >= 0 ; i--)
						{
							Repository.uspGetFoldersRow row = folderRows[i];

							Environment environment = data.GetItemByRepositoryID<Environment>((int)row.EnvironmentID, false);

							if (null == environment) continue;

							// A ParentFolderID of -1 puts the folder directly under its
							// environment; otherwise the parent folder is looked up inside that
							// environment.
							ObjectBase parent = (-1 == (int)row.ParentFolderID ? environment as ObjectBase : environment.GetItemByRepositoryID<Folder>((int)row.ParentFolderID, true));

							if (null == parent) continue;

							anyAttached = true;
							// Removing the attached row keeps it from being added twice, and
							// because every pass that sets anyAttached removes at least one row,
							// the do-while always ends.
							folderRows.RemoveAt(i);

							var item = new Folder()
							{
								RepositoryID = (int)row.ID,
								Name = row.Name.ToString(),
								Description = row.Description.ToString()
							};
							parent.Items.Add(item, true);
						}
					} while (anyAttached);
					{
						// static containers (folders already handled above, now we know that all containers parents
						// exist)
						var getStaticContainers = new Repository.uspGetStaticContainers(conn);
						Collection<Repository.uspGetStaticContainersRow> staticContainerRows = getStaticContainers.Execute();
						foreach (Repository.uspGetStaticContainersRow row in staticContainerRows)
						{
							Environment environment = data.GetItemByRepositoryID<Environment>((int)row.EnvironmentID, false);

							if (null == environment) continue;

							// Same -1 rule as for folders: -1 means the container sits directly
							// under the environment.
							ObjectBase parent = (-1 == (int)row.ParentFolderID ? environment as ObjectBase : environment.GetItemByRepositoryID<Folder>((int)row.ParentFolderID, true));

							if (null == parent) continue;

							var item = new Container()
							{
								RepositoryID = (int)row.ID,
								Name = row.Name.ToString(),
								Description = row.Description.ToString()
							};
							parent.Items.Add(item, true);
						}

						// databases (folders already handled above, now we know that all containers parents exist)
						var getDatabases = new Repository.uspGetDatabases(conn);
						Collection<Repository.uspGetDatabasesRow> databaseRows = getDatabases.Execute();
						foreach (Repository.uspGetDatabasesRow row in databaseRows)
						{
							Environment environment = data.GetItemByRepositoryID<Environment>((int)row.EnvironmentID, false);

							if (null == environment) continue;

							// Databases attach only to static Container items, looked up inside
							// the environment by ContainerID; a database whose container was not
							// loaded is dropped.
							Container container = environment.GetItemByRepositoryID<Container>((int)row.ContainerID, true);

							if (null == container) continue;

							var item = new MsSqlDatabaseInfo()
							{
								RepositoryID = (int)row.ID,
								DataSource = row.ServerName.ToString(),
								DatabaseName = row.DatabaseName.ToString(),
								Description = row.Description.ToString()
							};
							container.Items.Add(item, true);
						}

						// dynamic containers (folders already handled above)
						var getDynamicContainers = new Repository.uspGetDynamicContainers(conn);
						Collection<Repository.uspGetDynamicContainersRow> dynamicContainerRows = getDynamicContainers.Execute();
						foreach (Repository.uspGetDynamicContainersRow row in dynamicContainerRows)
						{
							Environment environment = data.GetItemByRepositoryID<Environment>((int)row.EnvironmentID, false);

							if (null == environment) continue;

							ObjectBase parent = (-1 == (int)row.ParentFolderID ? environment as ObjectBase : environment.GetItemByRepositoryID<Folder>((int)row.ParentFolderID, true));

							if (null == parent) continue;

							var item = new DynamicContainer()
							{
								RepositoryID = (int)row.ID,
								Name = row.Name.ToString(),
								Description = row.Description.ToString()
							};
							// Query text and reference path are set on the item's own Query and
							// Reference objects after construction, not in the initializer.
							item.Query.Text = row.Query.ToString();
							item.Reference.ReferencePath = row.ReferenceContainerPath.ToString();
							parent.Items.Add(item, true);
						}
					}

					// Hands the server and catalog of this store's connection, together with the
					// loaded tree, to the shared ContainerSettings instance.
					ContainerSettings.Instance.LoadConnectionProperties(ConnectionProperties.DataSource,
						ConnectionProperties.InitialCatalog, data);
				}
			}
			catch (Exception ex)
			{
				// The error is logged and rethrown with its stack trace intact, so the caller gets
				// the exception rather than a partial tree.
				Lawg.Error(Log, ex);
				throw;
			}
			return data;
		}

		/// <summary>
		/// Internally saves the file.
		/// </summary>
		/// <param name="storedObjectBase">Data to save.</param>
		/// <returns>Whether the save succeeded.</returns>
		protected override bool InternalSave(StoredObjectBase storedObjectBase)
		{
			// Writes nothing and returns true whatever data is passed in.
			return true;
		}

		/// <summary>
		/// One shared logger for the class, named after the declaring type.
		/// </summary>
		static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}
}
