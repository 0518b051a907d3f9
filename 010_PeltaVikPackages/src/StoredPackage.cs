using System;
using System.Xml.Serialization;

using PeltaVik.Containers;
using PeltaVik.Stores;

namespace PeltaVik.Packages
{
    /// <summary>Represents a database object that contains Packages.</summary>
    [
    Serializable,
    XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers"),
    ]
    public class StoredPackage : StoredObjectBase
    {
        /// <summary>Returns a list of all valid child types for this stored object.</summary>
        /// <returns>A list of all valid child types for this stored object.</returns>
        public override Type[] GetValidChildTypes()
        {
            // This returns a shared static array and not a copy. Callers must not change its
            // contents.
            return StoredPackage.ValidChildTypes;
        }

        /// <summary>
        /// Only Package may be placed under a stored package. Any other child type is not listed as
        /// valid.
        /// </summary>
        private static readonly Type[] ValidChildTypes = new Type[] { typeof(Package) };
    }
}
