using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.Net.Mail.Design;
using INotifyPropertyChanging = PeltaVik.ComponentModel.INotifyPropertyChanging;
using PropertyChangingEventArgs = PeltaVik.ComponentModel.PropertyChangingEventArgs;
using PropertyChangingEventHandler = PeltaVik.ComponentModel.PropertyChangingEventHandler;

namespace PeltaVik.Net.Mail
{
    /// <summary>
    /// A list of e-mail addresses that reports changes to itself and to its addresses. A property
    /// grid shows each address as its own row; the "..." button raises the ModifyComponent events.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    [RefreshProperties(RefreshProperties.All)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Editor(typeof(ModifyComponentEditor), typeof(UITypeEditor))]
    public class MailAddressExCollection : ICloneable, ICustomTypeDescriptor, IDeserializationCallback, IEnumerable<MailAddressEx>, IModifyComponent, INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// After binary deserialization, OnDeserialization hooks the items again.
        /// </summary>
        private readonly List<MailAddressEx> items = new List<MailAddressEx>();

        /// <summary>
        /// Nesting counter: while above zero, inner operations raise no events, so an outer
        /// operation raises one PropertyChanging and one PropertyChanged.
        /// </summary>
        [NonSerialized]
        private int suppressPropertyEvents;

        public static event EventHandler<ModifyComponentEventArgs> GlobalModifyComponent;

        [field: NonSerialized]
        public event EventHandler<ModifyComponentEventArgs> ModifyComponent;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [field: NonSerialized]
        public event PropertyChangingEventHandler PropertyChanging;

        public int Count
        {
            get { return this.items.Count; }
        }

