namespace PeltaVik.Threading
{
    using System;
    using System.Threading;

    /// <summary>
    /// Holds the read or the write side of a <see cref="ReaderWriterLock"/> for the span of a
    /// using block: the lock is taken by the constructor and let go by <see cref="Dispose"/>.
    /// </summary>
    public sealed class ReaderWriterLockWrapper : IDisposable
    {
        private readonly ReaderWriterLock rwLock;
        private readonly bool writer;
        private bool held;

        /// <summary>
        /// Takes the lock, waiting as long as it takes.
        /// </summary>
        /// <param name="rwLock">The lock to take.</param>
        /// <param name="writer"><c>true</c> for the write lock, <c>false</c> for the read lock.</param>
        public ReaderWriterLockWrapper(ReaderWriterLock rwLock, bool writer)
            : this(rwLock, writer, Timeout.Infinite)
        {
        }

        /// <summary>
        /// Takes the lock within the given time; -1 waits as long as it takes. A lock that cannot
        /// be had in time throws the <see cref="ApplicationException"/> of the ReaderWriterLock.
        /// </summary>
        /// <param name="rwLock">The lock to take.</param>
        /// <param name="writer"><c>true</c> for the write lock, <c>false</c> for the read lock.</param>
        /// <param name="millisecondsTimeout">The time to wait, in milliseconds.</param>
        public ReaderWriterLockWrapper(ReaderWriterLock rwLock, bool writer, int millisecondsTimeout)
        {
            this.rwLock = rwLock;
            this.writer = writer;

            if (writer)
                rwLock.AcquireWriterLock(millisecondsTimeout);
            else
                rwLock.AcquireReaderLock(millisecondsTimeout);

            held = true;
        }

        /// <summary>
        /// Lets go of the lock taken by the constructor; a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!held)
                return;

            held = false;

            if (writer)
                rwLock.ReleaseWriterLock();
            else
                rwLock.ReleaseReaderLock();
        }
    }
}
