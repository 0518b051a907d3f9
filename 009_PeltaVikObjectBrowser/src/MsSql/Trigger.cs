/*
 * Wraps an SMO trigger as a browser node that can be dropped and that shows creation and
 * modification dates plus the enabled, encrypted and not-for-replication flags. The dates are
 * captured as strings by LocalRefresh, which the constructor runs with every option off and
 * Refresh runs with the caller's options. The flags are read from SMO on every access. An
 * SmoException becomes "N/A" for a date or false for a flag.
 */
using System.ComponentModel;
using System.Xml.Serialization;

using Microsoft.SqlServer.Management.Smo;
using Infragistics.Win;
using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class Trigger : MsSqlNamedSource
    {
        // SMO Objects
        readonly Microsoft.SqlServer.Management.Smo.Trigger smoTrigger;
        /// <summary>
        /// Empty means the date could not be read or SMOTrigger is null; the properties show that
        /// as "N/A".
        /// </summary>
        private string dateCreated = string.Empty;
        private string dateLastModified = string.Empty;

        [Browsable(false)]
        public override bool CanDelete
        {
            get { return true; }
        }

        public override bool ContainsDynamicItems
        {
            get { return false; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.Trigger SMOTrigger
        {
            get { return smoTrigger; }
        }

        [DisplayName("Date Created")]
        public string DateCreated
        {
            get
            {
                if (dateCreated.Length == 0) return "N/A";
                else return dateCreated;
            }
        }

        [DisplayName("Date Last Modified")]
        public string DateLastModified
        {
            get
            {
                if (dateLastModified.Length == 0) return "N/A";
                else return dateLastModified;
            }
        }

        [DisplayName("Is Enabled")]
        public bool IsEnabled
        {
            get
            {
                try
                {
                    // Only SmoException is caught. A null SMOTrigger and a failed read both give
                    // false, so false here does not prove the trigger is disabled.
                    if (SMOTrigger != null)
                    {
                        return SMOTrigger.IsEnabled;
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return false;
            }
        }

        [DisplayName("Is Encrypted")]
        public bool IsEncrypted
        {
            get
            {
                try
                {
                    if (SMOTrigger != null)
                    {
                        return SMOTrigger.IsEncrypted;
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return false;
            }
        }

        [DisplayName("Not For Replication")]
        public bool NotForReplication
        {
            get
            {
                try
                {
                    if (SMOTrigger != null)
                    {
                        return SMOTrigger.NotForReplication;
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Trigger"/> class.
        /// </summary>
        /// <param name="smoTrigger">The SMO trigger.</param>
        public Trigger(Microsoft.SqlServer.Management.Smo.Trigger smoTrigger)
            : base(smoTrigger)
        {
            this.smoTrigger = smoTrigger;

            // With every option false, only the date capture at the end of LocalRefresh runs, so
            // both dates are set when the node is built.
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// Drops the trigger.
        /// </summary>
        public override void Delete()
        {
            if (SMOTrigger != null)
            {
                // With a null SMOTrigger nothing happens and no error is raised.
                SMOTrigger.Drop();
            }
        }

        /// <summary>
        /// Both the constructor and this override use the private LocalRefresh, so they run the
        /// same steps.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }

        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            // The steps run in a fixed order: remove dynamic items, reload the SMO object, run the
            // base refresh, update the display name, then read the dates. The dates are therefore
            // read from the reloaded SMO object.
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
                // The base receives only callBaseRefresh as true and false for the rest, because
                // this method handles those steps itself.
                base.Refresh(callBaseRefresh, false, false, false);
            }

            if (updateDisplayName)
            {
                UpdateDisplayName();
            }

            if (SMOTrigger != null)
            {
                try
                {
                    // The "g" format uses the current culture's short date and short time pattern.
                    // If reading fails with an SmoException, the empty string makes DateCreated
                    // show "N/A".
                    dateCreated = SMOTrigger.CreateDate.ToString("g");
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    dateCreated = string.Empty;
                }

                try
                {
                    dateLastModified = SMOTrigger.DateLastModified.ToString("g");
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    dateLastModified = string.Empty;
                }
            }
        }
    }
}
