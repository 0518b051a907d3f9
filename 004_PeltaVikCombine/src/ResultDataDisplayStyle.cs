/*
 * Choices for how result data is shown, with Default as zero.
 */
namespace PeltaVik.Combine
{
	public enum ResultDataDisplayStyle
	{
		Default		= 0,
		Grid		= 1,
		Editor		= 2,
		ExecutionPlan = 3,
	}
}
