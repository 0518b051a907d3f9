/*
 * A store that keeps its object in memory as an XML string in Text instead of in a file or
 * database. InternalLoad deserializes Text into a StoredType instance, and InternalSave serializes
 * an object back into Text. Both log the elapsed time, and both log and rethrow failures. Because
 * the data is always in memory, the store always reports that it exists and is never out of date.
 */
using System;
using PeltaVik.Xml.Serialization;

namespace PeltaVik.Stores
{
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class StringStore : StoreBase
    {        
        public override string DisplayName
        {
            get{ return "Text Store"; }
        }

        public override bool Exists
        {
            get{ return true; }
        }

        public override bool IsOutOfDate
        {
            get{ return false; }
        }

        public virtual string Text
        {
            get{ return text; }
            set{ text = value; }
        }

        private string text = string.Empty;

        /// <summary>
        /// Passes a null StoreManager to the base, so the store starts without a manager.
        /// </summary>
        public StringStore() : base(null)
        {
        }

        public StringStore(StoreManager storeManager) : base(storeManager)
        {
        }

        public override void InitializeFrom(StoreBase source, bool preserveKeys) 
        {
            base.InitializeFrom(source, preserveKeys);
            // The cast throws if source is not a StringStore, so only stores of this type or
            // derived types can be copied.
            StringStore store = (StringStore)source;
            Text = store.Text;
        }

        public override void Reset()
        {
            base.Reset();
            ResetText();
        }

        public override bool ShouldSerialize()
        {
            // The store is written out if the base has something to save or Text is non-empty.
            return base.ShouldSerialize() ||
            ShouldSerializeText();
        }
        
        protected override StoredObjectBase InternalLoad()
        {
            StoredObjectBase storedObjectBase;
            long startTicks = HiResTimer.Ticks;
            try
            {
                // A null result from the `as` cast means the XML did not yield a StoredObjectBase.
                storedObjectBase = XmlSerializerEx.DeserializeFromString(this.Text, StoredType, true) as StoredObjectBase;
            }
            catch(Exception e)
            {
                Diagnostics.Lawg.Error(Log, e);
                throw;
            }
            finally
            {
                // Runs on failure too. For example, 0.04217 seconds is logged as "0.042".
                double elapsedSeconds = HiResTimer.Seconds(startTicks);
                Diagnostics.Lawg.Debug(Log, "Loaded 'Text Store' in {0:0.000} seconds.", elapsedSeconds);
            }
            return storedObjectBase;
        }

        protected override bool InternalSave(StoredObjectBase storedObjectBase)
        {
            bool result = false;
            long startTicks = HiResTimer.Ticks;
            try
            {
                // Text is replaced only if serialization succeeds, and any exception is rethrown,
                // so this method never returns false.
                Text = XmlSerializerEx.SerializeToString(storedObjectBase, StoredType);
                result = true;
            }
            catch(Exception e)
            {
                Diagnostics.Lawg.Error(Log, e);
                throw;
            }
            finally
            {
                double elapsedSeconds = HiResTimer.Seconds(startTicks);
                Diagnostics.Lawg.Debug(Log, "Saved 'Text Store' in {0:0.000} seconds.", elapsedSeconds);
            }
            return result;
        }
    
        public virtual void ResetText()
        {
            Text = string.Empty;
        }

        public virtual bool ShouldSerializeText()
        {
            return !string.IsNullOrEmpty(Text);
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
