namespace PeltaVik.Windows.Hooks
{
    /// <summary>
    /// Contains values specifying the type of hook callback.
    /// </summary>
    public enum CbtHookAction
    {
        /// <summary>
        /// Notifies an application of an impending size change or position 
        /// change of a WINDOW object.
        /// </summary>
        HCBT_MOVESIZE,
        /// <summary>
        /// Notifies an application that a window is about to be minimized or 
        /// maximized.
        /// </summary>
        HCBT_MINMAX,
        /// <summary>
        /// Notifies an application that a WM_QUEUESYNC message has been 
        /// retrieved from the message queue.
        /// </summary>
        HCBT_QS,
        /// <summary>
        /// Notifies an application that a window is about to be created.
        /// </summary>
        HCBT_CREATEWND,
        /// <summary>
        /// Notifies an application that a window is about to be destroyed.
        /// </summary>
        HCBT_DESTROYWND,
        /// <summary>
        /// Notifies an application that a window is about to be activated.
        /// </summary>
        HCBT_ACTIVATE,
        /// <summary>
        /// Notifies an application that a mouse event has been removed from 
        /// the system message queue.
        /// </summary>
        HCBT_CLICKSKIPPED,
        /// <summary>
        /// Notifies an application that a keyboard event has been removed 
        /// from the system message queue.
        /// </summary>
        HCBT_KEYSKIPPED,
        /// <summary>
        /// Notifies an application that a system command is about to be 
        /// carried out.
        /// </summary>
        HCBT_SYSCOMMAND,
        /// <summary>
        /// Notifies an application that a window is about to receive the 
        /// keyboard focus.
        /// </summary>
        HCBT_SETFOCUS
    }
}
