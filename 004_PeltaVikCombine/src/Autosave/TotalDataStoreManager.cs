/*
 * Acts as a store manager whose Stores list declares every store subtype, including
 * TotalDataFileStore, that XML serialization may meet.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.ObjectBrowser;
using PeltaVik.Stores;

namespace PeltaVik.Combine.Autosave
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
	public class TotalDataStoreManager : StoreManager
	{
		/// <summary>
		/// These overrides only forward to the base; they exist to carry these XmlArrayItem
		/// attributes.
		/// </summary>
		[XmlArray]
		[XmlArrayItem(typeof(StoreBase))]
		[XmlArrayItem(typeof(FileStore))]
		[XmlArrayItem(typeof(DatabaseStore))]
		[XmlArrayItem(typeof(PeltaVik.Containers.ContainerFileStore))]
		[XmlArrayItem(typeof(PeltaVik.Containers.ContainerDatabaseStore))]
		[XmlArrayItem(typeof(PeltaVik.Containers.ContainerAppDataFileStore))]
		[XmlArrayItem(typeof(TotalDataFileStore))]
		public override StoreBaseCollection Stores
		{
			get { return base.Stores; }
			set { base.Stores = value; }
		}

		public TotalDataStoreManager()
		{
		}
	}
}
