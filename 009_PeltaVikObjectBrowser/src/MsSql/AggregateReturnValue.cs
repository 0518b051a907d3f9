/*
 * Shows an aggregate's return type as a pseudo-parameter row named "Returns", built from an SMO
 * DataType instead of an SMO parameter object. Name and SortOrder are fixed and ignore writes, so
 * the row keeps its label and always sorts last. LocalRefresh computes the full type text; the
 * constructor runs it once and every Refresh runs it again, and FullDataType and UpdateDisplayName
 * read the result.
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

    public class AggregateReturnValue
        : ParameterBase
    {
        /// <summary>
        /// Starts empty and stays empty while dataType is null. It holds "unknown" when formatting
        /// the type throws SmoException.
        /// </summary>
        private string fullDataType = String.Empty;
        readonly private global::Microsoft.SqlServer.Management.Smo.DataType dataType;

        /// <summary>
        /// A return value has no SMO parameter object, so the base receives null and the type
        /// travels in the dataType field. The all-false LocalRefresh only fills fullDataType.
        /// </summary>
        public AggregateReturnValue(global::Microsoft.SqlServer.Management.Smo.DataType dataType)
            :base(null)
        {
            this.dataType = dataType;
            LocalRefresh(false, false, false, false);
        }

        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
        {
            LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
        }
          
        /// <summary>
        /// Gives the short type name straight from SMO, or an empty string when no DataType was
        /// supplied.
        /// </summary>
        public override string DataType
        {
            get
            {
                if (this.dataType == null)
                {
                    return String.Empty;
                }

                return this.dataType.Name;
            }
        }

        [Browsable(false)]
        public override string FullDataType
        {
            get
            {
                return this.fullDataType;
            }
        }

        public override string Name
        {
            get
            {
                return ("Returns");
            }
            set
            {
                //do nothing / ignore
            }
        }

        /// <summary>
        /// int.MaxValue puts this row after every parameter, since parameter orders start at 1. The
        /// setter discards writes so the position cannot change.
        /// </summary>
        public override int SortOrder
        {
            get
            {
                return int.MaxValue;
            }
            set
            {
                //do nothing / ignore
            }
        }

        /// <summary>
        /// Reads the cached fullDataType rather than asking SMO again.
        /// </summary>
        protected override void UpdateDisplayName()
        {
            SetDisplayName(String.Format("Returns {0}", FullDataType));
        }

        /// <summary>
        /// The steps run in a fixed order: remove dynamic items, reload SMO state, run the base
        /// refresh, update the display name, then format the type text. The base refresh gets false
        /// for its other flags because this method already handles them.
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

            if (this.dataType != null)
            {
                try
                {
                    this.fullDataType = MsSqlSource.GetDataTypeText(this.dataType);
                }
                catch (global::Microsoft.SqlServer.Management.Smo.SmoException)
                {
                    this.fullDataType = "unknown";
                }
            }
        }

    }
}
