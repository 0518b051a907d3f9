/*
 * A tree node with a fixed name whose child items are Server nodes for the SQL Server instances
 * that SMO finds on the network. They are built in InternalLoadDynamicItems from the names the
 * enumeration returns. It sorts after the combined-servers and registered-server nodes.
 */
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using System;
using System.ComponentModel;
using System.Data;
using System.Xml.Serialization;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class NetworkServers : SourceObjectBase
    {
        public override bool AllowInvalidCharacters
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool ContainsDynamicItems
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool IsDynamicItem
        {
            get
            {
                return false;
            }
        }

        public override string Name
        {
            get
            {
                return "Detected Network Servers";
            }
            // The value is ignored, so this node cannot be renamed.
            set
            {
            }
        }

        /// <summary>
        /// Returns 1 against CombineServers and RegisteredServersBase sources, so this node sorts
        /// after them. Other siblings go to the base comparison.
        /// </summary>
        public override int SortCompare(SourceObjectBase source)
        {
            if (source is CombineServers)
            {
                return 1;
            }
            else if (source is RegisteredServersBase)
            {
                return 1;
            }

            return base.SortCompare(source);
        }

        protected override void InternalLoadDynamicItems()
        {
            // EnumAvailableSqlServers returns a DataTable with one row per instance found. Only
            // the Name column is read, and each name becomes a new Server node.
            foreach (DataRow row in SmoApplication.EnumAvailableSqlServers().Rows)
            {
                Items.Add(new Server(row["Name"].ToString()));
            }
        }
    }
}
