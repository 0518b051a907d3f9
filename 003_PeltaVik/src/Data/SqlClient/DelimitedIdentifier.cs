/*
 * Represents an immutable SQL object name of up to four parts (server, database, owner and object)
 * and builds its bracketed text form once, in the constructor. Equality, ordering and hashing all
 * use that text with ordinal rules. TryParse splits a dotted name on periods outside brackets and
 * passes the parts to the same constructor, so a parsed identifier and a constructed one with the
 * same parts have the same text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PeltaVik.Data.SqlClient
{
    public sealed class DelimitedIdentifier : IComparable<DelimitedIdentifier>, IComparable, ICloneable, IEquatable<DelimitedIdentifier>
    {
        #region Fields

        /// <summary>
        /// All four parts are empty and the text form is empty. TryParse returns this instance for
        /// null or empty input.
        /// </summary>
        public static readonly DelimitedIdentifier Empty = new DelimitedIdentifier();

        private readonly string databaseName;
        private readonly string stringValue;

        #endregion

        #region Properties

        public string DatabaseName
        {
            get { return this.databaseName; }
        }

        public string ObjectName { get; }

        public string OwnerName { get; }

        public string ServerName { get; }

        #endregion

        #region Constructors

        public DelimitedIdentifier(string objectName) : this(objectName, null, null, null)
        {
        }

        public DelimitedIdentifier(string objectName, string ownerName) : this(objectName, ownerName, null, null)
        {
        }

        public DelimitedIdentifier(string objectName, string ownerName, string databaseName) : this(objectName, ownerName, databaseName, null)
        {
        }

        /// <summary>
        /// Each part is trimmed and null becomes empty before the text form is built.
        /// </summary>
        public DelimitedIdentifier(string objectName, string ownerName, string databaseName, string serverName)
        {
            this.ObjectName = (objectName == null) ? string.Empty : objectName.Trim();
            this.OwnerName = (ownerName == null) ? string.Empty : ownerName.Trim();
            this.databaseName = (databaseName == null) ? string.Empty : databaseName.Trim();
            this.ServerName = (serverName == null) ? string.Empty : serverName.Trim();

            StringBuilder stringBuffer = new StringBuilder(64);

            // An empty part between present parts is kept as an empty slot, written as a bare
            // period. For object t and server srv only, the steps are "[srv].", then "." for the
            // database, then "." for the owner, then "[t]", giving "[srv]...[t]". Object t in
            // database db gives "[db]..[t]", and owner dbo with object t gives "[dbo].[t]".
            bool serverSegments = false;
            if (!string.IsNullOrEmpty(this.ServerName))
            {
                stringBuffer.Append("[");
                stringBuffer.Append(this.ServerName);
                stringBuffer.Append("].");
                serverSegments = true;
            }

            // Starts as serverSegments so that an empty database after a server still forces the
            // empty owner slot.
            bool databaseSegments = serverSegments;
            if (!string.IsNullOrEmpty(this.databaseName))
            {
                stringBuffer.Append("[");
                stringBuffer.Append(this.databaseName);
                stringBuffer.Append("].");
                databaseSegments = true;
            }
            else if (serverSegments)
            {
                stringBuffer.Append(".");
            }

            if (!string.IsNullOrEmpty(this.OwnerName))
            {
                stringBuffer.Append("[");
                stringBuffer.Append(this.OwnerName);
                stringBuffer.Append("].");
            }
            else if (databaseSegments)
            {
                stringBuffer.Append(".");
            }

            if (!string.IsNullOrEmpty(this.ObjectName))
            {
                stringBuffer.Append("[");
                stringBuffer.Append(this.ObjectName);
                stringBuffer.Append("]");
            }

            this.stringValue = stringBuffer.ToString();
        }

        private DelimitedIdentifier() : this(null, null, null, null)
        {
        }

        #endregion

        #region Static Methods

        public static bool IsNullOrEmpty(DelimitedIdentifier value)
        {
            return (value == null || value.IsEmpty());
        }

        public static string Normalize(string objectName, string ownerName)
        {
            return Normalize(objectName, ownerName, null, null);
        }

        public static string Normalize(string objectName, string ownerName, string databaseName)
        {
            return Normalize(objectName, ownerName, databaseName, null);
        }

        public static string Normalize(string objectName, string ownerName, string databaseName, string serverName)
        {
            DelimitedIdentifier identifier = new DelimitedIdentifier(objectName, ownerName, databaseName, serverName);
            return identifier.ToString();
        }

        public static DelimitedIdentifier Parse(string s)
        {
            return Parse(s, 4);
        }

        public static DelimitedIdentifier Parse(string s, int maximumParts)
        {
            DelimitedIdentifier identifier = null;

            // Fails only for five or more parts, because TryParse accepts every other string.
            if (!TryParse(s, maximumParts, out identifier))
                throw new FormatException("Object name is not in a valid format");

            return identifier;
        }

        public static bool TryParse(string s, out DelimitedIdentifier identifier)
        {            
            return TryParse(s, 4, out identifier);
        }

        public static bool TryParse(string s, int maximumParts, out DelimitedIdentifier identifier)
        {
            // Set before any check, so identifier holds Empty even when the method returns false.
            identifier = DelimitedIdentifier.Empty;

            // Null or empty input counts as valid and yields Empty.
            if (string.IsNullOrEmpty(s))
                return true;

            bool atMaximumParts = true;
            List<String> parts = new List<string>(4);
            bool isDelimited = false;
            StringBuilder elementBuffer = new StringBuilder(32);

            // Brackets only switch the delimited state and are not kept, so periods inside them
            // belong to the part. For example, "[a.b].c" gives owner a.b and object c. A '['
            // inside brackets or a ']' outside them is kept as an ordinary character.
            foreach (char ch in s)
            {
                if (ch == '[' && false == isDelimited)
                {
                    isDelimited = true;
                    continue;
                }

                if (ch == ']' && true == isDelimited)
                {
                    isDelimited = false;
                    continue;
                }

                if (ch == '.' && false == isDelimited)
                {
                    // Each finished part is inserted at the front, so the list ends up reversed
                    // with the object first. For example, "srv.db.dbo.t" yields t, dbo, db, srv.
                    parts.Insert(0, elementBuffer.ToString().Trim());
                    elementBuffer.Length = 0;

                    // When maximumParts is reached at a period, scanning stops and the rest of the
                    // text is dropped. With the default of 4, "a.b.c.d.e" gives server a, database
                    // b, owner c, object d.
                    if (parts.Count == maximumParts)
                    {
                        atMaximumParts = false;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                elementBuffer.Append(ch);
            }

            // Skipped when the loop stopped early, so the trailing segment is not added.
            if (atMaximumParts)
                parts.Insert(0, elementBuffer.ToString().Trim());

            string databaseName = null,
                ownerName = null,
                objectName = null,
                serverName = null;
            switch (parts.Count)
            {
                case 0:
                    break;
                case 1:
                    objectName = parts[0];
                    break;
                case 2:
                    ownerName = parts[1];
                    objectName = parts[0];
                    break;
                case 3:
                    databaseName = parts[2];
                    ownerName = parts[1];
                    objectName = parts[0];
                    break;
                case 4:
                    serverName = parts[3];
                    databaseName = parts[2];
                    ownerName = parts[1];
                    objectName = parts[0];
                    break;
                // Five or more parts fail, and identifier keeps Empty.
                default:
                    return false;
            }

            identifier = new DelimitedIdentifier(objectName, ownerName, databaseName, serverName);

            return true;
        }

        #endregion

        #region ICloneable Methods

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region IComparable Methods

        int IComparable.CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            if (obj is DelimitedIdentifier)
                return this.CompareTo(obj as DelimitedIdentifier);

            // Any non-null object of another type is rejected rather than ordered.
            throw new ArgumentException("Argument must be of the type DelimitedIdentifier", "obj");
        }

        #endregion

        #region IComparable<DelimitedIdentifier> Methods

        public int CompareTo(DelimitedIdentifier other)
        {
            // Uses an ordinal comparison of the bracketed text, and any identifier sorts after
            // null.
            return other == null ? 1 : string.Compare(this.ToString(), other.ToString(), StringComparison.Ordinal);
        }

        #endregion

        #region IEquatable<DelimitedIdentifier> Members

        public bool Equals(DelimitedIdentifier other)
        {
            return other != null && this.CompareTo(other) == 0;
        }

        #endregion

        #region Object Overrides Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as DelimitedIdentifier);
        }

        public override int GetHashCode()
        {
            // Hashes the same text that CompareTo and Equals use, so equal identifiers get equal
            // hashes.
            return StringComparer.Ordinal.GetHashCode(this.stringValue);
        }

        public override string ToString()
        {
            return this.stringValue;
        }

        #endregion

        #region Public Methods

        public DelimitedIdentifier Clone()
        {
            // Returns the same instance, which is sufficient because no member changes its state.
            return this;
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(this.DatabaseName) &&
                string.IsNullOrEmpty(this.ObjectName) &&
                string.IsNullOrEmpty(this.OwnerName) &&
                string.IsNullOrEmpty(this.ServerName);
        }

        /// <summary>
        /// Passes each of the four parts through StringEx.ReplaceChars with the same characters and
        /// builds a new identifier from the results. The constructor trims and brackets the parts
        /// again, and this instance is left unchanged.
        /// </summary>
        public DelimitedIdentifier ReplaceChars(char newChar, params char[] oldChars)
        {
            string newDatabase = StringEx.ReplaceChars(this.databaseName, newChar, oldChars);
            string newObject = StringEx.ReplaceChars(this.ObjectName, newChar, oldChars);
            string newOwner = StringEx.ReplaceChars(this.OwnerName, newChar, oldChars);
            string newServer = StringEx.ReplaceChars(this.ServerName, newChar, oldChars);
            return new DelimitedIdentifier(newObject, newOwner, newDatabase, newServer);
        }

        #endregion
    }
}
