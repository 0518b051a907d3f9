/*
 * Adds to ObjectBase the link to the store that loads and saves an object, plus load and save
 * error events. The object is always a root: SetParent accepts only null. Loading state and the
 * store reference are marked NonSerialized and XmlIgnore, so they are runtime-only and are not
 * persisted.
 */
using System;
using Browsable=System.ComponentModel.BrowsableAttribute;
using XmlIgnoreAttribute=System.Xml.Serialization.XmlIgnoreAttribute;
using XmlSerializerAssemblyAttribute=System.Xml.Serialization.XmlSerializerAssemblyAttribute;

namespace PeltaVik.Stores
{
    [
    Serializable,
    XmlSerializerAssembly("PeltaVik.XmlSerializers")
    ]
    public class StoredObjectBase : ObjectBase 
    {
        [field: NonSerialized]
        public event EventHandler<ErrorEventArgs> LoadError;

        [field: NonSerialized]
        public event EventHandler<ErrorEventArgs> SaveError;

        [
        Browsable(false),
        XmlIgnore
        ]
        public override string DisplayName 
        {
            get 
            { 
                // A loading object shows as, for example, "Report (loading...)" for a Name of
                // "Report".
                if(IsLoading) return Name + " (loading...)";
                return Name; 
            }
        }

        [
        Browsable(false),
        XmlIgnore
        ]
        public bool IsLoaded 
        { 
            // The state check ignores case, so "Normal" counts as loaded, but only while no load
            // is in progress.
            get{ return String.Equals(State, "normal", StringComparison.OrdinalIgnoreCase) && !IsLoading;}
        }

        [
        Browsable(false),
        XmlIgnore
        ]
        public bool IsLoading
        {
            get{ return isLoading; }
            set{ isLoading = value; }
        }

        [
        NonSerialized]
        private bool isLoading = false;

        [
        Browsable(false),
        XmlIgnore
        ]
        public StoreBase Store
        {
            get{ return store; }
            protected set{ store = value; }
        }

        [
        NonSerialized]
        private StoreBase store = null;

        public sealed override void SetParent(ObjectBase parent) 
        {
            // A null parent is accepted and does nothing, so the object stays a root.
            if(null != parent) throw new System.ArgumentException("An StoredObjectBase cannot have a parent");
        }
    
        protected override void OnItemAdded(ItemAffectedEventArgs e)
        {
            // Adding an item clears an "error" state back to "normal". This comparison is
            // case-sensitive, unlike IsLoaded, and subclasses can turn it off through
            // ShouldResetStateOnItemAdded.
            if(ShouldResetStateOnItemAdded() && "error" == State) State = "normal";
            base.OnItemAdded (e);
        }

        public virtual void Save()
        {
            // With no store attached, Save does nothing.
            if(null != Store) Store.Save();
        }

        public virtual void SetStore(StoreBase store, StoreBase setter)
        {
            // A store can be assigned only when none is set or when the current store makes the
            // change. For example, if store A owns the object, a call from store B is ignored,
            // while A can pass it to B or to null.
            if ((null == Store) || (ReferenceEquals(setter, Store))) Store = store;
        }

        public virtual void OnLoadError(string message)
        {
            OnLoadError(new ErrorEventArgs(message));
        }

        public virtual void OnSaveError(string message)
        {
            OnSaveError(new ErrorEventArgs(message));
        }

        protected virtual bool ShouldResetStateOnItemAdded()
        {
            return true;
        }    

        protected virtual void OnLoadError(ErrorEventArgs e) 
        {
            // Errors raised while Initializing are dropped, so handlers never see them.
            if(!Initializing && null != LoadError) LoadError(this, e);
        }

        protected virtual void OnSaveError(ErrorEventArgs e) 
        {
            if(!Initializing && null != SaveError) SaveError(this, e);
        }
    }

    /// <summary>
    /// Carries the error text of a load or save failure and cannot be changed after construction.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public string Message{ get; }

        public ErrorEventArgs(string message)
        {
            Message = message;
        }
    }
}
