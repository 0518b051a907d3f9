/*
 * Options for when execution starts: now, at a set time, or after a delay counted in seconds,
 * minutes, hours or days.
 */
namespace PeltaVik.Combine
{
	#region [StartExecutionOptions enum]

	public enum StartExecutionOption
	{
		Now                      = 0,
		At                       = 1,
		After                    = 2
	}

	public enum StartExecutionAfterUnit
	{
		Seconds                  = 0,
		Minutes                  = 1,
		Hours                    = 2,
		Days                     = 3
	}

	#endregion
}
