using System;

namespace PeltaVik.Windows.Shell
{
    /// <summary>
    /// Window messages used internally in the Shell to communicate with the 
    /// shell notification service.
    /// </summary>
    [Flags]
    public enum ShellWindowMessages : uint
    {
        /// <summary>
        /// Equals WM_USER (0x400) plus 1, inside the application message range.
        /// </summary>
        UserShellNotify = 0x0401
    }
}
