/*
 * Runs a package against a named environment using command-line arguments and reports the outcome
 * as a ReturnValue code. The static Run first calls ProcessCmdLine, which validates the arguments
 * and stores them in instance fields. Only when that yields NoError does it call the instance Run.
 * That method finds the environment, loads and clones the package, sets the process-wide engine
 * settings and starts a PackageExecutioner. Execution is asynchronous: Run blocks on
 * executionCompleteEvent until the AfterExecute handler signals it. The engine's prompt events go
 * to handlers that read the option fields and write failure codes into the shared returnValue
 * field, which Run returns after saving results.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Containers.Variables;
using PeltaVik.Data;
using PeltaVik.Harvest.Engine;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Packages.Repository;
using PeltaVik.Stores;

using Environment = PeltaVik.Containers.Environment;
using ErrorRecoveryType = PeltaVik.Harvest.Engine.ErrorRecoveryType;

namespace PeltaVik.Combine.CpaExec
{
	/// <summary>
	/// Provides a single action, "Execute", 
	/// that is run with command-line arguments, if provided.
	/// </summary>
	public class ExecuteCommandLineAction
	{
		/// <summary>
		/// Creates an <see cref="ExecuteCommandLineAction"/> instance. 
		/// Protected so it can't be created externally.
		/// </summary>
		protected ExecuteCommandLineAction() 
		{
		}

		/// <summary>
		/// Runs the action with provided command-line arguments.
		/// </summary>
		/// <param name="cl">Parsed command-line arguments.</param>
		/// <returns>Our return value.</returns>
		public static ReturnValue Run(CommandLineParser cl)
		{
			// Each call gets a fresh instance, so option fields and returnValue never carry over
			// between runs.
			ExecuteCommandLineAction cmdAction = new ExecuteCommandLineAction();

			// Execution is skipped for any non-NoError result, including the help screen, which
			// also returns InvalidCommandLineArguments.
			ReturnValue retVal = cmdAction.ProcessCmdLine(cl);
			if (retVal == ReturnValue.NoError)
				retVal = cmdAction.Run();

			return retVal;
		}

		#region Protected Methods
		/// <summary>
		/// Processes the command-line arguments.
		/// </summary>
		/// <param name="cl">Parsed command-line arguments.</param>
		/// <returns>Our return value.</returns>
		protected ReturnValue ProcessCmdLine(CommandLineParser cl)
		{
			// showUsage and invalid are both turned into InvalidCommandLineArguments at the end.
			// showUsage additionally prints the usage block before returning.
			bool showUsage = false;
			bool invalid = false;

			// no command-line arguments, or help wanted, so show some help
			if (cl.Parameters.Count == 0 || 
				cl.Parameters.ContainsKey("h") || 
				cl.Parameters.ContainsKey("help") || 
				cl.Parameters.ContainsKey("?"))
			{
				showUsage = true;
				// Console output only appears when verbose is set, so it is forced on here so the
				// usage text is actually shown.
				verbose = true;
			}
			else
			{
				// Each option is listed as a short/long pair. Any parsed parameter not in this
				// list is rejected by VerifyArguments.
				string[] args = new string[] { 
					"p", "packagefile", 
					"o", "outputfile",
					"e", "environment",
					"v", "verbose",
					"t", "testconnectivity",
					"d", "deploy",
					"r", "recovery",
					"a", "actualexeplan",
					"w", "overwrite",
					"ie", "ignoreemptyscripts",
					"if", "ignoremissingfiles",
					"ev", "environmentvariable",
					"oa", "outputappend",
					"ch", "changehistory",
					"is", "ignoreinvalidsysvars"
				};

				// verify all arguments are valid
				string invalidArg = cl.VerifyArguments(args);
				if (invalidArg != null)
				{
					invalid = true;
					// The invalid-argument message is forced visible regardless of /verbose. Later
					// validation messages depend on the verbose value read below.
					verbose = true;
					WriteLine(string.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg));
				}
				else
				{
					// Verbose is read before the remaining checks so that their messages obey the
					// user's choice.
					verbose = cl.GetBoolean("verbose", "v", true, false);

					// required arguments
					if (!cl.Parameters.ContainsKey("packagefile") && !cl.Parameters.ContainsKey("p"))
					{
						WriteLine("The \"packagefile\" command-line argument was not specified");
						invalid = true;
					}
					else if (!cl.Parameters.ContainsKey("environment") && !cl.Parameters.ContainsKey("e"))
					{
						WriteLine("The \"environment\" command-line argument was not specified");
						invalid = true;
					}
					else
					{
						// The string options default to empty here. The emptiness checks further
						// down report an explicit but blank /p or /e.
						packageFileName = cl.GetString("packagefile", "p", string.Empty);
						outputFileName = cl.GetString("outputfile", "o", string.Empty).Trim();
						environmentName = cl.GetString("environment", "e", string.Empty);

						// optional
						actualExePlan = cl.GetBoolean("actualexeplan", "a", true, false);
						changeHistory = cl.GetBoolean("changehistory", "ch", true, false);
						// If /d and /r are absent, they fall back to Alive and
						// ContinueNonErroredOnly, matching the starred defaults in the usage text.
						deploy = cl.GetEnum<DeployType>("deploy", "d", DeployType.Alive);
						ignoreEmptyScripts = cl.GetBoolean("ignoreemptyscripts", "ie", true, false);
						ignoreMissingFiles = cl.GetBoolean("ignoremissingfiles", "if", true, false);
						ignoreInvalidSystemVars = cl.GetBoolean("ignoreinvalidsysvars", "is", true, false);
						overwrite = cl.GetBoolean("overwrite", "w", true, false);
						recovery = cl.GetEnum<ErrorRecoveryType>("recovery", "r", ErrorRecoveryType.ContinueNonErroredOnly);
						testConnectivity = cl.GetBoolean("testconnectivity", "t", true);

						// ensure output file name is properly constructed
						if (outputFileName.Length > 0)
						{
							// Only consulted when an output file was given. /oa without /o has no
							// effect.
							AutoSaveResultAppendFormat outputAppendFmt = cl.GetEnum<AutoSaveResultAppendFormat>("outputappend", "oa", AutoSaveResultAppendFormat.None);

							// The ".cre" suffix is added back in every branch below, so the final
							// name always ends in ".cre". For example, "results" with /oa:DateTime
							// becomes "results" + "_" + date digits + "_" + time digits + ".cre".
							outputFileName = PathEx.StripExtension(outputFileName, ".cre");
							// A single timestamp is taken so the date and time parts come from the
							// same instant.
							DateTime now = DateTime.Now;
							switch (outputAppendFmt)
							{
								case AutoSaveResultAppendFormat.DateTime:
									outputFileName += now.ToString(@"_yyyyMMdd_HHmmss") + ".cre";
									break;

								case AutoSaveResultAppendFormat.Date:
									outputFileName += now.ToString(@"_yyyyMMdd") + ".cre";
									break;

								case AutoSaveResultAppendFormat.Time:
									outputFileName += now.ToString(@"_HHmmss") + ".cre";
									break;

								default:
									outputFileName += ".cre";
									break;
							}
						}

						// build variables for external Environment
						bool variablesDuplicated = false;
						// Both flags are only recorded during the loop. They are reported by the
						// semantic checks below, after the file checks.
						bool variablesInvalid = false;

						// Each /ev occurrence is counted, so several variables can be passed by
						// repeating the option.
						int environmentVariablesCount = cl.GetCount("ev", "environmentvariable");
						if (environmentVariablesCount > 0)
						{
							environmentVariables = new EnvironmentVariableCollection();

							for (int i = 0; i < environmentVariablesCount; i++)
							{
								KeyValuePair<string, string> kvp = cl.GetKeyValuePair("ev", "environmentvariable", i);
								// Names are normalised by PrepareName. A name that comes back
								// empty marks the set invalid instead of being added.
								string name = CombineVariable.PrepareName(kvp.Key);
								if (name.Length > 0)
								{
									// A duplicate is still added after being flagged. The run is
									// rejected anyway, because variablesDuplicated fails
									// validation.
									if (environmentVariables.Contains(name))
										variablesDuplicated = true;

									environmentVariables.Add(name, kvp.Value, string.Empty);
								}
								else
									variablesInvalid = true;
							}
						}

						// semantics
						if (packageFileName.Length == 0)
						{
							WriteLine("The \"packagefile\" command-line argument was empty.");
							invalid = true;
						}
						else if (!File.Exists(packageFileName))
						{
							WriteLine(string.Format("The file {0} specified in the \"packagefile\" command-line argument could not be found.",
								packageFileName));
							invalid = true;
						}
						else if (outputFileName.Length > 0 && File.Exists(outputFileName) && !overwrite)
						{
							WriteLine("The file specified in the \"outputfile\" command-line argument already exists and the \"overwrite\" argument was not specified.");
							invalid = true;
						}
						else if (environmentName.Length == 0)
						{
							WriteLine("The \"environment\" command-line argument was empty.");
							invalid = true;
						}
						else if (variablesDuplicated)
						{
							WriteLine("The \"environmentvariable\" command-line arguments have duplicate variable names defined.");
							invalid = true;
						}
						else if (variablesInvalid)
						{
							WriteLine("One or more of the \"environmentvariable\" command-line arguments have a blank name.");
							invalid = true;
						}
						else if (changeHistory && !PackageSettings.Instance.IsRepositoryDefined)
						{
							WriteLine("The \"changehistory\" command-line argument was defined, but the Change History repository is not properly defined.\n" +
								"Please use DataVale Combine to define the Change History repository database and credentials.");
							invalid = true;
						}
					}
				}
			}

			// The usage block is printed only for no arguments or a help switch, and the process
			// then exits with the non-error code InvalidCommandLineArguments (1).
			if (showUsage)
			{
				WriteLine();
				WriteLine(string.Format("{0} (cpaexec)", "DataVale Combine"));
				WriteLine("Copyright © 2001-2019 DataVale Inc. All rights reserved.");
				WriteLine("http://www.datavale.example");
				WriteLine();
				WriteLine("----------------------");
				WriteLine("Command Line Arguments");
				WriteLine("----------------------");
				WriteLine();
				WriteLine("cpaexec.exe /{p | packagefile}:\"Full Path to Package file (in quotes)\"");
				WriteLine("            /{o | outputfile}:\"Full Path to Results file (in quotes)\"");
				WriteLine("            /{e | environment}:\"Environment to execute against (in quotes)\"");
				WriteLine("           [/{a | actualexeplan}]");
				WriteLine("           [/{ch | changehistory}]");
				WriteLine("           [/{ev | environmentvariable}:\"Name=Value (in quotes)\"]");
				WriteLine("           [/{ie | ignoreemptyscripts}]");
				WriteLine("           [/{if | ignoremissingfiles}]");
				WriteLine("           [/{is | ignoreinvalidsysvars}]");
				WriteLine("           [/{oa | outputappend}:{None* | DateTime | Date | Time}]");
				WriteLine("           [/{r | recovery}:{ContinueNonErroredOnly* | StopAll | ContinueAll}]");
				WriteLine("           [/{t | testconnectivity}:{On* | Off}");
				WriteLine("              [/{d | deploy}:{Alive* | CancelIfAnyFailed}]]");
				WriteLine("           ]");
				WriteLine("           [/{v | verbose}]");
				WriteLine("           [/{w | overwrite}]");
				WriteLine();

				return ReturnValue.InvalidCommandLineArguments;
			}

			if (invalid)
			{
				return ReturnValue.InvalidCommandLineArguments;
			}

			return ReturnValue.NoError;
		}

		/// <summary>
		/// Runs the action with command-line arguments.
		/// </summary>
		/// <returns>Our return value.</returns>
		protected ReturnValue Run()
		{
			// create an Environment from user specified name
			Environment env = null;
			try
			{
				ContainerStoreManager storeMgr = ContainerSettings.Instance.StoreManager;
				// With no store manager or no stores, env stays null and the method returns
				// UnableToLocateEnvironment below.
				if (null != storeMgr && storeMgr.Stores.Count > 0)
				{
					// find matching Store
					string name = string.Empty;
					// The environment name is split at the last backslash into store and item. For
					// example, "{Prod}\Sales" gives store "{Prod}", stripped to "Prod", and item
					// "Sales". "\Sales" gives an empty store, which becomes "My Environments".
					string storeName = environmentName;
					int slashPos = environmentName.LastIndexOf('\\');
					if (-1 != slashPos)
					{
						storeName = environmentName.Substring(0, slashPos);
						name = environmentName.Substring(slashPos + 1);
					}
					// The length > 2 test means "{}" itself is kept as a literal store name, not
					// stripped to empty.
					if (storeName.Length == 0)
						storeName = "My Environments";
					else if (storeName.Length > 2 && '{' == storeName[0] && '}' == storeName[storeName.Length - 1])
						storeName = storeName.Substring(1, storeName.Length - 2);

					// load Store, find Environment
					foreach (StoreBase store in storeMgr.Stores)
					{
						// Stores are matched by display name, ignoring case. The loop does not
						// stop at the first match, so among same-named stores the last one holding
						// a matching item wins.
						if (null != store &&
							string.Equals(store.DisplayName, storeName, StringComparison.OrdinalIgnoreCase))
						{
							store.Load();
							StoredEnvironments env2 = store.StoredObjectBase as StoredEnvironments;
							if (null != env2)
							{
								env2.Decrypt(string.Empty);
								foreach (ObjectBase obj in env2.Items)
								{
									// Item names are compared ignoring case. A match that is not
									// an Environment leaves env null.
									if (string.Equals(obj.Name, name, StringComparison.OrdinalIgnoreCase))
									{
										env = obj as Environment;
										break;
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				WriteLine(string.Format("Unable to locate the specified environment: {0}", ex.Message));
				return ReturnValue.UnableToLocateEnvironment;
			}
			if (null == env)
			{
				WriteLine("Unable to locate the specified environment.");
				return ReturnValue.UnableToLocateEnvironment;
			}

			// copy environment so we don't modify in memory Environment tree, also assign to planned Package execution
			env = env.Clone(false, false) as Environment;

			// create Package from Package file / Results file
			Package pkg = null;
			try
			{
				// load Package from file into Package manager
				PackageFileStore packageStore = new PackageFileStore();
				// The package file is loaded through a standalone PackageFileStore registered with
				// its own manager. Only the first item in the file is used as the package.
				packageStore.FileName = packageFileName;
				PackageStoreManager mgr = new PackageStoreManager();
				mgr.Stores.Add(packageStore);
				packageStore.Load();
				packageStore.StoredObjectBase.DescendantsModified = false;
				if (packageStore.StoredObjectBase.Items.Count > 0)
				{
					pkg = packageStore.StoredObjectBase.Items[0] as Package;
				}
			}
			catch (Exception ex)
			{
				WriteLine(string.Format("Unable to open the package for execution: {0}", ex.Message));
				return ReturnValue.UnableToOpenPackage;
			}
			// An empty package file, or a first item that is not a Package, ends up here with
			// UnableToOpenPackage.
			if (null == pkg)
			{
				WriteLine("Unable to open the package for execution.");
				return ReturnValue.UnableToOpenPackage;
			}


			// ensure the Package has the correct environment & execution options
			if (null != environmentVariables)
			{
				try
				{
					// If the environment has no variables, the command-line collection is used as
					// is. Otherwise it is appended, and any exception during the merge maps to
					// UnableToMergeEnvironmentVariables.
					if (null == env.Variables)
						env.Variables = environmentVariables;
					else
						env.Variables.AddRange(environmentVariables);
				}
				catch (Exception ex)
				{
					WriteLine(string.Format("Unable to merge Environment variables from command line into the specified Environment: {0}", ex.Message));
					return ReturnValue.UnableToMergeEnvironmentVariables;
				}
			}
			// The environment is assigned on the loaded package before CloneForExecution.
			// Execution then runs on the returned clone.
			pkg.Environment = env;

			// Set source file name for plans in "actual" mode.
			// This will tell the engine to create exe plan files in the same location as their owning package.
			pkg.PackageFileName = packageFileName;
			pkg = pkg.CloneForExecution();

			// create execution options
			DatabaseExecutionOptions execOptions = DatabaseExecutionOptions.Execute;
			// /a adds TestExecution and ExecutionPlan on top of Execute, so plans are generated as
			// part of the run.
			if (actualExePlan)
				execOptions |= DatabaseExecutionOptions.TestExecution | DatabaseExecutionOptions.ExecutionPlan;

			// create connectivity options
			PackageTestConnectivityType testConnType = PackageTestConnectivityType.ForceTest;
			if (!testConnectivity)
				testConnType = PackageTestConnectivityType.SuppressTest;

			// create executioner, set up execution handlers
			ExecutionEngineSettings.Instance.AutoSaveEnabled = false;
			ExecutionEngineSettings.Instance.EmptyScriptRecoveryType = ignoreEmptyScripts ? BadScriptRecoveryType.Ignore : BadScriptRecoveryType.Prompt;
			ExecutionEngineSettings.Instance.MissingFileRecoveryType = ignoreMissingFiles ? BadScriptRecoveryType.Ignore : BadScriptRecoveryType.Prompt;
			ExecutionEngineSettings.Instance.EnvironmentVariablePromptType = EnvironmentVariablePromptType.AlwaysPrompt;
			ExecutionEngineSettings.Instance.PromptForInvalidContainers = true;
			ExecutionEngineSettings.Instance.SystemVariablePromptType = ignoreInvalidSystemVars ? SystemVariablePromptType.ContinueOnError : SystemVariablePromptType.PromptOnError;
			ExecutionEngineSettings.Instance.PromptForMissingContainers = true;
			ExecutionEngineSettings.Instance.PromptOnErrors = false;
			// The /r value goes straight to the engine's cancellation behaviour.
			ExecutionEngineSettings.Instance.CancelExecution = recovery;

			// connectivity test
			if (changeHistory)
			{
				try
				{
					// This test runs before execution. A failure returns
					// ChangeHistoryFailedConnectivityTest and nothing is executed.
					if (PackageSettings.Instance.IsRepositoryDefined && PackageSettings.Instance.RepositoryTestConnectivity)
					{
						Write("Testing Change History repository connectivity...");
						RepositoryManager.TestConnectivity();
						WriteLine("done");
					}
				}
				catch (Exception ex)
				{
					WriteLine(ex.Message);
					return ReturnValue.ChangeHistoryFailedConnectivityTest;
				}
			}

			// execute
			PackageExecutioner exec = new PackageExecutioner(pkg, ExecutionType.Package, execOptions, testConnType);
			exec.BeforeExecute += new ExecutionerBase.BeforeExecuteHandler(executioner_BeforeExecute);
			exec.AfterExecute	+= new ExecutionerBase.AfterExecuteHandler(executioner_AfterExecute);
			exec.Progress		+= new ExecutionerBase.ProgressHandler(executioner_Progress);
			exec.PromptForBadScripts		+= new PackageExecutioner.PromptForBadScriptsHandler(executioner_PromptForBadScripts);
			exec.PromptForCredentials		+= new PackageExecutioner.PromptForCredentialsHandler(executioner_PromptForCredentials);
			exec.PromptForDatabases			+= new PackageExecutioner.PromptForDatabasesHandler(executioner_PromptForDatabases);
			exec.PromptForEnvironmentVariables += new PackageExecutioner.PromptForEnvironmentVariablesHandler(executioner_PromptForEnvironmentVariables);
			exec.PromptForInvalidContainers	+= new PackageExecutioner.PromptForInvalidContainersHandler(executioner_PromptForInvalidContainers);
			exec.PromptForInvalidSystemVariables += new EventHandler<PromptForInvalidSystemVariablesEventArgs>(executioner_PromptForInvalidSystemVariables);
			exec.PromptForMissingContainers += new PackageExecutioner.PromptForMissingContainersHandler(executioner_PromptForMissingContainers);
			exec.RepositoryAutoSaveResultEnabled = changeHistory && PackageSettings.Instance.IsRepositoryDefined;
			// The event is reset before BeginExecute so that only this run's AfterExecute can
			// release the wait. Until then, Run blocks with no timeout.
			executionCompleteEvent.Reset();
			exec.BeginExecute();
			executionCompleteEvent.WaitOne(Timeout.Infinite, false);

			// Without a DataGroup, no mail is sent and no results are saved. The method returns
			// whatever code the handlers recorded.
			if (null != exec.DataGroup)
			{
				// send mail
				if (MailHelper.ShouldSendPackageNotification(pkg, exec.DataGroup, exec.ScriptsDeployed))
				{
					Write("Sending Package notifications...");
					MailHelper.SendPackageNotification(pkg, exec.DataGroup);
					WriteLine("done");
				}

				// save Data Group
				if (!string.IsNullOrEmpty(outputFileName))
				{
					try
					{
						// With /w, the old file is made writable and deleted before saving.
						// ProcessCmdLine already rejected an existing file when /w was absent.
						if (overwrite && File.Exists(outputFileName))
						{
							// clear read-only bit if it is set
							FileAttributesEx.SetReadOnly(outputFileName, false);
							File.Delete(outputFileName);
						}

						DataResultEx result = new DataResultEx();
						result.Item = exec.DataGroup;
						result.Save(outputFileName);
					}
					catch (Exception ex)
					{
						WriteLine(string.Format("Unable to save the results after execution: {0}", ex.Message));
						returnValue = ReturnValue.UnableToSaveResults;
					}
				}

				// save to repository
				if (changeHistory && PackageSettings.Instance.IsRepositoryDefined)
				{
					try
					{
						RepositoryManager.SavePhaseEnd(exec.DataGroup, PackageSettings.Instance.RepositoryCompressData);
					}
					catch (Exception ex)
					{
						WriteLine(string.Format("Unable to save the results to the Change History repository: {0}", ex.Message));
						returnValue = ReturnValue.UnableToSaveResultsToChangeHistory;
					}
				}

				// An earlier failure code takes precedence. PackageExecutionError is only reported
				// when nothing else went wrong but the results contain errors.
				if (returnValue == ReturnValue.NoError && exec.DataGroup.HasErrors)
					returnValue = ReturnValue.PackageExecutionError;
			}

			return returnValue;
		}

		/// <summary>
		/// All console output goes through these three methods, and nothing is printed unless
		/// verbose is set.
		/// </summary>
		protected void Write(string text)
		{
			if (verbose)
				Console.Write(text);
		}

		protected void WriteLine()
		{
			if (verbose)
				Console.WriteLine();
		}

		protected void WriteLine(string line)
		{
			if (verbose)
				Console.WriteLine(line);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Repository records are inserted before execution starts. On failure, setting e.Cancel
		/// stops the run and the code becomes UnableToSaveResultsToChangeHistory.
		/// </summary>
		private void executioner_BeforeExecute(ExecutionerBase sender, BeforeExecuteEventArgs e)
		{
			if (changeHistory && PackageSettings.Instance.IsRepositoryDefined)
			{
				PackageExecutioner exec = sender as PackageExecutioner;
				if (null != exec)
				{
					try
					{
						RepositoryManager.SavePhaseInsert(
							exec?.DeploymentID, 
							exec?.ExecutionInfo,
							exec?.MachineInfo,
							exec?.PackageInfo, 
							true);
					}
					catch (Exception ex)
					{
						e.Cancel = true;
						WriteLine(string.Format("Unable to create records in the Change History database: {0}", ex.Message));
						returnValue = ReturnValue.UnableToSaveResultsToChangeHistory;
					}
				}
			}
		}

		private void executioner_AfterExecute(ExecutionerBase sender, AfterExecuteEventArgs e)
		{
			// Setting this event releases the WaitOne in Run, and nothing else in this class sets
			// it.
			executionCompleteEvent.Set();
		}

		private void executioner_Progress(ExecutionerBase sender, ProgressEventArgs e)
		{
			WriteLine(e.Message);
		}

		private void executioner_PromptForBadScripts(object sender, PromptForBadScriptsEventArgs e)
		{
			// Scripts are tallied by skip type. A missing file takes precedence over empty code.
			// For example, with 2 missing and 1 empty, /if set and /ie not set, the result is
			// PackageContainsEmptyScripts and the run is cancelled.
			int missingScripts = 0;
			int emptyScripts = 0;
			foreach (PackableSqlScript script in e.Scripts)
			{
				if (ExecutionSkipType.SkipFileMissing == script.ExecutionSkipType)
					missingScripts++;
				else if (ExecutionSkipType.SkipNoCode == script.ExecutionSkipType)
					emptyScripts++;
			}

			if (missingScripts > 0 && !ignoreMissingFiles)
			{
				returnValue = ReturnValue.PackageContainsMissingScripts;
				e.Cancel = true;
			}
			else if (emptyScripts > 0 && !ignoreEmptyScripts)
			{
				returnValue = ReturnValue.PackageContainsEmptyScripts;
				e.Cancel = true;
			}
		}

		private void executioner_PromptForCredentials(object sender, PromptForCredentialsEventArgs e)
		{
			// This handler, like the two container handlers below, records a failure code without
			// setting e.Cancel.
			returnValue = ReturnValue.ContainerMissingCredentials;
		}

		private void executioner_PromptForDatabases(object sender, PromptForDatabasesEventArgs e)
		{
			// With /t:Off the database lists are left untouched.
			if (testConnectivity)
			{
				foreach(KeyValuePair<Guid, List<MsSqlDatabaseInfo>> kvp in e.ContainerKeyToDatabasesHash)
				{
					// The list is walked backwards so that RemoveAt does not shift entries that
					// have not been visited yet.
					for (int i = kvp.Value.Count - 1; i >= 0; i--)
					{
						MsSqlDatabaseInfo info = kvp.Value[i];
						bool remove = false;
						// Null entries are always dropped. Failed databases are dropped under
						// Alive, while CancelIfAnyFailed cancels at the first failure and returns
						// immediately.
						if (null == info)
							remove = true;
						else
						{
							ConnectivityTestResult testResult = info.Tag as ConnectivityTestResult;
							if (null != testResult && testResult.Failed)
							{
								if (DeployType.Alive == deploy)
									remove = true;
								else if (DeployType.CancelIfAnyFailed == deploy)
								{
									e.Cancel = true;
									returnValue = ReturnValue.DatabasesFailedConnectivityTest;
									return;
								}
							}
						}

						if (remove)
							kvp.Value.RemoveAt(i);
					}
				}
			}
		}

		private void executioner_PromptForEnvironmentVariables(object sender, PromptForEnvironmentVariablesEventArgs e)
		{
			// Missing variables always cancel the run. Empty ones only cancel it when the
			// container settings disallow empty environment variables.
			if (e.MissingVariables.Count > 0 || (e.EmptyVariables.Count > 0 && !ContainerSettings.Instance.AllowEmptyEnvironmentVariables))
			{
				returnValue = ReturnValue.MissingEnvironmentVariables;
				e.Cancel = true;
			}
		}

		private void executioner_PromptForInvalidContainers(object sender, PromptForInvalidContainersEventArgs e)
		{
			returnValue = ReturnValue.ContainerInvalidOrMissing;
		}

		private void executioner_PromptForInvalidSystemVariables(object sender, PromptForInvalidSystemVariablesEventArgs e)
		{
			if (ignoreInvalidSystemVars)
			{
				// Answering OK lets execution continue; only an invalid system variables code
				// is reset to NoError, so other earlier failure codes are kept.
				e.DialogResult = DialogResult.OK;
				if (returnValue == ReturnValue.PackageContainsInvalidSystemVariables)
					returnValue = ReturnValue.NoError;
			}
			else
			{
				// The dialog result is left as it is. The code is recorded so the run reports
				// invalid system variables.
				returnValue = ReturnValue.PackageContainsInvalidSystemVariables;
			}
		}

		private void executioner_PromptForMissingContainers(object sender, PromptForMissingContainersEventArgs e)
		{
			returnValue = ReturnValue.ContainerInvalidOrMissing;
		}
		#endregion

		#region Fields
		/// <summary>
		/// Created unsignalled, set by executioner_AfterExecute and waited on by Run.
		/// </summary>
		private readonly ManualResetEvent executionCompleteEvent = new ManualResetEvent(false);
		private bool actualExePlan;
		private bool changeHistory;
		private DeployType deploy;
		private string environmentName;
		private EnvironmentVariableCollection environmentVariables;
		private bool ignoreEmptyScripts;
		private bool ignoreMissingFiles;
		private bool ignoreInvalidSystemVars;
		private string outputFileName;
		private bool overwrite;
		private string packageFileName;
		private ErrorRecoveryType recovery;
		/// <summary>
		/// Starts at NoError and is written by both the event handlers and the post-execution save
		/// steps. The last write wins, and Run returns this value.
		/// </summary>
		private ReturnValue returnValue = ReturnValue.NoError;
		private bool testConnectivity;
		/// <summary>
		/// Set in ProcessCmdLine, forced true for help or an unknown argument, and checked by every
		/// Write/WriteLine.
		/// </summary>
		private bool verbose;
		#endregion

	}
}
