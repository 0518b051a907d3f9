/*
 * Edits the folder mapping of a SourceControlSettings object: a local root folder paired with a
 * source control server and project, all shown in read-only text boxes. The Settings setter
 * attaches the control, loads the three values through UpdateControlsFromSettings and listens for
 * SettingsChanged so that outside edits are reloaded. The two browse buttons and the reset button
 * change the text boxes and then push all three values back through UpdateSettingsFromControls.
 * Both copy directions share the updating flag. It stops a write to the settings from bouncing
 * straight back into the controls if the settings raise SettingsChanged in response.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.ComponentModel;

using log4net;

using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.CYDEBEX;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for SourceControlSettingsFolderMappingControl.
	/// </summary>
	public class SourceControlSettingsFolderMappingControl : System.Windows.Forms.UserControl, ISettingsEditor
	{
		#region Attributes

		private SourceControlSettings settings;
		/// <summary>
		/// True while either copy method is running. Each method returns at once when it is set,
		/// which breaks the loop between writing the settings and the SettingsChanged handler.
		/// </summary>
		private bool updating;

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraGroupBox mainGroupBox;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor sccProjectText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor sccServerText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor folderText;
		private Infragistics.Win.Misc.UltraButton folderBrowseButton;
		private Infragistics.Win.Misc.UltraButton resetButton;
		private Infragistics.Win.Misc.UltraButton sccBrowseButton;

        /// <summary>
        /// Holds the last local path known for the mapping: the one the plug-in returned from
        /// SccGetProjPathManaged, or the folder text whenever values are reloaded from settings.
        /// </summary>
        private string localPathFromGetProjPath = String.Empty;

		#endregion

		#region Construction

		public SourceControlSettingsFolderMappingControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Properties

		public PeltaVik.Configuration.Settings Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				// Unhooks the previous settings object first, so a replaced object no longer
				// drives this control.
				if (this.settings != null)
				{
					this.settings.SettingsChanged -= new Settings.SettingsChangedHandler(this.settings_SettingsChanged);
				}

				// The cast yields null for any settings that are not SourceControlSettings, and
				// the control then ignores reloads and writes until a suitable object is assigned.
				this.settings = value as SourceControlSettings;

				if (this.settings != null)
				{
					this.settings.SettingsChanged += new Settings.SettingsChangedHandler(this.settings_SettingsChanged);
				}
				// Runs even when the new value is null, in which case it returns without touching
				// the text boxes.
				this.UpdateControlsFromSettings();
			}
		}
		#endregion

		#region Attribute Messages

        private void folderBrowseButton_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = String.Format("Please select a local folder to use in Source Control mapping:");
            // The old folder is captured before the dialog opens so it can be compared with the
            // new choice.
            string folderPath = this.folderText.Text;
            if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog(this))
            {
                this.folderText.Text = dlg.SelectedPath;
                // Changing a non-empty folder voids the server binding. For example, C:\Work to
                // D:\Src clears server and project, while C:\Work to c:\work keeps them because
                // the compare ignores case. A first selection into an empty folder keeps them too.
                if (folderPath != null && folderPath.Length > 0 &&
                    String.Compare(this.folderText.Text, folderPath, true) != 0)
                {
                    this.sccServerText.Text = String.Empty;
                    this.sccProjectText.Text = String.Empty;
                }

                // Only reached when the dialog returns OK; cancelling leaves both the text boxes
                // and the settings untouched.
                this.UpdateSettingsFromControls();
            }
        }

        public void resetButton_Click(object sender, System.EventArgs e)
        {
            this.folderText.Text = String.Empty;
            this.sccServerText.Text = String.Empty;
            this.sccProjectText.Text = String.Empty;
            // Pushing the empty values also lets UpdateControls disable the source control browse
            // and reset buttons.
            this.UpdateSettingsFromControls();
        }

        private void sccBrowseButton_Click(object sender, System.EventArgs e)
        {
            SFCCIManaged cydeBexMgr = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The plug-in manager is tied to the main form's window handle. Every return below
                // still passes through the finally block, which releases the manager and restores
                // the cursor.
                cydeBexMgr = new SFCCIManaged(MainForm.Instance.Handle, "SourceControlSettingsFolderMappingControl");

                List<ProviderDescriptor> list = cydeBexMgr.AvailableCCIProviderList;
                if (list == null)
                    return;
                
                string dllName = String.Empty;
                // Finds the DLL of the provider chosen on the settings, matching names without
                // regard to case. With no match, dllName stays empty and the method returns.
                foreach (ProviderDescriptor oneProvider in list)
                {
                    if (oneProvider != null && 
                        String.Compare(oneProvider.ProviderName, this.settings.SelectedSCCProviderName, true) == 0)
                    {
                        dllName = oneProvider.DLLName;
                        break;
                    }
                }
                if (dllName.Length == 0)
                    return;
                // Loads the provider only when the manager does not already report it as
                // initialized.
                if (!cydeBexMgr.ProviderInitialized && !cydeBexMgr.LoadProviderCCI(dllName))
                {
                    // The wait cursor is reset before the message box so the box is not shown
                    // under it.
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(this,
                        String.Format("Could not initialize the selected Source Control plug-in.{0}Error: {1}",
                        Environment.NewLine, cydeBexMgr.LastError), "Combine",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The current values are seeded into the plug-in dialog and replaced by whatever
                // it hands back through the ref parameters.
                String tmpSCCProj = this.sccProjectText.Text;
                String tmpLocalPath = this.folderText.Text;
                String tmpSCCServer = this.sccServerText.Text;

                bool UserChoseNotToGetLocalWorkingPath = false;
                bool allowChangeLocalPath = cydeBexMgr.ProviderRequiresAllowChangePathOnFolderMapSettingDialog;
                if (cydeBexMgr.SccGetProjPathManaged(
                    ref tmpSCCProj, 
                    ref tmpLocalPath, 
                    ref tmpSCCServer, 
                    allowChangeLocalPath, 
                    ref UserChoseNotToGetLocalWorkingPath,
                    this.Handle))
                {
                    // The server and project strings pass through the manager's own
                    // post-processing before they are displayed and saved.
                    cydeBexMgr.PreparePathsAfterSccGetProjPath(ref tmpSCCServer, ref tmpSCCProj);
                    this.sccServerText.Text = tmpSCCServer;
                    this.sccProjectText.Text = tmpSCCProj;
                    localPathFromGetProjPath = tmpLocalPath;

                    // The returned local path is only reported, never copied into the folder box.
                    // A warning appears when the provider uses folder mapping, returned a
                    // non-empty path, and that path differs from the folder box ignoring case.
                    if (!cydeBexMgr.ProviderDoesNotUseFolderMapping &&
                        tmpLocalPath != null && tmpLocalPath.Length > 0 &&
                        String.Compare(this.folderText.Text, tmpLocalPath, true) != 0)
                    {
                        MessageBox.Show(this,
                            String.Format(
                                "Warning: The selected folder path under Local Folder does not match the one specified in your source control server. It is strongly reommended to update the local folder path in Combine to the one recognized by the server:{0}{0}{1}",
                                Environment.NewLine, tmpLocalPath),
                                "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Persists the new server and project together with the unchanged folder.
                    this.UpdateSettingsFromControls();
                }
                else
                {
                    // A cancel by the user is silent; any other failure shows the manager's
                    // LastError.
                    if ((!cydeBexMgr.SccOperationCancelledByUser))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this,
                            String.Format("Could not retrieve the binding information from the source control plug-in.{0}Error: {1}",
                            Environment.NewLine, cydeBexMgr.LastError),
                            "Source Control", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                if (cydeBexMgr != null)
                {
                    cydeBexMgr.Release();
                }
            }
            catch (Exception ex)
            {
                Lawg.StdExceptionProcessing("An error occurred while selecting source control project.", this, log, ex);
            }
            finally
            {
                if (cydeBexMgr != null)
                {
                    // Any exception from Release is swallowed so the cursor reset below still
                    // runs.
                    try
                    {
                        cydeBexMgr.Release();
                    }
                    catch
                    {
                    }
                    cydeBexMgr = null;
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

		#endregion

		#region Event Messages

		private void settings_SettingsChanged(object sender, System.EventArgs e)
		{
			// Reloads the text boxes whenever the attached settings report a change; this is
			// ignored while the control is itself writing.
			this.UpdateControlsFromSettings();
		}

		#endregion

		#region Helper Methods

        /// <summary>
        /// Derives the enabled states. The whole group is disabled when the provider name equals
        /// "None" ignoring case, the source control browse button needs a local folder first, and
        /// reset is available once a folder or a project is shown. It reads settings without a null
        /// check, so callers check first, as both copy methods do.
        /// </summary>
        protected void UpdateControls()
		{
            bool bConnected = false;
            if (String.Compare(settings.SelectedSCCProviderName, "None", true) != 0)
            {
                bConnected = true;
            }

            bool bFolderSelected = false;
            if (this.folderText.Text.Length != 0)
            {
                bFolderSelected = true;
            }

            bool bSCCSelected = false;
            if (this.sccProjectText.Text.Length != 0)
            {
                bSCCSelected = true;
            }

            this.mainGroupBox.Enabled = bConnected;
            this.sccBrowseButton.Enabled = bFolderSelected;
            this.resetButton.Enabled = (bFolderSelected || bSCCSelected);
		}

		protected void UpdateControlsFromSettings()
		{
			if (this.updating || this.settings == null)
				return;

			this.updating = true;

			try
			{
                this.folderText.Text = this.settings.SelectedAnyFileMappingLocalFolder;
                this.sccServerText.Text = this.settings.SelectedAnyFileMappingSCCServer;
                this.sccProjectText.Text = this.settings.SelectedAnyFileMappingSCCProject;
                // Reloading also resets the stored plug-in local path to the folder from settings.
                localPathFromGetProjPath = this.folderText.Text;
                UpdateControls();
			}
			finally
			{
				// Cleared in finally so an exception while copying cannot leave the control
				// permanently ignoring updates.
				this.updating = false;
			}
		}

		protected void UpdateSettingsFromControls()
		{
			if (this.updating || this.settings == null)
				return;

			this.updating = true;

			try
			{
                // Each of these assignments may raise SettingsChanged; the updating flag makes
                // this control's own handler return without reloading.
                this.settings.SelectedAnyFileMappingLocalFolder = this.folderText.Text;
                this.settings.SelectedAnyFileMappingSCCServer = this.sccServerText.Text;
                this.settings.SelectedAnyFileMappingSCCProject = this.sccProjectText.Text;
                UpdateControls();
			}
			finally
			{
				this.updating = false;
			}

		}
		#endregion

		#region Vs. Generated Code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components is never assigned in InitializeComponent, so it can still be null
				// here.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.mainGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.resetButton = new Infragistics.Win.Misc.UltraButton();
            this.sccBrowseButton = new Infragistics.Win.Misc.UltraButton();
            this.folderBrowseButton = new Infragistics.Win.Misc.UltraButton();
            this.sccProjectText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.sccServerText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.folderText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupBox)).BeginInit();
            this.mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccProjectText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccServerText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.folderText)).BeginInit();
            this.SuspendLayout();
            // 
            // mainGroupBox
            // 
            this.mainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mainGroupBox.Controls.Add(this.resetButton);
            this.mainGroupBox.Controls.Add(this.sccBrowseButton);
            this.mainGroupBox.Controls.Add(this.folderBrowseButton);
            this.mainGroupBox.Controls.Add(this.sccProjectText);
            this.mainGroupBox.Controls.Add(this.ultraLabel5);
            this.mainGroupBox.Controls.Add(this.sccServerText);
            this.mainGroupBox.Controls.Add(this.ultraLabel4);
            this.mainGroupBox.Controls.Add(this.folderText);
            this.mainGroupBox.Controls.Add(this.ultraLabel3);
            this.mainGroupBox.Controls.Add(this.ultraLabel2);
            this.mainGroupBox.Controls.Add(this.ultraLabel1);
            this.mainGroupBox.Location = new System.Drawing.Point(3, 3);
            this.mainGroupBox.Name = "mainGroupBox";
            this.mainGroupBox.Size = new System.Drawing.Size(383, 265);
            this.mainGroupBox.SupportThemes = false;
            this.mainGroupBox.TabIndex = 0;
            this.mainGroupBox.Text = "Folder Mapping";
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(14, 229);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 10;
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // sccBrowseButton
            // 
            this.sccBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sccBrowseButton.Location = new System.Drawing.Point(346, 169);
            this.sccBrowseButton.Name = "sccBrowseButton";
            this.sccBrowseButton.Size = new System.Drawing.Size(24, 21);
            this.sccBrowseButton.TabIndex = 7;
            this.sccBrowseButton.Text = "...";
            this.sccBrowseButton.Click += new System.EventHandler(this.sccBrowseButton_Click);
            // 
            // folderBrowseButton
            // 
            this.folderBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.folderBrowseButton.Location = new System.Drawing.Point(346, 119);
            this.folderBrowseButton.Name = "folderBrowseButton";
            this.folderBrowseButton.Size = new System.Drawing.Size(24, 21);
            this.folderBrowseButton.TabIndex = 3;
            this.folderBrowseButton.Text = "...";
            this.folderBrowseButton.Click += new System.EventHandler(this.folderBrowseButton_Click);
            // 
            // sccProjectText
            // 
            this.sccProjectText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sccProjectText.Location = new System.Drawing.Point(84, 196);
            this.sccProjectText.Name = "sccProjectText";
            this.sccProjectText.ReadOnly = true;
            this.sccProjectText.Size = new System.Drawing.Size(261, 21);
            this.sccProjectText.TabIndex = 9;
            // 
            // ultraLabel5
            // 
            appearance1.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance1;
            this.ultraLabel5.Location = new System.Drawing.Point(6, 198);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(72, 18);
            this.ultraLabel5.TabIndex = 8;
            this.ultraLabel5.Text = "Project:";
            // 
            // sccServerText
            // 
            this.sccServerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sccServerText.Location = new System.Drawing.Point(84, 169);
            this.sccServerText.Name = "sccServerText";
            this.sccServerText.ReadOnly = true;
            this.sccServerText.Size = new System.Drawing.Size(261, 21);
            this.sccServerText.TabIndex = 6;
            // 
            // ultraLabel4
            // 
            appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = appearance2;
            this.ultraLabel4.Location = new System.Drawing.Point(6, 172);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(72, 18);
            this.ultraLabel4.TabIndex = 5;
            this.ultraLabel4.Text = "Server:";
            // 
            // folderText
            // 
            this.folderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.folderText.Location = new System.Drawing.Point(22, 119);
            this.folderText.Name = "folderText";
            this.folderText.ReadOnly = true;
            this.folderText.Size = new System.Drawing.Size(323, 21);
            this.folderText.TabIndex = 2;
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel3.Location = new System.Drawing.Point(6, 149);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(371, 20);
            this.ultraLabel3.TabIndex = 4;
            this.ultraLabel3.Text = "Source Control:";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.Location = new System.Drawing.Point(6, 99);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(371, 20);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Local Folder:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(6, 28);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(371, 65);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Specifies a mapping between a root folder on the local file system to a root proj" +
                "ect/folder in the source control server.";
            // 
            // SourceControlSettingsFolderMappingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainGroupBox);
            this.DoubleBuffered = true;
            this.Name = "SourceControlSettingsFolderMappingControl";
            this.Size = new System.Drawing.Size(389, 280);
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupBox)).EndInit();
            this.mainGroupBox.ResumeLayout(false);
            this.mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccProjectText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccServerText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.folderText)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		#endregion
	}
}
