using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.IO;

namespace PeltaVik.Net.Mail
{
    /// <summary>
    /// Represents an e-mail address that supports change notification, cloning, comparison and serialization.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class MailAddressEx : ICloneable, IComparable<MailAddressEx>, IComparable, IEquatable<MailAddressEx>, INotifyPropertyChanged, PeltaVik.ComponentModel.INotifyPropertyChanging, ISerializable
    {
        #region Public Events and Event Handlers

        /// <summary>
        /// Occurs after a property value changes.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        [field: NonSerialized]
        public event PeltaVik.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        #endregion Public Events and Event Handlers

        #region Private Fields

        private string address;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the value of the <see cref="Address"/> property.
        /// </summary>
        public string Address
        {
            get { return address; }
            set
            {
                // Null is stored as an empty string, so assigning null to an empty instance counts
                // as no change and raises no events.
                string tmp = (value == null) ? (string.Empty) : (value);
                // The changing event is raised only when the value really differs. A handler that
                // cancels it leaves the old value in place, and no PropertyChanged event follows.
                if ((tmp != address) && (!OnPropertyChanging("Address")))
                {
                    // The field is stored before PropertyChanged is raised so that handlers
                    // reading Address see the new value.
                    this.address = tmp;
                    OnPropertyChanged("Address");
                }
            }
        }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MailAddressEx"/> class.
        /// </summary>
        public MailAddressEx()
        {
            // The default is empty, matching ResetAddress and the value ShouldSerializeAddress
            // treats as not worth writing.
            this.address = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailAddressEx"/> class.
        /// </summary>
        /// <param name="address">The <see cref="Address"/> property value for the new instance.</param>
        public MailAddressEx(string address)
        {
            // The field is set directly, so no change events are raised during construction.
            this.address = address;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailAddressEx"/> class and sets its properties to those
        /// of the specified <paramref name="mailAddress"/>.
        /// </summary>
        /// <param name="mailAddress">The MailAddress to copy properties from.</param>
        /// <exception cref="ArgumentNullException"><paramref name="mailAddress"/> is null.</exception>
        public MailAddressEx(System.Net.Mail.MailAddress mailAddress)
        {
            if (mailAddress == null)
                throw new ArgumentNullException("mailAddress");
            // The field is copied directly, so no change events are raised during construction.
            this.address = mailAddress.Address;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailAddressEx"/> class and sets its properties to those
        /// of the specified <paramref name="mailAddress"/>.
        /// </summary>
        /// <param name="mailAddress">The MailAddressEx to copy properties from.</param>
        /// <exception cref="ArgumentNullException"><paramref name="mailAddress"/> is null.</exception>
        public MailAddressEx(MailAddressEx mailAddress)
        {
            if (mailAddress == null)
                throw new ArgumentNullException("mailAddress");
            // The field is copied directly, so no change events are raised during construction.
            this.address = mailAddress.Address;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MailAddressEx"/> class with the specified
        /// serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected MailAddressEx(SerializationInfo info, StreamingContext context)
        {
            // This key must match the one written in GetObjectData, or the stored address is not
            // found.
            address = SerializableHelper.GetString(info, "MailAddressEx+address");
        }

        #endregion Public Constructors

        #region Public Methods

        object ICloneable.Clone()
        {
            return Clone();
        }

        int IComparable.CompareTo(object obj)
        {
            // An object of any other type is treated as null here, so it compares as 1 instead of
            // throwing.
            return CompareTo(obj as MailAddressEx);
        }

        /// <summary>
        /// Determine which of this instance or another object is of lesser value.
        /// </summary>
        /// <param name="other">The value to test for ordering of this instance.</param>
        /// <returns>
        /// <list type="bullet">
        /// <listheader><term>Value</term><description>Description</description></listheader>
        /// <item><term>Less than zero</term><description>This instance is considered less than <paramref name="other"/>.</description></item>
        /// <item><term>Zero</term><description>This instance is considered equal to <paramref name="other"/>.</description></item>
        /// <item><term>Greater than zero</term><description>This instance is considered greater than <paramref name="other"/>.</description></item>
        /// </list>
        /// </returns>
        public int CompareTo(MailAddressEx other)
        {
            if (other != null)
            {
                return string.CompareOrdinal(Address, other.Address);
            }
            else
            {
                // A null other always sorts before this instance.
                return 1;
            }
        }

        /// <summary>
        /// Determine whether this instance and another specified object are equal.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>
        /// <list type="bullet">
        /// <item><term>true</term><description>if <paramref name="other"/> is equal to this instance;</description></item>
        /// <item><term>false</term><description>otherwise.</description></item>
        /// </list>
        /// </returns>
        public bool Equals(MailAddressEx other)
        {
            // Equality follows the ordinal comparison, so a null other gives false.
            return (CompareTo(other) == 0);
        }

        #region ISerializable Members

        /// <summary>
        /// Adds the data needed to serialize this <see cref="MailAddressEx"/> to the serialization information.
        /// </summary>
        /// <param name="info">The object to populate with the serialized data.</param>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        /// <remarks>When overriding GetObjectData in a derived class, be sure to call the base class's GetObjectData method to save base class data.</remarks>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The field is written directly, and the key is shared with the serialization
            // constructor.
            info.AddValue("MailAddressEx+address", address);
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The placeholder is for display only. Null and empty addresses show the same text.
            if (!string.IsNullOrEmpty(Address))
                return Address;
            else
                return "<No Address>";
        }

        #endregion Public Methods

        #region Public Virtual Methods

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public virtual MailAddressEx Clone()
        {
            // The runtime type is used so that a derived class clones as itself. That type needs a
            // public parameterless constructor, or Activator throws.
            MailAddressEx other = (MailAddressEx)Activator.CreateInstance(GetType());
            // Values are copied through InitializeFrom so that derived classes can override it to
            // copy their own fields.
            other.InitializeFrom(this);
            return other;
        }

        /// <summary>
        /// Initializes this instance with the property values from the source.
        /// </summary>
        /// <param name="source">The source.</param>
        public virtual void InitializeFrom(MailAddressEx source)
        {
            // This goes through the setter, so null becomes empty, and PropertyChanging handlers
            // on this instance can cancel the copy. A null source throws NullReferenceException.
            Address = source.Address;
        }

        /// <summary>
        /// Convert to a <see cref="System.Net.Mail.MailAddress"/>.
        /// </summary>
        /// <returns>A <see cref="System.Net.Mail.MailAddress"/> with the same <see cref="Address"/> value as this instance.</returns>
        public virtual System.Net.Mail.MailAddress ToMailAddress()
        {
            // The MailAddress constructor throws when the address is empty or not a valid address.
            return new System.Net.Mail.MailAddress(this.Address);
        }

        #endregion Public Virtual Methods

        #region Protected Virtual Methods

        /// <summary>
        /// Raise the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property whose value changed (this property must exist).</param>
        /// <seealso cref="OnPropertyChanged(PropertyChangedEventArgs)"/>
        /// <remarks><para>
        /// Use this method to ensure a consistent creation of the <see cref="PropertyChangedEventArgs"/>
        /// object passed to the <see cref="PropertyChanged"/> event.
        /// </para></remarks>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // A new argument object is created for each raise.
            PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(eventArgs);
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">Specifies the <see cref="PropertyChangedEventArgs"/> 
        /// object which contains data for the <see cref="PropertyChanged"/> event.</param>
        /// <seealso cref="OnPropertyChanged(string)"/>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        /// <summary>
        /// Raise the <see cref="PropertyChanging"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property whose value is changing (this property must exist).</param>
        /// <returns>
        /// <list type="bullet">
        /// <item><term>true</term><description>the event wants to cancel the pending change.</description></item>
        /// <item><term>false</term><description>the event does not want to cancel the change.</description></item>
        /// </list>
        /// </returns>
        /// <remarks><para>
        /// Use this method to ensure a consistent creation of the <see cref="PeltaVik.ComponentModel.PropertyChangingEventArgs"/>
        /// object passed to the <see cref="PropertyChanging"/> event.
        /// </para></remarks>
        protected virtual bool OnPropertyChanging(string propertyName)
        {
            PeltaVik.ComponentModel.PropertyChangingEventArgs eventArgs = new PeltaVik.ComponentModel.PropertyChangingEventArgs(propertyName);
            OnPropertyChanging(eventArgs);
            // True means a handler asked to cancel, and the setter skips the change in that case.
            return eventArgs.Cancel;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanging"/> event.
        /// </summary>
        /// <param name="e">Specifies the <see cref="PeltaVik.ComponentModel.PropertyChangingEventArgs"/> 
        /// object which contains data for the <see cref="PropertyChanging"/> event.</param>
        protected virtual void OnPropertyChanging(PeltaVik.ComponentModel.PropertyChangingEventArgs e)
        {
            // The handler is copied to a local for the same reason as in OnPropertyChanged.
            PeltaVik.ComponentModel.PropertyChangingEventHandler eventHandler = PropertyChanging;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        #endregion Protected Virtual Methods

        #region Public Methods

        /// <summary>
        /// Resets the <see cref="Address"/> property to its default value.
        /// </summary>
        public void ResetAddress()
        {
            // The reset goes through the setter, so PropertyChanging handlers can cancel it.
            Address = string.Empty;
        }

        /// <summary>
        /// Serializes the <see cref="Address"/> property to XML, using the method
        /// ShouldSerialize+PropertyName.
        /// </summary>
        /// <value>
        /// <list type="bullet">
        /// <item><term>true</term><description>if the <see cref="Address"/> should be serialized;</description></item>
        /// <item><term>false</term><description>otherwise.</description></item>
        /// </list>
        /// </value>
        public bool ShouldSerializeAddress()
        {
            // An empty address is left out of the XML, and on reading it back the parameterless
            // constructor's empty default stands.
            return !string.IsNullOrEmpty(Address);
        }

        #endregion Public Methods
    }
}
