/*
 * Options for when execution stops: manually, at a set time, or after a span that can also be
 * counted in executions.
 */
namespace PeltaVik.Combine
{
	#region [StopExecutionOption enum]

	public enum StopExecutionOption
	{
		Manual                   = 0,
		At                       = 1,
		After                    = 2
	}

	public enum StopExecutionAfterUnit
	{
		Seconds                  = 0,
		Minutes                  = 1,
		Hours                    = 2,
		Days                     = 3,
		Executions               = 4
	}

	#endregion
}
