namespace PeltaVik
{
	/// <summary>
	/// Specifies which item is affected by the import/export operation.
	/// </summary>
	public enum ItemAffectedType
	{
		/// <summary>
		/// Specifies the current folder
		/// </summary>
		This = 0,
		/// <summary>
		/// Specifies the desendants of the current folder
		/// </summary>
		Descendant = 1,
		/// <summary>
		/// Specifies both the current and desendants of the current folder
		/// </summary>
		Item = 3
	}
}
