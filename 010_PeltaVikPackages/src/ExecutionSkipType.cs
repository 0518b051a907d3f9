namespace PeltaVik.Packages
{
	/// <summary>
	/// Enumerates the reason for skipping execution of a program.
	/// </summary>
	public enum ExecutionSkipType
	{
		/// <summary>
		/// Indicates that the program should not be skipped.
		/// </summary>
		DoNotSkip = 0,

		/// <summary>
		/// Indicates that the program was not selected to run.
		/// </summary>
		SkipNotSelected = 1,

		/// <summary>
		/// Indicates that the program was not found.
		/// </summary>
		SkipFileMissing = 2,

		/// <summary>
		/// Indicates that the program does not have the code to interrogate.
		/// </summary>
		SkipNoCode = 3,
	}
}
