/*
 * Presents an SMO server login as a browser node that can be dropped, renamed and inspected, with
 * the password-related properties grouped under the "Password" category. LocalRefresh computes the
 * creation and modification dates and a State string; it runs from the constructor and from every
 * Refresh, and State cannot be set from outside. The other properties read SMO on each access.
 * When the SMO object is missing or raises SmoException they fall back to false, an empty string
 * or "Unknown". Renames go through the before and after name-change events, which lets handlers
 * cancel the change.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik;
using PeltaVik.ComponentModel;
using PeltaVik.IO;
using PeltaVik.ObjectBrowser;
using PeltaVik.ServiceProcess;
using PeltaVik.UI;
using System.Drawing.Design;
using PeltaVik.Data;
using System.Xml;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.Runtime.Remoting;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using System.Text.RegularExpressions;



namespace PeltaVik.ObjectBrowser.MsSql
{
    [Serializable]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(UITypeEditor))]
    [System.ComponentModel.Description("")]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]

    public class Login :
        MsSqlNamedSource
    {
        /// <summary>
        /// The date strings use empty to mean unavailable, which the getters show as "N/A". state
        /// holds the value LocalRefresh builds and State returns.
        /// </summary>
        private string dateCreated = String.Empty;
        private string dateLastModified = String.Empty;
        private string state = String.Empty;

        /// <summary>
        /// Keeps the SMO login for every property here, then loads the dates and state with all
        /// optional refresh steps turned off.
        /// </summary>
        public Login(global::Microsoft.SqlServer.Management.Smo.Login smoLogin)
            : base(smoLogin)
        {
            this.smoLogin = smoLogin;
            LocalRefresh(false, false, false, false);
        }
        /// <summary>
        /// Drops the login on the server. It does nothing when there is no SMO object and does not
        /// catch failures from Drop.
        /// </summary>
        public override void Delete()
        {
            if (this.SMOLogin != null)
            {
                this.SMOLogin.Drop();
            }
        }


        /// <summary>
        /// Overrides the base Refresh so the base version runs only through LocalRefresh when
        /// callBaseRefresh is true.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
      

        [Browsable(false)]
        public override bool CanDelete
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        public override bool CanRename
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Replaces the base flag with the SMO login's own IsSystemObject and makes it visible in
        /// the grid. It returns false when the object is missing or SMO throws SmoException.
        /// </summary>
        [Browsable(true)]
        [global::System.ComponentModel.DisplayName("Is System Object")]
        public override bool IsSystemObject
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.IsSystemObject;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }
            // Null becomes empty and the value is trimmed before being compared with the server
            // name, so differences in surrounding whitespace never trigger a rename.
            set
            {
                string theName = value ?? string.Empty;
                theName = theName.Trim();

                if (this.SMOLogin != null)
                {
                    if (theName != this.SMOLogin.Name)
                    {
                        // Handlers of the before event can cancel. The server rename uses
                        // e.NewName from the event args, not the local theName.
                        BeforeNameChangedEventArgs e = new BeforeNameChangedEventArgs(this.SMOLogin.Name, theName, ValidateResult.Valid);
                        OnBeforeNameChanged(e);
                        if (e.Cancel == false)
                        {
                            // Refresh, the after event and the Modified flag follow only a rename
                            // that did not throw.
                            this.SMOLogin.Rename(e.NewName);
                            Refresh();
                            OnAfterNameChanged();
                            Modified = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the string built in LocalRefresh. The setter discards every value, so State
        /// changes only on refresh.
        /// </summary>
        public override string State
        {
            get
            {
                return (this.state);
            }
            set
            {
                // do not allow making State be anything other than done on the refresh
            }
        }

        /// <summary>
        /// Reports the value cached at the last refresh. It does not read SMO when called.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Date Created")]
        public string DateCreated
        {
            get
            {
                if (this.dateCreated.Length == 0)
                {
                    return ("N/A");
                }

                return (dateCreated);
            }
        }

        [global::System.ComponentModel.DisplayName("Date Last Modified")]
        public string DateLastModified
        {
            get
            {
                if (this.dateLastModified.Length == 0)
                {
                    return ("N/A");
                }

                return (dateLastModified);
            }
        }

        /// <summary>
        /// Returns an empty string when there is no SMO object or SMO throws SmoException.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Default Database")]
        public string DefaultDatabase
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.DefaultDatabase;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Like IsDisabled, IsLocked and the Password-category flags, this reads SMO live and
        /// returns false for a missing object or an SmoException as well as for a real false.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Has Access")]
        public bool HasAccess
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.HasAccess;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Disabled")]
        public bool IsDisabled
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.IsDisabled;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Locked")]
        public bool IsLocked
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.IsLocked;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }
        
        [Category("Password")]
        [global::System.ComponentModel.DisplayName("Is Password Expired")]
        public bool IsPasswordExpired
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.IsPasswordExpired;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Gives spaced display names for the five SMO login types listed. Any other value, a
        /// missing SMO object or an SmoException gives "Unknown". LocalRefresh builds a separate
        /// form without spaces for State.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Login Type")]
        public string LoginType
        {
            get
            {
                if (this.SMOLogin != null)
                {
                    try
                    {
                        switch (this.SMOLogin.LoginType)
                        {
                            case global::Microsoft.SqlServer.Management.Smo.LoginType.AsymmetricKey:

                                return "Asymmetric Key";

                            case global::Microsoft.SqlServer.Management.Smo.LoginType.Certificate:

                                return "Certificate";

                            case global::Microsoft.SqlServer.Management.Smo.LoginType.SqlLogin:

                                return "Sql Login";

                            case global::Microsoft.SqlServer.Management.Smo.LoginType.WindowsGroup:

                                return "Windows Group";

                            case global::Microsoft.SqlServer.Management.Smo.LoginType.WindowsUser:

                                return "Windows User";
                        }
                    }
                    catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                    {
                    }
                }

                return "Unknown";
            }
        }

        [Category("Password")]
        [global::System.ComponentModel.DisplayName("Must Change Password")]
        public bool MustChangePassword
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.MustChangePassword;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [Category("Password")]
        [global::System.ComponentModel.DisplayName("Password Expiration Enabled")]
        public bool PasswordExpirationEnabled
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.PasswordExpirationEnabled;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [Category("Password")]
        [global::System.ComponentModel.DisplayName("Password Policy Enforced")]
        public bool PasswordPolicyEnforced
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.PasswordPolicyEnforced;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Maps DenyWindowsLogin to "Deny" or "Grant". The same flag adds the "Deny" suffix to
        /// State.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Permission Type")]
        public string PermissionType
        {
            get
            {
                try
                {
                    if (this.SMOLogin != null)
                    {
                        return this.SMOLogin.DenyWindowsLogin == true ? "Deny" : "Grant";
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return "Unknown";
            }
        }

        /// <summary>
        /// Readonly and set only in the constructor; SMOLogin exposes it unchanged.
        /// </summary>
        private readonly global::Microsoft.SqlServer.Management.Smo.Login smoLogin;

        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public global::Microsoft.SqlServer.Management.Smo.Login SMOLogin
        {
            get
            {
                return (this.smoLogin);
            }
        }

        /// <summary>
        /// The steps run in the same order as on the other MsSql nodes: dynamic items, SMO reload,
        /// base refresh with its other flags off, then the display name. The cached values are
        /// rebuilt last from the reloaded object.
        /// </summary>
        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            if (removeDynamicItems == true)
            {
                RemoveDynamicItems();
            }

            if (refreshSMOObject == true)
            {
                RefreshSMOObject();
            }

            if (callBaseRefresh == true)
            {
                base.Refresh(callBaseRefresh, false, false, false);
            }

            if (updateDisplayName == true)
            {
                UpdateDisplayName();
            }

            //pop data.
            if (this.SMOLogin != null)
            {
                try
                {
                    // "g" gives the culture's short date and short time. Each date has its own try
                    // block, so one failure empties only its own field.
                    this.dateCreated = SMOLogin.CreateDate.ToString("g");
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.dateCreated = String.Empty;
                }

                try
                {
                    this.dateLastModified = SMOLogin.DateLastModified.ToString("g");
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.dateLastModified = String.Empty;
                }

                // State is cleared first, so a login type not listed below leaves it empty instead
                // of keeping the previous value.
                this.state = String.Empty;

                try
                {
                    // Builds the type name without spaces, then appends "Deny" when
                    // DenyWindowsLogin is true. A SQL login with the flag set gives
                    // "SqlLoginDeny", and a Windows user without it gives "WindowsUser".
                    switch (SMOLogin.LoginType)
                    {
                        case global::Microsoft.SqlServer.Management.Smo.LoginType.WindowsUser:
                            this.state = "WindowsUser";
                            break;

                        case global::Microsoft.SqlServer.Management.Smo.LoginType.WindowsGroup:
                            this.state = "WindowsGroup";
                            break;

                        case global::Microsoft.SqlServer.Management.Smo.LoginType.SqlLogin:
                            this.state = "SqlLogin";
                            break;

                        case global::Microsoft.SqlServer.Management.Smo.LoginType.Certificate:
                            this.state = "Certificate";
                            break;

                        case global::Microsoft.SqlServer.Management.Smo.LoginType.AsymmetricKey:
                            this.state = "AsymmetricKey";
                            break;
                    }

                    // If SMO throws here after the type has been set, State keeps the type name
                    // without the suffix, because the exception is swallowed.
                    if (SMOLogin.DenyWindowsLogin == true)
                    {
                        this.state += "Deny";
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }
            }
        }

    }
}
