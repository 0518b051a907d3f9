/*
 * Binds the UseActiveEnvironmentForExecution flag of a ContainerSettings object to a pair of radio
 * buttons: true selects the active-environment choice and false selects prompting. Assigning
 * Settings moves the SettingsChanged subscription and loads the flag into the radios. Either
 * radio's CheckedChanged writes the flag back, and SettingsChanged reloads it. The updating flag
 * stops the two directions from triggering each other.
 */
using System;
using System.Windows.Forms;

using log4net;

using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.UI.Editor;

namespace PeltaVik.Combine
{
    public partial class ContainerSettingsEnvironmentsControl : UserControl, ISettingsEditor
    {
        public ContainerSettingsEnvironmentsControl()
        {
            InitializeComponent();
        }

        public Settings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                if (settings != null)
                {
                    settings.SettingsChanged -= settings_SettingsChanged;
                }
                // Any value that is not a ContainerSettings becomes null, leaving the radios as
                // they are and ignoring clicks.
                settings = value as ContainerSettings;
                if (settings != null)
                {
                    settings.SettingsChanged += settings_SettingsChanged;
                }
                UpdateControlsFromSettings();
            }
        }

        private void promptForEnvRadio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromControls();
        }

        void settings_SettingsChanged(object sender, EventArgs e)
        {
            UpdateControlsFromSettings();
        }

        protected void UpdateControls()
        {
        }

        protected void UpdateControlsFromSettings()
        {
            if (updating || settings == null)
            {
                return;
            }
            
            // The flag makes the CheckedChanged events raised by the assignments below return
            // early instead of writing a half-loaded state back.
            updating = true;
            try
            {
                useActiveEnvRadio.Checked = settings.UseActiveEnvironmentForExecution;
                // Setting a radio button to false does not select its partner, so the partner is
                // set to the inverse to keep exactly one selected.
                promptForEnvRadio.Checked = !(useActiveEnvRadio.Checked);
                UpdateControls();
            }
            finally
            {
                updating = false;
            }
        }

        protected void UpdateSettingsFromControls()
        {
            if (updating || settings == null)
            {
                return;
            }

            updating = true;
            try
            {
                // Only useActiveEnvRadio is read, and choosing prompt stores false. Either radio's
                // handler therefore stores the same value for the same selection.
                settings.UseActiveEnvironmentForExecution = useActiveEnvRadio.Checked;
                UpdateControls();
            }
            finally
            {
                updating = false;
            }
        }

        private void useActiveEnvRadio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromControls();
        }
        
        private ContainerSettings settings;
        private bool updating;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
