/*
 * Choices for resolving a collision; each member has a distinct value, OverwriteAll being 4.
 */
namespace PeltaVik {
	public enum CollisionSolution {
		None = 0,
		Cancel = 1,
		Overwrite = 3,
		OverwriteAll = 1<<2,
		Rename = 5,
		Skip = 6
	}
}
