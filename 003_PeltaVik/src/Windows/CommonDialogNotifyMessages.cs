namespace PeltaVik.Windows
{
	/// <summary>
	/// Common Dialog notification codes.
	/// </summary>
	public enum CommonDialogNotifyMessages
	{
		/// <summary>
		/// Negative values match the common dialog CDN_ notification codes.
		/// </summary>
		InitDone = -601,
		SelChange = -602,
		FolderChange = -603,
		ShareViolation = -604,
		Help = -605,
		FileOK = -606,
		TypeChange = -607
	}
}
