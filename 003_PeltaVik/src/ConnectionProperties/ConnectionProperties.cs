using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using PeltaVik.Security.SecureStringEx;

namespace PeltaVik.ConnectionProperties
{
    /// <summary>
    /// Encapsulates configuration data needed to access a resource.
    /// </summary>
    /// <typeparam name="TDbConnectionStringBuilder">The <see cref="DbConnectionStringBuilder"/> implementation to use to build a Connection String.</typeparam>
    /// <typeparam name="TCloneable">The type that the clone method will return.</typeparam>
    [Editor(typeof(ModifyComponentEditor), typeof(UITypeEditor))]
    [Serializable]
    public abstract class ConnectionProperties<TDbConnectionStringBuilder, TCloneable> : IConnectionProperties<TDbConnectionStringBuilder>, ICloneable<TCloneable>, ICloneable, IEquatable<ConnectionProperties<TDbConnectionStringBuilder, TCloneable>>, INotifyPropertyChanged, IModifyComponent, ISerializable
        where TDbConnectionStringBuilder : DbConnectionStringBuilder, new()
        where TCloneable : IConnectionProperties<TDbConnectionStringBuilder>, ICloneable
    {
        /// <summary>
        /// The builder is rebuilt lazily from the serialized connection string, so it is excluded
        /// from binary serialization; only the string written by GetObjectData travels.
        /// </summary>
        [NonSerialized]
        private TDbConnectionStringBuilder connectionStringBuilder;

        /// <summary>
        /// Supports cloning, which creates a new instance of a class with the same value as an existing instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Creates a new instance of a class with the same value as an existing instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public abstract TCloneable Clone();

        #region Event Handlers

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when the component should be modified.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ModifyComponentEventArgs> ModifyComponent;

        /// <summary>
        /// Occurs when any component should be modified.
        /// </summary>
        [field: NonSerialized]
        public static event EventHandler<ModifyComponentEventArgs> GlobalModifyComponent;

        #endregion

        /// <summary>
        /// Gets the associated connection string provider.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public TDbConnectionStringBuilder ConnectionStringBuilder
        {
            get
            {
                // Created on first access with BrowsableConnectionString off, so property grids
                // never show the raw connection string; every getter can rely on this never
                // returning null.
                return connectionStringBuilder ?? (connectionStringBuilder = new TDbConnectionStringBuilder { BrowsableConnectionString = false });
            }
            // Replacing the builder raises no PropertyChanged, so bound views are not refreshed by
            // this path.
            protected internal set
            {
                connectionStringBuilder = value;
            }
        }

        /// <summary>
        /// Gets or sets the connection string containing the source of this object's data.
        /// </summary>
        /// <returns>
        /// The connection string containing the source of this object's data. The default is an empty string.
        /// </returns>
        /// <exception cref="ArgumentException">The connection string is invalid. </exception>
        [XmlIgnore]
        [Browsable(false)]
        [DefaultValue("")]
        public string ConnectionString
        {
            get
            {
                return ConnectionStringBuilder.ConnectionString;
            }
            set
            {
                // An invalid string throws ArgumentException from the builder before the
                // notification, so listeners are only told about strings that parsed.
                ConnectionStringBuilder.ConnectionString = value;
                OnPropertyChanged("ConnectionString");
            }
        }

        /// <summary>
        /// Kept for derived classes and deserializers that fill the builder afterwards.
        /// </summary>
        protected internal ConnectionProperties()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionProperties&lt;TDbConnectionStringBuilder, TCloneable&gt;"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        protected internal ConnectionProperties(SerializationInfo info, StreamingContext context)
        {
            // Entries are matched by name rather than read with GetString, so a stream lacking the
            // key leaves an empty builder instead of throwing.
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var entry = enumerator.Current;
                switch (entry.Name)
                {
                    // This key must match the one written in GetObjectData; renaming either side
                    // silently drops the connection string on load.
                    case "ConnectionProperties+ConnectionString":
                        ConnectionStringBuilder.ConnectionString = entry.Value as string;
                        break;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="GlobalModifyComponent"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ModifyComponentEventArgs"/> instance containing the event data.</param>
        protected internal static void OnGlobalModifyComponent(ModifyComponentEventArgs e)
        {
            // Copied to a local so a handler unsubscribing on another thread between the check and
            // the call cannot cause a null invocation.
            var globalModifyComponent = GlobalModifyComponent;
            if (globalModifyComponent != null)
            {
                // Static event, so the sender is null; handlers must read the component from the
                // event args.
                globalModifyComponent(null, e);
            }
        }

        /// <summary>
        /// Indicates whether the current is equal to another instance of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>
        /// true if the current instance is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(ConnectionProperties<TDbConnectionStringBuilder, TCloneable> other)
        {
            // Only keys present in this builder are compared, so another instance with extra keys
            // can still count as equal, and equality need not be symmetric.
            return other != null && (ReferenceEquals(this, other) || ConnectionStringBuilder.Keys.Cast<string>().All(key =>
            {
                object otherValue;
                return other.ConnectionStringBuilder.TryGetValue(key, out otherValue) && ConnectionStringBuilder[key].Equals(otherValue);
            }));
        }

        /// <summary>
        /// Modifies the component.
        /// </summary>
        /// <param name="e">The <see cref="ModifyComponentEventArgs"/> instance containing the event data.</param>
        public void OnModifyComponent(ModifyComponentEventArgs e)
        {
            var modifyComponent = ModifyComponent;
            if (modifyComponent != null)
            {
                modifyComponent(this, e);
            }

            // Instance handlers run first, then the global ones, for every modification request.
            OnGlobalModifyComponent(e);
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize this instance.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="context">The context.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The password is written as stored in the builder, with no encryption on this path.
            info.AddValue("ConnectionProperties+ConnectionString", ConnectionStringBuilder.ConnectionString, typeof(string));
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns>true if <paramref name="obj"/> is an instance of <see cref="ConnectionProperties&lt;TDbConnectionStringBuilder, TCloneable&gt;"/> and equals the value of this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type match is required, so a derived class never equals its base even with
            // identical settings.
            return obj.GetType() == GetType() && Equals((ConnectionProperties<TDbConnectionStringBuilder, TCloneable>)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Combines each key and its value without regard to order, so key order in the
            // connection string does not affect the result.
            return ConnectionStringBuilder.Keys.Cast<string>().Aggregate(0, (hash, key) =>
            {
                var value = ConnectionStringBuilder[key];
                return unchecked(hash + (StringComparer.OrdinalIgnoreCase.GetHashCode(key) * 31 + (value == null ? 0 : value.GetHashCode())));
            });
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Indicates whether connection string builder keys are set.
        /// </summary>
        /// <returns>True if the any of the connection string builder keys are set; otherwise, false.</returns>
        public bool ShouldSerialize()
        {
            // True when at least one key holds a non-default value; an empty builder yields false.
            return ConnectionStringBuilder.Keys.Cast<string>().Any(key => ConnectionStringBuilder.ShouldSerialize(key));
        }
    }
}
