#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Xml.Serialization;

#endregion

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData
{
    /// <summary>
    /// Represents an Microsoft Sql Server IntelliPrompt member list object that manages the id and IntelliPrompt
    /// lookup.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.UI.Editor.XmlSerializers")]
    public class MsSqlIntelliPrompt
    {
        #region Properties

        /// <summary>
        /// Gets the <see cref="SqlBuiltinFunction"/> collection.
        /// </summary>
        /// <value>All registered <see cref="SqlBuiltinFunction"/> objects.</value>
        public List<SqlBuiltinFunction> SqlBuiltinFunctions
        {
            // The setter lets the serializer replace the list; assigning null makes the lookups
            // below throw.
            get { return sqlBuiltinFunctions; }
            set { sqlBuiltinFunctions = value; }
        }

        /// <summary>
        /// Subclasses override these to point at another dialect's data folder and resource
        /// namespace.
        /// </summary>
        public virtual string DataFolder
        {
            get { return "Data\\MsSql"; }
        }

        public virtual string ResourcePath
        {
            get { return "PeltaVik.UI.Editor.MsSql"; }
        }

        /// <summary>
        /// Gets the <see cref="SqlMemberListFile"/> collection.
        /// </summary>
        /// <value>All registered <see cref="SqlMemberListFile"/> objects.</value>
        public List<SqlMemberListFile> SqlMemberListFiles
        {
            get { return sqlMemberListFiles; }
            set { sqlMemberListFiles = value; }
        }

        /// <summary>
        /// Gets the <see cref="SqlSystemVariable"/> collection.
        /// </summary>
        /// <value>All registered <see cref="SqlSystemVariable"/> objects.</value>
        public List<SqlSystemVariable> SqlSystemVariables
        {
            get { return sqlSystemVariables; }
            set { sqlSystemVariables = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Finds the built-in function with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The <see cref="SqlBuiltinFunction"/> object or <see langword="null"/> if no object was found.</returns>
        public SqlBuiltinFunction FindBuiltinFunction(string name)
        {
            // Matches against the resolved lookup name, not the display name, ignoring case by
            // ordinal rules; the first match wins if names repeat.
            return SqlBuiltinFunctions.FirstOrDefault(sf => String.Compare(name, sf.LookupNameResolved, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Finds the member list object with the specified id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The <see cref="SqlMemberList"/> object or <see langword="null"/> if no object was found.</returns>
        public SqlMemberList FindMemberList(int id)
        {
            // The first file whose range contains the id wins, so the order of SqlMemberListFiles
            // decides which file answers when ranges overlap. Returns null when no file claims the
            // id.
            foreach (SqlMemberListFile memberListFile in SqlMemberListFiles)
            {
                if (memberListFile.Contains(id))
                {
                    if (!memberListFile.IsLoaded)
                    {
                        // Loading is deferred until a list in this file is first requested; later
                        // calls reuse the loaded data. The assembly is taken from the runtime
                        // type, so a subclass in another assembly reads its own resources under
                        // its own ResourcePath.
                        memberListFile.LoadResource(Assembly.GetAssembly(this.GetType()), this.ResourcePath);
                    }
                    return memberListFile.FindMemberList(id);
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the system variable with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The <see cref="SqlSystemVariable"/> object or <see langword="null"/> if no object was found.</returns>
        public SqlSystemVariable FindSystemVariable(string name)
        {
            // A leading "@@" is stripped so "@@ROWCOUNT" and "ROWCOUNT" both match, since stored
            // names are compared without the prefix. Only one prefix is removed, and a null name
            // throws here.
            if (name.StartsWith("@@", StringComparison.Ordinal))
                name = name.Substring(2);
            return SqlSystemVariables.FirstOrDefault(sv => String.Compare(name, sv.Name, StringComparison.OrdinalIgnoreCase) == 0);
        }
        #endregion Methods

        #region Constructors

        /// <summary>
        /// Protected so only subclasses and the XML serializer create instances; the lists start
        /// empty rather than null.
        /// </summary>
        protected MsSqlIntelliPrompt()
        {
            // Required for serialization
        }
        #endregion Constructors

        #region Fields

        private List<SqlBuiltinFunction> sqlBuiltinFunctions = new List<SqlBuiltinFunction>();
        private List<SqlMemberListFile>  sqlMemberListFiles = new List<SqlMemberListFile>();
        private List<SqlSystemVariable>  sqlSystemVariables = new List<SqlSystemVariable>();
        #endregion
    }
}
