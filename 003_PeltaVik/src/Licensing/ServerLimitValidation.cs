namespace PeltaVik.Licensing
{
	/// <summary>
	/// Summary description for ServerLimitValidation.
	/// </summary>
	public enum ServerLimitValidation
	{
		/// <summary>
		/// Indicates that everything is OK.
		/// </summary>
		OK = 0,

		/// <summary>
		/// Indicates that the target was not found.
		/// </summary>
		Warning = 1,

		/// <summary>
		/// Indicates that the server limit has been reached.
		/// </summary>
		Error = 2,
	} // enum
} // namespace
