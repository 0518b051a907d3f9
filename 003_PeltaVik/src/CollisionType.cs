namespace PeltaVik {
	/// <summary>
	/// Whether a clash is by name or by the same item.
	/// </summary>
	public enum CollisionType {
		/// <summary>
		/// Name based collision.
		/// </summary>
		Name = 0,
		/// <summary>
		/// Item based collision.
		/// </summary>
		Item = 1
	}
}
