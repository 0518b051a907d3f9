/*
 * Holds the execution engine options as a serializable settings object that is loaded from and
 * named by an XML file, with a single shared instance created on first use. Each public setter
 * stores a value only when it differs from the current one and, for some, passes a range check,
 * then calls OnSettingsChanged; a rejected value is dropped without error and the old value stays.
 * Instance loads the saved file through Settings.Load, falls back to a new object with the field
 * defaults, turns on AutoSaveEnabled and registers it in Settings.Items. CopyFrom copies every
 * visible option through the same setters, so validation and change notification apply to copies
 * too. DBSetExecutioner reads PromptOnErrors, CancelExecution and the two deadlock settings each
 * time a script finishes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using PeltaVik.Configuration;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
    /// <summary>
    /// The XmlSerializerAssembly attribute points XmlSerializer at a pregenerated serializer
    /// assembly by name, so the type's public read/write properties and their DefaultValue
    /// attributes shape what gets written.
    /// </summary>
    [Serializable]
	[SettingsBitmap(typeof(ExecutionEngineSettings))]
    [XmlSerializerAssembly("PeltaVik.Harvest.Engine.XmlSerializers")]
	public class ExecutionEngineSettings : Settings
	{
		/// <summary>
		/// The same name is passed to Settings.Load in CreateInstance and returned from the
		/// FileName override, keeping the loaded file and the file this object reports as its own
		/// identical.
		/// </summary>
		private const string fileName = "ExecutionEngineSettings.xml";

		// Singleton
		[NonSerialized] private static ExecutionEngineSettings instance;
		
		/// <summary>
		/// These overrides give the base Settings class the caption, file name and options
		/// visibility for this group; ShowInOptions is fixed at true.
		/// </summary>
		public override string DisplayName => "Execution Engine";
	    public override string FileName => fileName;
	    public override bool ShowInOptions => true;

        // -----------------------Properies-------------------------

        private bool addContainerColumns = true;
		/// <summary>
		/// Gets or sets whether we should add the server and database filter information to
		/// aggregated data tables.
		/// </summary>
		[Category("Results")]
		[Description("Indicates whether the ContainerServer and ContainerDatabase columns should be added to aggregated data tables.")]
        [DisplayName("Add Container Columns")]
		[DefaultValue(true)]
		public bool AddContainerColumns
		{
			get { return this.addContainerColumns; }
			// Every setter in this class follows this shape: compare first, then assign and
			// notify, so assigning the current value raises no OnSettingsChanged, e.g. CopyFrom
			// from an identical object raises none at all.
			set
			{
				if (value != this.addContainerColumns)
				{
					this.addContainerColumns = value;
					this.OnSettingsChanged();
				}
			}
		}

        /// <summary>
        /// When a script fails and PromptOnErrors is false, DBSetExecutioner cancels itself for
        /// Prompt, Cancel, ContinueNonErroredOnly and StopAll; any other value falls through and
        /// the executioner moves on to the next script.
        /// </summary>
        private ErrorRecoveryType cancelExecution = ErrorRecoveryType.Prompt;
        /// <summary>
        /// Gets or sets whether execution should be cancelled for an erroring database.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates whether the execution should be cancelled on error databases. If 'Prompt On Errors' is enabled, then this setting can be changed during execution.")]
        [DisplayName("Cancel Execution")]
        [DefaultValue(ErrorRecoveryType.Prompt)]
        public ErrorRecoveryType CancelExecution
        {
            get { return this.cancelExecution; }
            set
            {
                if (value != this.cancelExecution)
                {
                    this.cancelExecution = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Not shown in property grids; it maps a bool onto CancelExecution instead of holding its
        /// own state.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true)]
        public bool CancelExecutionOnErroredDatabases
        {
            // The getter returns true whatever CancelExecution holds, e.g. after assigning false
            // CancelExecution is Continue yet this property still reads true; as that equals the
            // DefaultValue, XmlSerializer leaves it out when writing.
            get { return true; }
            // true selects Cancel and false selects Continue; no other ErrorRecoveryType value can
            // be reached through this property.
            set { this.CancelExecution = value ? ErrorRecoveryType.Cancel : ErrorRecoveryType.Continue; }
        }

        /// <summary>
        /// Works together with StalledTimeout, which gives the number of seconds used for the
        /// stalled check.
        /// </summary>
        private bool checkForStalledItems = true;
        /// <summary>
        /// Gets or sets whether the manager should check for stalled items or not.
        /// </summary>
        [Category("Stalled Items")]
        [Description("Indicates whether the Combine should check for and report databases that are taking too long to execute.")]
        [DisplayName("Check For Stalled Items")]
        [DefaultValue(true)]
        public bool CheckForStalledItems
        {
            get { return this.checkForStalledItems; }
            set
            {
                if (value != this.checkForStalledItems)
                {
                    this.checkForStalledItems = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to Prompt, matching MissingFileRecoveryType, so both kinds of bad script ask
        /// the user unless changed.
        /// </summary>
        private BadScriptRecoveryType emptyScriptRecoveryType = BadScriptRecoveryType.Prompt;
        /// <summary>
        /// Gets or sets how the execution engine should recover if it encounters an empty script.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates what action the execution engine should take if it encounters a script that does not contain any actual code.")]
        [DisplayName("Empty Script Recovery")]
        [DefaultValue(BadScriptRecoveryType.Prompt)]
        public BadScriptRecoveryType EmptyScriptRecoveryType
        {
            get { return this.emptyScriptRecoveryType; }
            set
            {
                if (value != this.emptyScriptRecoveryType)
                {
                    this.emptyScriptRecoveryType = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to AlwaysPrompt, the value the DefaultValue attribute also declares; the two
        /// must match or XmlSerializer would skip writing a real non-default value.
        /// </summary>
        private EnvironmentVariablePromptType environmentVariablePromptType = EnvironmentVariablePromptType.AlwaysPrompt;
        /// <summary>
        /// Gets or sets the EnvironmentVariablePromptType.
        /// </summary>
        [Category("Variables")]
        [Description("Indicates when Combine should prompt the user to add/update Environment Variables.")]
        [DisplayName("Prompt for Environment Variables")]
        [DefaultValue(EnvironmentVariablePromptType.AlwaysPrompt)]
        public EnvironmentVariablePromptType EnvironmentVariablePromptType
        {
            get { return this.environmentVariablePromptType; }
            set
            {
                if (value != this.environmentVariablePromptType)
                {
                    this.environmentVariablePromptType = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// When false, variable values fall back to those stored in the Environment rather than
        /// keeping changes made during execution.
        /// </summary>
        private bool maintainEnvironmentVariableChanges = true;
        /// <summary>
        /// Gets or sets whether changes made to Environment Variables (Dynamic Containers) will be maintained
        /// and used during Script execution.
        /// </summary>
        [Category("Variables")]
        [Description("Indicates whether changes made to Environment Variables for Dynamic Containers will be maintained and used for Scripts. If disabled then the Environments Variables will reset to the values stored in the Environment.")]
        [DisplayName("Maintain Environment Variable Changes")]
        [DefaultValue(true)]
        public bool MaintainEnvironmentVariableChanges
        {
            get { return this.maintainEnvironmentVariableChanges; }
            set
            {
                if (value != this.maintainEnvironmentVariableChanges)
                {
                    this.maintainEnvironmentVariableChanges = value;
                    this.OnSettingsChanged();
                }
            }
        }
        
        /// <summary>
        /// Overall cap on connections; the per-server limits below are checked against it when they
        /// are assigned.
        /// </summary>
        private int maximumThreads = 25;
        /// <summary>
        /// Gets or sets the maximum number of threads to execute scripts on (absolute).
        /// </summary>
        [Category("Connections")]
        [Description("Indicates the maximum number of connections that will be used when executing a Package or Script. This value must be greater than 0 and less than or equal to 100.")]
        [DisplayName("Overall Connection Limit")]
        [DefaultValue(25)]
        public int MaximumThreads
        {
            get { return this.maximumThreads; }
            set
            {
                // Values outside 1 to 100 are ignored, e.g. assigning 0 or 150 leaves 25 in place;
                // lowering this later does not change per-server limits already stored above the
                // new cap.
                if (value != this.maximumThreads && value > 0 && value <= 100)
                {
                    this.maximumThreads = value;
                    this.OnSettingsChanged();
                }
            }
        }

        private int maximumThreadsPerServer = 2;
        /// <summary>
        /// Gets or sets the maximum number of threads to execute scripts on for a single server (relative).
        /// </summary>
        [Category("Connections")]
        [Description("Indicates the maximum number of connections to a single Server when executing a Package or Script. This value must be greater than 0 and less than or equal to the Connection Limit.")]
        [DisplayName("Server Connection Limit")]
        [DefaultValue(2)]
        public int MaximumThreadsPerServer
        {
            get { return this.maximumThreadsPerServer; }
            set
            {
                // Accepted only when between 1 and the current MaximumThreads, e.g. with
                // MaximumThreads 25 an assignment of 30 is dropped and the old value of 2 remains.
                if (value != this.maximumThreadsPerServer && value > 0 && value <= this.MaximumThreads)
                {
                    this.maximumThreadsPerServer = value;
                    this.OnSettingsChanged();
                }
            }
        }

        private int maximumThreadsPerServerConnectivity = 10;
        /// <summary>
        /// Gets or sets the maximum number of threads to execute connectivity tests on (relative).
        /// </summary>
        [Category("Connections")]
        [Description("Indicates the maximum number of connections to a single Server when testing database connectivity. This value must be greater than 0 and less than or equal to the Connection Limit.")]
        [DisplayName("Server Connection Limit (Connectivity)")]
        [DefaultValue(10)]
        public int MaximumThreadsPerServerConnectivity
        {
            get { return this.maximumThreadsPerServerConnectivity; }
            set
            {
                // Same bound as MaximumThreadsPerServer, checked against the MaximumThreads value
                // at the moment of assignment.
                if (value != this.maximumThreadsPerServerConnectivity && value > 0 && value <= this.MaximumThreads)
                {
                    this.maximumThreadsPerServerConnectivity = value;
                    this.OnSettingsChanged();
                }
            }
        }
        
        /// <summary>
        /// Defaults to Prompt, the same recovery default as empty scripts.
        /// </summary>
        private BadScriptRecoveryType missingFileRecoveryType = BadScriptRecoveryType.Prompt;
        /// <summary>
        /// Gets or sets how the execution engine should recover if it encounters a script with a missing file.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates what action the execution engine should take if it encounters a script whose associated file cannot be found.")]
        [DisplayName("Missing File Recovery")]
        [DefaultValue(BadScriptRecoveryType.Prompt)]
        public BadScriptRecoveryType MissingFileRecoveryType
        {
            get { return this.missingFileRecoveryType; }
            set
            {
                if (value != this.missingFileRecoveryType)
                {
                    this.missingFileRecoveryType = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Package and script execution each have their own prompt flag; both default to off.
        /// </summary>
        private bool promptBeforeExecutionPackage = false;
        /// <summary>
        /// Gets or sets whether the user should be prompted before executing a package.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates whether Combine should show a prompt before executing a package.")]
        [DisplayName("Prompt Before Execution (Package)")]
        [DefaultValue(false)]
        public bool PromptBeforeExecutionPackage
        {
            get { return this.promptBeforeExecutionPackage; }
            set
            {
                if (value != this.promptBeforeExecutionPackage)
                {
                    this.promptBeforeExecutionPackage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        private bool promptBeforeExecutionScript = false;
        /// <summary>
        /// Gets or sets whether the user should be prompted before executing a script.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates whether Combine should show a prompt before executing a script.")]
        [DisplayName("Prompt Before Execution (Script)")]
        [DefaultValue(false)]
        public bool PromptBeforeExecutionScript
        {
            get { return this.promptBeforeExecutionScript; }
            set
            {
                if (value != this.promptBeforeExecutionScript)
                {
                    this.promptBeforeExecutionScript = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to showing the dialog whenever invalid Containers are found.
        /// </summary>
        private bool promptForInvalidContainers = true;
        /// <summary>
        /// Determines whether invalid Containers should be shown or not.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates whether Combine should display a dialog for Containers that are invalid, if any.")]
        [DisplayName("Prompt For Invalid Containers")]
        [DefaultValue(true)]
        public bool PromptForInvalidContainers
        {
            get { return this.promptForInvalidContainers; }
            set
            {
                if (value != this.promptForInvalidContainers)
                {
                    this.promptForInvalidContainers = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to PromptOnError; PromptForInvalidSystemVariables below writes into this same
        /// field through the setter.
        /// </summary>
        private SystemVariablePromptType systemVariablePromptType = SystemVariablePromptType.PromptOnError;
        /// <summary>
        /// Gets or sets when the user should be prompted for invalid system variables.
        /// </summary>
        [Category("Variables")]
        [Description("Indicates whether Combine should display a dialog for System variables that are invalid, if any.")]
        [DisplayName("Prompt for invalid System Variables")]
        [DefaultValue(SystemVariablePromptType.PromptOnError)]
        public SystemVariablePromptType SystemVariablePromptType
        {
            get { return this.systemVariablePromptType; }
            set
            {
                if (value != this.systemVariablePromptType)
                {
                    this.systemVariablePromptType = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Hidden from property grids; it maps a bool onto SystemVariablePromptType and holds no
        /// state of its own.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true)]
        public bool PromptForInvalidSystemVariables
        {
            // Always reads true, equal to its DefaultValue, so XmlSerializer never writes it,
            // whatever SystemVariablePromptType holds.
            get { return true; }
            // true selects PromptOnError and false selects ContinueOnError; other enum values can
            // only be set through SystemVariablePromptType.
            set { this.SystemVariablePromptType = value ? SystemVariablePromptType.PromptOnError : SystemVariablePromptType.ContinueOnError; }
        }

        private bool promptForMissingContainers = true;
        /// <summary>
        /// Gets or sets whether Containers that have been removed since last execution should be shown or not.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates whether Combine should display a dialog for Scripts that are missing Containers, if any.")]
        [DisplayName("Prompt For Missing Containers")]
        [DefaultValue(true)]
        public bool PromptForMissingContainers
        {
            get { return this.promptForMissingContainers; }
            set
            {
                if (value != this.promptForMissingContainers)
                {
                    this.promptForMissingContainers = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// In DBSetExecutioner a failed script that is not retried for a deadlock, with this true,
        /// cancels the set, resets the failed script's RetryCount to 0 and clears the current
        /// script so it can run again; CancelExecution is read only when this is false.
        /// </summary>
        private bool promptOnErrors = true;
        /// <summary>
        /// Gets or sets whether the execution engine should promplt the user when it encounters a query error.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates whether Combine should pause execution and display a dialog for any errors that occur while executing a Script.")]
        [DisplayName("Prompt On Errors")]
        [DefaultValue(true)]
        public bool PromptOnErrors
        {
            get { return this.promptOnErrors; }
            set
            {
                if (value != this.promptOnErrors)
                {
                    this.promptOnErrors = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// DBSetExecutioner retries a failed script only while its RetryCount is below this value
        /// and its messages hold exactly one error, numbered 1205; starting from 0, a value of 2
        /// allows the first run plus two retries.
        /// </summary>
        private int deadlockRetryCount = 0;
        /// <summary>
        /// Gets or sets how many tries to (re)execute a script 
        /// if deadlock error occurs.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates a number of automatic tries to re-run a script if deadlock error occurs." +
                     "Set to 0 to disable retries on a deadlock.")]
        [DisplayName("Deadlock Retry Count")]
        [DefaultValue(0)]
        public int DeadlockRetryCount
        {
            get { return this.deadlockRetryCount; }
            set
            {
                // Negative values are dropped, so 0 is the lowest setting; with 0 the check
                // RetryCount < 0 never passes for a count starting at 0, which turns retries off.
                if (value != this.deadlockRetryCount && value >= 0)
                {
                    this.deadlockRetryCount = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Passed as milliseconds to Thread.Sleep inside the AfterExecute handler before the failed
        /// script is queued again, so the wait blocks the thread that raised that event.
        /// </summary>
        private int deadlockRetryDelay = 0;
        /// <summary>
        /// Gets or sets how much wait time to apply before 
        /// reattempt to execute a script.
        /// </summary>
        [Category("Execution")]
        [Description("Indicates the delay in milliseconds before retrying a script if deadlock error occurs.")]
        [DisplayName("Deadlock Retry Delay")]
        [DefaultValue(0)]
        public int DeadlockRetryDelay
        {
            get { return this.deadlockRetryDelay; }
            set
            {
                // Rejecting negatives keeps Thread.Sleep from receiving -1, which waits forever,
                // or any other negative number, which throws.
                if (value != this.deadlockRetryDelay && value >= 0)
                {
                    this.deadlockRetryDelay = value;
                    this.OnSettingsChanged();
                }
            }
        }


        /// <summary>
        /// Package and script execution each have their own output-pane flag; both default to
        /// shown.
        /// </summary>
        private bool showOutputDuringExecutionPackage = true;
        /// <summary>
        /// Gets or sets whether the Output window should be shown when executing a Package.
        /// </summary>
        [Category("Output")]
        [Description("Indicates whether the Package Output pane should be shown as a Package is executed.")]
        [DisplayName("Show Output During Execution (Package)")]
        [DefaultValue(true)]
        public bool ShowOutputDuringExecutionPackage
        {
            get { return this.showOutputDuringExecutionPackage; }
            set
            {
                if (value != this.showOutputDuringExecutionPackage)
                {
                    this.showOutputDuringExecutionPackage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        private bool showOutputDuringExecutionScript = true;
        /// <summary>
        /// Gets or sets whether the Output window should be shown when executing a Script.
        /// </summary>
        [Category("Output")]
        [Description("Indicates whether the Output pane should be shown as a Script is executed.")]
        [DisplayName("Show Output During Execution (Script)")]
        [DefaultValue(true)]
        public bool ShowOutputDuringExecutionScript
        {
            get { return this.showOutputDuringExecutionScript; }
            set
            {
                if (value != this.showOutputDuringExecutionScript)
                {
                    this.showOutputDuringExecutionScript = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Seconds before a running database counts as stalled; only used when CheckForStalledItems
        /// is on.
        /// </summary>
        private int stalledTimeout = 60;
        /// <summary>
        /// Gets or sets the number of seconds before considering a database 'stalled'.
        /// 
        /// Value is automatically sanitized to be a multiple of 10.
        /// </summary>
        [Category("Stalled Items")]
        [Description("Indicates the number of seconds a database has to execute a script before being considered stalled.")]
        [DisplayName("Stalled Timeout")]
        [DefaultValue(60)]
        public int StalledTimeout
        {
            get { return this.stalledTimeout; }
            set
            {
                // The input passes through MathEx.Range with bounds 10 and Int32.MaxValue, then
                // MathEx.MultipleOf with 10, and the comparison below uses that result, so an
                // input that normalizes to the stored value raises no change notification.
                int t = MathEx.MultipleOf(MathEx.Range(value, 10, Int32.MaxValue), 10);
                if (t != this.stalledTimeout)
                {
                    this.stalledTimeout = t;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Defaults to showing the warning about inaccurate rows-affected counts.
        /// </summary>
        private bool suppressRowsAffectedWarning = false;
        /// <summary>
        /// Gets or sets whether the warning message about rows affected should be suppressed.
        /// </summary>
        [Category("Results")]
        [Description("Indicates whether the warning message printed about rows affected inaccuracies should be suppressed.")]
        [DisplayName("Suppress Rows Affected Warning")]
        [DefaultValue(false)]
        public bool SuppressRowsAffectedWarning
        {
            get { return this.suppressRowsAffectedWarning; }
            set
            {
                if (value != this.suppressRowsAffectedWarning)
                {
                    this.suppressRowsAffectedWarning = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// Package and script runs each have their own connectivity-test flag; both default to
        /// testing.
        /// </summary>
        private bool testDatabaseConnectivityPackage = true;
        /// <summary>
        /// Gets whether a test connection to the target servers will be made to verify connectivity before
        /// execution.
        /// </summary>
        [Category("Connections")]
        [Description("Determines whether a test connection will be made to the target databases to verify connectivity when executing a Package.")]
        [DisplayName("Test Database Connectivity (Package)")]
        [DefaultValue(true)]
        public bool TestDatabaseConnectivityPackage
        {
            get { return this.testDatabaseConnectivityPackage; }
            set
            {
                if (value != this.testDatabaseConnectivityPackage)
                {
                    this.testDatabaseConnectivityPackage = value;
                    this.OnSettingsChanged();
                }
            }
        }

        private bool testDatabaseConnectivityScript = true;
        /// <summary>
        /// Gets whether a test connection to the target servers will be made to verify connectivity before
        /// execution.
        /// </summary>
        [Category("Connections")]
        [Description("Determines whether a test connection will be made to the target databases to verify connectivity when executing a Script.")]
        [DisplayName("Test Database Connectivity (Script)")]
        [DefaultValue(true)]
        public bool TestDatabaseConnectivityScript
        {
            get { return this.testDatabaseConnectivityScript; }
            set
            {
                if (value != this.testDatabaseConnectivityScript)
                {
                    this.testDatabaseConnectivityScript = value;
                    this.OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// When false, System Variables processing is switched off entirely, which makes the two
        /// System Variable prompt settings irrelevant.
        /// </summary>
        private bool enableSystemVariables = true;
        /// <summary>
        /// Gets or sets whether to enable the system variables.
        /// </summary>
        [Category("Variables")]
        [Description("Enables System Variables handling. If set to FALSE then System Variables processing is competely disabled.")]
        [DisplayName("Enable System Variables")]
        [DefaultValue(true)]
        public bool EnableSystemVariables
        {
            get { return this.enableSystemVariables; }
            set
            {
                if (value != this.enableSystemVariables)
                {
                    this.enableSystemVariables = value;
                    this.OnSettingsChanged();
                }
            }
        }

        // -----------------------Methods-------------------------

		/// <summary>
		/// Gets the singleton instance of the ExecutionEngineSettings object.
		/// </summary>
		public static ExecutionEngineSettings Instance
		{
			// The null check here skips the lock once the instance exists; CreateInstance repeats
			// the check inside its lock, so callers racing on first use all get the object created
			// by whichever entered first.
			get { return (instance ?? CreateInstance()); }
		}

		/// <summary>
        /// Creates a new ExecutionEngineSettings object from the associated XMl file.
        /// </summary>
        /// <returns>The reconstituted ExecutionEngineSettings object if present on disk else a new instance.</returns>
        public static ExecutionEngineSettings CreateInstance()
        {
            // Holds a lock on the Type object while checking, loading and registering the
            // instance, so only one caller runs this block at a time.
            lock (typeof(ExecutionEngineSettings))
            {
				// Marks whether this call produced the instance; a caller that finds one already
				// set skips loading, AutoSaveEnabled and registration.
				bool isNew = false;

                // Load local to directory where we reside!
                if (instance == null)
                {
                    // The as cast turns a missing file or a loaded object of another type into
                    // null, which the next check then handles.
                    instance = Settings.Load(ExecutionEngineSettings.fileName, typeof(ExecutionEngineSettings)) as ExecutionEngineSettings;
					isNew = true;
                }

                if (instance == null)
                {
                    // Fallback when nothing usable was loaded: a fresh object carrying the field
                    // defaults shown above.
                    instance = new ExecutionEngineSettings();
					isNew = true;
				}

				if (isNew && instance != null)
				{
					// AutoSaveEnabled is switched on only after loading or constructing, and the
					// object is added to Settings.Items once per created instance.
					instance.AutoSaveEnabled = true;
					PeltaVik.Configuration.Settings.Items.Add(instance);
				}
			}
            // Returned outside the lock; on later calls Instance returns the field directly
            // without entering this method.
            return instance;
	    }

	    /// <summary>
	    /// A source that is not an ExecutionEngineSettings is ignored and nothing changes.
	    /// </summary>
	    public override void CopyFrom(Settings source)
	    {
	        var src = source as ExecutionEngineSettings;
	        if (src != null)
	        {
                // Each value goes through the public setter, so a value the setter rejects leaves
                // this object's value in place and only changed values raise OnSettingsChanged.
                this.AddContainerColumns = src.AddContainerColumns;
	            this.CancelExecution = src.CancelExecution;
                this.CheckForStalledItems = src.CheckForStalledItems;
                this.EmptyScriptRecoveryType = src.EmptyScriptRecoveryType;
                this.EnvironmentVariablePromptType = src.EnvironmentVariablePromptType;
	            this.MaintainEnvironmentVariableChanges = src.MaintainEnvironmentVariableChanges;
                // MaximumThreads is assigned before the per-server limits because their setters
                // compare against it, e.g. current cap 25 and a source with cap 50 and per-server
                // 40: the cap becomes 50 first, so 40 is then accepted.
                this.MaximumThreads = src.MaximumThreads;
                this.MaximumThreadsPerServer = src.MaximumThreadsPerServer;
                this.MaximumThreadsPerServerConnectivity = src.MaximumThreadsPerServerConnectivity;
                this.MissingFileRecoveryType = src.MissingFileRecoveryType;
	            this.PromptBeforeExecutionPackage = src.PromptBeforeExecutionPackage;
	            this.PromptBeforeExecutionScript = src.PromptBeforeExecutionScript;
	            this.PromptForInvalidContainers = src.PromptForInvalidContainers;
                this.SystemVariablePromptType = src.SystemVariablePromptType;
                this.PromptForMissingContainers = src.PromptForMissingContainers;
	            this.PromptOnErrors = src.PromptOnErrors;
                // Both deadlock values repeat their own non-negative checks here.
                this.DeadlockRetryCount = src.DeadlockRetryCount;
                this.DeadlockRetryDelay = src.DeadlockRetryDelay;
                this.ShowOutputDuringExecutionPackage = src.ShowOutputDuringExecutionPackage;
                this.ShowOutputDuringExecutionScript = src.ShowOutputDuringExecutionScript;
                // The source's timeout is normalized again by the setter, so an already-normalized
                // value comes through unchanged.
                this.StalledTimeout = src.StalledTimeout;
                this.SuppressRowsAffectedWarning = src.SuppressRowsAffectedWarning;
	            this.TestDatabaseConnectivityPackage = src.TestDatabaseConnectivityPackage;
	            this.TestDatabaseConnectivityScript = src.TestDatabaseConnectivityScript;
	            this.EnableSystemVariables = src.EnableSystemVariables;
	        }
	    }
	}
}
