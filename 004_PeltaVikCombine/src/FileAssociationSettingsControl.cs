using System;
using System.Linq;
using System.Windows.Forms;

using log4net;

using PeltaVik;
using PeltaVik.Configuration;


namespace PeltaVik.Combine
{
	/// <summary>
	/// A control that can be hooked up to a FileAssociationSettings
	/// objects, displaying options for every file type supported
	/// for the integration with the Windows Explorer.
	/// </summary>
	public partial class FileAssociationSettingsControl : UserControl, ISettingsEditor
	{
		private FileAssociationSettings settings;


		/// <summary>
		/// Initializes a new instance of the FileAssociationSettingsControl class.
		/// </summary>
		public FileAssociationSettingsControl()
		{
			InitializeComponent();

			// Only the group boxes are disabled; the checkboxes still reflect the settings but
			// cannot be changed.
			if (!Windows.Shell.ShellFileTypeAssociation.CheckUserAccess())
			{
				// Disable the form if the user doesn't have the sufficient
				// rights to modify this form.
				mainLabel.Text = "You do not have sufficient access rights to associate file extensions with Combine.";
				combineExtGroupBox.Enabled = false;
				sqlExtGroupBox.Enabled = false;
			}
		}


		/// <summary>
		/// Gets or sets the application's settings.
		/// </summary>
		public Configuration.Settings Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				// Unsubscribe first so a replaced settings object no longer pushes its changes
				// into this control.
				if (this.settings != null)
				{
					this.settings.SettingsChanged -=
						new Configuration.Settings.SettingsChangedHandler(
							this.settings_SettingsChanged);
				}

				// Any other Settings type leaves this null, so the controls keep their current
				// values and edits are not stored.
				this.settings = value as FileAssociationSettings;

				if (this.settings != null)
				{
					this.settings.SettingsChanged +=
						new Configuration.Settings.SettingsChangedHandler(
							this.settings_SettingsChanged);
				}

				this.UpdateControlsFromSettings();
			}
		}


		private void cpaCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}


		private void creCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}


		private void cscCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}


		/// <summary>
		/// True while either sync method is running, so the change each one causes does not trigger
		/// the other in return.
		/// </summary>
		private bool updating;


		private void settings_SettingsChanged(object sender, EventArgs e)
		{
			this.UpdateControlsFromSettings();
		}


		private void sqlCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}


		private void trnCheck_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdateSettingsFromControls();
		}




		/// <summary>
		/// Synchronizes the data of the controls with the settings.
		/// </summary>
		protected void UpdateControlsFromSettings()
		{
			if (this.updating)
				return;

			if (this.settings == null)
				return;

			// Setting Checked raises CheckedChanged, and writing settings raises SettingsChanged.
			// Without this flag the first checkbox change would copy every still-stale checkbox
			// back over the settings.
			this.updating = true;

			try
			{
				this.cpaCheck.Checked = this.settings.AssociateWithCPAFiles;
				this.creCheck.Checked = this.settings.AssociateWithCREFiles;
				this.cscCheck.Checked = this.settings.AssociateWithCSCFiles;
				this.sqlCheck.Checked = this.settings.AssociateWithSQLFiles;
				this.trnCheck.Checked = this.settings.AssociateWithTRNFiles;
			}
			finally
			{
				this.updating = false;
			}
		}


		/// <summary>
		/// Updates the settings from the control values.
		/// </summary>
		protected void UpdateSettingsFromControls()
		{
			if (this.updating)
				return;

			if (this.settings == null)
				return;

			this.updating = true;

			try
			{
				this.settings.AssociateWithCPAFiles = this.cpaCheck.Checked;
				this.settings.AssociateWithCREFiles = this.creCheck.Checked;
				this.settings.AssociateWithCSCFiles = this.cscCheck.Checked;
				this.settings.AssociateWithSQLFiles = this.sqlCheck.Checked;
				this.settings.AssociateWithTRNFiles = this.trnCheck.Checked;
			}
			finally
			{
				this.updating = false;
			}
		}
	}
}
