namespace PeltaVik.Windows
{
	public enum Win32Defines
	{
		/// <summary>
		/// Classic Win32 path length limit in characters, including the terminator.
		/// </summary>
		MaxPath = 260
	} // enum
} // namespace
