/*
 * Wraps a SQL Server certificate, reached through SMO, as an object-browser item whose dates,
 * private key protection, issuer, owner, serial and subject appear in a property grid. The
 * constructor stores the SMO certificate and calls LocalRefresh with all flags off, which caches
 * the expiration date, the start date and a label for the private key encryption type. Refresh
 * passes its flags to the same routine. Issuer, Owner, Serial and Subject are read from SMO on
 * each access and are not cached. Delete drops the certificate on the server.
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
    public class Certificate : MsSqlNamedSource
    {
        #region Local Storage
        /// <summary>
        /// Cached display strings. An empty value means a failed read, an unmapped value, or a null
        /// SMO certificate, and the getters show it as "N/A".
        /// </summary>
        private string expirationDate = string.Empty, privateKeyEncryptionType = string.Empty, startDate = string.Empty;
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

        #region Certificate
        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.Certificate SMOCertificate { get; private set; }

        public Certificate(Microsoft.SqlServer.Management.Smo.Certificate smoCertificate) : base(smoCertificate)
        {
            this.SMOCertificate = smoCertificate;
            LocalRefresh(false, false, false, false);
        }
        #endregion

        #region Certificate Base class Override
        public override void Delete()
        {
            if (this.SMOCertificate != null)
            {
                this.SMOCertificate.Drop();
            }
        }
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
        #endregion

        #region Local Support
        /// <summary>
        /// The steps run in this order: remove dynamic items, refresh the SMO object, run the base
        /// refresh with the other flags false, update the display name, then reload the three
        /// cached values.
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
            if (this.SMOCertificate != null)
            {
                // The three cached values each have their own try block, so an SmoException while
                // reading one leaves the other two as they were loaded.
                try
                {
                    // The "g" format gives short date plus short time in the current culture. The
                    // same format is used for the start date.
                    this.expirationDate = this.SMOCertificate.ExpirationDate.ToString("g");
                }
                catch (SmoException)
                {
                    this.expirationDate = string.Empty;
                }
                try
                {
                    // Only NoKey, MasterKey and Password are mapped to labels. Any other value
                    // stays empty and displays as "N/A".
                    switch (this.SMOCertificate.PrivateKeyEncryptionType)
                    {
                        case Microsoft.SqlServer.Management.Smo.PrivateKeyEncryptionType.NoKey:
                            this.privateKeyEncryptionType = "No Key";
                            break;
                        case Microsoft.SqlServer.Management.Smo.PrivateKeyEncryptionType.MasterKey:
                            this.privateKeyEncryptionType = "Master Key";
                            break;
                        case Microsoft.SqlServer.Management.Smo.PrivateKeyEncryptionType.Password:
                            this.privateKeyEncryptionType = "Password";
                            break;
                        default:
                            this.privateKeyEncryptionType = string.Empty;
                            break;
                    }
                }
                catch (SmoException)
                {
                    privateKeyEncryptionType = string.Empty;
                }
                try
                {
                    // A failure here clears only the start date.
                    this.startDate = this.SMOCertificate.StartDate.ToString("g");
                }
                catch (SmoException)
                {
                    this.startDate = string.Empty;
                }
            }
        }
        #endregion

        #region MsSqlNamedSource Property Override
        [DisplayName("Expiration Date")]
        public string ExpirationDate
        {
            // An empty cached date is shown as "N/A".
            get { return this.expirationDate.Length == 0 ? "N/A" : this.expirationDate; }
        }
        [DisplayName("Issuer")]
        public string Issuer
        {
            get
            {
                // The issuer is read from SMO each time. A null certificate or an SmoException
                // gives an empty string.
                try
                {
                    if (this.SMOCertificate != null)
                    {
                        return this.SMOCertificate.Issuer;
                    }
                }
                catch (SmoException)
                {
                }
                return string.Empty;
            }
        }
        [DisplayName("Owner")]
        public string Owner
        {
            get
            {
                try
                {
                    // The owner follows the same rule: it is read live, and a failure or a null
                    // certificate gives an empty string.
                    if (this.SMOCertificate != null)
                    {
                        return this.SMOCertificate.Owner;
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
            // An empty cached label is shown as "N/A".
            get { return this.privateKeyEncryptionType.Length == 0 ? "N/A" : this.privateKeyEncryptionType; }
        }
        [DisplayName("Serial")]
        public string Serial
        {
            get
            {
                // The serial is read live and falls back to an empty string, not "N/A".
                try
                {
                    if (this.SMOCertificate != null)
                    {
                        return this.SMOCertificate.Serial;
                    }
                }
                catch (SmoException)
                {
                }
                return string.Empty;
            }
        }
        [DisplayName("Subject")]
        public string Subject
        {
            get
            {
                // The subject is read live and falls back to an empty string on a null certificate
                // or an SmoException.
                try
                {
                    if (this.SMOCertificate != null)
                    {
                        return this.SMOCertificate.Subject;
                    }
                }
                catch (SmoException)
                {
                }
                return string.Empty;
            }
        }
        [DisplayName("Start Date")]
        public string StartDate
        {
            // An empty cached start date is shown as "N/A".
            get { return this.startDate.Length == 0 ? "N/A" : this.startDate; }
        }
        #endregion
    }
}
