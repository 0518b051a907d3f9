/*
 * Selects which server version output targets, or the source server's own version. EnumConverterEx
 * handles conversion, and each value has a Description string.
 */
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;

namespace PeltaVik.ObjectBrowser.MsSql {
	[TypeConverter(typeof(EnumConverterEx))]
	public enum TargetServerVersion {
		[Description("Use Source Server Version")]
		UseSourceServerVersion,
		[Description("SQL Server 2000")]
		Sql2000,
		[Description("SQL Server 2005")]
		Sql2005,
		[Description("SQL Server 2008")]
		Sql2008
	}
}
