/*
 * Wraps an SMO rule as a browser node and adds a creation-date property. The date is cached in
 * dateCreated and loaded lazily on the first read of DateCreated, or eagerly at the end of a
 * refresh when ShouldRetrievePropertiesResolved is true. Refresh and the constructor both go
 * through LocalRefresh, which runs the requested steps in a fixed order and then invalidates the
 * cached date.
 */
using System;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using PeltaVik;
using PeltaVik.ConnectionProperties;
using System.Xml.Serialization;
using PeltaVik.Design;
using PeltaVik.ComponentModel;
using System.ComponentModel;

namespace
									PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class Rule : DefaultRuleBase
    {
        private readonly Microsoft.SqlServer.Management.Smo.Rule smoRule;
        /// <summary>
        /// Formatted creation date; empty means not available, whether it is unread or the read
        /// failed.
        /// </summary>
        private String dateCreated = String.Empty;

        /// <summary>
        /// Kept out of serialization, so a deserialized instance starts with the flag false and
        /// reloads the date on first read.
        /// </summary>
        [NonSerialized]
        private Boolean dateCreatedLoaded;

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.Rule SMORule
        {
            get
            {
                return smoRule;
            }
        }

        [DisplayName("Date Created")]
        public String DateCreated
        {
            get
            {
                if (!dateCreatedLoaded)
                {
                    LoadDateCreated();
                }
                // An empty cache after loading, as when SMO threw, is shown as "N/A".
                return (dateCreated.Length == 0) ? "N/A" : dateCreated;
            }
        }

        public Rule(Server server, Microsoft.SqlServer.Management.Smo.Rule smoRule)
            : base(server, smoRule)
        {
            this.smoRule = smoRule;

            // With every flag false, only the date-cache reset at the end of LocalRefresh runs.
            LocalRefresh(false, false, false, false);
        }

        public override void Refresh(Boolean callBaseRefresh, Boolean removeDynamicItems, Boolean updateDisplayName, Boolean refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }

        private void LoadDateCreated()
        {
            try
            {
                // Format "g" gives the current culture's short date plus short time.
                dateCreated = SMORule.CreateDate.ToString("g");
            }
            catch (SmoException)
            {
                dateCreated = String.Empty;
            }

            // Set after success or failure, so a failed read is not retried until the next refresh
            // clears the flag.
            dateCreatedLoaded = true;
        }

        private void LocalRefresh(Boolean callBaseRefresh, Boolean removeDynamicItems, Boolean updateDisplayName, Boolean refreshSMOObject)
        {
            if (removeDynamicItems)
            {
                RemoveDynamicItems();
            }

            // The SMO object is refreshed before the base refresh and the display-name update so
            // both read current values.
            if (refreshSMOObject)
            {
                RefreshSMOObject();
            }

            if (callBaseRefresh)
            {
                base.Refresh(true, false, false, false);
            }

            if (updateDisplayName)
            {
                UpdateDisplayName();
            }

            if (SMORule != null)
            {
                // Cleared so the date is re-read from the refreshed SMO object rather than served
                // from stale cached text.
                dateCreatedLoaded = false;
                if (ShouldRetrievePropertiesResolved)
                {
                    LoadDateCreated();
                }
            }
        }
    }
}
