using System.ComponentModel;

using PeltaVik.ComponentModel;

namespace PeltaVik.Packages
{
	/// <summary>
	/// Enumerates the types of default packages.
	/// </summary>
	[TypeConverterAttribute(typeof(EnumConverterEx))]
	public enum DefaultPackageType
	{
		/// <summary>
		/// Unwrapped package whose scripts are kept as separate files, shown in editors as a
		/// multi-file package.
		/// </summary>
		[Description("Multi-file Package")]
		Unwrapped,

		/// <summary>
		/// Represents a wrapped type of execution package.
		/// </summary>
		[Description("Single-file Package")]
		Wrapped,
	}
}
