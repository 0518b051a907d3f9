/*
 * Wraps an SMO schema as a deletable leaf node in the browser. The Owner property reads the schema
 * owner from SMO, and Delete drops the schema on the server through the same SMO object that the
 * constructor stores.
 */
using System;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using PeltaVik;
using PeltaVik.ConnectionProperties;
using System.Xml.Serialization;
using PeltaVik.Design;
using PeltaVik.ComponentModel;
using System.ComponentModel;

namespace
									PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class Schema : MsSqlNamedSource
    {
        private readonly Microsoft.SqlServer.Management.Smo.Schema smoSchema;

        [Browsable(false)]
        [XmlIgnore]
        public virtual Microsoft.SqlServer.Management.Smo.Schema SMOSchema
        {
            get
            {
                return smoSchema;
            }
        }

        [DisplayName("Owner")]
        public String Owner
        {
            // Returns an empty string rather than throwing when no SMO schema is attached or SMO
            // raises SmoException.
            get
            {
                try
                {
                    if (SMOSchema != null)
                    {
                        return SMOSchema.Owner;
                    }
                }
                catch (SmoException)
                {
                }
                return String.Empty;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override Boolean ContainsDynamicItems
        {
            get
            {
                // No child nodes are loaded under a schema.
                return false;
            }
        }

        [Browsable(false)]
        public override Boolean CanDelete
        {
            get
            {
                return true;
            }
        }

        public Schema(Server server, Microsoft.SqlServer.Management.Smo.Schema smoSchema)
            : base(server, smoSchema)
        {
            // Stores the typed SMO object that SMOSchema and Owner read.
            this.smoSchema = smoSchema;
        }

        /// <summary>
        /// Drops the schema on the server; the field is readonly, so the node keeps its reference
        /// after the drop.
        /// </summary>
        public override void Delete()
        {
            if (SMOSchema != null)
            {
                SMOSchema.Drop();
            }
        }
    }
}
