/*
 * Represents a system database: it behaves like Database except that SupportsDependencyChecking is
 * false, and it is marked Serializable, with XmlSerializer code taken from the named serializers
 * assembly.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Serializable,
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( ObjectBaseConverter ) ),
	XmlSerializerAssembly( "PeltaVik.ObjectBrowser.XmlSerializers" ),
	]
	public class SystemDatabase : Database
	{
		[Browsable( false )]
		public override bool SupportsDependencyChecking
		{
			get
			{
				return false;
			}
		}

		public SystemDatabase( Server server, Microsoft.SqlServer.Management.Smo.Database database ): base( server, database )
		{
		}
	}
}
