/*
 * Base for key nodes that have no child items and carry a key-type label. Among themselves they
 * sort with primary keys first, then foreign keys, then unique keys.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public abstract class Key : MsSqlNamedSource
    {
        public override bool ContainsDynamicItems
        {
            get
            {
                return false;
            }
        }

        [DisplayName("Key Type")]
        public virtual string KeyType
        {
            get
            {
                // Subclasses override this label. PrimaryKey, for example, returns "Primary Key".
                return "Unknown";
            }
        }

        public Key(NamedSmoObject namedSmoObject)
            : base(namedSmoObject)
        {
        }

        /// <summary>
        /// Only pairs of different key kinds are decided here. Same kinds and non-key sources go to
        /// the base comparison. For example, a UniqueKey compared with a ForeignKey source returns
        /// 1, so it sorts after it, and a PrimaryKey compared with a UniqueKey source returns -1.
        /// </summary>
        public override int SortCompare(SourceObjectBase source)
        {
            if (source is Key)
            {
                if (source is PrimaryKey)
                {
                    if (this is ForeignKey || this is UniqueKey)
                    {
                        return 1;
                    }
                }
                else if (source is ForeignKey)
                {
                    if (this is PrimaryKey)
                    {
                        return -1;
                    }
                    else if (this is UniqueKey)
                    {
                        return 1;
                    }
                }
                else if (source is UniqueKey)
                {
                    if (this is PrimaryKey || this is ForeignKey)
                    {
                        return -1;
                    }
                }
            }

            return base.SortCompare(source);
        }
    }
}
