using System.ComponentModel;

namespace PeltaVik.ServiceProcess
{
	#region Pause result

	/// <summary>
	/// Result of a service pause operation.
	/// </summary>
	public enum ManagedServicePauseResult
	{
		/// <summary>
		/// Values begin at 0; the descriptions can be shown as user-facing text.
		/// </summary>
		[Description("Service is already pausing")]
		AlreadyPausing = 0,

		[Description("Service is already paused")]
		AlreadyPaused,

		[Description("Paused service")]
		Paused
	}

	#endregion Pause result

	#region Start result

	/// <summary>
	/// Result of a service start operation.
	/// </summary>
	public enum ManagedServiceStartResult
	{
		/// <summary>
		/// Values begin at 0; the descriptions give the text for each start outcome.
		/// </summary>
		[Description("Service is already continuing")]
		AlreadyContinuing = 0,

		[Description("Service is already running")]
		AlreadyRunning,

		[Description("Service is already starting")]
		AlreadyStarting,

		[Description("Started service")]
		Started
	}

	#endregion Start result
}
