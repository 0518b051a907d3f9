/*
 * Serializable record of connection settings and credential flags for one database entry,
 * identified by DatabaseID and ParentType. When the EncryptedCredentials setter can unlock the
 * protected object, it maps the Credentials inside onto the flags and ConnectionProperties the
 * same way OrgUnitBase.Credentials does; its getter returns null. Clone creates an instance of the
 * runtime type and copies through the virtual InitializeFrom, so derived types extend copying by
 * overriding it.
 */
using System;
using System.ComponentModel;
using PeltaVik.ConnectionProperties;
using System.Xml.Serialization;
using PeltaVik.Security.ProtectedObjects;

namespace PeltaVik.Containers
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    public class StoredCredentials : ICloneable<StoredCredentials>, ICloneable
    {
        #region Serialized Properties
        public SqlConnectionProperties ConnectionProperties { get; set; } = new SqlConnectionProperties();

        [Browsable(false)]
        public ProtectedObject EncryptedCredentials
        {
            get
            {
                return null;
            }
            set
            {
                Credentials credentials = null;
                AccessToken token = value?.FindAccessToken(string.Empty);
                if(token != null && value.Unlock(token))
                {
                    credentials = value.ObjectToProtect as Credentials;
                }

                // If no token is found, unlocking fails, or the object holds no Credentials,
                // nothing is changed.
                if(credentials != null)
                {
                    // Prompt and UseParentSetting only raise their flag; NT and SQL authentication
                    // turn inheriting off and set integrated security, and SQL also copies the
                    // user name and password.
                    switch(credentials.AuthenticationType)
                    {
                        case AuthenticationType.Prompt:
                            PromptForCredentials = true;
                            break;
                        case AuthenticationType.UseParentSetting:
                            UseParentConnectionProperties = true;
                            break;
                        case AuthenticationType.NTAuthentication:
                            UseParentConnectionProperties = false;
                            ConnectionProperties.IntegratedSecurity = true;
                            break;
                        case AuthenticationType.SqlAuthentication:
                            UseParentConnectionProperties = false;
                            ConnectionProperties.IntegratedSecurity = false;
                            ConnectionProperties.UserID = credentials.UserName;
                            ConnectionProperties.Password = credentials.Password;
                            break;
                    } // switch
                    if(credentials.UseEncryption)
                        ConnectionProperties.ConnectionStringBuilder.Encrypt = true;
                } // if
            }
        }

        [DefaultValue(-1)]
        public int DatabaseID { get; set; } = -1;

        [DefaultValue(false)]
        public bool PromptForCredentials { get; set; } = false;

        public CredentialParentType ParentType { get; set; } = CredentialParentType.Environment;

        [DefaultValue(true)]
        public bool UseParentConnectionProperties { get; set; } = true;
        #endregion

        #region Constructors
        public StoredCredentials()
        {
        }
        #endregion

        #region Public Methods
        object ICloneable.Clone()
        {
            return Clone();
        }

        public StoredCredentials Clone()
        {
            // Activator.CreateInstance uses the runtime type, so any derived class needs a public
            // parameterless constructor.
            var clone = (StoredCredentials) Activator.CreateInstance(GetType());
            clone.InitializeFrom(this);
            return clone;
        }

        public virtual void InitializeFrom(StoredCredentials source)
        {
            DatabaseID = source.DatabaseID;
            ParentType = source.ParentType;
            // Goes through the settings object's own Clone.
            ConnectionProperties = source.ConnectionProperties.Clone();

            PromptForCredentials = source.PromptForCredentials;
            UseParentConnectionProperties = source.UseParentConnectionProperties;
        }
        #endregion
    }
}
