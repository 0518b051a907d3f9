/*
 * Wraps a SQL Server application role, reached through SMO, as an object-browser item whose
 * creation date, last-modified date and default schema show in a property grid. The constructor
 * stores the SMO role and calls LocalRefresh with every flag off, so at first only the two cached
 * date strings are filled. Refresh later passes its flags to that same routine. Renaming goes
 * through the Name setter, which raises a cancellable event, renames the role on the server,
 * refreshes, then raises the after-change event. Delete drops the role on the server.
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
    public class ApplicationRole : MsSqlNamedSource
    {
        /// <summary>
        /// Cached, formatted dates. An empty string means the read failed or the SMO role was null,
        /// and the getters below show "N/A" for that case.
        /// </summary>
        string dateCreated = string.Empty, dateLastModified = string.Empty;

        #region ObjectBase Overrides
        [Browsable(false)]
        public override bool CanDelete
        {
            get { return true; }
        }
        [Browsable(false)]
        public override bool CanRename
        {
            get { return true; }
        }
        [Browsable(false)]
        [XmlIgnore]
        public override bool ContainsDynamicItems
        {
            get { return false; }
        }
        public override string Name
        {
            get { return base.Name; }
            set
            {
                // Null becomes empty and the value is trimmed before comparing. For a role named
                // "Sales", setting " Sales " does nothing. When SMOApplicationRole is null, the
                // setter does nothing at all.
                string s = value ?? string.Empty;
                s = s.Trim();
                if (this.SMOApplicationRole != null && s != this.SMOApplicationRole.Name)
                {
                    // Handlers may cancel or change the name. The server rename uses e.NewName,
                    // not s.
                    BeforeNameChangedEventArgs e = new BeforeNameChangedEventArgs(this.SMOApplicationRole.Name, s, ValidateResult.Valid);
                    this.OnBeforeNameChanged(e);
                    if (!e.Cancel)
                    {
                        this.SMOApplicationRole.Rename(e.NewName);
                        // Refresh, the after-change event and the Modified flag come only after
                        // Rename returns. If Rename throws, none of the three runs and no
                        // after-change event is raised.
                        Refresh();
                        this.OnAfterNameChanged();
                        this.Modified = true;
                    }
                }
            }
        }
        #endregion

        #region ApplicationRole
        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.ApplicationRole SMOApplicationRole { get; private set; }
        public ApplicationRole(Microsoft.SqlServer.Management.Smo.ApplicationRole smoApplicationRole) : base(smoApplicationRole)
        {
            this.SMOApplicationRole = smoApplicationRole;
            LocalRefresh(false, false, false, false);
        }
        #endregion

        #region ApplicationRole Base class Override
        public override void Delete()
        {
            if (this.SMOApplicationRole != null)
            {
                this.SMOApplicationRole.Drop();
            }
        }
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
        #endregion

        #region Local Support
        /// <summary>
        /// The steps run in a fixed order: drop dynamic items, refresh the SMO object, run the base
        /// refresh, update the display name, and last re-read the dates. For example, Refresh(true,
        /// false, true, false) runs the base refresh, then UpdateDisplayName, then reloads both
        /// dates.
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
                // The base gets false for the other three flags because this method handles those
                // steps itself.
                base.Refresh(callBaseRefresh, false, false, false);
            }
            if (updateDisplayName)
            {
                UpdateDisplayName();
            }
            if (this.SMOApplicationRole != null)
            {
                // Each date is read in its own try block, so an SmoException on one leaves the
                // other value intact. A failed read stores an empty string, which shows as "N/A".
                try
                {
                    // The "g" format gives short date plus short time in the current culture.
                    dateCreated = this.SMOApplicationRole.CreateDate.ToString("g");
                }
                catch (SmoException)
                {
                    dateCreated = string.Empty;
                }
                try
                {
                    dateLastModified = this.SMOApplicationRole.DateLastModified.ToString("g");
                }
                catch (SmoException)
                {
                    dateLastModified = string.Empty;
                }
            }
        }
        #endregion

        #region MsSqlNamedSource Property Override
        [DisplayName("Date Created")]
        public string DateCreated
        {
            get
            {
                return this.dateCreated.Length == 0 ? "N/A" : this.dateCreated;
            }
        }
        [DisplayName("Date Last Modified")]
        public string DateLastModified
        {
            get { return this.dateLastModified.Length == 0 ? "N/A" : this.dateLastModified; }
        }
        [DisplayName("Default Schema")]
        public string DefaultSchema
        {
            get
            {
                // The default schema is read from SMO on every access and is not cached. A null
                // role or an SmoException gives an empty string, not "N/A".
                try
                {
                    if (this.SMOApplicationRole != null)
                    {
                        return this.SMOApplicationRole.DefaultSchema;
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
