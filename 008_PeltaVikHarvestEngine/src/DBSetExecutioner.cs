using System;
using System.Collections.Generic;
using System.Threading;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Diagnostics;
using PeltaVik.Packages;
using PeltaVik.Packages.Repository;

namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// Class used to execute ALL ScriptExecutioner objects for a specific database.
	/// </summary>
	public class DBSetExecutioner : ExecutionerBase
	{
		public class NextScriptEventArgs : EventArgs
		{
			public PackableSqlScript PackableScript { get; private set; }

			public NextScriptEventArgs(PackableSqlScript script)
			{
				this.PackableScript = script;
			}
		}

		public delegate void NextScriptEventHandler(ExecutionerBase sender, NextScriptEventArgs e);

		/// <summary>
		/// NextScript event.
		/// </summary>
		[field: NonSerialized]
		public event NextScriptEventHandler NextScript;		

		/// <summary>
		/// SQL Server reports a chosen deadlock victim with error number 1205.
		/// </summary>
		private const int DEADLOCK_ERROR_CODE = 1205;

		/// <summary>
		/// Next script in the m_scriptsToExecute that has not been executed.
		/// </summary>
        private volatile int m_executedScriptIndex;

        /// <summary>
        /// The database executioner that is currently running. If this is null
        /// then we have not started a new DatabaseExecutioner yet.
        /// </summary>
        public volatile DatabaseExecutioner m_current;

        /// <summary>
        /// The database executioner that failed with an error
        /// </summary>
        private volatile DatabaseExecutioner m_failed;

		private readonly List<DatabaseExecutioner> m_scriptsToExecute = new List<DatabaseExecutioner>();

		/// <summary>
		/// Gets the object owning the settings (database information).
		/// </summary>
		public MsSqlDatabaseInfo DBInfo { get; }

		private bool RepositoryAutoSaveResultEnabled { get; }

		/// <summary>
		/// Gets the current DatabaseExecutioner that is running, or null if we have not started a new
		/// DatabaseExecutioner yet.
		/// </summary>
		public DatabaseExecutioner Current => this.m_current;

	    private object currentScriptLock = new object();

		public DBSetExecutioner(MsSqlDatabaseInfo dbInfo, bool repositoryAutoSaveResultEnabled)
		{
			this.DBInfo = dbInfo;
			this.m_executedScriptIndex = 0;
			this.RepositoryAutoSaveResultEnabled = repositoryAutoSaveResultEnabled;
		}

	    public override FailedScript GetFailedScript()
	    {
            return m_failed?.GetFailedScript();
	    }

	    public override string ToString()
		{
			return $"DBSetExecutioner '{this.DBInfo}'";
		}

		/// <summary>
		/// This polls every 100 ms until the index passes the last script or cancellation is seen.
		/// The next script starts only after current_AfterExecute clears m_current.
		/// </summary>
		protected override void InternalExecute(object state)
		{			
            this.m_current = null;
            this.m_failed = null;

			// SkipAllScripts sets the index to Count, which ends this loop.
			while (this.m_executedScriptIndex < this.m_scriptsToExecute.Count)
			{
				if (this.Canceling)
				{
                    DatabaseExecutioner dbe = this.m_current;
				    dbe?.Cancel(false, this.IsUser);
				    break;
				}
                
                if (m_current == null)
                {
                    lock (currentScriptLock)
                    {
                        // The check is repeated under the lock because AfterExecute and the skip
                        // methods change m_current and the index on other threads.
                        if (m_current == null && this.m_executedScriptIndex < this.m_scriptsToExecute.Count)
                        {
                            DatabaseExecutioner dbe = this.m_scriptsToExecute[m_executedScriptIndex];
                            this.NextScript?.Invoke(this, new NextScriptEventArgs(dbe.PackableScript));

                            // Skipped scripts still raise NextScript, but they are never started
                            // and get no handlers attached.
                            if (dbe.PackableScript.ExecutionSkipType != ExecutionSkipType.DoNotSkip)
                            {
                                this.m_executedScriptIndex++;
                                continue; // don't start dbe.BeginExecute on this.m_scriptsToExecute[m_executedScriptIndex]                         
                            }
                            m_current = dbe;
                            // Handlers are attached before BeginExecute so that BeforeExecute
                            // cannot fire unobserved.
                            m_current.BeforeExecute += current_BeforeExecute;
                            m_current.AfterExecute += current_AfterExecute;
                            m_current.BeginExecute();
                        }
                    }
                }
                else
                    Thread.Sleep(100);

            }
        }

		public void AddScript(DatabaseExecutioner dbExecutioner)
		{
			this.m_scriptsToExecute.Add(dbExecutioner);
		}

        /// <summary>
        /// Skips over the current script.
        /// </summary>
        public void SkipCurrentScript()
        {
            lock (currentScriptLock)
            {
                this.m_executedScriptIndex++;
            }
        }

        public void SkipAllScripts()
        {
            lock (currentScriptLock)
            {
                this.m_executedScriptIndex = this.m_scriptsToExecute.Count;
            }
        }

        #region Events

		private void current_BeforeExecute(ExecutionerBase sender, BeforeExecuteEventArgs e)
		{
			var dbExecutioner = sender as DatabaseExecutioner;
			if (dbExecutioner != null)
			{
				// Save package details
				var detailID = -1;

                // Repository.RepositoryManager will still check the global application
                // settings, so we can't exclude that, unless the target database is
                // the Repository - in which case we don't want to do this.

                if (dbExecutioner.DeploymentID != null 
                    && this.RepositoryAutoSaveResultEnabled 
                    && PackageSettings.Instance.RepositoryStoreDetails)
				{
					try
					{
						RepositoryManager.SaveDataGroupExPhaseInsert(dbExecutioner.DeploymentID, dbExecutioner.DataSet, dbExecutioner.ScriptDataGroup, ref detailID);
					}
					catch (Exception ex)
					{
						Lawg.Error(ExecutionerBase.Log, ex);
						this.OnProgressSafe("An error occurred during insert of package details: " + Lawg.GetExceptionMessages(ex));
					}
				}
				// This is assigned even when the insert was skipped or failed, so a re-run never
				// reuses an earlier detail id.
				dbExecutioner.DeploymentDetailID = detailID;
			}
		}

		private void current_AfterExecute(ExecutionerBase sender, AfterExecuteEventArgs e)
		{
			var dbExecutioner = sender as DatabaseExecutioner;
			if (dbExecutioner != null)
			{
				// The handlers are detached here because a retried or re-run script is subscribed
				// again when it restarts.
				dbExecutioner.BeforeExecute -= this.current_BeforeExecute;
				dbExecutioner.AfterExecute -= this.current_AfterExecute;

				if (dbExecutioner.DeploymentDetailID > 0)
				{
					try
					{
						RepositoryManager.SaveDataGroupExPhaseEnd(dbExecutioner.DeploymentDetailID, dbExecutioner.DataSet, dbExecutioner.ScriptDataGroup);
					}
					catch (Exception ex)
					{
						Lawg.Error(ExecutionerBase.Log, ex);
						this.OnProgressSafe("An error occurred during update of package details: " + Lawg.GetExceptionMessages(ex));
					}
				}
			}
		    
            DatabaseExecutioner current = null;
		    lock (currentScriptLock)
		    {
		        current = m_current;
		    }
            if (current != null)
			{
                if (current.IsFailed)
				{
					// Automatically attempt to re-enqueue the down-and-dirty
					// transactions as a workaround for a Deadlock. We only do
					// this when the error printed that we tried to run has
					// exactly one error message, and that error is a Deadlock.
					//
					// This will allow for a number of automatic tries as set
					// by settings. User can retry execution of a failed script
					// manually after giving a new try to execute it.
					// Set to 0 to disable automatic retries on deadlock.

                    if (current.RetryCount < ExecutionEngineSettings.Instance.DeadlockRetryCount)
					{
						int numberOfErrors = 0;
						bool shouldTryAgain = false;

						foreach (DataMessageEx message in current.DataSet.Messages)
						{
							if (message.IsError)
							{
								numberOfErrors++;

								if (message.Number == DEADLOCK_ERROR_CODE)
								{
									shouldTryAgain = true;
								}
							}
						}

						// The script is retried only when the sole error is the deadlock. Any
						// other error, even together with a deadlock, counts as a failure.
						if (shouldTryAgain && numberOfErrors == 1)
						{				
                            ++current.RetryCount;

						    var msg = $"Deadlock detected. Script '{current.PackableScript.DisplayName}' restarted. Retry = {current.RetryCount}";
						    Lawg.Info(Log, msg);
						    OnProgress(msg);
						    // This sleep blocks the thread raising AfterExecute for
						    // DeadlockRetryDelay milliseconds.
						    Thread.Sleep(ExecutionEngineSettings.Instance.DeadlockRetryDelay);
						    lock (currentScriptLock)
						    {
						        // The index is left unchanged, so the loop starts the same script
						        // again.
						        this.m_current = null; // so it will be picked up and re-executed
						    }
						    return;
						}
					}

					lock (currentScriptLock)
					{
					    this.m_failed = current;
					}

				    if (ExecutionEngineSettings.Instance.PromptOnErrors)
				    {
				        // With prompting on, the set is cancelled and the index is not advanced,
				        // so the failed script can be run again later with a fresh retry count.
				        this.Cancel(true, false);
                        this.m_failed.RetryCount = 0;
				        lock (currentScriptLock)
				        {
					        this.m_current = null; // so it will be picked up and re-executed
                        }
					    return;
					}
					// With Continue or ContinueAll, control falls through to advance to the next script.
					switch (ExecutionEngineSettings.Instance.CancelExecution)
					{
						case ErrorRecoveryType.Prompt:
						case ErrorRecoveryType.Cancel:
						case ErrorRecoveryType.ContinueNonErroredOnly:
						case ErrorRecoveryType.StopAll:
							this.Cancel(true, false);
							break;
					}
				}

				// Leave the object completely inert! Caller will get progress
				// when control is returned and this object is no longer busy!

				lock (currentScriptLock)
				{
				    // Clearing m_current and advancing the index happen under one lock, so the
				    // loop never sees one change without the other.
				    this.m_current = null;
				    this.m_executedScriptIndex++;
				}
			}
		}

		#endregion
	}
}
