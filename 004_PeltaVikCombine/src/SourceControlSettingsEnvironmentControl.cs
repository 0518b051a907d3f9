/*
 * A WinForms user control that edits a SourceControlSettings object, with check boxes and a
 * user-name text box mirroring its properties. Data flows both ways: assigning Settings subscribes
 * to SettingsChanged and copies the values into the controls, while every control change event
 * copies all control values back into the settings. The shared updating flag keeps these two paths
 * from re-entering each other, since writing one side raises the other side's change events.
 * UpdateControls then sets enabled state and Aldon group visibility from the selected provider
 * name.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using log4net;
using PeltaVik.Configuration;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
namespace PeltaVik.Combine
{
    /// <summary>
    /// Editor for the source control environment settings.
    /// </summary>
    public class SourceControlSettingsEnvironmentControl :
        System.Windows.Forms.UserControl,
        PeltaVik.Configuration.ISettingsEditor
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Null when nothing is assigned or when the assigned Settings is not a
        /// SourceControlSettings; both update methods then do nothing.
        /// </summary>
        private PeltaVik.Configuration.SourceControlSettings settings;
        /// <summary>
        /// Re-entrancy guard, true only while UpdateControlsFromSettings or
        /// UpdateSettingsFromControls is running.
        /// </summary>
        private bool updating;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox mainGroupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor keepCheckedOutCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkInEverythingCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor getEverythingCheck;
        private Infragistics.Win.Misc.UltraLabel userNameLabel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor userNameText;
        private Infragistics.Win.Misc.UltraGroupBox aldonGroupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor aldonPromptForScriptCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor aldonPromptForPackageCheck;

        /// <summary>
        /// Gets or sets the <see cref="PeltaVik.Configuration.Settings"/> that are
        /// being edited.
        /// </summary>
        public PeltaVik.Configuration.Settings Settings
        {
            get
            {
                return this.settings;
            }

            set
            {
                // Unhook from the previous object first so a replaced settings object no longer
                // pushes its changes into this control.
                if (null != this.settings)
                {
                    this.settings.SettingsChanged -=
                        new PeltaVik.Configuration.Settings.SettingsChangedHandler(this.settings_SettingsChanged);
                }

                // The as cast turns any other Settings type into null, so such an object is not
                // subscribed and the controls keep their current values.
                this.settings = value as PeltaVik.Configuration.SourceControlSettings;

                if (null != this.settings)
                {
                    this.settings.SettingsChanged +=
                        new PeltaVik.Configuration.Settings.SettingsChangedHandler(this.settings_SettingsChanged);
                }

                this.UpdateControlsFromSettings();
            }
        }

        /// <summary>
        /// Initializes a new <see cref="SourceControlSettingsEnvironmentControl"/>.
        /// </summary>
        public SourceControlSettingsEnvironmentControl()
        {
            InitializeComponent();

            if (!this.DesignMode)
            {
                // With an empty text box the current Windows user name is drawn as null text in
                // ControlDark, hinting the default without storing it in the settings.
                this.userNameText.NullText = System.Environment.UserName;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void aldonPromptForPackageCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            // Each check box handler writes every control back, not only the one that changed.
            this.UpdateSettingsFromControls();
        }

        private void aldonPromptForScriptCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateSettingsFromControls();
        }

        private void checkInEverythingCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateSettingsFromControls();
        }

        private void getEverythingCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateSettingsFromControls();
        }

        private void keepCheckedOutCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateSettingsFromControls();
        }

        private void settings_SettingsChanged(
            object sender,
            System.EventArgs e)
        {
            // If this control's own write raised the event, updating is still true and this call
            // returns at once.
            this.UpdateControlsFromSettings();
        }

        /// <summary>
        /// Updates the controls.
        /// </summary>
        protected void UpdateControls()
        {
            // Example: a provider name of "NONE" compares equal to "None" ignoring case, so enable
            // stays false and the main group box and user-name controls are disabled.
            bool enable = false;

            if (0 != string.Compare(this.settings.SelectedSCCProviderName, "None", true))
            {
                enable = true;
            }

            this.mainGroupBox.Enabled = enable;
            // These two are disabled for every provider, while keepCheckedOutCheck is enabled but
            // still sits inside mainGroupBox, which follows enable.
            this.getEverythingCheck.Enabled = false;
            this.checkInEverythingCheck.Enabled = false;
            this.keepCheckedOutCheck.Enabled = true;
            this.userNameLabel.Enabled = enable;
            this.userNameText.Enabled = enable;
            bool buttonEnabled = true;
            // The reset button is enabled only when the text box holds text.
            if (this.userNameText.Text.Length == 0)
            {
                buttonEnabled = false;
            }
            this.userNameText.ButtonsRight["reset"].Enabled = buttonEnabled;

            // Both callers check settings for null before calling this; the prefix test ignores
            // case, so "ALDON client" also shows the Aldon group.
            if (this.settings.SelectedSCCProviderName.StartsWith("Aldon", StringComparison.CurrentCultureIgnoreCase))
            {
                this.aldonGroupBox.Visible = true;
            }
            else
            {
                this.aldonGroupBox.Visible = false;
            }
        }

        /// <summary>
        /// Updates the controls from the settings object.
        /// </summary>
        protected void UpdateControlsFromSettings()
        {
            if (this.updating ||
                null == this.settings)
            {
                return;
            }

            // Set before assigning Checked and Text, because those assignments fire the control
            // handlers, which would otherwise write half-updated control values back into the
            // settings.
            this.updating = true;

            try
            {
                this.getEverythingCheck.Checked = this.settings.GetAllWhenOpeningPackage;
                this.checkInEverythingCheck.Checked = this.settings.CheckinAllWhenSavingPackage;
                this.keepCheckedOutCheck.Checked = this.settings.LeaveCheckedOutWhenCheckingIn;

                this.aldonPromptForPackageCheck.Checked = this.settings.AldonPromptForTaskOnPackageAutoCheckout;
                this.aldonPromptForScriptCheck.Checked = this.settings.AldonPromptForTaskOnScriptAutoCheckout;

                this.userNameText.Text = this.settings.UserName;

                this.UpdateControls();
            }
            finally
            {
                // Cleared in finally so an exception cannot leave the flag stuck true and silently
                // block all later updates.
                this.updating = false;
            }
        }

        /// <summary>
        /// Updates the settings object from the controls.
        /// </summary>
        protected void UpdateSettingsFromControls()
        {
            if (this.updating ||
                null == this.settings)
            {
                return;
            }

            // Set so that property setters raising SettingsChanged do not reload the controls
            // while values are still being copied.
            this.updating = true;

            try
            {
                this.settings.GetAllWhenOpeningPackage = this.getEverythingCheck.Checked;
                this.settings.CheckinAllWhenSavingPackage = this.checkInEverythingCheck.Checked;
                this.settings.LeaveCheckedOutWhenCheckingIn = this.keepCheckedOutCheck.Checked;
                this.settings.AldonPromptForTaskOnPackageAutoCheckout = this.aldonPromptForPackageCheck.Checked;
                this.settings.AldonPromptForTaskOnScriptAutoCheckout = this.aldonPromptForScriptCheck.Checked;
                // Clearing the box stores an empty string; the displayed null text is not part of
                // Text.
                this.settings.UserName = this.userNameText.Text;

                this.UpdateControls();
            }
            finally
            {
                this.updating = false;
            }
        }

        private void userNameText_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            if (0 == string.Compare(e.Button.Key, "reset", true))
            {
                // Clearing the text raises TextChanged, which stores an empty user name and,
                // through UpdateControls, disables the reset button.
                this.userNameText.Text = string.Empty;
            }
        }

        private void userNameText_TextChanged(object sender, System.EventArgs e)
        {
            this.UpdateSettingsFromControls();
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("reset");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.mainGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.keepCheckedOutCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkInEverythingCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.getEverythingCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.userNameLabel = new Infragistics.Win.Misc.UltraLabel();
            this.userNameText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.aldonGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.aldonPromptForScriptCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.aldonPromptForPackageCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupBox)).BeginInit();
            this.mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userNameText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aldonGroupBox)).BeginInit();
            this.aldonGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainGroupBox
            // 
            this.mainGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainGroupBox.Controls.Add(this.keepCheckedOutCheck);
            this.mainGroupBox.Controls.Add(this.checkInEverythingCheck);
            this.mainGroupBox.Controls.Add(this.getEverythingCheck);
            this.mainGroupBox.Location = new System.Drawing.Point(3, 3);
            this.mainGroupBox.Name = "mainGroupBox";
            this.mainGroupBox.Size = new System.Drawing.Size(388, 95);
            this.mainGroupBox.TabIndex = 0;
            this.mainGroupBox.Text = "Source Control Environment Settings";
            // 
            // keepCheckedOutCheck
            // 
            this.keepCheckedOutCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.keepCheckedOutCheck.Location = new System.Drawing.Point(16, 63);
            this.keepCheckedOutCheck.Name = "keepCheckedOutCheck";
            this.keepCheckedOutCheck.Size = new System.Drawing.Size(366, 20);
            this.keepCheckedOutCheck.TabIndex = 2;
            this.keepCheckedOutCheck.Text = "Keep items checked out when checking in";
            this.keepCheckedOutCheck.CheckedChanged += new System.EventHandler(this.keepCheckedOutCheck_CheckedChanged);
            // 
            // checkInEverythingCheck
            // 
            this.checkInEverythingCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkInEverythingCheck.Location = new System.Drawing.Point(16, 41);
            this.checkInEverythingCheck.Name = "checkInEverythingCheck";
            this.checkInEverythingCheck.Size = new System.Drawing.Size(366, 20);
            this.checkInEverythingCheck.TabIndex = 1;
            this.checkInEverythingCheck.Text = "Check in everything when saving a package";
            this.checkInEverythingCheck.CheckedChanged += new System.EventHandler(this.checkInEverythingCheck_CheckedChanged);
            // 
            // getEverythingCheck
            // 
            this.getEverythingCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.getEverythingCheck.Location = new System.Drawing.Point(16, 19);
            this.getEverythingCheck.Name = "getEverythingCheck";
            this.getEverythingCheck.Size = new System.Drawing.Size(366, 20);
            this.getEverythingCheck.TabIndex = 0;
            this.getEverythingCheck.Text = "Get everything when opening a package";
            this.getEverythingCheck.CheckedChanged += new System.EventHandler(this.getEverythingCheck_CheckedChanged);
            // 
            // userNameLabel
            // 
            this.userNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userNameLabel.Location = new System.Drawing.Point(3, 114);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Size = new System.Drawing.Size(382, 18);
            this.userNameLabel.TabIndex = 1;
            this.userNameLabel.Text = "User Name:";
            // 
            // userNameText
            // 
            editorButton1.Key = "reset";
            editorButton1.Text = "Reset";
            this.userNameText.ButtonsRight.Add(editorButton1);
            this.userNameText.Location = new System.Drawing.Point(19, 132);
            this.userNameText.Name = "userNameText";
            appearance3.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.userNameText.NullTextAppearance = appearance3;
            this.userNameText.Size = new System.Drawing.Size(240, 21);
            this.userNameText.TabIndex = 2;
            this.userNameText.TextChanged += new System.EventHandler(this.userNameText_TextChanged);
            this.userNameText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.userNameText_EditorButtonClick);
            // 
            // aldonGroupBox
            // 
            this.aldonGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aldonGroupBox.Controls.Add(this.aldonPromptForScriptCheck);
            this.aldonGroupBox.Controls.Add(this.aldonPromptForPackageCheck);
            this.aldonGroupBox.Location = new System.Drawing.Point(3, 171);
            this.aldonGroupBox.Name = "aldonGroupBox";
            this.aldonGroupBox.Size = new System.Drawing.Size(388, 66);
            this.aldonGroupBox.TabIndex = 4;
            this.aldonGroupBox.Text = "Prompt for Task (Aldon client only)";
            // 
            // aldonPromptForScriptCheck
            // 
            this.aldonPromptForScriptCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aldonPromptForScriptCheck.Checked = true;
            this.aldonPromptForScriptCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.aldonPromptForScriptCheck.Location = new System.Drawing.Point(16, 41);
            this.aldonPromptForScriptCheck.Name = "aldonPromptForScriptCheck";
            this.aldonPromptForScriptCheck.Size = new System.Drawing.Size(366, 20);
            this.aldonPromptForScriptCheck.TabIndex = 1;
            this.aldonPromptForScriptCheck.Text = "When automatically checking out Scripts";
            this.aldonPromptForScriptCheck.CheckedChanged += new System.EventHandler(this.aldonPromptForScriptCheck_CheckedChanged);
            // 
            // aldonPromptForPackageCheck
            // 
            this.aldonPromptForPackageCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aldonPromptForPackageCheck.Checked = true;
            this.aldonPromptForPackageCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.aldonPromptForPackageCheck.Location = new System.Drawing.Point(16, 19);
            this.aldonPromptForPackageCheck.Name = "aldonPromptForPackageCheck";
            this.aldonPromptForPackageCheck.Size = new System.Drawing.Size(366, 20);
            this.aldonPromptForPackageCheck.TabIndex = 0;
            this.aldonPromptForPackageCheck.Text = "When automatically checking out Package";
            this.aldonPromptForPackageCheck.CheckedChanged += new System.EventHandler(this.aldonPromptForPackageCheck_CheckedChanged);
            // 
            // SourceControlSettingsEnvironmentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aldonGroupBox);
            this.Controls.Add(this.userNameText);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.mainGroupBox);
            this.Name = "SourceControlSettingsEnvironmentControl";
            this.Size = new System.Drawing.Size(394, 247);
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupBox)).EndInit();
            this.mainGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.userNameText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aldonGroupBox)).EndInit();
            this.aldonGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
