using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// The SqlAssemblyFile object exposes properties, methods, and events for managing a source
	/// file that is part of a managed (CLR) Assembly that has been uploaded to SQL Server.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class SqlAssemblyFile : MsSqlNamedSource
	{
		/// <summary>
		/// Wraps one file of a CLR assembly; it has no child folders of its own.
		/// </summary>
		public SqlAssemblyFile(Microsoft.SqlServer.Management.Smo.SqlAssemblyFile smoSqlAssemblyFile) :
			base(smoSqlAssemblyFile)
		{
		}

		#region ObjectBase Overrides
		/// <summary>
		/// Gets a value indicating whether the object contains dynamically added items.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public override bool ContainsDynamicItems
		{
			get
			{
				// Files hold no sub items, so a refresh has nothing dynamic to remove.
				return false;
			}
		}
		#endregion
	}
}
