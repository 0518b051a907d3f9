/*
 * Lets the user pick the source control plug-in stored on a SourceControlSettings object from a
 * drop-down list. The Settings setter attaches the object, subscribes to SettingsChanged and
 * rebuilds the list through UpdateControlsFromSettings, which asks an SFCCIManaged instance for
 * the available provider names. A change of selection flows back through
 * UpdateSettingsFromControls, which saves the new provider name and may offer to clear the folder
 * mapping. Both directions share the updating flag, so filling the list does not write to the
 * settings and saving does not rebuild the list.
 */
using System;
using System.Windows.Forms;

using System.ComponentModel;

using log4net;

using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.CYDEBEX;

namespace PeltaVik.Combine
{
    /// <summary>
    /// Summary description for SourceControlSettingsPluginSelectionControl.
    /// </summary>
    public class SourceControlSettingsPluginSelectionControl : System.Windows.Forms.UserControl, ISettingsEditor
    {
        #region Attributes

        private SourceControlSettings settings;
        /// <summary>
        /// Set during either copy method. Filling the combo raises SelectionChanged, and this flag
        /// turns the resulting UpdateSettingsFromControls call into a no-op.
        /// </summary>
        private bool updating;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor pluginCombo;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        #endregion

        #region Construction

        public SourceControlSettingsPluginSelectionControl()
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
                if (this.settings != null)
                {
                    this.settings.SettingsChanged -= new Settings.SettingsChangedHandler(this.settings_SettingsChanged);
                }

                // Anything other than SourceControlSettings becomes null, and both copy methods
                // then return at once.
                this.settings = value as SourceControlSettings;

                if (this.settings != null)
                {
                    this.settings.SettingsChanged += new Settings.SettingsChangedHandler(this.settings_SettingsChanged);
                }
                this.UpdateControlsFromSettings();
            }
        }
        #endregion

        #region Attribute Messages

        private void pluginCombo_SelectionChanged(object sender, System.EventArgs e)
        {
            this.UpdateSettingsFromControls();
        }

        #endregion

        #region Event Messages

        private void settings_SettingsChanged(object sender, System.EventArgs e)
        {
            this.UpdateControlsFromSettings();
        }

        #endregion

        #region Helper Methods

        protected void UpdateControlsFromSettings()
        {
            if (this.updating || this.settings == null)
                return;

            this.updating = true;

            try
            {
                // The list is rebuilt from scratch on each reload, with "None" at index 0 and
                // selected until a provider matches.
                this.pluginCombo.Items.Clear();
                this.pluginCombo.Items.Add("None");
                this.pluginCombo.SelectedIndex = 0;

                SFCCIManaged cydeBexMgr = new SFCCIManaged(MainForm.Instance.Handle, "SourceControlSettingsPluginSelectionControl");
                if (cydeBexMgr != null)
                {
                    string[] CCIProviderList = cydeBexMgr.AvailableCCIProviderStringList;
                    if (CCIProviderList != null)
                    {
                        // iIndex is advanced after each add so it equals the item's index in the
                        // combo, shifted by one for "None". With providers A and B and B saved,
                        // the items are None, A, B, and index 2 is selected.
                        int iIndex = 0;
                        foreach (string strOneProvider in CCIProviderList)
                        {
                            this.pluginCombo.Items.Add(strOneProvider);
                            iIndex++;

                            // This match is case-sensitive, while UpdateSettingsFromControls
                            // compares ignoring case. A saved name that differs only in case
                            // leaves "None" selected.
                            if (strOneProvider == this.settings.SelectedSCCProviderName)
                            {
                                this.pluginCombo.SelectedIndex = iIndex;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while listing providers is logged and leaves whatever items were
                // already added.
                Lawg.Error(log, ex);
            }
            finally
            {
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
                // With nothing selected, the provider is taken as "None".
                string strSel = "None";
                if (this.pluginCombo.SelectedItem != null)
                {
                    strSel = this.pluginCombo.SelectedItem.DataValue.ToString();
                }

                // Nothing is written when the selection matches the saved name ignoring case, so
                // reselecting the same provider never prompts.
                if (String.Compare(strSel, this.settings.SelectedSCCProviderName, true) != 0)
                {
                    this.settings.SelectedSCCProviderName = strSel;

                    // The prompt appears only when some mapping value is non-empty. Answering No
                    // keeps the old mapping with the new provider.
                    if (this.settings.SelectedAnyFileMappingLocalFolder.Length > 0 ||
                        this.settings.SelectedAnyFileMappingSCCProject.Length > 0 ||
                        this.settings.SelectedAnyFileMappingSCCServer.Length > 0)
                    {
                        if (System.Windows.Forms.MessageBox.Show(this,
                            "Selected source control provider has changed. Would you like to reset the folder mapping settings?",
                            "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            this.settings.SelectedAnyFileMappingLocalFolder = String.Empty;
                            this.settings.SelectedAnyFileMappingSCCProject = String.Empty;
                            this.settings.SelectedAnyFileMappingSCCServer = String.Empty;
                        }
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception from the settings or the message box cannot
                // leave the control ignoring later changes.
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
                // components is not set in InitializeComponent, so it can be null here.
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
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.pluginCombo = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pluginCombo)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.pluginCombo);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(345, 131);
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Plug-in Selection";
            // 
            // pluginCombo
            // 
            this.pluginCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pluginCombo.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.pluginCombo.Location = new System.Drawing.Point(10, 86);
            this.pluginCombo.Name = "pluginCombo";
            this.pluginCombo.Size = new System.Drawing.Size(261, 21);
            this.pluginCombo.TabIndex = 2;
            this.pluginCombo.SelectionChanged += new System.EventHandler(this.pluginCombo_SelectionChanged);
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.Location = new System.Drawing.Point(6, 67);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(333, 21);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Current source control plug-in:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(6, 28);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(333, 33);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Specifies the source control plug-in to use with Combine.";
            // 
            // SourceControlSettingsPluginSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "SourceControlSettingsPluginSelectionControl";
            this.Size = new System.Drawing.Size(351, 156);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pluginCombo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
