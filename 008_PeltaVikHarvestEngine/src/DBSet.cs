using System.Collections.Generic;
using PeltaVik.Containers;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Represents all individual DBSetExecutioner objects being executed as part of an ExecutionSet.
    /// Each DBSetExecutioner contains a list of ScriptExecutioner objects which are processed
    /// consecutively.
    /// </summary>
    public class DBSet
    {
        /// <summary>
        /// The list is synchronized because executioners can be added, searched and removed from
        /// different threads.
        /// </summary>
        public ExecutionerBaseCollection DatabasesToExecute { get; } =
            ExecutionerBaseCollection.Synchronized(new ExecutionerBaseCollection());

        private bool RepositoryAutoSaveResultEnabled { get; }

        private readonly object databasesLock = new object();

        public DBSet(bool repositoryAutoSaveResultEnabled)
        {
            this.RepositoryAutoSaveResultEnabled = repositoryAutoSaveResultEnabled;
        }

        public void AddScript(MsSqlDatabaseInfo dbInfo, DatabaseExecutioner dbExecutioner)
        {
            this.FindDBSetExecutioner(dbInfo, true).AddScript(dbExecutioner);
        }

        /// <summary>
        /// Finds a DBSetExecutioner by the given db info.
        /// </summary>
        /// <param name="dbInfo">The info (filters) used to identify a unique SQL Server database.</param>
        /// <param name="createNew">Indicates whether to create or not if it doesn't exits.</param>
        public DBSetExecutioner FindDBSetExecutioner(MsSqlDatabaseInfo dbInfo, bool createNew)
        {
            lock (this.databasesLock)
            {
                // This is a linear search, so each lookup costs one comparison per database already in
                // the set.
                foreach (ExecutionerBase entry in this.DatabasesToExecute)
                {
                    var dbEntry = (DBSetExecutioner)entry;
                    // Databases are matched with MsSqlDatabaseInfoComparer rather than by reference,
                    // so equal infos share one DBSetExecutioner.
                    if (new MsSqlDatabaseInfoComparer().Equals(dbInfo, dbEntry.DBInfo))
                    {
                        return dbEntry;
                    }
                }

                if (createNew)
                {
                    // A new entry takes over this set's auto-save flag, so every database in the set
                    // stores results the same way.
                    var dbEntry = new DBSetExecutioner(dbInfo, this.RepositoryAutoSaveResultEnabled);
                    this.DatabasesToExecute.Add(dbEntry);
                    return dbEntry;
                }
            
                // Returns null only when no match exists and createNew is false.
                return null;
            }
        }

        public void RemoveDBSetExecutioner(DBSetExecutioner dbEntry)
        {
            lock (this.databasesLock)
            {
                this.DatabasesToExecute.Remove(dbEntry);
            }
        }
    }
}
