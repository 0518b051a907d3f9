namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// Specifies the screen edge to which the autohide bar is docked.
	/// </summary>
	public enum AppBarDataEdge : uint
	{
		/// <summary>
		/// Left edge.
		/// </summary>
		Left = 0,
		/// <summary>
		/// Top edge.
		/// </summary>
		Top = 1,
		/// <summary>
		/// Right edge.
		/// </summary>
		Right = 2,
		/// <summary>
		/// Bottom edge.
		/// </summary>
		Bottom = 3
	}
}
