/*
 * Holds one result row of six columns as SQL types. Each field starts as SQL null and is filled by
 * position from a SqlDataReader when the reader constructor is used, or set through its
 * properties.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers.Repository
{
    /// <summary>
    /// Stored procedure [dbo].[uspGetDatabasesRow]
    /// </summary>
    [Serializable]
    public class uspGetDatabasesRow
    {
        private SqlInt32 _iD = SqlInt32.Null;
        /// <summary>
        /// Column [ID]
        /// </summary>
        public SqlInt32 ID
        {
            get { return _iD; }
            set { _iD = value; }
        }
        
        private SqlInt32 _environmentID = SqlInt32.Null;
        /// <summary>
        /// Column [EnvironmentID]
        /// </summary>
        public SqlInt32 EnvironmentID
        {
            get { return _environmentID; }
            set { _environmentID = value; }
        }
        
        private SqlInt32 _containerID = SqlInt32.Null;
        /// <summary>
        /// Column [ContainerID]
        /// </summary>
        public SqlInt32 ContainerID
        {
            get { return _containerID; }
            set { _containerID = value; }
        }
        
        private SqlString _serverName = SqlString.Null;
        /// <summary>
        /// Column [ServerName]
        /// </summary>
        public SqlString ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }
        
        private SqlString _databaseName = SqlString.Null;
        /// <summary>
        /// Column [DatabaseName]
        /// </summary>
        public SqlString DatabaseName
        {
            get { return _databaseName; }
            set { _databaseName = value; }
        }
        
        private SqlString _description = SqlString.Null;
        /// <summary>
        /// Column [Description]
        /// </summary>
        public SqlString Description
        {
            get { return _description; }
            set { _description = value; }
        }
        
        /// <summary>
        /// class constructor 
        /// </summary>
        public uspGetDatabasesRow()
        {            
        }

        /// <summary>
        /// class constructor passing in a SqlDataReader
        /// </summary>
        public uspGetDatabasesRow(SqlDataReader reader)
        {
            // The reader must already be positioned on a row by a prior Read call; this
            // constructor does not advance it.
            LoadFromReader(reader);         
        }

        protected void LoadFromReader(SqlDataReader reader)
        {

            // A null or closed reader loads nothing, so every field keeps its current value, which
            // is all SQL null for a new instance.
            if (reader != null && !reader.IsClosed)
            {
                // Columns are read by ordinal 0 to 5, so the result set must list ID,
                // EnvironmentID, ContainerID, ServerName, DatabaseName, Description in that order.
                // A database NULL skips the assignment and leaves the field SqlInt32.Null.
                if (!reader.IsDBNull(0)) _iD = reader.GetInt32(0); 
                if (!reader.IsDBNull(1)) _environmentID = reader.GetInt32(1); 
                if (!reader.IsDBNull(2)) _containerID = reader.GetInt32(2); 
                // GetString returns a CLR string that converts implicitly to SqlString. A column
                // that is not a string type makes it throw InvalidCastException.
                if (!reader.IsDBNull(3)) _serverName = reader.GetString(3); 
                if (!reader.IsDBNull(4)) _databaseName = reader.GetString(4); 
                if (!reader.IsDBNull(5)) _description = reader.GetString(5); 
            }
        }
    }
}
