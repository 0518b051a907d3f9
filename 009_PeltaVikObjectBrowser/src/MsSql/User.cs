/*
 * Wraps an SMO database user as a browser node that can be renamed and dropped and that shows
 * dates, default schema, login, login type and database access. Renaming goes through the Name
 * setter, which raises BeforeNameChanged, renames in SMO, refreshes and raises AfterNameChanged.
 * LocalRefresh clears the two dates' loaded flags and reads them at once only when
 * ShouldRetrievePropertiesResolved is true; otherwise the first read of each date property loads
 * it. The other properties read SMO on every access and fall back to an empty string, false or
 * "Unknown" on an SmoException.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Management.Smo;
using System.Xml.Serialization;

using Infragistics.Win;
using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class User : MsSqlNamedSource
    {
        /// <summary>
        /// Each flag records whether its date string has been read since construction or the last
        /// LocalRefresh, which resets both to false.
        /// </summary>
        [NonSerialized]
        private bool dateCreatedLoaded;
        [NonSerialized]
        private bool dateLastModifiedLoaded;
        /// <summary>
        /// Empty means unreadable or not yet loaded; the properties show it as "N/A".
        /// </summary>
        private string dateCreated = string.Empty;
        private string dateLastModified = string.Empty;
        // SMO Objects
        readonly Microsoft.SqlServer.Management.Smo.User smoUser;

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

        [ReadOnly(false)]
        public override string Name
        {
            // The getter returns base.Name, while the setter compares against SMOUser.Name.
            get { return base.Name; }
            set
            {
                // Null becomes empty and surrounding whitespace is trimmed, so "  bob " is
                // compared and applied as "bob". If that already equals SMOUser.Name, or SMOUser
                // is null, nothing happens.
                string newName = (value ?? string.Empty);
                newName = newName.Trim();

                if (SMOUser != null && newName != SMOUser.Name)
                {
                    // The event starts as Valid. A handler may cancel it or change NewName, and
                    // the rename uses e.NewName, not the local newName.
                    BeforeNameChangedEventArgs e = new BeforeNameChangedEventArgs(
                        SMOUser.Name,
                        newName,
                        ValidateResult.Valid
                    );
                    OnBeforeNameChanged(e);

                    if (!e.Cancel)
                    {
                        // The SMO rename comes first. The parameterless Refresh then runs before
                        // AfterNameChanged fires, and Modified is set last, only if none of the
                        // earlier calls threw.
                        SMOUser.Rename(e.NewName);
                        Refresh();
                        OnAfterNameChanged();
                        Modified = true;
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.User SMOUser
        {
            get { return smoUser; }
        }

        [DisplayName("Date Created")]
        public string DateCreated
        {
            get
            {
                // The first read after construction or a refresh loads the date unless
                // LocalRefresh already did; later reads reuse the cached string.
                if (!dateCreatedLoaded)
                {
                    LoadDateCreated();
                }

                if (dateCreated.Length == 0) return "N/A";
                else return dateCreated;
            }
        }

        [DisplayName("Date Last Modified")]
        public string DateLastModified
        {
            get
            {
                if (!dateLastModifiedLoaded)
                {
                    LoadDateLastModified();
                }

                if (dateLastModified.Length == 0) return "N/A";
                else return dateLastModified;
            }
        }

        [DisplayName("Default Schema")]
        public string DefaultSchema
        {
            get
            {
                // A null SMOUser or an SmoException yields an empty string, so an empty value does
                // not tell the two apart.
                try
                {
                    if (SMOUser != null)
                    {
                        return SMOUser.DefaultSchema;
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return string.Empty;
            }
        }

        [DisplayName("Has Database Access")]
        public bool HasDBAccess
        {
            get
            {
                try
                {
                    if (SMOUser != null)
                    {
                        return SMOUser.HasDBAccess;
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return false;
            }
        }

        [DisplayName("Login")]
        public string Login
        {
            get
            {
                try
                {
                    if (SMOUser != null)
                    {
                        return SMOUser.Login;
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return string.Empty;
            }
        }

        [DisplayName("Login Type")]
        public string LoginType
        {
            get
            {
                try
                {
                    if (SMOUser != null)
                    {
                        // Login types other than the five listed fall through to "Unknown", the
                        // same text returned on an SmoException or a null SMOUser.
                        switch (SMOUser.LoginType)
                        {
                            case Microsoft.SqlServer.Management.Smo.LoginType.WindowsUser:
                                return "Windows User";
                            case Microsoft.SqlServer.Management.Smo.LoginType.WindowsGroup:
                                return "Windows Group";
                            case Microsoft.SqlServer.Management.Smo.LoginType.SqlLogin:
                                return "SQL Login";
                            case Microsoft.SqlServer.Management.Smo.LoginType.Certificate:
                                return "Certificate";
                            case Microsoft.SqlServer.Management.Smo.LoginType.AsymmetricKey:
                                return "Asymmetric Key";
                        }
                    }
                }
                catch (Microsoft.SqlServer.Management.Smo.SmoException) { }

                return "Unknown";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="smoUser">The SMO user.</param>
        public User(Server server, Microsoft.SqlServer.Management.Smo.User smoUser)
            : base(server, smoUser)
        {
            this.smoUser = smoUser;

            // With every option false, only the date part of LocalRefresh runs. The flags are
            // reset, and if ShouldRetrievePropertiesResolved is true, both dates are read now.
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// Drops the user.
        /// </summary>
        public override void Delete()
        {
            if (SMOUser != null)
            {
                // With a null SMOUser nothing happens and no error is raised.
                SMOUser.Drop();
            }
        }

        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }

        private void LoadDateCreated()
        {
            try
            {
                // An SmoException leaves an empty string. The loaded flag is set either way, so a
                // failed read is not retried until the next LocalRefresh resets the flag.
                dateCreated = SMOUser.CreateDate.ToString("g");
            }
            catch (Microsoft.SqlServer.Management.Smo.SmoException)
            {
                dateCreated = string.Empty;
            }

            dateCreatedLoaded = true;
        }

        private void LoadDateLastModified()
        {
            try
            {
                dateLastModified = SMOUser.DateLastModified.ToString("g");
            }
            catch (Microsoft.SqlServer.Management.Smo.SmoException)
            {
                dateLastModified = string.Empty;
            }

            dateLastModifiedLoaded = true;
        }

        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            // Same step order as the trigger node: remove dynamic items, reload SMO, base refresh,
            // display name, then the date handling.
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

            if (SMOUser != null)
            {
                // Resetting the flags makes the next read of either date fetch it again from the
                // possibly reloaded SMO object.
                dateCreatedLoaded = false;
                dateLastModifiedLoaded = false;

                // When ShouldRetrievePropertiesResolved is false, the dates stay unloaded until
                // DateCreated or DateLastModified is read.
                if (ShouldRetrievePropertiesResolved)
                {
                    LoadDateCreated();
                    LoadDateLastModified();
                }
            }
        }
    }
}
