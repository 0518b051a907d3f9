/*
 * Acts as a file store that declares TotalData as the type it reads and writes; the constructor
 * that takes a StoreManager links it to that manager.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Combine.Autosave
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
	public class TotalDataFileStore : FileStore
	{
		[XmlIgnore]
		public override Type StoredType
		{
			get
			{
				return typeof (TotalData);
			}
		}

		public TotalDataFileStore()
		{
		}

		public TotalDataFileStore(StoreManager storeManager) : base(storeManager)
		{
		}
	}
}
