/*
 * Drives a multi-page wizard form that either creates a new scheduled task or edits an existing
 * one. It collects a task name, a run-as account, an ordered list of packages (each with its own
 * output, environment, options and variables) and a set of schedule triggers. The package pages
 * sit after the review page in the page list and are reached only by explicit jumps: adding or
 * editing a package loads a ScheduledPackage into those pages, and leaving the last shown package
 * page writes it back into a list view row whose Tag holds the object. On Finish the rows' Tags
 * are gathered in list order and passed to ScheduledTask.Create or Update, while per-page skip
 * flags keep validation silent until that page's Next is first pressed.
 */
namespace PeltaVik.Packages.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using log4net;
    using ActiproSoftware.Wizard;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinToolbars;
    using Microsoft.SqlServer.MessageBox;
    using PeltaVik.Configuration;
    using PeltaVik.Containers.UI;
    using PeltaVik.Diagnostics;
    using PeltaVik.IO;
    using PeltaVik.UI;
    using PeltaVik.UI.FormExs;
    using PeltaVik.Scheduling;
    using PeltaVik.Scheduling.UI;
    

    /// <summary>
    /// Implements IPersistFormState so the package list's column widths can be restored and saved
    /// with the form state; all controls are built by InitializeComponent at the end of the class.
    /// </summary>
    public class AddScheduledTaskWizard : Form, IPersistFormState
	{
		/// <summary>
		/// Logger named after the declaring type, found through reflection; the browse and finish
		/// error paths write to it before showing a message box.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// A null task makes LoadTask set the wizard up to add a new task rather than edit one.
		/// </summary>
		public AddScheduledTaskWizard() : this(null)
		{
		}

		/// <summary>
		/// Row whose package is currently loaded into the package pages; null means the pages hold
		/// a new package, which SaveCurrentScheduledPackage appends as a new row.
		/// </summary>
		private ListViewItem currentListViewItem;
		/// <summary>
		/// Account name read from an existing task for SetUserName's Reset option; it stays empty
		/// when adding, so Reset falls back to the current Windows user.
		/// </summary>
		private string originalUserName = string.Empty;
		/// <summary>
		/// Each skipValidate flag starts true, so its Validate method returns false without marking
		/// errors while a page is first filled in. The page's Next handler clears the flag, after
		/// which text changes validate live. ResetPackageMainWizardPage sets the package page's
		/// flag back to true for each package.
		/// </summary>
		private bool skipValidateMainWizardPage = true;
		private bool skipValidatePackageMainWizardPage = true;
		private bool skipValidatePackagesWizardPage = true;
		private bool skipValidatePackageVariablesWizardPage = true;
		/// <summary>
		/// Set when the variables page has nothing to show for the loaded package, so Next on the
		/// options page saves the package and returns straight to the package list.
		/// </summary>
		private bool skipPackageVariablesWizardPage = false;		
		/// <summary>
		/// Task being edited, or null when creating; it decides whether the task name is read-only
		/// and whether Finish calls Create or Update.
		/// </summary>
		private ScheduledTask scheduledTask;

		/// <summary>
		/// Order matters here. LoadTask fills the task-level controls and the package list first,
		/// then LoadCurrentScheduledPackage(null) puts default values into the package pages. The
		/// welcome page is skipped when the user opted out earlier. The DesignMode check keeps
		/// settings access and task loading out of the designer.
		/// </summary>
		public AddScheduledTaskWizard(ScheduledTask scheduledTask)
		{
			InitializeComponent();

			this.ActiveControl = wizard1;

			if (DesignMode == false)
			{
				FormSettings.Instance.RestoreState(this, false);

				LoadTask(scheduledTask);

				LoadCurrentScheduledPackage(null);

				// The checkbox stores the inverse of the setting;
				// welcomeWizardPage_NextButtonClick writes it back when the user leaves the
				// welcome page.
				doNotShowCheck.Checked = !PackageUISettings.Instance.ShowAddScheduledTaskWelcomePage;

				if (doNotShowCheck.Checked == true)
				{
					// Index 1 is mainWizardPage in the page order set in InitializeComponent.
					wizard1.SelectedIndex = 1;
					this.ActiveControl = taskNameText;
				}

				// Sets the toolbar and move-button states for the initial list, which has no
				// selection.
				UpdateTools();
			}
		}

		#region IPersistFormState Members

		/// <summary>
		/// Each width is read in its own try block, so a missing or non-numeric value skips only
		/// that column. An empty string leaves the designer width (for example 150) in place, and
		/// "abc" throws a FormatException that is caught.
		/// </summary>
		public void RestoreFormState(FormState state)
		{
			string value;

			try
			{ value = state.GetValue("PackagesListView_Name_Width"); if (value.Length > 0) { int width = Convert.ToInt32(value); nameColumn.Width = width; } }
			catch (Exception) { }

			try
			{ value = state.GetValue("PackagesListView_Path_Width"); if (value.Length > 0) { int width = Convert.ToInt32(value); pathColumn.Width = width; } }
			catch (Exception) { }

			try
			{ value = state.GetValue("PackagesListView_OutputFile_Width"); if (value.Length > 0) { int width = Convert.ToInt32(value); outputFileColumn.Width = width; } }
			catch (Exception) { }

			try
			{ value = state.GetValue("PackagesListView_Environment_Width"); if (value.Length > 0) { int width = Convert.ToInt32(value); environmentColumn.Width = width; } }
			catch (Exception) { }

			try
			{ value = state.GetValue("PackagesListView_Options_Width"); if (value.Length > 0) { int width = Convert.ToInt32(value); optionsColumn.Width = width; } }
			catch (Exception) { }
		}

		/// <summary>
		/// Keys must match those read in RestoreFormState; the width of the number column idColumn
		/// is not persisted.
		/// </summary>
		public void SaveFormState(FormState state)
		{
			state.AddValue("PackagesListView_Name_Width", nameColumn.Width.ToString());
			state.AddValue("PackagesListView_Path_Width", pathColumn.Width.ToString());
			state.AddValue("PackagesListView_OutputFile_Width", outputFileColumn.Width.ToString());
			state.AddValue("PackagesListView_Environment_Width", environmentColumn.Width.ToString());
			state.AddValue("PackagesListView_Options_Width", optionsColumn.Width.ToString());
		}

		#endregion

		/// <summary>
		/// Persists form state on every close outside the designer, whether the form closes through
		/// Finish or Cancel, before the base class raises Closing.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (DesignMode == false)
			{
				FormSettings.Instance.SaveState(this, false);
			}

			base.OnClosing(e);
		}

		/// <summary>
		/// Drops any previously edited row so the package pages start from a fresh
		/// ScheduledPackage, then clears error marks and jumps to the first package page. The new
		/// package reaches the list only when the last package page's Next saves it.
		/// </summary>
		private void AddNewPackage()
		{
			if (currentListViewItem != null)
			{
				LoadCurrentScheduledPackage(null);
			}

			ResetPackageMainWizardPage();

			wizard1.SelectedPage = packageMainWizardPage;
		}

		private void addPackageButton_Click(object sender, EventArgs e)
		{
			AddNewPackage();
		}

		/// <summary>
		/// Appends a row numbered one past the current count (a list of 2 rows gets "3"). It shows
		/// the name and folder split from PackageFile, the output file, the environment and the
		/// package's "o" formatted options, and keeps the ScheduledPackage in Tag for editing and
		/// Finish. The sub-item order set here is the layout SaveCurrentScheduledPackage updates by
		/// index. A null package is ignored.
		/// </summary>
		private void AddScheduledPackage(ScheduledPackage scheduledPackage)
		{
			if (scheduledPackage == null) return;

			int n = packagesListView.Items.Count + 1;

			ListViewItem item = new ListViewItem() { Text = n.ToString() };
			item.SubItems.Add(Path.GetFileName(scheduledPackage.PackageFile));
			item.SubItems.Add(Path.GetDirectoryName(scheduledPackage.PackageFile));
			item.SubItems.Add(scheduledPackage.OutputFile);
			item.SubItems.Add(scheduledPackage.EnvironmentPath);
			item.SubItems.Add(scheduledPackage.ToString("o"));
			item.Tag = scheduledPackage;

			packagesListView.Items.Add(item);
		}

		/// <summary>
		/// Revalidates the variables page as variables change; nothing is marked until that page's
		/// Next has been pressed once.
		/// </summary>
		private void editPackageEnvironmentVariablesControl1_VariablesChanged(object sender, EventArgs e)
		{
			ValidatePackageVariablesWizardPage(false);
		}

		/// <summary>
		/// Editing needs exactly one selected row; with none or several selected, the call is
		/// ignored.
		/// </summary>
		private void EditSelectedPackage()
		{
			if (1 != packagesListView.SelectedItems.Count) return;

			ListViewItem item = packagesListView.SelectedItems[0];

			if (item == null) return;

			LoadCurrentScheduledPackage(item);

			ResetPackageMainWizardPage();

			wizard1.SelectedPage = packageMainWizardPage;
		}

		/// <summary>
		/// Only the "browse" editor button is handled; a confirmed dialog with no selected
		/// environment clears the field.
		/// </summary>
		private void environmentNameText_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			if ("browse" == e.Button.Key)
			{
				using (SelectEnvironmentDialog selectEnvironmentDialog = new SelectEnvironmentDialog())
				{
					DialogResult result = selectEnvironmentDialog.ShowDialog(this);

					if (DialogResult.OK == result)
					{
						var selectedEnvironment = selectEnvironmentDialog.SelectedEnvironment;

						// The environment is stored by its RelativePath, the same text later
						// passed to the store manager's GetEnvironment.
						environmentNameText.Text = (null == selectedEnvironment) 
							? string.Empty 
							: selectedEnvironment.RelativePath;
					}
				}
			}
		}

		/// <summary>
		/// Drops a typed character that is neither a control key nor allowed in a path or file
		/// name. Control characters pass, so Backspace and clipboard shortcuts still work.
		/// </summary>
		private void environmentNameText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && !PathEx.IsValidPathChar(e.KeyChar) && !PathEx.IsValidFileNameChar(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void environmentNameText_TextChanged(object sender, EventArgs e)
		{
			ValidatePackageMainWizardPage(false);
		}

		/// <summary>
		/// Resolves the output file text. Text that contains a folder is returned as typed, a bare
		/// file name is placed in the configured default output folder, and empty text yields an
		/// empty string. For example, "daily.cre" becomes Path.Combine(OutputFilePathResolved,
		/// "daily.cre"), while "out\daily.cre" is returned unchanged.
		/// </summary>
		private string GetOutputFile()
		{
			if (!string.IsNullOrEmpty(outputFileText.Text))
			{
				if (!string.IsNullOrEmpty(Path.GetDirectoryName(outputFileText.Text)))
				{
					return outputFileText.Text;
				}
				else
				{
					return Path.Combine(ScheduledTaskSettings.Instance.OutputFilePathResolved, outputFileText.Text);
				}
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Makes item the current row and copies its ScheduledPackage into every control of the
		/// package pages. A null item, or a Tag that is not a ScheduledPackage, loads a new default
		/// ScheduledPackage instead, which is how the pages are cleared.
		/// SaveCurrentScheduledPackage is the inverse, so both mappings must stay in step.
		/// </summary>
		private void LoadCurrentScheduledPackage(ListViewItem item)
		{
			currentListViewItem = item;

			ScheduledPackage scheduledPackage = null;

			if (item != null)
			{
				scheduledPackage = item.Tag as ScheduledPackage;
			}

			if (scheduledPackage == null)
			{
				scheduledPackage = new ScheduledPackage();
			}

			packageFileText.Text = scheduledPackage.PackageFile;
			SetOutputFile(scheduledPackage.OutputFile);
			overwriteCheck.Checked = scheduledPackage.OverwriteOutputFile;

			// Combo indexes follow the item order in InitializeComponent: Nothing, Date and Time,
			// Date, Time. A value outside these cases leaves the previous selection in place.
			switch (scheduledPackage.OutputAppendFormat)
			{
				case AutoSaveResultAppendFormat.None: outputAppendCombo.SelectedIndex = 0; break;
				case AutoSaveResultAppendFormat.DateTime: outputAppendCombo.SelectedIndex = 1; break;
				case AutoSaveResultAppendFormat.Date: outputAppendCombo.SelectedIndex = 2; break;
				case AutoSaveResultAppendFormat.Time: outputAppendCombo.SelectedIndex = 3; break;
			}

			environmentNameText.Text = scheduledPackage.EnvironmentPath;
			
			verboseCheck.Checked = scheduledPackage.Verbose;
			includeActualExecutionPlanCheck.Checked = scheduledPackage.IncludeActualExecutionPlan;
			ignoreEmptyScriptsCheck.Checked = scheduledPackage.IgnoreEmptyScripts;
			ignoreMissingFilesCheck.Checked = scheduledPackage.IgnoreMissingFiles;
            changeHistoryCheck.Checked = scheduledPackage.SaveToChangeHistory;
			testConnectivityCheck.Checked = scheduledPackage.TestConnectivity;
			// Checked means DeployType.CancelIfAnyFailed. On save, unchecked becomes Alive, so any other
			// DeployType loads as unchecked and is saved as Alive.
			deployCheck.Checked = (DeployType.CancelIfAnyFailed == scheduledPackage.DeployType);

			// Indexes match recoveryCombo's items: 0 continue on non-errored, 1 stop all, 2
			// continue all.
			switch (scheduledPackage.ErrorRecoveryType)
			{
				case ErrorRecoveryType.ContinueNonErroredOnly: recoveryCombo.SelectedIndex = 0; break;
				case ErrorRecoveryType.StopAll: recoveryCombo.SelectedIndex = 1; break;
				case ErrorRecoveryType.ContinueAll: recoveryCombo.SelectedIndex = 2; break;
			}

            terminateBatchCheck.Checked = scheduledPackage.CancelBatchFileIfPackageErrors;

			// Variables go into the simple editor only; the package-aware editor is filled after
			// the package file and environment load in packageMainWizardPage_NextButtonClick.
			simpleEditEnvironmentVariableCollectionControl.Variables = scheduledPackage.EnvironmentVariables;
			// Brings deployCheck's enabled state in line with the connectivity setting just
			// loaded.
			UpdatePackageOptionsWizardPageControls();
		}

		/// <summary>
		/// With a task given, reads its name, comment, account, logon flag, packages and triggers
		/// from the system task and switches captions and title to edit wording; otherwise uses add
		/// wording. The task handle is closed in finally even if reading fails, and the exception
		/// still propagates to the constructor.
		/// </summary>
		private void LoadTask(ScheduledTask scheduledTask)
		{
			this.scheduledTask = scheduledTask;
			this.originalUserName = string.Empty;

			if (scheduledTask != null)
			{
				Task task = null;

				try
				{
					task = scheduledTask.GetTask();

					if (task != null)
					{
						// ShortTaskName is also the name ValidateMainWizardPage compares against,
						// so an unchanged name does not count as a duplicate.
						taskNameText.Text = scheduledTask.ShortTaskName.Trim();
						commentText.Text = task.Comment;
						originalUserName = task.AccountName;
						// The run-only-if-logged-on flag maps to runAsCheck, which lets validation
						// accept an empty password.
						runAsCheck.Checked = ((task.Flags & TaskFlags.RunOnlyIfLoggedOn) != 0);

						// BeginUpdate suppresses redraw while rows are added; the finally block
						// keeps the list usable if GetScheduledPackages throws.
						packagesListView.BeginUpdate();

						try
						{
							List<ScheduledPackage> packages = scheduledTask.GetScheduledPackages();

							if (packages != null) if (packages.Count != 0)
								{
									foreach (ScheduledPackage package in packages) AddScheduledPackage(package);
								}
						}
						finally
						{
							packagesListView.EndUpdate();
						}

						// Triggers are read while the task is still open, before finally closes
						// it.
						scheduledTaskControl1.SetTriggers(task.Triggers, task.IdleWaitMinutes);
					}
				}
				finally
				{
					if (task != null) task.Close();
				}

				this.label1.Text = "Welcome to the Edit Scheduled Task Wizard";
				this.label5.Text = "Ready to update ths Scheduled Task with these settings:";

				string title = "Edit Scheduled Task Wizard";

				// The title gets the task name only when one was read, e.g. "Edit Scheduled Task
				// Wizard - Nightly".
				if (!string.IsNullOrEmpty(taskNameText.Text))
				{
					title += " - " + taskNameText.Text;
				}

				this.Text = title;
			}
			else
			{
				this.label1.Text = "Welcome to the Add Scheduled Task Wizard";
				this.label5.Text = "Ready to add a Scheduled Task with these settings:";
				this.Text = "Add Scheduled Task Wizard";
			}

			// Fills the user field with the task's account when editing, or with the current
			// domain and user when adding.
			SetUserName(UserType.Reset);
		}

		/// <summary>
		/// The first Next on the main page turns on live validation and runs a full check,
		/// including credentials when settings enable that. A wait cursor covers the possibly slow
		/// check, and a failure cancels the page change.
		/// </summary>
		private void mainWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
		{
			using (WaitCursor wait = new WaitCursor())
			{
				skipValidateMainWizardPage = false;

				if (!ValidateMainWizardPage(true, true))
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Reset restores originalUserName when there is one; CurrentUser uses the logged-on
		/// Windows account.
		/// </summary>
		private enum UserType { Reset = 0, CurrentUser = 1 };

		private void moveDownButton_Click(object sender, EventArgs e)
		{
			MoveSelectedDown();
		}

		/// <summary>
		/// Moves the single selected row one place down by removing and reinserting it, reselects
		/// it, then renumbers every row from 1 so the first column matches the order Finish passes
		/// on. The last row cannot move: with 3 rows, index 2 fails the n &gt;= Count - 1 check.
		/// The early returns still run EndUpdate through finally but skip UpdateTools.
		/// </summary>
		private void MoveSelectedDown()
		{
			if (1 == packagesListView.SelectedItems.Count)
			{
				packagesListView.BeginUpdate();

				try
				{
					int n = packagesListView.SelectedIndices[0];

					if (n < 0 || n >= packagesListView.Items.Count - 1) return;

					ListViewItem item = packagesListView.Items[n];

					if (item == null) return;

					packagesListView.Items.RemoveAt(n);
					packagesListView.Items.Insert(n + 1, item);
					// Clearing first leaves only the moved row selected after it is reinserted.
					packagesListView.SelectedItems.Clear();

					item.Focused = true;
					item.Selected = true;

					for (int i = 1; i <= packagesListView.Items.Count; i++)
					{
						ListViewItem ItemToUpdate = packagesListView.Items[i - 1];

						if (ItemToUpdate != null)
						{
							ItemToUpdate.Text = i.ToString();
						}
					}

					packagesListView.Refresh();
				}
				finally
				{
					packagesListView.EndUpdate();
				}

				UpdateTools();
			}
		}

		/// <summary>
		/// Mirror of MoveSelectedDown: index 0 cannot move up, and all rows are renumbered from 1
		/// after the move.
		/// </summary>
		private void MoveSelectedUp()
		{
			if (1 == packagesListView.SelectedItems.Count)
			{
				packagesListView.BeginUpdate();

				try
				{
					int n = packagesListView.SelectedIndices[0];

					if (n <= 0 || n >= packagesListView.Items.Count) return;

					ListViewItem item = packagesListView.Items[n];

					if (item == null) return;

					packagesListView.Items.RemoveAt(n);
					packagesListView.Items.Insert(n - 1, item);
					packagesListView.SelectedItems.Clear();

					item.Focused = true;
					item.Selected = true;

					for (int i = 1; i <= packagesListView.Items.Count; i++)
					{
						ListViewItem ItemToUpdate = packagesListView.Items[i - 1];

						if (ItemToUpdate != null)
						{
							ItemToUpdate.Text = i.ToString();
						}
					}

					packagesListView.Refresh();
				}
				finally
				{
					packagesListView.EndUpdate();
				}

				UpdateTools();
			}
		}

		private void moveUpButton_Click(object sender, EventArgs e)
		{
			MoveSelectedUp();
		}

		/// <summary>
		/// Opens a save dialog seeded from the resolved output file, so a bare name starts in the
		/// default output folder. OverwritePrompt is off, so picking an existing file asks nothing;
		/// overwriteCheck holds that choice separately. Any failure is logged and shown in an error
		/// box instead of reaching the wizard.
		/// </summary>
		private void outputFileText_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			if ("browse" == e.Button.Key)
			{
				try
				{
					using (SaveFileDialog dialog = new SaveFileDialog())
					{
						dialog.Filter = "Combine Results (*.cre)|*.cre|All Files (*.*)|*.*";
						dialog.OverwritePrompt = false;

						string folder = string.Empty;
						string fileName = GetOutputFile();

						if (!string.IsNullOrEmpty(fileName))
						{
							folder = Path.GetDirectoryName(fileName);
							fileName = Path.GetFileName(fileName);
						}

						// Falls back to the default output folder when the field is empty or the
						// resolved path has no folder.
						if (string.IsNullOrEmpty(folder)) folder = ScheduledTaskSettings.Instance.OutputFilePathResolved;

						dialog.InitialDirectory = folder;

						if (!string.IsNullOrEmpty(fileName))
						{
							dialog.FileName = Path.Combine(folder, fileName);
						}

						// The full chosen path is stored, so GetOutputFile later returns it
						// unchanged.
						if (DialogResult.OK == dialog.ShowDialog(this))
						{
							SetOutputFile(dialog.FileName);
						}
					}
				}
				catch (Exception error)
				{
					Lawg.Error(Log, error);

					ApplicationException exception = new ApplicationException("Unable to browse for Output file", error);
					ExceptionMessageBox message = new ExceptionMessageBox(exception)
					{
						Caption = "TorvoLio Combine",
						Symbol = ExceptionMessageBoxSymbol.Error,
					};

					message.Show(this);
				}
			}
		}

		private void outputFileText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && !PathEx.IsValidPathChar(e.KeyChar) && !PathEx.IsValidFileNameChar(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		private void outputFileText_TextChanged(object sender, EventArgs e)
		{
			ValidatePackageMainWizardPage(false);
		}

		/// <summary>
		/// Seeds the open dialog in three ways. A full path preselects that file, a folder-only
		/// value such as one ending in a separator opens that folder, and an empty field or a bare
		/// name starts in the default package folder.
		/// </summary>
		private void packageFileText_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			if ("browse" == e.Button.Key)
			{
				try
				{
					using (OpenFileDialog dialog = new OpenFileDialog())
					{
						dialog.Filter = "Combine Packages (*.cpa)|*.cpa|All Files (*.*)|*.*";

						string folder = string.Empty;
						string fileName = packageFileText.Text;

						if (!string.IsNullOrEmpty(fileName))
						{
							folder = Path.GetDirectoryName(fileName);
							fileName = Path.GetFileName(fileName);
						}

						if (!string.IsNullOrEmpty(folder))
						{
							if (!string.IsNullOrEmpty(fileName))
							{
								dialog.FileName = Path.Combine(folder, fileName);
							}
							else
							{
								dialog.InitialDirectory = folder;
							}
						}
						else
						{
							dialog.InitialDirectory = PackageSettings.Instance.DefaultPackagePathResolved;
						}

						if (DialogResult.OK == dialog.ShowDialog(this))
						{
							packageFileText.Text = dialog.FileName;
						}
					}
				}
				catch (Exception error)
				{
					Lawg.Error(Log, error);

					ApplicationException exception = new ApplicationException("Unable to browse for Package file", error);
					ExceptionMessageBox message = new ExceptionMessageBox(exception)
					{
						Caption = "TorvoLio Combine",
						Symbol = ExceptionMessageBoxSymbol.Error,
					};

					message.Show(this);
				}
			}
		}

		private void packageFileText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar) && !PathEx.IsValidPathChar(e.KeyChar) && !PathEx.IsValidFileNameChar(e.KeyChar))
			{
				e.Handled = true;
			}
		}
		private void packageFileText_TextChanged(object sender, EventArgs e)
		{
			ValidatePackageMainWizardPage(false);
		}

		/// <summary>
		/// Back from the first package page goes to the package list instead of the review page,
		/// which precedes it in the page order; the loaded package is not saved.
		/// </summary>
		private void packageMainWizardPage_BackButtonClick(object sender, WizardPageCancelEventArgs e)
		{
			e.Cancel = true;
			wizard1.SelectedPage = packagesWizardPage;
		}

		/// <summary>
		/// Leaving the first package page turns on live validation, checks the fields, then tries
		/// to load the package file and its environment. If both load, the package-aware variables
		/// editor replaces the simple one, and SetPackage's result decides whether the variables
		/// page is skipped. A missing or unloadable file or environment asks whether to go on, and
		/// going on keeps the simple editor. Last, it offers to create a missing output folder.
		/// </summary>
		private void packageMainWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
		{
            // Starts from the simple editor with no package, so every path below that cannot load
            // the package leaves one consistent editor visible.
            simpleEditEnvironmentVariableCollectionControl.Visible = true;
            editPackageEnvironmentVariablesControl1.Visible = false;
            editPackageEnvironmentVariablesControl1.SetPackage(null, null);
            skipPackageVariablesWizardPage = false;
			skipValidatePackageMainWizardPage = false;

			if (!ValidatePackageMainWizardPage(true))
			{
				e.Cancel = true;
			}
			else
			{
				string path = packageFileText.Text;

				// A missing file only asks for confirmation; No is the default button, so pressing
				// Enter stays on the page.
				if (!File.Exists(path))
				{
					DialogResult result = MessageBox.Show(this, "The given package file cannot be found. Would you like to continue anyway?", "TorvoLio Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

					if (DialogResult.No == result)
					{
						e.Cancel = true;
					}
				}
				else
				{
					string message = "The given package file cannot be loaded. Would you like to continue anyway?";

					Package package = null;

					DialogResult result;

                    try
                    {
                        package = Package.LoadPackage(path);
                    }
                    catch (Exception error)
                    {
                        message = string.Format("The given package file cannot be loaded. Would you like to continue anyway?\n\n{0}", Lawg.GetExceptionMessages(error));
                    }

					// Yes by default, so a successful load goes on without a prompt.
					result = DialogResult.Yes;

					if (null == package)
					{
						result = MessageBox.Show(this, message, "TorvoLio Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					}

					if (DialogResult.No == result)
					{
						e.Cancel = true;
					}
					else if (null != package)
					{
						try
						{
							package.Load(true);
						}
						catch (Exception error)
						{
							message = string.Format("An error occurred while loading the scripts from the Package. Would you like to continue anyway?\n\n{0}", Lawg.GetExceptionMessages(error));
						}

						// Default prompt text, used when the store manager is missing or returns
						// no environment.
						message = "The given environment could not be found. Would you like to continue anyway?";

						PeltaVik.Containers.Environment environment = null;

						// A lookup error prompts at once with the exception text, and No cancels
						// the move.
						try
						{
							var storeManager = PeltaVik.Containers.ContainerSettings.Instance.StoreManager;

							if (null != storeManager) environment = storeManager.GetEnvironment(environmentNameText.Text);
						}
						catch (Exception error)
						{
							message = string.Format("The given environment could not be found. Would you like to continue anyway?\n\n{0}", Lawg.GetExceptionMessages(error));

							result = MessageBox.Show(this, message, "TorvoLio Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

							if (DialogResult.No == result)
							{
								e.Cancel = true;
							}
						}

						// Reached only if the user has not cancelled; environment may still be
						// null here if the user chose to go on.
						if (!e.Cancel)
						{
							if (null == environment)
							{
								result = MessageBox.Show(this, message, "TorvoLio Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

								if (DialogResult.No == result)
								{
									e.Cancel = true;
								}
							}

							if (!e.Cancel)
							{
								package.Environment = environment;
                                simpleEditEnvironmentVariableCollectionControl.Visible = false;
                                editPackageEnvironmentVariablesControl1.Visible = true;
                                // SetPackage receives the simple editor's variables as a starting
                                // set; a false result marks the variables page to be skipped.
                                skipPackageVariablesWizardPage = !editPackageEnvironmentVariablesControl1.SetPackage(package, simpleEditEnvironmentVariableCollectionControl.Variables);
							}
						}
					}
				}

				// Offers to create the output folder when it does not exist. Yes creates it and
				// cancels the move only if creation fails, No goes on without it, and Cancel stays
				// on the page. Exceptions from resolving the folder are swallowed, so they never
				// block the move.
				try
                {
                    string folder = Path.GetDirectoryName(GetOutputFile());

                    if (!Directory.Exists(folder))
                    {
                        string message = string.Format("The folder specified for the output file does not exist. Would you like to create it now?\n\nFolder: {0}", folder);

                        DialogResult result = MessageBox.Show(this, message, "TorvoLio Combine", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                        if (DialogResult.Yes == result)
                        {
                            try
                            {
                                Directory.CreateDirectory(folder);
                            }
                            catch (Exception error)
                            {
                                e.Cancel = true;
                                message = string.Format("The folder could not be created: {0}\n\nFolder: {1}", Lawg.GetExceptionMessages(error), folder);
                                MessageBox.Show(this, message, "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else if (DialogResult.Cancel == result)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                catch (Exception)
                {
                }
			}
		}

		/// <summary>
		/// Delete removes every selected row and Ctrl+A selects all rows, matching the popup menu's
		/// Remove and Select All.
		/// </summary>
		private void packagesListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (Keys.Delete == e.KeyCode)
			{
				RemoveSelectedPackages();
			}
			else if (Keys.A == e.KeyCode && e.Control)
			{
				SelectAllPackages();
			}
		}

		private void packagesListView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			EditSelectedPackage();
		}

		private void packagesListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateTools();
		}

		/// <summary>
		/// The first Next turns on live validation of the list, which requires at least one
		/// package.
		/// </summary>
		private void packagesWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
		{
			skipValidatePackagesWizardPage = false;

			if (!ValidatePackagesWizardPage(true))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// When the variables page has nothing to show, this cancels the normal move, returns to
		/// the package list and saves the package. LoadCurrentScheduledPackage(null) then clears
		/// the pages for the next add. Otherwise the wizard moves on to the variables page.
		/// </summary>
		private void packageOptionsWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
		{
			if (skipPackageVariablesWizardPage)
			{
				e.Cancel = true;

				wizard1.SelectedPage = packagesWizardPage;

				SaveCurrentScheduledPackage();

				LoadCurrentScheduledPackage(null);
			}
		}

		/// <summary>
		/// The move is always cancelled here. With valid variables the wizard returns to the
		/// package list, saves the package and clears the pages, as the options page does when it
		/// skips this page.
		/// </summary>
		private void packageVariablesWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
		{
			skipValidatePackageVariablesWizardPage = false;

			e.Cancel = true;

			if (ValidatePackageVariablesWizardPage(true))
			{
				wizard1.SelectedPage = packagesWizardPage;

				SaveCurrentScheduledPackage();

				LoadCurrentScheduledPackage(null);
			}
		}

		private void passwordText_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			ValidateMainWizardPage(false, false);
		}

		/// <summary>
		/// Typing only rechecks fields; account credentials are verified from the main page's Next
		/// button alone.
		/// </summary>
		private void passwordText_TextChanged(object sender, EventArgs e)
		{
			ValidateMainWizardPage(false, false);
			UpdateMainWizardPageControls();
		}

		/// <summary>
		/// Removes every selected row, then selects the row now at the focused row's old index, or
		/// the last row when that index is out of range. For 5 rows with indexes 3 and 4 selected
		/// and 3 focused, 3 rows remain, index 3 is out of range, so index 2 is selected. The
		/// remaining rows are renumbered from 1.
		/// </summary>
		private void RemoveSelectedPackages()
		{
			if (packagesListView.SelectedItems.Count == 0) return;

			packagesListView.BeginUpdate();

			try
			{
				int n = -1;

				if (packagesListView.FocusedItem != null) n = packagesListView.FocusedItem.Index;

				while (packagesListView.SelectedItems.Count > 0)
				{
					// Removing the first selected row shrinks SelectedItems, so the loop ends once
					// none are left.
					packagesListView.SelectedItems[0]?.Remove();
				}

				if (packagesListView.Items.Count != 0)
				{
					if (n < 0 || n >= packagesListView.Items.Count) n = packagesListView.Items.Count - 1;

					packagesListView.SelectedItems.Clear();

					packagesListView.Items[n].Selected = true;
				}

				for (int i = 1; i <= packagesListView.Items.Count; i++)
				{
					ListViewItem ItemToUpdate = packagesListView.Items[i - 1];

					if (ItemToUpdate != null)
					{
						ItemToUpdate.Text = i.ToString();
					}
				}

				packagesListView.Refresh();
			}
			finally
			{
				packagesListView.EndUpdate();
			}

			UpdateTools();
		}

		/// <summary>
		/// Turns live validation off and clears the package page's error marks, so a freshly loaded
		/// package shows no stale errors until its Next is pressed.
		/// </summary>
		private void ResetPackageMainWizardPage()
		{
			skipValidatePackageMainWizardPage = true;

			errorProvider1.SetError(this.packageFileText, string.Empty);
			errorProvider1.SetError(this.outputFileText, string.Empty);
			errorProvider1.SetError(this.environmentNameText, string.Empty);

			packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.True;
		}

		/// <summary>
		/// Writes the package page controls into the current row's ScheduledPackage, or into a new
		/// one when no row is current. It then either appends a row or updates the existing row's
		/// sub-items in place. The existing object is changed in place, so its Tag needs no
		/// reassignment. The list is revalidated afterwards, which marks errors only after the list
		/// page's Next was pressed.
		/// </summary>
		private void SaveCurrentScheduledPackage()
		{
			ScheduledPackage scheduledPackage = null;

			if (currentListViewItem != null)
			{
				scheduledPackage = currentListViewItem.Tag as ScheduledPackage;
			}

			if (scheduledPackage == null)
			{
				scheduledPackage = new ScheduledPackage();
			}

			scheduledPackage.PackageFile = packageFileText.Text;
			// Stores the resolved path, so a bare file name is saved with the default output
			// folder prepended.
			scheduledPackage.OutputFile = GetOutputFile();
			scheduledPackage.OverwriteOutputFile = overwriteCheck.Checked;

			switch (outputAppendCombo.SelectedIndex)
			{
				case 0: scheduledPackage.OutputAppendFormat = AutoSaveResultAppendFormat.None; break;
				case 1: scheduledPackage.OutputAppendFormat = AutoSaveResultAppendFormat.DateTime; break;
				case 2: scheduledPackage.OutputAppendFormat = AutoSaveResultAppendFormat.Date; break;
				case 3: scheduledPackage.OutputAppendFormat = AutoSaveResultAppendFormat.Time; break;
			}

			scheduledPackage.EnvironmentPath = environmentNameText.Text;

			scheduledPackage.Verbose = verboseCheck.Checked;
			scheduledPackage.IncludeActualExecutionPlan = includeActualExecutionPlanCheck.Checked;
			scheduledPackage.IgnoreEmptyScripts = ignoreEmptyScriptsCheck.Checked;
			scheduledPackage.IgnoreMissingFiles = ignoreMissingFilesCheck.Checked;
            scheduledPackage.SaveToChangeHistory = changeHistoryCheck.Checked;
            scheduledPackage.TestConnectivity = testConnectivityCheck.Checked;
			scheduledPackage.DeployType = deployCheck.Checked ? DeployType.CancelIfAnyFailed : DeployType.Alive;

			switch (recoveryCombo.SelectedIndex)
			{
				case 0: scheduledPackage.ErrorRecoveryType = ErrorRecoveryType.ContinueNonErroredOnly; break;
				case 1: scheduledPackage.ErrorRecoveryType = ErrorRecoveryType.StopAll; break;
				case 2: scheduledPackage.ErrorRecoveryType = ErrorRecoveryType.ContinueAll; break;
			}

			scheduledPackage.CancelBatchFileIfPackageErrors = terminateBatchCheck.Checked;

            // The visible editor is the source: the simple one when the package could not be
            // loaded, otherwise the package-aware one.
            scheduledPackage.EnvironmentVariables = simpleEditEnvironmentVariableCollectionControl.Visible 
                ? simpleEditEnvironmentVariableCollectionControl.Variables 
                : editPackageEnvironmentVariablesControl1.Variables;

			ListViewItem item = currentListViewItem;

			if (item == null)
			{
				AddScheduledPackage(scheduledPackage);
			}
			else
			{
				// Sub-item indexes 1 to 5 follow the column order created in AddScheduledPackage.
				item.SubItems[1].Text = Path.GetFileName(scheduledPackage.PackageFile);
				item.SubItems[2].Text = Path.GetDirectoryName(scheduledPackage.PackageFile);
				item.SubItems[3].Text = scheduledPackage.OutputFile;
				item.SubItems[4].Text = scheduledPackage.EnvironmentPath;
				item.SubItems[5].Text = scheduledPackage.ToString("o");

				packagesListView.Refresh();
			}

			ValidatePackagesWizardPage(false);
			UpdateTools();
		}

		private void SelectAllPackages()
		{
			foreach (ListViewItem item in packagesListView.Items)
			{
				item.Selected = true;
			}
		}

		/// <summary>
		/// Null becomes empty text.
		/// </summary>
		private void SetOutputFile(string outputFile)
		{
			outputFileText.Text = string.IsNullOrEmpty(outputFile) ? string.Empty : outputFile;
		}

		/// <summary>
		/// Puts the caret at the start instead of selecting the whole summary when the box gains
		/// focus.
		/// </summary>
		private void settingsTextBox_Enter(object sender, EventArgs e)
		{
			settingsTextBox.Select(0, 0);
		}

		private void SetUserName(UserType userType)
		{
            userText.Text = (UserType.Reset == userType) && !string.IsNullOrEmpty(this.originalUserName)
                ? originalUserName
                : Environment.UserDomainName + @"\" + Environment.UserName;
            UpdateMainWizardPageControls();
		}

		/// <summary>
		/// Stricter than the other path fields: a character must be valid in both a path and a file
		/// name, matching ValidateMainWizardPage, which checks the name as both.
		/// </summary>
		private void taskNameText_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsControl(e.KeyChar))
			{
				if (!PathEx.IsValidPathChar(e.KeyChar) || !PathEx.IsValidFileNameChar(e.KeyChar))
				{
					e.Handled = true;
				}
			}
		}

		private void taskNameText_TextChanged(object sender, EventArgs e)
		{
			ValidateMainWizardPage(false, false);
		}

		/// <summary>
		/// Keeps deployCheck enabled only while connectivity testing is on.
		/// </summary>
		private void testConnectivityCheck_CheckedChanged(object sender, EventArgs e)
		{
			UpdatePackageOptionsWizardPageControls();
		}

		/// <summary>
		/// Dispatches popup menu tools by key; each key must match a ButtonTool key created in
		/// InitializeComponent.
		/// </summary>
		private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			string key = e.Tool.Key;

			switch (key)
			{
				case "userNameReset":
					SetUserName(UserType.Reset);
					break;
				case "userNameCurrentUser":
					SetUserName(UserType.CurrentUser);
					break;
				case "listViewNew":
					AddNewPackage();
					break;
				case "listViewEdit":
					EditSelectedPackage();
					break;
				case "listViewMoveUp":
					MoveSelectedUp();
					break;
				case "listViewMoveDown":
					MoveSelectedDown();
					break;
				case "listViewRemove":
					RemoveSelectedPackages();
					break;
				case "listViewSelectAll":
					SelectAllPackages();
					break;
			}
		}

		private void UpdateMainWizardPageControls()
		{
			// An existing task's name cannot be edited, and Update takes no name parameter.
			taskNameText.ReadOnly = (scheduledTask != null);
		}

		private void UpdatePackageOptionsWizardPageControls()
		{
			deployCheck.Enabled = testConnectivityCheck.Checked;
		}

		/// <summary>
		/// Builds the read-only review summary from the current controls. It lists the task name,
		/// the comment or "None", the run-as user, numbered package names and numbered triggers
		/// using each trigger's ToString. An empty package or trigger list prints "None".
		/// </summary>
		private void UpdateReview()
		{
			StringBuilder summary = new StringBuilder(1000);

			summary.AppendLine("Task Name:");
			summary.AppendLine(string.Format("\t{0}", taskNameText.Text.Trim())).AppendLine();

			summary.AppendLine("Comments:");
			summary.AppendLine(string.Format("\t{0}", (commentText.Text.Length == 0) ? "None" : commentText.Text)).AppendLine();

			summary.AppendLine("Run as:");
			summary.AppendLine(string.Format("\t{0}", userText.Text)).AppendLine();

			summary.AppendLine("Packages:");

			if (packagesListView.Items.Count != 0)
			{
				for (int n = 0; n < packagesListView.Items.Count; n++)
				{
					// SubItems[1] is the package file name column.
					summary.AppendLine(string.Format("\t{0}. {1}", n + 1, packagesListView.Items[n].SubItems[1].Text));
				}

			}
			else
			{
				summary.AppendLine("\tNone");
			}

			summary.AppendLine().AppendLine("Schedules:");

			List<Trigger> triggers = scheduledTaskControl1.GetTriggers();

			if (triggers.Count != 0)
			{
				for (int n = 0; n < triggers.Count; n++)
				{
					summary.AppendLine(string.Format("\t{0}. {1}", n + 1, triggers[n]));
				}

			}
			else
			{
				summary.AppendLine("\tNone");
			}

			settingsTextBox.Text = summary.ToString();
		}

		/// <summary>
		/// Recomputes tool and button states from the selection: Edit needs one row, Move Up is off
		/// for the first row, Move Down is off for the last, Remove needs any selection and Select
		/// All needs any rows. With a single row in the list and selected, it is both first and
		/// last, so both move buttons are off.
		/// </summary>
		private void UpdateTools()
		{
			toolbarsManager.Tools["userNameReset"].SharedProps.Enabled = true;
			toolbarsManager.Tools["userNameCurrentUser"].SharedProps.Enabled = true;

			bool singleSelected = 1 == packagesListView.SelectedItems.Count;
			// The count check comes first, so SelectedIndices[0] is read only when exactly one
			// index exists.
			bool beginningSelected = 1 == packagesListView.SelectedIndices.Count && packagesListView.SelectedIndices[0] == 0;
			bool endingSelected = 1 == packagesListView.SelectedIndices.Count && packagesListView.Items.Count - 1 == packagesListView.SelectedIndices[0];

			toolbarsManager.Tools["listViewNew"].SharedProps.Enabled = true;
			toolbarsManager.Tools["listViewEdit"].SharedProps.Enabled = singleSelected;
			toolbarsManager.Tools["listViewMoveUp"].SharedProps.Enabled = (singleSelected && !beginningSelected);
			toolbarsManager.Tools["listViewMoveDown"].SharedProps.Enabled = (singleSelected && !endingSelected);
			toolbarsManager.Tools["listViewRemove"].SharedProps.Enabled = packagesListView.SelectedItems.Count != 0;
			toolbarsManager.Tools["listViewSelectAll"].SharedProps.Enabled = packagesListView.Items.Count != 0;

			moveUpButton.Enabled = (singleSelected && !beginningSelected);
			moveDownButton.Enabled = (singleSelected && !endingSelected);
		}

		private void userText_EditorButtonClick(object sender, EditorButtonEventArgs e)
		{
			// The editor button opens the user-name popup with Reset and Set to Current User.
			toolbarsManager.ShowPopup("userNamePopup", userText);
		}

		private void userText_TextChanged(object sender, EventArgs e)
		{
			ValidateMainWizardPage(false, false);
			UpdateMainWizardPageControls();
		}

		/// <summary>
		/// Checks the task name, the user name and the password in that order. Each failing field
		/// gets a mark and disables Next, but only the first failure takes focus, because setFocus
		/// is cleared after use. The name must be non-empty, valid as both path and file name,
		/// accepted by ScheduledTask.IsValidTaskName, and unused unless it equals the edited task's
		/// own name ignoring case.
		/// </summary>
		private bool ValidateMainWizardPage(bool setFocus, bool verifyCredentials)
		{
			// Returns false without touching the UI until the main page's Next has been pressed
			// once.
			if (skipValidateMainWizardPage) return false;

			bool valid = true;

			string taskName = this.taskNameText.Text.Trim();

			if (string.IsNullOrEmpty(taskName))
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.taskNameText, "Enter a valid task name");

				if (setFocus)
				{
					taskNameText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (!PathEx.IsValidPath(taskName) || !PathEx.IsValidFileName(taskName))
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.taskNameText, "The task name contains one or more invalid characters");

				if (setFocus)
				{
					taskNameText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (!ScheduledTask.IsValidTaskName(taskName))
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.taskNameText, "The task name is not a valid filename");

				if (setFocus)
				{
					taskNameText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (ScheduledTask.Exists(taskName, true, true) && ((scheduledTask == null) || (string.Compare(taskName, scheduledTask.ShortTaskName, true) != 0)))
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.taskNameText, "A task with this name already exists, enter a unique name");

				if (setFocus)
				{
					taskNameText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				errorProvider1.SetError(this.taskNameText, string.Empty);
			}

			if (string.IsNullOrEmpty(userText.Text))
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.userText, "Enter a user name");

				if (setFocus)
				{
					userText.Focus();
					setFocus = false;
				}

				valid = false;

				// With no user name there is nothing to verify, so the account check below is
				// skipped.
				verifyCredentials = false;
			}
			else
			{
				errorProvider1.SetError(this.userText, string.Empty);
			}

			// An empty password is accepted only when runAsCheck is on; account checking runs only
			// when the caller asks and settings enable it.
			if (string.IsNullOrEmpty(passwordText.Text) && !runAsCheck.Checked)
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.passwordText, "Enter a password");

				if (setFocus)
				{
					passwordText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				bool passwordValid = true;

				if (verifyCredentials && PackageUISettings.Instance.VerifyAddScheduledTaskCredentials)
				{
					if (!ScheduledTasks.CheckAccountInformation(userText.Text, passwordText.Text, runAsCheck.Checked))
					{
						this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

						errorProvider1.SetError(this.passwordText, "The user name and password are not valid or password is incorrect.");

						if (setFocus)
						{
							passwordText.Focus();
							setFocus = false;
						}

						valid = false;
						passwordValid = false;
					}
				}

				// Clears the password mark only when verification did not just set one.
				if (passwordValid)
				{
					errorProvider1.SetError(this.passwordText, string.Empty);
				}
			}

			// Next is re-enabled only when every check passes; any failure above already disabled
			// it.
			if (valid)
			{
				this.mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.True;
			}

			return valid;
		}

		/// <summary>
		/// Follows the same pattern for the package file, the resolved output file and the
		/// environment. Each path field passes when it is valid as either a path or a file name.
		/// The output path must also end in a file name, so "out\" fails because Path.GetFileName
		/// returns an empty string.
		/// </summary>
		private bool ValidatePackageMainWizardPage(bool setFocus)
		{
			if (skipValidatePackageMainWizardPage) return false;

			bool valid = true;

			if (string.IsNullOrEmpty(packageFileText.Text))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.packageFileText, "Enter a package file path");

				if (setFocus)
				{
					packageFileText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (!PathEx.IsValidPath(packageFileText.Text) && !PathEx.IsValidFileName(packageFileText.Text))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.packageFileText, "The path contains one or more invalid characters");

				if (setFocus)
				{
					packageFileText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				errorProvider1.SetError(this.packageFileText, string.Empty);
			}

			string outputFile = GetOutputFile();

			if (string.IsNullOrEmpty(outputFile))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.outputFileText, "Enter an output file name");

				if (setFocus)
				{
					outputFileText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (!PathEx.IsValidPath(outputFile) && !PathEx.IsValidFileName(outputFile))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.outputFileText, "The path contains one or more invalid characters");

				if (setFocus)
				{
					outputFileText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (string.IsNullOrEmpty(Path.GetFileName(outputFile)))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.outputFileText, "Enter an output file name");

				if (setFocus)
				{
					outputFileText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				errorProvider1.SetError(this.outputFileText, string.Empty);
			}

			if (string.IsNullOrEmpty(environmentNameText.Text))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.environmentNameText, "Enter an environment name");

				if (setFocus)
				{
					environmentNameText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else if (!PathEx.IsValidPath(environmentNameText.Text) && !PathEx.IsValidFileName(environmentNameText.Text))
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.environmentNameText, "The environment contains one or more invalid characters");

				if (setFocus)
				{
					environmentNameText.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				errorProvider1.SetError(this.environmentNameText, string.Empty);
			}

			if (valid)
			{
				packageMainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.True;
			}

			return valid;
		}

		/// <summary>
		/// Requires at least one row; focus goes to the Add Package button so the user can add one.
		/// </summary>
		private bool ValidatePackagesWizardPage(bool setFocus)
		{
			if (skipValidatePackagesWizardPage) return false;

			bool valid = true;

			if (packagesListView.Items.Count == 0)
			{
				packagesWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.packagesListView, "Add at least one package");

				if (setFocus)
				{
					addPackageButton.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				errorProvider1.SetError(this.packagesListView, string.Empty);
			}

			if (valid)
			{
				packagesWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.True;
			}

			return valid;
		}

		/// <summary>
		/// Only the package-aware editor can report invalid variables; while the simple editor is
		/// shown, the page always passes. Success returns Next to its default state rather than
		/// forcing it on.
		/// </summary>
		private bool ValidatePackageVariablesWizardPage(bool setFocus)
		{
			if (skipValidatePackageVariablesWizardPage) return false;

			bool valid = true;

			if (editPackageEnvironmentVariablesControl1.Visible && editPackageEnvironmentVariablesControl1.ContainsInvalidVariables)
			{
				packageVariablesWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.False;

				errorProvider1.SetError(this.editPackageEnvironmentVariablesControl1, "Enter a valid value for all invalid variables");

				if (setFocus)
				{
					editPackageEnvironmentVariablesControl1.Focus();
					setFocus = false;
				}

				valid = false;
			}
			else
			{
				errorProvider1.SetError(this.editPackageEnvironmentVariablesControl1, string.Empty);
			}

			if (valid)
			{
				packageVariablesWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.Default;
			}

			return valid;
		}

		/// <summary>
		/// Saves the welcome page preference only when the user leaves that page with Next.
		/// </summary>
		private void welcomeWizardPage_NextButtonClick(object sender, WizardPageCancelEventArgs e)
		{
			PackageUISettings.Instance.ShowAddScheduledTaskWelcomePage = !doNotShowCheck.Checked;
		}

		private void wizard1_CancelButtonClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Collects each row's ScheduledPackage in list order, then creates or updates the system
		/// task. On failure the error is logged and shown, and DialogResult stays unset, so the
		/// wizard remains open. FinishButtonDialogResult is None in InitializeComponent, so the
		/// form closes with OK only from the last line here.
		/// </summary>
		private void wizard1_FinishButtonClick(object sender, EventArgs e)
		{
			List<ScheduledPackage> packages = new List<ScheduledPackage>();

			if (packagesListView.Items.Count != 0)
			{
				// item?.Tag together with OfType skips null rows and Tags that are not
				// ScheduledPackage.
				packages.AddRange(packagesListView.Items.Cast<ListViewItem>().Select(item => item?.Tag).OfType<ScheduledPackage>());
			}

			if (scheduledTask == null)
			{
				try
				{
					// A new task takes the trimmed name; Update keeps the existing one.
					ScheduledTask.Create(taskNameText.Text.Trim(), commentText.Text, userText.Text, passwordText.Text, runAsCheck.Checked, packages, scheduledTaskControl1.GetTriggers(), scheduledTaskControl1.GetIdleWaitMinutes());
				}
				catch (Exception error)
				{
					Lawg.Error(Log, error);

					ApplicationException exception = new ApplicationException("Unable to create task", error);
					ExceptionMessageBox message = new ExceptionMessageBox(exception)
					{
						Caption = "TorvoLio Combine",
						Symbol = ExceptionMessageBoxSymbol.Error,
					};

					message.Show(this);

					return;
				}
			}
			else
			{
				try
				{
					scheduledTask.Update(commentText.Text, userText.Text, passwordText.Text, runAsCheck.Checked, packages, scheduledTaskControl1.GetTriggers(), scheduledTaskControl1.GetIdleWaitMinutes());
				}
				catch (Exception error)
				{
					Lawg.Error(Log, error);

					ApplicationException exception = new ApplicationException("Unable to update task", error);
					ExceptionMessageBox message = new ExceptionMessageBox(exception)
					{
						Caption = "TorvoLio Combine",
						Symbol = ExceptionMessageBoxSymbol.Error,
					};

					message.Show(this);

					return;
				}
			}

			this.DialogResult = DialogResult.OK;
		}

		private void wizard1_SelectionChanging(object sender, WizardPageCancelEventArgs e)
		{
			// Rebuilds the summary whenever the changing page is the review page, so it reflects
			// edits made on any earlier page.
			if ("reviewWizardPage" == e.Page.Name)
			{
				UpdateReview();
			}
		}

		private void runAsCheck_CheckedChanged(object sender, EventArgs args)
		{
			// Once run-only-if-logged-on is checked, an empty password is acceptable, so Next
			// returns to its default state.
			if (runAsCheck.Checked)
			{
				mainWizardPage.NextButtonEnabled = WizardButtonEnabledDefault.Default;
			}
		}

		private void welcomeWizardPage_HelpButtonClick(object sender, EventArgs e)
		{
			// Wired to both the wizard's and the welcome page's Help button.
			HelpLink.ShowHelp(this, HelpLink.AddScheduledTaskWizard);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Holds components such as the error provider and the toolbars manager, which Dispose
		/// releases.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of wizard1.Pages matters. Indexes 0 to 4 are the linear welcome, task,
		/// packages, schedules and review pages. The three package pages follow review and are
		/// reached only through the jumps in the handlers. Tool keys created here are the strings
		/// used in UpdateTools and toolbarsManager_ToolClick.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ActiproSoftware.Wizard.WindowsClassicWizardRenderer windowsClassicWizardRenderer1 = new ActiproSoftware.Wizard.WindowsClassicWizardRenderer();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddScheduledTaskWizard));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("set");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("browse");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton3 = new Infragistics.Win.UltraWinEditors.EditorButton("browse");
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton4 = new Infragistics.Win.UltraWinEditors.EditorButton("browse");
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewRemove");
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewSelectAll");
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("packagesListViewPopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewNew");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewEdit");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewMoveUp");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewMoveDown");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewRemove");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewSelectAll");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewEdit");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewNew");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewMoveUp");
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("listViewMoveDown");
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("userNameCurrentUser");
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("userNamePopup");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("userNameReset");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("userNameCurrentUser");
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("userNameReset");
			this.wizard1 = new ActiproSoftware.Wizard.Wizard();
			this.welcomeWizardPage = new ActiproSoftware.Wizard.WizardWelcomePage();
			this.doNotShowCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.mainWizardPage = new ActiproSoftware.Wizard.WizardPage();
			this.runAsGroup = new Infragistics.Win.Misc.UltraGroupBox();
			this.runAsCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.passwordText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.userText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.commentText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.taskNameText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.packagesWizardPage = new ActiproSoftware.Wizard.WizardPage();
			this.moveDownButton = new Infragistics.Win.Misc.UltraButton();
			this.moveUpButton = new Infragistics.Win.Misc.UltraButton();
			this.addPackageButton = new Infragistics.Win.Misc.UltraButton();
			this.packagesListView = new System.Windows.Forms.ListView();
			this.idColumn = new System.Windows.Forms.ColumnHeader();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.pathColumn = new System.Windows.Forms.ColumnHeader();
			this.outputFileColumn = new System.Windows.Forms.ColumnHeader();
			this.environmentColumn = new System.Windows.Forms.ColumnHeader();
			this.optionsColumn = new System.Windows.Forms.ColumnHeader();
			this.schedulesWizardPage = new ActiproSoftware.Wizard.WizardPage();
			this.scheduledTaskControl1 = new PeltaVik.Scheduling.UI.ScheduledTaskControl();
			this.reviewWizardPage = new ActiproSoftware.Wizard.WizardWelcomePage();
			this.settingsTextBox = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.label5 = new System.Windows.Forms.Label();
			this.packageMainWizardPage = new ActiproSoftware.Wizard.WizardPage();
			this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
			this.environmentNameText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.outputAppendCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.overwriteCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.outputFileText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.packageFileText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.packageOptionsWizardPage = new ActiproSoftware.Wizard.WizardPage();
			this.changeHistoryCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
			this.terminateBatchCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
			this.recoveryCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.deployCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.testConnectivityCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.ignoreMissingFilesCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.ignoreEmptyScriptsCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.includeActualExecutionPlanCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.verboseCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.packageVariablesWizardPage = new ActiproSoftware.Wizard.WizardPage();
			this.simpleEditEnvironmentVariableCollectionControl = new PeltaVik.Containers.UI.SimpleEditEnvironmentVariableCollectionControl();
			this.editPackageEnvironmentVariablesControl1 = new EditPackageEnvironmentVariablesControl();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._wizard1_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._wizard1_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._wizard1_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._wizard1_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.wizard1)).BeginInit();
			this.welcomeWizardPage.SuspendLayout();
			this.mainWizardPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.runAsGroup)).BeginInit();
			this.runAsGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.passwordText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.userText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.commentText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.taskNameText)).BeginInit();
			this.packagesWizardPage.SuspendLayout();
			this.schedulesWizardPage.SuspendLayout();
			this.reviewWizardPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.settingsTextBox)).BeginInit();
			this.packageMainWizardPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.environmentNameText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.outputAppendCombo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.outputFileText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.packageFileText)).BeginInit();
			this.packageOptionsWizardPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.recoveryCombo)).BeginInit();
			this.packageVariablesWizardPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			this.SuspendLayout();
			// 
			// wizard1
			// 
			this.wizard1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizard1.FinishButtonDialogResult = System.Windows.Forms.DialogResult.None;
			this.wizard1.FormAcceptButton = ActiproSoftware.Wizard.WizardAcceptButtonDefault.NextOrFinish;
			this.wizard1.FormCancelButton = ActiproSoftware.Wizard.WizardCancelButtonDefault.Cancel;
			this.wizard1.Location = new System.Drawing.Point(0, 0);
			this.wizard1.Name = "wizard1";
			this.wizard1.Pages.AddRange(new ActiproSoftware.Wizard.WizardPage[] {
            this.welcomeWizardPage,
            this.mainWizardPage,
            this.packagesWizardPage,
            this.schedulesWizardPage,
            this.reviewWizardPage,
            this.packageMainWizardPage,
            this.packageOptionsWizardPage,
            this.packageVariablesWizardPage});
			this.wizard1.Renderer = windowsClassicWizardRenderer1;
			this.wizard1.Size = new System.Drawing.Size(536, 442);
			this.wizard1.TabIndex = 0;
			this.wizard1.Text = "wizard1";
			this.wizard1.CancelButtonClick += new System.EventHandler(this.wizard1_CancelButtonClick);
			this.wizard1.HelpButtonClick += new System.EventHandler(this.welcomeWizardPage_HelpButtonClick);
			this.wizard1.FinishButtonClick += new System.EventHandler(this.wizard1_FinishButtonClick);
			this.wizard1.SelectionChanging += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.wizard1_SelectionChanging);
			// 
			// welcomeWizardPage
			// 
			this.welcomeWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.welcomeWizardPage.BackColor = System.Drawing.SystemColors.Window;
			this.welcomeWizardPage.Controls.Add(this.doNotShowCheck);
			this.welcomeWizardPage.Controls.Add(this.label2);
			this.welcomeWizardPage.Controls.Add(this.label1);
			this.welcomeWizardPage.IsInteriorPage = false;
			this.welcomeWizardPage.Location = new System.Drawing.Point(0, 0);
			this.welcomeWizardPage.Name = "welcomeWizardPage";
			this.welcomeWizardPage.PageCaption = "";
			this.welcomeWizardPage.PageDescription = "";
			this.welcomeWizardPage.Size = new System.Drawing.Size(536, 403);
			this.welcomeWizardPage.TabIndex = 0;
			this.welcomeWizardPage.WatermarkImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.welcomeWizardPage.HelpButtonClick += new System.EventHandler(this.welcomeWizardPage_HelpButtonClick);
			this.welcomeWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.welcomeWizardPage_NextButtonClick);
			// 
			// doNotShowCheck
			// 
			this.doNotShowCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.doNotShowCheck.Location = new System.Drawing.Point(184, 372);
			this.doNotShowCheck.Name = "doNotShowCheck";
			this.doNotShowCheck.Size = new System.Drawing.Size(280, 20);
			this.doNotShowCheck.TabIndex = 3;
			this.doNotShowCheck.Text = "Do not show welcome page next time";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(178, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(316, 244);
			this.label2.TabIndex = 1;
			this.label2.Text = resources.GetString("label2.Text");
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(176, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(309, 55);
			this.label1.TabIndex = 0;
			this.label1.Text = "Welcome to the Add Scheduled Task Wizard";
			// 
			// mainWizardPage
			// 
			this.mainWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mainWizardPage.Controls.Add(this.runAsGroup);
			this.mainWizardPage.Controls.Add(this.commentText);
			this.mainWizardPage.Controls.Add(this.ultraLabel2);
			this.mainWizardPage.Controls.Add(this.taskNameText);
			this.mainWizardPage.Controls.Add(this.ultraLabel1);
			this.mainWizardPage.InteriorPageHeaderImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.mainWizardPage.Location = new System.Drawing.Point(16, 76);
			this.mainWizardPage.Name = "mainWizardPage";
			this.mainWizardPage.PageCaption = "Task Information";
			this.mainWizardPage.PageDescription = "Enter the name of the scheduled task, an optional comment, and the user to run the task.";
			this.mainWizardPage.PageTitleBarText = "Task Information";
			this.mainWizardPage.Size = new System.Drawing.Size(504, 311);
			this.mainWizardPage.TabIndex = 1;
			this.mainWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.mainWizardPage_NextButtonClick);
			// 
			// runAsGroup
			// 
			this.runAsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.runAsGroup.Controls.Add(this.runAsCheck);
			this.runAsGroup.Controls.Add(this.ultraLabel8);
			this.runAsGroup.Controls.Add(this.passwordText);
			this.runAsGroup.Controls.Add(this.ultraLabel7);
			this.runAsGroup.Controls.Add(this.userText);
			this.runAsGroup.Location = new System.Drawing.Point(16, 206);
			this.runAsGroup.Name = "runAsGroup";
			this.runAsGroup.Size = new System.Drawing.Size(472, 102);
			this.runAsGroup.TabIndex = 8;
			this.runAsGroup.Text = "Run as";
			// 
			// runAsCheck
			// 
			this.runAsCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.runAsCheck.Location = new System.Drawing.Point(86, 74);
			this.runAsCheck.Name = "runAsCheck";
			this.runAsCheck.Size = new System.Drawing.Size(367, 20);
			this.runAsCheck.TabIndex = 13;
			this.runAsCheck.Text = "Run only if logged on";
			this.runAsCheck.CheckedChanged += new System.EventHandler(this.runAsCheck_CheckedChanged);
			// 
			// ultraLabel8
			// 
			appearance1.TextVAlignAsString = "Middle";
			this.ultraLabel8.Appearance = appearance1;
			this.ultraLabel8.Location = new System.Drawing.Point(6, 47);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new System.Drawing.Size(70, 21);
			this.ultraLabel8.TabIndex = 12;
			this.ultraLabel8.Text = "Password:";
			// 
			// passwordText
			// 
			this.passwordText.Location = new System.Drawing.Point(82, 47);
			this.passwordText.Name = "passwordText";
			this.passwordText.NullText = "<Enter password>";
			appearance2.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.passwordText.NullTextAppearance = appearance2;
			this.passwordText.PasswordChar = '*';
			this.passwordText.Size = new System.Drawing.Size(254, 21);
			this.passwordText.TabIndex = 11;
			this.passwordText.TextChanged += new System.EventHandler(this.passwordText_TextChanged);
			this.passwordText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.passwordText_EditorButtonClick);
			// 
			// ultraLabel7
			// 
			appearance3.TextVAlignAsString = "Middle";
			this.ultraLabel7.Appearance = appearance3;
			this.ultraLabel7.Location = new System.Drawing.Point(6, 20);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new System.Drawing.Size(70, 21);
			this.ultraLabel7.TabIndex = 10;
			this.ultraLabel7.Text = "User Name:";
			// 
			// userText
			// 
			appearance4.Image = global::PeltaVik.Packages.UI.Properties.Resources.databaseLoginSingle;
			editorButton1.Appearance = appearance4;
			editorButton1.Key = "set";
			this.userText.ButtonsRight.Add(editorButton1);
			this.userText.Location = new System.Drawing.Point(82, 20);
			this.userText.Name = "userText";
			this.userText.NullText = "<Enter user name>";
			appearance5.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.userText.NullTextAppearance = appearance5;
			this.userText.Size = new System.Drawing.Size(254, 21);
			this.userText.TabIndex = 9;
			this.userText.TextChanged += new System.EventHandler(this.userText_TextChanged);
			this.userText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.userText_EditorButtonClick);
			// 
			// commentText
			// 
			this.commentText.AcceptsReturn = true;
			this.commentText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.commentText.Location = new System.Drawing.Point(16, 78);
			this.commentText.MaxLength = 260;
			this.commentText.Multiline = true;
			this.commentText.Name = "commentText";
			this.commentText.NullText = "<Enter an optional comment>";
			appearance6.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.commentText.NullTextAppearance = appearance6;
			this.commentText.Size = new System.Drawing.Size(472, 122);
			this.commentText.TabIndex = 7;
			this.commentText.WordWrap = false;
			// 
			// ultraLabel2
			// 
			appearance7.TextVAlignAsString = "Middle";
			this.ultraLabel2.Appearance = appearance7;
			this.ultraLabel2.Location = new System.Drawing.Point(16, 54);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(70, 21);
			this.ultraLabel2.TabIndex = 6;
			this.ultraLabel2.Text = "Comment:";
			// 
			// taskNameText
			// 
			this.taskNameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.taskNameText.Location = new System.Drawing.Point(16, 27);
			this.taskNameText.MaxLength = 230;
			this.taskNameText.Name = "taskNameText";
			this.taskNameText.NullText = "<Enter task name>";
			appearance8.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.taskNameText.NullTextAppearance = appearance8;
			this.taskNameText.Size = new System.Drawing.Size(472, 21);
			this.taskNameText.TabIndex = 5;
			this.taskNameText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.taskNameText_KeyPress);
			this.taskNameText.TextChanged += new System.EventHandler(this.taskNameText_TextChanged);
			// 
			// ultraLabel1
			// 
			appearance9.TextVAlignAsString = "Middle";
			this.ultraLabel1.Appearance = appearance9;
			this.ultraLabel1.Location = new System.Drawing.Point(16, 3);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(70, 21);
			this.ultraLabel1.TabIndex = 4;
			this.ultraLabel1.Text = "Task Name:";
			// 
			// packagesWizardPage
			// 
			this.packagesWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.packagesWizardPage.Controls.Add(this.moveDownButton);
			this.packagesWizardPage.Controls.Add(this.moveUpButton);
			this.packagesWizardPage.Controls.Add(this.addPackageButton);
			this.packagesWizardPage.Controls.Add(this.packagesListView);
			this.packagesWizardPage.InteriorPageHeaderImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.packagesWizardPage.Location = new System.Drawing.Point(16, 76);
			this.packagesWizardPage.Name = "packagesWizardPage";
			this.packagesWizardPage.PageCaption = "Add Packages";
			this.packagesWizardPage.PageDescription = "Add one or more packages to execute as part of this scheduled task.";
			this.packagesWizardPage.PageTitleBarText = "Add Packages";
			this.packagesWizardPage.Size = new System.Drawing.Size(504, 311);
			this.packagesWizardPage.TabIndex = 3;
			this.packagesWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.packagesWizardPage_NextButtonClick);
			// 
			// moveDownButton
			// 
			this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance10.Image = global::PeltaVik.Packages.UI.Properties.Resources.moveDown;
			appearance10.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance10.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.moveDownButton.Appearance = appearance10;
			this.moveDownButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.moveDownButton.Location = new System.Drawing.Point(484, 24);
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.ShowFocusRect = false;
			this.moveDownButton.Size = new System.Drawing.Size(20, 20);
			this.moveDownButton.TabIndex = 5;
			this.moveDownButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
			// 
			// moveUpButton
			// 
			this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance11.Image = global::PeltaVik.Packages.UI.Properties.Resources.moveUp;
			appearance11.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance11.ImageVAlign = Infragistics.Win.VAlign.Middle;
			this.moveUpButton.Appearance = appearance11;
			this.moveUpButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;
			this.moveUpButton.Location = new System.Drawing.Point(484, 3);
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.ShowFocusRect = false;
			this.moveUpButton.Size = new System.Drawing.Size(20, 20);
			this.moveUpButton.TabIndex = 4;
			this.moveUpButton.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
			// 
			// addPackageButton
			// 
			this.addPackageButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.addPackageButton.Location = new System.Drawing.Point(366, 288);
			this.addPackageButton.Name = "addPackageButton";
			this.addPackageButton.Size = new System.Drawing.Size(112, 23);
			this.addPackageButton.TabIndex = 3;
			this.addPackageButton.Text = "Add Package  >";
			this.addPackageButton.Click += new System.EventHandler(this.addPackageButton_Click);
			// 
			// packagesListView
			// 
			this.packagesListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.packagesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.idColumn,
            this.nameColumn,
            this.pathColumn,
            this.outputFileColumn,
            this.environmentColumn,
            this.optionsColumn});
			this.toolbarsManager.SetContextMenuUltra(this.packagesListView, "packagesListViewPopup");
			this.packagesListView.FullRowSelect = true;
			this.packagesListView.GridLines = true;
			this.packagesListView.HideSelection = false;
			this.packagesListView.Location = new System.Drawing.Point(0, 0);
			this.packagesListView.Name = "packagesListView";
			this.packagesListView.Size = new System.Drawing.Size(478, 282);
			this.packagesListView.TabIndex = 1;
			this.packagesListView.UseCompatibleStateImageBehavior = false;
			this.packagesListView.View = System.Windows.Forms.View.Details;
			this.packagesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.packagesListView_MouseDoubleClick);
			this.packagesListView.SelectedIndexChanged += new System.EventHandler(this.packagesListView_SelectedIndexChanged);
			this.packagesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.packagesListView_KeyDown);
			// 
			// idColumn
			// 
			this.idColumn.Text = "";
			this.idColumn.Width = 30;
			// 
			// nameColumn
			// 
			this.nameColumn.Text = "Name";
			this.nameColumn.Width = 125;
			// 
			// pathColumn
			// 
			this.pathColumn.Text = "Path";
			this.pathColumn.Width = 150;
			// 
			// outputFileColumn
			// 
			this.outputFileColumn.Text = "Output File";
			this.outputFileColumn.Width = 150;
			// 
			// environmentColumn
			// 
			this.environmentColumn.Text = "Environment";
			this.environmentColumn.Width = 150;
			// 
			// optionsColumn
			// 
			this.optionsColumn.Text = "Options";
			this.optionsColumn.Width = 150;
			// 
			// schedulesWizardPage
			// 
			this.schedulesWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.schedulesWizardPage.Controls.Add(this.scheduledTaskControl1);
			this.schedulesWizardPage.InteriorPageHeaderImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.schedulesWizardPage.Location = new System.Drawing.Point(16, 76);
			this.schedulesWizardPage.Name = "schedulesWizardPage";
			this.schedulesWizardPage.PageCaption = "Execution Schedule";
			this.schedulesWizardPage.PageDescription = "Enter one or more schedules which determine when the package(s) will be executed.";
			this.schedulesWizardPage.PageTitleBarText = "Execution Schedule";
			this.schedulesWizardPage.Size = new System.Drawing.Size(504, 311);
			this.schedulesWizardPage.TabIndex = 7;
			// 
			// scheduledTaskControl1
			// 
			this.scheduledTaskControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scheduledTaskControl1.Location = new System.Drawing.Point(0, 0);
			this.scheduledTaskControl1.Name = "scheduledTaskControl1";
			this.scheduledTaskControl1.Size = new System.Drawing.Size(504, 311);
			this.scheduledTaskControl1.TabIndex = 0;
			// 
			// reviewWizardPage
			// 
			this.reviewWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.reviewWizardPage.BackColor = System.Drawing.SystemColors.Window;
			this.reviewWizardPage.Controls.Add(this.settingsTextBox);
			this.reviewWizardPage.Controls.Add(this.label5);
			this.reviewWizardPage.FinishButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.Default;
			this.reviewWizardPage.IsInteriorPage = false;
			this.reviewWizardPage.Location = new System.Drawing.Point(0, 0);
			this.reviewWizardPage.Name = "reviewWizardPage";
			this.reviewWizardPage.PageCaption = "";
			this.reviewWizardPage.PageDescription = "";
			this.reviewWizardPage.Size = new System.Drawing.Size(536, 403);
			this.reviewWizardPage.TabIndex = 2;
			this.reviewWizardPage.WatermarkImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			// 
			// settingsTextBox
			// 
			this.settingsTextBox.AlwaysInEditMode = true;
			this.settingsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance12.BackColor = System.Drawing.Color.White;
			this.settingsTextBox.Appearance = appearance12;
			this.settingsTextBox.BackColor = System.Drawing.Color.White;
			this.settingsTextBox.Location = new System.Drawing.Point(200, 72);
			this.settingsTextBox.Multiline = true;
			this.settingsTextBox.Name = "settingsTextBox";
			this.settingsTextBox.Nullable = false;
			this.settingsTextBox.ReadOnly = true;
			this.settingsTextBox.Scrollbars = System.Windows.Forms.ScrollBars.Both;
			this.settingsTextBox.Size = new System.Drawing.Size(304, 293);
			this.settingsTextBox.TabIndex = 3;
			this.settingsTextBox.Enter += new System.EventHandler(this.settingsTextBox_Enter);
			// 
			// label5
			// 
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.Location = new System.Drawing.Point(176, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(344, 32);
			this.label5.TabIndex = 2;
			this.label5.Text = "Ready to add a Scheduled Task with these settings:";
			// 
			// packageMainWizardPage
			// 
			this.packageMainWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.packageMainWizardPage.Controls.Add(this.ultraLabel9);
			this.packageMainWizardPage.Controls.Add(this.environmentNameText);
			this.packageMainWizardPage.Controls.Add(this.outputAppendCombo);
			this.packageMainWizardPage.Controls.Add(this.ultraLabel5);
			this.packageMainWizardPage.Controls.Add(this.overwriteCheck);
			this.packageMainWizardPage.Controls.Add(this.outputFileText);
			this.packageMainWizardPage.Controls.Add(this.ultraLabel4);
			this.packageMainWizardPage.Controls.Add(this.packageFileText);
			this.packageMainWizardPage.Controls.Add(this.ultraLabel3);
			this.packageMainWizardPage.InteriorPageHeaderImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.packageMainWizardPage.Location = new System.Drawing.Point(16, 76);
			this.packageMainWizardPage.Name = "packageMainWizardPage";
			this.packageMainWizardPage.PageCaption = "Add Package";
			this.packageMainWizardPage.PageDescription = "Select a package file and specify where to save the results and which Environment to execute the package against.";
			this.packageMainWizardPage.PageTitleBarText = "Add Package";
			this.packageMainWizardPage.Size = new System.Drawing.Size(504, 311);
			this.packageMainWizardPage.TabIndex = 4;
			this.packageMainWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.packageMainWizardPage_NextButtonClick);
			this.packageMainWizardPage.BackButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.packageMainWizardPage_BackButtonClick);
			// 
			// ultraLabel9
			// 
			appearance13.TextVAlignAsString = "Middle";
			this.ultraLabel9.Appearance = appearance13;
			this.ultraLabel9.Location = new System.Drawing.Point(17, 116);
			this.ultraLabel9.Name = "ultraLabel9";
			this.ultraLabel9.Size = new System.Drawing.Size(92, 21);
			this.ultraLabel9.TabIndex = 7;
			this.ultraLabel9.Text = "Environment:";
			// 
			// environmentNameText
			// 
			this.environmentNameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			editorButton2.Key = "browse";
			editorButton2.Text = " ...";
			this.environmentNameText.ButtonsRight.Add(editorButton2);
			this.environmentNameText.Location = new System.Drawing.Point(115, 116);
			this.environmentNameText.Name = "environmentNameText";
			this.environmentNameText.NullText = "<Enter environment name>";
			appearance14.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.environmentNameText.NullTextAppearance = appearance14;
			this.environmentNameText.Size = new System.Drawing.Size(357, 21);
			this.environmentNameText.TabIndex = 8;
			this.environmentNameText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.environmentNameText_KeyPress);
			this.environmentNameText.TextChanged += new System.EventHandler(this.environmentNameText_TextChanged);
			this.environmentNameText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.environmentNameText_EditorButtonClick);
			// 
			// outputAppendCombo
			// 
			this.outputAppendCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.outputAppendCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem1.DataValue = "ValueListItem0";
			valueListItem1.DisplayText = "Nothing";
			valueListItem2.DataValue = "ValueListItem1";
			valueListItem2.DisplayText = "Date and Time";
			valueListItem3.DataValue = "ValueListItem2";
			valueListItem3.DisplayText = "Date";
			valueListItem4.DataValue = "ValueListItem3";
			valueListItem4.DisplayText = "Time";
			this.outputAppendCombo.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4});
			this.outputAppendCombo.Location = new System.Drawing.Point(271, 62);
			this.outputAppendCombo.Name = "outputAppendCombo";
			this.outputAppendCombo.Size = new System.Drawing.Size(150, 21);
			this.outputAppendCombo.TabIndex = 5;
			// 
			// ultraLabel5
			// 
			appearance15.TextVAlignAsString = "Middle";
			this.ultraLabel5.Appearance = appearance15;
			this.ultraLabel5.Location = new System.Drawing.Point(115, 62);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(150, 21);
			this.ultraLabel5.TabIndex = 4;
			this.ultraLabel5.Text = "Append to output filename:";
			// 
			// overwriteCheck
			// 
			this.overwriteCheck.Location = new System.Drawing.Point(115, 86);
			this.overwriteCheck.Name = "overwriteCheck";
			this.overwriteCheck.Size = new System.Drawing.Size(192, 21);
			this.overwriteCheck.TabIndex = 6;
			this.overwriteCheck.Text = "Overwrite output file if exists";
			// 
			// outputFileText
			// 
			this.outputFileText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			editorButton3.Key = "browse";
			editorButton3.Text = " ...";
			this.outputFileText.ButtonsRight.Add(editorButton3);
			this.outputFileText.Location = new System.Drawing.Point(115, 35);
			this.outputFileText.Name = "outputFileText";
			this.outputFileText.NullText = "<Enter output file path>";
			appearance16.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.outputFileText.NullTextAppearance = appearance16;
			this.outputFileText.Size = new System.Drawing.Size(357, 21);
			this.outputFileText.TabIndex = 3;
			this.outputFileText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.outputFileText_KeyPress);
			this.outputFileText.TextChanged += new System.EventHandler(this.outputFileText_TextChanged);
			this.outputFileText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.outputFileText_EditorButtonClick);
			// 
			// ultraLabel4
			// 
			appearance17.TextVAlignAsString = "Middle";
			this.ultraLabel4.Appearance = appearance17;
			this.ultraLabel4.Location = new System.Drawing.Point(17, 35);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(92, 21);
			this.ultraLabel4.TabIndex = 2;
			this.ultraLabel4.Text = "Output file:";
			// 
			// packageFileText
			// 
			this.packageFileText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			editorButton4.Key = "browse";
			editorButton4.Text = " ...";
			this.packageFileText.ButtonsRight.Add(editorButton4);
			this.packageFileText.Location = new System.Drawing.Point(115, 3);
			this.packageFileText.Name = "packageFileText";
			this.packageFileText.NullText = "<Enter package file path>";
			appearance18.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.packageFileText.NullTextAppearance = appearance18;
			this.packageFileText.Size = new System.Drawing.Size(357, 21);
			this.packageFileText.TabIndex = 1;
			this.packageFileText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.packageFileText_KeyPress);
			this.packageFileText.TextChanged += new System.EventHandler(this.packageFileText_TextChanged);
			this.packageFileText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.packageFileText_EditorButtonClick);
			// 
			// ultraLabel3
			// 
			appearance19.TextVAlignAsString = "Middle";
			this.ultraLabel3.Appearance = appearance19;
			this.ultraLabel3.Location = new System.Drawing.Point(17, 3);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(92, 21);
			this.ultraLabel3.TabIndex = 0;
			this.ultraLabel3.Text = "Package file:";
			// 
			// packageOptionsWizardPage
			// 
			this.packageOptionsWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.packageOptionsWizardPage.Controls.Add(this.changeHistoryCheck);
			this.packageOptionsWizardPage.Controls.Add(this.panel3);
			this.packageOptionsWizardPage.Controls.Add(this.panel4);
			this.packageOptionsWizardPage.Controls.Add(this.ultraLabel11);
			this.packageOptionsWizardPage.Controls.Add(this.terminateBatchCheck);
			this.packageOptionsWizardPage.Controls.Add(this.panel2);
			this.packageOptionsWizardPage.Controls.Add(this.panel1);
			this.packageOptionsWizardPage.Controls.Add(this.ultraLabel10);
			this.packageOptionsWizardPage.Controls.Add(this.recoveryCombo);
			this.packageOptionsWizardPage.Controls.Add(this.ultraLabel6);
			this.packageOptionsWizardPage.Controls.Add(this.deployCheck);
			this.packageOptionsWizardPage.Controls.Add(this.testConnectivityCheck);
			this.packageOptionsWizardPage.Controls.Add(this.ignoreMissingFilesCheck);
			this.packageOptionsWizardPage.Controls.Add(this.ignoreEmptyScriptsCheck);
			this.packageOptionsWizardPage.Controls.Add(this.includeActualExecutionPlanCheck);
			this.packageOptionsWizardPage.Controls.Add(this.verboseCheck);
			this.packageOptionsWizardPage.InteriorPageHeaderImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.packageOptionsWizardPage.Location = new System.Drawing.Point(16, 76);
			this.packageOptionsWizardPage.Name = "packageOptionsWizardPage";
			this.packageOptionsWizardPage.PageCaption = "Additional Package Options";
			this.packageOptionsWizardPage.PageDescription = "Set the options for the package being added.";
			this.packageOptionsWizardPage.PageTitleBarText = "Additional Package Options";
			this.packageOptionsWizardPage.Size = new System.Drawing.Size(504, 311);
			this.packageOptionsWizardPage.TabIndex = 5;
			this.packageOptionsWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.packageOptionsWizardPage_NextButtonClick);
			// 
			// changeHistoryCheck
			// 
			this.changeHistoryCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance20.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.changeHistoryCheck.Appearance = appearance20;
			this.changeHistoryCheck.Checked = true;
			this.changeHistoryCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.changeHistoryCheck.Location = new System.Drawing.Point(16, 175);
			this.changeHistoryCheck.Name = "changeHistoryCheck";
			this.changeHistoryCheck.Size = new System.Drawing.Size(458, 20);
			this.changeHistoryCheck.TabIndex = 9;
			this.changeHistoryCheck.Text = "Save Package results to Change History repository";
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panel3.Location = new System.Drawing.Point(16, 201);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(474, 1);
			this.panel3.TabIndex = 13;
			// 
			// panel4
			// 
			this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel4.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel4.Location = new System.Drawing.Point(16, 200);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(474, 1);
			this.panel4.TabIndex = 12;
			// 
			// ultraLabel11
			// 
			this.ultraLabel11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance21.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.ultraLabel11.Appearance = appearance21;
			this.ultraLabel11.Location = new System.Drawing.Point(36, 233);
			this.ultraLabel11.Name = "ultraLabel11";
			this.ultraLabel11.Size = new System.Drawing.Size(468, 78);
			this.ultraLabel11.TabIndex = 11;
			this.ultraLabel11.Text = "Note: If multiple Packages are scheduled for execution and the current Package encounters any errors, you can cancel the execution of the remaining Packages by checking this option.";
			// 
			// terminateBatchCheck
			// 
			this.terminateBatchCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance22.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.terminateBatchCheck.Appearance = appearance22;
			this.terminateBatchCheck.Checked = true;
			this.terminateBatchCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.terminateBatchCheck.Location = new System.Drawing.Point(16, 207);
			this.terminateBatchCheck.Name = "terminateBatchCheck";
			this.terminateBatchCheck.Size = new System.Drawing.Size(458, 20);
			this.terminateBatchCheck.TabIndex = 10;
			this.terminateBatchCheck.Text = "Cancel execution of remaining Packages if any errors occur for this Package";
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panel2.Location = new System.Drawing.Point(16, 168);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(474, 1);
			this.panel2.TabIndex = 11;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Location = new System.Drawing.Point(16, 167);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(474, 1);
			this.panel1.TabIndex = 10;
			// 
			// ultraLabel10
			// 
			this.ultraLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance23.TextTrimming = Infragistics.Win.TextTrimming.Word;
			this.ultraLabel10.Appearance = appearance23;
			this.ultraLabel10.Location = new System.Drawing.Point(122, 130);
			this.ultraLabel10.Name = "ultraLabel10";
			this.ultraLabel10.Size = new System.Drawing.Size(352, 34);
			this.ultraLabel10.TabIndex = 8;
			this.ultraLabel10.Text = "Note: The recovery type determines if Package execution continues in case of script execution error.";
			// 
			// recoveryCombo
			// 
			this.recoveryCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem5.DataValue = "ValueListItem0";
			valueListItem5.DisplayText = "Continue on non-errored DBs only";
			valueListItem6.DataValue = "ValueListItem1";
			valueListItem6.DisplayText = "Stop all";
			valueListItem7.DataValue = "ValueListItem2";
			valueListItem7.DisplayText = "Continue all";
			this.recoveryCombo.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem5,
            valueListItem6,
            valueListItem7});
			this.recoveryCombo.Location = new System.Drawing.Point(122, 103);
			this.recoveryCombo.Name = "recoveryCombo";
			this.recoveryCombo.Size = new System.Drawing.Size(271, 21);
			this.recoveryCombo.TabIndex = 7;
			// 
			// ultraLabel6
			// 
			appearance24.TextVAlignAsString = "Middle";
			this.ultraLabel6.Appearance = appearance24;
			this.ultraLabel6.Location = new System.Drawing.Point(16, 103);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(100, 21);
			this.ultraLabel6.TabIndex = 6;
			this.ultraLabel6.Text = "Recovery Type:";
			// 
			// deployCheck
			// 
			this.deployCheck.Checked = true;
			this.deployCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.deployCheck.Location = new System.Drawing.Point(36, 73);
			this.deployCheck.Name = "deployCheck";
			this.deployCheck.Size = new System.Drawing.Size(438, 20);
			this.deployCheck.TabIndex = 5;
			this.deployCheck.Text = "Cancel execution if any databases could not be connected";
			// 
			// testConnectivityCheck
			// 
			this.testConnectivityCheck.Checked = true;
			this.testConnectivityCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.testConnectivityCheck.Location = new System.Drawing.Point(16, 51);
			this.testConnectivityCheck.Name = "testConnectivityCheck";
			this.testConnectivityCheck.Size = new System.Drawing.Size(458, 20);
			this.testConnectivityCheck.TabIndex = 4;
			this.testConnectivityCheck.Text = "Test database connectivity before Package execution";
			this.testConnectivityCheck.CheckedChanged += new System.EventHandler(this.testConnectivityCheck_CheckedChanged);
			// 
			// ignoreMissingFilesCheck
			// 
			this.ignoreMissingFilesCheck.Location = new System.Drawing.Point(218, 22);
			this.ignoreMissingFilesCheck.Name = "ignoreMissingFilesCheck";
			this.ignoreMissingFilesCheck.Size = new System.Drawing.Size(196, 20);
			this.ignoreMissingFilesCheck.TabIndex = 3;
			this.ignoreMissingFilesCheck.Text = "Ignore missing files";
			// 
			// ignoreEmptyScriptsCheck
			// 
			this.ignoreEmptyScriptsCheck.Location = new System.Drawing.Point(218, 0);
			this.ignoreEmptyScriptsCheck.Name = "ignoreEmptyScriptsCheck";
			this.ignoreEmptyScriptsCheck.Size = new System.Drawing.Size(196, 20);
			this.ignoreEmptyScriptsCheck.TabIndex = 1;
			this.ignoreEmptyScriptsCheck.Text = "Ignore empty scripts";
			// 
			// includeActualExecutionPlanCheck
			// 
			this.includeActualExecutionPlanCheck.Location = new System.Drawing.Point(16, 22);
			this.includeActualExecutionPlanCheck.Name = "includeActualExecutionPlanCheck";
			this.includeActualExecutionPlanCheck.Size = new System.Drawing.Size(196, 20);
			this.includeActualExecutionPlanCheck.TabIndex = 2;
			this.includeActualExecutionPlanCheck.Text = "Include actual execution plan";
			// 
			// verboseCheck
			// 
			this.verboseCheck.Checked = true;
			this.verboseCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.verboseCheck.Location = new System.Drawing.Point(16, 0);
			this.verboseCheck.Name = "verboseCheck";
			this.verboseCheck.Size = new System.Drawing.Size(196, 20);
			this.verboseCheck.TabIndex = 0;
			this.verboseCheck.Text = "Verbose logging";
			// 
			// packageVariablesWizardPage
			// 
			this.packageVariablesWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.packageVariablesWizardPage.Controls.Add(this.simpleEditEnvironmentVariableCollectionControl);
			this.packageVariablesWizardPage.Controls.Add(this.editPackageEnvironmentVariablesControl1);
			this.packageVariablesWizardPage.FinishButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.False;
			this.packageVariablesWizardPage.InteriorPageHeaderImage = global::PeltaVik.Packages.UI.Properties.Resources.scheduledTaskNew1;
			this.packageVariablesWizardPage.Location = new System.Drawing.Point(16, 76);
			this.packageVariablesWizardPage.Name = "packageVariablesWizardPage";
			this.packageVariablesWizardPage.NextButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.Default;
			this.packageVariablesWizardPage.PageCaption = "Environment Variables";
			this.packageVariablesWizardPage.PageDescription = "Add or define environment variables that should be used when executing the associated package.";
			this.packageVariablesWizardPage.PageTitleBarText = "Environment Variables";
			this.packageVariablesWizardPage.Size = new System.Drawing.Size(504, 311);
			this.packageVariablesWizardPage.TabIndex = 6;
			this.packageVariablesWizardPage.NextButtonClick += new ActiproSoftware.Wizard.WizardPageCancelEventHandler(this.packageVariablesWizardPage_NextButtonClick);
			// 
			// simpleEditEnvironmentVariableCollectionControl
			// 
			this.simpleEditEnvironmentVariableCollectionControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.simpleEditEnvironmentVariableCollectionControl.Location = new System.Drawing.Point(0, 0);
			this.simpleEditEnvironmentVariableCollectionControl.Name = "simpleEditEnvironmentVariableCollectionControl";
			this.simpleEditEnvironmentVariableCollectionControl.Size = new System.Drawing.Size(488, 311);
			this.simpleEditEnvironmentVariableCollectionControl.TabIndex = 1;
			// 
			// editPackageEnvironmentVariablesControl1
			// 
			this.editPackageEnvironmentVariablesControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.editPackageEnvironmentVariablesControl1.Location = new System.Drawing.Point(0, 0);
			this.editPackageEnvironmentVariablesControl1.Name = "editPackageEnvironmentVariablesControl1";
			this.editPackageEnvironmentVariablesControl1.Size = new System.Drawing.Size(488, 311);
			this.editPackageEnvironmentVariablesControl1.TabIndex = 0;
			this.editPackageEnvironmentVariablesControl1.VariablesChanged += new System.EventHandler<System.EventArgs>(this.editPackageEnvironmentVariablesControl1_VariablesChanged);
			// 
			// errorProvider1
			// 
			this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider1.ContainerControl = this;
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this.wizard1;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			appearance25.Image = global::PeltaVik.Packages.UI.Properties.Resources.editDelete;
			buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance25;
			buttonTool1.SharedProps.Caption = "Remove";
			buttonTool2.SharedProps.Caption = "Select All";
			popupMenuTool1.SharedProps.Caption = "Packages List View";
			buttonTool5.InstanceProps.IsFirstInGroup = true;
			buttonTool7.InstanceProps.IsFirstInGroup = true;
			buttonTool8.InstanceProps.IsFirstInGroup = true;
			popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            buttonTool7,
            buttonTool8});
			buttonTool9.SharedProps.Caption = "Edit";
			buttonTool10.SharedProps.Caption = "New";
			appearance26.Image = global::PeltaVik.Packages.UI.Properties.Resources.moveUp;
			buttonTool11.SharedProps.AppearancesSmall.Appearance = appearance26;
			buttonTool11.SharedProps.Caption = "Move Up";
			appearance27.Image = global::PeltaVik.Packages.UI.Properties.Resources.moveDown;
			buttonTool12.SharedProps.AppearancesSmall.Appearance = appearance27;
			buttonTool12.SharedProps.Caption = "Move Down";
			appearance28.Image = global::PeltaVik.Packages.UI.Properties.Resources.databaseLoginSingle;
			buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance28;
			buttonTool13.SharedProps.Caption = "Set to Current User";
			popupMenuTool2.SharedProps.Caption = "User Name Popup";
			buttonTool15.InstanceProps.IsFirstInGroup = true;
			popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool14,
            buttonTool15});
			buttonTool16.SharedProps.Caption = "Reset";
			this.toolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            popupMenuTool1,
            buttonTool9,
            buttonTool10,
            buttonTool11,
            buttonTool12,
            buttonTool13,
            popupMenuTool2,
            buttonTool16});
			this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
			// 
			// _wizard1_Toolbars_Dock_Area_Top
			// 
			this._wizard1_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._wizard1_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._wizard1_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._wizard1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._wizard1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._wizard1_Toolbars_Dock_Area_Top.Name = "_wizard1_Toolbars_Dock_Area_Top";
			this._wizard1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(536, 0);
			this._wizard1_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _wizard1_Toolbars_Dock_Area_Bottom
			// 
			this._wizard1_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._wizard1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._wizard1_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._wizard1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._wizard1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 442);
			this._wizard1_Toolbars_Dock_Area_Bottom.Name = "_wizard1_Toolbars_Dock_Area_Bottom";
			this._wizard1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(536, 0);
			this._wizard1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// _wizard1_Toolbars_Dock_Area_Left
			// 
			this._wizard1_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._wizard1_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._wizard1_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._wizard1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._wizard1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
			this._wizard1_Toolbars_Dock_Area_Left.Name = "_wizard1_Toolbars_Dock_Area_Left";
			this._wizard1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 442);
			this._wizard1_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _wizard1_Toolbars_Dock_Area_Right
			// 
			this._wizard1_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._wizard1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._wizard1_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._wizard1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._wizard1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(536, 0);
			this._wizard1_Toolbars_Dock_Area_Right.Name = "_wizard1_Toolbars_Dock_Area_Right";
			this._wizard1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 442);
			this._wizard1_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// AddScheduledTaskWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(536, 442);
			this.ControlBox = false;
			this.Controls.Add(this._wizard1_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._wizard1_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._wizard1_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._wizard1_Toolbars_Dock_Area_Right);
			this.Controls.Add(this.wizard1);
			this.MaximumSize = new System.Drawing.Size(1000, 900);
			this.MinimumSize = new System.Drawing.Size(500, 450);
			this.Name = "AddScheduledTaskWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Scheduled Task Wizard";
			((System.ComponentModel.ISupportInitialize)(this.wizard1)).EndInit();
			this.welcomeWizardPage.ResumeLayout(false);
			this.mainWizardPage.ResumeLayout(false);
			this.mainWizardPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.runAsGroup)).EndInit();
			this.runAsGroup.ResumeLayout(false);
			this.runAsGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.passwordText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.userText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.commentText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.taskNameText)).EndInit();
			this.packagesWizardPage.ResumeLayout(false);
			this.schedulesWizardPage.ResumeLayout(false);
			this.reviewWizardPage.ResumeLayout(false);
			this.reviewWizardPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.settingsTextBox)).EndInit();
			this.packageMainWizardPage.ResumeLayout(false);
			this.packageMainWizardPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.environmentNameText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.outputAppendCombo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.outputFileText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.packageFileText)).EndInit();
			this.packageOptionsWizardPage.ResumeLayout(false);
			this.packageOptionsWizardPage.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.recoveryCombo)).EndInit();
			this.packageVariablesWizardPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			this.ResumeLayout(false);
		}

		private ActiproSoftware.Wizard.Wizard wizard1;
		private ActiproSoftware.Wizard.WizardWelcomePage welcomeWizardPage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private ActiproSoftware.Wizard.WizardPage mainWizardPage;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor commentText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor taskNameText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		/// <summary>
		/// Shared by all validators; an empty message clears a control's mark.
		/// </summary>
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor doNotShowCheck;
		private ActiproSoftware.Wizard.WizardWelcomePage reviewWizardPage;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor settingsTextBox;
		private System.Windows.Forms.Label label5;
		private ActiproSoftware.Wizard.WizardPage packagesWizardPage;
		/// <summary>
		/// Each row's Tag holds its ScheduledPackage, and the row order is the order passed to
		/// Create or Update.
		/// </summary>
		private System.Windows.Forms.ListView packagesListView;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader pathColumn;
		private System.Windows.Forms.ColumnHeader optionsColumn;
		private Infragistics.Win.Misc.UltraButton addPackageButton;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _wizard1_Toolbars_Dock_Area_Top;
		/// <summary>
		/// Hosts the list and user-name popups; its tool keys drive toolbarsManager_ToolClick and
		/// UpdateTools.
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _wizard1_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _wizard1_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _wizard1_Toolbars_Dock_Area_Right;
		private System.Windows.Forms.ColumnHeader outputFileColumn;
		private ActiproSoftware.Wizard.WizardPage packageMainWizardPage;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor packageFileText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor outputFileText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor environmentNameText;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor outputAppendCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor overwriteCheck;
		private ActiproSoftware.Wizard.WizardPage packageOptionsWizardPage;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor testConnectivityCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor ignoreMissingFilesCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor ignoreEmptyScriptsCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor includeActualExecutionPlanCheck;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor verboseCheck;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor recoveryCombo;
		private Infragistics.Win.Misc.UltraLabel ultraLabel6;
		/// <summary>
		/// Enabled only while testConnectivityCheck is checked; checked maps to
		/// DeployType.CancelIfAnyFailed.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor deployCheck;
		private System.Windows.Forms.ColumnHeader environmentColumn;
		private ActiproSoftware.Wizard.WizardPage packageVariablesWizardPage;
		/// <summary>
		/// Two variables editors share the variables page; packageMainWizardPage_NextButtonClick
		/// shows one and hides the other.
		/// </summary>
		private PeltaVik.Containers.UI.SimpleEditEnvironmentVariableCollectionControl simpleEditEnvironmentVariableCollectionControl;
		private ActiproSoftware.Wizard.WizardPage schedulesWizardPage;
		/// <summary>
		/// Holds the schedule triggers and idle wait minutes read by UpdateReview and Finish.
		/// </summary>
		private PeltaVik.Scheduling.UI.ScheduledTaskControl scheduledTaskControl1;
		private Infragistics.Win.Misc.UltraGroupBox runAsGroup;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor passwordText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor userText;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor runAsCheck;
		private System.Windows.Forms.ColumnHeader idColumn;
		private Infragistics.Win.Misc.UltraButton moveUpButton;
		private Infragistics.Win.Misc.UltraButton moveDownButton;
		private Infragistics.Win.Misc.UltraLabel ultraLabel9;
		private Infragistics.Win.Misc.UltraLabel ultraLabel10;
		/// <summary>
		/// Package-aware variables editor, shown only when the package and its environment loaded;
		/// its VariablesChanged event drives live validation of the variables page.
		/// </summary>
		private EditPackageEnvironmentVariablesControl editPackageEnvironmentVariablesControl1;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor terminateBatchCheck;
		private System.Windows.Forms.Panel panel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel11;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor changeHistoryCheck;

		#endregion
	}
}
