/*
 * Represents a system view; it reuses View in full and only overrides SupportsDependencyChecking
 * to return false, hidden from the property grid by Browsable(false).
 */
using System.ComponentModel;
using System.Xml.Serialization;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( ObjectBaseConverter ) ),
	]
	public class SystemView : View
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

		public SystemView( Server server, Microsoft.SqlServer.Management.Smo.View smoView ): base( server, smoView )
		{
		}

		#endregion
	}
}
