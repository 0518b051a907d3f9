/*
 * Options for whether an execution repeats, and the unit of its repeat frequency, from seconds to
 * days.
 */
namespace PeltaVik.Combine
{
	#region [RepeatExecutionOption enum]

	public enum RepeatExecutionOption
	{
		NoRepeat                 = 0,
		Repeat                   = 1
	}

	public enum RepeatFrequencyOption
	{
		Seconds                  = 0,
		Minutes                  = 1,
		Hours                    = 2,
		Days                     = 3
	}

	#endregion
}
