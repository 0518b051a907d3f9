/*
 * Base for tree nodes that stand for SQL Server objects reached through SMO. It holds the node's
 * SMO object and, found lazily by walking up the Parent chain, the nearest Server node. That
 * server supplies the version, the connection lock taken around loading child items, and
 * connection details for GetDatabaseInfo. The three-flag Refresh forwards to the virtual four-flag
 * version with the SMO refresh switched on, and subclasses override that version. Static helpers
 * turn an SMO data type into text and test an object against a fixed list of SMO kinds for
 * transaction support.
 */
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using PeltaVik.Containers;
using PeltaVik.ComponentModel;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik.ConnectionProperties;
using System.Data.SqlClient;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public abstract class MsSqlSource : SourceObjectBase
    {
        /// <summary>
        /// Null until the constructor or setter supplies a value, or until GetServer finds one on
        /// the first read of Server.
        /// </summary>
        private Server server;
        /// <summary>
        /// Set by the constructor or SetSMOObject and can be null. When it is null, Urn returns
        /// null, dependency checking and transaction support return false, and RefreshSMOObject
        /// does nothing.
        /// </summary>
        private SqlSmoObject sqlSmoObject;

        public override bool AllowInvalidCharacters
        {
            get
            {
                return true;
            }
        }

        public override string LayoutGroupName
        {
            get
            {
                return "MsSql";
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override Version Version
        {
            get
            {
                Server serverLocal = Server;
                // A null server or a null server version falls back to the base class's version.
                return (serverLocal != null ? serverLocal.Version : null) ?? base.Version;
            }
        }

        [Browsable(false)]
        public virtual bool IsSystemObject
        {
            get
            {
                return false;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual SqlSmoObject SqlSmoObject
        {
            get
            {
                return sqlSmoObject;
            }
        }

        [Browsable(false)]
        public virtual bool SupportsDependencyChecking
        {
            get
            {
                // The same list as SupportedInTransaction except that Schema is missing, so a
                // schema object returns false here but true there.
                return SqlSmoObject != null && (SqlSmoObject is Microsoft.SqlServer.Management.Smo.Default ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.PartitionFunction ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.PartitionScheme ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.Rule ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.SqlAssembly ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.StoredProcedure ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.Synonym ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.Table ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedAggregate ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedDataType ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedFunction ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedType ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.View ||
                    SqlSmoObject is Microsoft.SqlServer.Management.Smo.XmlSchemaCollection);
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public virtual Urn Urn
        {
            get
            {
                return SqlSmoObject != null ? SqlSmoObject.Urn : null;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Server Server
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the server is known,
                // and the inner test stops two threads from both running GetServer. If no ancestor
                // is a Server, the field stays null and every later read searches again.
                if (null == server)
                {
                    lock (this)
                    {
                        if (null == server)
                        {
                            server = GetServer();
                        }
                    }
                }

                return server;
            }
            set
            {
                // Setting null makes the next read search the parents again.
                server = value;
            }
        }

        protected MsSqlSource()
            : this(null, null)
        {
        }

        protected MsSqlSource(SqlSmoObject sqlSmoObject)
            : this(null, sqlSmoObject)
        {
        }

        /// <summary>
        /// server can be null. It is then found from the parents the first time Server is read.
        /// </summary>
        protected MsSqlSource(Server server, SqlSmoObject sqlSmoObject)
        {
            this.server = server;
            this.sqlSmoObject = sqlSmoObject;
        }

        /// <summary>
        /// Builds type text from an SMO DataType, choosing the format by SqlDataType. Fixed types
        /// give just the name, and length types add MaximumLength: varchar with length 50 gives
        /// "varchar(50)". Decimal with precision 18 and scale 2 gives "decimal(18, 2)", and max
        /// types give the name followed by "(max)". Any type not listed, such as DateTime2, and any
        /// SmoException while reading give "unknown".
        /// </summary>
        public static string GetDataTypeText(Microsoft.SqlServer.Management.Smo.DataType dataType)
        {
            try
            {
                switch (dataType.SqlDataType)
                {
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.BigInt:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Bit:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.DateTime:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Image:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Int:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Money:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.NText:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Real:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.SmallDateTime:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.SmallInt:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.SmallMoney:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.SysName:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Text:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Timestamp:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.TinyInt:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.UniqueIdentifier:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Variant:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Date:
                        return dataType.Name;
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Binary:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Char:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.NChar:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.NVarChar:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.VarBinary:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.VarChar:
                        return string.Format("{0}({1})", dataType.Name, dataType.MaximumLength);
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Decimal:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Numeric:
                        return string.Format("{0}({1}, {2})", dataType.Name, dataType.NumericPrecision, dataType.NumericScale);
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Time:
                        // Time takes only its fractional-second scale, e.g. "time(7)".
                        return string.Format("{0}({1})", dataType.Name, dataType.NumericScale);
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Float:
                        // Float shows only its precision.
                        return string.Format("{0}({1})", dataType.Name, dataType.NumericPrecision);
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.NVarCharMax:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.VarBinaryMax:
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.VarCharMax:
                        return string.Format("{0}(max)", dataType.Name);
                    case Microsoft.SqlServer.Management.Smo.SqlDataType.Xml:
                        // Returned as a literal without reading Name.
                        return "xml";
                }
            }
            catch (SmoException)
            {
            }

            return "unknown";
        }

        /// <summary>
        /// Null returns false. Otherwise the result is true only for the listed SMO kinds, tested
        /// with "is", so subclasses of those kinds also count.
        /// </summary>
        public static bool SupportedInTransaction(SqlSmoObject sqlSmoObject)
        {
            return sqlSmoObject != null && (sqlSmoObject is Microsoft.SqlServer.Management.Smo.Default ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.PartitionFunction ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.PartitionScheme ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.Rule ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.Schema ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.SqlAssembly ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.StoredProcedure ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.Synonym ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.Table ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedAggregate ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedDataType ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedFunction ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.UserDefinedType ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.View ||
                sqlSmoObject is Microsoft.SqlServer.Management.Smo.XmlSchemaCollection);
        }

        public override MsSqlDatabaseInfo GetDatabaseInfo()
        {
            // Walks up through Parent starting with this node itself. At each level a Server is
            // tested before a Database, and the nearest match wins. A Server yields a Clone of its
            // connection properties with an empty database name. A Database uses its own
            // ToMsSqlDatabaseInfo. No match returns null.
            for (ObjectBase parent = this; null != parent; parent = parent.Parent)
            {
                Server server = parent as Server;
                if (server != null)
                {
                    return new MsSqlDatabaseInfo()
                    {
                        ConnectionProperties = server.ConnectionProperties.Clone(),
                        DatabaseName = string.Empty,
                    };
                }

                Database database = parent as Database;
                if (database != null)
                {
                    return database.ToMsSqlDatabaseInfo();
                }
            }

            return null;
        }

        public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName)
        {
            // Passes refreshSMOObject as true. The call is virtual, so a subclass's four-flag
            // override is the one that runs.
            Refresh(callBaseRefresh, removeDynamicItems, updateDisplayName, true);
        }

        protected override void InternalLoadDynamicItems()
        {
            // If the lock is not obtained, nothing is loaded. The finally block releases the lock
            // even when loading throws, so a failed load does not leave the connection held.
            if (LockConnection())
            {
                try
                {
                    base.InternalLoadDynamicItems();
                }
                finally
                {
                    UnlockConnection();
                }
            }
        }

        public virtual Database GetDatabase()
        {
            for (ObjectBase parent = this; null != parent; parent = parent.Parent)
            {
                Database database = parent as Database;
                if (database != null)
                {
                    return database;
                }
            }

            return null;
        }

        public virtual bool LockConnection()
        {
            // Must be paired with UnlockConnection, as InternalLoadDynamicItems does with
            // try/finally.
            return Server.LockConnection();
        }

        /// <summary>
        /// The steps run in a fixed order: remove child items, re-read the SMO object, run the base
        /// refresh, and update the display name last so it is built from refreshed data. The base
        /// refresh gets false for its other flags because those steps are handled here.
        /// </summary>
        public virtual void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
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
                base.Refresh(callBaseRefresh, false, false);
            }

            if (updateDisplayName)
            {
                UpdateDisplayName();
            }
        }

        public virtual void RefreshSMOObject()
        {
            if (SqlSmoObject != null)
            {
                SqlSmoObject.Refresh();
            }
        }

        [Browsable(false)]
        public virtual bool SupportedInTransaction()
        {
            return SupportedInTransaction(SqlSmoObject);
        }

        public virtual void UnlockConnection()
        {
            Server.UnlockConnection();
        }

        protected virtual Server GetServer()
        {
            // Returns the nearest Server at or above this node, or null. The Server property
            // caches the result.
            for (ObjectBase parent = this; null != parent; parent = parent.Parent)
            {
                Server server = parent as Server;
                if (server != null)
                {
                    return server;
                }
            }

            return null;
        }

        protected virtual void SetSMOObject(SqlSmoObject sqlSmoObject)
        {
            // Only this field changes. Urn, SupportsDependencyChecking and later SMO refreshes use
            // the new object, while readonly typed fields in derived classes, such as
            // MsSqlNamedSource's, still hold the object they were built with.
            this.sqlSmoObject = sqlSmoObject;
        }
    }
}
