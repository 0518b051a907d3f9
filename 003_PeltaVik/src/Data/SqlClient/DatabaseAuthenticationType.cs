/*
 * Login mode, shown by EnumConverterEx as "Windows" (0) or "SQL" (1).
 */
using PeltaVik.ComponentModel;

namespace PeltaVik.Data.SqlClient
{
	[System.ComponentModel.TypeConverter( typeof( EnumConverterEx ) )]
	public enum DatabaseAuthenticationType
	{
		[System.ComponentModel.Description( "Windows" )]
		NTAuthentication,
		[System.ComponentModel.Description( "SQL" )]
		SqlAuthentication
	}
}
