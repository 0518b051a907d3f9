/*
 * A three-state boolean whose zero value is Default rather than True or False.
 */
namespace PeltaVik
{
	public enum DefaultableBoolean 
	{
		Default,
		True,
		False
	}
}
