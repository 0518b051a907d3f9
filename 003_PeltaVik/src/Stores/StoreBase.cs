using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik.Threading.SimpleThreadPool;
using PeltaVik.Xml;

namespace PeltaVik.Stores
{
    /// <summary>Base class used for source stores.</summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public abstract class StoreBase
    {
        /// <summary>Raised when this store has finished loading.</summary>
        [field: NonSerialized]
        public event EventHandler<EventArgs> LoadFinished;

        /// <summary>
        /// A single worker thread means that asynchronous loads of the same store run one after
        /// another instead of overlapping.
        /// </summary>
        [NonSerialized]
        private readonly SimpleThreadPool threadPool = new SimpleThreadPool(1);

        [NonSerialized]
        private Exception endLoadException;

        [NonSerialized]
        private bool ignoreLoadException;

        [NonSerialized]
        private StoredObjectBase storedObjectBase;

        /// <summary>Store manager controlling this store.</summary>
        [XmlIgnore]
        protected StoreManager storeManager;

        /// <summary>Store can be checked if it has an saveable item or not.</summary>
        /// <remarks>
        /// <para>
        /// Some stores, such as <see cref="DatabaseStore"/> cannot be saved to and so they
        /// will always return <see cref="CanSave" /> false.
        /// </para>
        /// </remarks>
        public virtual bool CanSave
        {
            get { return true; }
        }

        /// <summary>Determines whether a specific store resource exists.</summary>
        [Browsable(false)]
        public virtual bool Exists
        {
            get { return false; }
        }

        /// <summary>Determines whether the contents of this store are out of sync with the backing store.</summary>
        /// <returns>False, in all cases.</returns>
        [Browsable(false)]
        public virtual bool IsOutOfDate
        {
            get { return false; }
        }

        /// <summary>Human-readable name of this store.</summary>
        [Browsable(false)]
        public abstract string DisplayName { get; }

        /// <summary>Expected type of the object this store represents.</summary>
        [Browsable(false), XmlIgnore]
        public virtual Type StoredType
        {
            get { return typeof (StoredObjectBase); }
        }

        /// <summary>Determines if a store load operation is in progress.</summary>
        [Browsable(false), XmlIgnore]
        public bool IsLoading { get; protected set; }

        /// <summary>Object last loaded from this store.</summary>
        [Browsable(false), XmlIgnore]
        public StoredObjectBase StoredObjectBase
        {
            get { return storedObjectBase; }
            set
            {
                // The old object is detached before the new one is attached, so no stored object
                // is left pointing back at this store after it is replaced.
                if (null != storedObjectBase)
                    storedObjectBase.SetStore(null, this);

                storedObjectBase = value;

                if (null != storedObjectBase)
                    storedObjectBase.SetStore(this, this);
            }
        }

        protected SimpleThreadPool ThreadPool
        {
            get { return threadPool; }
        }

        /// <summary>Default Constructor.</summary>
        protected StoreBase(StoreManager storeManager = null)
        {
            this.storeManager = storeManager;
        }

        /// <summary>Begins loading the contents of this store.</summary>
        /// <param name="asynchronous"> True to load asynchronously, False otherwise.</param>
        public virtual void BeginLoad(bool asynchronous)
        {
            BeginLoad(asynchronous, false);
        }

        /// <summary>Begins loading the contents of this store.</summary>
        /// <param name="asynchronous"> True to load asynchronously, False otherwise.</param>
        /// <param name="ignoreLoadException">True to ignore any load exceptions, False otherwise.</param>
        public virtual void BeginLoad(bool asynchronous, bool ignoreLoadException)
        {
            // The error and the ignore flag are reset on every begin, so EndLoad only reports a
            // failure from the most recent load.
            endLoadException = null;
            this.ignoreLoadException = ignoreLoadException;

            IsLoading = true;

            if (null == StoredObjectBase)
                StoredObjectBase = CreateEmptyStoredObjectBase();

            // Listeners see the object marked as loading and emptied before the worker starts,
            // both for synchronous and asynchronous loads.
            StoredObjectBase.IsLoading = true;
            StoredObjectBase.Items.Clear(true);

            // In asynchronous mode this call returns at once. Callers wait for LoadFinished and
            // then call EndLoad to pick up any exception.
            if (asynchronous)
                threadPool.QueueUserWorkItem(Load, null);
            else
                Load(null);
        }

        /// <summary>This clone method is useful for replicating the contents of this store.</summary>
        /// <param name="preserveKeys">True to preserve all unique keys in clone, False otherwise.</param>
        /// <returns>An object that is a clone of this instance.</returns>
        public virtual object Clone(bool preserveKeys)
        {
            //  we use the Activator here so that we don't have to override the method in every derived class;
            //  we assume that the derived class implements a default constructor
            var srce = (StoreBase) Activator.CreateInstance(GetType());
            srce.InitializeFrom(this, preserveKeys);
            return srce;
        }

        /// <summary>Creates a new <see cref="StoredObjectBase"/> object.</summary>
        public virtual StoredObjectBase CreateEmptyStoredObjectBase()
        {
            return new StoredObjectBase();
        }

        /// <summary>Ends loading the contents of this store.</summary>
        public virtual void EndLoad()
        {
            // The error is read and cleared before it is thrown, so a second EndLoad call does not
            // throw the same exception again.
            Exception exception = endLoadException;
            endLoadException = null;
            IsLoading = false;

            if (exception != null && !ignoreLoadException)
                throw exception;
        }

        /// <summary>Initializes this object by replicating the settings from another existing object.</summary>
        /// <param name="source">The source object.</param>
        /// <param name="preserveKeys">True to preserve keys from <paramref name="source"/>; False to generate new keys.</param>
        public virtual void InitializeFrom(StoreBase source, bool preserveKeys)
        {
            // Throws NullReferenceException if the source has no stored object yet.
            StoredObjectBase = source.StoredObjectBase.Clone(true, preserveKeys) as StoredObjectBase;
            storeManager = source.storeManager;
        }

        /// <summary>Loads the contents of this store.</summary>
        public virtual void Load()
        {
            try
            {
                // If InternalLoad returns null, the stored object becomes null; BeginLoad and the
                // error path below recreate an empty one when needed.
                StoredObjectBase = InternalLoad();
            }
            catch (Exception)
            {
                // On failure an empty object is left in the error state, not as a half-loaded one,
                // and the exception still reaches the caller.
                if (null == StoredObjectBase)
                    StoredObjectBase = CreateEmptyStoredObjectBase();

                StoredObjectBase.IsLoading = false;
                StoredObjectBase.Items.Clear(true);
                StoredObjectBase.State = "error";

                throw;
            }
        }

        /// <summary>Resets that data associated with this store.</summary>
        /// <remarks>
        /// <para>
        /// This method initializes all settings to their declared defaults.
        /// </para>
        /// </remarks>
        public virtual void Reset()
        {
            ResetStoredObjectBase();
        }

        /// <summary>Saves this store.</summary>
        /// <returns>True if the save was a success, False otherwise.</returns>
        public virtual bool Save()
        {
            // With no stored object, Save returns false without calling InternalSave.
            return (null != StoredObjectBase && InternalSave(StoredObjectBase));
        }

        /// <summary>Determines if this object has any values that should be serialized.</summary>
        /// <returns>True if this object should be serialized; false otherwise.</returns>
        public virtual bool ShouldSerialize()
        {
            return ShouldSerializeStoredObjectBase();
        }

        /// <summary>Internally loads the contents from the store.</summary>
        /// <returns>Base of the loaded object.</returns>
        protected abstract StoredObjectBase InternalLoad();

        /// <summary>Internally saves the specified base object to this store.</summary>
        /// <param name="storedObjectBase">The object to save.</param>
        /// <returns>True if the save was a success, False otherwise.</returns>
        protected abstract bool InternalSave(StoredObjectBase storedObjectBase);

        protected internal virtual void SetManager(StoreManager storeManager)
        {
            this.storeManager = storeManager;
        }

        /// <summary>The Store Thread function.</summary>
        protected virtual void Load(object state)
        {
            try
            {
                Load();
            }
            catch (Exception exception)
            {
                // The exception is kept instead of thrown, since on a worker thread nothing would
                // catch it. EndLoad rethrows it later.
                endLoadException = exception;
            }
            finally
            {
                // LoadFinished is raised whether the load succeeded or failed.
                OnLoadFinished();
            }
        }

        /// <summary>Raises the <see cref="LoadFinished" /> event.</summary>
        protected virtual void OnLoadFinished()
        {
            OnLoadFinished(EventArgs.Empty);
        }

        /// <summary>Raises the <see cref="LoadFinished" /> event.</summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnLoadFinished(EventArgs e)
        {
            EventHandler<EventArgs> loadFinishedEvent = LoadFinished;
            if (loadFinishedEvent != null)
            {
                // Each handler is called on its own. Handlers whose target is a control that needs
                // marshaling are invoked on its thread. Exceptions from any handler are swallowed
                // so the remaining handlers still run.
                foreach (EventHandler<EventArgs> handler in loadFinishedEvent.GetInvocationList())
                {
                    var syncInvoke = handler.Target as ISynchronizeInvoke;
                    try
                    {
                        if (syncInvoke != null && syncInvoke.InvokeRequired)
                            syncInvoke.Invoke(handler, new object[] {this, e});
                        else
                            handler(this, e);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>Resets <see cref="StoredObjectBase"/> to its declared default value.</summary>
        public void ResetStoredObjectBase()
        {
            if (null != StoredObjectBase)
                StoredObjectBase.Reset();
            else
                StoredObjectBase = new StoredObjectBase();
        }

        /// <summary>Determines if the <see cref="StoredObjectBase"/> property is null or if <see cref="StoredObjectBase.ShouldSerialize"/> is true.</summary>
        public bool ShouldSerializeStoredObjectBase()
        {
            // A null object counts as serializable, so ShouldSerialize is true for a store that
            // has never been loaded.
            return (null == StoredObjectBase || StoredObjectBase.ShouldSerialize());
        }
    }
}
