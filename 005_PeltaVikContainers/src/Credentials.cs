/*
 * Carries an authentication type, an encryption flag, a user name and a password. Custom
 * ISerializable handling writes each value under a single "Credentials+" key, while reading also
 * accepts the other keys passed to SerializableHelper.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using PeltaVik.IO;

namespace PeltaVik.Containers
{
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    public class Credentials : ISerializable
    {
        #region " Constructors "

        public Credentials()
            : base()
        {
        }

        protected Credentials(SerializationInfo info, StreamingContext context)
            : base()
        {
            // Each value is read through SerializableHelper with a list of candidate keys, the
            // first of which is the key GetObjectData writes.
            AuthenticationType = (AuthenticationType)SerializableHelper.GetValue(info, typeof(AuthenticationType), "Credentials+authenticationType", "a", "authenticationType");
            // If reading the flag throws SerializationException, UseEncryption becomes false
            // instead of the whole object failing to deserialize.
            try
            {
                UseEncryption = SerializableHelper.GetBoolean(info, "Credentials+useEncryption", "useEncryption");
            }
            catch (SerializationException)
            {
                UseEncryption = false;
            }
            Password = SerializableHelper.GetString(info, "Credentials+password", "c", "password");
            UserName = SerializableHelper.GetString(info, "Credentials+userName", "d", "userName");
        }

        #endregion

        #region " Public Methods "

        public AuthenticationType AuthenticationType{ get; set; }

        public bool UseEncryption { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Writes only the "Credentials+" keys, so the other keys accepted by the constructor are
        /// never written back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Credentials+authenticationType", AuthenticationType);
            info.AddValue("Credentials+useEncryption", UseEncryption);
            info.AddValue("Credentials+password", Password);
            info.AddValue("Credentials+userName", UserName);
        }

        #endregion
    }
}
