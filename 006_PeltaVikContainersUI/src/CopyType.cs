namespace PeltaVik.Containers.UI
{
	/// <summary>
	/// Which Environment Variables CopyEnvironmentVariablesDialog asks to copy.
	/// </summary>
	public enum CopyType
	{
		/// <summary>Copy all Variables and overwrite any existing values.</summary>
		All,
		/// <summary>Only copy Variables that do not already exist.</summary>
		Missing
	}
}
