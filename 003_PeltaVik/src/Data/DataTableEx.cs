using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// Provides a more extensible version of <see cref="DataTable"/>.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class DataTableEx : IListSource, IDisposable
    {
        private DataColumnExCollection columns;
        private PropertyDescriptorCollection propertyDescriptorCache;
        private DataRowExCollection rows;

        /// <summary>
        /// -1 means no batch ID. ShouldSerializeBatchID and ResetBatchID both rely on this value.
        /// </summary>
        private int batchID = -1;

        /// <summary>
        /// NonSerialized keeps the tag out of binary serialization, and XmlIgnore on the property
        /// keeps it out of XML. The tag is lost on either round trip.
        /// </summary>
        [NonSerialized]
        private object tag;

        private static readonly string[] actualExecutionPlanColumnNames =
            {
                "Rows",
                "Executes",
            };

        private static readonly string[] estimatedExecutionPlanColumnNames =
            {
                "StmtText",
                "StmtId",
                "NodeId",
                "Parent",
                "PhysicalOp",
                "LogicalOp",
                "Argument",
                "DefinedValues",
                "EstimateRows",
                "EstimateIO",
                "EstimateCPU",
                "AvgRowSize",
                "TotalSubtreeCost",
                "OutputList",
                "Warnings",
                "Type",
                "Parallel",
                "EstimateExecutions"
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableEx"/> class.
        /// </summary>
        public DataTableEx()
            : this(new FileDataRowExCollection())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTableEx"/> class.
        /// </summary>
        /// <param name="rows">The rows.</param>
        public DataTableEx(DataRowExCollection rows)
        {
            // Assigning through the setter attaches the collection to this table.
            Rows = rows;
        }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        /// <value>The columns.</value>
        [XmlArrayItem(typeof(DataColumnEx))]
        [XmlArrayItem(typeof(FakeDataColumnEx))]
        public virtual DataColumnExCollection Columns
        {
            get
            {
                // Never returns null: a null field is replaced by a new empty collection. After
                // ResetColumns, readers therefore see an empty collection.
                return columns ?? (columns = new DataColumnExCollection());
            }
            set
            {
                columns = value;
                // The cache is rebuilt on assignment. Adding to the existing collection does not
                // pass through here, so UpdatePropertyDescriptorCache must be called afterwards.
                // Assigning null also works, because the update enumerates Columns, which
                // re-creates an empty collection.
                UpdatePropertyDescriptorCache();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is SQL Server 2000 execution plan.
        /// </summary>
        /// <value><c>true</c> if this instance is SQL Server 2000 execution plan; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public virtual bool IsExecutionPlan
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        /// <value>The rows.</value>
        public virtual DataRowExCollection Rows
        {
            get
            {
                return rows;
            }
            set
            {
                // The outgoing collection is detached before the incoming one is attached.
                // Assigning the same collection again detaches and then reattaches it. Null is
                // allowed, and GetList then returns null.
                if (rows != null)
                {
                    rows.SetTable(null);
                }

                rows = value;

                if (rows != null)
                {
                    rows.SetTable(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the dynamic properties collection for this object.
        /// </summary>
        /// <value>The property descriptor cache.</value>
        protected internal virtual PropertyDescriptorCollection PropertyDescriptorCache
        {
            get
            {
                return propertyDescriptorCache;
            }
        }

        /// <summary>
        /// Gets an optional ID for this table. Useful for running a batch of commands against a SQL Server.
        /// The default value is -1.
        /// </summary>
        /// <value>The batch ID.</value>
        public int BatchID
        {
            get
            {
                return batchID;
            }
            set
            {
                batchID = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the table has all <see cref="actualExecutionPlanColumnNames">actual execution plan</see> columns.
        /// </summary>
        [XmlIgnore]
        public bool HasActualExecutionPlanColumns
        {
            get
            {
                // The actual-plan check requires the whole estimated set as well. Rows and
                // Executes alone are not enough.
                var hasColumns = HasEstimatedExecutionPlanColumns;
                if (hasColumns
                    && actualExecutionPlanColumnNames.Any(name => !Columns.Contains(name)))
                {
                    hasColumns = false;
                }

                return hasColumns;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the table has all <see cref="estimatedExecutionPlanColumnNames">estimated execution plan</see> columns.
        /// </summary>
        [XmlIgnore]
        public bool HasEstimatedExecutionPlanColumns
        {
            get
            {
                return estimatedExecutionPlanColumnNames.All(name => Columns.Contains(name));
            }
        }

        /// <summary>
        /// Used by the user to associate a user defined object with this <see cref="DataTableEx"/>.
        /// </summary>
        /// <value>The tag.</value>
        [XmlIgnore]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is a collection of <see cref="IList"/> objects. The default value is <c>true</c>.
        /// </summary>
        public bool ContainsListCollection
        {
            get { return true; }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DataTableEx"/> class.
        /// </summary>
        ~DataTableEx()
        {
        	Dispose(false);
        }

        /// <summary>
        /// Gets an SQL statement used to drop a table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>A statement appropriate for dynamic execution.</returns>
        public static string GetDropStatement(string tableName)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = OBJECT_ID(N'[");
            // Here the name sits inside an N'...' literal, so quotes are doubled after the ]
            // escaping. The DROP line uses it as an identifier and doubles only ]. The IsUserTable
            // test keeps the DROP from running when the name belongs to a view or another
            // non-table object.
            builder.Append(EscapeIdentifier(tableName).Replace("'", "''"));
            builder.Append("]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)\n\r");
            builder.Append("\tDROP TABLE [");
            builder.Append(EscapeIdentifier(tableName));
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns an <see cref="IList"/> to bind
        /// to, similar to data returned from a data source object.
        /// </summary>
        /// <returns>
        /// An <see cref="IList"/> associated with the <see cref="DataTableEx"/>.
        /// </returns>
        public IList GetList()
        {
            return Rows;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Reset()
        {
            ResetBatchID();
            ResetColumns();
            ResetRows();
        }

        /// <summary>
        /// Whether the instance should be serialized.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance should be serialized; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool ShouldSerialize()
        {
            // True when any part differs from the state that Reset leaves.
            return ShouldSerializeBatchID()
                || ShouldSerializeColumns()
                || ShouldSerializeRows();
        }

        /// <summary>
        /// Whether the columns should be serialized.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the columns should be serialized; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool ShouldSerializeColumns()
        {
            // XmlSerializer picks up ShouldSerialize{Name} methods by name and omits the member
            // when they return false. An empty collection, or a BatchID of -1, is therefore not
            // written.
            return Columns != null && 0 != Columns.Count;
        }

        /// <summary>
        /// Whether the rows should be serialized.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the rows should be serialized; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool ShouldSerializeRows()
        {
            return Rows != null && 0 != Rows.Count;
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if disposing; otherwise, <c>false</c>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Rows is disposed only on the Dispose() path. From the finalizer, other managed
            // objects may already be finalized, so they are not touched.
            if (disposing)
            {
                if (Rows != null)
                {
                    Rows.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets an SQL statement to create a table.
        /// </summary>
        /// <remarks>
        /// 	<para>Nvarchar fields 2000 characters or less use nvarchar. Larger nvarchar fields use
        /// nvarchar(max) on <a href="http://msdn.microsoft.com/en-us/library/ms187993.aspx">SQL Server 2005</a>
        /// and later, and ntext on SQL Server 2000.</para>
        /// 	<para>Varbinary fields with a size greater than 4000 bytes use varbinary(max) on SQL Server 2005
        /// and later, and image on SQL Server 2000.</para>
        /// </remarks>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>An appropriate SQL statement, or <see cref="string.Empty"/>.</returns>
        public string GetCreateStatement(string tableName)
        {
            // This returns the full version-branching script from GetCreateStatements, not a
            // single CREATE TABLE. The defaults are: no indent, a bracketed name, no collation and
            // no minimum sizes. Strings above 2000 characters become nvarchar(max) or ntext,
            // binaries above 4000 bytes become varbinary(max) or image, and fake columns are
            // included.
            return this.GetCreateStatements(tableName, 0, true, string.Empty, -1, 2000, -1, 4000, false);
        }

        /// <summary>
        /// Gets an SQL statement to create a table.
        /// </summary>
        /// <remarks>
        /// 	<para>Nvarchar fields up to <paramref name="nvarcharSizeMax"/> use nvarchar. Larger nvarchar fields
        /// use nvarchar(max) or ntext, depending on <paramref name="for2005"/>.</para>
        /// </remarks>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="indentLevel">The indent level where each level is represented by one tab (<c>\t</c>) character. If the value is <c>0</c> then no tab characters are inserted.</param>
        /// <param name="addBrackets">if set to <c>true</c> then the table name has bracket characters (<c>[</c> and <c>]</c>) around it. Column names always have brackets.</param>
        /// <param name="collation">An optional <see href="http://msdn.microsoft.com/en-us/library/ms187582.aspx">SQL collation</see>
        /// expression to use when creating nvarchar fields. If this value is <c>null</c> or <see cref="string.Empty"/> then
        /// the attribute is not assigned to any field. Example: <c>Latin1_General_CI_AS</c>.</param>
        /// <param name="for2005"><para>if set to <c>true</c> then the <a href="http://msdn.microsoft.com/en-us/library/ms187993.aspx">SQL Server 2005</a>
        /// types nvarchar(max) and varbinary(max) are used for fields that exceed the maximum sizes.</para>
        /// 	<para>If this value is <c>false</c> then the <see href="http://msdn.microsoft.com/en-us/library/aa258271(v=SQL.80).aspx">SQL Server 2000 and earlier</see>
        /// types ntext and image are used instead.</para>
        /// </param>
        /// <param name="nvarcharSizeMin">For fields with type <b>nvarchar</b> this is the minimum allowable
        /// number of characters reserved for a field even if this columns actual size is smaller. If this
        /// parameter is set to <c>-1</c> then no minimum size is requered.</param>
        /// <param name="nvarcharSizeMax">For fields with type <b>nvarchar</b> this is the maximum size
        /// of an nvarchar field. Values greater than <c>4000</c> are treated as <c>4000</c>. Fields
        /// with a larger size are created as nvarchar(max) or <b>ntext</b> fields.</param>
        /// <param name="varbinarySizeMin">For fields with type <b>varbinary</b> this is the minimum allowable
        /// number of bytes reserved for a field even if this columns actual size is smaller. If this
        /// parameter is set to <c>-1</c> then no minimum size is requered.</param>
        /// <param name="varbinarySizeMax">For fields with type <b>varbinary</b> this is the maximum size
        /// of a varbinary field. Values greater than <c>8000</c> are treated as <c>8000</c>. Fields
        /// with a larger size are created as varbinary(max) or <b>image</b> fields.</param>
        /// <param name="escapeSingleQuotes">if set to <c>true</c> then any single quotes in a table name or
        /// column name are doubled so that a string can enclose the single quotes and table names
        /// and column names with single quotes can be used without syntax errors.</param>
        /// <param name="skipFakeColumns">if set to <c>true</c> then all columns that are <see cref="FakeDataColumnEx"/>
        /// columns are not added when building the CREATE statement.</param>
        /// <returns>An appropriate SQL statement, or <see cref="string.Empty"/>.</returns>
        public string GetCreateStatement(
            string tableName,
            int indentLevel,
            bool addBrackets,
            string collation,
            bool for2005,
            int nvarcharSizeMin,
            int nvarcharSizeMax,
            int varbinarySizeMin,
            int varbinarySizeMax,
            bool escapeSingleQuotes,
            bool skipFakeColumns)
        {
            var indentString = string.Empty;
            if (indentLevel > 0)
            {
                indentString = new string('\t', indentLevel);
            }

            // A null collation is treated as none. A non-empty one gets a leading space and
            // COLLATE so it can follow a type directly, e.g. " COLLATE Latin1_General_CI_AS".
            if (collation == null)
            {
                collation = string.Empty;
            }
            else if (collation.Length != 0)
            {
                collation = " COLLATE " + collation;
            }

            // nvarchar(n) accepts at most 4000 and varbinary(n) at most 8000, so larger limits are
            // clamped. For example, nvarcharSizeMax 6000 becomes 4000, so a 5000-character column
            // becomes nvarchar(max) or ntext.
            if (nvarcharSizeMax > 4000)
            {
                nvarcharSizeMax = 4000;
            }

            if (varbinarySizeMax > 8000)
            {
                varbinarySizeMax = 8000;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(indentString);
            builder.Append("CREATE TABLE ");

            if (addBrackets)
            {
                builder.Append('[');
            }

            // Without brackets the name goes in exactly as given, so it may already carry its own
            // brackets or a schema prefix. GetTableScript relies on this by passing false.
            string name = addBrackets ? EscapeIdentifier(tableName) : tableName;
            builder.Append(escapeSingleQuotes ? name.Replace("'", "''") : name);

            if (addBrackets)
            {
                builder.Append(']');
            }

            builder.Append(" (\r\n");

            foreach (DataColumnEx column in Columns)
            {
                if (skipFakeColumns && column is FakeDataColumnEx)
                {
                    continue;
                }

                builder.Append(indentString);
                builder.Append("\t[");
                string columnName = EscapeIdentifier(column.Name);
                builder.Append(escapeSingleQuotes ? columnName.Replace("'", "''") : columnName);
                builder.Append("] [");
                int size = column.Size;
                Type type = column.Type;

                if (typeof(string) == type)
                {
                    // A column size of -1 is never raised to the minimum. Example: size 10 with
                    // nvarcharSizeMin 50 gives nvarchar(50), and size 3000 with nvarcharSizeMax
                    // 2000 gives nvarchar(max) or ntext.
                    if (-1 != size && -1 != nvarcharSizeMin && size < nvarcharSizeMin)
                    {
                        size = nvarcharSizeMin;
                    }

                    if (size > nvarcharSizeMax)
                    {
                        // The bracket closes right after the type name so the length stays outside
                        // it, as in [nvarchar](max) or [nvarchar](50). A collation is appended
                        // only to string types, including the ntext fallback below.
                        builder.Append(for2005 ? "nvarchar](max)" : "ntext]");
                        builder.Append(collation);
                    }
                    else
                    {
                        builder.Append("nvarchar](");
                        builder.Append(size.ToString());
                        builder.Append(')');
                        builder.Append(collation);
                    }
                }
                else if (typeof(byte[]) == type)
                {
                    if (-1 != size && -1 != varbinarySizeMin && size < varbinarySizeMin)
                    {
                        size = varbinarySizeMin;
                    }

                    if (size > varbinarySizeMax)
                    {
                        builder.Append(for2005 ? "varbinary](max)" : "image]");
                    }
                    else
                    {
                        builder.Append("varbinary](");
                        builder.Append(size.ToString());
                        builder.Append(')');
                    }
                }
                else if (typeof(byte) == type)
                {
                    builder.Append("tinyint]");
                }
                else if (typeof(short) == type)
                {
                    builder.Append("smallint]");
                }
                else if (typeof(int) == type)
                {
                    builder.Append("int]");
                }
                else if (typeof(long) == type)
                {
                    builder.Append("bigint]");
                }
                else if (typeof(bool) == type)
                {
                    builder.Append("bit]");
                }
                else if (typeof(DateTime) == type)
                {
                    builder.Append("datetime]");
                }
                else if (typeof(decimal) == type)
                {
                    // Precision 38 is SQL Server's maximum; with scale 19, that leaves 19 digits
                    // before the decimal point.
                    builder.Append("decimal](38, 19)");
                }
                else if (typeof(double) == type)
                {
                    // float(53) is the 8-byte type matching double, and real is the 4-byte type
                    // matching float.
                    builder.Append("float](53)");
                }
                else if (typeof(float) == type)
                {
                    builder.Append("real]");
                }
                else if (typeof(Guid) == type)
                {
                    builder.Append("uniqueidentifier]");
                }
                else if (typeof(object) == type)
                {
                    // sql_variant lets one column hold values of differing base types.
                    builder.Append("sql_variant]");
                }
                else
                {
                    // Any other type, including a null one, is stored as ntext with the collation.
                    builder.Append("ntext]");
                    builder.Append(collation);
                }

                builder.Append(",\r\n");
            }

            builder.Append(indentString);
            builder.Append(')');
            return builder.ToString();
        }

        /// <summary>
        /// Gets an SQL statement to create a table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="indentLevel">The indent level where each level is represented by one tab (<c>\t</c>) character. If the value is <c>0</c> then no tab characters are inserted.</param>
        /// <param name="addBrackets">if set to <c>true</c> then the table name has bracket characters (<c>[</c> and <c>]</c>) around it. Column names always have brackets.</param>
        /// <param name="collation">An optional <see href="http://msdn.microsoft.com/en-us/library/ms187582.aspx">SQL collation</see>
        /// expression to use when creating nvarchar fields. If this value is <c>null</c> or <see cref="String.Empty"/> then
        /// the attribute is not assigned to any field. Example: <c>Latin1_General_CI_AS</c>.</param>
        /// <param name="nvarcharSizeMin">For fields with type <b>nvarchar</b> this is the minimum allowable
        /// number of characters reserved for a field even if this columns actual size is smaller. If this
        /// parameter is set to <c>-1</c> then no minimum size is requered.</param>
        /// <param name="nvarcharSizeMax">For fields with type <b>nvarchar</b> this is the maximum size
        /// of an nvarchar field. Values greater than <c>4000</c> are treated as <c>4000</c>. Fields
        /// with a larger size are created as nvarchar(max) or <b>ntext</b> fields.</param>
        /// <param name="varbinarySizeMin">For fields with type <b>varbinary</b> this is the minimum allowable
        /// number of bytes reserved for a field even if this columns actual size is smaller. If this
        /// parameter is set to <c>-1</c> then no minimum size is requered.</param>
        /// <param name="varbinarySizeMax">For fields with type <b>varbinary</b> this is the maximum size
        /// of a varbinary field. Values greater than <c>8000</c> are treated as <c>8000</c>. Fields
        /// with a larger size are created as varbinary(max) or <b>image</b> fields.</param>
        /// <param name="skipFakeColumns">if set to <c>true</c> then all columns that are <see cref="FakeDataColumnEx"/>
        /// columns are not added when building the CREATE statement.</param>
        /// <returns>An appropriate SQL statements that will run on SQL Server 2005 and SQL Server 2000 (not SQL Server 7.0).</returns>
        public string GetCreateStatements(
            string tableName,
            int indentLevel,
            bool addBrackets,
            string collation,
            int nvarcharSizeMin,
            int nvarcharSizeMax,
            int varbinarySizeMin,
            int varbinarySizeMax,
            bool skipFakeColumns)
        {
            var indentString = string.Empty;
            if (indentLevel > 0)
            {
                indentString = new string('\t', indentLevel);
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(indentString);
            builder.AppendLine("DECLARE @productVersion NVARCHAR(64)");
            builder.Append(indentString);
            builder.AppendLine("SET @productVersion = CAST(SERVERPROPERTY('ProductVersion') AS NVARCHAR(64))");
            builder.Append(indentString);
            // Versions whose ProductVersion starts with "8." or "7." take the ELSE branch, which
            // uses ntext and image. Any other version, such as one starting with "9." or "11.",
            // runs the EXEC branch. LIKE '8.%' is anchored at the start, so "18.0" does not match
            // it.
            builder.AppendLine("IF @productVersion NOT LIKE '8.%' AND @productVersion NOT LIKE '7.%'");
            builder.Append(indentString);
            builder.AppendLine("BEGIN");
            builder.Append(indentString);
            builder.AppendLine("\t-- Create statement for SQL Server 2005 and later");
            builder.Append(indentString);
            builder.AppendLine("\t-- This needs to be wrapped in an EXEC statement because this script may");
            builder.Append(indentString);
            builder.AppendLine("\t-- contain columns with the NVARCHAR(MAX) or VARBINARY(MAX) datatypes.");
            builder.Append(indentString);
            builder.AppendLine("\t-- If these types are present then this script would not compile on SQL");
            builder.Append(indentString);
            builder.AppendLine("\t-- Server 2000 and earlier.");
            builder.Append(indentString);
            builder.AppendLine("\tEXEC('");
            // Names are doubled for single quotes here because this CREATE ends up inside the
            // EXEC('...') string literal, where a lone quote would end the string. The indent of
            // indentLevel + 2 covers the BEGIN and the EXEC nesting. The ELSE call below passes
            // false because its CREATE is plain script text.
            builder.AppendLine(GetCreateStatement(
                tableName,
                indentLevel + 2,
                addBrackets,
                collation,
                true,
                nvarcharSizeMin,
                nvarcharSizeMax,
                varbinarySizeMin,
                varbinarySizeMax,
                true,
                skipFakeColumns));
            builder.Append(indentString);
            builder.AppendLine("\t')");
            builder.Append(indentString);
            builder.AppendLine("END");
            builder.Append(indentString);
            builder.AppendLine("ELSE");
            builder.Append(indentString);
            builder.AppendLine("BEGIN");
            builder.Append(indentString);
            builder.AppendLine("\t-- Create statement for SQL Server 2000 and earlier");
            builder.AppendLine(GetCreateStatement(
                tableName,
                indentLevel + 1,
                addBrackets,
                collation,
                false,
                nvarcharSizeMin,
                nvarcharSizeMax,
                varbinarySizeMin,
                varbinarySizeMax,
                false,
                skipFakeColumns));
            builder.Append(indentString);
            builder.AppendLine("END");
            return builder.ToString();
        }

        /// <summary>
        /// Gets a SQL script for the table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="option">The option.</param>
        /// <param name="collation">An optional <see href="http://msdn.microsoft.com/en-us/library/ms187582.aspx">SQL collation</see>
        /// expression to use when creating nvarchar fields. If this value is <c>null</c> or <see cref="string.Empty"/> then
        /// the attribute is not assigned to any field. Example: <c>Latin1_General_CI_AS</c>.</param>
        /// <param name="nvarcharSizeMin">For fields with type <b>nvarchar</b> this is the minimum allowable
        /// number of characters reserved for a field even if this columns actual size is smaller. If this
        /// parameter is set to <c>-1</c> then no minimum size is requered.</param>
        /// <param name="nvarcharSizeMax">For fields with type <b>nvarchar</b> this is the maximum size
        /// of an nvarchar field. Values greater than <c>4000</c> are treated as <c>4000</c>. Fields
        /// with a larger size are created as nvarchar(max) or <b>ntext</b> fields.</param>
        /// <param name="varbinarySizeMin">For fields with type <b>varbinary</b> this is the minimum allowable
        /// number of bytes reserved for a field even if this columns actual size is smaller. If this
        /// parameter is set to <c>-1</c> then no minimum size is requered.</param>
        /// <param name="varbinarySizeMax">For fields with type <b>varbinary</b> this is the maximum size
        /// of a varbinary field. Values greater than <c>8000</c> are treated as <c>8000</c>. Fields
        /// with a larger size are created as varbinary(max) or <b>image</b> fields.</param>
        /// <param name="skipFakeColumns">if set to <c>true</c> then all columns that are <see cref="FakeDataColumnEx"/>
        /// columns are not added when building the CREATE statement.</param>
        /// <returns>An appropriate SQL script.</returns>
        public string GetTableScript(
            string tableName,
            TableScriptOption option,
            string collation,
            int nvarcharSizeMin,
            int nvarcharSizeMax,
            int varbinarySizeMin,
            int varbinarySizeMax,
            bool skipFakeColumns)
        {
            StringBuilder builder = new StringBuilder(100);

            // GO is a batch separator for tools such as sqlcmd and Management Studio, not T-SQL. A
            // script built with Drop therefore has to be split on GO before it can be sent through
            // SqlCommand.
            if (TableScriptOption.Drop == option)
            {
                builder.Append("IF OBJECT_ID(N'");
                builder.Append(tableName);
                builder.Append("') IS NOT NULL\r\n");
                builder.Append("BEGIN\r\n\tDROP TABLE ");
                builder.Append(tableName);
                builder.Append("\r\nEND\r\nGO\r\n");
            }

            // tableName is inserted raw, both inside the N'...' literal and as an identifier. It
            // must already be valid in both places, e.g. dbo.Results or [dbo].[Results], with no
            // single quotes.
            builder.Append("IF OBJECT_ID(N'");
            builder.Append(tableName);
            builder.Append("') IS NULL\r\nBEGIN\r\n");
            // Indent 1 places the nested script inside the BEGIN block. Brackets are off so the
            // name matches the raw form used in the OBJECT_ID checks.
            builder.Append(GetCreateStatements(
                tableName,
                1,
                false,
                collation,
                nvarcharSizeMin,
                nvarcharSizeMax,
                varbinarySizeMin,
                varbinarySizeMax,
                skipFakeColumns));
            builder.Append("\r\nEND");

            // Create and Drop end after the IF block. Delete and Truncate add an ELSE branch, so
            // an existing table is emptied rather than left with its rows.
            if (TableScriptOption.Delete == option)
            {
                builder.Append("\r\nELSE\r\nBEGIN\r\n");
                builder.Append("\tDELETE FROM ");
                builder.Append(tableName);
                builder.Append("\r\nEND");
            }
            else if (TableScriptOption.Truncate == option)
            {
                builder.Append("\r\nELSE\r\nBEGIN\r\n");
                builder.Append("\tTRUNCATE TABLE ");
                builder.Append(tableName);
                builder.Append("\r\nEND");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Prepares for insert.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="command">The command.</param>
        public void PrepareForInsert(string tableName, SqlCommand command)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            builder.Append("INSERT INTO [");
            builder.Append(EscapeIdentifier(tableName));
            builder.Append("] (");
            builder2.Append("VALUES(");
            // Clearing first lets one command be re-prepared for another table without stale
            // parameters. Only names and types are set here; no values are assigned.
            command.Parameters.Clear();

            foreach (DataColumnEx column in Columns)
            {
                // Comma placement assumes the first column has Index 0 and the rest follow in
                // order, as SetSchema assigns them. Parameter names come from Index too, e.g. @C0,
                // @C1.
                if (0 != column.Index)
                {
                    builder.Append(',');
                    builder2.Append(',');
                }

                builder.Append("[");
                builder.Append(EscapeIdentifier(column.Name));
                builder.Append("]");
                string parameterName = string.Format("@C{0}", column.Index);
                builder2.Append(parameterName);

                Type type = column.Type;

                if (typeof(string) == type)
                {
                    // These thresholds, 2000 characters and 4000 bytes, are the same ones
                    // GetCreateStatement(string) passes. So a 2500-character string column gets an
                    // NText parameter here and an nvarchar(max) or ntext column there.
                    if (column.Size > 2000)
                    {
                        command.Parameters.Add(parameterName, SqlDbType.NText);
                    }
                    else
                    {
                        command.Parameters.Add(parameterName, SqlDbType.NVarChar, column.Size);
                    }
                }
                else if (typeof(byte[]) == type)
                {
                    if (column.Size > 4000)
                    {
                        command.Parameters.Add(parameterName, SqlDbType.Image);
                    }
                    else
                    {
                        command.Parameters.Add(parameterName, SqlDbType.VarBinary, column.Size);
                    }
                }
                else if (typeof(byte) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.TinyInt);
                }
                else if (typeof(short) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.SmallInt);
                }
                else if (typeof(int) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.Int);
                }
                else if (typeof(long) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.BigInt);
                }
                else if (typeof(bool) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.Bit);
                }
                else if (typeof(DateTime) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.DateTime);
                }
                else if (typeof(decimal) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.Decimal);
                }
                else if (typeof(double) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.Float);
                }
                else if (typeof(float) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.Real);
                }
                else if (typeof(Guid) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.UniqueIdentifier);
                }
                else if (typeof(object) == type)
                {
                    command.Parameters.Add(parameterName, SqlDbType.Variant);
                }
                else
                {
                    command.Parameters.Add(parameterName, SqlDbType.NText);
                }
            }

            builder.Append(')');
            builder2.Append(')');
            builder.Append("\r\n");
            builder.Append(builder2);
            command.CommandText = builder.ToString();
        }

        /// <summary>
        /// Resets the <see cref="BatchID">batch ID</see>.
        /// </summary>
        public void ResetBatchID()
        {
            BatchID = -1;
        }

        /// <summary>
        /// Resets the columns.
        /// </summary>
        public void ResetColumns()
        {
            Columns = null;
        }

        /// <summary>
        /// Resets the rows.
        /// </summary>
        public void ResetRows()
        {
            Rows = null;
        }

        /// <summary>
        /// Sets the schema.
        /// </summary>
        /// <param name="table">The table.</param>
        public void SetSchema(DataTable table)
        {
            // Expects rows shaped like a schema table, such as SqlDataReader.GetSchemaTable
            // returns, with ColumnName, ColumnSize and DataType columns. A null table leaves
            // Columns empty.
            DataColumnExCollection newColumns = new DataColumnExCollection();

            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    string name = row["ColumnName"].ToString();
                    // The cast unboxes, so ColumnSize must hold a boxed int; a DBNull value throws
                    // InvalidCastException.
                    int size = (int)row["ColumnSize"];
                    // Full names of mscorlib types resolve without an assembly name; other names
                    // make Type.GetType return null. A null type falls through to ntext in
                    // GetCreateStatement and NText in PrepareForInsert.
                    Type type = Type.GetType(row["DataType"].ToString());
                    // Index is the position in the new collection, running from 0 to n-1, which
                    // PrepareForInsert depends on.
                    DataColumnEx column = new DataColumnEx(name, newColumns.Count, size, type);
                    newColumns.Add(column);
                }
            }

            // Assigning through the property also rebuilds the property descriptor cache.
            Columns = newColumns;
        }

        /// <summary>
        /// Whether the <see cref="BatchID" /> should be serialized.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the <see cref="BatchID" /> should be serialized; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldSerializeBatchID()
        {
            return -1 != BatchID;
        }

        /// <summary>
        /// Updates the value of the <see cref="PropertyDescriptorCache" /> property.
        /// </summary>
        public void UpdatePropertyDescriptorCache()
        {
            // One descriptor per column, in column order, keyed by column name for data binding.
            ArrayList list = new ArrayList();

            foreach (DataColumnEx column in Columns)
            {
                DataColumnExPropertyDescriptor property = new DataColumnExPropertyDescriptor(column.Name);
                list.Add(property);
            }

            Type propertyType = typeof(PropertyDescriptor);
            propertyDescriptorCache = new PropertyDescriptorCollection(
                (PropertyDescriptor[]) list.ToArray(propertyType));
        }

        /// <summary>
        /// Escapes a name so that it can be placed between bracket characters.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The name with each <c>]</c> doubled, or <see cref="string.Empty"/> if the name is <c>null</c>.</returns>
        private static string EscapeIdentifier(string name)
        {
            // Example: "a]b" becomes "a]]b". A null name gives an empty string, so a null table
            // name produces [].
            return name == null ? string.Empty : name.Replace("]", "]]");
        }

        /// <summary>
        /// Defines how a SQL script will be constructed when creating table script.
        /// </summary>
        public enum TableScriptOption
        {
            /// <summary>
            /// Prints just an <c>IF OBJECT_ID(N'table') IS NULL</c> structure where the CREATE statement is if the table doesn't exist.
            /// </summary>
            Create,

            /// <summary>
            /// Prints an <c>IF OBJECT_ID(N'table') IS NOT NULL DROP TABLE table</c> structure before the CREATE statement.
            /// </summary>
            Drop,

            /// <summary>
            /// Prints an <c>IF OBJECT_ID(N'table') IS NULL CREATE</c> structure, but the CREATE statement is wrapped in an
            /// ELSE statement that has a <c>DELETE FROM table</c> statement in it.
            /// </summary>
            Delete,

            /// <summary>
            /// Prints an <c>IF OBJECT_ID(N'table') IS NULL CREATE</c> structure, but the CREATE statement is wrapped in an
            /// ELSE statement that has a <c>TRUNCATE TABLE table</c> statement in it.
            /// </summary>
            Truncate
        }
    }
}
