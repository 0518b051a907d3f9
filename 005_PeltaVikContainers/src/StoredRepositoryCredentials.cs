/*
 * Groups the StoredCredentials entries kept for one server and database pair. GetStoredCredentials
 * returns the first non-null entry whose DatabaseID and ParentType both match, or null when none
 * does. Clone creates the runtime type and copies through InitializeFrom, which builds a new list
 * holding a clone of each entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace PeltaVik.Containers 
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	public class StoredRepositoryCredentials : ICloneable<StoredRepositoryCredentials>, ICloneable
    {
        #region Properties
        [DefaultValue("")]
        public string DatabaseName { get; set; } = string.Empty;

        [DefaultValue("")]
        public string ServerName { get; set; } = string.Empty;

        public List<StoredCredentials> Items { get; set; } = new List<StoredCredentials>();
        #endregion

        #region Construction
        public StoredRepositoryCredentials()
        {
        }
        #endregion

		#region ICloneable Members
		object ICloneable.Clone() 
		{
			return Clone();
		}

		/// <summary>When implemented by a derived class, creates a new object that is a copy of the current instance.</summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public StoredRepositoryCredentials Clone() 
		{
			StoredRepositoryCredentials clone = (StoredRepositoryCredentials) Activator.CreateInstance(GetType());
			clone.InitializeFrom(this);
			return clone;
		}
		#endregion

		#region Public Methods
        public virtual void InitializeFrom(StoredRepositoryCredentials source)
		{
			DatabaseName = source.DatabaseName;
			ServerName = source.ServerName;
			Items = source.Items.Select(item => item.Clone()).ToList();
        }

		public StoredCredentials GetStoredCredentials(int databaseID, CredentialParentType parentType)
		{
			// With duplicate id and type pairs, the first entry in list order wins.
			return Items.FirstOrDefault(item => item != null && databaseID == item.DatabaseID && parentType == item.ParentType);
		}

		/// <summary>
		/// An overload, not an override of object.Equals; both names compare ordinally ignoring
		/// case, so "SRV1" and "Db" match "srv1" and "DB".
		/// </summary>
		public bool Equals(string serverName, string databaseName)
		{
			return
				string.Equals(ServerName, serverName, System.StringComparison.OrdinalIgnoreCase) &&
				string.Equals(DatabaseName, databaseName, System.StringComparison.OrdinalIgnoreCase);
        }
		#endregion
	}
}
