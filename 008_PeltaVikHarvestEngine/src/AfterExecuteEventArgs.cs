#region

using System;

#endregion

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Raised once at the end of every Execute call. Cancelled and Failed can both be true when a
    /// failed cancel was requested.
    /// </summary>
    public class AfterExecuteEventArgs : EventArgs
    {
        /// <summary>
        /// The worker algorithm finished, but was it succesfull or cancelled?
        /// </summary>
        public bool Cancelled { get; }

        /// <summary>
        /// Whether the execution failed
        /// </summary>
        public bool Failed { get; }

        /// <summary>
        /// The event for when an executioner just finished executing
        /// </summary>
        /// <param name="cancelled">Whether or not the execution was cancelled</param>
        /// <param name="failed">Whether the execution failed</param>
        public AfterExecuteEventArgs(bool cancelled, bool failed)
        {
            Cancelled = cancelled;
            Failed = failed;
        }
    }
}
