using System;

namespace PeltaVik
{
	/// <summary>
	/// Exception filtering
	///
	/// StackOverflowException and OutOfMemoryException are uncatchable exceptions.
	/// NullReferenceException and AccessViolationException should really be eliminated entirely resolving the underlying cause.
	/// </summary>
	public class ExceptionEx
	{
		/// <summary>
		/// Returns false for exceptions that a general catch block should let through.
		/// </summary>
		public static bool IsCatchableException(Exception ex)
		{
			return !(ex is StackOverflowException) &&
				!(ex is OutOfMemoryException) &&
				!(ex is System.Threading.ThreadAbortException) &&
				!(ex is NullReferenceException) &&
				!(ex is AccessViolationException);
		}
	}
}
