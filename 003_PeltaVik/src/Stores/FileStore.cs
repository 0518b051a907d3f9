using System;
using System.IO;
using System.Xml.Serialization;
using log4net;
using PeltaVik.Xml.Serialization;
using PeltaVik.Diagnostics;

namespace PeltaVik.Stores
{
    /// <summary>Resource store supported by a file.</summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class FileStore : StoreBase
    {
        private string fileName = String.Empty;
        private DateTime lastModifiedTime = DateTime.MinValue;

        /// <summary>
        /// One logger for all FileStore instances, named after the declaring type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>Default constructor.</summary>
        public FileStore()
            : base(null)
        {
        }

        /// <summary>Constructor.</summary>
        public FileStore(StoreManager storeManager)
            : base(storeManager)
        {
        }

        /// <summary>Human-readable name of this store.</summary>
        public override string DisplayName
        {
            get
            {
                if (FileName.Length == 0)
                    return "Unknown File";
                else
                    return Path.GetFileName(FileName);
            }
        }

        /// <summary>Determines whether the file exists.</summary>
        public override bool Exists
        {
            get { return File.Exists(FileName); }
        }

        /// <summary>Determines whether the contents of this store are out of sync with the backing store.</summary>
        public override bool IsOutOfDate
        {
            // Any difference counts as out of date, including the file being deleted (current
            // becomes MinValue) or the file never being loaded (last is MinValue).
            get { return (LastModifiedTime != CurrentModifiedTime); }
        }

        /// <summary>Path to the last known file name.</summary>
        public virtual string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>Current modified time of the file.</summary>
        ///
        /// <remarks>
        /// This value is used to verify whether the file has been modified since
        /// the last known change (e.g. the file has been changed by another process).
        ///</remarks>
        [XmlIgnore]
        public DateTime CurrentModifiedTime
        {
            get
            {
                // A missing file maps to MinValue, the same as the reset value of
                // LastModifiedTime, so a store that was never loaded and has no file does not show
                // as out of date.
                if (!File.Exists(FileName))
                    return DateTime.MinValue;
                else
                    return File.GetLastWriteTime(FileName);
            }
        }

        /// <summary>Last known file modified time recorded.</summary>
        ///
        /// <remarks>
        /// This value is used to correlate to the file modified time at the time
        /// the file was loaded, or when it was last saved.
        ///
        /// This value is used to verify whether the file has been modified since
        /// the last known change (e.g. the file has been changed by another process).
        ///</remarks>
        [XmlIgnore]
        public DateTime LastModifiedTime
        {
            get { return lastModifiedTime; }
            set { lastModifiedTime = value; }
        }

        /// <summary>Initializes this object by replicating the settings from another existing object.</summary>
        /// <param name="source">The source object.</param>
        /// <param name="preserveKeys">True to preserve keys from <paramref name="source"/>; False to generate new keys.</param>
        public override void InitializeFrom(StoreBase source, bool preserveKeys)
        {
            base.InitializeFrom(source, preserveKeys);

            // A hard cast: passing a source that is not a FileStore throws InvalidCastException,
            // and that happens after the base copy has already run.
            FileStore fileSource = (FileStore)source;
            FileName = fileSource.FileName;
            LastModifiedTime = fileSource.LastModifiedTime;
        }

        /// <summary>Loads the contents of this store and records the file modified time.</summary>
        public override void Load()
        {
            base.Load();
            // The timestamp is taken after a successful load. If base.Load throws,
            // LastModifiedTime keeps its earlier value, so IsOutOfDate still reflects the last
            // good sync.
            LastModifiedTime = CurrentModifiedTime;
        }

        /// <summary>Resets that data associated with this store.</summary>
        /// <remarks>
        /// <para>
        /// This method initializes all settings to their declared defaults.
        /// </para>
        /// </remarks>
        public override void Reset()
        {
            base.Reset();
            ResetFileName();
            ResetLastModifiedTime();
        }

        /// <summary>Saves this store and records the file modified time.</summary>
        /// <returns>True if the save was a success, False otherwise.</returns>
        public override bool Save()
        {
            if (base.Save())
            {
                // The time is recorded only after a successful save, so the store's own write is
                // not later mistaken for a change made by another process.
                LastModifiedTime = CurrentModifiedTime;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>Determines if this object has any values that should be serialized.</summary>
        /// <returns>True if this object should be serialized; false otherwise.</returns>
        public override bool ShouldSerialize()
        {
            return base.ShouldSerialize() || ShouldSerializeFileName() || ShouldSerializeLastModifiedTime();
        }

        /// <summary>Internally loads the contents from the specified store.</summary>
        /// <returns>Base of the loaded object.</returns>
        protected override StoredObjectBase InternalLoad()
        {
            StoredObjectBase storedObjectBase = null;

            // A missing file is not an error: the method returns null and the caller's
            // StoredObjectBase becomes null.
            if (File.Exists(FileName))
            {
                long time = HiResTimer.Ticks;
                try
                {
                    // The 'as' cast turns a deserialized object of an unrelated type into null
                    // instead of throwing.
                    storedObjectBase = XmlSerializerEx.Deserialize(FileName, StoredType) as StoredObjectBase;
                }
                catch (Exception e)
                {
                    Lawg.Error(Log, e);
                    // The exception is logged and then rethrown so StoreBase.Load can mark the
                    // object as errored. The timing line in finally is written on failure too.
                    throw;
                }
                finally
                {
                    Lawg.Debug(Log, "Loaded '{0}' in {1:0.000} seconds.", Path.GetFileName(FileName),
                               HiResTimer.Seconds(time));
                }
            }

            return storedObjectBase;
        }

        /// <summary>Internally saves the specified base object to this store.</summary>
        /// <param name="storedObjectBase">The object to save.</param>
        /// <returns>True if the save was a success, False otherwise.</returns>
        protected override bool InternalSave(StoredObjectBase storedObjectBase)
        {
            bool success;

            long time = HiResTimer.Ticks;
            try
            {
                // Any serializer failure is logged and rethrown, so in practice this method only
                // returns true.
                XmlSerializerEx.Serialize(FileName, storedObjectBase, StoredType);
                success = true;

                Lawg.Debug(Log, "Saved '{0}' in {1:0.000} seconds.", Path.GetFileName(FileName),
                           HiResTimer.Seconds(time));
            }
            catch (Exception e)
            {
                Lawg.Error(Log, e);
                throw;
            }

            return success;
        }

        /// <summary>Resets <see cref="FileName"/> to its declared default value.</summary>
        public virtual void ResetFileName()
        {
            FileName = String.Empty;
        }

        /// <summary>Determines if the <see cref="FileName"/> property value differs from its declared default value.</summary>
        public virtual bool ShouldSerializeFileName()
        {
            return (FileName.Length != 0);
        }

        /// <summary>Resets <see cref="LastModifiedTime"/> to its declared default value.</summary>
        public void ResetLastModifiedTime()
        {
            LastModifiedTime = DateTime.MinValue;
        }

        /// <summary>Determines if the <see cref="LastModifiedTime"/> property value differs from its declared default value.</summary>
        public bool ShouldSerializeLastModifiedTime()
        {
            return (DateTime.MinValue != LastModifiedTime);
        }
    }
}
