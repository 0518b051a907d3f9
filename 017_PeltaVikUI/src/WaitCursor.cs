namespace PeltaVik.UI
{
    /// <summary> Summary description for WaitCursor.
    /// To use Waitcursor just create it in a try/finally block and call Dispose in the finally:
    /// WaitCursor wait = new WaitCursor();
    ///     try {
    ///     ...do cursor stuff...
    ///     } finally {
    ///         waitCursor.Dispose();
    ///     }
    /// </summary>
    using System;
    using System.Windows.Forms;

    public class WaitCursor : IDisposable
    {
        private static int referenceCount;

        public bool IsDisposed { get; protected set; }

        public WaitCursor()
        {
            // Only the first instance sets the busy cursor; nested ones just add to the count.
            if (1 == IncrementRefCount())
            {
                ResetWaitCursor();
            }
        }

        ~WaitCursor()
        {
            // Passing false leaves the shared count unchanged here.
            Dispose(false);
        }

        #region Thread safe reference counter incrementer/decrementer

        protected static int DecrementRefCount()
        {
            lock (typeof(WaitCursor))
            {
                return --referenceCount;
            }
        }

        protected static int IncrementRefCount()
        {
            lock (typeof(WaitCursor))
            {
                return ++referenceCount;
            }
        }

        #endregion Thread safe reference counter incrementer/decrementer

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // IsDisposed makes repeated Dispose calls decrement only once.
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
                var count = DecrementRefCount();
                // Only the last release restores the default cursor: three nested instances take
                // the count 3, 2, 1, 0, and only 0 resets it.
                if (count == 0)
                {
                    // if cursor hasnt been disposed and current references = 0, reset cursor
                    Cursor.Current = Cursors.Default;
                }
            }
            GC.SuppressFinalize(this);
        }

        public void ResetWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void RestoreCursor()
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
