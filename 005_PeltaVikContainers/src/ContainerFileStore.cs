using System;
using System.IO;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Containers
{
	/// <summary>
	/// File store for environments.
	/// </summary>
	[Serializable()]
	[XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	public class ContainerFileStore : FileStore
	{
		/// <summary>
		/// Creates a new instance of an ContainerFileStore.
		/// </summary>
		public ContainerFileStore() {}

		/// <summary>
		/// Creates a new instance of an ContainerFileStore.
		/// </summary>
		/// <param name="storeManager">The store manager.</param>
		public ContainerFileStore(StoreManager storeManager)
			: base( storeManager )
		{
		}

		/// <summary>
		/// The type stored.
		/// </summary>
		[XmlIgnore]
		public override Type StoredType => typeof(StoredEnvironments);
	}
}
