/*
 * Narrows the general store manager for XML, so its Stores list can be saved and read back with
 * the snippet file store among the element types the serializer accepts. The XmlArrayItem
 * attributes name the store types that may appear in the list; the property itself passes straight
 * through to the base.
 */
using System;
using System.Xml.Serialization;
using PeltaVik;
using PeltaVik.Stores;

namespace PeltaVik.Snippets
{
    [Serializable]
    [XmlSerializerAssembly( "PeltaVik.Snippets.XmlSerializers" )]
    public class SnippetStoreManager : StoreManager
    {
        #region Properties
        #region StoreBaseCollection

        [XmlArrayItem( typeof( StoreBase ) )]
        [XmlArrayItem( typeof( FileStore ) )]
        [XmlArrayItem( typeof( SnippetAppDataFileStore ) )]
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
        #endregion
    }
}
