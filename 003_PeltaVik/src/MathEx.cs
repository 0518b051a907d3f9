/*
 * Integer helpers that round up to a multiple and clamp into a range.
 */
using System;

namespace PeltaVik
{
	/// <summary>
	/// Provides additional static math functions.
	/// </summary>
	public class MathEx
	{
		/// <summary>
		/// Rounds toward positive infinity: 7 and 3 give ceil(2.33) = 3, so the result is 9.
		/// </summary>
		public static int MultipleOf(int value, int multiple)
		{
			double temp = Math.Ceiling((double) value / (double) multiple);
			return (int) temp * multiple;
		}

		public static int Range(int value, int minimum, int maximum)
		{
			if (value < minimum)
			{
				return minimum;
			}
			else if (value > maximum)
			{
				return maximum;
			}

			return value;
		}
	}
}
