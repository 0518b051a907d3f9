using System;
using System.Diagnostics;
using System.Security;
using System.Runtime.InteropServices;

namespace PeltaVik
{
	/// <summary>
	/// HiResTimer
	/// A timing class based on the Kernel32.dll QueryPerformanceCounter() method.
	/// This class should be used when a high resolution timer (accurate to micro-seconds)
	/// is needed.
	/// </summary>
	public class HiResTimer
	{
		// member variables
		private static readonly long freq;
		
		/// <summary>
		/// Queries the current value of the CPU's performance counter
		/// </summary>
		/// <param name="lpPerformanceCount">Pointer to a int64 that receives the current value of the CPU's performance counter. </param>
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
		
		/// <summary>
		/// Queries the frequecy of the CPU's performance counter
		/// </summary>
		/// <param name="lpFrequency">Pointer to a int64 that receives the current CPU's performance counter frequency. </param>
		[DllImport("Kernel32.dll")]
		private static extern bool QueryPerformanceFrequency(out long lpFrequency);

		/// <summary>
		/// Throws at type initialisation, so the first use of the class fails where no performance
		/// counter exists.
		/// </summary>
		static HiResTimer()
		{
			// Stopwatch reads the same performance counter where the system has one (and a
			// monotonic clock where Kernel32 does not exist, as under Mono on Linux).
			if (!Stopwatch.IsHighResolution)
			{
				throw new ApplicationException("HighPerformace counter not supported.");
			}
			freq = Stopwatch.Frequency;
		}
		
		/// <summary>
		/// Gets the current value of the performance counter
		/// </summary>
		public static long Ticks
		{
			// Raw counter units, not DateTime ticks; convert them through Seconds or Milliseconds.
			get
			{
				return Stopwatch.GetTimestamp();
			}
		}

		/// <summary>
		/// Gets the number of seconds that have elapsed since a specified ticks value
		/// </summary>
		public static double Seconds(long startTicks)
		{
			long ticks = Stopwatch.GetTimestamp();
			// For example, 5,000,000 counts at a frequency of 10,000,000 per second give 0.5
			// seconds.
			return (double) (ticks - startTicks) / (double) freq;
		}

		/// <summary>
		/// Gets the number of milliseconds that have elapsed since a specified ticks value
		/// </summary>
		public static double Milliseconds(long startTicks)
		{
			return Seconds(startTicks) * 1000.0;
		}
	}
}
