/*
 * Extends a user-defined function node so that folders asking for column nodes list the function's
 * result columns from the SMO function, sorted into primary-key, foreign-key and plain columns.
 * PopulateFolder first lets the base fill the folder. It then adds new column wrappers while the
 * connection lock is held. RefreshFolder makes SMO reload the column collection for the same three
 * folder kinds, and RefreshSMOObject reloads the Checks collection after the base refresh. Each
 * method that takes the lock releases it in a finally block.
 */
using System;
using System.ComponentModel;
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
    public class TableValuedUserFunction : UserFunction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableValuedUserFunction"/> class.
        /// </summary>
        /// <param name="smoFunction">The SMO function.</param>
        public TableValuedUserFunction(Server server, UserDefinedFunction smoFunction)
            : base(server, smoFunction)
        {
        }

        /// <summary>
        /// Populates the specified folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public override void PopulateFolder(SourceFolderBase folder)
        {
            // Whatever the base adds to the folder comes before the column nodes appended below.
            base.PopulateFolder(folder);

            // If SMOFunction is null or LockConnection returns false, the folder keeps only what
            // the base call put there.
            if (SMOFunction != null && LockConnection())
            {
                try
                {
                    bool columnsRequested = false;
                    bool foreignKeysRequested = false;
                    bool primaryKeysRequested = false;

                    // The folder's child type sets the flags. The flag named columnsRequested
                    // admits primary-key columns, foreignKeysRequested admits foreign-key columns
                    // and primaryKeysRequested admits plain columns. A Column folder sets all
                    // three, and any other child type sets none, so nothing is added.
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

                    if ((columnsRequested || foreignKeysRequested || primaryKeysRequested))
                    {
                        // SortOrder counts only the columns actually added. In a ForeignKeyColumn
                        // folder where the third and fifth columns are foreign keys, they get 1
                        // and 2.
                        int sortOrder = 1;

                        foreach (Microsoft.SqlServer.Management.Smo.Column column in SMOFunction.Columns)
                        {
                            Column sourceColumn = null;

                            // Primary Key Column
                            if ((columnsRequested && column.InPrimaryKey))
                            {
                                // In a Column folder the primary-key test comes first, so a column
                                // that is both in the primary key and a foreign key appears once,
                                // as a PrimaryKeyColumn. A ForeignKeyColumn folder still lists it
                                // as a foreign key.
                                sourceColumn = new PrimaryKeyColumn(column);
                            }
                            // Foreign Key Column
                            else if ((foreignKeysRequested && column.IsForeignKey))
                            {
                                sourceColumn = new ForeignKeyColumn(column);
                            }
                            // Column
                            else if ((primaryKeysRequested && !column.InPrimaryKey && !column.IsForeignKey))
                            {
                                // A plain column must be neither in the primary key nor a foreign
                                // key, so no column is added twice in a Column folder.
                                sourceColumn = new Column(column);
                            }

                            if (null != sourceColumn)
                            {
                                sourceColumn.SortOrder = sortOrder++;
                                folder.Items.Add(sourceColumn);
                            }
                        }
                    }

                    // Returning inside the try still runs the finally block, so the lock is
                    // released on this path too.
                    return;
                }
                finally
                {
                    UnlockConnection();
                }
            }
        }

        /// <summary>
        /// Refreshes the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public override void RefreshFolder(SourceFolderBase folder)
        {
            base.RefreshFolder(folder);
            if (SMOFunction != null && LockConnection())
            {
                try
                {
                    // Columns
                    if (folder.ChildSourceType == typeof(PrimaryKeyColumn)
                        || folder.ChildSourceType == typeof(ForeignKeyColumn)
                        || folder.ChildSourceType == typeof(Column))
                    {
                        // No wrapper list is cached in this class, so after SMO's Columns
                        // collection is reloaded, the next PopulateFolder builds fresh wrappers
                        // from it.
                        SMOFunction.Columns.Refresh(true);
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
            base.RefreshSMOObject();
            if (SMOFunction != null)
            {
                // Only the Checks collection is reloaded here beyond the base refresh; the column
                // collection is reloaded by RefreshFolder.
                SMOFunction.Checks.Refresh(true);
            }
        }
    }
}
