/*
 * Expands `<%name%>` tokens in text into values taken from a database description and a live
 * connection. SystemVariable holds a fixed set of named instances, built through a private
 * constructor. FindVariables and ReplaceVariables both scan text with the same regex and normalise
 * each token name through CombineVariable.PrepareName before comparing it. ReplaceVariables
 * rebuilds the text and records each replaced or missing token, with its offsets, in a
 * VariableReplacementResult. The location classes and ReplacedVariable below carry those records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using PeltaVik.Collections.Generic;
using PeltaVik.Data.SqlClient;

namespace PeltaVik.Containers.Variables
{
    #region enum SystemVariable;

    /// <summary>
    /// This is an enumeration class for <see cref="PeltaVik.Containers.Variables.SystemVariable"></see> class.
    /// </summary>
    public sealed class SystemVariable
    {
        #region Static Fields and Properites;
        /// <summary>
        /// Names pass through CombineVariable.PrepareName in the constructor, so each Name is the
        /// normalised form that token names are compared against. The description text is only
        /// carried along for display.
        /// </summary>
        public static SystemVariable ContainerServerName = new SystemVariable(
            "Container_ServerName",
            @"Represents the name of the server obtained from the Container. For example, if the complete server name is 'MyServer\MyInstance' then this system variable will be replaced with 'MyServer'."
            );

        public static SystemVariable ContainerInstanceName = new SystemVariable(
            "Container_InstanceName",
            @"Represents the name of the instance obtained from the Container. For example, if the complete server name is 'MyServer\MyInstance' then this system variable will be replaced with 'MyInstance'."
            );

        public static SystemVariable ContainerServerAndInstanceName = new SystemVariable(
            "Container_ServerAndInstanceName",
            @"Represents the name of the server, including the instance name if applicable, obtained from the Container."
            );

        public static SystemVariable ContainerDatabaseName = new SystemVariable(
            "Container_DatabaseName",
            @"Represents the name of the database obtained from the Container."
            );

        public static SystemVariable ContainerServerNameWithoutAdminTag = new SystemVariable(
            "Container_ServerNameWithoutAdminTag",
            @""
            );

        public static SystemVariable ExecutionServerName = new SystemVariable(
            "Execution_ServerName",
            @"Represents the name of the server obtained from the server/database using SERVERPROPERTY(N'servername'). For example, if the complete server name is 'MyServer\MyInstance' then this system variable will be replaced with 'MyServer'."
            );

        public static SystemVariable ExecutionInstanceName = new SystemVariable(
            "Execution_InstanceName",
            @"Represents the name of the instance obtained from the server/database using SERVERPROPERTY(N'servername'). For example, if the complete server name is 'MyServer\MyInstance' then this system variable will be replaced with 'MyInstance'."
            );
        public static SystemVariable ExecutionServerAndInstanceName = new SystemVariable(
            "Execution_ServerAndInstanceName",
            @"Represents the name of the server, including the instance name if applicable, obtained from the server/database using SERVERPROPERTY(N'servername')."
            );

        public static SystemVariable ExecutionDatabaseName = new SystemVariable(
            "Execution_DatabaseName",
            @"Represents the name of the database obtained from the server/database using DB_NAME()."
            );

        public static SystemVariable ExecutionServerNameWithoutAdminTag = new SystemVariable(
            "Execution_ServerNameWithoutAdminTag",
            @""
            );

        #endregion;

        #region Properties;
        /// <summary>
        /// Gets a description for the current variable.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Gets the name of the current variable.
        /// </summary>
        public string Name { get; }
        #endregion;

        #region Constructor and Destructor;
        /// <summary>
        /// Initializes a new instance of the SystemVariable class.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="description">A description of the variable.</param>
        private SystemVariable(string name, string description)
        {
            this.Name = CombineVariable.PrepareName(name);
            this.Description = description;
        }
        #endregion;

        #region Static Methods;
        /// <summary>
        /// Gets a collection of all possible SystemVariable objects.
        /// </summary>
        /// <returns>a list of all possible SystemVariable objects.</returns>
        public static List<SystemVariable> GetValues()
        {
            // A new list is built on every call, so callers may modify it without affecting other
            // callers. The order is the five Container_ variables, then the five Execution_
            // variables.
            List<SystemVariable> values = new List<SystemVariable>()
            {
                ContainerServerName,
                ContainerInstanceName,
                ContainerServerAndInstanceName,
                ContainerDatabaseName,
                ContainerServerNameWithoutAdminTag,

                ExecutionServerName,
                ExecutionInstanceName,
                ExecutionServerAndInstanceName,
                ExecutionDatabaseName,
                ExecutionServerNameWithoutAdminTag
            };

            return values;
        }

        /// <summary>
        /// Determines whether <paramref name="name"/> is a valid variable name for this class.
        /// </summary>
        /// <param name="name">a variable name</param>
        public static bool IsValid(string name)
        {
            // This ignores case in the same way as TryGetValue, so a token that differs only in
            // case is both resolved and reported as valid.
            return GetValues().Any(variable => variable.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds all variables in <paramref name="text"/> and returns a collection containing the name of each.
        /// </summary>
        /// <param name="text">the text to search for variables</param>
        /// <param name="invalidOnly">Set to true to only return variables that are not defined in SystemVariable.GetValues(); false otherwise.</param>
        /// <returns>a collection containing the name of each variable found</returns>
        public static Set<string> FindVariables(string text, bool invalidOnly = false)
        {
            // Null or empty text returns null rather than an empty set, so callers must check for
            // null.
            if (!string.IsNullOrEmpty(text))
            {
                // Names are collected case-insensitively under the current culture, so `<%a%>` and
                // `<%A%>` yield one entry.
                Set<string> variables = new Set<string>(StringComparer.CurrentCultureIgnoreCase);
                Match match = FindVarsRegEx.Match(text);

                // The pattern always has exactly two capture groups, so the count test holds
                // whenever a match succeeds; group 1 is the whole token and group 2 the text
                // between the delimiters.
                while (match.Success && 3 == match.Groups.Count)
                {
                    Group fullVariable = match.Groups[1];
                    Group variableName = match.Groups[2];

                    string varName = CombineVariable.PrepareName(variableName.ToString());

                    // skip it if we are only looking for only invalid variables and this variable is a valid one.
                    if ((false == invalidOnly) || (false == IsValid(varName)))
                    {
                        // A duplicate name is skipped instead of being treated as an error.
                        variables.Add(varName);
                    }

                    // The next search starts right after this token, so tokens are found left to
                    // right without overlap.
                    int nextIndex = fullVariable.Index + fullVariable.Length;

                    match = FindVarsRegEx.Match(text, nextIndex);
                }

                return variables;
            }

            return null;
        }

        /// <summary>
        /// Replaces all occurences of <see cref="SystemVariable"></see> type variables within <paramref name="text"/> with the appropriate value.
        /// </summary>
        /// <param name="text">Text potentially containing variables.</param>
        /// <param name="databaseInfo">The database containing the variable</param>
        /// <param name="connectionInfo">Information about the current MsSql server connection.</param>
        public static VariableReplacementResult ReplaceVariables(string text, MsSqlDatabaseInfo databaseInfo, ConnectionInfo connectionInfo)
        {
            // These public overloads reject a null argument; only the four-argument overload below
            // accepts nulls for both sources.
            if (null == databaseInfo)
            {
                throw new ArgumentNullException("databaseInfo");
            }
            if (null == connectionInfo)
            {
                throw new ArgumentNullException("connectionInfo");
            }

            return ReplaceVariables(text, databaseInfo, connectionInfo, null);
        }

        /// <summary>
        /// Replaces all occurences of <see cref="SystemVariable"></see> type variables within <paramref name="text"/> with the appropriate value.
        /// </summary>
        /// <param name="text">Text potentially containing variables.</param>
        /// <param name="connectionInfo">Information about the current MsSql server connection.</param>
        public static VariableReplacementResult ReplaceVariables(string text, ConnectionInfo connectionInfo)
        {
            if (null == connectionInfo)
            {
                throw new ArgumentNullException("connectionInfo");
            }
            // With no databaseInfo, none of the Container_ variables can resolve, so they all end
            // up in MissingVariables.
            return ReplaceVariables(text, null, connectionInfo, null);
        }

        /// <summary>
        /// Returns null for null or empty text, not an empty result. When updateResults is given,
        /// each replacement's offsets and value length are also passed to
        /// CombineVariable.UpdateResults.
        /// </summary>
        public static VariableReplacementResult ReplaceVariables(string text, MsSqlDatabaseInfo databaseInfo, ConnectionInfo connectionInfo, VariableReplacementResult updateResults)
        {
            VariableReplacementResult result = null;

            if (false == string.IsNullOrEmpty(text))
            {
                result = new VariableReplacementResult();

                // The extra 100 characters only set the builder's initial capacity; it still grows
                // if the values are longer.
                StringBuilder resultText = new StringBuilder(text.Length + 100);
                int index = 0;
                Match match = FindVarsRegEx.Match(text);

                while (match.Success && 3 == match.Groups.Count)
                {
                    Group fullVariable = match.Groups[1];
                    Group variableName = match.Groups[2];

                    // Copies the literal text between the end of the previous token (index) and
                    // the start of this one into the output.
                    string before = text.Substring(index, fullVariable.Index - index);
                    resultText.Append(before);

                    string varName = CombineVariable.PrepareName(variableName.ToString());
                    string value;

                    // Resolution depends on which of databaseInfo and connectionInfo are non-null;
                    // see TryGetValue.
                    if (TryGetValue(varName, databaseInfo, connectionInfo, out value))
                    {
                        // Entries are looked up by normalised name, so a variable used several
                        // times gets one entry with several locations.
                        ReplacedVariable item = result.ReplacedVariables.GetItem(varName);
                        if (null == item)
                        {
                            item = new ReplacedVariable(varName, value);
                            result.ReplacedVariables.Add(item);
                        }

                        // NameOffset and NameLength refer to the original text, while ValueOffset
                        // refers to the output being built. Example: in
                        // "A<%Execution_DatabaseName%>B" resolving to "db1", NameOffset is 1,
                        // NameLength 26, ValueOffset 1, and the output becomes "Adb1B".
                        ReplacedVariableLocation location = new ReplacedVariableLocation()
                        {
                            NameLength = fullVariable.Length,
                            NameOffset = fullVariable.Index,
                            ValueOffset = resultText.Length
                        };
                        item.Locations.Add(location);

                        if (null != updateResults)
                        {
                            // A null value is reported as length 0, matching what the Append below
                            // adds for it.
                            CombineVariable.UpdateResults(updateResults, location.NameOffset, location.NameLength, location.ValueOffset, (null == value) ? 0 : value.Length);
                        }

                        // StringBuilder.Append with a null string appends nothing, so a resolved
                        // but null value removes the token from the output.
                        resultText.Append(value);
                    }
                    else
                    {
                        MissingVariable item = result.MissingVariables.GetItem(varName);
                        if (null == item)
                        {
                            item = new MissingVariable(varName);
                            result.MissingVariables.Add(item);
                        }

                        // Offset is a position in the output, not in the original text, because
                        // the unresolved token is copied through unchanged at that point.
                        MissingVariableLocation location = new MissingVariableLocation()
                        {
                            Length = fullVariable.Length,
                            Offset = resultText.Length
                        };
                        item.Locations.Add(location);

                        resultText.Append(fullVariable);
                    }

                    // Moving index past the token both marks where the next literal run starts and
                    // where the regex resumes.
                    index = fullVariable.Index + fullVariable.Length;
                    match = FindVarsRegEx.Match(text, index);
                }

                // Copies whatever follows the last token; if the text ends with a token, nothing
                // remains to copy.
                if (index < text.Length)
                {
                    resultText.Append(text.Substring(index));
                }

                result.Text = resultText.ToString();
            }

            return result;
        }
        #endregion;

        #region Private Static Methods;
        /// <summary>
        /// Returns true whenever the name matches a variable whose source object was supplied, even
        /// if the property read from it is null. Container_ names are checked only against
        /// databaseInfo and Execution_ names only against connectionInfo, so with a null source
        /// those names return false and are treated as missing.
        /// </summary>
        private static bool TryGetValue(string name, MsSqlDatabaseInfo databaseInfo, ConnectionInfo connectionInfo, out string value)
        {
            value = null;

            if (null != databaseInfo)
            {
                if (ContainerDatabaseName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = databaseInfo.DatabaseName;
                    return true;
                }
                if (ContainerInstanceName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = databaseInfo.InstanceName;
                    return true;
                }
                if (ContainerServerName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = databaseInfo.ServerName;
                    return true;
                }
                if (ContainerServerAndInstanceName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = databaseInfo.DataSource;
                    return true;
                }
                if (ContainerServerNameWithoutAdminTag.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = databaseInfo.ServerNameWithoutAdminTag;
                    return true;
                }
            }

            if (null != connectionInfo)
            {
                if (ExecutionDatabaseName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = connectionInfo.DatabaseName;
                    return true;
                }
                if (ExecutionInstanceName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = connectionInfo.InstanceName;
                    return true;
                }
                if (ExecutionServerName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = connectionInfo.ServerName;
                    return true;
                }
                if (ExecutionServerAndInstanceName.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = connectionInfo.ServerNameWithInstanceName;
                    return true;
                }
                if (ExecutionServerNameWithoutAdminTag.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    value = connectionInfo.ServerNameWithoutAdminTag;
                    return true;
                }
            }

            return false;
        }
        #endregion;
        /// <summary>
        /// The lazy `.*?` stops at the first following `%&gt;`. Without Singleline, `.` does not
        /// match a newline, so a token cannot span lines.
        /// </summary>
        private static readonly Regex FindVarsRegEx = new Regex("(<%(.*?)%>)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }
    #endregion;

    #region VariableReplacementResult;
    /// <summary>
    /// The collections are created once per result and are read-only references, so callers add to
    /// them rather than replace them.
    /// </summary>
    public class VariableReplacementResult
    {
        #region Properties;
        public MissingVariableCollection MissingVariables { get; } = new MissingVariableCollection();
        public ReplacedVariableCollection ReplacedVariables { get; } = new ReplacedVariableCollection();
        /// <summary>
        /// Defaults to empty, but ReplaceVariables overwrites it with the rebuilt text whenever it
        /// returns a result.
        /// </summary>
        public string Text { get; set; } = string.Empty;
        #endregion;
    }
    #endregion;

    #region ReplacedVariableLocation;
    /// <summary>
    /// All three offsets start at -1 until ReplaceVariables fills them in, so -1 means the value
    /// was never set.
    /// </summary>
    public class ReplacedVariableLocation
    {
        #region Properties;
        public int NameLength { get; set; }
        public int NameOffset { get; set; }
        public int ValueOffset { get; set; }
        #endregion;

        #region Constructor and Destructor;
        public ReplacedVariableLocation()
        {
            NameLength = -1;
            NameOffset = -1;
            ValueOffset = -1;
        }
        #endregion;
    }
    #endregion;

    #region ReplacedVariable;
    public class ReplacedVariable
    {
        #region Properties;
        private string name = null;
        public string Name
        {
            get
            {
                return name;
            }
            // The setter normalises through CombineVariable.PrepareName, so names set here compare
            // the same way as names found by the regex scan.
            set
            {
                name = CombineVariable.PrepareName(value);
            }
        }
        public string Value { get; set; }
        #endregion;

        #region Constructor and Destructor;
        /// <summary>
        /// Passes empty strings, so Name holds whatever PrepareName produces for an empty string.
        /// </summary>
        public ReplacedVariable()
            : this(string.Empty, string.Empty)
        {
        }
        #endregion;

        /// <summary>
        /// Filled by ReplaceVariables with one entry per occurrence of this variable, in the order
        /// the occurrences appear in the text.
        /// </summary>
        public List<ReplacedVariableLocation> Locations { get; } = new List<ReplacedVariableLocation>();

        public ReplacedVariable(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
    #endregion;
}