        public void Add(MailAddressEx item)
        {
            if (null == item)
                throw new ArgumentNullException("item");

            // A cancelled change adds nothing and reports no error.
            if (!this.OnPropertyChanging())
            {
                this.items.Add(item);
                this.Hook(item);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Adds the addresses of the other collection themselves, not copies of them.
        /// </summary>
        public void AddRange(MailAddressExCollection collection)
        {
            if (null == collection)
                return;

            if (!this.OnPropertyChanging())
            {
                // The source list is copied first. Adding a collection to itself then doubles it
                // instead of throwing while the list being enumerated grows.
                foreach (MailAddressEx item in new List<MailAddressEx>(collection.items))
                {
                    // The same instances are in both collections and hooked by both, so one
                    // address's change raises events in each collection.
                    this.items.Add(item);
                    this.Hook(item);
                }
                this.OnPropertyChanged();
            }
        }

        public void Clear()
        {
            if (!this.OnPropertyChanging())
            {
                // Each item is unhooked before the list is cleared, so removed addresses no longer
                // raise this collection's events.
                foreach (MailAddressEx item in this.items)
                {
                    this.Unhook(item);
                }
                this.items.Clear();
                this.OnPropertyChanged();
            }
        }

        public virtual MailAddressExCollection Clone()
        {
            // The clone is created by the runtime type, so a subclass clones as itself. This needs
            // a public parameterless constructor.
            MailAddressExCollection copy = (MailAddressExCollection)Activator.CreateInstance(this.GetType());
            copy.InitializeFrom(this);
            return copy;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Returns the address at the index, or null where there is none.
        /// </summary>
        public MailAddressEx GetItem(int index)
        {
            // An index out of range gives null instead of throwing.
            return (0 <= index && index < this.items.Count) ? this.items[index] : null;
        }

        /// <summary>
        /// Returns the entry with the address, compared ignoring case, or null where there is
        /// none.
        /// </summary>
        public MailAddressEx GetItem(string address)
        {
            // The first match is returned. A null address matches only an entry whose address is
            // null.
            return this.items.Find(item => 0 == string.Compare(item.Address, address, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Replaces the addresses by copies of those of the source, raising one PropertyChanging
        /// and one PropertyChanged.
        /// </summary>
        public virtual void InitializeFrom(MailAddressExCollection source)
        {
            if (!this.OnPropertyChanging())
            {
                // The counter rises after this operation's own PropertyChanging, so Clear and Add
                // inside raise nothing. The finally lowers it and raises the single
                // PropertyChanged, even when a copy throws.
                ++this.suppressPropertyEvents;
                try
                {
                    // Clear runs even for a null source, which leaves the collection empty.
                    this.Clear();
                    if (null != source)
                    {
                        foreach (MailAddressEx item in source.items)
                        {
                            // Each item is added as the result of its Clone, not as the source's
                            // instance.
                            this.Add(item.Clone());
                        }
                    }
                }
                finally
                {
                    --this.suppressPropertyEvents;
                    this.OnPropertyChanged();
                }
            }
        }

        public void OnModifyComponent(ModifyComponentEventArgs e)
        {
            if (null != this.ModifyComponent)
                this.ModifyComponent(this, e);

            if (null != GlobalModifyComponent)
                GlobalModifyComponent(null, e);
        }

        public void OnDeserialization(object sender)
        {
            foreach (MailAddressEx item in this.items)
            {
                // The hooks are set again, so the items' changes reach this collection's handlers
                // after deserialization.
                this.Hook(item);
            }
        }

        /// <summary>
        /// Two collections are equal when they hold equal addresses in the same order.
        /// </summary>
        public override bool Equals(object obj)
        {
            MailAddressExCollection other = obj as MailAddressExCollection;
            if (null == other || other.items.Count != this.items.Count)
                return false;

            for (int i = 0; i < this.items.Count; i++)
            {
                // Order matters: the same addresses in another order are not equal.
                if (!this.items[i].Equals(other.items[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Equal collections have equal counts, so they get equal hash codes. The code changes
            // as items are added, so a collection should not be a hashed key while it changes.
            return this.items.Count;
        }

        /// <summary>
        /// For example "No Addresses", "1 Address" or "3 Addresses".
        /// </summary>
        public override string ToString()
        {
            if (0 == this.items.Count)
                return "No Addresses";
            if (1 == this.items.Count)
                return "1 Address";
            return string.Format("{0} Addresses", this.items.Count);
        }

        public IEnumerator<MailAddressEx> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// One descriptor per address, so a property grid shows each address as its own row.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            // Built anew on each call from the current items, so the grid's rows follow adds and
            // removes.
            PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
            for (int i = 0; i < this.items.Count; i++)
            {
                properties.Add(new MailAddressExPropertyDescriptor(this, i));
            }
            return properties;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Attribute filters are ignored, so every address is shown.
            return this.GetProperties();
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The collection owns the value of every descriptor.
            return this;
        }

        #endregion

        protected virtual void OnPropertyChanged()
        {
            // An empty property name tells listeners that the whole object changed.
            if (0 == this.suppressPropertyEvents && null != this.PropertyChanged)
                this.PropertyChanged(this, new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>
        /// Returns true where a handler cancelled the change.
        /// </summary>
        protected virtual bool OnPropertyChanging()
        {
            // While suppressed, or without handlers, nothing can cancel, so false lets the change
            // go ahead.
            if (0 != this.suppressPropertyEvents || null == this.PropertyChanging)
                return false;

            PropertyChangingEventArgs e = new PropertyChangingEventArgs(string.Empty);
            this.PropertyChanging(this, e);
            return e.Cancel;
        }

        private void Hook(MailAddressEx item)
        {
            // An item added twice is hooked twice and passes on each of its events twice.
            item.PropertyChanged += this.item_PropertyChanged;
            item.PropertyChanging += this.item_PropertyChanging;
        }

        private void Unhook(MailAddressEx item)
        {
            item.PropertyChanged -= this.item_PropertyChanged;
            item.PropertyChanging -= this.item_PropertyChanging;
        }

        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Item events are passed on with the item as sender, so listeners can tell an item
            // change from a change of the list.
            if (0 == this.suppressPropertyEvents && null != this.PropertyChanged)
                this.PropertyChanged(sender, e);
        }

        private void item_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // A handler that cancels sets Cancel on the item's own event args.
            if (0 == this.suppressPropertyEvents && null != this.PropertyChanging)
                this.PropertyChanging(sender, e);
        }
    }
}
