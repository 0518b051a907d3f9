/*
 * An abstract, XML-persisted owner of a collection of stores. Load and Save read and write the
 * whole manager to a file path, logging and rethrowing any failure. Assigning Stores links the
 * collection back to this manager through SetManager. Subclasses or stores call OnStoreAdded and
 * OnStoreRemoved to notify listeners.
 */
using System;
using PeltaVik.Diagnostics;
using PeltaVik.Xml.Serialization;
using XmlArrayItemAttribute=System.Xml.Serialization.XmlArrayItemAttribute;
using XmlSerializerAssemblyAttribute=System.Xml.Serialization.XmlSerializerAssemblyAttribute;


namespace PeltaVik.Stores
{
    [
    Serializable,
    XmlSerializerAssembly("PeltaVik.XmlSerializers")
    ]
    public abstract class StoreManager 
    {
        /// <summary>
        /// Handlers are kept out of binary serialization by marking the compiler-generated backing
        /// field.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<EventArgs> StoreAdded;

        [field: NonSerialized]
        public event EventHandler<EventArgs> StoreRemoved;

        /// <summary>
        /// Lists the element types the XML serializer may meet inside the Stores array.
        /// </summary>
        [
        XmlArrayItem(typeof(StoreBase)),
        XmlArrayItem(typeof(FileStore)),
        XmlArrayItem(typeof(DatabaseStore))
        ]
        public virtual StoreBaseCollection Stores
        {
            get
            {
                // Going through the setter means a lazily created collection is also linked to
                // this manager, so the getter never returns null.
                if(null == stores) Stores = new StoreBaseCollection();
                return stores;
            }
            set
            {
                // The old collection is detached first, so it no longer points at this manager
                // once it is replaced.
                if(null != stores) stores.SetManager(null);
                stores = value;
                if(null != stores) stores.SetManager(this);
            }
        }

        private StoreBaseCollection stores;

        public static StoreManager Load(string fullPath)
        {
            // Deserializes using the base type. Load(fullPath, type) lets a caller name a concrete
            // subclass.
            return Load(fullPath, typeof(StoreManager));
        }

        public static StoreManager Load(string fullPath, Type type)
        {
            StoreManager result;
            try
            {
                result = (StoreManager)XmlSerializerEx.Deserialize(fullPath, type, null);
            }
            catch(Exception e)
            {
                Lawg.Error(Log, e);
                throw;
            }
            return result;
        }

        public virtual void Reset()
        {
            ResetStores();
        }

        public virtual void Save(string fullPath)
        {            
            try
            {
                XmlSerializerEx.Serialize(fullPath, this, null, null);
            }
            catch(Exception e)
            {
                Lawg.Error(Log, e);
                throw;
            }
        }

        public virtual bool ShouldSerialize()
        {
            return ShouldSerializeStores();
        }

        public virtual void OnStoreAdded()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            EventHandler<EventArgs> localStoreAdded = StoreAdded;
            localStoreAdded?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnStoreRemoved()
        {
            EventHandler<EventArgs> localStoreRemoved = StoreRemoved;
            localStoreRemoved?.Invoke(this, EventArgs.Empty);
        }

        public void ResetStores()
        {
            // Clearing in place keeps the existing collection and its link to this manager.
            if(null != Stores) Stores.Clear();
            else Stores = new StoreBaseCollection();
        }

        public bool ShouldSerializeStores()
        {
            // True only when at least one store is present; an empty collection is omitted from
            // the XML.
            return 0 != Stores?.Count;
        }

        protected StoreManager()
        {
        }
    
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
