/*
 * Tree node for an SMO parameter that caches a formatted data-type text. Construction and every
 * four-flag refresh go through LocalRefresh. It removes items, refreshes SMO, optionally runs
 * MsSqlNamedSource's refresh (which reads the name again), recomputes FullDataType through
 * GetDataTypeText and only then updates the display name. This lets derived display names, such as
 * Parameter's, use the current type text.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class ParameterBase : MsSqlNamedSource
    {
        private readonly Microsoft.SqlServer.Management.Smo.ParameterBase smoParameterBase;
        /// <summary>
        /// Starts empty and keeps its last value whenever SMOParameterBase is null.
        /// </summary>
        private String fullDataType = string.Empty;

        public override bool ContainsDynamicItems
        {
            get
            {
                return false;
            }
        }

        [DisplayName("Data Type")]
        public virtual String DataType
        {
            get
            {
                try
                {
                    if (SMOParameterBase != null)
                    {
                        // Only the bare type name, such as "nvarchar". FullDataType adds length or
                        // precision, such as "nvarchar(50)".
                        return SMOParameterBase.DataType.Name;
                    }
                }
                catch (SmoException)
                {
                }

                return string.Empty;
            }
        }

        [Browsable(false)]
        public virtual String FullDataType
        {
            get
            {
                return fullDataType;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.ParameterBase SMOParameterBase
        {
            get
            {
                return smoParameterBase;
            }
        }

        public ParameterBase(Microsoft.SqlServer.Management.Smo.ParameterBase smoParameterBase)
            : base(smoParameterBase)
        {
            this.smoParameterBase = smoParameterBase;

            // Runs after MsSqlNamedSource's constructor has already cached the name, so here only
            // the type text is computed and the display name is not touched.
            LocalRefresh(false, false, false, false);
        }

        /// <summary>
        /// Overrides MsSqlNamedSource's version. Because MsSqlSource's three-flag Refresh
        /// dispatches virtually, that call also ends up here.
        /// </summary>
        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }

        private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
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
                // The name is read again only on this path. With callBaseRefresh false, the cached
                // name stays as it was.
                base.Refresh(callBaseRefresh, false, false, false);
            }

            if (SMOParameterBase != null)
            {
                try
                {
                    // GetDataTypeText catches SmoException on its own. This catch covers reading
                    // the DataType property itself.
                    fullDataType = GetDataTypeText(SMOParameterBase.DataType);
                }
                catch (SmoException)
                {
                    fullDataType = "unknown";
                }
            }

            // Done last so that UpdateDisplayName reads the type text just computed.
            if (updateDisplayName)
            {
                UpdateDisplayName();
            }
        }
    }
}
