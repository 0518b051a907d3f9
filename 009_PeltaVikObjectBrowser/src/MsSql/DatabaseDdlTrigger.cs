/*
 * Presents an SMO database-level DDL trigger as a browser node and adds date, enabled, encrypted
 * and replication properties on top of DdlTrigger. LocalRefresh caches the dates as strings; it
 * runs from the constructor and from every Refresh. The boolean properties query SMO on each read.
 * The class is marked serializable and names a pre-generated XML serializer assembly, while
 * XmlIgnore keeps the live SMO object out of XML output.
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




namespace PeltaVik.ObjectBrowser.MsSql
{
    [Serializable]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(UITypeEditor))]
    [System.ComponentModel.Description("")]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]

    public class DatabaseDdlTrigger :
        DdlTrigger
    {
        /// <summary>
        /// An empty string stands for "not available", and the date getters turn it into "N/A".
        /// </summary>
        private string dateCreated = String.Empty;
        private string dateLastModified = String.Empty;

        /// <summary>
        /// Stores the SMO trigger for the properties below, then loads only the two dates.
        /// </summary>
        public DatabaseDdlTrigger(global::Microsoft.SqlServer.Management.Smo.DatabaseDdlTrigger smoDatabaseDdlTrigger)
            : base(smoDatabaseDdlTrigger)
        {
            this.SMODatabaseDdlTrigger = smoDatabaseDdlTrigger;
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// Replaces the base Refresh entirely. The base version runs only when callBaseRefresh is
        /// true, and only through LocalRefresh.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
    
        /// <summary>
        /// Returns the string cached by the last LocalRefresh; it does not query SMO.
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
        /// Returns false for a real false value and also when the SMO object is missing or throws
        /// SmoException. IsEncrypted and NotForReplication behave the same way.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Is Enabled")]
        public bool IsEnabled
        {
            get
            {
                try
                {
                    if (this.SMODatabaseDdlTrigger != null)
                    {
                        return this.SMODatabaseDdlTrigger.IsEnabled;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Encrypted")]
        public bool IsEncrypted
        {
            get
            {
                try
                {
                    if (this.SMODatabaseDdlTrigger != null)
                    {
                        return this.SMODatabaseDdlTrigger.IsEncrypted;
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
                    if (this.SMODatabaseDdlTrigger != null)
                    {
                        return this.SMODatabaseDdlTrigger.NotForReplication;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }


        /// <summary>
        /// Get-only and assigned in the constructor. It is hidden from the grid and excluded from
        /// XML serialization.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual global::Microsoft.SqlServer.Management.Smo.DatabaseDdlTrigger SMODatabaseDdlTrigger
        {
            get;
        }

        /// <summary>
        /// Follows the same step order as the other MsSql nodes: remove dynamic items, reload SMO
        /// state, run the base refresh with its other flags off, update the display name, and
        /// finally re-read the cached dates.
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

            if (this.SMODatabaseDdlTrigger != null)
            {
                try
                {
                    // Formatted with "g", the culture's short date and short time. The two reads
                    // are guarded separately so that one failing does not blank the other.
                    this.dateCreated = SMODatabaseDdlTrigger.CreateDate.ToString("g");
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.dateCreated = String.Empty;
                }

                try
                {
                    this.dateLastModified = SMODatabaseDdlTrigger.DateLastModified.ToString("g");
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.dateLastModified = String.Empty;
                }
            }
        }

    }
}
