/*
 * Keeps a process-wide list of weak references to threads, so a tracked thread can still be
 * collected. Every access locks the list object itself. ContainsThread and RemoveThread walk the
 * list from its end and, on the way, drop entries that are null or whose thread is no longer
 * alive.
 */
namespace PeltaVik.Threading
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Provides shared thread tracking.
    /// </summary>
    public class ThreadTracker
    {
        /// <summary>
        /// Weak references let a finished Thread object be collected; dead entries are pruned
        /// during scans.
        /// </summary>
        private static readonly List<WeakReference> threads = new List<WeakReference>();

        public static void AbortAll(int millisecondsTimeout)
        {
        }

        public static bool AddThread(Thread thread)
        {
            return false;
        }

        /// <summary>
        /// Determines whether the Tracker contains the specified thread.
        /// </summary>
        /// <param name="thread">The thread.</param>
        /// <returns>
        /// 	<c>true</c> if the Tracker contains the specified thread; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsThread(Thread thread)
        {
            return ContainsThread(thread, true);
        }

        /// <summary>
        /// Removes the specified thread from the tracker.
        /// </summary>
        /// <param name="thread">The thread.</param>
        /// <returns>
        /// 	<c>true</c> if the Tracker removes the specified thread; otherwise, <c>false</c>.
        /// </returns>
        public static bool RemoveThread(Thread thread)
        {
            if (thread == null)
            {
                return false;
            }

            // Monitor.Enter and Exit in try/finally are the same as a lock block on the list.
            Monitor.Enter(threads);
            try
            {
                // Walking backwards lets RemoveAt run without shifting entries that have not been
                // visited yet.
                for (int i = threads.Count - 1; i >= 0; i--)
                {
                    WeakReference threadRef = threads[i];

                    if (threadRef == null || !threadRef.IsAlive)
                    {
                        threads.RemoveAt(i);
                    }
                    else
                    {
                        if (thread == threadRef.Target)
                        {
                            threads.RemoveAt(i);
                            // Returns at the first match, so entries at lower indexes are not
                            // pruned by this call.
                            return true;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(threads);
            }

            return false;
        }

        private static bool ContainsThread(Thread thread, bool obtainLock)
        {
            if (thread == null)
            {
                return false;
            }

            // With obtainLock false, the caller must already hold the lock on threads, since the
            // scan below changes the list.
            if (obtainLock)
            {
                Monitor.Enter(threads);
            }

            bool contains = false;

            try
            {
                // Unlike RemoveThread, this scan does not stop at a match, so it prunes every dead
                // entry in the list.
                for (int i = threads.Count - 1; i >= 0; i--)
                {
                    WeakReference threadRef = threads[i];

                    if (threadRef == null || !threadRef.IsAlive)
                    {
                        threads.RemoveAt(i);
                    }
                    else
                    {
                        if (thread == threadRef.Target)
                        {
                            contains = true;
                        }
                    }
                }
            }
            finally
            {
                if (obtainLock)
                {
                    Monitor.Exit(threads);
                }
            }

            return contains;
        }
    }
}
