/*
 * Keeps an object encrypted under a master password as Base64 text in Data, next to a collection
 * of access tokens. While unlocked, setting ObjectToProtect or MasterPassword calls SetData, which
 * binary-serializes, encrypts and stores the object. Lock refreshes Data once more, then drops the
 * object and password and locks every token. Unlock decrypts and deserializes Data, and
 * FindAccessToken picks a token whose MasterPassword Unlock(AccessToken) can use. Only
 * accessTokens and data are serialized, and a deserialized instance always starts locked.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Xml.Serialization;

using log4net;

using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.Security.Cryptography;

namespace PeltaVik.Security.ProtectedObjects
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	public class ProtectedObject : ISerializable
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private readonly AccessTokenCollection accessTokens = new AccessTokenCollection();

		public AccessTokenCollection AccessTokens
		{
			get { return this.accessTokens; }
		}

		private string data;

		public string Data
		{
			get { return this.data; }
			set
			{
				this.data = value;
			}
		}

		[NonSerialized]
		private bool isLocked;

		[XmlIgnore]
		public bool IsLocked
		{
			get { return this.isLocked; }
		}

		[NonSerialized]
		private object objectToProtect;

		[XmlIgnore]
		public object ObjectToProtect
		{
			get { return this.objectToProtect; }
			set
			{
				// The setter throws while the instance is locked, so the object must first be
				// unlocked, or built with an object, before it can be changed.
				if (this.IsLocked)
				{
					throw new InvalidOperationException("Property is locked");
				}

				if (value != this.objectToProtect)
				{
					this.objectToProtect = value;
					this.SetData();
				}
			}
		}

		[NonSerialized]
		private string masterPassword = String.Empty;

		[XmlIgnore]
		public string MasterPassword
		{
			get { return this.masterPassword; }
			set
			{
				if (this.IsLocked)
				{
					throw new InvalidOperationException("Property is locked");
				}

				if (value != this.masterPassword)
				{
					this.masterPassword = value;
					// The tokens get the new password first, and then SetData re-encrypts Data
					// under it.
					this.AccessTokens.SetMasterPassword(this.masterPassword);

					this.SetData();
				}
			}
		}

		public ProtectedObject()
		{
			// The instance starts locked with no object, so its setters throw until Unlock
			// succeeds.
			this.isLocked = true;
		}

		public ProtectedObject(object objectToProtect)
		{
			this.objectToProtect = objectToProtect;
			// isLocked is false here, so the setter passes its lock check and encrypts the object
			// at once under the random GUID password.
			this.MasterPassword = Guid.NewGuid().ToString();
		}

		public ProtectedObject(object objectToProtect, string masterPassword)
		{
			this.objectToProtect = objectToProtect;
			this.MasterPassword = masterPassword;
		}

		protected ProtectedObject(SerializationInfo info, StreamingContext context)
		{
			this.accessTokens = (AccessTokenCollection)SerializableHelper.GetValue(info, typeof(AccessTokenCollection), "ProtectedObject+accessTokens");
			this.data = SerializableHelper.GetString(info, "ProtectedObject+data");
			this.isLocked = true;
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ProtectedObject+accessTokens", this.accessTokens);
			info.AddValue("ProtectedObject+data", this.data);
		}

		public AccessToken FindAccessToken(string password)
		{
			// Returns the first token whose Unlock accepts the password, or null when none does or
			// the collection is empty.
			return AccessTokens.Cast<AccessToken>().FirstOrDefault(at => at.Unlock(password));
		}

		public void Lock()
		{
			if (!this.IsLocked)
			{
                // Data is refreshed while the password and object are still present, because
                // SetData does nothing once isLocked is true.
                this.SetData();

				this.masterPassword = "";
				this.objectToProtect = null;
				this.isLocked = true;

				foreach (AccessToken at in AccessTokens)
				{
					at.Lock();
				}
			}
		}

		public bool Unlock(AccessToken accessToken)
		{
			return Unlock(accessToken.MasterPassword);
		}

		public bool Unlock(string masterPassword)
		{
			// When the instance is already unlocked, nothing is decrypted and the call only
			// compares the password with the current one.
			if (!this.isLocked)
			{
				return masterPassword == this.MasterPassword;
			}

			object data = null;

			MemoryStream stream = null;

			try
			{
				// Null or empty Data leaves data null, so Unlock returns false. A failure to
				// decrypt or deserialize is logged and rethrown rather than returned as false.
				if (!string.IsNullOrEmpty(this.data))
				{
					byte[] encodedBytes = Convert.FromBase64String(this.data);
					byte[] unencodedBytes = SymmetricAlgorithmEx.Decrypt(encodedBytes, masterPassword);
					stream = new MemoryStream(unencodedBytes);

					BinaryFormatter formatter;
					formatter = new BinaryFormatter();
					formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					formatter.Binder = new VersionAgnosticDeserializationBinder();

					data = formatter.Deserialize(stream);
				}
			}
			catch (Exception e)
			{
				Lawg.Error(Log, e);
				throw;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}

			if (data != null)
			{
				this.objectToProtect = data;
				// isLocked is cleared first so the MasterPassword setter passes its lock check.
				// After Lock or deserialization the stored password is empty, so the setter also
				// passes the password to the tokens and re-encrypts Data.
				this.isLocked = false;

				this.MasterPassword = masterPassword;

				return true;
			}

			return false;
		}

		protected void SetData()
		{
			if (!this.IsLocked)
			{
                // Data is cleared first, so a null ObjectToProtect leaves it empty instead of
                // holding the old ciphertext.
                this.Data = String.Empty;

				if (this.ObjectToProtect != null)
				{
					MemoryStream stream = null;
					try
					{
						stream = new MemoryStream();

						BinaryFormatter formatter = new BinaryFormatter();
                        formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                        formatter.Serialize(stream, this.ObjectToProtect);

						byte[] unencodedBytes = stream.ToArray();
						byte[] encodedBytes = SymmetricAlgorithmEx.Encrypt(unencodedBytes, this.MasterPassword);
						this.Data = Convert.ToBase64String(encodedBytes);
					}
					catch (Exception e)
					{
						Lawg.Error(Log, e);
						throw;
					}
					finally
					{
						if (stream != null)
						{
							stream.Close();
						}
					}
				}
			}
		}
	}
}
