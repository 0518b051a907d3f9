/*
 * Mirrors two ContainerSettings flags, for reloading repositories before package execution and
 * before script execution, in two check boxes. Assigning Settings moves the SettingsChanged
 * subscription to the new object and loads both flags. Either box's CheckedChanged writes both
 * flags back, and SettingsChanged reloads them. A shared updating flag keeps each direction from
 * re-entering the other.
 */
using System;
using System.Windows.Forms;

using log4net;

using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.UI.Editor;

namespace PeltaVik.Combine
{
    public partial class ContainerSettingsRepositoryControl : UserControl, ISettingsEditor
    {
        public ContainerSettingsRepositoryControl()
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
                // Unhooking the previous object keeps its changes from reaching this control after
                // it has been switched.
                if (settings != null)
                {
                    settings.SettingsChanged -= settings_SettingsChanged;
                }
                // Any value that is not a ContainerSettings becomes null, so the boxes keep their
                // state and edits are ignored.
                settings = value as ContainerSettings;
                if (settings != null)
                {
                    settings.SettingsChanged += settings_SettingsChanged;
                }
                UpdateControlsFromSettings();
            }
        }

        private void reloadPackageCheck_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromControls();
        }

        private void reloadScriptCheck_CheckedChanged(object sender, EventArgs e)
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
            
            // The flag makes the CheckedChanged raised below return early. Suppose settings hold
            // both flags true while both boxes are clear. Without the flag, checking
            // reloadPackageCheck would store the still-clear reloadScriptCheck as false.
            updating = true;
            try
            {
                reloadPackageCheck.Checked = settings.ReloadRepositoriesBeforeExecutionPackage;
                reloadScriptCheck.Checked = settings.ReloadRepositoriesBeforeExecutionScript;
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

            // If either write raises SettingsChanged, the reload it triggers returns early, so the
            // boxes are not reset mid-write.
            updating = true;
            try
            {
                settings.ReloadRepositoriesBeforeExecutionPackage = reloadPackageCheck.Checked;
                settings.ReloadRepositoriesBeforeExecutionScript = reloadScriptCheck.Checked;
                UpdateControls();
            }
            finally
            {
                updating = false;
            }
        }
        
        private ContainerSettings settings;
        private bool updating;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
