/*
 * Wraps one SMO aggregate parameter as a browser item; apart from keeping the typed SMO reference,
 * all of its behavior comes from ParameterBase.
 */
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
    [TypeConverter(typeof(ObjectBaseConverter))]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(UITypeEditor))]
    [System.ComponentModel.Description("")]

    public class AggregateParameter
        : ParameterBase
    {
        /// <summary>
        /// The same SMO parameter goes to ParameterBase and is kept in SMOAggregateParameter.
        /// Aggregate.PopulateFolder creates one of these for each parameter of the aggregate.
        /// </summary>
        public AggregateParameter(global::Microsoft.SqlServer.Management.Smo.UserDefinedAggregateParameter smoAggregateParameter)
            : base(smoAggregateParameter)
        {
            SMOAggregateParameter = smoAggregateParameter;
        }

        /// <summary>
        /// Get-only, so it is fixed at construction. It is hidden from the grid and excluded from
        /// XML serialization.
        /// </summary>
        [Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual global::Microsoft.SqlServer.Management.Smo.UserDefinedAggregateParameter SMOAggregateParameter 
        {
            get;
        }
    }
}
