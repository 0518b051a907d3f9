using System.ComponentModel;

using PeltaVik.ComponentModel;

namespace PeltaVik.Packages
{
	/// <summary>
	/// Notification behavior.
	/// </summary>
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum PackageNotificationEnabled
	{
		/// <summary>
		/// Notifications will not be sent.
		/// </summary>
		[Description("Never")]
		Never,
		
		/// <summary>
		/// Notifications will only be sent when a package did not execute successfully.
		/// </summary>
		[Description("When Errors Occur")]
		OnError,
		
		/// <summary>
		/// Notifications will always be sent.
		/// </summary>
		[Description("Always")]
		Always,
	}

}
