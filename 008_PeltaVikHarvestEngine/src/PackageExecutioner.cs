using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PeltaVik.Collections;
using PeltaVik.Collections.Generic;
using PeltaVik.ConnectionProperties;
using PeltaVik.Containers;
using PeltaVik.Containers.Variables;
using PeltaVik.Data;
using PeltaVik.Data.SqlClient;
using PeltaVik.Diagnostics;
using PeltaVik.Packages;

using Environment = PeltaVik.Containers.Environment;

namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// Runs a package, a folder or a single script against the databases of the containers its
	/// scripts resolve to. Before anything runs it raises the prompts for bad scripts, scripts
	/// without containers, invalid containers, environment variables, invalid system variables,
	/// credentials and databases; a handler that cancels one ends the run before any database is
	/// touched. Each database gets one DBSetExecutioner that runs the scripts in package order, and
	/// the sets run side by side. The results are gathered in DataGroup, one sub group per script.
	/// </summary>
	public class PackageExecutioner : ExecutionerBase
	{
		#region Delegates
		public delegate void PromptForBadScriptsHandler(object sender, PromptForBadScriptsEventArgs e);
		public delegate void PromptForCredentialsHandler(object sender, PromptForCredentialsEventArgs e);
		public delegate void PromptForDatabasesHandler(object sender, PromptForDatabasesEventArgs e);
		public delegate void PromptForEnvironmentVariablesHandler(object sender, PromptForEnvironmentVariablesEventArgs e);
		public delegate void PromptForInvalidContainersHandler(object sender, PromptForInvalidContainersEventArgs e);
		public delegate void PromptForMissingContainersHandler(object sender, PromptForMissingContainersEventArgs e);
		public delegate void PromptOnErrorsHandler(object sender, PromptOnErrorsEventArgs e);
		#endregion

		#region Events
		[field: NonSerialized]
		public event PromptForBadScriptsHandler PromptForBadScripts;
		[field: NonSerialized]
		public event PromptForCredentialsHandler PromptForCredentials;
		[field: NonSerialized]
		public event PromptForDatabasesHandler PromptForDatabases;
		[field: NonSerialized]
		public event PromptForEnvironmentVariablesHandler PromptForEnvironmentVariables;
		[field: NonSerialized]
		public event PromptForInvalidContainersHandler PromptForInvalidContainers;
		[field: NonSerialized]
		public event EventHandler<PromptForInvalidSystemVariablesEventArgs> PromptForInvalidSystemVariables;
		[field: NonSerialized]
		public event PromptForMissingContainersHandler PromptForMissingContainers;
		[field: NonSerialized]
		public event PromptOnErrorsHandler PromptOnErrors;
		#endregion

		#region Fields
		private readonly DatabaseExecutionOptions options;
		private readonly PackageTestConnectivityType testConnectivityType;
		private readonly object setLock = new object();
		private readonly List<DBSetExecutioner> runningSets = new List<DBSetExecutioner>();
		private DBSet dbSet;
		private volatile Dictionary<Guid, PackableSqlScript> plannedScripts;
		private EnvironmentVariableCollection variables;
		#endregion

		#region Properties
		public PackBase PackBase { get; }

		public ExecutionType ExecutionType { get; }

		/// <summary>
		/// The gathered results; null until the scripts have been started.
		/// </summary>
		public DataGroupEx DataGroup { get; private set; }

		/// <summary>
		/// Whether any script was started against a database.
		/// </summary>
		public bool ScriptsDeployed { get; private set; }

		public bool AutoSaveResultEnabled { get; set; }

		public string AutoSaveResultFileName { get; set; }

		public bool RepositoryAutoSaveResultEnabled { get; set; }

		public string DeploymentID { get; private set; }

		public ExecutionInfo ExecutionInfo { get; private set; }

		public MachineInfo MachineInfo { get; private set; }

		public PackageInfo PackageInfo { get; private set; }
		#endregion

		#region Constructors
		public PackageExecutioner(PackBase packBase, ExecutionType executionType, DatabaseExecutionOptions options, PackageTestConnectivityType testConnectivityType)
		{
			this.PackBase = packBase ?? throw new ArgumentNullException(nameof(packBase));
			this.ExecutionType = executionType;
			this.options = options;
			this.testConnectivityType = testConnectivityType;
		}
		#endregion

		#region Overrides
		public override FailedScript GetFailedScript()
		{
			lock (this.setLock)
			{
				foreach (DBSetExecutioner set in this.runningSets)
				{
					FailedScript failed = set.GetFailedScript();
					if (null != failed)
						return failed;
				}
			}
			return null;
		}

		/// <summary>
		/// Cancels every database set that is running.
		/// </summary>
		public override void Cancel(bool isFailed, bool isUser)
		{
			base.Cancel(isFailed, isUser);
			lock (this.setLock)
			{
				foreach (DBSetExecutioner set in this.runningSets)
					set.Cancel(isFailed, isUser);
			}
		}

		/// <summary>
		/// The deployment details are made before BeforeExecute is raised, so its handlers can
		/// write the change-history records.
		/// </summary>
		protected override void OnBeforeExecute(BeforeExecuteEventArgs e)
		{
			this.DataGroup = null;
			this.ScriptsDeployed = false;
			this.DeploymentID = Guid.NewGuid().ToString();
			Environment environment = this.PackBase.EnvironmentResolved;
			this.ExecutionInfo = new ExecutionInfo
			{
				EnvironmentName = null != environment ? environment.Name : string.Empty,
				StartTime = DateTime.Now
			};
			this.MachineInfo = new MachineInfo();
			Package package = this.PackBase as Package;
			this.PackageInfo = null != package ? package.ToPackageInfo() : null;

			base.OnBeforeExecute(e);
		}

		protected override void InternalExecute(object state)
		{
			List<PackableSqlScript> scripts = new List<PackableSqlScript>();
			CollectScripts(this.PackBase, scripts);

			if (!this.CheckBadScripts(scripts) || this.Canceling)
				return;

			List<PackableSqlScript> runnable = this.CheckMissingContainers(scripts);
			List<Container> containers = this.CheckInvalidContainers(runnable);

			if (!this.CheckEnvironmentVariables() || this.Canceling)
				return;
			if (!this.CheckSystemVariables(runnable) || this.Canceling)
				return;
			if (!this.CheckCredentials(containers) || this.Canceling)
				return;

			Dictionary<Guid, List<MsSqlDatabaseInfo>> databases = this.GetDatabases(containers);
			if (null == databases || this.Canceling)
				return;

			this.Run(runnable, databases);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Takes scripts (by key) out of the running plan or puts them back: a script put back
		/// runs on the databases that have not passed it yet, one taken out is skipped there. Only
		/// the scripts this run started with can be changed, and only while it runs.
		/// </summary>
		public void ChangeExecutionPlan(ICollection<Guid> checkedScripts, ICollection<Guid> uncheckedScripts)
		{
			Dictionary<Guid, PackableSqlScript> planned = this.plannedScripts;
			if (null == planned || !this.IsExecuting)
				throw new ApplicationException("The execution plan can only be changed while its scripts are running.");

			foreach (Guid key in checkedScripts.Concat(uncheckedScripts))
			{
				if (!planned.ContainsKey(key))
					throw new ApplicationException("Only the scripts this execution started with can be added to or removed from its plan.");
			}
			foreach (Guid key in checkedScripts)
				planned[key].ExecutionSkipType = ExecutionSkipType.DoNotSkip;
			foreach (Guid key in uncheckedScripts)
				planned[key].ExecutionSkipType = ExecutionSkipType.SkipNotSelected;
		}
		#endregion

		#region Prompts
		/// <summary>
		/// Scripts whose file is missing or which hold no code are handled as the settings say:
		/// Prompt asks the handler (which may cancel), Cancel ends the run, Ignore runs the others.
		/// </summary>
		private bool CheckBadScripts(List<PackableSqlScript> scripts)
		{
			List<PackableSqlScript> badScripts = new List<PackableSqlScript>();
			bool prompt = false;
			foreach (PackableSqlScript script in scripts)
			{
				BadScriptRecoveryType recovery;
				if (ExecutionSkipType.SkipFileMissing == script.ExecutionSkipType)
					recovery = ExecutionEngineSettings.Instance.MissingFileRecoveryType;
				else if (ExecutionSkipType.SkipNoCode == script.ExecutionSkipType)
					recovery = ExecutionEngineSettings.Instance.EmptyScriptRecoveryType;
				else
					continue;

				switch (recovery)
				{
					case BadScriptRecoveryType.Cancel:
						this.OnProgress(string.Format("Execution cancelled: the script '{0}' {1}.", script.DisplayName,
							ExecutionSkipType.SkipFileMissing == script.ExecutionSkipType ? "could not be found" : "does not contain any code"));
						this.Cancel(false, false);
						return false;
					case BadScriptRecoveryType.Prompt:
						prompt = true;
						break;
				}
				badScripts.Add(script);
			}

			if (prompt)
			{
				PromptForBadScriptsEventArgs e = new PromptForBadScriptsEventArgs(badScripts);
				this.PromptForBadScripts?.Invoke(this, e);
				if (e.Cancel)
				{
					this.Cancel(false, false);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the scripts that will run: those not skipped that resolve to a container.
		/// Scripts without a container (or without a save-results container where they save
		/// results) are reported to the handler and left out.
		/// </summary>
		private List<PackableSqlScript> CheckMissingContainers(List<PackableSqlScript> scripts)
		{
			List<PackableSqlScript> runnable = new List<PackableSqlScript>();
			List<PackableSqlScript> missing = new List<PackableSqlScript>();
			List<PackableSqlScript> missingSaveResults = new List<PackableSqlScript>();
			foreach (PackableSqlScript script in scripts)
			{
				if (ExecutionSkipType.DoNotSkip != script.ExecutionSkipType)
					continue;

				if (null == script.ContainerResolved)
					missing.Add(script);
				else
					runnable.Add(script);

				if (script.SaveResultsEnabledResolved && null == script.SaveResultsContainerResolved)
					missingSaveResults.Add(script);
			}

			if ((0 != missing.Count || 0 != missingSaveResults.Count) && ExecutionEngineSettings.Instance.PromptForMissingContainers)
				this.PromptForMissingContainers?.Invoke(this, new PromptForMissingContainersEventArgs(missing, missingSaveResults));

			return runnable;
		}

		/// <summary>
		/// Returns the distinct containers of the scripts. Containers without databases, and
		/// dynamic containers whose reference is missing, are reported to the handler; they add no
		/// database to the run.
		/// </summary>
		private List<Container> CheckInvalidContainers(List<PackableSqlScript> scripts)
		{
			List<Container> containers = new List<Container>();
			List<Container> noDatabases = new List<Container>();
			List<Container> missingReferences = new List<Container>();
			foreach (PackableSqlScript script in scripts)
			{
				Container container = script.ContainerResolved;
				if (containers.Contains(container))
					continue;
				containers.Add(container);

				DynamicContainer dynamic = container as DynamicContainer;
				if (null != dynamic)
				{
					if ("badref" == dynamic.State)
						missingReferences.Add(container);
				}
				else if (0 == container.DatabaseCount)
				{
					noDatabases.Add(container);
				}
			}

			if ((0 != noDatabases.Count || 0 != missingReferences.Count) && ExecutionEngineSettings.Instance.PromptForInvalidContainers)
				this.PromptForInvalidContainers?.Invoke(this, new PromptForInvalidContainersEventArgs(noDatabases, missingReferences));

			return containers;
		}

		/// <summary>
		/// Sorts the variables the scripts and their containers use into good, empty and missing
		/// ones (and the environment's unused ones). AlwaysPrompt asks the handler whenever
		/// variables are used, PromptOnError only when one is missing or empty where empty values
		/// are not allowed, and CancelOnError ends the run in that case without asking.
		/// </summary>
		private bool CheckEnvironmentVariables()
		{
			Set<string> foundVars = new Set<string>(StringComparer.CurrentCultureIgnoreCase);
			Dictionary<ObjectBase, Set<string>> varToObjectMap = new Dictionary<ObjectBase, Set<string>>();
			this.PackBase.FindEnvironmentVariables(foundVars, varToObjectMap, true);

			Environment environment = this.PackBase.EnvironmentResolved;
			EnvironmentVariableCollection variables = null != environment ? environment.Variables : null;
			// The run replaces variables from its own copy, so values a handler supplies apply to
			// this run only.
			this.variables = null != variables ? variables.Clone() : new EnvironmentVariableCollection();

			EnvironmentVariableCollection good = new EnvironmentVariableCollection();
			EnvironmentVariableCollection empty = new EnvironmentVariableCollection();
			EnvironmentVariableCollection missing = new EnvironmentVariableCollection();
			EnvironmentVariableCollection unused = new EnvironmentVariableCollection();
			foreach (string name in foundVars)
			{
				EnvironmentVariable variable = null != variables ? variables.GetItem(name) : null;
				if (null == variable)
					missing.Add(name, string.Empty, string.Empty, true);
				else if (string.IsNullOrEmpty(variable.Value))
					empty.Add(variable.Clone(), true);
				else
					good.Add(variable.Clone(), true);
			}
			if (null != variables)
			{
				foreach (EnvironmentVariable variable in variables)
				{
					if (!foundVars.Contains(variable.Name))
						unused.Add(variable.Clone(), true);
				}
			}

			bool hasErrors = 0 != missing.Count || (0 != empty.Count && !ContainerSettings.Instance.AllowEmptyEnvironmentVariables);
			bool prompt;
			switch (ExecutionEngineSettings.Instance.EnvironmentVariablePromptType)
			{
				case EnvironmentVariablePromptType.AlwaysPrompt:
					prompt = 0 != foundVars.Count;
					break;
				case EnvironmentVariablePromptType.CancelOnError:
					if (hasErrors)
					{
						this.OnProgress("Execution cancelled: one or more Environment variables are missing or empty.");
						this.Cancel(false, false);
						return false;
					}
					prompt = false;
					break;
				default:
					prompt = hasErrors;
					break;
			}

			if (prompt)
			{
				VariableType variableType = this.PackBase is Package ? VariableType.Package : VariableType.Script;
				PromptForEnvironmentVariablesEventArgs e = new PromptForEnvironmentVariablesEventArgs(good, empty, missing, unused, variableType, varToObjectMap);
				this.PromptForEnvironmentVariables?.Invoke(this, e);
				if (e.Cancel)
				{
					this.Cancel(false, false);
					return false;
				}
				if (null != e.GoodVariables && !ReferenceEquals(good, e.GoodVariables))
				{
					foreach (EnvironmentVariable variable in e.GoodVariables)
					{
						EnvironmentVariable existing = this.variables.GetItem(variable.Name);
						if (null != existing)
							existing.Value = variable.Value;
						else
							this.variables.Add(variable.Clone(), true);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Scripts that name system variables which do not exist: PromptOnError asks the handler
		/// and runs only on OK, CancelOnError ends the run, ContinueOnError runs them as they are.
		/// </summary>
		private bool CheckSystemVariables(List<PackableSqlScript> scripts)
		{
			if (!ExecutionEngineSettings.Instance.EnableSystemVariables)
				return true;

			List<PackableSqlScript> invalid = new List<PackableSqlScript>();
			foreach (PackableSqlScript script in scripts)
			{
				if (script.ContainsInvalidSystemVariables())
					invalid.Add(script);
			}
			if (0 == invalid.Count)
				return true;

			switch (ExecutionEngineSettings.Instance.SystemVariablePromptType)
			{
				case SystemVariablePromptType.ContinueOnError:
					return true;
				case SystemVariablePromptType.PromptOnError:
					PromptForInvalidSystemVariablesEventArgs e = new PromptForInvalidSystemVariablesEventArgs(invalid);
					this.PromptForInvalidSystemVariables?.Invoke(this, e);
					if (DialogResult.OK == e.DialogResult)
						return true;
					break;
				default:
					this.OnProgress("Execution cancelled: one or more scripts contain invalid System variables.");
					break;
			}
			this.Cancel(false, false);
			return false;
		}

		/// <summary>
		/// Containers that need credentials are passed to the handler, which returns their
		/// connection properties by container key.
		/// </summary>
		private bool CheckCredentials(List<Container> containers)
		{
			ObjectBaseCollection items = new ObjectBaseCollection();
			foreach (Container container in containers)
			{
				if (container.PromptRequired)
					items.Add(container);
			}
			if (0 == items.Count)
				return true;

			PromptForCredentialsEventArgs e = new PromptForCredentialsEventArgs(items);
			this.PromptForCredentials?.Invoke(this, e);
			if (e.Cancel)
			{
				this.Cancel(false, false);
				return false;
			}

			foreach (ObjectBase item in items)
			{
				SqlConnectionProperties properties;
				if (null != e.ConnectionPropertiesHash && e.ConnectionPropertiesHash.TryGetValue(item.Key, out properties) && null != properties)
				{
					// The container's own properties are used from now on, as Credentials sets them.
					((Container)item).ConnectionProperties = properties;
					((Container)item).UseParentConnectionProperties = false;
				}
			}
			return true;
		}

		/// <summary>
		/// Lists each container's databases, tests them when asked to, and lets the handler drop
		/// databases (or cancel). Returns null when the run was cancelled.
		/// </summary>
		private Dictionary<Guid, List<MsSqlDatabaseInfo>> GetDatabases(List<Container> containers)
		{
			Dictionary<Guid, Container> keyToContainer = new Dictionary<Guid, Container>();
			Dictionary<Guid, List<MsSqlDatabaseInfo>> keyToDatabases = new Dictionary<Guid, List<MsSqlDatabaseInfo>>();
			Dictionary<MsSqlDatabaseInfo, ConnectionInfo> connectionInfos = new Dictionary<MsSqlDatabaseInfo, ConnectionInfo>();
			foreach (Container container in containers)
			{
				List<MsSqlDatabaseInfo> list = new List<MsSqlDatabaseInfo>();
				foreach (ObjectBase item in container.Items)
				{
					MsSqlDatabaseInfo info = item as MsSqlDatabaseInfo;
					if (null != info)
						list.Add(info);
				}
				keyToContainer[container.Key] = container;
				keyToDatabases[container.Key] = list;
			}

			bool test;
			switch (this.testConnectivityType)
			{
				case PackageTestConnectivityType.ForceTest:
					test = true;
					break;
				case PackageTestConnectivityType.SuppressTest:
					test = false;
					break;
				default:
					test = ExecutionType.Script == this.ExecutionType
						? ExecutionEngineSettings.Instance.TestDatabaseConnectivityScript
						: ExecutionEngineSettings.Instance.TestDatabaseConnectivityPackage;
					break;
			}
			if (test)
			{
				foreach (List<MsSqlDatabaseInfo> list in keyToDatabases.Values)
				{
					foreach (MsSqlDatabaseInfo info in list)
					{
						if (this.Canceling)
							return null;
						ConnectionInfo connectionInfo;
						info.Tag = TestConnectivity(info, out connectionInfo);
						connectionInfos[info] = connectionInfo;
					}
				}
			}

			PromptForDatabasesEventArgs e = new PromptForDatabasesEventArgs(keyToContainer, keyToDatabases, connectionInfos);
			this.PromptForDatabases?.Invoke(this, e);
			if (e.Cancel)
			{
				this.Cancel(false, false);
				return null;
			}
			return e.ContainerKeyToDatabasesHash;
		}

		private ConnectivityTestResult TestConnectivity(MsSqlDatabaseInfo info, out ConnectionInfo connectionInfo)
		{
			ConnectivityTestResult result = new ConnectivityTestResult();
			DatabaseExecutioner executioner = new DatabaseExecutioner(ServerLimitCheck.None, null)
			{
				DatabaseInfo = CreateDatabaseInfo(info),
				ExecutionOptions = DatabaseExecutionOptions.TestConnect
			};
			try
			{
				this.OnProgress(string.Format("Testing connectivity to {0}...", info));
				executioner.Connect();
				result.Succeeded = true;
			}
			catch (Exception ex)
			{
				result.Failed = true;
				result.ErrorMessage = Lawg.GetExceptionMessages(ex);
				this.OnProgress(string.Format("Unable to connect to {0}: {1}", info, result.ErrorMessage));
			}
			finally
			{
				connectionInfo = executioner.ConnectionInfo;
				executioner.Disconnect();
			}
			return result;
		}
		#endregion

		#region Run
		/// <summary>
		/// Runs the scripts, database set by database set, and gathers the results in DataGroup.
		/// </summary>
		private void Run(List<PackableSqlScript> scripts, Dictionary<Guid, List<MsSqlDatabaseInfo>> databases)
		{
			DataGroupEx dataGroup = new DataGroupEx
			{
				Name = this.PackBase.Name,
				DeploymentID = this.DeploymentID,
				ExecutionInfo = this.ExecutionInfo,
				MachineInfo = this.MachineInfo,
				PackageInfo = this.PackageInfo,
				IsPackageResults = this.PackBase is Package,
				IsExecutionResults = true
			};
			dataGroup.EnvironmentVariables = this.variables.ToDataTableEx();

			this.dbSet = new DBSet(this.RepositoryAutoSaveResultEnabled);
			List<ScriptListItem> items = new List<ScriptListItem>();
			Dictionary<Guid, PackableSqlScript> planned = new Dictionary<Guid, PackableSqlScript>();
			foreach (PackableSqlScript script in scripts)
			{
				planned[script.Key] = script;
				ScriptDataGroupEx scriptGroup = new ScriptDataGroupEx
				{
					Name = script.RelativePath,
					ScriptName = script.Name,
					ScriptRelativePath = script.RelativePath,
					Text = script.Text,
					OriginalText = script.Text,
					DeploymentID = this.DeploymentID,
					ExecutionInfo = this.ExecutionInfo
				};
				dataGroup.SubGroups.Add(scriptGroup);
				ScriptListItem item = new ScriptListItem(scriptGroup, script);
				items.Add(item);

				Container container = script.ContainerResolved;
				List<MsSqlDatabaseInfo> list;
				if (!databases.TryGetValue(container.Key, out list) || null == list)
					continue;

				foreach (MsSqlDatabaseInfo info in list)
				{
					if (null == info)
						continue;
					DatabaseExecutioner executioner = new DatabaseExecutioner(ServerLimitCheck.TrackAndValidate, null)
					{
						DatabaseInfo = CreateDatabaseInfo(info),
						ScriptText = script.Text,
						StartLine = script.StartLine,
						PackableScript = script,
						AssociatedContainer = container,
						ExecutionOptions = this.options,
						AddFakeColumns = ExecutionEngineSettings.Instance.AddContainerColumns,
						AutoClose = true,
						DeploymentID = this.DeploymentID,
						ScriptDataGroup = scriptGroup
					};
					executioner.PrepareScript += this.executioner_PrepareScript;
					executioner.Progress += this.executioner_Progress;
					executioner.ServerLimitViolation += this.executioner_ServerLimitViolation;
					this.dbSet.AddScript(info, executioner);
					item.AddDatabase(executioner);
				}
			}

			List<DBSetExecutioner> sets = new List<DBSetExecutioner>();
			foreach (ExecutionerBase set in this.dbSet.DatabasesToExecute)
				sets.Add((DBSetExecutioner)set);

			this.plannedScripts = planned;
			List<DBSetExecutioner> toRun = sets;
			while (0 != toRun.Count && !this.Canceling)
			{
				this.RunSets(toRun);
				toRun = this.ResolveFailedSets(sets);
			}

			foreach (ScriptListItem item in items)
				item.Aggregate();
			dataGroup.Aggregate();
			dataGroup.UpdateHasErrors();
			// A run that an error stopped (the server limit, StopAll, a cancel on the errors
			// prompt) counts as having errors even where no database reported one.
			dataGroup.HasErrors = dataGroup.HasErrors || this.IsFailed;
			dataGroup.WasCancelled = this.Canceling;
			this.ExecutionInfo.EndTime = DateTime.Now;
			this.DataGroup = dataGroup;

			this.plannedScripts = null;
			lock (this.setLock)
			{
				this.runningSets.Clear();
			}
		}

		/// <summary>
		/// Starts the sets and waits until every started one has raised AfterExecute. At most
		/// MaximumThreads sets (each holds one connection) run at once, and at most
		/// MaximumThreadsPerServer of them on one server; a set starts as another ends. Once the
		/// run is cancelled, the sets not started yet are left out.
		/// </summary>
		private void RunSets(List<DBSetExecutioner> sets)
		{
			int maximum = Math.Max(1, ExecutionEngineSettings.Instance.MaximumThreads);
			int maximumPerServer = Math.Max(1, ExecutionEngineSettings.Instance.MaximumThreadsPerServer);
			List<DBSetExecutioner> waiting = new List<DBSetExecutioner>(sets);
			Dictionary<string, int> perServer = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			int running = 0;
			object gate = new object();
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				Action startWaiting = delegate
				{
					if (this.Canceling)
						waiting.Clear();
					for (int i = 0; i < waiting.Count && running < maximum;)
					{
						DBSetExecutioner set = waiting[i];
						string server = set.DBInfo.DataSource ?? string.Empty;
						int count;
						perServer.TryGetValue(server, out count);
						if (count >= maximumPerServer)
						{
							i++;
							continue;
						}
						waiting.RemoveAt(i);
						perServer[server] = count + 1;
						running++;
						this.ScriptsDeployed = true;
						set.BeginExecute();
					}
					if (0 == running && 0 == waiting.Count)
						done.Set();
				};
				ExecutionerBase.AfterExecuteHandler handler = delegate(ExecutionerBase sender, AfterExecuteEventArgs e)
				{
					lock (gate)
					{
						perServer[((DBSetExecutioner)sender).DBInfo.DataSource ?? string.Empty]--;
						running--;
						startWaiting();
					}
				};
				lock (this.setLock)
				{
					this.runningSets.Clear();
					this.runningSets.AddRange(sets);
				}
				foreach (DBSetExecutioner set in sets)
					set.AfterExecute += handler;
				lock (gate)
				{
					startWaiting();
				}
				done.WaitOne();
				foreach (DBSetExecutioner set in sets)
					set.AfterExecute -= handler;
			}
		}

		/// <summary>
		/// With PromptOnErrors, failed sets wait for the handler's choice: CancelExecution ends
		/// the run; otherwise each failed script's ResolutionAction decides whether its set runs
		/// the script again (ReRunRetryScript), goes on after it (ReRunSkipScript, Continue) or
		/// stops (CancelDatabase). Without prompting, StopAll cancels the whole run on the first
		/// failure. Returns the sets to run again.
		/// </summary>
		private List<DBSetExecutioner> ResolveFailedSets(List<DBSetExecutioner> sets)
		{
			List<DBSetExecutioner> rerun = new List<DBSetExecutioner>();
			List<DBSetExecutioner> failedSets = new List<DBSetExecutioner>();
			List<FailedScript> failedScripts = new List<FailedScript>();
			foreach (DBSetExecutioner set in sets)
			{
				if (!set.IsFailed)
					continue;
				FailedScript failed = set.GetFailedScript();
				if (null == failed)
					continue;
				failedSets.Add(set);
				failedScripts.Add(failed);
			}
			if (0 == failedSets.Count)
				return rerun;

			if (!ExecutionEngineSettings.Instance.PromptOnErrors)
			{
				if (ErrorRecoveryType.StopAll == ExecutionEngineSettings.Instance.CancelExecution)
					this.Cancel(true, false);
				return rerun;
			}

			PromptOnErrorsEventArgs e = new PromptOnErrorsEventArgs(failedScripts, false,
				"One or more scripts reported errors.", "Script Execution Errors");
			this.PromptOnErrors?.Invoke(this, e);
			if (ErrorRecoveryType.CancelExecution == e.ErrorRecoveryType || ErrorRecoveryType.Cancel == e.ErrorRecoveryType)
			{
				this.Cancel(true, true);
				return rerun;
			}

			for (int i = 0; i < failedSets.Count; i++)
			{
				DBSetExecutioner set = failedSets[i];
				switch (failedScripts[i].ResolutionAction)
				{
					case ResolutionAction.CancelDatabase:
						continue;
					case ResolutionAction.ReRunSkipScript:
					case ResolutionAction.Continue:
						set.SkipCurrentScript();
						break;
				}
				set.ClearCancel();
				rerun.Add(set);
			}
			return rerun;
		}

		/// <summary>
		/// Replaces the environment variables and then the system variables of the script about to
		/// run on one database.
		/// </summary>
		private void executioner_PrepareScript(object sender, PrepareScriptEventArgs e)
		{
			DatabaseExecutioner executioner = (DatabaseExecutioner)sender;
			VariableReplacementResult result = this.variables.ReplaceVariables(e.Script);
			if (null != result)
			{
				if (null != executioner.PackableScript)
					executioner.PackableScript.EnvironmentVariableReplacementResult = result;
				e.Script = result.Text;
			}

			if (ExecutionEngineSettings.Instance.EnableSystemVariables && null != executioner.ConnectionInfo)
			{
				result = SystemVariable.ReplaceVariables(e.Script, executioner.DatabaseInfo, executioner.ConnectionInfo);
				if (null != result)
				{
					e.VariableReplacementResult = result;
					e.Script = result.Text;
				}
			}
		}

		private void executioner_Progress(ExecutionerBase sender, ProgressEventArgs e)
		{
			this.OnProgress(e);
		}

		/// <summary>
		/// A server limit error cancels the whole run; a warning is only passed on.
		/// </summary>
		private void executioner_ServerLimitViolation(ExecutionerBase sender, ServerLimitViolationEventArgs e)
		{
			this.OnServerLimitViolation(e);
			if (e.IsError)
			{
				this.OnProgressSafe("Execution cancelled: " + PeltaVik.Licensing.LicenseManager.ErrorMessage);
				this.Cancel(true, false);
			}
		}
		#endregion

		#region Helpers
		/// <summary>
		/// The scripts below the item, in package order (or the item itself when it is a script).
		/// </summary>
		private static void CollectScripts(PackBase item, List<PackableSqlScript> scripts)
		{
			PackableSqlScript script = item as PackableSqlScript;
			if (null != script)
			{
				scripts.Add(script);
				return;
			}
			foreach (ObjectBase child in item.Items)
			{
				PackBase pack = child as PackBase;
				if (null != pack)
					CollectScripts(pack, scripts);
			}
		}

		/// <summary>
		/// A stand-alone copy of the database entry whose connection properties are the resolved
		/// ones (server, database and the container's or environment's credentials).
		/// </summary>
		private static MsSqlDatabaseInfo CreateDatabaseInfo(MsSqlDatabaseInfo info)
		{
			return new MsSqlDatabaseInfo { ConnectionProperties = info.ResolvedConnectionProperties.Clone() };
		}
		#endregion
	}
}
