/*
 * Runs the checked part of the open package against a chosen environment and reports the run's
 * progress and results in the main form. ExecutePackage checks settings and the environment, can
 * reload the environment's repository, builds the result file name and decides where results go,
 * then creates the executioner, subscribes its events and starts it with BeginExecute. The
 * executioner's events may arrive off the UI thread, so each handler re-posts itself to the form's
 * thread first. Prompt handlers block the caller until the user answers, so the answers written
 * into the event args are ready when the handler returns. After a run, the chain is: AfterExecute,
 * then an optional asynchronous CRE file save, then an optional repository save, then
 * endPackageExecution, which clears the shared executioner and saver fields. A timer handles
 * periodic autosave of work data.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Microsoft.SqlServer.MessageBox;
using PeltaVik;
using PeltaVik.UI.Editor;
using PeltaVik.Diagnostics;
using PeltaVik.Data;
using PeltaVik.DataResult;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.ExecutionPlan;
using PeltaVik.ExecutionPlan.UI;
using PeltaVik.ObjectBrowser;
using PeltaVik.Packages;
using PeltaVik.Scheduling;
using PeltaVik.Security;
using PeltaVik.ServiceProcess;
using PeltaVik.UI;
using PeltaVik.CYDEBEX;
using PeltaVik.Collections;
using PeltaVik.Snippets;
using PeltaVik.Snippets.UI;
using PeltaVik.ServiceProcess.UI;
using PeltaVik.IO;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages.Repository;
using PeltaVik.Stores;
using PeltaVik.Combine.Autosave;
using log4net;
using ErrorRecoveryType = PeltaVik.Harvest.Engine.ErrorRecoveryType;

namespace PeltaVik.Combine {
    public partial class MainForm: BaseForm {

        /// <summary>
        /// Each early return below abandons the run before any executioner is created, so a
        /// declined dialog or failed check leaves the previous executioner field untouched.
        /// </summary>
        private void ExecutePackage(DatabaseExecutionOptions options) {
            // Clear any left over status
            UpdateMainStatusPanel(false, "Ready");

            // The explorer is shown first because the package to run is later read from its
            // checked items through PackageExplorer.PackageCheckedOnly.
            if (PackageSettings.Instance.ShowPackageExplorerBeforeExecution) {
                ShowPackageExplorer(true);
            }

            // Nothing is saved when the setting is No. Otherwise the argument says whether
            // the package itself is saved along with the documents. A failed or declined save
            // stops the execution.
            if (SavePackageBeforeExecutionType.No != PackageSettings.Instance.SavePackageBeforeExecutionType &&
                !SavePackageAndDocuments(SavePackageBeforeExecutionType.Yes == PackageSettings.Instance.SavePackageBeforeExecutionType)) {
                return;
            }

            // Verify that there are environments defined
            if (ContainerSettings.Instance.StoreManager == null || !ContainerSettings.Instance.StoreManager.ContainsEnvironments()) {
                MessageBox.Show(this, "The Package cannot be executed because there are no environments defined.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Determine the working environment.
            PeltaVik.Containers.Environment environment = null;
            // With UseActiveEnvironmentForExecution the active environment is used without asking;
            // otherwise the user picks one, and cancelling that dialog ends the run quietly with
            // no error message.
            if (ContainerSettings.Instance.UseActiveEnvironmentForExecution) {
                // Get the environment associated with the active environment
                environment = ContainerSettings.Instance.ActiveEnvironment;
                if (environment == null) {
                    MessageBox.Show(this, "The Package cannot be executed because there is no active environment.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            } else {
                // Prompt the user for the target environment
                SelectEnvironmentDialog selectEnvironmentDialog = new SelectEnvironmentDialog();
                if (DialogResult.OK != selectEnvironmentDialog.ShowDialog(this)) {
                    return;
                }
                environment = selectEnvironmentDialog.SelectedEnvironment;
                if (environment == null) {
                    MessageBox.Show(this, "The Package cannot be executed because the selected environment cannot be found.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The confirmation names the chosen environment, and only an explicit No stops the
            // run.
            if (ExecutionEngineSettings.Instance.PromptBeforeExecutionPackage) {
                string message = String.Format("The Package will be executed against the '{0}' environment. Would you like to continue?", environment.Name);
                DialogResult result = MessageBox.Show(this, message, "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.No == result) {
                    return;
                }
            }

            // Reload State repository
            StoredRepositoryEnvironments storedRepositoryEnvironments = environment.FindAncestor<StoredRepositoryEnvironments>(true);
            // A reload happens only when the environment lives under a stored repository and the
            // reload setting is on; an environment outside a repository skips this block entirely.
            if (storedRepositoryEnvironments != null && ContainerSettings.Instance.ReloadRepositoriesBeforeExecutionPackage) {
                StoreBase store = storedRepositoryEnvironments.Store;
                if (store != null) {
                    Cursor.Current = Cursors.WaitCursor;
                    string message = String.Format("Reloading {0} repository...", store.DisplayName);
                    UpdateMainStatusPanel(false, message);
                    try {
                        // The environment's path relative to the repository root is taken before
                        // the reload, because afterwards the same environment must be looked up
                        // again by that path in the reloaded store.
                        string path = ObjectBase.GetRelativePath(environment, storedRepositoryEnvironments);

                        // When ReloadStore returns false the run is abandoned; the finally block
                        // still resets the status text and the cursor.
                        if (!ReloadStore(store)) {
                            return;
                        }

                        // Get back the environment associated with the active environment from the new store.
                        environment = store.StoredObjectBase.GetItem(path) as PeltaVik.Containers.Environment;
                        // The environment may no longer exist in the reloaded repository, so a
                        // failed lookup by path stops the run rather than using the stale object.
                        if (environment == null) {
                            MessageBox.Show(this, "The Package cannot be executed because the environment cannot be found after reloading the repository.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    } finally {
                        UpdateMainStatusPanel(false, "Ready");
                        Cursor.Current = Cursors.Default;
                    }
                } else {
                    // Reached when the environment has a repository ancestor but that ancestor has
                    // no store, so there is nothing to reload.
                    MessageBox.Show(this, "The Package cannot be executed because the environment is not properly associated with the repository and cannot be reloaded.", "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }


            Package package = null;
            try {
                package = PackageExplorer.PackageCheckedOnly;
            } catch (Exception e) {
                // Building the checked-only package can throw; the error is reported and logged
                // and nothing is executed.
                Lawg.StdExceptionProcessing("Combine was unable to prepare the package for execution.", this, log, e);
                return;
            }

            // A second run is refused while one is still executing, and a null package (nothing to
            // run) also ends here silently.
            if ((executioner != null && executioner.IsExecuting) || package == null) {
                return;
            }

            package.Environment = environment.Clone(false, false) as PeltaVik.Containers.Environment;
            // An empty default result folder falls back to the package's own folder.
            string folder = PackageSettings.Instance.AutoSaveResultDefaultPath;
            if (String.IsNullOrEmpty(folder)) {
                folder = package.FolderName;
            }
            string baseFileName = Path.GetFileNameWithoutExtension(package.PackageFileName);
            string file = Path.Combine(folder, baseFileName);
            // The suffix comes from the append-format setting: a package file named Release.xyz
            // gives Release_yyyyMMdd_HHmmss.cre for DateTime, Release_yyyyMMdd.cre for Date,
            // Release_HHmmss.cre for Time, and Release.cre for any other value.
            switch (PackageSettings.Instance.AutoSaveResultAppendFormat) {
                case AutoSaveResultAppendFormat.DateTime:
                    file = file + DateTime.Now.ToString("_yyyyMMdd_HHmmss") + ".cre";
                    break;
                case AutoSaveResultAppendFormat.Date:
                    file = file + DateTime.Now.ToString("_yyyyMMdd") + ".cre";
                    break;
                case AutoSaveResultAppendFormat.Time:
                    file = file + DateTime.Now.ToString("_HHmmss") + ".cre";
                    break;
                default:
                    file = file + ".cre";
                    break;
            }

            // Determine whether the repository is available.
            bool isRepositoryAvailable = false;
            // Saving to the Change History repository is considered only when a repository is
            // defined and the options include the Execute flag; otherwise repository saving stays
            // off whatever its setting says.
            if (PackageSettings.Instance.IsRepositoryDefined && (options & DatabaseExecutionOptions.Execute) != 0) {
                isRepositoryAvailable = true;
            }

            bool saveToCRE = false;
            bool saveToChangeHistory = false;
            
            // Prompt the user whether to save the results
            if (AutoSaveResultEnabled.Prompt == PackageSettings.Instance.AutoSaveResultEnabled || 
                (isRepositoryAvailable && (AutoSaveResultEnabled.Prompt == PackageSettings.Instance.RepositoryAutoSaveResultEnabled))) {
                // The dialog is told whether the repository is available and is preloaded with the
                // computed CRE path; Cancel abandons the run.
                using (AutoSaveResultsDialog dialog = new AutoSaveResultsDialog(isRepositoryAvailable)) {
                    dialog.CREFile = file;
                    if (DialogResult.Cancel == dialog.ShowDialog(this)) {
                        return;
                    }
                    saveToCRE = dialog.SaveToCRE;
                    saveToChangeHistory = dialog.SaveToChangeHistory;
                }
            } else {
                // The user does not need be prompted to save the results to a CRE
                if (AutoSaveResultEnabled.True == PackageSettings.Instance.AutoSaveResultEnabled) {
                    saveToCRE = true;
                }
                // The user does not need be prompted to save the results to the repository
                if (isRepositoryAvailable && (AutoSaveResultEnabled.True == PackageSettings.Instance.RepositoryAutoSaveResultEnabled)) {
                    saveToChangeHistory = true;
                }
            }

            // Ensure repository connectivity
            try {
                // The connectivity test runs only when results will go to Change History and the
                // test setting is on, so an unreachable database is caught before any script
                // executes.
                if (saveToChangeHistory && PackageSettings.Instance.IsRepositoryDefined &&
                    PackageSettings.Instance.RepositoryTestConnectivity) {
                    try {
                        Cursor.Current = Cursors.WaitCursor;
                        UpdateMainStatusPanel(false, "Testing Change History repository connectivity....");
                        RepositoryManager.TestConnectivity();
                    } finally {
                        UpdateMainStatusPanel(false, "Ready");
                        Cursor.Current = Cursors.Default;
                    }
                }
            } catch (Exception e) {
                Lawg.Error(log, e);
                // The failure is logged, wrapped with an explanatory message and shown in an
                // ExceptionMessageBox, and the run does not start.
                ApplicationException ex =
                    new ApplicationException("Combine is configured to test connectivity to the Change History repoistory DB, but the database cannot be reached. Please check your Change History settings.", e);
                ExceptionMessageBox msg = new ExceptionMessageBox(ex);
                msg.Caption = "Combine";
                msg.Show(this);
                return;
            }

            // Clear any left over output
            outputControl.SetCategory("Package Execution", true);

            // Show the output
            if (ExecutionEngineSettings.Instance.ShowOutputDuringExecutionPackage) {
                ShowPackageOutput(false);
            }

            // Clear any left over status
            UpdateMainStatusPanel(false, "Executing package");

            // Create the executioner
            executioner = new PackageExecutioner(package, ExecutionType.Package, options, PackageTestConnectivityType.SuppressTest);
            // Every handler below must be subscribed before BeginExecute, because the executioner
            // can raise BeforeExecute and prompts as soon as it starts.
            executioner.BeforeExecute += new ExecutionerBase.BeforeExecuteHandler(executioner_BeforeExecute);
            executioner.AfterExecute += new ExecutionerBase.AfterExecuteHandler(executioner_AfterExecute);
            executioner.Progress += new ExecutionerBase.ProgressHandler(executioner_Progress);
            executioner.PromptForBadScripts += new PackageExecutioner.PromptForBadScriptsHandler(executioner_PromptForBadScripts);
            executioner.PromptForCredentials += new PackageExecutioner.PromptForCredentialsHandler(executioner_PromptForCredentials);
            executioner.PromptForDatabases += new PackageExecutioner.PromptForDatabasesHandler(executioner_PromptForDatabases);
            executioner.PromptForEnvironmentVariables += new PackageExecutioner.PromptForEnvironmentVariablesHandler(executioner_PromptForEnvironmentVariables);
            executioner.PromptForInvalidContainers += new PackageExecutioner.PromptForInvalidContainersHandler(executioner_PromptForInvalidContainers);
            executioner.PromptForInvalidSystemVariables += new EventHandler<PromptForInvalidSystemVariablesEventArgs>(executioner_PromptForInvalidSystemVariables);
            executioner.PromptForMissingContainers += new PackageExecutioner.PromptForMissingContainersHandler(executioner_PromptForMissingContainers);
            executioner.PromptOnErrors += new PackageExecutioner.PromptOnErrorsHandler(executioner_PromptOnErrors);
            executioner.ServerLimitViolation += new ExecutionerBase.ServerLimitViolationHandler(executioner_ServerLimitViolation);

            // These flags and the file name are stored on the executioner and read back after the
            // run by savePackageResultsToFile and savePackageResultsToRepository.
            executioner.AutoSaveResultEnabled = saveToCRE;
            executioner.AutoSaveResultFileName = file;
            
            executioner.RepositoryAutoSaveResultEnabled = saveToChangeHistory;

            // The status list is filled from the executioner before execution starts.
            ExecutionStatus.PopulateListView(executioner);
            executioner.BeginExecute();
        }


        #region Executioner Events

        /// <summary>
        /// Progress is fire-and-forget: BeginInvoke queues the message on the UI thread without
        /// waiting, so the executing thread is never held up by the output window.
        /// </summary>
        private void executioner_Progress(ExecutionerBase sender, ProgressEventArgs e) {
            // A message arriving while the form is closing is dropped instead of touching disposed
            // controls.
            if (IsDisposed || Disposing) {
                return;
            }
            if (InvokeRequired) {
                try {
                    // We know executioner should be non null because this asynch call only implies that the package is
                    // actually executing.
                    BeginInvoke(new executioner_ProgressDelegate(executioner_Progress), new object[] { sender, e });
                } catch (ObjectDisposedException) {
                    // Ignore, we know why this is happening and don't care about
                    // a missed call to Invoke.
                } catch (InvalidAsynchronousStateException) {
                    // Ignore, see above
                }
            } else {
                // Each line is stamped with the current time in LogDateTimeFormat and written to
                // the Package Execution category.
                outputControl.AppendMessageLine("Package Execution", DateTime.Now.ToString(LogDateTimeFormat) + " " + e.Message);

                // Show the output
                if (ExecutionEngineSettings.Instance.ShowOutputDuringExecutionPackage) {
                    ShowPackageOutput(false);
                }
            }
        }

        /// <summary>
        /// BeginInvoke followed by EndInvoke blocks the calling thread until the handler has run on
        /// the UI thread, so e.Cancel is set before the executioner reads it; the other prompt
        /// handlers use the same pattern.
        /// </summary>
        private void executioner_PromptForBadScripts(object sender, PromptForBadScriptsEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptForBadScriptsDelegate(executioner_PromptForBadScripts), new[] { sender, e });
                EndInvoke(result);
                return;
            }
            BadScriptsDialog d = new BadScriptsDialog(e.Scripts);
            // Anything other than OK, including closing the dialog, cancels the run.
            if (DialogResult.OK != d.ShowDialog(this)) {
                e.Cancel = true;
            }
        }

        private void executioner_PromptForCredentials(object sender, PromptForCredentialsEventArgs e) {
            if (InvokeRequired) {
                EndInvoke(BeginInvoke(new executioner_PromptForCredentialsDelegate(executioner_PromptForCredentials), new object[] { sender, e }));
                return;
            }

            MultipleCredentialsDialog dialog = new MultipleCredentialsDialog(e.Items);
            // Only on OK are the entered connection properties handed back; any other result
            // cancels the run.
            if (DialogResult.OK == dialog.ShowDialog(this)) {
                e.ConnectionPropertiesHash = dialog.ConnectionPropertiesHash;
            } else {
                e.Cancel = true;
            }
        }

        private void executioner_PromptForDatabases(object sender, PromptForDatabasesEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptForDatabasesDelegate(executioner_PromptForDatabases), new[] { sender, e });
                EndInvoke(result);
                return;
            }

            SelectDatabasesDialog dbDialog = new SelectDatabasesDialog(e.ContainerKeyToContainerHash, e.ContainerKeyToDatabasesHash, e.ConnectionInfoHash);
            // On OK the user's database choices replace the container-to-databases map in the
            // event args, otherwise the run is cancelled.
            if (DialogResult.OK == dbDialog.ShowDialog(this)) {
                e.ContainerKeyToDatabasesHash = dbDialog.ContainerKeyToDatabasesHash;
            } else {
                e.Cancel = true;
            }
        }

        private void executioner_PromptForEnvironmentVariables(object sender, PromptForEnvironmentVariablesEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptForEnvironmentVariablesDelegate(executioner_PromptForEnvironmentVariables), new[] { sender, e });
                EndInvoke(result);
                return;
            }

            UpdateEnvironmentVariablesDialog envVarDialog = new UpdateEnvironmentVariablesDialog(e.GoodVariables, e.EmptyVariables, e.MissingVariables, e.VariableType, e.VarToObjectMap);
            // Only the good variables are copied back from the dialog; any result other than OK
            // cancels the run.
            if (DialogResult.OK == envVarDialog.ShowDialog(this)) {
                e.GoodVariables = envVarDialog.GoodVariables;
            } else {
                e.Cancel = true;
            }
        }

        private void executioner_PromptForInvalidContainers(object sender, PromptForInvalidContainersEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptForInvalidContainersDelegate(executioner_PromptForInvalidContainers), new[] { sender, e });
                EndInvoke(result);
                return;
            }

            // The dialog only lists containers without databases or with missing references; its
            // result is not passed back and nothing is cancelled here.
            InvalidContainersDialog dlg = new InvalidContainersDialog(e.ContainersWithNoDatabases, e.ContainersWithMissingReferences);
            dlg.ShowDialog(this);
        }

        private void executioner_PromptForInvalidSystemVariables(object sender, PromptForInvalidSystemVariablesEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptForInvalidSystemVariablesDelegate(executioner_PromptForInvalidSystemVariables), new object[] { sender, e });
                EndInvoke(result);
                return;
            }
            // The dialog result is copied to e.DialogResult unchanged, so the executioner decides
            // what each button means.
            e.DialogResult = new InvalidSystemVariablesDialog(e.Scripts).ShowDialog(this);
        }

        private void executioner_PromptForMissingContainers(object sender, PromptForMissingContainersEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptForMissingContainersDelegate(executioner_PromptForMissingContainers), new[] { sender, e });
                EndInvoke(result);
                return;
            }

            // This dialog is informational only: its result is ignored and the run is not
            // cancelled from here.
            MissingContainersDialog missingDialog = new MissingContainersDialog(e.ScriptsMissingContainer, e.ScriptsMissingSaveResultsContainer);
            missingDialog.ShowDialog(this);
        }

        /// <summary>
        /// Invoke is synchronous, so an e.Cancel set here is in place before the executioner
        /// continues.
        /// </summary>
        private void executioner_BeforeExecute(ExecutionerBase sender, BeforeExecuteEventArgs e) {
            if (InvokeRequired) {
                Invoke(new executioner_BeforeExecuteDelegate(executioner_BeforeExecute), new object[] { sender, e });
                return;
            }

            // The insert phase of the Change History save runs before execution; if it fails the
            // error is reported and the whole run is cancelled through e.Cancel.
            if (executioner.RepositoryAutoSaveResultEnabled) {
                try {
                    RepositoryManager.SavePhaseInsert(executioner?.DeploymentID, executioner?.ExecutionInfo, executioner?.MachineInfo, executioner?.PackageInfo, false);
                } catch (Exception e2) {
                    Lawg.StdExceptionProcessing("Combine was unable to save the results to the Change History repository. Please check your Change History settings.\n\nYou can manually save the results to the repository from Package Results or by opening the CRE output file.", this, log, e2);
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Invoke keeps the save chain on the UI thread; the executioner's package and results are
        /// taken while the field is still set.
        /// </summary>
        private void executioner_AfterExecute(ExecutionerBase sender, AfterExecuteEventArgs e) {
            if (InvokeRequired) {
                Invoke(new executioner_AfterExecuteDelegate(executioner_AfterExecute), new object[] { sender, e });
                return;
            }

            // Save the results to file if needed.
            Package package = null;
            DataGroupEx dataGroup = null;
            if (executioner != null) {
                package = executioner.PackBase as Package;
                dataGroup = executioner.DataGroup;
            }

            // The cancelled flag travels with the data through every later step of the save chain.
            savePackageResultsToFile(package, dataGroup, e.Cancelled);
        }

        /// <summary>
        /// Decides whether a CRE file is written; either way the chain ends by reaching
        /// savePackageResultsToRepository, directly or through the file saver's AfterExecute.
        /// </summary>
        private void savePackageResultsToFile(Package package, DataGroupEx dataGroup, bool packageExecutionWasCancelled) {
            if (dataGroup != null && executioner != null) {
                bool saveToCRE = executioner.AutoSaveResultEnabled;
                // Unless saving on cancel is allowed, a CRE file is written only when scripts were
                // actually deployed.
                if (!PackageSettings.Instance.AutoSaveResultSaveOnCancel && !executioner.ScriptsDeployed) {
                    saveToCRE = false;
                }
                if (saveToCRE) {
                    string file = executioner.AutoSaveResultFileName;
                    // The flag is reset and set again by the file checks: a new file is always
                    // written, an existing one only when overwriting is allowed.
                    saveToCRE = false;
                    if (!File.Exists(file)) {
                        saveToCRE = true;
                    } else if (PackageSettings.Instance.AutoSaveResultOverwriteExistingFile) {
                        saveToCRE = true;
                        // The read-only attribute is cleared first so the existing file can be
                        // overwritten.
                        FileAttributesEx.SetReadOnly(file, false);
                    }
                    if (saveToCRE) {
                        dataResultFileSaver = new DataResultFileSaver(file, dataGroup, package, packageExecutionWasCancelled);
                        dataResultFileSaver.BeforeExecute += new DataResultSaver.BeforeSaveHandler(dataResultFileSaver_BeforeExecute);
                        dataResultFileSaver.AfterExecute += new DataResultSaver.AfterSaveHandler(dataResultFileSaver_AfterExecute);
                        dataResultFileSaver.StartSave();
                        // Returning here is needed because the file saver's AfterExecute continues
                        // to the repository step; falling through would start it twice.
                        return;
                    }
                }
            }
            savePackageResultsToRepository(package, dataGroup, packageExecutionWasCancelled);
        }

        /// <summary>
        /// Runs on the UI thread; UIManager.Instance.Update is called before the status and output
        /// show the saving message.
        /// </summary>
        private void dataResultFileSaver_BeforeExecute(DataResultSaver sender, DataResultSaver.BeforeSaveEventArgs e) {
            if (InvokeRequired) {
                Invoke(new dataResultFileSaver_BeforeExecuteDelegate(dataResultFileSaver_BeforeExecute), new object[] { sender, e });
                return;
            }

            UIManager.Instance.Update();
            string message = "Saving package results to file...";
            UpdateMainStatusPanel(false, message);
            outputControl.AppendMessageLine("Package Execution", DateTime.Now.ToString(LogDateTimeFormat) + " " + message);
        }

        private void dataResultFileSaver_AfterExecute(DataResultSaver sender, DataResultSaver.AfterSaveEventArgs e) {
            if (InvokeRequired) {
                Invoke(new dataResultFileSaver_AfterExecuteDelegate(dataResultFileSaver_AfterExecute), new object[] { sender, e });
                return;
            }

            // A failed file save is reported but does not stop the chain, so repository saving and
            // end-of-run handling still happen.
            if (e.Exception != null) {
                Lawg.StdExceptionProcessing("Combine was unable to save the results.", this, log, e.Exception);
            } else {
                outputControl.AppendMessageLine("Package Execution", DateTime.Now.ToString(LogDateTimeFormat) + " Package results saved to file");
            }

            // The package, data and cancelled flag are read from the saver, which carries them
            // across the asynchronous save.
            savePackageResultsToRepository(sender.Package, sender.DataGroup, sender.PackageExecutionWasCancelled);
        }


        /// <summary>
        /// Reads the repository flag from the executioner, so it relies on the executioner field
        /// still being set at this point in the chain.
        /// </summary>
        private void savePackageResultsToRepository(Package package, DataGroupEx dataGroup, bool packageExecutionWasCancelled) {
            if (executioner.RepositoryAutoSaveResultEnabled) {
                // The repository saver is kept in a field and finishes asynchronously; its
                // AfterExecute handler calls endPackageExecution.
                dataResultRepositorySaver = new DataResultRepositorySaver(dataGroup, package, packageExecutionWasCancelled);
                dataResultRepositorySaver.AfterExecute += new DataResultSaver.AfterSaveHandler(dataResultRepositorySaver_AfterExecute);
                dataResultRepositorySaver.BeforeExecute += new DataResultSaver.BeforeSaveHandler(dataResultRepositorySaver_BeforeExecute);
                dataResultRepositorySaver.StartSave();
            } else {
                endPackageExecution(package, dataGroup, packageExecutionWasCancelled);
            }
        }

        private void dataResultRepositorySaver_BeforeExecute(DataResultSaver sender, DataResultSaver.BeforeSaveEventArgs e) {
            if (InvokeRequired) {
                Invoke(new dataResultRepositorySaver_BeforeExecuteDelegate(dataResultRepositorySaver_BeforeExecute), new object[] { sender, e });
                return;
            }

            string message = "Saving package results to Change History repository...";
            UpdateMainStatusPanel(false, message);
            outputControl.AppendMessageLine("Package Execution", DateTime.Now.ToString(LogDateTimeFormat) + " " + message);
        }

        private void dataResultRepositorySaver_AfterExecute(DataResultSaver sender, DataResultSaver.AfterSaveEventArgs e) {
            if (InvokeRequired) {
                Invoke(new dataResultRepositorySaver_AfterExecuteDelegate(dataResultRepositorySaver_AfterExecute), new object[] { sender, e });
                return;
            }

            // As with the file save, a repository failure is reported and the chain still ends
            // normally.
            if (e.Exception != null) {
                Lawg.StdExceptionProcessing("Combine was unable to save the results to the Change History repository. Please check your Change History settings.\n\nYou can manually save the results to the repository from Package Results or by opening the CRE output file.", this, log, e.Exception);
            } else {
                outputControl.AppendMessageLine("Package Execution", DateTime.Now.ToString(LogDateTimeFormat) + " Package results to Change History repository saved");
            }

            endPackageExecution(sender.Package, sender.DataGroup, sender.PackageExecutionWasCancelled);
        }


        /// <summary>
        /// Last step of every run: reports the outcome, shows the results, clears the shared fields
        /// and closes the form if asked.
        /// </summary>
        private void endPackageExecution(Package package, DataGroupEx dataGroup, bool cancelled) {
            // With no package the default results file name base is PackageResults; otherwise it
            // is the package file name without its extension.
            string title = "PackageResults";
            if (package != null) {
                title = Path.GetFileNameWithoutExtension(package.PackageFileName);
            }

            // Send any package notifications
            if (MailHelper.ShouldSendPackageNotification(package, dataGroup, executioner.ScriptsDeployed)) {
                UpdateMainStatusPanel(false, "Sending Package notifications");
                MailHelper.SendPackageNotification(package, dataGroup);
            }

            // Cancellation takes priority over errors: a cancelled run that also has errors
            // reports only that it was cancelled.
            if (cancelled) {
                UpdateMainStatusPanel(false, "Package execution cancelled");
            } else if (dataGroup != null && dataGroup.HasErrors) {
                UpdateMainStatusPanel(false, "Package execution completed with errors");
            } else {
                UpdateMainStatusPanel(false, "Package execution completed");
            }

            // Show the results
            resultControl.SetDataSource(dataGroup, true);
            if (dataGroup != null) {
                resultControl.DefaultFileNameBase = title;
                ShowPackageResults(false);
            } else {
                resultControl.ResetDefaultFileNameBase();
            }

            // Clearing the executioner marks the run as finished, so a later ExecutePackage is no
            // longer refused by the IsExecuting check.
            executioner = null;

            dataResultFileSaver = null;
            dataResultRepositorySaver = null;
            UIManager.Instance.Update();

            // When combineShouldBeClosed is set, the form closes only now, after saving and
            // reporting have finished.
            if (combineShouldBeClosed) {
                Close();
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", MessageId = "dlg", Justification = "Message box cannot be in a using block due to InvokawaitRequired.")]
        private void executioner_PromptOnErrors(object sender, PromptOnErrorsEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_PromptOnErrorsDelegate(executioner_PromptOnErrors), new[] { sender, e });
                EndInvoke(result);
                return;
            }

            // Ignore and Retry map to their recovery types; Cancel and any other result, including
            // closing the dialog, cancel the execution.
            ScriptExecutionErrorDialog dlg = new ScriptExecutionErrorDialog(e.Items, e.IsSaveResults, e.ErrorMsg, e.Header);
            switch (dlg.ShowDialog(this)) {
                case DialogResult.Ignore:
                    e.ErrorRecoveryType = ErrorRecoveryType.IgnoreError;
                    break;
                case DialogResult.Retry:
                    e.ErrorRecoveryType = ErrorRecoveryType.RetryExecution;
                    break;
                case DialogResult.Cancel:
                default:
                    e.ErrorRecoveryType = ErrorRecoveryType.CancelExecution;
                    break;
            }
        }

        private void executioner_ServerLimitViolation(object sender, ServerLimitViolationEventArgs e) {
            if (InvokeRequired) {
                IAsyncResult result = BeginInvoke(new executioner_ServerLimitViolationDelegate(executioner_ServerLimitViolation), new[] { sender, e });
                EndInvoke(result);
                return;
            }

            // If we are in this state then we have lost the
            // owner form.  This form is about to close.
            //  Exit.  It doesn't matter since we allow users
            // to override the limit.
            if (IsDisposed) {
                return;
            }

            // Only the IsError flag is passed on to HandleServerLimitViolation.
            HandleServerLimitViolation(e.IsError);
        }
        #endregion

        #region Timer
        private void timerAutosave_Tick(object sender, EventArgs e) {
            // The tick saves work data only while interval saving is on, which covers a tick that
            // arrives just after the setting was turned off.
            if (WorkDataAutosaveSettings.Instance.SavingOnInterval) {
                WorkDataAutosave.SafeSave(WorkDataAutosave.AutosaveType.Periodical);
            }
        }

        private void Autosave_SettingsChanged(object sender, EventArgs e) {
            timerAutosaveSetup();
        }

        /// <summary>
        /// Keeps the autosave timer in line with the settings: RepeatInterval is multiplied by
        /// 60000 to get milliseconds, so a setting of 5 gives 300000.
        /// </summary>
        private void timerAutosaveSetup() {
            WorkDataAutosaveSettings settings = WorkDataAutosaveSettings.Instance;
            // The timer is restarted only when the interval actually changed, so unrelated setting
            // changes do not reset the countdown.
            if (settings.RepeatInterval * 60000 != timerAutosave.Interval) {
                if (timerAutosave.Enabled) {
                    timerAutosave.Stop();
                }
                timerAutosave.Interval = settings.RepeatInterval * 60000;
                if (settings.SavingOnInterval) {
                    timerAutosave.Start();
                }
            }

            // Turning interval saving on or off with an unchanged interval is handled here by
            // starting or stopping the timer to match.
            if (timerAutosave.Enabled != settings.SavingOnInterval) {
                if (settings.SavingOnInterval) {
                    timerAutosave.Start();
                } else {
                    timerAutosave.Stop();
                }
            }
        }
        #endregion

        /// <summary>
        /// Disposes the form's component container, which holds designer-created components, before
        /// the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
