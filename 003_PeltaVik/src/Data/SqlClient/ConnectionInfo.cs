/*
 * Describes one SQL Server connection. The Script query asks the server for its version text,
 * login, session id, server name and current database, and the DataSet constructor copies the
 * first row of that result into the properties. The other getters derive values from these: the
 * server and instance parts of the server name, the server name without an Admin: prefix, and a
 * version number taken from the version text.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace PeltaVik.Data.SqlClient
{
    public class ConnectionInfo
    {
        private static readonly Regex serverVersionRegEx = new Regex(@".*-[\s]+([0-9]+\.[0-9]+\.?[0-9]*\.?[0-9]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

        public static readonly string Script =
                "SELECT @@VERSION AS Version,\r\n\tSUSER_SNAME() AS UserName,\r\n\t@@SPID AS ProcessID,\r\n\tCONVERT(sysname, SERVERPROPERTY(N'servername')) AS ServerName,\r\n\tDB_NAME() As DatabaseName";

        /// <summary>
        /// Returns the instance name portion of the <see cref="P:ServerNameWithInstanceName"/> property.
        /// </summary>
        public string InstanceName
        {
            get
            {
                string server = this.ServerNameWithInstanceName;

                if (!string.IsNullOrEmpty(server))
                {
                    // For "srv\inst" this yields "inst". A name with no backslash, one starting
                    // with a backslash, or one ending in a backslash gives an empty string.
                    int offset = server.IndexOf('\\');
                    server = (offset > 0 && offset + 1 < server.Length) ? server.Substring(offset + 1) : string.Empty;
                }

                return server;
            }
        }

        public string DatabaseName { get; set; } = string.Empty;

        /// <summary>
        /// Returns the server name portion of the <see cref="P:ServerNameWithInstanceName"/> property.
        /// </summary>
        public string ServerName
        {
            get
            {
                string server = this.ServerNameWithInstanceName;

                if (!string.IsNullOrEmpty(server))
                {
                    // For "srv\inst" this yields "srv". With no backslash, or with a backslash at
                    // position 0, the whole name is returned.
                    int offset = server.IndexOf('\\');
                    if (0 < offset)
                        server = server.Substring(0, offset);
                }

                return server;
            }
        }

        /// <summary>
        /// Returns the <see cref="P:ServerName"/> property with the optional 'Admin:' 
        /// prefix removed.
        /// </summary>
        /// <remarks>
        /// Convenience method
        /// </remarks>
        public string ServerNameWithoutAdminTag
        {
            get
            {
                string server = this.ServerName;

                // "Admin:srv" becomes "srv", and the prefix alone becomes an empty string. The
                // check ignores case.
                if (!string.IsNullOrEmpty(server) && server.StartsWith("Admin:", StringComparison.CurrentCultureIgnoreCase))
                    server = (6 == server.Length) ? string.Empty : server.Substring(6);
                    
                return server;
            }
        }

        /// <summary>
        /// Returns the server version.
        /// </summary>
        public string ServerVersion
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Version))
                {
                    Match matches = ConnectionInfo.serverVersionRegEx.Match(this.Version);
                    if (matches.Success && 2 <= matches.Groups.Count)
                    {
                        Group group = matches.Groups[1];
                        Capture capture = group.Captures[0];
                        return capture.Value;
                    }
                }
                // Returned when Version is empty or contains no match.
                return "?";
            }
        }

        /// <summary>
        /// Stays -1 until it is filled from a query result.
        /// </summary>
        public int ProcessID { get; set; } = -1;

        public string ServerNameWithInstanceName { get; set; } = string.Empty;

        public string UserName { get; set; } = string.Empty;

        public string Version { get; set; } = string.Empty;
        
        public ConnectionInfo()
        {
        }
        public ConnectionInfo(DataSet dataSet) : this()
        {
            // Expects at least one table with one row that has the five columns Script selects. A
            // missing table, row or column throws.
            DataTable table = dataSet.Tables[0];
            DataRow row = table.Rows[0];

            this.DatabaseName                 = row["DatabaseName"].ToString();
            this.ProcessID                    = Convert.ToInt32(row["ProcessID"]);
            this.ServerNameWithInstanceName   = row["ServerName"].ToString();
            this.UserName                     = row["UserName"].ToString();
            this.Version                      = row["Version"].ToString();
        }

        #region Object Overrides Methods

        public override string ToString()
        {
            // For example, "srv\inst [Sales]".
            return this.ServerNameWithInstanceName + " [" + this.DatabaseName + "]";
        }

        #endregion
    }
}
