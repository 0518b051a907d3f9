/*
 * Search text modes: Normal is 0, RegEx 1 and Wildcard 2.
 */
namespace PeltaVik.Text.Find {
	public enum FindTextType {
		Normal = 0,
		RegEx = 1,
		Wildcard = 2,
	}
}
