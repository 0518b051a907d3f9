/*
 * Wraps an SMO server role for the object browser. The class adds no members, so all of its
 * behaviour comes from MsSqlNamedSource.
 */
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// SQL Server roles are security principals that group other principals.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.Xml.Serialization.XmlSerializerAssemblyAttribute("PeltaVik.ObjectBrowser.XmlSerializers")]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	[Serializable]
	public class ServerRole : MsSqlNamedSource
	{
		/// <summary>
		/// The SMO role is passed unchanged to the base constructor, and no field here keeps it.
		/// </summary>
		public ServerRole(Microsoft.SqlServer.Management.Smo.ServerRole smoServerRole) : base(smoServerRole)
		{
		}
	}
}
