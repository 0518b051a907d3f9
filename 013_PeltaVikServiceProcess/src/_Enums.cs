/*
 * Defines service states that mirror ServiceControllerStatus plus two extra states, and the
 * outcomes of a stop request, each member with a display description.
 */
using PeltaVik.ComponentModel;
using System.ServiceProcess;
using System.ComponentModel;

namespace PeltaVik.ServiceProcess {
    [TypeConverter(typeof(EnumConverterEx))]
    public enum ServiceStatus {
        /// <summary>
        /// Negative so it can never collide with a ServiceControllerStatus value, which run from 1
        /// to 7.
        /// </summary>
        [Description("Not Installed")]
        NotInstalled = -1,
        [Description("Unknown")]
        Unknown = 0,
        [Description("Stopped")]
        Stopped = (int)ServiceControllerStatus.Stopped,
        [Description("Stop Pending")]
        StopPending = (int)ServiceControllerStatus.StopPending,
        [Description("Start Pending")]
        StartPending = (int)ServiceControllerStatus.StartPending,
        [Description("Running")]
        Running = (int)ServiceControllerStatus.Running,
        [Description("Continue Pending")]
        ContinuePending = (int)ServiceControllerStatus.ContinuePending,
        [Description("Pause Pending")]
        PausePending = (int)ServiceControllerStatus.PausePending,
        [Description("Paused")]
        Paused = (int)ServiceControllerStatus.Paused,
    }

    /// <summary>
    /// Members take implicit values 0, 1 and 2 in declaration order, so reordering them renumbers
    /// them.
    /// </summary>
    public enum ManagedServiceStopResult {
        [Description("Service is already stopping")]
        AlreadyStopping,
        [Description("Service is already stopped")]
        AlreadyStopped,
        [Description("Stopped service")]
        Stopped,
    }
}
