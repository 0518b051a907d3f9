/*
 * Runs callbacks on dedicated threads, in two ways. ExecuteUserWorkItem starts a thread at once,
 * ignoring the queue and the thread limit. QueueUserWorkItem adds the item to a FIFO queue and
 * starts at most one waiting item per call, while fewer than MaxThreadCount queued workers are
 * running. Each queued worker, when done, frees its slot and starts the next item. When the queue
 * is empty and no queued worker is running, completedEvent is set, which WaitUntilCompleted waits
 * on. threadCount and the queue are shared between threads and changed only under a lock on the
 * queue.
 */
namespace PeltaVik.Threading.SimpleThreadPool
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Diagnostics.CodeAnalysis;

    public class SimpleThreadPool
    {
        /// <summary>
        /// Used by the parameterless constructor.
        /// </summary>
        private static readonly int defaultMaxThreadCount = 3;

        protected class UserWorkItem
        {
            public WaitCallback CallBack { get; }

            public object State { get; }

            public ThreadPriority ThreadPriority { get; } = ThreadPriority.Normal;

            public UserWorkItem(WaitCallback callBack, object state, ThreadPriority threadPriority)
            {
                CallBack = callBack;
                State = state;
                ThreadPriority = threadPriority;
            }
        }

        /// <summary>
        /// Starts signalled, so WaitUntilCompleted returns true at once if nothing has been queued.
        /// </summary>
        private readonly ManualResetEvent completedEvent = new ManualResetEvent(true);

        private readonly Queue<UserWorkItem> queue = new Queue<UserWorkItem>();

        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);

        /// <summary>
        /// Counts only threads started from the queue; threads from ExecuteUserWorkItem are not
        /// counted.
        /// </summary>
        private volatile int threadCount;

        /// <summary>
        /// With zero or a negative value, threadCount is never below the limit, so queued items
        /// never start and completedEvent stays reset once an item is queued.
        /// </summary>
        public int MaxThreadCount { get; } = -1;

        public string Name { get; set; } = string.Empty;

        public int ThreadCount { get { return threadCount; } }

        public SimpleThreadPool()
            : this(defaultMaxThreadCount)
        {
        }

        public SimpleThreadPool(int maxThreadCount)
            : this(maxThreadCount, string.Empty)
        {
        }

        public SimpleThreadPool(int maxThreadCount, string name)
        {
            MaxThreadCount = maxThreadCount;
            Name = name;
        }

        public void EmptyQueue()
        {
            // Removes waiting items only; running workers continue. completedEvent is set again
            // only when a queued worker finishes and finds the queue empty.
            lock (queue)
            {
                while (queue.Count > 0)
                {
                    _ = queue.Dequeue();
                }
            }
        }

        public bool ExecuteUserWorkItem(WaitCallback callBack)
        {
            return ExecuteUserWorkItem(callBack, null);
        }

        public bool ExecuteUserWorkItem(WaitCallback callBack, object state)
        {
            return ExecuteUserWorkItem(callBack, state, ThreadPriority.Normal);
        }

        public bool ExecuteUserWorkItem(WaitCallback callBack, object state, ThreadPriority threadPriority)
        {
            if (callBack == null)
            {
                throw new ArgumentNullException("callBack");
            }

            UserWorkItem userWorkItem = new UserWorkItem(callBack, state, threadPriority);

            // This path does not touch the queue, threadCount or completedEvent, so
            // WaitUntilCompleted does not wait for these threads.
            Thread thread = new Thread(ProcessUserWorkItemExecute)
            {
                Priority = userWorkItem.ThreadPriority,
                Name = Name
            };

            thread.Start(userWorkItem);

            _ = ThreadTracker.AddThread(thread);

            return true;
        }

        public bool QueueUserWorkItem(WaitCallback callBack)
        {
            return QueueUserWorkItem(callBack, null);
        }

        public bool QueueUserWorkItem(WaitCallback callBack, object state)
        {
            return QueueUserWorkItem(callBack, state, ThreadPriority.Normal);
        }

        public bool QueueUserWorkItem(WaitCallback callBack, object state, ThreadPriority threadPriority)
        {
            if (callBack == null)
            {
                throw new ArgumentNullException("callBack");
            }

            UserWorkItem userWorkItem = new UserWorkItem(callBack, state, threadPriority);

            lock (queue)
            {
                queue.Enqueue(userWorkItem);
                // Reset inside the same lock as the enqueue, so a finishing worker cannot set
                // completedEvent between the two steps while this item is still waiting.
                _ = completedEvent.Reset();
            }

            // Starts at most one thread per call; items left waiting start as running workers
            // finish.
            ProcessQueue(false);

            return true;
        }

        public void Stop()
        {
            // From here on ProcessQueue returns at once. Waiting items stay queued, finishing
            // workers no longer decrement threadCount, and completedEvent is not set by this path.
            _ = stopEvent.Set();
        }

        public bool WaitUntilCompleted()
        {
            return WaitUntilCompleted(-1);
        }

        public bool WaitUntilCompleted(int milliseconds)
        {
            // -1 waits without a timeout; returns false if the timeout expires first.
            return completedEvent.WaitOne(milliseconds, false);
        }
        protected void ProcessQueue(bool decrementThreadCount)
        {
            if (stopEvent.WaitOne(TimeSpan.Zero, false))
            {
                return;
            }

            lock (queue)
            {
                if (decrementThreadCount)
                {
                    // Called with true by a worker as it finishes, to free its slot before the
                    // next item is started; the clamp keeps the count from going negative.
                    threadCount--;

                    if (threadCount < 0)
                    {
                        threadCount = 0;
                    }
                }

                // Example with MaxThreadCount 2 and three items queued in a row: the first two
                // calls start threads (count 0 to 1 to 2). The third item waits until a worker
                // finishes, which brings the count 2 to 1 and then starts it (back to 2).
                if (threadCount < MaxThreadCount)
                {
                    if (queue.Count > 0)
                    {
                        UserWorkItem userWorkItem = queue.Dequeue();

                        if (userWorkItem != null)
                        {
                            threadCount++;

                            Thread thread = new Thread(ProcessUserWorkItemQueue)
                            {
                                Priority = userWorkItem.ThreadPriority,
                                Name = Name
                            };

                            thread.Start(userWorkItem);

                            _ = ThreadTracker.AddThread(thread);
                        }
                    }
                    else
                    {
                        // The queue is empty; only when no queued worker is still running is the
                        // pool complete.
                        if (threadCount == 0)
                        {
                            _ = completedEvent.Set();
                        }
                    }
                }
            }
        }

        protected void ProcessUserWorkItemQueue(object state)
        {
            try
            {
                if (state == null)
                {
                    throw new ArgumentNullException("state");
                }

                if (!(state is UserWorkItem userWorkItem))
                {
                    throw new ArgumentException("Parameter must be a UserWorkItem", "state");
                }

                userWorkItem.CallBack(userWorkItem.State);
            }
            finally
            {
                // In finally, so the slot is freed and the next item starts even if the callback
                // throws.
                ProcessQueue(true);
            }
        }

        protected void ProcessUserWorkItemExecute(object state)
        {
            if (state == null)
            {
                throw new ArgumentNullException("state");
            }

            if (!(state is UserWorkItem userWorkItem))
            {
                throw new ArgumentException("Parameter must be a UserWorkItem", "state");
            }

            // Runs the callback directly with no finally and no bookkeeping, since these threads
            // are not counted.
            userWorkItem.CallBack(userWorkItem.State);
        }
    }
}
