/*
 * Holds the SMTP connection settings and persists them to SmtpSettings.xml through the Settings
 * base class. A shared instance is loaded from that file on first use, or built with defaults if
 * loading yields nothing. Setters clamp their input where needed and raise OnSettingsChanged only
 * when the stored value really changes. The ICustomTypeDescriptor members feed the property grid:
 * they wrap the login and password rows while authentication is not Custom. The paired Reset and
 * ShouldSerialize methods supply the grid's default values. The plain password is kept out of the
 * XML; it is written in encrypted form under the element name "Password".
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using PeltaVik.Configuration;
using PeltaVik.ComponentModel;
using PeltaVik.Security.Cryptography;

namespace PeltaVik.Net.Mail
{
	[Serializable()]
	[SettingsBitmap(typeof(SmtpSettings))]
	[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
	public class SmtpSettings : Settings, ICustomTypeDescriptor
	{
		#region Fields

		private static readonly string fileName = "SmtpSettings.xml";
		/// <summary>
		/// Created lazily by CreateInstance and shared by every caller of Instance.
		/// </summary>
		private static SmtpSettings _instance = null;

		private SmtpAuthenticationType _authenticationType = SmtpAuthenticationType.None;
		private SmtpEncryptionType _encryptionType = SmtpEncryptionType.None;

		#endregion

		#region Settings Properties

		public override string DisplayName
		{
			get { return "SMTP"; }
		}
		public override string FileName
		{
			get { return SmtpSettings.fileName; }
		}
		public override bool ShowInOptions
		{
			get { return true; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Full refresh makes the grid call GetProperties again, so the login and password rows are
		/// re-wrapped as soon as the authentication type changes.
		/// </summary>
		[Category("Authentication")]
		[DisplayName("Authentication Type")]
		[Description("Indicates what type of authentication is required for the given SMTP server. When set to Custom, a login and password are required.")]
		[RefreshProperties(RefreshProperties.All)]
		public SmtpAuthenticationType AuthenticationType
		{
			get { return _authenticationType; }
			set
			{
				if (value != _authenticationType)
				{
					_authenticationType = value;

					if (_authenticationType != SmtpAuthenticationType.Custom)
					{
						// The backing fields are cleared directly rather than through the setters,
						// so one change of type raises a single OnSettingsChanged.
						_loginName = string.Empty;
						_password = string.Empty;
					}

					OnSettingsChanged();
				}
			}
		}
		[Category("SMTP Server")]
		[DisplayName("Encryption Type")]
		[Description("Indicates what encryption should be used when connecting to the given SMTP server.")]
		public SmtpEncryptionType EncryptionType
		{
			get { return _encryptionType; }
			set
			{
				if (value != _encryptionType)
				{
					_encryptionType = value;
					OnSettingsChanged();
				}
			}
		}
		[Category("E-mail")]
		[DisplayName("From Address")]
		[Description("Indicates the from address to use when sending e-mails using the given SMTP server.")]
		public string FromAddress
		{
			get { return _fromAddress; }
			set
			{
				if (value != _fromAddress)
				{
					_fromAddress = value;
					OnSettingsChanged();
				}
			}
		}
		[Category("Authentication")]
		[DisplayName("Login")]
		[Description("Indicates the login to be used for authentication on the given SMTP server.")]
		public string LoginName
		{
			get { return _loginName; }
			set
			{
				if (value != _loginName)
				{
					_loginName = value;
					OnSettingsChanged();
				}
			}
		}
		[Category("Authentication")]
		[DisplayName("Password")]
		[Description("Indicates the password to be used for authentication on the given SMTP server.")]
		[PasswordPropertyText(true)]
		[XmlIgnore]
		public string Password
		{
			get { return _password; }
			set
			{
				if (value != _password)
				{
					_password = value;
					OnSettingsChanged();
				}
			}
		}
		[Browsable(false)]
		[XmlElement("Password")]
		public string PasswordEncrypted
		{
			// Only this property reaches the XML, since Password is ignored. An empty password
			// round-trips as an empty string without ever calling DataProtection.
			get { return string.IsNullOrEmpty(this.Password) ? string.Empty : DataProtection.Encrypt(this.Password); }
			// Assigning through Password means a loaded value that differs from the current one
			// raises a change notification.
			set { this.Password = string.IsNullOrEmpty(value) ? string.Empty : DataProtection.Decrypt(value); }
		}
		[Category("SMTP Server")]
		[DisplayName("Server Name")]
		[Description("Indicates the name of the SMTP server that should be used for sending e-mail notifications.")]
		public string ServerName
		{
			get { return _serverName; }
			set
			{
				if (value != _serverName)
				{
					_serverName = value;
					OnSettingsChanged();
				}
			}
		}
		[Category("SMTP Server")]
		[DisplayName("Server Port")]
		[Description("Indicates the port of the SMTP server that should be used for sending e-mail notifications.")]
		public int ServerPort
		{
			get { return _serverPort; }
			set
			{
				int val = value;
				// Negative ports are stored as 0, so -5 becomes 0; the comparison runs after
				// clamping, so repeating a clamped value raises nothing.
				if (val < 0)
					val = 0;

				if (val != _serverPort)
				{
					_serverPort = val;
					OnSettingsChanged();
				}
			}
		}
		[Category("SMTP Server")]
		[DisplayName("Timeout")]
		[Description("Indicates the wait time (in seconds) before terminating an attempt to send an e-mail.")]
		public int ServerTimeout
		{
			get { return _serverTimeout; }
			set
			{
				int val = value;
				// Seconds are limited to 10 through 600: 5 is stored as 10 and 1000 as 600.
				if (val < 10)
					val = 10;
				else if (val > 600)
					val = 600;

				if (val != _serverTimeout)
				{
					_serverTimeout = val;
					OnSettingsChanged();
				}
			}
		}

		#endregion

		#region Constructor and Internals

		public SmtpSettings()
		{
		}

		public static SmtpSettings Instance
		{
			get
			{
				// The first check is made without the lock; CreateInstance checks again inside it,
				// so concurrent first calls still build one instance.
				if (_instance == null)
				{
					CreateInstance();
				}

				return _instance;
			}
		}
		public static void CreateInstance()
		{
			lock (typeof(SmtpSettings))
			{
				bool markChanged = false;

				if (_instance == null)
				{
					// The "as" cast gives null when loading returns nothing or an object of
					// another type, which leads to the default instance below.
					_instance = Settings.Load(SmtpSettings.fileName, typeof(SmtpSettings), null) as SmtpSettings;
					markChanged = true;
				}

				if (_instance == null)
				{
					_instance = new SmtpSettings();
					markChanged = true;
				}

				// markChanged is only set when this call created the instance, so auto-save is
				// switched on and the instance is added to Items once.
				if (markChanged && _instance != null)
				{
					_instance.AutoSaveEnabled = true;
					Items.Add(_instance);
				}
			}
		}

		#endregion

		#region ICustomTypeDescriptor Members

		public virtual AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(GetType());
		}
		public virtual string GetClassName()
		{
			return TypeDescriptor.GetClassName(GetType());
		}
		public virtual string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(GetType());
		}
		public virtual TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(GetType());
		}
		public virtual EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(GetType());
		}
		public virtual PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(GetType());
		}
		public virtual object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(GetType(), editorBaseType);
		}
		public virtual EventDescriptorCollection GetEvents()
		{
			return GetEvents(null);
		}
		public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(GetType(), attributes);
		}
		public virtual PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}
		public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// With Custom authentication the standard descriptors are returned unchanged.
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this.GetType(), attributes);

			if (SmtpAuthenticationType.Custom == this.AuthenticationType)
				return props;

			// The new array keeps each descriptor at its original index, so property order is
			// preserved.
			PropertyDescriptor[] pda = new PropertyDescriptor[props.Count];

			for (int i = 0; i < props.Count; i++)
			{
				PropertyDescriptor pd = props[i];

				// Names are matched ignoring case, and only these three rows get a wrapped
				// descriptor.
				if (0 == string.Compare(pd.Name, "LoginName", StringComparison.OrdinalIgnoreCase) ||
					 0 == string.Compare(pd.Name, "Password", StringComparison.OrdinalIgnoreCase) ||
					 0 == string.Compare(pd.Name, "PasswordEncrypted", StringComparison.OrdinalIgnoreCase))
					pda[i] = new ReadOnlyPropertyDescriptor(pd, true);

				else
					pda[i] = pd;
			}

			return new PropertyDescriptorCollection(pda);
		}
		public virtual object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor acts on this same object, whether it is wrapped or not.
			return this;
		}

		#endregion

		#region Serialization Support

		/// <summary>
		/// True when at least one property differs from its default, such as a port other than 25
		/// or a non-empty server name.
		/// </summary>
		public bool ShouldSerialize()
		{
			return this.ShouldSerializeAuthenticationType() || this.ShouldSerializeEncryptionType()
					|| this.ShouldSerializeFromAddress() || this.ShouldSerializeLoginName() || this.ShouldSerializePassword()
					|| this.ShouldSerializeServerName() || this.ShouldSerializeServerPort() || this.ShouldSerializeServerTimeout();
		}

		// -- ResetXxx methods that allow the IDE's property grid to reset a property value
		public void ResetAuthenticationType() { this.AuthenticationType = SmtpAuthenticationType.None; }
		public void ResetEncryptionType() { this.EncryptionType = SmtpEncryptionType.None; }
		public void ResetFromAddress() { this.FromAddress = string.Empty; }
		public void ResetLoginName() { this.LoginName = string.Empty; }
		public void ResetPassword() { this.Password = string.Empty; }
		/// <summary>
		/// The encrypted form has no state of its own, so resetting it clears the plain password.
		/// </summary>
		public void ResetPasswordEncrypted() { this.ResetPassword(); }
		public void ResetServerName() { this.ServerName = string.Empty; }
		/// <summary>
		/// Port 25 and timeout 60 match the field initializers and the checks in
		/// ShouldSerializeServerPort and ShouldSerializeServerTimeout.
		/// </summary>
		public void ResetServerPort() { this.ServerPort = 25; }
		public void ResetServerTimeout() { this.ServerTimeout = 60; }
		// -- ShouldSerializeXxx methods that allow the IDE's property grid to decide whether or not to display property values in bold
		public bool ShouldSerializeAuthenticationType() { return SmtpAuthenticationType.None != this.AuthenticationType; }
		public bool ShouldSerializeEncryptionType() { return SmtpEncryptionType.None != this.EncryptionType; }
		public bool ShouldSerializeFromAddress() { return !string.IsNullOrEmpty(this.FromAddress); }
		public bool ShouldSerializeLoginName() { return !string.IsNullOrEmpty(this.LoginName); }
		public bool ShouldSerializePassword() { return !string.IsNullOrEmpty(this.Password); }
		public bool ShouldSerializePasswordEncrypted() { return this.ShouldSerializePassword(); }
		public bool ShouldSerializeServerName() { return !string.IsNullOrEmpty(this.ServerName); }
		public bool ShouldSerializeServerPort() { return (25 != this.ServerPort); }
		public bool ShouldSerializeServerTimeout() { return (60 != this.ServerTimeout); }

		#endregion

		/// <summary>
		/// These initial values equal the Reset defaults, so a new instance reports nothing to
		/// serialize.
		/// </summary>
		private string _fromAddress = string.Empty;
		private string _loginName = string.Empty;
		private string _password = string.Empty;
		private string _serverName = string.Empty;
		private int _serverPort = 25;
		private int _serverTimeout = 60;
	}
}
