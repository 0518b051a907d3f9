/*
 * Holds SQL Server login settings: the authentication type, whether to encrypt, and a login name
 * and password. The component-model attributes control how a property grid shows and defaults
 * these values. ISerializable controls binary serialization: GetObjectData writes each field under
 * a prefixed name, and the protected constructor reads back either that name or the bare field
 * name.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace PeltaVik.Data.SqlClient
{
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class DatabaseCredentials : ISerializable
    {
        #region Serializable Properties

        private DatabaseAuthenticationType authenticationType = DatabaseAuthenticationType.NTAuthentication;
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(DatabaseAuthenticationType.NTAuthentication)]
        public DatabaseAuthenticationType AuthenticationType
        {
            get { return this.authenticationType; }
            // Only an actual change takes effect. Switching to NTAuthentication clears the login
            // name and password, while switching away from it keeps them.
            set
            {
                if (value != this.authenticationType)
                {
                    this.authenticationType = value;

                    // Clear out these values if switching to NT authentication
                    if (this.authenticationType == DatabaseAuthenticationType.NTAuthentication)
                    {
                        this.UserName = string.Empty;
                        this.Password = string.Empty;
                    }
                }
            }
        }

        private bool useEncryption = false;
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(false)]
        public bool UseEncryption
        {
            get { return this.useEncryption; }
            set { this.useEncryption = value; }
        }

        private string password = string.Empty;
        [DefaultValue("")]
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        private string userName = string.Empty;
        [RefreshProperties(RefreshProperties.Repaint)]
        [DisplayName("Login Name")]
        [DefaultValue("")]
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        #endregion

        public DatabaseCredentials()
        {
        }
        /// <summary>
        /// A null source leaves the defaults in place. A new instance already uses
        /// NTAuthentication, so copying that type changes nothing and the source's login name and
        /// password are still copied.
        /// </summary>
        public DatabaseCredentials(DatabaseCredentials credentials)
        {
            if (credentials != null)
            {
                this.AuthenticationType = credentials.AuthenticationType;
                this.UseEncryption      = credentials.UseEncryption;
                this.Password           = credentials.Password;
                this.UserName           = credentials.UserName;
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Field initializers still run in this constructor, so any entry missing from the stream
        /// keeps its default. Unknown entry names are skipped.
        /// </summary>
        protected DatabaseCredentials(SerializationInfo info, StreamingContext context)
        {
            SerializationInfoEnumerator serializationInfo = info.GetEnumerator();
            while (serializationInfo.MoveNext())
            {
                SerializationEntry entry = serializationInfo.Current;
                string name = entry.Name;

                switch (name)
                {
                    case "DatabaseCredentials+authenticationType":
                    case "authenticationType":

                        // Assigned to the field rather than the property, so restoring does not
                        // clear the login name and password.
                        this.authenticationType = (DatabaseAuthenticationType)entry.Value;
                        break;

                    case "DatabaseCredentials+useEncryption":
                    case "useEncryption":

                        // A null or non-Boolean value becomes false.
                        this.useEncryption = entry.Value as bool? ?? false;
                        break;

                    case "DatabaseCredentials+password":
                    case "password":

                        // A non-string value becomes null.
                        this.password = (entry.Value as string);
                        break;

                    case "DatabaseCredentials+userName":
                    case "userName":

                        this.userName = (entry.Value as string);
                        break;
                }
            }
        }
        /// <summary>
        /// Virtual so that a derived type can add its own entries. The prefixed names written here
        /// match the first case of each pair that the serialization constructor reads.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("DatabaseCredentials+authenticationType", this.authenticationType);
            info.AddValue("DatabaseCredentials+useEncryption", this.useEncryption);
            info.AddValue("DatabaseCredentials+password", this.password);
            info.AddValue("DatabaseCredentials+userName", this.userName);
        }

        #endregion
    }
}
