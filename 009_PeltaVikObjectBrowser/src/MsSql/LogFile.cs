/*
 * Presents an SMO log file as a browser node with file-name, growth, size and state properties.
 * Four size-related values are formatted strings loaded lazily: each getter checks its loaded
 * flag, calls its Load method on first use, and shows "Unknown" when the string is empty.
 * LocalRefresh runs from the constructor and from each Refresh. It clears all four flags and, when
 * ShouldRetrievePropertiesResolved is true, loads the values at once instead of waiting for the
 * first read. The file name and the boolean properties are read from SMO on every access.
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
using System.Drawing;
using PeltaVik.Data;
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
    [global::System.ComponentModel.Description("Data File")]
    public class LogFile
        : DatabaseFile
    {
        /// <summary>
        /// Each of these four strings is empty until loaded or when SMO could not supply the value.
        /// The getters map empty to "Unknown".
        /// </summary>
        private string growth = String.Empty;
        private string maxSize = String.Empty;
        private string size = String.Empty;
        private string usedSpace = String.Empty;

        /// <summary>
        /// Passes the server and the SMO file to DatabaseFile and keeps the typed SMO reference for
        /// the properties here.
        /// </summary>
        public LogFile(Server server, global::Microsoft.SqlServer.Management.Smo.LogFile smoLogFile)
            : base(server, smoLogFile)
        {
            this.smoLogFile = smoLogFile;
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// The base Refresh runs only through LocalRefresh, and only when callBaseRefresh is true.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
        


        /// <summary>
        /// Readonly and assigned only in the constructor, so SMOLogFile always returns the object
        /// given at creation.
        /// </summary>
        private readonly global::Microsoft.SqlServer.Management.Smo.LogFile smoLogFile;

        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual global::Microsoft.SqlServer.Management.Smo.LogFile SMOLogFile
        {
            get
            {
                return (this.smoLogFile);
            }
        }

        /// <summary>
        /// Returns an empty string when there is no SMO object or SMO throws SmoException.
        /// </summary>
        [global::System.ComponentModel.DisplayName("File Name")]
        public string FileName
        {
            get
            {
                try
                {
                    if (SMOLogFile != null)
                    {
                        return SMOLogFile.FileName;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// The first read triggers LoadGrowth. The result is then reused until LocalRefresh clears
        /// growthLoaded.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Growth")]
        public string Growth
        {
            get
            {
                if (growthLoaded == false)
                {
                    this.LoadGrowth();
                }

                if (growth.Length == 0)
                {
                    return "Unknown";
                }
                else
                {
                    return growth;
                }
            }
        }
        /// <summary>
        /// Marked NonSerialized, like the other loaded flags, so this cache state is excluded from
        /// binary serialization.
        /// </summary>
        [NonSerialized]
        private bool growthLoaded = false;

        /// <summary>
        /// Names only the growth mode: KB maps to "Fixed", Percent to "Percent" and anything else
        /// to "None". It returns an empty string when there is no SMO object or SMO throws. The
        /// growth amount itself comes from Growth.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Growth Type")]
        public string GrowthType
        {
            get
            {
                try
                {
                    if (SMOLogFile != null)
                    {
                        switch (SMOLogFile.GrowthType)
                        {
                            case global::Microsoft.SqlServer.Management.Smo.FileGrowthType.KB:
                                return "Fixed";
                            case global::Microsoft.SqlServer.Management.Smo.FileGrowthType.Percent:
                                return "Percent";
                            default:
                                return "None";
                        }
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return String.Empty;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Offline")]
        public bool IsOffline
        {
            get
            {
                try
                {
                    if (SMOLogFile != null)
                    {
                        return SMOLogFile.IsOffline;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Read-Only")]
        public bool IsReadOnly
        {
            get
            {
                try
                {
                    if (SMOLogFile != null)
                    {
                        return SMOLogFile.IsReadOnly;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Read-Only Media")]
        public bool IsReadOnlyMedia
        {
            get
            {
                try
                {
                    if (SMOLogFile != null)
                    {
                        return SMOLogFile.IsReadOnlyMedia;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        [global::System.ComponentModel.DisplayName("Is Sparse")]
        public bool IsSparse
        {
            get
            {
                try
                {
                    if (SMOLogFile != null)
                    {
                        return SMOLogFile.IsSparse;
                    }
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Loads through LoadMaxSize on first read. An empty result, produced after an
        /// SmoException, is shown as "Unknown".
        /// </summary>
        [global::System.ComponentModel.DisplayName("Max Size")]
        public string MaxSize
        {
            get
            {
                if (maxSizeLoaded == false)
                {
                    this.LoadMaxSize();
                }

                if (maxSize.Length == 0)
                {
                    return "Unknown";
                }
                else
                {
                    return maxSize;
                }
            }
        }
        [NonSerialized]
        private bool maxSizeLoaded = false;

        /// <summary>
        /// Size and UsedSpace use the same lazy pattern through their own flags and Load methods.
        /// </summary>
        [global::System.ComponentModel.DisplayName("Size")]
        public string Size
        {
            get
            {
                if (sizeLoaded == false)
                {
                    this.LoadSize();
                }

                if (size.Length == 0)
                {
                    return "Unknown";
                }
                else
                {
                    return size;
                }
            }
        }
        [NonSerialized]
        private bool sizeLoaded = false;

        [global::System.ComponentModel.DisplayName("Used Space")]
        public string UsedSpace
        {
            get
            {
                if (usedSpaceLoaded == false)
                {
                    this.LoadUsedSpace();
                }

                if (usedSpace.Length == 0)
                {
                    return "Unknown";
                }
                else
                {
                    return usedSpace;
                }
            }
        }
        [NonSerialized]
        private bool usedSpaceLoaded = false;

        /// <summary>
        /// Formats SMOLogFile.Growth according to its mode. KB values go through
        /// FileSizeEx.ConvertKilobyteToString. Percent values use grouping and two decimals, so 10
        /// becomes "10.00%" and 1234.5 becomes "1,234.50%" under a culture with those separators.
        /// Any other mode leaves the string empty.
        /// </summary>
        private void LoadGrowth()
        {
            try
            {
                switch (SMOLogFile.GrowthType)
                {
                    case global::Microsoft.SqlServer.Management.Smo.FileGrowthType.KB:

                        growth = FileSizeEx.ConvertKilobyteToString(SMOLogFile.Growth);

                        break;

                    case global::Microsoft.SqlServer.Management.Smo.FileGrowthType.Percent:

                        growth = String.Format("{0:#,##0.00}%", SMOLogFile.Growth);

                        break;

                    default:

                        growth = String.Empty;

                        break;

                }
            }
            catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
            {
                growth = String.Empty;
            }

            // The flag is set even after a failure, so an SmoException is not retried on later
            // reads until LocalRefresh resets it.
            growthLoaded = true;
        }

        private void LoadMaxSize()
        {
            try
            {
                global::System.Double theMaxSize = SMOLogFile.MaxSize;

                // A MaxSize of -1 is shown as "Unrestricted". Any other value is passed to the
                // kilobyte formatter.
                if (-1D == theMaxSize)
                {
                    maxSize = "Unrestricted";
                }
                else
                {
                    maxSize = FileSizeEx.ConvertKilobyteToString(theMaxSize);
                }
            }
            catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
            {
                maxSize = String.Empty;
            }

            maxSizeLoaded = true;
        }

        private void LoadSize()
        {
            try
            {
                // Size and UsedSpace are treated as kilobyte counts and go through the same
                // formatter as Growth and MaxSize.
                size = FileSizeEx.ConvertKilobyteToString(SMOLogFile.Size);
            }
            catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
            {
                size = String.Empty;
            }

            sizeLoaded = true;
        }

        private void LoadUsedSpace()
        {
            try
            {
                usedSpace = FileSizeEx.ConvertKilobyteToString(SMOLogFile.UsedSpace);
            }
            catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
            {
                usedSpace = String.Empty;
            }

            usedSpaceLoaded = true;
        }

        /// <summary>
        /// The steps run in the usual order: dynamic items, SMO reload, base refresh with its other
        /// flags off, then the display name. The cached sizes are handled last so they reflect the
        /// reloaded object.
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



            // All four flags are cleared whenever an SMO object exists, so the next read loads
            // again from the refreshed object. With ShouldRetrievePropertiesResolved true the
            // values load immediately; otherwise each loads on its first access.
            if (SMOLogFile != null)
            {
                growthLoaded = false;
                maxSizeLoaded = false;
                sizeLoaded = false;
                usedSpaceLoaded = false;

                if (ShouldRetrievePropertiesResolved == true)
                {
                    this.LoadGrowth();
                    this.LoadMaxSize();
                    this.LoadSize();
                    this.LoadUsedSpace();
                }
            }
        }

    }
}
