using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;
using Infragistics.Win;
using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
    /// <summary>
    /// Represents an UniqueKey.
    /// </summary>
    [Description("")]
    [Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ObjectBaseConverter))]
    public class UniqueKey : IndexKey
    {
        public override string KeyType
        {
            // This text is the key kind shown for the index; the rest comes from IndexKey.
            get { return "Unique Key"; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UniqueKey"/> class.
        /// </summary>
        /// <param name="smoIndex">The SMO index.</param>
        public UniqueKey(Microsoft.SqlServer.Management.Smo.Index smoIndex)
            : base(smoIndex)
        {
        }
    }
}
