/*
 * Column node for a column that belongs to a primary key. It only passes the SMO column on to
 * Column, so its type alone is what marks it apart.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql
{
    [Description("")]
    [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class PrimaryKeyColumn : Column
    {
        public PrimaryKeyColumn(Microsoft.SqlServer.Management.Smo.Column smoColumn)
            : base(smoColumn)
        {
        }
    }
}
