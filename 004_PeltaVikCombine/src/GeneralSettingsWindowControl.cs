using System;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using PeltaVik.Configuration;
using PeltaVik.UI.Editor; 

namespace PeltaVik.Combine
{
    /// <summary>
    /// User control derived from UserControl that implements the ISettingsEditor
    /// interface for editing the general settings.  This user control is suitable
    /// for embedding into a user interface that is not form based, such as the
    /// worktabspace environment of the application.  This control is derived from the
    /// UserControl class, so it will need to be programmatically added to a form
    /// via the Controls.Add method.
    /// </summary> 
    public class GeneralSettingsWindowControl : UserControl, ISettingsEditor
    {
        #region Private Member Variables

        private GeneralSettings m_settings = null;
        private bool m_bUpdating = false;

        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraGroupBox mainGroupBox;
        private System.Windows.Forms.RadioButton mulDocsRadio;
        private System.Windows.Forms.RadioButton tabDocsRadio;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor showSplashCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor closeActiveToolCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor autoHideActiveToolCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor animateToolWindowsCheck;
        private System.Windows.Forms.TrackBar animationSpeedTrackBar;
        private Infragistics.Win.Misc.UltraLabel slowerLabel;
        private Infragistics.Win.Misc.UltraLabel fasterLabel;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public GeneralSettingsWindowControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        #region Settings

        /// <summary>
        /// Gets or sets the general settings configuration object that will be
        /// edited using the editor controls.  Setting this property subscribes to the
        /// SettingsChanged event of the new object and refreshes the controls.
        /// </summary>
        /// <seealso cref="PeltaVik.Configuration.Settings"/>
        public PeltaVik.Configuration.Settings Settings
        {
            get { return m_settings; }

            set
            {
                // Unhook the old object before replacing it, so a settings object that is no
                // longer edited stops refreshing this control.
                if (m_settings != null)
                    m_settings.SettingsChanged -= new PeltaVik.Configuration.Settings.SettingsChangedHandler(settings_SettingsChanged);

                // Any Settings object that is not a GeneralSettings becomes null here. The getter
                // then returns null, and both update methods return early, so the controls keep
                // their last values and edits are not stored.
                m_settings = value as GeneralSettings;

                if (m_settings != null)
                    m_settings.SettingsChanged += new PeltaVik.Configuration.Settings.SettingsChangedHandler(settings_SettingsChanged);

                // When the new value is null this does nothing, and the controls keep showing the
                // previous object's values.
                UpdateControlsFromSettings();
            }
        }

        #endregion

		#endregion

		#region Control Event Handlers
		/// <summary>
		/// Occurs when the value of a specified control changes.
		/// </summary>
		private void animationSpeedTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}

