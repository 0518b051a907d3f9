using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// A SymmetricKey object is an asset that can be used to perform encryption and decryption on a symmetric encryption.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class SymmetricKey : MsSqlNamedSource
	{
		/// <summary>
		/// Each cached string is empty when unreadable; the matching property then shows "N/A".
		/// </summary>
		private string dateCreated = string.Empty;
		private string dateLastModified = string.Empty;
		private string encryptionAlgorithm = string.Empty;
		private readonly Microsoft.SqlServer.Management.Smo.SymmetricKey smoSymmetricKey;

		public SymmetricKey(Microsoft.SqlServer.Management.Smo.SymmetricKey smoSymmetricKey) :
			base(smoSymmetricKey)
		{
			this.smoSymmetricKey = smoSymmetricKey;
			// All flags false: only dates and algorithm are cached while the object is
			// constructed.
			LocalRefresh(false, false, false, false);
		}

		#region Behaviors
		/// <summary>
		/// Deletes the object.
		/// </summary>
		public override void Delete()
		{
			// Does nothing when there is no SMO object; errors from Drop are not caught here.
			if (SMOSymmetricKey != null)
			{
				SMOSymmetricKey.Drop();
			}
		}
		/// <summary>
		/// Refreshes the object.
		/// </summary>
		/// <param name="callBaseRefresh">If true, calls the base refresh method.</param>
		/// <param name="removeDynamicItems">If true remove sub items that are added dynamically from the SMO object.</param>
		/// <param name="updateDisplayName">If true reloads the display name from the SMO object.</param>
		/// <param name="refreshSMOObject">If true refresh the SMO object collection.</param>
		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
		}
		/// <summary>
		/// Refreshes the object.
		/// </summary>
		/// <param name="callBaseRefresh">If true, calls the base refresh method.</param>
		/// <param name="removeDynamicItems">If true remove sub items that are added dynamically from the SMO object.</param>
		/// <param name="updateDisplayName">If true reloads the display name from the SMO object.</param>
		/// <param name="refreshSMOObject">If true refresh the SMO object collection.</param>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			// Order matters: items are removed and the SMO object reloaded before the base refresh
			// and display name use it.
			if (removeDynamicItems)
			{
				RemoveDynamicItems();
			}

			if (refreshSMOObject)
			{
				RefreshSMOObject();
			}

			if (callBaseRefresh)
			{
				base.Refresh(callBaseRefresh, false, false, false);
			}

			if (updateDisplayName)
			{
				UpdateDisplayName();
			}

			if (SMOSymmetricKey != null)
			{
				try
				{
					// Each value is read in its own try so one SmoException does not stop the
					// others from being cached.
					dateCreated = SMOSymmetricKey.CreateDate.ToString("g");
				}
				catch (SmoException)
				{
					dateCreated = string.Empty;
				}

				try
				{
					dateLastModified = SMOSymmetricKey.DateLastModified.ToString("g");
				}
				catch (SmoException)
				{
					dateLastModified = string.Empty;
				}

				try
				{
					// Maps the SMO enum to a display label; any unlisted value gives empty, shown
					// as "N/A".
					switch (SMOSymmetricKey.EncryptionAlgorithm)
					{
						case SymmetricKeyEncryptionAlgorithm.RC2:
							encryptionAlgorithm = "RC2";
							break;
						case SymmetricKeyEncryptionAlgorithm.RC4:
							encryptionAlgorithm = "RC4";
							break;
						case SymmetricKeyEncryptionAlgorithm.Des:
							encryptionAlgorithm = "DES";
							break;
						case SymmetricKeyEncryptionAlgorithm.TripleDes:
							encryptionAlgorithm = "Triple DES";
							break;
						case SymmetricKeyEncryptionAlgorithm.DesX:
							encryptionAlgorithm = "DESX";
							break;
						case SymmetricKeyEncryptionAlgorithm.Aes128:
							encryptionAlgorithm = "AES 128";
							break;
						case SymmetricKeyEncryptionAlgorithm.Aes192:
							encryptionAlgorithm = "AES 192";
							break;
						case SymmetricKeyEncryptionAlgorithm.Aes256:
							encryptionAlgorithm = "AES 256";
							break;
						default:
							encryptionAlgorithm = string.Empty;
							break;
					}
				}
				catch (SmoException)
				{
					encryptionAlgorithm = string.Empty;
				}
			}
		}
		#endregion

		#region ObjectBase Overrides
		/// <summary>
		/// Gets a value indicating whether the object can be deleted.
		/// </summary>
		[Browsable(false)]
		public override bool CanDelete
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the object contains dynamically added items.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public override bool ContainsDynamicItems
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Browsables
		/// <summary>
		/// Gets the SMO symmetric key object.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.SymmetricKey SMOSymmetricKey
		{
			get
			{
				return smoSymmetricKey;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the date the object was created.
		/// </summary>
		[DisplayName("Date Created")]
		public string DateCreated
		{
			get
			{
				if (dateCreated.Length > 0)
				{
					return dateCreated;
				}
				return "N/A";
			}
		}
		/// <summary>
		/// Gets the date the key was last modified.
		/// </summary>
		[DisplayName("Date Last Modified")]
		public string DateLastModified
		{
			get
			{
				if (dateLastModified.Length > 0)
				{
					return dateLastModified;
				}
				return "N/A";
			}
		}
		/// <summary>
		/// Gets the encryption algorithm for the key.
		/// </summary>
		[DisplayName("Encryption Algorithm")]
		public string EncryptionAlgorithm
		{
			get
			{
				if (encryptionAlgorithm.Length > 0)
				{
					return encryptionAlgorithm;
				}
				return "N/A";
			}
		}
		/// <summary>
		/// Gets a value indication whether this is open.
		/// </summary>
		[DisplayName("Is Open")]
		public bool IsOpen
		{
			get
			{
				try
				{
					if (SMOSymmetricKey != null)
					{
						return SMOSymmetricKey.IsOpen;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Gets the key GUID.
		/// </summary>
		[DisplayName("Key Guid")]
		public Guid KeyGuid
		{
			get
			{
				try
				{
					if (SMOSymmetricKey != null)
					{
						return SMOSymmetricKey.KeyGuid;
					}
				}
				catch (SmoException)
				{
				}
				// Guid.Empty is returned when the SMO object is null or the read fails.
				return Guid.Empty;
			}
		}
		/// <summary>
		/// Gets the length of the key.
		/// </summary>
		[DisplayName("Key Length")]
		public int KeyLength
		{
			get
			{
				try
				{
					if (SMOSymmetricKey != null)
					{
						return SMOSymmetricKey.KeyLength;
					}
				}
				catch (SmoException)
				{
				}
				// Zero means the length could not be read, not a key of zero length.
				return 0;
			}
		}
		/// <summary>
		/// Gets the owner of the key.
		/// </summary>
		[DisplayName("Owner")]
		public string Owner
		{
			get
			{
				try
				{
					if (SMOSymmetricKey != null)
					{
						return SMOSymmetricKey.Owner;
					}
				}
				catch (SmoException)
				{
				}
				return string.Empty;
			}
		}
		#endregion
	}
}
