/*
 * Tree node for a non-clustered SMO index. It adds nothing to Index except its own type, which is
 * what marks it apart.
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
    public class NonClusteredIndex : Index
    {
        public NonClusteredIndex(Microsoft.SqlServer.Management.Smo.Index smoIndex)
            : base(smoIndex)
        {
        }
    }
}
