/*
 * Exposes the base store list for XML, naming StoreBase, FileStore and PackageFileStore as item
 * types it may hold.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Packages
{
  [Serializable]
  [XmlSerializerAssembly( "PeltaVik.Packages.XmlSerializers" )]
  public class PackageStoreManager: StoreManager
  {
    [XmlArrayItem( typeof( StoreBase ) )]
    [XmlArrayItem( typeof( FileStore ) )]
    [XmlArrayItem( typeof( PackageFileStore ) )]
    public override StoreBaseCollection Stores
    {
      get { return base.Stores; }
      set { base.Stores = value; }
    }
  }
}
