namespace PeltaVik.Packages
{
	/// <summary>
	/// Holds the options that package items pass to source control.
	/// </summary>
	public static class PackableItem
	{
		/// <summary>
		/// The options of a get from source control (SFCCIManaged.SccGetManaged), which the other callers pass as 0.
		/// </summary>
		public enum GetLatestAction
		{
			/// <summary>
			/// A plain get, with no further option.
			/// </summary>
			None = 0
		}
	}
}
