#region Using Directives
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using Infragistics.Win;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
	{
	/// <summary>
	/// Extends the
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.Column">Column</see>
	/// class and represents a foreign-key Column.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class ForeignKeyColumn : Column
		{
		#region Constructor(s)

		/// <summary>
		/// Adds nothing to Column; the separate type lets folders and editors tell foreign-key
		/// columns apart by type.
		/// </summary>
		public ForeignKeyColumn(Microsoft.SqlServer.Management.Smo.Column smoColumn)
			: base(smoColumn)
			{
			} // ctor

		#endregion Constructor(s)
		} // end class
	} // end namespace
