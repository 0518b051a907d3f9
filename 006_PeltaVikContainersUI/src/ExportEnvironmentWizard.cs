/*
 * Runs a four-page export wizard: the user checks environments in a tree, picks a destination file
 * and optional password, sees a summary, then on Finish the checked items are cloned into a new
 * file store and saved. The constructor restores window state, may skip the welcome page, binds
 * the tree to the shared store manager and fills the filename combo from saved history. The two
 * skip flags are shared state between the page Next handlers and the change handlers: validation
 * stays silent until the user first presses Next on a page, and after that every edit revalidates
 * live. DialogResult becomes OK only when the save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PeltaVik.Containers;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.Misc;
using Infragistics.Win;
using PeltaVik.Diagnostics;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using System.IO;

namespace PeltaVik.Containers.UI
{
	public partial class ExportEnvironmentWizard : System.Windows.Forms.Form
	{
		#region Constructors

		/// <summary>
		/// Builds the controls, then applies saved settings unless in design mode; focus starts on
		/// the wizard unless the welcome page is skipped.
		/// </summary>
		public ExportEnvironmentWizard()
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            ActiveControl = wizard1;

            if (!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);

                // The checkbox shows the inverse of the stored setting; when the welcome page is
                // hidden, index 1 (the environment page, per the page order) is selected directly.
                doNotShowCheck.Checked = !ContainerUISettings.Instance.ShowExportEnvironmentWelcomePage;
                if (doNotShowCheck.Checked)
                {
                    wizard1.SelectedIndex = 1;
                    ActiveControl = ultraTree1;
                }

                // Only Environment items get checkboxes; the tree is bound to the application's
                // store manager before all nodes are expanded.
                ultraTree1.CheckableType = typeof(Environment);
                ultraTree1.FilterTypes.Clear();
                ultraTree1.StoreManager = ContainerSettings.Instance.StoreManager;
                ultraTree1.ExpandAll();
                // Each entry goes through the FileName setter, which inserts at index 0, so the
                // list ends up reversed: history [a, b, c] gives items c, b, a with c as the
                // current text, which is the file most recently appended by the Finish handler.
                foreach (string fileName in ContainerUISettings.Instance.ExportEnvironmentFileHistory)
                {
                    FileName = fileName;
                }
            }
		}

		#endregion

        #region Private Static Variables

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Private Instance Variables

        /// <summary>
        /// While true, the matching Validate method returns false at once without setting errors or
        /// changing the Next button; the page's Next handler clears the flag before validating.
        /// </summary>
        private bool skipValidateSelectEnvironmentPage = true;
        private bool skipValidateSelectFilePage = true;

        #endregion

        #region Properties

        /// <summary>
        /// Trims the typed text and appends the extension when it is missing, compared
        /// case-insensitively under the current culture: "backup" becomes "backup.environment",
        /// "X.ENVIRONMENT" is unchanged, and empty text becomes ".environment".
        /// </summary>
        public string FileName
        {
            get
            {
                string name = fileNameCombo.Text.Trim();

                if (!name.EndsWith(".environment", true, null))
                {
                    name += ".environment";
                }

                return name;
            }
            // Removes any existing copy first so the combo holds no duplicate, then puts the value
            // on top, selects it and selects all of its text.
            set
            {
                if (fileNameCombo.Items.Contains(value))
                {
                    fileNameCombo.Items.Remove(value);
                }
                fileNameCombo.Items.Insert(0, value, value);
                fileNameCombo.SelectedIndex = 0;
                fileNameCombo.Text = value;
                fileNameCombo.SelectAll();
            }
        }

        public string Password
        {
            get
            {
                return passwordTextBox.Text;
            }
        }

        public bool PasswordProtected
        {
            get
            {
                return passwordCheck.Checked;
            }
        }

        public PeltaVik.ObjectBaseCollection SelectedEnvironments
        {
            get
            {
                return ultraTree1.CheckableItems;
            }
        }

        #endregion

        #region Methods
 
        /// <summary>
        /// Rebuilds the summary on the review page from the current filename, password choice and
        /// checked items, numbering the environments from 1.
        /// </summary>
        private void UpdateReview()
        {
            StringBuilder sb = new StringBuilder(200);
            sb.AppendLine("Filename:").AppendLine(string.Format("\t{0}", FileName)).AppendLine();
            sb.Append("Password Protected: ").AppendLine(passwordCheck.Checked ? "Yes" : "No").AppendLine();
            sb.AppendLine("Environments:");

            // First pass marks names that occur more than once, ignoring case: checked "Prod",
            // "prod" and "Test" give Prod = true and Test = false, so both Prod entries are listed
            // with a suffix.
            Dictionary<string, bool> hasDupNames = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);
            PeltaVik.ObjectBaseCollection selectedEnvironments = ultraTree1.CheckableItems;
            foreach (PeltaVik.ObjectBase objBase in selectedEnvironments)
            {
                if (!hasDupNames.ContainsKey(objBase.Name))
                {
                    hasDupNames.Add(objBase.Name, false);
                }
                else
                {
                    hasDupNames[objBase.Name] = true;
                }
            }

            int i = 1;
            foreach(PeltaVik.ObjectBase objBase in ultraTree1.CheckableItems)
            {
                string name = objBase.Name;
                if (hasDupNames[objBase.Name])
                {
                    // Same renaming rule as the Finish handler: the parent's name is appended, or
                    // a Guid freshly generated on each call when there is no parent, and then
                    // invalid characters are replaced.
                    PeltaVik.ObjectBase parent = objBase.Parent;
                    name = null != parent ? name + " (" + parent.Name + ")" : name + " (" + Guid.NewGuid() + ")";
                    name = PeltaVik.ObjectBase.ReplaceInvalidCharacters(name);
                }
                
                sb.AppendLine(string.Format("\t{0}. {1}", i++, name));
            }
            settingsTextBox.Text = sb.ToString();
        }

        /// <summary>
        /// Returns true only when at least one environment is checked; with none, it disables Next,
        /// shows the error next to the tree and optionally focuses it, and otherwise it clears the
        /// error and restores the default Next state.
        /// </summary>
        private bool ValidateSelectEnvironmentPage(bool setFocus)
        {
            if (skipValidateSelectEnvironmentPage)
            {
                return false;
            }
            bool canGoNext = true;
            if (0 == ultraTree1.CheckableItems.Count)
            {
                selectEnvironmentWizardPage.NextButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.False;
                errorProvider1.SetError(ultraTree1, "Please select 1 or more Environments.");
                
                if (setFocus)
                {
                    ultraTree1.Focus();
                }

                canGoNext = false;
            }
            else
            {
                errorProvider1.SetError(ultraTree1, string.Empty);
            }

            if (canGoNext)
            {
                selectEnvironmentWizardPage.NextButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.UseDefault;
            }

            return canGoNext;
        }

        /// <summary>
        /// Checks that the raw combo text is non-empty and, when protection is on, that a password
        /// is given; text of only spaces counts as non-empty here because the text is not trimmed.
        /// </summary>
        private bool ValidateSelectFilePage(bool setFocus)
        {
            if (skipValidateSelectFilePage)
            {
                return false;
            }
            bool canGoNext = true;
            if (0 == fileNameCombo.Text.Length)
            {
                selectFileWizardPage.NextButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.False;
                errorProvider1.SetError(fileNameCombo, "Please specify a valid filename.");

                if (setFocus)
                {
                    fileNameCombo.Focus();
                    // Clearing the flag keeps focus on the first invalid field, so the password
                    // box cannot take focus away from the filename.
                    setFocus = false;
                }

                canGoNext = false;
            }
            else
            {
                errorProvider1.SetError(fileNameCombo, string.Empty);
            }

            // A password is required only while the protect box is checked; otherwise any earlier
            // password error is cleared.
            if (passwordCheck.Checked && 0 == passwordTextBox.Text.Length)
            {
                selectFileWizardPage.NextButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.False;
                errorProvider1.SetError(passwordTextBox, "Please specify a password.");

                if (setFocus)
                {
                    passwordTextBox.Focus();
                }

                canGoNext = false;
            }
            else
            {
                errorProvider1.SetError(passwordTextBox, string.Empty);
            }

            if (canGoNext)
            {
                selectFileWizardPage.NextButtonEnabled = ActiproSoftware.Wizard.WizardButtonEnabledDefault.UseDefault;
            }

            return canGoNext;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Saves the window state that the constructor restored, except in design mode.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!DesignMode)
            {
                FormSettings.Instance.SaveState(this, false);
            }
            
            base.OnClosing(e);
        }

        #endregion

        #region Control Event Handlers

        /// <summary>
        /// OverwritePrompt is off because the select-file page's Next handler asks about replacing
        /// an existing file; the chosen path goes through the FileName setter, so it joins the top
        /// of the combo list.
        /// </summary>
        private void fileNameCombo_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            if ("fileBrowse" == e.Button.Key)
            {
                SaveFileDialog sfd = new SaveFileDialog()
                {
                    AddExtension = true,
                    CheckPathExists = true,
                    DefaultExt = "environment",
                    DereferenceLinks = true,
                    Filter = "Environment files (*.environment)|*.environment|All Files (*.*)|*.*",
                    FilterIndex = 0,
                    OverwritePrompt = false,
                    RestoreDirectory = false,
                    Title = "Export Environment(s)",
                    ValidateNames = true
                };

                if (DialogResult.OK == sfd.ShowDialog(this))
                {
                    FileName = sfd.FileName;
                }
            }
        }

        private void fileNameCombo_TextChanged(object sender, System.EventArgs e)
        {
            ValidateSelectFilePage(false);
        }

        private void passwordCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            passwordLabel.Enabled = passwordCheck.Checked;
            passwordTextBox.Enabled = passwordCheck.Checked;
            ValidateSelectFilePage(false);
        }

        private void passwordTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateSelectFilePage(false);
        }

        /// <summary>
        /// Turns on live validation for this page and cancels the page change when invalid; it then
        /// asks before replacing an existing file, using FileName with its extension added, and
        /// answering No also keeps the user on the page.
        /// </summary>
        private void selectFileWizardPage_NextButtonClick(object sender, ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            skipValidateSelectFilePage = false;
            if (!ValidateSelectFilePage(true))
            {
                e.Cancel = true;
            }

            if (File.Exists(FileName))
            {
                DialogResult result = MessageBox.Show(this, string.Format("{0} already exists.\r\nDo you want to replace it?", FileName), "Export Environment", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (DialogResult.No == result)
                {
                    e.Cancel = true;
                }
            }
        }

        private void selectEnvironmentWizardPage_NextButtonClick(object sender, ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            skipValidateSelectEnvironmentPage = false;
            if (!ValidateSelectEnvironmentPage(true))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Collapses the selection to the start so that entering the read-only summary does not
        /// highlight all of its text.
        /// </summary>
        private void settingsTextBox_Enter(object sender, System.EventArgs e)
        {
            settingsTextBox.Select(0, 0);
        }

        private void ultraTree1_AfterCheck(object sender, NodeEventArgs e)
        {
            ValidateSelectEnvironmentPage(false);
        }

        private void welcomeWizardPage_HelpButtonClick(object sender, System.EventArgs e)
        {
            HelpLink.ShowHelp(this, HelpLink.ExportEnvironmentWizard);
        }

        /// <summary>
        /// Stores the preference only when leaving the welcome page with Next; when the welcome
        /// page is skipped, this runs only if the user goes back to it.
        /// </summary>
        private void welcomeWizardPage_NextButtonClick(object sender, ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            ContainerUISettings.Instance.ShowExportEnvironmentWelcomePage = !doNotShowCheck.Checked;
        }

        private void wizard1_CancelButtonClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Moves the filename to the end of the history, then drops the oldest entries from the
        /// front until 15 remain: with 16 entries, index 0 is removed once.
        /// </summary>
        private void wizard1_FinishButtonClick(object sender, System.EventArgs e)
        {
            System.Collections.Specialized.StringCollection history = ContainerUISettings.Instance.ExportEnvironmentFileHistory;
            if (history.Contains(FileName))
            {
                history.Remove(FileName);
            }
            history.Add(FileName);

            while (history.Count > 15)
            {
                history.RemoveAt(0);
            }

            bool success = true;
            try
            {
                // Create the environment store to export the environment(s) to.
                PeltaVik.Containers.ContainerStoreManager storeManager = new ContainerStoreManager();
                PeltaVik.Stores.FileStore fileStore = new PeltaVik.Containers.ContainerFileStore();
                storeManager.Stores.Add(fileStore);
                fileStore.FileName = FileName;
                fileStore.StoredObjectBase = new StoredEnvironments() { Name = "Environments" };

                // Duplicate detection identical to UpdateReview, so names in the file follow the
                // same rule as the summary, except that a Guid suffix is generated anew here.
                Dictionary<string, bool> hasDupNames = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);
                PeltaVik.ObjectBaseCollection selectedEnvironments = ultraTree1.CheckableItems;
                foreach (PeltaVik.ObjectBase objBase in selectedEnvironments)
                {
                    if (!hasDupNames.ContainsKey(objBase.Name))
                    {
                        hasDupNames.Add(objBase.Name, false);
                    }
                    else
                    {
                        hasDupNames[objBase.Name] = true;
                    }
                }

                foreach (PeltaVik.ObjectBase objBase in selectedEnvironments)
                {
                    // Clone the Environment into the stored environments.
                    OrgUnitBase org = objBase.Clone(true, false) as OrgUnitBase;
                    if (hasDupNames[objBase.Name])
                    {
                        PeltaVik.ObjectBase parent = objBase.Parent;
                        string name = string.Format("{0} ({1})", objBase.Name, null != parent ? parent.Name : Guid.NewGuid().ToString());
                        org.Name = PeltaVik.ObjectBase.ReplaceInvalidCharacters(name);
                    }

                    fileStore.StoredObjectBase.Items.Add(org);
                }

                // Encryption is set up after all items are added and before the save, using the
                // password as typed, untrimmed.
                if (passwordCheck.Checked)
                {
                    fileStore.StoredObjectBase.ShouldEncryptItems = true;
                    fileStore.StoredObjectBase.Encrypt(PeltaVik.Security.Cryptography.EncryptionType.SymmetricAlgorithm, passwordTextBox.Text);
                }

                fileStore.Save();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and reported, and DialogResult stays None so the
                // form does not close and the user can change the settings and retry.
                success = false;
                Lawg.StdExceptionProcessing("An error occurred while exporting the selected Environments.", this, Log, ex);
            }

            // Only return OK if the export worked.
            if (success)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// The summary is rebuilt every time the review page is about to be shown, so it reflects
        /// changes made after going back to earlier pages.
        /// </summary>
        private void wizard1_SelectionChanging(object sender, ActiproSoftware.Wizard.WizardPageCancelEventArgs e)
        {
            if ("reviewWizardPage" == e.Page.Name)
            {
                UpdateReview();
            }
        }

        #endregion
    }
}
