/*
 * Event data pairing a caught exception with a message naming the failed operation, raised through
 * UnhandledException.
 */
using System;

namespace PeltaVik.UI.Editor
{
    public class UnhandledExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; }

        public string Message { get; }

        public UnhandledExceptionEventArgs(Exception exception, string message)
        {
            Exception = exception;
            Message = message;
        }
    }
}
