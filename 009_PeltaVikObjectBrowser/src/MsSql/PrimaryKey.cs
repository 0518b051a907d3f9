/*
 * Index-backed key node labelled "Primary Key". Renaming, deleting and the index details come from
 * IndexKey, and Key's comparison sorts it ahead of foreign and unique keys.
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
    public class PrimaryKey : IndexKey
    {
        public override string KeyType
        {
            get
            {
                return "Primary Key";
            }
        }

        public PrimaryKey(Microsoft.SqlServer.Management.Smo.Index smoIndex)
            : base(smoIndex)
        {
        }
    }
}
