/*
 * Manages the stores that hold containers and environments. The Stores override adds XmlArrayItem
 * attributes so the XML serializer can write and read each listed store subtype. It offers two
 * queries: whether any store currently holds an environment, and finding an environment by a
 * store-and-name path, loading and decrypting the store as needed.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Containers
{
    [Serializable()]
    [XmlSerializerAssemblyAttribute("PeltaVik.Containers.XmlSerializers")]
    public class ContainerStoreManager : StoreManager
    {
        #region " Public Properties "

        [XmlArrayItemAttribute(typeof(StoreBase))]
        [XmlArrayItemAttribute(typeof(FileStore))]
        [XmlArrayItemAttribute(typeof(DatabaseStore))]
        [XmlArrayItemAttribute(typeof(ContainerFileStore))]
        [XmlArrayItemAttribute(typeof(ContainerAppDataFileStore))]
        [XmlArrayItemAttribute(typeof(ContainerDatabaseStore))]
        public override StoreBaseCollection Stores
        {
            get
            {
                return base.Stores;
            }
            set
            {
                base.Stores = value;
            }
        }

        #endregion

        #region " Public Functions "

        /// <summary>
        /// Only stores that already have a stored object are inspected, and none are loaded here,
        /// so environments in stores that were never loaded are not counted.
        /// </summary>
        public bool ContainsEnvironments()
        {
            return Stores.Cast<StoreBase>()
                .Where((sb) => null != sb.StoredObjectBase)
                .Select((sb) => sb.StoredObjectBase.FindItem(typeof(Environment)))
                .OfType<Environment>()
                .Any();
        }

        /// <summary>
        /// Splits the path at its last backslash. For "{Shared}\Prod", the store is "{Shared}",
        /// stripped to "Shared", and the name is "Prod". For "Prod" alone, the store defaults to
        /// "My Environments". A store of exactly "{}" is not stripped, because it needs more than
        /// two characters. Stores and names match case-insensitively. The search goes on across all
        /// stores, so a later store with the same display name and a match replaces an earlier
        /// result.
        /// </summary>
        public Environment GetEnvironment(string environmentPath)
        {
            Environment environment = null;

            if (Stores.Count != 0)
            {
                string storeName = string.Empty;
                string envName = environmentPath;

                var slashIndex = environmentPath.LastIndexOf('\\');

                if (-1 != slashIndex)
                {
                    storeName = environmentPath.Substring(0, slashIndex);

                    envName = environmentPath.Substring(slashIndex + 1);
                }

                if (storeName.Length == 0)
                {
                    storeName = "My Environments";
                }
                else if (storeName.Length > 2 && '{' == storeName[0] && '}' == storeName[storeName.Length - 1])
                {
                    storeName = storeName.Substring(1, storeName.Length - 2);
                }

                foreach (var sb in Stores)
                {
                    if (sb != null
                        && 0 == string.Compare(sb.DisplayName, storeName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (null == sb.StoredObjectBase
                            || !sb.StoredObjectBase.IsLoaded)
                        {
                            // A matching store is loaded on demand, so this call can trigger I/O
                            // when an unloaded store is named.
                            sb.Load();
                        }

                        var storedEnvironments = sb.StoredObjectBase as StoredEnvironments;

                        if (null != storedEnvironments)
                        {
                            if (storedEnvironments.AreItemsEncrypted)
                            {
                                // Encrypted items are decrypted with an empty string before the
                                // names are compared.
                                storedEnvironments.Decrypt(string.Empty);
                            }

                            foreach (var item in storedEnvironments.Items)
                            {
                                if (0 == string.Compare(item.Name, envName, StringComparison.OrdinalIgnoreCase))
                                {
                                    environment = item as Environment;

                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return environment;
        }

        #endregion
    }
}
