using System;

namespace PeltaVik.Collections.Generic
{
	/// <summary>
	/// Two values held together.
	/// </summary>
	[Serializable]
	public struct Pair<TFirst, TSecond>
	{
		public TFirst First;

		public TSecond Second;
	}
}
