using System;
using System.Diagnostics.CodeAnalysis;

namespace PeltaVik.Harvest.Engine
{
    /// <summary> Sets how we handle Server limits </summary>
    [Flags]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum ServerLimitCheck
    {
        /// <summary> Do nothing, both tracking of and validating limits are disabled. </summary>
        None = 0x00,
        /// <summary> Track the limits. This is a way for the client, and others, to know how many servers will actually run. </summary>
        Track = 0x01,
        /// <summary> Check limits on selected Servers. </summary>
        Validate = 0x02,
        /// <summary> Track and Validate the limits on selected servers. </summary>
        TrackAndValidate = Track | Validate
    }
}
