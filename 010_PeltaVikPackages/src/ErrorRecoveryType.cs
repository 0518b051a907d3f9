using System.ComponentModel;

using PeltaVik.ComponentModel;

namespace PeltaVik.Packages
{
	/// <summary>
	/// Enumerates behavior types for handling errors and warnings.
	/// </summary>
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum ErrorRecoveryType
	{
		/// <summary>
		/// Halts execution on every database once an error occurs.
		/// </summary>
		[Description("Stop all")]
		StopAll,
		
		/// <summary>
		/// Keeps running on all databases despite errors.
		/// </summary>
		[Description("Continue all")]
		ContinueAll,

		/// <summary>
		/// Keeps running only on databases that have not reported an error.
		/// </summary>
		[Description("Continue on non-errored DBs only")]
		ContinueNonErroredOnly,
	}
}
