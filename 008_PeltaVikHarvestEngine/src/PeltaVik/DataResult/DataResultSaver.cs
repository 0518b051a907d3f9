using System;
using PeltaVik.Data;
using PeltaVik.Packages;
using PeltaVik.Threading.SimpleThreadPool;

namespace PeltaVik.DataResult
{
    /// <summary>
    /// Runs Save on a background thread and raises BeforeExecute and AfterExecute around it,
    /// reporting any failure through the after event.
    /// </summary>
    public abstract class DataResultSaver
    {
        #region Variables
        #region Locals
        /// <summary>
        /// One worker thread, so saves queued on the same instance run one at a time in the order
        /// they were queued.
        /// </summary>
        private SimpleThreadPool m_threadPool = new SimpleThreadPool(1);
        #endregion
        #endregion Variables

        #region Properties
        #region Public

        /// <summary> Gets the data group. </summary>
        /// <value> The data group. </value>
        public DataGroupEx DataGroup { get; private set; }

        /// <summary> Gets the package. </summary>
        /// <value> The package. </value>
        public Package Package { get; private set; }
        /// <summary> Gets a value indicating whether [package execution was cancelled]. </summary>
        /// <value> True if [package execution was cancelled]; otherwise false. </value>
        public Boolean PackageExecutionWasCancelled { get; private set; }
        #endregion Public
        #endregion Properties

        #region Events and Delegates
        #region Events

        /// <summary> Starts the save. </summary>
        public void StartSave()
        {
            // Returns at once; handlers must watch AfterExecute to learn when the save finished or
            // failed.
            this.m_threadPool.QueueUserWorkItem(this.performSave, null);
        }

        #region AfterSave
        #region Delegates
        public delegate void AfterSaveHandler(DataResultSaver sender, AfterSaveEventArgs e);
        #endregion Delegates

        /// <summary> Called when [after save]. </summary>
        /// <param name="e"> </param>
        protected virtual void OnAfterSave(AfterSaveEventArgs e)
        {
            // Raised on the worker thread, so Windows Forms handlers must marshal to the UI
            // thread.
            if (this.AfterExecute != null)
                AfterExecute(this, e);
        }

        /// <summary> Occurs when [after execute]. </summary>
        public event AfterSaveHandler AfterExecute;

        #region Args
        public class AfterSaveEventArgs: EventArgs
        {
            /// <summary> Gets the exception. </summary>
            /// <value> The exception. </value>
            public Exception Exception { get; private set; }

            /// <summary> Initializes a new instance of the <see cref="AfterSaveEventArgs" /> class. </summary>
            /// <param name="exception"> The exception. </param>
            public AfterSaveEventArgs(Exception exception)
            {
                this.Exception = exception;
            }
        }
        #endregion Args
        #endregion AfterSave

        #region BeforeSave
        #region Delegates
        public delegate void BeforeSaveHandler(DataResultSaver sender, BeforeSaveEventArgs e);
        #endregion Delegates

        /// <summary> Called when [before save]. </summary>
        /// <param name="e"> </param>
        protected virtual void OnBeforeSave(BeforeSaveEventArgs e)
        {
            if (this.BeforeExecute != null)
                BeforeExecute(this, e);
        }

        /// <summary> Occurs when [before execute]. </summary>
        public event BeforeSaveHandler BeforeExecute;
        #region Args
        public class BeforeSaveEventArgs: EventArgs
        {
            /// <summary> Initializes a new instance of the <see cref="BeforeSaveEventArgs" /> class. </summary>
            public BeforeSaveEventArgs()
            {
            }
        }
        #endregion Args
        #endregion BeforeSave
        #endregion Events
        #endregion Events and Delegates

        #region Methods
        #region Constructors and Destructor

        /// <summary> Initializes a new instance of the <see cref="DataResultSaver" /> class. </summary>
        /// <param name="dataGroup"> The data group. </param>
        /// <param name="package"> The package. </param>
        /// <param name="packageExecutionWasCancelled"> if set to <c>true</c> [package execution was cancelled]. </param>
        public DataResultSaver(DataGroupEx dataGroup, Package package, Boolean packageExecutionWasCancelled)
        {
            this.DataGroup = dataGroup;
            this.Package = package;
            this.PackageExecutionWasCancelled = packageExecutionWasCancelled;
        }

        #endregion Constructors and Destructor

        #region Abstract, Virtual, and Overridden Methods

        /// <summary> Saves this instance. </summary>
        protected abstract void Save();
        /// <summary> Performs the save. </summary>
        /// <param name="state"> The state. </param>
        private void performSave(Object state)
        {
            // Raised before the try block, so an exception thrown by a BeforeExecute handler skips
            // both Save and AfterExecute.
            OnBeforeSave(new BeforeSaveEventArgs());

            Exception exception = null;
            try
            {
                Save();
            }
            catch (Exception ex)
            {
                // The exception is captured and not rethrown, so it reaches callers only through
                // AfterSaveEventArgs.Exception.
                exception = ex;
            }

            // Raised after both success and failure; a null Exception means Save completed.
            OnAfterSave(new AfterSaveEventArgs(exception));
        }
        #endregion

        #endregion Methods
    }
}
