/*
 * Keeps three preview and blank-value options of a ContainerSettings object in step with three
 * check boxes, in both directions. Assigning Settings moves the SettingsChanged subscription to
 * the new object and loads its values into the boxes. Each CheckedChanged handler then writes all
 * three boxes back, and each SettingsChanged event reloads them. A shared updating flag keeps
 * either direction from re-entering the other.
 */
using System;
using System.Windows.Forms;

using log4net;

using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.UI.Editor;

namespace PeltaVik.Combine
{
    public partial class ContainerSettingsEnvironmentVariablesControl : UserControl, ISettingsEditor
    {
        public ContainerSettingsEnvironmentVariablesControl()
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
                // Unhooking the previous object stops its later changes from overwriting what this
                // control now shows.
                if (settings != null)
                {
                    settings.SettingsChanged -= settings_SettingsChanged;
                }
                // Any value that is not a ContainerSettings becomes null, so the boxes keep their
                // current state and edits are dropped until a ContainerSettings is assigned.
                settings = value as ContainerSettings;
                if (settings != null)
                {
                    settings.SettingsChanged += settings_SettingsChanged;
                }
                UpdateControlsFromSettings();
            }
        }

        private void bookmarkCheck_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromControls();
        }

        private void emptyCheck_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSettingsFromControls();
        }

        private void markerCheck_CheckedChanged(object sender, EventArgs e)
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
            
            // Each Checked assignment below raises CheckedChanged, and the flag makes that
            // write-back return at once. Suppose settings hold markers and bookmarks both true
            // while both boxes are clear. Without the flag, checking markerCheck would store the
            // still-clear bookmarkCheck as false before it is loaded.
            updating = true;
            try
            {
                markerCheck.Checked = settings.UseMarkersWhenPreviewing;
                bookmarkCheck.Checked = settings.UseBookmarksWhenPreviewing;
                emptyCheck.Checked = settings.AllowEmptyEnvironmentVariables;
                UpdateControls();
            }
            finally
            {
                // Clearing the flag in finally keeps a throwing property from leaving the control
                // unable to sync again.
                updating = false;
            }
        }

        protected void UpdateSettingsFromControls()
        {
            if (updating || settings == null)
            {
                return;
            }

            // If these writes raise SettingsChanged, the reload that event triggers is skipped, so
            // the boxes are not reset halfway through.
            updating = true;
            try
            {
                settings.UseMarkersWhenPreviewing = markerCheck.Checked;
                settings.UseBookmarksWhenPreviewing = bookmarkCheck.Checked;
                settings.AllowEmptyEnvironmentVariables = emptyCheck.Checked;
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
