/*
 * Marks a database node as a user database that can be renamed and dropped through SMO. The Name
 * setter trims the new name, raises BeforeNameChanged so a handler can cancel or replace it,
 * renames the SMO database, refreshes and raises AfterNameChanged. Delete drops the database when
 * SMODatabase is set. XmlSerializerAssembly tells XmlSerializer which pre-generated serializer
 * assembly to load for this type.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Infragistics.Win;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
    /// <summary>
    /// Represents a user database.
    /// </summary>
    [Serializable]
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class UserDatabase : Database
    {
        [Browsable(false)]
        public override bool CanDelete
        {
            get { return true; }
        }

        [Browsable(false)]
        public override bool CanRename
        {
            get { return true; }
        }

        [ReadOnly(false)]
        public override string Name
        {
            // The getter returns base.Name, while the setter compares against SMODatabase.Name.
            get { return base.Name; }
            set
            {
                // Null becomes empty and surrounding spaces are trimmed. Nothing happens when
                // SMODatabase is null or the trimmed name already matches SMODatabase.Name.
                string newName = (value ?? string.Empty);
                newName = newName.Trim();

                if (SMODatabase != null && newName != SMODatabase.Name)
                {
                    BeforeNameChangedEventArgs e = new BeforeNameChangedEventArgs(
                        SMODatabase.Name,
                        newName,
                        ValidateResult.Valid
                    );
                    OnBeforeNameChanged(e);

                    if (!e.Cancel)
                    {
                        // The rename uses e.NewName, so a BeforeNameChanged handler can substitute
                        // its own name. Modified is set only after the rename, refresh and event
                        // have run without throwing.
                        SMODatabase.Rename(e.NewName);
                        Refresh();
                        OnAfterNameChanged();
                        Modified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserDatabase"/> class.
        /// </summary>
        /// <param name="database">The SMO database.</param>
        public UserDatabase(
            Server server, Microsoft.SqlServer.Management.Smo.Database database)
            : base(server, database)
        {
        }

        /// <summary>
        /// Drops the database.
        /// </summary>
        public override void Delete()
        {
            if (SMODatabase != null)
            {
                // With a null SMODatabase nothing happens and no error is raised.
                SMODatabase.Drop();
            }
        }
    }
}
