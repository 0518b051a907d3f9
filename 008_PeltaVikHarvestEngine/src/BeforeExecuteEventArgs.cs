#region

using System;

#endregion

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Handlers may set Cancel to true to skip InternalExecute for this run.
    /// </summary>
    public class BeforeExecuteEventArgs : EventArgs
    {
        /// <summary>
        /// Set to true to cancel the execution
        /// </summary>
        public bool Cancel { get; set; } = false;
    }
}
