/*
 * Repository-backed form of StoredEnvironments whose store is a ContainerDatabaseStore. Its
 * read-only server, database and connection-string properties read that store's settings and
 * return empty strings when there is none. It counts nested Begin/EndRepoCredentialsUpdate calls
 * from descendant OrgUnitBase nodes and saves ContainerSettings.Instance only when the count is
 * zero, so a batch of credential edits ends in a single save at the final End. Encrypt and Decrypt
 * do nothing for this type.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Threading;

namespace PeltaVik.Containers
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	public class StoredRepositoryEnvironments : StoredEnvironments
	{
		#region Property Overrides
		[Browsable(false)]
		[XmlIgnore]
		public override SqlConnection RepositoryConnection
		{
			get
			{
				// Null before loading or when the store is not a ContainerDatabaseStore; otherwise
				// each read builds a new, unopened connection that the caller must dispose.
				if(!IsLoaded || null == ContainerDatabaseStore)
					return null;
				return new SqlConnection(ContainerDatabaseStore.ConnectionProperties.ConnectionString);
			}
		}
		#endregion

		#region Read-Only Properties
		[System.ComponentModel.Category("Server and Database Info"), System.ComponentModel.DisplayName("Connection Properties")]
		[XmlIgnore]
		public string ConnectionProperties 
		{
			get
			{
				return ContainerDatabaseStore?.ConnectionProperties.ToString() ?? string.Empty;
			}
		}

		[System.ComponentModel.Category("Server and Database Info"), System.ComponentModel.DisplayName("Database Name")]
		[XmlIgnore]
		public string DatabaseName 
		{
			get
			{
				return ContainerDatabaseStore?.ConnectionProperties.InitialCatalog ?? string.Empty;
			}
		}

		[System.ComponentModel.Category("Server and Database Info"), System.ComponentModel.DisplayName("Server Name")]
		[XmlIgnore]
		public string ServerName 
		{
			get
			{
				return ContainerDatabaseStore?.ConnectionProperties.DataSource ?? string.Empty;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public ContainerDatabaseStore ContainerDatabaseStore 
		{
			get
			{
				return Store as ContainerDatabaseStore;
			}
		}
		#endregion

		#region Members		
		private int repoCredentialsUpdateCount;
		#endregion

		#region Methods
		public override void Remove()
		{
			// After base removal, the child items are cleared and then the store itself is
			// removed.
			base.Remove();

			Items.Clear(true);
			ContainerDatabaseStore?.Remove();
		}

		public override void Encrypt(PeltaVik.Security.Cryptography.EncryptionType encryptionType, string password)
		{
		}

		public override void Decrypt(string password)
		{
		}

		protected override ObjectBase CreateInstance()
		{
			return new StoredRepositoryEnvironments();
		}

        protected override void OnSaveError(PeltaVik.Stores.ErrorEventArgs e)
		{
			// Marks the state as an error and clears the children before base handling reports the
			// error.
			State = "error";
			Items.Clear(true);
			base.OnSaveError(e);
		}

		protected override bool ShouldResetStateOnItemAdded()
		{
			return false;
		}

		public void BeginRepoCredentialsUpdate()
		{
			// Interlocked keeps the count correct when brackets are opened from several threads.
			Interlocked.Increment(ref repoCredentialsUpdateCount);
		}

		public void EndRepoCredentialsUpdate()
		{
			// Reaching zero performs the save that was held back. An End without a matching Begin
			// drives the count negative, and no save happens until it returns to zero.
			if(Interlocked.Decrement(ref repoCredentialsUpdateCount) == 0)
				SaveRepoCredentials();
		}

		public void SaveRepoCredentials()
		{
			// Any open bracket skips the save here and leaves it to the final End.
			if(repoCredentialsUpdateCount == 0)
				ContainerSettings.Instance.Save();
		}
		#endregion
	}
}
