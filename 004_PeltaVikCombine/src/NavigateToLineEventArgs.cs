using System;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Carries the script line (counted from 1) that a result message points at, so the script
	/// window can move its caret there.
	/// </summary>
	public class NavigateToLineEventArgs : EventArgs
	{
		private readonly int lineNumber;

		public NavigateToLineEventArgs(int lineNumber)
		{
			this.lineNumber = lineNumber;
		}

		public int LineNumber
		{
			get { return lineNumber; }
		}
	}
}
