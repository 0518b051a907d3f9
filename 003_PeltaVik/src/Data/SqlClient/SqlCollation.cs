using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;

namespace PeltaVik.Data.SqlClient
{
    /// <summary>
    /// A SQL Server collation, known by its name; an empty name means the default collation.
    /// Editing it in a property grid raises the ModifyComponent events, whose handlers let the
    /// user choose a collation.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    [Editor(typeof(ModifyComponentEditor), typeof(UITypeEditor))]
    public class SqlCollation : IModifyComponent
    {
        private string name = string.Empty;

        /// <summary>
        /// Occurs when the collation should be modified.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<ModifyComponentEventArgs> ModifyComponent;

        /// <summary>
        /// Occurs when any collation should be modified.
        /// </summary>
        public static event EventHandler<ModifyComponentEventArgs> GlobalModifyComponent;

        public SqlCollation()
        {
        }

        public SqlCollation(string name)
        {
            this.Name = name;
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value ?? string.Empty; }
        }

        /// <summary>
        /// Tells whether the collation is missing or has no name.
        /// </summary>
        public static bool IsNullOrEmpty(SqlCollation collation)
        {
            return null == collation || string.IsNullOrEmpty(collation.Name);
        }

        /// <summary>
        /// Raises the instance's ModifyComponent event, then the global one.
        /// </summary>
        public void OnModifyComponent(ModifyComponentEventArgs e)
        {
            var modifyComponent = ModifyComponent;
            if (modifyComponent != null)
            {
                modifyComponent(this, e);
            }

            var globalModifyComponent = GlobalModifyComponent;
            if (globalModifyComponent != null)
            {
                globalModifyComponent(null, e);
            }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
