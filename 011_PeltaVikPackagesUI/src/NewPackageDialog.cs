/*
 * A modal form that collects a Package name and a folder and exposes the resulting .cpa path
 * through FileName. It restores its saved size and position on creation and saves them on closing.
 * It fills the name with the first free "PackageN" in the chosen folder, and defaultName remembers
 * that generated value so a later folder change only replaces names the user has not edited. Every
 * text change or editor-button click ends in UpdateControls, which keeps OK enabled only while
 * both fields have text. On OK it builds FileName, confirms replacing an existing .cpa or sharing
 * a folder with other .cpa files, and only then sets DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using Infragistics.Win.UltraWinEditors;
using PeltaVik.UI.FormExs;


namespace PeltaVik.Packages.UI
{
    /// <summary>
    /// Dialog for choosing the name and location of a new Package.
    /// </summary>
    public partial class NewPackageDialog : Form
    {
        /// <summary>
        /// Last name produced by SetDefaultName; a current name equal to it, ignoring case, counts
        /// as still generated rather than typed by the user.
        /// </summary>
        private string defaultName = String.Empty;


        /// <summary>
        /// Initializes a new instance of <see cref="NewPackageDialog"/>.
        /// </summary>
        public NewPackageDialog()
        {
            this.InitializeComponent();

            if (!this.DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);

                // The location is set before the name so the conflict search runs in this folder;
                // this assignment also fires locationText_TextChanged, which already generates a
                // name while the name box is empty.
                this.locationText.Text = PackageSettings.Instance.DefaultPackagePathResolved;
                this.createSubFolderCheck.Checked = PackageSettings.Instance.CreateNewPackagesInSubFolder;

                this.SetDefaultName(true);

                this.UpdateControls();
            }
        }


        /// <summary>
        /// Gets the full path name for the .cpa file to be created for the Package.
        /// </summary>
        public string FileName
        {
            get
            {
                // Example: name "Alpha.old", location "C:\P", subfolder checked gives
                // "C:\P\Alpha\Alpha.cpa"; unchecked gives "C:\P\Alpha.cpa", because
                // ChangeExtension replaces the last extension.
                string fileName = this.nameText.Text.Trim();
                string directory = this.PackageLocation;

                if (this.createSubFolderCheck.Checked)
                {
                    // The Path calls may throw ArgumentException for characters that are not valid
                    // in a path; okButton_Click catches it and shows a warning.
                    directory = System.IO.Path.Combine(
                        directory, System.IO.Path.GetFileNameWithoutExtension(fileName).Trim());
                }

                return System.IO.Path.Combine(
                    directory, System.IO.Path.ChangeExtension(fileName, ".cpa").Trim());
            }
        }

        /// <summary>
        /// Gets the directory where the new Package should be created.
        /// </summary>
        private string PackageLocation
        {
            get
            {
                string location = this.locationText.Text.Trim();
                // An empty or blank location falls back to the configured default folder, so the
                // name search and browse dialogs always get a folder.
                if (location.Length == 0)
                {
                    location = PackageSettings.Instance.DefaultPackagePathResolved;
                }

                return location;
            }
        }


        /// <summary>
        /// Saves the form state and invokes <see cref="OnClosing"/> on the base class.
        /// </summary>
        protected override void OnClosing( CancelEventArgs e )
        {
            if (!this.DesignMode)
            {
                FormSettings.Instance.SaveState(this, false);
            }

            base.OnClosing(e);
        }


        #region Private Methods

        /// <summary>
        /// Gets the first non-conflicting Package name available.
        /// </summary>
        private string GetFirstAvailableFileName()
        {
            string location = this.PackageLocation;

            // When the folder does not exist nothing can conflict, so the first candidate is
            // returned directly.
            if (Directory.Exists(location))
            {
                string[] fileNames = Directory.GetFiles(location);
                string[] directoryNames = Directory.GetDirectories(location);

                // Tries Package1, Package2, and so on until no file or subdirectory has that name
                // without its extension, ignoring case. Example: a folder with "package1.cpa" and
                // a directory "Package2" yields "Package3"; a directory "Package4.x" would also
                // block "Package4".
                int index = 1;
                string archiveName = string.Empty;

                bool conflict;
                do
                {
                    archiveName = String.Format("Package{0}", index++);

                    conflict = false;
                    foreach (string pathName in fileNames)
                    {
                        string name = Path.GetFileNameWithoutExtension(pathName);
                        if (String.Compare(name, archiveName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            conflict = true;
                            break;
                        }
                    }

                    if (!conflict)
                    {
                        foreach (string pathName in directoryNames)
                        {
                            string name = Path.GetFileNameWithoutExtension(pathName);
                            if (String.Compare(name, archiveName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                conflict = true;
                                break;
                            }
                        }
                    }
                }
                while (conflict);

                return archiveName;
            }

            return "Package1";
        }
        #endregion Private Methods


        #region Event Handlers

        /// <summary>
        /// Handles the EditorButtonClick event of the NameText control.
        /// </summary>
        private void nameText_EditorButtonClick(object sender, EditorButtonEventArgs e)
        {
            // The chosen path is split into a name without extension and its folder.
            if (e.Button.Key == "browse")
            {
                SaveFileDialog fileBrowser = new SaveFileDialog();

                fileBrowser.AddExtension = true;
                fileBrowser.CheckFileExists = false;
                fileBrowser.CheckPathExists = true;
                fileBrowser.CreatePrompt = false;
                fileBrowser.DefaultExt = "cpa";
                fileBrowser.DereferenceLinks = true;
                fileBrowser.Filter = "Combine Packages (*.cpa)|*.cpa|All files (*.*)|*.*";
                fileBrowser.FilterIndex = 0;
                fileBrowser.InitialDirectory = this.PackageLocation;
                fileBrowser.OverwritePrompt = true;
                fileBrowser.RestoreDirectory = true;
                fileBrowser.SupportMultiDottedExtensions = true;
                fileBrowser.Title = "New Package";
                fileBrowser.ValidateNames = true;

                if (DialogResult.OK == fileBrowser.ShowDialog(this))
                {
                    // The name is set before the location because the location change calls
                    // SetDefaultName(false), which keeps this name unless it equals the previously
                    // generated default.
                    this.nameText.Text = Path.GetFileNameWithoutExtension(fileBrowser.FileName);
                    this.locationText.Text = Path.GetDirectoryName(fileBrowser.FileName);
                }
            }
            else if (e.Button.Key == "reset")
            {
                // Forced, so the name is regenerated even when the user has typed one.
                this.SetDefaultName(true);
            }

            this.UpdateControls();
        }

        /// <summary>
        /// Handles the <see cref="Control.TextChanged"/> event for the nameText control.
        /// </summary>
        private void nameText_TextChanged( object sender, EventArgs e )
        {
            this.UpdateControls();
        }


        /// <summary>
        /// Handles the <see cref="Control.TextChanged"/> event for the locationText control.
        /// </summary>
        private void locationText_TextChanged( object sender, EventArgs e )
        {
            // Not forced: a name the user typed survives a folder change, while a generated or
            // empty name is regenerated for the new folder.
            this.SetDefaultName(false);
            this.UpdateControls();
        }


        /// <summary>
        /// Handles the EditorButtonClick event of the LocationText control.
        /// </summary>
        private void locationText_EditorButtonClick( object sender, EditorButtonEventArgs e )
        {
            if (e.Button.Key == "browse")
            {
                FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

                folderBrowser.Description = "Select a folder to hold the new Package:";
                folderBrowser.SelectedPath = this.PackageLocation;
                folderBrowser.ShowNewFolderButton = true;

                if (DialogResult.OK == folderBrowser.ShowDialog(this))
                {
                    this.locationText.Text = folderBrowser.SelectedPath;
                }
            }
            else if (e.Button.Key == "reset")
            {
                // Restoring the default folder also fires locationText_TextChanged, so an
                // untouched generated name follows it.
                this.locationText.Text = PackageSettings.Instance.DefaultPackagePathResolved;

            }
            this.UpdateControls();
        }


        /// <summary>
        /// Handles the Click event of the OkButton.
        /// </summary>
        private void okButton_Click( object sender, EventArgs e )
        {
            string archiveFile;
            try
            {
                // FileName is read once here and reused below, so every later check uses the same
                // path.
                archiveFile = this.FileName;
            }
            catch (ArgumentException)
            {
                // Returning without setting DialogResult keeps the dialog open for correction,
                // because okButton has no DialogResult of its own.
                MessageBox.Show(this,
                    "The Package name or location contains characters that are not valid in a path.",
                    "TorvoLio Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            bool fileExists = File.Exists(archiveFile);
            if (fileExists)
            {
                DialogResult response = MessageBox.Show(this,
                    string.Format("Package '{0}' already exists.\nDo you want to replace it?", archiveFile), "TorvoLio Combine",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult.No == response)
                {
                    return;
                }
            }

            string directory = Path.GetDirectoryName(archiveFile);
            if (Directory.Exists(directory))
            {
                // The count includes the file being replaced, if it exists.
                string[] fileNames = Directory.GetFiles(directory, "*.cpa");
                if ((fileNames != null) && (fileNames.Length > 0))
                {
                    // if a package ALREADY exists AND we are not overwriting it
                    //   OR there is more than just overwriting just one of them -- ASK if you are sure.
                    if ((fileNames.Length > 1) || (! fileExists))
                    {
                        DialogResult response = MessageBox.Show(this,
                            string.Format("Another Package already exists in the folder '{0}'.\n\nWould you still like to create the new Package in this folder?", directory),
                            "TorvoLio Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (DialogResult.No == response)
                        {
                            return;
                        }
                    }
                }
            }

            // Setting DialogResult on a modal form closes it; callers then read FileName.
            this.DialogResult = DialogResult.OK;
        }
        #endregion Event Handlers


        #region Private Helper Methods

        /// <summary>
        /// Sets the Package name to the first available name in the Package location.
        /// </summary>
        private void SetDefaultName( bool forceChange )
        {
            string name = this.nameText.Text.Trim();

            // Regenerates when forced, when the name is blank, or when it still matches the last
            // generated default, ignoring case; otherwise the user's own name is left alone.
            if (forceChange || name.Length == 0 || String.Compare(name, this.defaultName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.defaultName = this.GetFirstAvailableFileName();
                this.nameText.Text = this.defaultName;
            }
        }


        /// <summary>
        /// Updates which controls are enabled or disabled based on the current dialog state.
        /// </summary>
        private void UpdateControls()
        {
            // Only emptiness is checked here; path validity and existing files are checked in
            // okButton_Click.
            this.okButton.Enabled =
                (this.nameText.Text.Trim().Length != 0) &&
                (this.locationText.Text.Trim().Length != 0);
        }
        #endregion Private Helper Methods
    }
}
