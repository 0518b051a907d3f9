using System;

namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// Exactly one of IsError and IsWarning is true, since IsWarning is the negation of IsError.
	/// </summary>
	public class ServerLimitViolationEventArgs : EventArgs
	{
		/// <summary>
		/// Checks if is an error; not just may be.
		/// </summary>
		public bool IsError
		{
			get;
			private set;
		}

		/// <summary>
		/// Checks if only a warning expected.
		/// </summary>
		public bool IsWarning
		{
			get
			{
				return !IsError;
			}
		}

		public ServerLimitViolationEventArgs(bool isError)
		{
			IsError = isError;
		}
	} // class
} // namespace
