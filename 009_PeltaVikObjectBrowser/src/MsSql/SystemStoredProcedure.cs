/*
 * Represents a system stored procedure; it adds nothing to StoredProcedure except a
 * SupportsDependencyChecking override that always returns false and is hidden from the property
 * grid.
 */
using System.ComponentModel;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( ObjectBaseConverter ) ),
	]
	public class SystemStoredProcedure : StoredProcedure
	{
		[Browsable( false )]
		public override bool SupportsDependencyChecking
		{
			get
			{
				return false;
			}
		}

		public SystemStoredProcedure( Server server, Microsoft.SqlServer.Management.Smo.StoredProcedure smoStoredProcedure ): base( server, smoStoredProcedure )
		{
		}
	}
}
