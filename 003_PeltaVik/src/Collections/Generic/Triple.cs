using System;

namespace PeltaVik.Collections.Generic
{
	/// <summary>
	/// Three values held together.
	/// </summary>
	[Serializable]
	public struct Triple<TFirst, TSecond, TThird>
	{
		public TFirst First;

		public TSecond Second;

		public TThird Third;

		/// <summary>
		/// Sets all three fields at once; without it, fields keep their defaults.
		/// </summary>
		public Triple(TFirst first, TSecond second, TThird third)
		{
			First = first;
			Second = second;
			Third = third;
		}
	}
}
