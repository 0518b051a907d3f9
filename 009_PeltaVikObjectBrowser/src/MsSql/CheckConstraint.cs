/*
 * Presents an SMO check constraint as a browser node that can be dropped, renamed and inspected.
 * LocalRefresh reads the creation and modification dates once into string fields; the constructor
 * runs it, and so does every Refresh. The flag properties ask SMO on each read and fall back to
 * false when the object is missing or SMO throws SmoException. A rename goes through the before
 * and after name-change events, so listeners can cancel it, and the node is marked Modified only
 * after the server rename succeeds.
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
using System.Data;
using System.Xml;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.Runtime.Remoting;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;



namespace PeltaVik.ObjectBrowser.MsSql
{
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(UITypeEditor))]
    [System.ComponentModel.Description("")]

    public class CheckConstraint :
        Constraint
    {
        /// <summary>
        /// An empty string means the value was not loaded or could not be read, and the date
        /// getters show it as "N/A". dateLastModified follows the same rule.
        /// </summary>
        private string dateCreated = String.Empty;
        private string dateLastModified = String.Empty;

        /// <summary>
        /// The constructor's all-false LocalRefresh only loads the two dates. No base refresh or
        /// display-name update happens here.
        /// </summary>
        public CheckConstraint(global::Microsoft.SqlServer.Management.Smo.Check smoCheckConstraint)
            : base(smoCheckConstraint)
        {
            this.SMOCheckConstraint = smoCheckConstraint;
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// Drops the constraint on the server. A missing SMO object makes this a no-op.
        /// </summary>
        public override void Delete()
        {
            if (this.SMOCheckConstraint != null)
            {
                this.SMOCheckConstraint.Drop();
            }
        }

        /// <summary>
        /// Replaces the base Refresh, so the base version runs only through LocalRefresh and only
        /// when callBaseRefresh is true.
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

        public override string Name
        {
            get
            {
                return base.Name;
            }
            // A null value counts as empty and surrounding spaces are trimmed, so setting "  a  "
            // when the name is already "a" does nothing.
            set
            {
                string theName = value ?? string.Empty;
                theName = theName.Trim();

                if (this.SMOCheckConstraint != null)
                {
                    // Nothing happens unless the trimmed name differs from the server-side name.
                    // With no SMO object the value is ignored without any error.
                    if (theName != this.SMOCheckConstraint.Name)
                    {
                        // The event starts as Valid and handlers may cancel it. The rename then
                        // uses e.NewName from the event args rather than theName.
                        BeforeNameChangedEventArgs e = new BeforeNameChangedEventArgs(this.SMOCheckConstraint.Name, theName, ValidateResult.Valid);
                        OnBeforeNameChanged(e);
                        if (e.Cancel == false)
                        {
                            // If Rename throws, the Refresh call, the after-change event and the
                            // Modified flag are all skipped.
                            this.SMOCheckConstraint.Rename(e.NewName);
                            Refresh();
                            OnAfterNameChanged();
                            Modified = true;
                        }
                    }
                }
            }
        }

        [global::System.ComponentModel.DisplayName("Constraint Type")]
        public override string ConstraintType
        {
            get
            {
                return ("Check Constraint");
            }
        }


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
        /// Read live from SMO on each access rather than cached. The result is false both for a
        /// missing SMO object and for an SmoException, so callers cannot tell those cases from a
        /// real false. IsEnabled, IsSystemNamed and NotForReplication follow the same pattern.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Is Checked")]
        public bool IsChecked
        {
            get
            {
                try
                {
                    if (this.SMOCheckConstraint != null)
                    {
                        return this.SMOCheckConstraint.IsChecked;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Enabled")]
        public bool IsEnabled
        {
            get
            {
                try
                {
                    if (this.SMOCheckConstraint != null)
                    {
                        return this.SMOCheckConstraint.IsEnabled;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is System Named")]
        public bool IsSystemNamed
        {
            get
            {
                try
                {
                    if (this.SMOCheckConstraint != null)
                    {
                        return this.SMOCheckConstraint.IsSystemNamed;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Not For Replication")]
        public bool NotForReplication
        {
            get
            {
                try
                {
                    if (this.SMOCheckConstraint != null)
                    {
                        return this.SMOCheckConstraint.NotForReplication;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual global::Microsoft.SqlServer.Management.Smo.Check SMOCheckConstraint
        {
            get;
        }

        /// <summary>
        /// Order matters: dynamic items are removed and SMO state is reloaded before the base
        /// refresh and the display-name update run. The dates are read last, so they come from the
        /// reloaded object. The base refresh receives false for its other three flags because this
        /// method has already handled them.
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

            if (this.SMOCheckConstraint != null)
            {
                try
                {
                    // The "g" format gives the current culture's short date plus short time. Each
                    // date has its own try block, so a failure on one leaves the other intact and
                    // only resets its own field to empty, which then shows as "N/A".
                    this.dateCreated = SMOCheckConstraint.CreateDate.ToString("g");
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.dateCreated = String.Empty;
                }

                try
                {
                    this.dateLastModified = SMOCheckConstraint.DateLastModified.ToString("g");
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.dateLastModified = String.Empty;
                }
            }
        }
    }
}
