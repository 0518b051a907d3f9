using System;
using System.Diagnostics.CodeAnalysis;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Each value is a separate bit, so options can be combined. InternalExecute runs no batch when
    /// the TestConnect bit is set.
    /// </summary>
    [SuppressMessage( "Microsoft.Design", "CA1027:MarkEnumsWithFlags" )]
    [Flags]
    public enum DatabaseExecutionOptions
    {
        Undefined = 0x00,
        Execute = 0x01,
        ExecutionPlan = 0x02,
        ParseOnly = 0x04,
        TestConnect = 0x08,
        TestExecution = 0x10
    }
}