		/// <summary>
		/// Occurs when the checked state of a control on the specified object change.
		/// </summary>
		private void animateToolWindowsCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}

		/// <summary>
		/// Occurs when the checked state of a control on the specified object change.
		/// </summary>
		private void autoHideActiveToolCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}

		/// <summary>
		/// Occurs when the checked state of a control on the specified object change.
		/// </summary>
		private void closeActiveToolCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}

		/// <summary>
		/// Occurs when the checked state of a control on the specified object change.
		/// </summary>
		private void mulDocsRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switching layout raises CheckedChanged on both radios, so the settings are written
			// twice with the same values.
			this.UpdateSettingsFromControls();
		}

        /// <summary>
        /// Occurs when the <see cref="PeltaVik.Configuration.Settings.SettingsChanged"/>
        /// event is raised. Calls the <see cref="UpdateControlsFromSettings"/> method.
        /// </summary>
        private void settings_SettingsChanged(object sender, EventArgs e)
        {
            UpdateControlsFromSettings();
        }

		/// <summary>
		/// Occurs when the checked state of a control on the specified object change.
		/// </summary>
		private void showSplashCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}

		/// <summary>
		/// Occurs when the checked state of a control on the specified object change.
		/// </summary>
		private void tabDocsRadio_CheckedChanged(object sender, System.EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Enabled or disables the child controls based on current values. For example,
		/// the animationSpeedTrackBar does not have meaning if a user has elected
		/// not to animate the tool windows.
		/// </summary>
		protected void UpdateControls()
		{
			// This runs at the end of both update directions, so the track bar's enabled state
			// follows whichever side changed last.
			animationSpeedTrackBar.Enabled = animateToolWindowsCheck.Checked;
		}

		/// <summary>
		/// Updates the local values from the referenced Settings object.
		/// </summary>
		protected void UpdateControlsFromSettings()
        {
            // Assigning control values below raises CheckedChanged and ValueChanged, which call
            // UpdateSettingsFromControls. The flag makes those calls return. Without it,
            // half-refreshed controls would be written back into the settings one field at a time.
            if (m_bUpdating || m_settings == null)
                return;

            m_bUpdating = true;

            try
            {
				animateToolWindowsCheck.Checked = m_settings.AnimateToolWindows;
				// TrackBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum,
				// which the designer sets to -5..5. AnimationSpeed must therefore stay in that
				// range, or the remaining fields are not loaded.
				animationSpeedTrackBar.Value = m_settings.AnimationSpeed;
				autoHideActiveToolCheck.Checked = m_settings.AutoHideActiveToolOnly;
				closeActiveToolCheck.Checked = m_settings.CloseActiveToolOnly;
				showSplashCheck.Checked = m_settings.ShowSplashScreen;

				// Both radios are set explicitly, so the displayed layout does not depend on which
				// radio was checked before.
				if (m_settings.UseTabbedDocuments)
				{
					tabDocsRadio.Checked = true;
					mulDocsRadio.Checked = false;
				}
				else
				{
					tabDocsRadio.Checked = false;
					mulDocsRadio.Checked = true;
				}
				UpdateControls();
            }
            finally
            {
                // Clearing the flag in finally keeps an exception from blocking both update
                // directions for good.
                m_bUpdating = false;
            }
        }

		/// <summary>
		/// Updates the referenced Settings object from the controls.
		/// </summary>
		protected void UpdateSettingsFromControls()
        {
            if (m_bUpdating || m_settings == null)
                return;

            // The flag is set before writing, so a SettingsChanged raised by these writes does not
            // reload the controls part-way through.
            m_bUpdating = true;

            try
            {
				// Every change writes all six values, not only the one that changed.
				m_settings.AnimateToolWindows = animateToolWindowsCheck.Checked;
				m_settings.AnimationSpeed = animationSpeedTrackBar.Value;
				m_settings.AutoHideActiveToolOnly = autoHideActiveToolCheck.Checked;
				m_settings.CloseActiveToolOnly = closeActiveToolCheck.Checked;
				m_settings.ShowSplashScreen = showSplashCheck.Checked;
				// Only tabDocsRadio is read. mulDocsRadio is its complement because both radios
				// share mainGroupBox.
				m_settings.UseTabbedDocuments = tabDocsRadio.Checked;
				UpdateControls();
			}
            finally
            {
                m_bUpdating = false;
            }
        }

		#endregion

        #region Implementation

        // Declare a logging instance for this class. 
        static readonly private log4net.ILog log =
          log4net.LogManager.GetLogger(
          System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    
        /// <summary>  
        /// Releases the resources used by the GeneralSettingsWindowControl.  
        /// </summary>  
        /// <param name="disposing">Indicates if managed objects should be disposed/released.</param>  
        /// <remarks>The override should ensure that the base class method is called after  
        /// the derived class implementation.</remarks>  
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.mainGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.mulDocsRadio = new System.Windows.Forms.RadioButton();
            this.tabDocsRadio = new System.Windows.Forms.RadioButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.showSplashCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.closeActiveToolCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.autoHideActiveToolCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.animateToolWindowsCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.animationSpeedTrackBar = new System.Windows.Forms.TrackBar();
            this.slowerLabel = new Infragistics.Win.Misc.UltraLabel();
            this.fasterLabel = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupBox)).BeginInit();
            this.mainGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.animationSpeedTrackBar)).BeginInit();
            this.SuspendLayout();
            this.mainGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mainGroupBox.Controls.Add(this.mulDocsRadio);
            this.mainGroupBox.Controls.Add(this.tabDocsRadio);
            this.mainGroupBox.Location = new System.Drawing.Point(3, 63);
            this.mainGroupBox.Name = "mainGroupBox";
            this.mainGroupBox.Size = new System.Drawing.Size(388, 73);
            this.mainGroupBox.TabIndex = 1;
            this.mainGroupBox.Text = "Window Layout";
            this.mulDocsRadio.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mulDocsRadio.AutoSize = true;
            this.mulDocsRadio.Location = new System.Drawing.Point(16, 41);
            this.mulDocsRadio.Name = "mulDocsRadio";
            this.mulDocsRadio.Size = new System.Drawing.Size(116, 17);
            this.mulDocsRadio.TabIndex = 1;
            this.mulDocsRadio.TabStop = true;
            this.mulDocsRadio.Text = "Multiple documents";
            this.mulDocsRadio.UseVisualStyleBackColor = true;
            this.mulDocsRadio.CheckedChanged += new System.EventHandler(this.mulDocsRadio_CheckedChanged);
            this.tabDocsRadio.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabDocsRadio.AutoSize = true;
            this.tabDocsRadio.Location = new System.Drawing.Point(16, 19);
            this.tabDocsRadio.Name = "tabDocsRadio";
            this.tabDocsRadio.Size = new System.Drawing.Size(117, 17);
            this.tabDocsRadio.TabIndex = 0;
            this.tabDocsRadio.TabStop = true;
            this.tabDocsRadio.Text = "Tabbed documents";
            this.tabDocsRadio.UseVisualStyleBackColor = true;
            this.tabDocsRadio.CheckedChanged += new System.EventHandler(this.tabDocsRadio_CheckedChanged);
            this.ultraGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ultraGroupBox1.Controls.Add(this.showSplashCheck);
            this.ultraGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(388, 54);
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Start-up";
            this.showSplashCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.showSplashCheck.Location = new System.Drawing.Point(16, 19);
            this.showSplashCheck.Name = "showSplashCheck";
            this.showSplashCheck.Size = new System.Drawing.Size(366, 20);
            this.showSplashCheck.TabIndex = 0;
            this.showSplashCheck.Text = "Show splash screen";
            this.showSplashCheck.CheckedChanged += new System.EventHandler(this.showSplashCheck_CheckedChanged);
            this.closeActiveToolCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.closeActiveToolCheck.Appearance = appearance1;
            this.closeActiveToolCheck.Location = new System.Drawing.Point(7, 147);
            this.closeActiveToolCheck.Name = "closeActiveToolCheck";
            this.closeActiveToolCheck.Size = new System.Drawing.Size(378, 20);
            this.closeActiveToolCheck.TabIndex = 2;
            this.closeActiveToolCheck.Text = "Close button affects active tool window only";
            this.closeActiveToolCheck.CheckedChanged += new System.EventHandler(this.closeActiveToolCheck_CheckedChanged);
            this.autoHideActiveToolCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.autoHideActiveToolCheck.Appearance = appearance2;
            this.autoHideActiveToolCheck.Location = new System.Drawing.Point(7, 167);
            this.autoHideActiveToolCheck.Name = "autoHideActiveToolCheck";
            this.autoHideActiveToolCheck.Size = new System.Drawing.Size(378, 20);
            this.autoHideActiveToolCheck.TabIndex = 3;
            this.autoHideActiveToolCheck.Text = "Auto Hide button affects active tool window only";
            this.autoHideActiveToolCheck.CheckedChanged += new System.EventHandler(this.autoHideActiveToolCheck_CheckedChanged);
            this.animateToolWindowsCheck.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.animateToolWindowsCheck.Appearance = appearance3;
            this.animateToolWindowsCheck.Location = new System.Drawing.Point(7, 187);
            this.animateToolWindowsCheck.Name = "animateToolWindowsCheck";
            this.animateToolWindowsCheck.Size = new System.Drawing.Size(378, 20);
            this.animateToolWindowsCheck.TabIndex = 4;
            this.animateToolWindowsCheck.Text = "Animate tool windows";
            this.animateToolWindowsCheck.CheckedChanged += new System.EventHandler(this.animateToolWindowsCheck_CheckedChanged);
            this.animationSpeedTrackBar.AutoSize = false;
            this.animationSpeedTrackBar.LargeChange = 1;
            this.animationSpeedTrackBar.Location = new System.Drawing.Point(69, 210);
            this.animationSpeedTrackBar.Maximum = 5;
            this.animationSpeedTrackBar.Minimum = -5;
            this.animationSpeedTrackBar.Name = "animationSpeedTrackBar";
            this.animationSpeedTrackBar.Size = new System.Drawing.Size(114, 18);
            this.animationSpeedTrackBar.TabIndex = 6;
            this.animationSpeedTrackBar.ValueChanged += new System.EventHandler(this.animationSpeedTrackBar_ValueChanged);
            appearance4.TextHAlignAsString = "Right";
            this.slowerLabel.Appearance = appearance4;
            this.slowerLabel.Location = new System.Drawing.Point(7, 210);
            this.slowerLabel.Name = "slowerLabel";
            this.slowerLabel.Size = new System.Drawing.Size(56, 23);
            this.slowerLabel.TabIndex = 5;
            this.slowerLabel.Text = "Slower";
            this.fasterLabel.Location = new System.Drawing.Point(189, 210);
            this.fasterLabel.Name = "fasterLabel";
            this.fasterLabel.Size = new System.Drawing.Size(56, 23);
            this.fasterLabel.TabIndex = 7;
            this.fasterLabel.Text = "Faster";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fasterLabel);
            this.Controls.Add(this.slowerLabel);
            this.Controls.Add(this.animationSpeedTrackBar);
            this.Controls.Add(this.animateToolWindowsCheck);
            this.Controls.Add(this.autoHideActiveToolCheck);
            this.Controls.Add(this.closeActiveToolCheck);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.mainGroupBox);
            this.Name = "GeneralSettingsWindowControl";
            this.Size = new System.Drawing.Size(394, 243);
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupBox)).EndInit();
            this.mainGroupBox.ResumeLayout(false);
            this.mainGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.animationSpeedTrackBar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion // Implementation
    }
}
