/*
 * Holds an access type string and a master password as one serializable pair, with both fields
 * starting empty. The serialization constructor reads the same keys that GetObjectData writes.
 * Clone copies through the virtual InitializeFrom, so a subclass that overrides it can also copy
 * its own fields.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Xml.Serialization;
using log4net;

using PeltaVik.Diagnostics;
using PeltaVik.IO;

namespace PeltaVik.Security.ProtectedObjects
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	public class AccessTokenData : ISerializable
	{
		string accessType = String.Empty;

		public string AccessType
		{
			get { return accessType; }
			set { accessType = value; }
		}

		string masterPassword = String.Empty;

		public string MasterPassword
		{
			get { return masterPassword; }
			set { masterPassword = value; }
		}

		public AccessTokenData()
		{
		}

		public AccessTokenData(string accessType, string masterPassword)
		{
			this.AccessType = accessType;
			this.MasterPassword = masterPassword;
		}

		/// <summary>
		/// Each field is read with SerializableHelper.GetString under the key GetObjectData writes,
		/// and further names are passed as well.
		/// </summary>
		protected AccessTokenData(SerializationInfo info, StreamingContext context)
		{
			this.accessType = SerializableHelper.GetString(info, "AccessTokenData+accessType", "a", "accessType");
			this.masterPassword = SerializableHelper.GetString(info, "AccessTokenData+masterPassword", "b", "masterPassword");
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("AccessTokenData+accessType", this.accessType);
			info.AddValue("AccessTokenData+masterPassword", this.masterPassword);
		}

		public virtual object Clone()
		{
			// Activator.CreateInstance needs a public parameterless constructor on the runtime
			// type, so the copy keeps the subclass type.
			AccessTokenData other = (AccessTokenData)Activator.CreateInstance(this.GetType());
			other.InitializeFrom(this);
			return other;
		}

		public virtual void InitializeFrom(AccessTokenData source)
		{
			this.AccessType = source.AccessType;
			this.MasterPassword = source.MasterPassword;
		}
	}
}
