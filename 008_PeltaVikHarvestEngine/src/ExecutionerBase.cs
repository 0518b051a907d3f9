#region

using System;
using System.Reflection;
using log4net;
using PeltaVik.Diagnostics;
using PeltaVik.Threading.SimpleThreadPool;

#endregion

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// Base for executioners that run one job on a worker pool. A run clears the cancel and failed
    /// flags, raises BeforeExecute, calls InternalExecute, then always raises AfterExecute, even
    /// after an error or an early cancel.
    /// </summary>
    public abstract class ExecutionerBase
    {
        /// <summary>
        /// Handler for the <see cref="AfterExecute"/> event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AfterExecuteHandler(ExecutionerBase sender, AfterExecuteEventArgs e);

        /// <summary>
        /// Before execute event also has optional cancel possibility on the <see cref="BeforeExecuteEventArgs"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void BeforeExecuteHandler(ExecutionerBase sender, BeforeExecuteEventArgs e);

        public delegate void ProgressHandler(ExecutionerBase sender, ProgressEventArgs e);

        /// <summary>
        /// Triggers on server connection threshold violation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ServerLimitViolationHandler(ExecutionerBase sender, ServerLimitViolationEventArgs e);

        /// <summary>
        /// Log4net logger
        /// </summary>
        protected static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The flags are volatile because Cancel can be called from another thread while Execute
        /// runs on a pool thread, and each must see the other's writes.
        /// </summary>
        private volatile bool canceling;

        private volatile bool isUser;
        private volatile bool isExecuting;
        private volatile bool isFailed;

        private SimpleThreadPool threadPool;

        /// <summary>
        /// End time of the last run of <see cref="BeginExecute()"/>, until then <see cref="DateTime.MaxValue"/>
        /// </summary>
        public DateTime EndTime { get; private set; } = DateTime.MaxValue;
        /// <summary>
        /// Start time of the last run of <see cref="BeginExecute()"/>, until then <see cref="DateTime.MaxValue"/>
        /// </summary>
        public DateTime StartTime { get; private set; } = DateTime.MaxValue;

        /// <summary>
        /// When a executioner is executing, a user or any other object can set this boolean to true to cancel the execution.
        /// When <see cref="Canceling"/> is set to true, no new connections will be made. Other active connections can still be running and
        ///  will need to wait for the return/end of their run.
        /// </summary>
        public bool Canceling
        {
            get { return canceling; }
            protected set { canceling = value; }
        }

        /// <summary>
        /// Whether the cancel was requested by a user or automated process
        /// </summary>
        public bool IsUser
        {
            get { return isUser; }
            protected set { isUser = value; }
        }

        /// <summary>
        /// Whether the executioner has an active run. Can only be set from within the executioner, do not attempt to override or set this
        /// in overriden classes.
        /// </summary>
        public bool IsExecuting
        {
            get { return isExecuting; }
            private set { isExecuting = value; }
        }

        /// <summary>
        /// Whether the last execution listed as failed. All these properties are reset at <see cref="BeginExecute()"/> call.
        /// </summary>
        public bool IsFailed
        {
            get { return isFailed; }
            protected set { isFailed = value; }
        }

        /// <summary>
        /// The thread pool to which the entire executioner will be executing. One executioner, one thread pool.
        /// Creates a new thread pool based upon <see cref="ExecutionEngineSettings.MaximumThreads"/>.
        /// Alternatively, use the overload method <see cref="BeginExecute(SimpleThreadPool)"/> to pass in an existing thread pool.
        /// </summary>
        public SimpleThreadPool ThreadPool => threadPool ??
                                              (threadPool =
                                                  new SimpleThreadPool(
                                                      ExecutionEngineSettings.Instance.MaximumThreads));

        /// <summary>
        /// To retrieve the script(s) that failed
        /// </summary>
        /// <returns></returns>
        public abstract FailedScript GetFailedScript();

        /// <summary>
        /// Execute the processes. Calls a new <see cref="Execute(object)"/> on a background thread, this also resets the
        /// <see cref="IsFailed"/> and <see cref="Canceling"/> values to false.
        /// </summary>
        public virtual void BeginExecute()
        {
            BeginExecute(ThreadPool);
        }

        /// <param name="threadPool">Use the thread pool for background executioning. This ensures thread safety (when executing
        /// concurrently in parallel for example), the executioner will wait for free threads before proceeding</param>
        public virtual void BeginExecute(SimpleThreadPool threadPool)
        {
            // This only queues the work. The reset of flags and StartTime happens later when the
            // pool runs Execute, not here.
            threadPool.QueueUserWorkItem(Execute, null);
        }

        /// <summary>
        /// Mark an executioner for a cancel. The executioner should check this boolean at various points when
        /// to close down its operations.
        /// In <see cref="Execute(object)"/> the value will be reset to false, so this cannot be used for background cancelling
        /// </summary>
        /// <param name="isFailed">Whether the cancel is meant for a failed execution</param>
        /// <param name="isUser">Whether the request comes from a user, necessary for multiple checks on failure</param>
        public virtual void Cancel(bool isFailed, bool isUser)
        {
            // Canceling is set last, so a thread that sees it true also sees IsFailed and IsUser
            // already set.
            IsFailed = isFailed;
            IsUser = isUser;
            Canceling = true;
        }

        /// <summary>
        /// Clear the cancel settings and set all properties to false
        /// </summary>
        public virtual void ClearCancel()
        {
            IsFailed = false;
            IsUser = false;
            Canceling = false;
        }

        /// <summary>
        /// Basic execute override, generally dispatches the call to <see cref="InternalExecute(object)"/>. Can still be 
        /// overriden in increasing order.
        /// </summary>
        /// <param name="state"></param>
        /// <exception cref="InvalidOperationException"></exception>
        protected virtual void Execute(object state)
        {
            // This check is outside the try, so a second overlapping run throws on its pool thread
            // without raising AfterExecute or touching the first run's flags.
            if (IsExecuting)
            {
                throw new InvalidOperationException("Cannot start execution when previous run has not finished");
            }

            try
            {
                // A cancel made by a user before the run starts is kept: the run returns at once
                // without resetting flags or times, though the finally block still raises
                // AfterExecute with Cancelled true. A cancel that is not from a user is cleared
                // below and the run goes ahead.
                if (Canceling && IsUser)
                {
                    return;
                }

                Canceling = false;
                IsFailed = false;
                IsExecuting = true;

                // Both times are set to the same moment at start, so a reader during the run sees
                // a duration of zero instead of one measured from MaxValue.
                StartTime = EndTime = DateTime.Now;

                var args = new BeforeExecuteEventArgs();
                OnBeforeExecute(args);

                // Canceling is overwritten here, so a Cancel call made between the reset above and
                // this line is lost unless a handler also sets Cancel.
                Canceling = args.Cancel;

                if (!Canceling)
                {
                    InternalExecute(state);
                }
            }
            catch (Exception exception)
            {
                // An exception thrown during or after a cancel is not counted as a failure, so
                // AfterExecute reports it as cancelled and not failed.
                if (!Canceling)
                {
                    IsFailed = true;
                }
                Lawg.Error(Log, exception);
                // The safe variant is used inside the catch so a throwing Progress handler cannot
                // hide the original error.
                OnProgressSafe("An unhandled error occurred while executing: " +
                               Lawg.GetExceptionMessages(exception));
            }
            finally
            {
                // EndTime and IsExecuting are set before AfterExecute is raised, so handlers see
                // the run as finished and may start a new one.
                EndTime = DateTime.Now;
                IsExecuting = false;

                // Errors from AfterExecute handlers are logged and reported as progress, never
                // rethrown onto the pool thread.
                try
                {
                    OnAfterExecute(new AfterExecuteEventArgs(Canceling, IsFailed));
                }
                catch (Exception ex)
                {
                    Lawg.Error(Log, ex);
                    OnProgressSafe(
                        "An error occurred while executing onAfterExecute handler: " +
                        Lawg.GetExceptionMessages(ex));
                }
            }
        }

        /// <summary>
        /// The internal for main executioner
        /// </summary>
        /// <param name="state"></param>
        protected abstract void InternalExecute(object state);


        /// <summary>
        /// Event handler for the AfterExecute event
        /// </summary>
        [field: NonSerialized]
        public event AfterExecuteHandler AfterExecute;

        /// <summary>
        /// Trigger the <see cref="AfterExecute"/> event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAfterExecute(AfterExecuteEventArgs e)
        {
            AfterExecute?.Invoke(this, e);
        }


        /// <summary>
        /// Event handler for the BeforeExecute event
        /// </summary>
        [field: NonSerialized]
        public event BeforeExecuteHandler BeforeExecute;

        /// <summary>
        /// Trigger the <see cref="BeforeExecute"/> event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnBeforeExecute(BeforeExecuteEventArgs e)
        {
            BeforeExecute?.Invoke(this, e);
        }


        /// <summary>
        /// Raised with messages from the run, including unhandled errors caught in Execute.
        /// </summary>
        [field: NonSerialized]
        public event ProgressHandler Progress;

        /// <summary>
        /// Trigger the <see cref="Progress"/> event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnProgress(ProgressEventArgs e)
        {
            Progress?.Invoke(this, e);
        }

        /// <summary>
        /// Trigger the <see cref="Progress"/> event
        /// </summary>
        /// <param name="message"></param>
        protected virtual void OnProgress(string message)
        {
            OnProgress(new ProgressEventArgs(message, ProgressMessageType.Engine));
        }

        /// <summary>
        /// Do not throw exception for <see cref="OnProgress(string)"/> based events
        /// because this is a safe call to use from within try catches clauses
        /// </summary>
        /// <param name="message"></param>
        protected virtual void OnProgressSafe(string message)
        {
            // A handler exception is swallowed here, unlike in OnProgress.
            try
            {
                OnProgress(new ProgressEventArgs(message, ProgressMessageType.Engine));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Raised when a server connection limit is exceeded. isError tells an error apart from a
        /// lesser violation.
        /// </summary>
        [field: NonSerialized]
        public event ServerLimitViolationHandler ServerLimitViolation;

        /// <summary>
        /// Trigger the <see cref="ServerLimitViolation"/> event
        /// </summary>
        protected virtual void OnServerLimitViolation(ServerLimitViolationEventArgs e)
        {
            ServerLimitViolation?.Invoke(this, e);
        }

        /// <summary>
        /// Instant construct a new <see cref="ServerLimitViolationEventArgs"/> object and trigger the
        /// <see cref="ServerLimitViolation"/> event.
        /// </summary>
        /// <param name="isError"></param>
        protected virtual void OnServerLimitViolation(bool isError)
        {
            OnServerLimitViolation(new ServerLimitViolationEventArgs(isError));
        }
    }
}
