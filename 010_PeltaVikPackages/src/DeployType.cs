using PeltaVik.ComponentModel;

namespace PeltaVik.Packages
{
	/// <summary>
	/// Enumerates deployment termination behaviors.
	/// </summary>
	public enum DeployType
	{
		/// <summary>
		/// Continue the operation to completion.
		/// </summary>
		Alive,

		/// <summary>
		/// Abort the operation if deployment has failed for any member.
		/// </summary>
		CancelIfAnyFailed,
	}
}
