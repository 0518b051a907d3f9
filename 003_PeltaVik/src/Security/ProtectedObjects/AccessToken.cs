/*
 * Keeps a secret payload (access type and master password) only as encrypted Base64 text in Data,
 * plus the EncryptionType used to produce it. While unlocked, the plain values live in
 * accessTokenData and password, and each change to them calls SetData, which serializes
 * accessTokenData and encrypts it into Data. Lock re-encrypts and then wipes the plain values.
 * Unlock decrypts Data back into accessTokenData. Only Data and EncryptionType are written by
 * serialization, so every deserialized or default-constructed token starts locked and must be
 * unlocked before AccessType or MasterPassword return anything.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using PeltaVik.IO;
using PeltaVik.Security.Cryptography;
using Convert=System.Convert;
using Lawg=PeltaVik.Diagnostics.Lawg;
using MemoryStream=System.IO.MemoryStream;
using VersionAgnosticDeserializationBinder=PeltaVik.IO.VersionAgnosticDeserializationBinder;


namespace PeltaVik.Security.ProtectedObjects
{
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class AccessToken : ISerializable
    {
        [System.Xml.Serialization.XmlIgnore]
        public string AccessType
        {
            get
            {
                return accessTokenData.AccessType;
            }
            set
            {
                // Writing AccessType while locked would encrypt an empty payload over the existing
                // Data, so it is rejected.
                if(IsLocked) throw new System.InvalidOperationException("Property is locked");

                if(value != accessTokenData.AccessType)
                {
                    accessTokenData.AccessType = value;
                    SetData();
                }
            }
        }

        /// <summary>
        /// Holds the plain payload. It is excluded from serialization and is empty while the token
        /// is locked.
        /// </summary>
        [NonSerialized]
        private AccessTokenData accessTokenData = new AccessTokenData();

        public string Data
        {
            get{ return this.data; }
            set
            { 
                this.data = value;
            }
        }

        private string data;

        public EncryptionType EncryptionType
        {
            get
            {
                return this.encryptionType;
            }
            set
            { 
                // While locked only the field changes and Data keeps the ciphertext made with the
                // previous type, so Unlock will then decrypt it with the new type.
                if(value != encryptionType)
                {
                    encryptionType = value;
                    if(!IsLocked) SetData();
                }
            }
        }    
    
        [System.Xml.Serialization.XmlIgnore]
        public bool IsLocked
        {
            get{ return this.isLocked; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string MasterPassword 
        {
            get{ return accessTokenData.MasterPassword; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Password 
        {
            get
            {
                return password;
            }
            set
            {
                if(IsLocked) throw new System.InvalidOperationException("Property is locked");

                if(value != password)
                {
                    password = value;                
                    // Under SymmetricAlgorithm the password is the key, so Data is re-encrypted
                    // with the new value straight away.
                    SetData();
                }
            }
        }

        private EncryptionType encryptionType = EncryptionType.DataProtection;

        [NonSerialized]
        private bool isLocked = false;

        [NonSerialized]
        private string password = string.Empty;

        /// <summary>
        /// Starting locked means that assigning EncryptionType during XML deserialization skips
        /// SetData, which would otherwise overwrite the Data just read.
        /// </summary>
        public AccessToken()
        {
            isLocked = true;
        }

        public AccessToken(EncryptionType encryptionType, string password, string accessType) 
        {
            this.encryptionType = encryptionType;
            this.password = password;
            this.accessTokenData.AccessType = accessType;
            // isLocked is still false here, so SetData runs and fills Data from the three
            // arguments.
            SetData();
        }

        protected AccessToken(SerializationInfo info, StreamingContext context) 
        {
            data = SerializableHelper.GetString(info, "AccessToken+data");
            encryptionType = (EncryptionType)SerializableHelper.GetValue(info, typeof(EncryptionType), "AccessToken+encryptionType");
            // Only the ciphertext and its type are restored, so the token stays locked until
            // Unlock succeeds.
            isLocked = true;
        }
    
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) 
        {
            info.AddValue("AccessToken+data", data);
            info.AddValue("AccessToken+encryptionType", encryptionType);
        }

        public virtual object Clone()
        {
            // Needs a public parameterless constructor on the runtime type; InitializeFrom then
            // overwrites the locked state it starts with.
            AccessToken result = (AccessToken)System.Activator.CreateInstance(GetType());
            result.InitializeFrom(this);
            return result;
        }

        public virtual void InitializeFrom(AccessToken source)
        {
            accessTokenData = source.accessTokenData.Clone() as AccessTokenData;
            data = source.data;
            encryptionType = source.encryptionType;
            isLocked = source.isLocked;
            // The lock state and the plain password are copied too, so a clone of an unlocked
            // token is unlocked as well.
            password = source.password;
        }
    
        public void Lock()
        {
            if(!IsLocked)
            {
                // SetData must run first: it does nothing once isLocked is true, and running it
                // after the clears would encrypt empty values.
                SetData();
                accessTokenData.AccessType = string.Empty;
                accessTokenData.MasterPassword = string.Empty;
                password = string.Empty;
                isLocked = true;
            }
        }
    
        public bool Unlock(string password)
        {
            // An unlocked token decrypts nothing and just compares the argument with the current
            // password.
            if(!isLocked) return(password == Password);

            MemoryStream dataStream = null;
            // This local shadows the field, so the field is replaced only after decryption and
            // deserialization both succeed.
            AccessTokenData accessTokenData = null;
        
            try
            {
                byte[] encryptedBytes = Convert.FromBase64String(data);
                byte[] bytes = null;
                if(EncryptionType.SymmetricAlgorithm == EncryptionType)
                {
                    // Only this branch uses the password argument. DataProtection.Decrypt is
                    // called without it.
                    bytes = SymmetricAlgorithmEx.Decrypt(encryptedBytes, password);
                }
                else
                {
                    bytes = DataProtection.Decrypt(encryptedBytes);
                }

                dataStream = new MemoryStream(bytes);
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
                formatter.Binder = new VersionAgnosticDeserializationBinder();
                accessTokenData = (AccessTokenData)formatter.Deserialize(dataStream);
            }
            catch(Exception e)
            {
                // Any failure, such as null or bad Base64, a decrypt error or an undeserializable
                // payload, is logged and leaves the token locked with a false result.
                Lawg.Error(Log, e);
            }
            finally
            {
                if(null != dataStream) dataStream.Close();
            }        

            if(null != accessTokenData)
            {
                this.accessTokenData = accessTokenData;
                this.password = password;
                this.isLocked = false;
                return true;
            }
            return false;
        }    
    
        protected void SetData()
        {
            if(!isLocked)
            {
                MemoryStream dataStream = null;
            
                // Data is cleared before the work starts, so if serializing or encrypting throws,
                // Data ends up empty and the exception propagates.
                Data = string.Empty;                    
                try
                {
                    dataStream = new MemoryStream();
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
                    formatter.Serialize(dataStream, accessTokenData);
                    byte[] bytes = dataStream.ToArray();
                    byte[] encryptedBytes = null;
                    switch(EncryptionType)
                    {
                        case EncryptionType.SymmetricAlgorithm:
                            encryptedBytes = SymmetricAlgorithmEx.Encrypt(bytes, Password);
                            break;
                    
                        // Any type other than SymmetricAlgorithm, the DataProtection default
                        // included, uses DataProtection without the password.
                        default:
                            encryptedBytes = DataProtection.Encrypt(bytes);
                            break;
                    }
                    Data = Convert.ToBase64String(encryptedBytes);
                }
                catch(Exception e)
                {
                    Lawg.Error(Log, e);
                    throw;
                }
                finally
                {
                    if(null != dataStream) dataStream.Close();
                }
            }
        }

        internal void SetMasterPassword(string masterPassword)
        {
            // While locked the call is ignored, so the master password can only be set on an
            // unlocked token.
            if(!IsLocked)
            {
                accessTokenData.MasterPassword = masterPassword;
                SetData();
            }
        }

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
