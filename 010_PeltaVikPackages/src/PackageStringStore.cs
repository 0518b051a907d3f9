using System;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Packages
{
  /// <summary>
  /// Text-based store whose stored objects are StoredPackage. The constructor sets StoredObjectBase
  /// to a new, empty StoredPackage.
  /// </summary>
  [Serializable]
  [XmlSerializerAssembly( "PeltaVik.Packages.XmlSerializers" )]
  public class PackageStringStore: StringStore
  {
    /// <summary>
    /// Fixed by the class, so it is never serialized.
    /// </summary>
    [XmlIgnore]
    public override Type StoredType { get { return typeof( StoredPackage ); } }

    /// <summary>
    /// Initializes a new instance of the PackageStringStore class.
    /// </summary>
    public PackageStringStore() : this( null ) { }

    /// <summary>
    /// Initializes a new instance of the PackageStringStore class.
    /// </summary>
    /// <param name="storeManager">Contains information pertaining to global stores.</param>
    public PackageStringStore( StoreManager storeManager ) : base( storeManager ) { StoredObjectBase = new StoredPackage(); }
  }
}
