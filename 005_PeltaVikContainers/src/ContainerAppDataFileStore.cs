using System;
using System.IO;
using PeltaVik.Configuration;
using PeltaVik.Stores;
using System.Xml.Serialization;

namespace PeltaVik.Containers
{
	/// <summary>
	/// Store for application data.
	/// </summary>
	[Serializable()]
	[XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	public class ContainerAppDataFileStore : FileStore
	{
		/// <summary>
		/// Creates a new instance of an ContainerAppDataFileStore.
		/// </summary>
		public ContainerAppDataFileStore() : this(null) { }

		/// <summary>
		/// Creates a new instance of an ContainerAppDataFileStore.
		/// </summary>
		/// <param name="storeManager">The store manager.</param>
		public ContainerAppDataFileStore(StoreManager storeManager)
			: base( storeManager )
		{
			// The empty stored object is created up front, so the store holds data even before
			// Load runs.
			StoredObjectBase = CreateEmptyStoredObjectBase();
		}

		/// <summary>
		/// Returns a new stored object base.
		/// </summary>
		/// <returns>StoredObjectsBase.</returns>
		public override StoredObjectBase CreateEmptyStoredObjectBase()
		{
			return new StoredEnvironments();
		}

		/// <summary>
		/// Loads the file.
		/// </summary>
		public override void Load()
		{
			if ( !Exists )
			{
				// A missing file gives an empty environment list instead of a load error.
				StoredObjectBase = CreateEmptyStoredObjectBase();
				return;
			}
			base.Load();
		}

		/// <summary>
		/// The name of the store. 
		/// </summary>
		public override string DisplayName => "My Environments";

		/// <summary>
		/// Overridden so that the file name is never serialized.
		/// </summary>
		public override bool ShouldSerializeFileName()
		{
			// The path is always built from the settings directory, so writing it out would add
			// nothing.
			return false;
		}

		/// <summary>
		/// Resets the file name to empty.
		/// </summary>
		public override void ResetFileName() { }

		/// <summary>
		/// The file name.
		/// </summary>
		public override string FileName
		{
			get
			{
				// The file lives at a fixed name under the settings directory, and the empty
				// setter ignores any value assigned.
				return Path.Combine(SettingsDirectory.SettingsPath, "MyEnvironments.xml");
			}
			set { }
		}

		/// <summary>
		/// The type stored.
		/// </summary>
		[XmlIgnore]
		public override Type StoredType => typeof(StoredEnvironments);
	}
}
