/*
 * Represents a system function, reusing Function unchanged except that SupportsDependencyChecking
 * returns false and is hidden from the property grid; subclasses such as TableValuedSystemFunction
 * inherit this.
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
	public class SystemFunction : Function
	{
		#region Public Properties

		[Browsable( false )]
		public override bool SupportsDependencyChecking
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Constructors

		public SystemFunction( Server server, Microsoft.SqlServer.Management.Smo.UserDefinedFunction smoFunction ): base( server, smoFunction )
		{
		}

		#endregion
	}
}
