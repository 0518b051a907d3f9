/*
 * Adds the schema of an SMO schema-scoped object, shown as Owner, and puts it in front of the name
 * in the display name.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public abstract class MsSqlSchemaSource : MsSqlNamedSource
    {
        [Browsable(false)]
        [XmlIgnore]
        public virtual ScriptSchemaObjectBase ScriptSchemaObjectBase { get; }

        [DisplayName("Owner")]
        public String Schema
        {
            get
            {
                // A missing object and an SmoException both give an empty schema.
                try
                {
                    if (ScriptSchemaObjectBase != null)
                    {
                        return ScriptSchemaObjectBase.Schema;
                    }
                }
                catch (SmoException)
                {
                }

                return string.Empty;
            }
        }

        protected MsSqlSchemaSource(ScriptSchemaObjectBase scriptSchemaObjectBase)
            : this(null, scriptSchemaObjectBase)
        {
        }

        protected MsSqlSchemaSource(Server server, ScriptSchemaObjectBase scriptSchemaObjectBase)
            : base(server, scriptSchemaObjectBase)
        {
            ScriptSchemaObjectBase = scriptSchemaObjectBase;
        }

        protected override void UpdateDisplayName()
        {
            // Schema "dbo" with name "Orders" gives "dbo.Orders". An empty schema leaves just
            // "Orders".
            SetDisplayName(Schema.Length != 0 ? string.Format("{0}.{1}", Schema, Name) : Name);
        }
    }
}
