/*
 * Wraps a SQL Server asymmetric key, reached through SMO, for display in the object browser's
 * property grid. The constructor stores the SMO key and calls LocalRefresh with all flags off,
 * which caches display labels for the key encryption algorithm and the private key encryption
 * type. Refresh passes its flags to the same routine. Key length and owner are not cached; they
 * are read from SMO each time the property is accessed. Delete drops the key on the server.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik;
using PeltaVik.ComponentModel;
using PeltaVik.Configuration;
using PeltaVik.Design;
using PeltaVik.ObjectBrowser;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Editor(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Description("")]
    public class AsymmetricKey : MsSqlNamedSource
    {
        #region Local Storage
        /// <summary>
        /// Cached display labels. An empty string marks an unmapped value or a failed read, and
        /// both getters show "N/A" for it.
        /// </summary>
        string keyEncryptionAlgorithm = string.Empty, privateKeyEncryptionType = string.Empty;
        #endregion

        #region ObjectBase Overrides
        [Browsable(false)]
        public override bool CanDelete
        {
            get { return true; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public override bool ContainsDynamicItems
        {
            get { return false; }
        }
        #endregion

        #region AsymmetricKey
        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.AsymmetricKey SMOAsymmetricKey { get; private set; }

        public AsymmetricKey(Microsoft.SqlServer.Management.Smo.AsymmetricKey smoAsymmetricKey) : base(smoAsymmetricKey)
        {
            this.SMOAsymmetricKey = smoAsymmetricKey;
            LocalRefresh(false, false, false, false);
        }
        #endregion

        #region AsymmetricKey Base class Override
        public override void Delete()
        {
            if (this.SMOAsymmetricKey != null)
            {
                this.SMOAsymmetricKey.Drop();
            }
        }

        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
        #endregion

        #region Local Support
        /// <summary>
        /// The steps run in the same order as for the other SMO wrappers: remove dynamic items,
        /// refresh the SMO object, run the base refresh with the other flags false, update the
        /// display name, then re-read the labels.
        /// </summary>
        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            if (removeDynamicItems)
            {
                this.RemoveDynamicItems();
            }
            if (refreshSMOObject)
            {
                this.RefreshSMOObject();
            }
            if (callBaseRefresh)
            {
                base.Refresh(callBaseRefresh, false, false, false);
            }
            if (updateDisplayName)
            {
                UpdateDisplayName();
            }
            if (this.SMOAsymmetricKey != null)
            {
                try
                {
                    // Only the three RSA sizes listed here get a label. Any other algorithm value
                    // falls to the default branch, stays empty, and so displays as "N/A".
                    switch (this.SMOAsymmetricKey.KeyEncryptionAlgorithm)
                    {
                        case AsymmetricKeyEncryptionAlgorithm.Rsa512:
                            keyEncryptionAlgorithm = "RSA 512";
                            break;
                        case AsymmetricKeyEncryptionAlgorithm.Rsa1024:
                            keyEncryptionAlgorithm = "RSA 1024";
                            break;
                        case AsymmetricKeyEncryptionAlgorithm.Rsa2048:
                            keyEncryptionAlgorithm = "RSA 2048";
                            break;
                        default:
                            keyEncryptionAlgorithm = string.Empty;
                            break;
                    }
                }
                catch (SmoException)
                {
                    // A failed read clears the label instead of keeping a value from an earlier
                    // refresh.
                    keyEncryptionAlgorithm = string.Empty;
                }
                try
                {
                    // Only NoKey, MasterKey and Password are mapped. Any other enum value leaves
                    // the label empty.
                    switch (this.SMOAsymmetricKey.PrivateKeyEncryptionType)
                    {
                        case Microsoft.SqlServer.Management.Smo.PrivateKeyEncryptionType.NoKey:
                            privateKeyEncryptionType = "No Key";
                            break;
                        case Microsoft.SqlServer.Management.Smo.PrivateKeyEncryptionType.MasterKey:
                            privateKeyEncryptionType = "Master Key";
                            break;
                        case Microsoft.SqlServer.Management.Smo.PrivateKeyEncryptionType.Password:
                            privateKeyEncryptionType = "Password";
                            break;
                        default:
                            privateKeyEncryptionType = string.Empty;
                            break;
                    }
                }
                catch (SmoException)
                {
                    // This catch is separate from the algorithm's, so a failure here does not
                    // affect keyEncryptionAlgorithm.
                    privateKeyEncryptionType = string.Empty;
                }
            }

        }
        #endregion

        #region MsSqlNamedSource Property Override
        [DisplayName("Key Encryption Algorithm")]
        public string KeyEncryptionAlgorithm
        {
            // An empty cached label is shown as "N/A".
            get { return this.keyEncryptionAlgorithm.Length == 0 ? "N/A" : this.keyEncryptionAlgorithm; }
        }
        [DisplayName("Key Length")]
        public int KeyLength
        {
            get
            {
                // The key length is read from SMO each time. A null key or an SmoException returns
                // 0, so a 0 here cannot be told apart from a failed read.
                try
                {
                    if (this.SMOAsymmetricKey != null)
                    {
                        return this.SMOAsymmetricKey.KeyLength;
                    }
                }
                catch (SmoException)
                {
                }
                return 0;
            }
        }
        [DisplayName("Owner")]
        public string Owner
        {
            get
            {
                // The owner is read from SMO each time. A null key or an SmoException gives an
                // empty string rather than "N/A".
                try
                {
                    if (this.SMOAsymmetricKey != null)
                    {
                        return this.SMOAsymmetricKey.Owner;
                    }
                }
                catch (SmoException)
                {
                }
                return string.Empty;
            }
        }
        [DisplayName("Private Key Encryption Type")]
        public string PrivateKeyEncryptionType
        {
            // An empty cached label is shown as "N/A", the same way as KeyEncryptionAlgorithm.
            get { return this.privateKeyEncryptionType.Length == 0 ? "N/A" : this.privateKeyEncryptionType; }
        }
        #endregion
    }
}
