namespace PeltaVik.Containers
{
	/// <summary>
	/// Result of a connectivity test.
	/// </summary>
	public class ConnectivityTestResult
	{
		/// <summary>
		/// Whether the test Failed.
		/// </summary>
		public bool Failed
		{
			// Failed has no storage of its own: it is always the negation of Succeeded, so setting
			// either one sets both.
			get
			{
				return !Succeeded;
			}
			set
			{
				Succeeded = !value;
			}
		}

		/// <summary>
		/// Error Message if test Failed.
		/// </summary>
		public string ErrorMessage { get; set; } = string.Empty;

		/// <summary>
		/// Whether the test Succeeded.
		/// </summary>
		public bool Succeeded { get; set; }
	}
}
