using PeltaVik.ComponentModel;

namespace PeltaVik.Net.Mail
{
	/// <summary>
	/// Summary description for SmtpAuthenticationType.
	/// </summary>
	public enum SmtpAuthenticationType
	{
		/// <summary>
		/// Default is shown to users as "Windows".
		/// </summary>
		None = 0,
		[ System.ComponentModel.Description( "Windows" ) ]
		Default = 1,
		Custom = 2
	}
}
