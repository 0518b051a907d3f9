/*
 * Base for SMO table and view nodes. It lazily builds read-only wrapper lists for columns,
 * indexes, statistics and triggers from the SMO object, hands the matching wrappers to a folder in
 * PopulateFolder, and generates DELETE, INSERT, SELECT and UPDATE script templates from the column
 * list. Each list is built under LockConnection and cached until its protected setter clears it.
 * RefreshFolder and RefreshSMOObject first make SMO drop or reload its own collection and then
 * clear the cache, so the next read rebuilds from the reset collection. Getters return null when
 * the lock is refused or the SMO object is null; for indexes, a null SMO object yields an empty
 * list instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

using Microsoft.SqlServer.Management.Smo;
using Infragistics.Win;
using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public abstract class TableViewBase : MsSqlSchemaSource
    {
        /// <summary>
        /// The four list caches start null, are filled on first read, and go back to null whenever
        /// a refresh clears them through the protected setters.
        /// </summary>
        [NonSerialized]
        private IList<Column> columns;
        [NonSerialized]
        private IList<Index> indexes;
        // SMO Objects
        private readonly Microsoft.SqlServer.Management.Smo.TableViewBase smoTableViewBase;
        [NonSerialized]
        private IList<Statistic> statistics;
        [NonSerialized]
        private IList<Trigger> triggers;

        /// <summary>
        /// Gets a value indicating whether the object can be deleted.
        /// </summary>
        /// <value></value>
        [Browsable(false)]
        public override bool CanScriptDelete
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the object can be scripted.
        /// </summary>
        /// <value></value>
        [Browsable(false)]
        public override bool CanScriptInsert
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the object can be scripted.
        /// </summary>
        /// <value></value>
        [Browsable(false)]
        public override bool CanScriptSelect
        {
            get { return true; }
        }

        [Browsable(false)]
        public override bool CanScriptUpdate
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the SMO object given to the constructor; every list and script below reads from
        /// it. Because the property is virtual, those reads go through a subclass override if one
        /// exists.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.TableViewBase SMOTableViewBase
        {
            get { return smoTableViewBase; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<Column> Columns
        {
            get
            {
                // The null test is repeated once LockConnection has succeeded, so the list is
                // built only if it is still empty at that point. If the lock is refused, the
                // getter returns the current value, which may be null.
                if (columns == null && LockConnection())
                {
                    try
                    {
                        if (columns == null)
                        {
                            // When the SMO object is null the cache stays null, so this getter
                            // returns null and the next read tries again.
                            if ((SMOTableViewBase != null))
                            {
                                List<Column> newColumns = new List<Column>();

                                int sortOrder = 1;
                                // Each SMO column maps to exactly one wrapper, with the
                                // primary-key test first. A column that is in the primary key and
                                // also a foreign key becomes a PrimaryKeyColumn, so PopulateFolder
                                // later files it under primary keys only.
                                foreach (Microsoft.SqlServer.Management.Smo.Column column in SMOTableViewBase.Columns)
                                {
                                    Column sourceColumn = null;

                                    // Primary Key
                                    if (column.InPrimaryKey)
                                    {
                                        sourceColumn = new PrimaryKeyColumn(column);
                                    }
                                        // Foreign Key
                                    else if (column.IsForeignKey)
                                    {
                                        sourceColumn = new ForeignKeyColumn(column);
                                    }
                                        // Column
                                    else
                                    {
                                        sourceColumn = new Column(column);
                                    }

                                    // Each wrapper gets this node's Server and a 1-based SortOrder
                                    // in SMO collection order; the third column gets 3.
                                    sourceColumn.Server = Server;
                                    sourceColumn.SortOrder = sortOrder++;
                                    newColumns.Add(sourceColumn);
                                }

                                // AsReadOnly wraps the list, so callers cannot add or remove
                                // wrappers in the cache.
                                columns = newColumns.AsReadOnly();
                            }
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }

                return columns;
            }
            protected set
            {
                // The assigned value is ignored: a set only clears the cache, so assigning null is
                // how refresh code forces a rebuild on the next read. If the cache is already
                // null, the lock is not taken at all.
                if (columns != null && LockConnection())
                {
                    try
                    {
                        if (columns != null)
                        {
                            columns = null;
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<Index> Indexes
        {
            get
            {
                // LoadIndexes does its own locking. If its lock is refused, indexes stays null and
                // null is returned here.
                if (indexes == null)
                {
                    LoadIndexes();
                }

                return indexes;
            }
            protected set
            {
                // As with Columns, any assignment just clears the cache under the lock.
                if (indexes != null && LockConnection())
                {
                    try
                    {
                        if (indexes != null)
                        {
                            indexes = null;
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<Statistic> Statistics
        {
            get
            {
                // Same pattern as Columns: the list is built only after the lock is taken and the
                // cache is still null, and it stays null when the SMO object is null.
                if (statistics == null && LockConnection())
                {
                    try
                    {
                        if (statistics == null)
                        {
                            if (SMOTableViewBase != null)
                            {
                                List<Statistic> newStatistics = new List<Statistic>();
                                // Statistics are wrapped one-to-one in SMO order with this node's
                                // Server set. No sort order is assigned.
                                foreach (Microsoft.SqlServer.Management.Smo.Statistic statistic in SMOTableViewBase.Statistics)
                                {
                                    Statistic sourceStatistic = new Statistic(statistic);
                                    sourceStatistic.Server = Server;
                                    newStatistics.Add(sourceStatistic);
                                }

                                statistics = newStatistics.AsReadOnly();
                            }
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }

                return statistics;
            }
            protected set
            {
                if (statistics != null && LockConnection())
                {
                    try
                    {
                        if (statistics != null)
                        {
                            statistics = null;
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<Trigger> Triggers
        {
            get
            {
                // Same lazy pattern as Statistics, building one Trigger wrapper per SMO trigger
                // with this node's Server.
                if (triggers == null && LockConnection())
                {
                    try
                    {
                        if (triggers == null)
                        {
                            if (SMOTableViewBase != null)
                            {
                                List<Trigger> newTriggers = new List<Trigger>();
                                foreach (Microsoft.SqlServer.Management.Smo.Trigger trigger in SMOTableViewBase.Triggers)
                                {
                                    Trigger sourceTrigger = new Trigger(trigger);
                                    sourceTrigger.Server = Server;
                                    newTriggers.Add(sourceTrigger);
                                }

                                triggers = newTriggers.AsReadOnly();
                            }
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }

                return triggers;
            }
            protected set
            {
                if (triggers != null && LockConnection())
                {
                    try
                    {
                        if (triggers != null)
                        {
                            triggers = null;
                        }
                    }
                    finally
                    {
                        UnlockConnection();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableViewBase"/> class.
        /// </summary>
        /// <param name="smoTableViewBase">The SMO table view base.</param>
        public TableViewBase(Server server, Microsoft.SqlServer.Management.Smo.TableViewBase smoTableViewBase)
            : base(server, smoTableViewBase)
        {
            this.smoTableViewBase = smoTableViewBase;
        }

        /// <summary>
        /// Populates the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public override void PopulateFolder(SourceFolderBase folder)
        {
            // Needs a non-null SMO object and the connection lock; otherwise the folder is left
            // unchanged. The items come from the cached lists, so each folder gets the same
            // wrapper instances until a refresh clears the cache.
            if (SMOTableViewBase != null && LockConnection())
            {
                try
                {
                    bool columnsRequested = false;
                    bool foreignKeysRequested = false;
                    bool primaryKeysRequested = false;
                    bool triggersRequested = false;
                    bool clusteredIndexesRequested = false;
                    bool nonClusteredIndexesRequested = false;
                    bool statisticsRequested = false;

                    // At most one child type matches. A Column folder sets all three column flags
                    // and an Index folder sets both index flags, so each gathers its whole family.
                    // An unmatched type leaves every flag false and adds nothing.
                    if (folder.ChildSourceType == typeof(PrimaryKeyColumn))
                    {
                        columnsRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(ForeignKeyColumn))
                    {
                        foreignKeysRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(Column))
                    {
                        primaryKeysRequested = foreignKeysRequested = columnsRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(Trigger))
                    {
                        triggersRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(ClusteredIndex))
                    {
                        clusteredIndexesRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(NonClusteredIndex))
                    {
                        nonClusteredIndexesRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(Index))
                    {
                        clusteredIndexesRequested = nonClusteredIndexesRequested = true;
                    }
                    else if (folder.ChildSourceType == typeof(Statistic))
                    {
                        statisticsRequested = true;
                    }

                    if ((columnsRequested || foreignKeysRequested || primaryKeysRequested))
                    {
                        // Filters the cached wrappers by runtime type. columnsRequested admits
                        // PrimaryKeyColumn, foreignKeysRequested admits ForeignKeyColumn, and
                        // primaryKeysRequested admits the rest. Since each wrapper was built as
                        // exactly one type, no column is added twice.
                        foreach (Column column in Columns)
                        {
                            if ((columnsRequested && column is PrimaryKeyColumn)
                                || (foreignKeysRequested && column is ForeignKeyColumn)
                                || (
                                    primaryKeysRequested
                                    && !(column is PrimaryKeyColumn)
                                    && !(column is ForeignKeyColumn)
                                ))
                            {
                                folder.Items.Add(column);
                            }
                        }
                    }

                    if (triggersRequested)
                    {
                        // Triggers
                        foreach (Trigger trigger in Triggers)
                        {
                            folder.Items.Add(trigger);
                        }
                    }

                    if ((clusteredIndexesRequested || nonClusteredIndexesRequested))
                    {
                        // Each wrapper's type was fixed from IsClustered in LoadIndexes. An Index
                        // folder, with both flags set, receives every index.
                        foreach (Index index in Indexes)
                        {
                            if ((index is ClusteredIndex && clusteredIndexesRequested)
                                || (index is NonClusteredIndex && nonClusteredIndexesRequested))
                            {
                                folder.Items.Add(index);
                            }
                        }
                    }

                    if (statisticsRequested)
                    {
                        foreach (Statistic statistic in Statistics)
                        {
                            folder.Items.Add(statistic);
                        }
                    }

                    // The finally block still runs after this return, so the lock is released.
                    return;
                }
                finally
                {
                    UnlockConnection();
                }
            }
        }

        /// <summary>
        /// Covers the same folder families as PopulateFolder, after the base refresh. For each
        /// family it first resets SMO's own collection and then clears the wrapper cache, so the
        /// next read builds wrappers from the reset collection rather than the old one.
        /// </summary>
        public override void RefreshFolder(SourceFolderBase folder)
        {
            base.RefreshFolder(folder);
            if (SMOTableViewBase != null && LockConnection())
            {
                try
                {
                    // Columns
                    if (folder.ChildSourceType == typeof(PrimaryKeyColumn)
                        || folder.ChildSourceType == typeof(ForeignKeyColumn)
                        || folder.ChildSourceType == typeof(Column))
                    {
                        // TypeEx.SetFieldValue is asked to set the SMO object's field named
                        // m_Columns to null. Its bool result says whether that worked, and when it
                        // did not, the collection's Refresh() is called instead. Either way,
                        // Columns = null then drops the wrapper cache.
                        bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                            (SMOTableViewBase, "m_Columns", null);

                        if (!done)
                        {
                            // Refresh
                            SMOTableViewBase.Columns.Refresh();
                        }
                        Columns = null;
                    }
                    // Triggers
                    if (folder.ChildSourceType == typeof(Trigger))
                    {
                        // Refesh SMO
                        bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                            (SMOTableViewBase, "m_Triggers", null);

                        if (!done)
                        {
                            // Refresh
                            SMOTableViewBase.Triggers.Refresh();
                        }
                        Triggers = null;
                    }
                    // Indexes
                    if (folder.ChildSourceType == typeof(ClusteredIndex)
                        || folder.ChildSourceType == typeof(NonClusteredIndex)
                        || folder.ChildSourceType == typeof(Index))
                    {
                        // Refesh SMO
                        bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                            (SMOTableViewBase, "m_Indexes", null);

                        if (!done)
                        {
                            // Refresh
                            SMOTableViewBase.Indexes.Refresh();
                        }
                        Indexes = null;
                    }
                    // Statistics
                    if (folder.ChildSourceType == typeof(Statistic))
                    {
                        // Refesh SMO
                        bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                            (SMOTableViewBase, "m_Statistics", null);

                        if (!done)
                        {
                            // Refresh
                            SMOTableViewBase.Statistics.Refresh();
                        }
                        Statistics = null;
                    }
                }
                finally
                {
                    UnlockConnection();
                }
            }
        }

        /// <summary>
        /// Refreshes the SMO Object.
        /// </summary>
        public override void RefreshSMOObject()
        {
            // Resets all four collections whatever folder is open. Each step has its own try with
            // an empty catch, so an exception from one collection is swallowed and the rest are
            // still reset. No lock is taken around the SMO calls here, but each cache setter takes
            // it when it clears.
            base.RefreshSMOObject();

            if (SMOTableViewBase != null)
            {
                // Refresh
                // Columns
                try
                {
                    bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                        (SMOTableViewBase, "m_Columns", null);

                    if (!done)
                    {
                        SMOTableViewBase.Columns.Refresh();
                    }
                    Columns = null;
                }
                catch (Exception) { }
                // Indexes
                try
                {
                    bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                        (SMOTableViewBase, "m_Indexes", null);

                    if (!done)
                    {
                        SMOTableViewBase.Indexes.Refresh();
                    }
                    Indexes = null;
                }
                catch (Exception) { }
                // Statistics
                try
                {
                    bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                        (SMOTableViewBase, "m_Statistics", null);

                    if (!done)
                    {
                        SMOTableViewBase.Statistics.Refresh();
                    }
                    Statistics = null;
                }
                catch (Exception) { }
                // Triggers
                try
                {
                    bool done = TypeEx.SetFieldValue<Microsoft.SqlServer.Management.Smo.TableViewBase>
                        (SMOTableViewBase, "m_Triggers", null);

                    if (!done)
                    {
                        SMOTableViewBase.Triggers.Refresh();
                    }
                    Triggers = null;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Scripts the delete.
        /// </summary>
        public override string ScriptDelete()
        {
            // Builds a DELETE template. Schema dbo and Name Orders give "DELETE FROM
            // [dbo].[Orders]", a line break, then "WHERE <Search Conditions,,>" for the user to
            // fill in. An empty Schema drops the schema part, giving [Orders].
            StringBuilder sql = new StringBuilder(100);

            sql.Append("DELETE FROM [");
            if (Schema.Length > 0)
            {
                sql.Append(Schema);
                sql.Append("].[");
            }
            sql.Append(Name);
            sql.AppendLine("]");
            sql.Append("WHERE <Search Conditions,,>");

            return sql.ToString();
        }

        /// <summary>
        /// Scripts the insert.
        /// </summary>
        public override string ScriptInsert()
        {
            // Two builders run side by side: sql for the column list and sql2 for the VALUES
            // placeholders. They are joined at the end.
            StringBuilder sql = new StringBuilder(100);
            StringBuilder sql2 = new StringBuilder(100);

            sql.Append("INSERT INTO [");
            if (Schema.Length > 0)
            {
                sql.Append(Schema);
                sql.Append("].[");
            }
            sql.Append(Name);
            sql.AppendLine("]");
            sql.AppendLine("    (");
            sql2.AppendLine("VALUES");
            sql2.AppendLine("    (");

            // Columns is read through its getter, which builds the cache on first use. With no
            // columns, both lists get a <Columns,,> placeholder.
            if (Columns.Count == 0)
            {
                sql.AppendLine("    <Columns,,>");
                sql2.AppendLine("    <Columns,,>");
            }
            else
            {
                // last marks the final index so it gets no trailing comma. For columns Id and Name
                // with FullDataType int and nvarchar(50), the lines become "[Id]," and "[Name]",
                // then "<Id, int>," and "<Name, nvarchar(50)>", each indented four spaces.
                int last = Columns.Count - 1;

                for (int i = 0; i < Columns.Count; i++)
                {
                    Column column = Columns[i];

                    sql.Append("    [");
                    sql.Append(column.Name);

                    if (last == i)
                    {
                        sql.AppendLine("]");
                    }
                    else
                    {
                        sql.AppendLine("],");
                    }

                    sql2.Append("    <");
                    sql2.Append(column.Name);
                    sql2.Append(", ");
                    sql2.Append(column.FullDataType);

                    if (last == i)
                    {
                        sql2.AppendLine(">");
                    }
                    else
                    {
                        sql2.AppendLine(">,");
                    }
                }
            }

            sql.AppendLine("    )");
            sql2.AppendLine("    )");

            // String concatenation converts sql to text, so the result is the column block
            // followed directly by the VALUES block.
            return sql + sql2.ToString();
        }

        /// <summary>
        /// Scripts the select.
        /// </summary>
        public override string ScriptSelect()
        {
            StringBuilder sql = new StringBuilder(100);

            sql.Append("SELECT ");

            // With no columns the template is "SELECT *" followed by the FROM line.
            if (Columns.Count == 0)
            {
                sql.AppendLine("*");
            }
            else
            {
                int last = Columns.Count - 1;

                for (int i = 0; i < Columns.Count; i++)
                {
                    Column column = Columns[i];

                    // The first column follows "SELECT " on the same line. Later ones get seven
                    // spaces, the length of "SELECT ", so the names line up: "SELECT [Id]," then "
                    // [Name]".
                    if (i == 0)
                    {
                        sql.Append("[");
                    }
                    else
                    {
                        sql.Append("       [");
                    }
                    sql.Append(column.Name);

                    if (last == i)
                    {
                        sql.AppendLine("]");
                    }
                    else
                    {
                        sql.AppendLine("],");
                    }
                }
            }

            // The FROM line ends without a newline, and no WHERE placeholder is added.
            sql.Append("FROM [");
            if (Schema.Length > 0)
            {
                sql.Append(Schema);
                sql.Append("].[");
            }
            sql.Append(Name);
            sql.Append("]");

            return sql.ToString();
        }

        /// <summary>
        /// Scripts the update.
        /// </summary>
        /// <returns></returns>
        public override string ScriptUpdate()
        {
            StringBuilder sql = new StringBuilder(100);

            sql.Append("UPDATE [");
            if (Schema.Length > 0)
            {
                sql.Append(Schema);
                sql.Append("].[");
            }
            sql.Append(Name);
            sql.AppendLine("]");

            sql.Append("SET ");
            // With no columns, SET is followed by a <Columns,,> placeholder.
            if (Columns.Count == 0)
            {
                sql.AppendLine("<Columns,,>");
            }
            else
            {
                int last = Columns.Count - 1;

                for (int i = 0; i < Columns.Count; i++)
                {
                    Column column = Columns[i];

                    // "SET " is four characters, so later assignments are indented four spaces to
                    // line up: "SET [Id] = <Id, int>," then "    [Name] = <Name, nvarchar(50)>".
                    if (i == 0)
                    {
                        sql.Append("[");
                    }
                    else
                    {
                        sql.Append("    [");
                    }
                    sql.Append(column.Name);
                    sql.Append("] = <");
                    sql.Append(column.Name);
                    sql.Append(", ");
                    sql.Append(column.FullDataType);

                    if (last == i)
                    {
                        sql.AppendLine(">");
                    }
                    else
                    {
                        sql.AppendLine(">,");
                    }
                }
            }

            // Ends with the same WHERE placeholder as ScriptDelete, without a trailing newline.
            sql.Append("WHERE <Search Conditions,,>");

            return sql.ToString();
        }

        /// <summary>
        /// Loads the indexes.
        /// </summary>
        public void LoadIndexes()
        {
            // Can be called directly, and the Indexes getter calls it whenever the cache is null.
            // Unlike the other lists, the empty list is stored even when SMOTableViewBase is null,
            // so a null SMO object yields an empty read-only list rather than null.
            if (indexes == null && LockConnection())
            {
                try
                {
                    if (indexes == null)
                    {
                        List<Index> newIndexes = new List<Index>();
                        if (SMOTableViewBase != null)
                        {
                            foreach (Microsoft.SqlServer.Management.Smo.Index index in SMOTableViewBase.Indexes)
                            {
                                // Clustered Index
                                Index sourceIndex = null;
                                // IsClustered alone decides the wrapper type, so every index lands
                                // in exactly one of the two kinds.
                                if (index.IsClustered)
                                {
                                    sourceIndex = new ClusteredIndex(index);
                                }
                                    // Non-Clustered Index
                                else
                                {
                                    sourceIndex = new NonClusteredIndex(index);
                                }
                                newIndexes.Add(sourceIndex);
                            }
                        }

                        indexes = newIndexes.AsReadOnly();
                    }
                }
                finally
                {
                    UnlockConnection();
                }
            }
        }
    }
}
