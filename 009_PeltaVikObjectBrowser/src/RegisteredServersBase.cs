/*
 * Serves as the common base for registered-server container nodes: it marks them as holding
 * dynamic children, fixes the display name and orders them against sibling server roots. Its load
 * does nothing, and AddServer and AddGroup return null, so only subclasses that override them list
 * or create anything.
 */
using System;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using Microsoft.SqlServer.Management.RegisteredServers;
using System.ComponentModel;
using PeltaVik.ConnectionProperties;
using System.ServiceProcess;
using PeltaVik.ServiceProcess;
using System.Xml.Serialization;
using PeltaVik.Design;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class RegisteredServersBase : SourceObjectBase
    {
        [Browsable(false)]
        [XmlIgnore]
        public override Boolean ContainsDynamicItems
        {
            get
            {
                return true;
            }
        }

        public override String Name
        {
            get
            {
                // Fixed caption; the setter discards assignments.
                return "Registered Servers";
            }
            set
            {
            }
        }

        public override Boolean AllowInvalidCharacters
        {
            get
            {
                return true;
            }
        }

        public override int SortCompare(SourceObjectBase source)
        {
            // Returns 1 against CombineServers and -1 against NetworkServers, so under the usual
            // compare sign convention this node sorts after the first and before the second; any
            // other sibling falls back to the base comparison.
            if (source is CombineServers)
            {
                return 1;
            }
            else if (source is NetworkServers)
            {
                return -1;
            }

            return base.SortCompare(source);
        }

        protected override void InternalLoadDynamicItems()
        {
        }

        /// <summary>
        /// Callers receive a node only from subclasses that override this.
        /// </summary>
        public virtual Server AddServer(SqlConnectionProperties connectionProperties)
        {
            return null;
        }

        public virtual RegisteredServersBase AddGroup(String name, String description)
        {
            return null;
        }
    }
}
