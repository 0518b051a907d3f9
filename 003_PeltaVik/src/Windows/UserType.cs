/*
 * User selectors: Current is 0, Default is -1 and TokenSpecified is -2.
 */
namespace PeltaVik.Windows
{
	public enum UserType
	{
		Current = 0,
		Default = -1,
		TokenSpecified = -2
	} // enum
} // namespace
