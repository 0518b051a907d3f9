/*
 * Compares and equates ConnectionInfo objects using only the fields selected by a
 * ConnectionInfoCompareOption flag set. This lets one class serve for sorting, equality checks and
 * hash-based lookups on different keys. Equals is defined through Compare, and GetHashCode hashes
 * only the same selected fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PeltaVik.Data.SqlClient
{
    public class ConnectionInfoComparer : IComparer<ConnectionInfo>, IComparer, IEqualityComparer<ConnectionInfo>, IEqualityComparer
    {
        private readonly ConnectionInfoCompareOption compareOption;

        public ConnectionInfoComparer(ConnectionInfoCompareOption compareOption)
        {
            this.compareOption = compareOption;
        }

        /// <summary>
        /// An argument that is not a ConnectionInfo becomes null before it reaches the typed
        /// Compare.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            return this.Compare(x as ConnectionInfo, y as ConnectionInfo);
        }

        #region IComparer<ConnectionInfo> Methods

        public int Compare(ConnectionInfo x, ConnectionInfo y)
        {
            // Fields are checked in a fixed order (DatabaseName, ProcessID,
            // ServerNameWithInstanceName, UserName, Version), and the first non-zero result
            // decides. With no flags set, every pair compares equal. Strings are compared
            // ordinally, ignoring case.
            int compare = 0;
            if (compare == 0 && (this.compareOption & ConnectionInfoCompareOption.DatabaseName) != 0)
                compare = string.Compare(x.DatabaseName, y.DatabaseName, StringComparison.OrdinalIgnoreCase);
            if (compare == 0 && (this.compareOption & ConnectionInfoCompareOption.ProcessID) != 0)
                compare = x.ProcessID.CompareTo(y.ProcessID);
            if (compare == 0 && (this.compareOption & ConnectionInfoCompareOption.ServerNameWithInstanceName) != 0)
                compare = string.Compare(x.ServerNameWithInstanceName, y.ServerNameWithInstanceName, StringComparison.OrdinalIgnoreCase);
            if (compare == 0 && (this.compareOption & ConnectionInfoCompareOption.UserName) != 0)
                compare = string.Compare(x.UserName, y.UserName, StringComparison.OrdinalIgnoreCase);
            if (compare == 0 && (this.compareOption & ConnectionInfoCompareOption.Version) != 0)
                compare = string.Compare(x.Version, y.Version, StringComparison.OrdinalIgnoreCase);
            return compare;
        }

        #endregion

        #region IEqualityComparer<ConnectionInfo> Methods

        bool IEqualityComparer.Equals(object x, object y)
        {
            return this.Equals(x as ConnectionInfo, y as ConnectionInfo);
        }
        int IEqualityComparer.GetHashCode(object obj)
        {
            // Any object that is not a ConnectionInfo arrives as null, which the typed GetHashCode
            // rejects.
            return this.GetHashCode(obj as ConnectionInfo);
        }
        public bool Equals(ConnectionInfo x, ConnectionInfo y)
        {
            return this.Compare(x, y) == 0;
        }
        public int GetHashCode(ConnectionInfo obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Builds a key from the selected fields, each lowercased and preceded by '+'. For
            // example, DatabaseName "Sales" with ProcessID 52 gives "+sales+52". Lowercasing keeps
            // values that differ only in case on the same hash, in line with the case-insensitive
            // Compare.
            string compare = string.Empty;

            if ((this.compareOption & ConnectionInfoCompareOption.DatabaseName) != 0)
                compare = compare + "+" + obj.DatabaseName.ToLower();
            if ((this.compareOption & ConnectionInfoCompareOption.ProcessID) != 0)
                compare = compare + "+" + obj.ProcessID.ToString().ToLower();
            if ((compareOption & ConnectionInfoCompareOption.ServerNameWithInstanceName) != 0)
                compare = compare + "+" + obj.ServerNameWithInstanceName.ToLower();
            if ((compareOption & ConnectionInfoCompareOption.UserName) != 0)
                compare = compare + "+" + obj.UserName.ToLower();
            if ((compareOption & ConnectionInfoCompareOption.Version) != 0)
                compare = compare + "+" + obj.Version.ToLower();

            return compare.GetHashCode();
        }

        #endregion
    }
}
