namespace PeltaVik.UI
{
	/// <summary>
	/// The file errors that Win32Api.CommDlgExtendedError reports after a common file dialog failed.
	/// </summary>
	public static class ExtendedError
	{
		/// <summary>A list box of the dialog could not be subclassed (too little memory).</summary>
		public const int FNERR_SUBCLASSFAILURE = 0x3001;
		/// <summary>The file name is not valid.</summary>
		public const int FNERR_INVALIDFILENAME = 0x3002;
		/// <summary>The buffer is too small for the names chosen.</summary>
		public const int FNERR_BUFFERTOOSMALL = 0x3003;
	}
}
