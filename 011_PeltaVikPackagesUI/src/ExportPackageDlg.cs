/*
 * Takes a target folder and an auto-numbering choice, then writes the package's folder tree to
 * disk as a matching tree of directories and .sql files. Export clones the package, applies the
 * checkbox to the copy and starts the recursion. ExportFolder creates one directory per folder and
 * recurses into it, and ExportFile writes each script. Each failure is shown in a message box and
 * rethrown up the recursion to Export, so the first failure stops the rest of the export.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using PeltaVik;
using PeltaVik.IO;

namespace PeltaVik.Packages.UI
{
	/// <summary>
	/// Dialog that exports the scripts of a package to a folder.
	/// </summary>
	public partial class ExportPackageDlg : System.Windows.Forms.Form
	{
		private readonly Package _package;
		private readonly string _packageFile = "";
		public ExportPackageDlg(Package pack, string packageFile)
		{
			this._package = pack;
			this._packageFile = packageFile; 
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The default target is the directory of the package file.
			this._folderName.Text = Path.GetDirectoryName(this._packageFile);

			// Sets OK's enabled state for the initial text, so OK starts disabled when that text
			// is blank.
			this._folderName_ValueChanged(null, null);

			if (!this.DesignMode)
				PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, false);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!this.DesignMode)
				PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, true);

			base.OnClosing (e);
		}


		public void Export()
		{
			// first make a copy
			Package newpkg = _package.Clone(true, false) as Package;
			// These settings go on the clone, so _package is left as it was.
			newpkg.AutoNumberItems = this._autoNum.Checked;
			newpkg.DescendantsModified = false;

			string folder = this._folderName.Text.Trim();

			// ExportFolder and ExportFile have already reported any failure before rethrowing, so
			// it is dropped silently here. Files written before the failure stay on disk.
			try
			{
				this.ExportFolder(newpkg, folder);

			}
			catch
			{
			}
		}

		/// <summary>
		/// Creates parentFolderName combined with DisplayName, then recurses depth first. The
		/// export root is therefore a subfolder named after the package itself.
		/// </summary>
		protected void ExportFolder(PackableFolder folder, string parentFolderName)
		{
			DirectoryInfo subdir;

			try
			{
				subdir = Directory.CreateDirectory(Path.Combine(parentFolderName, folder.DisplayName));
			}
			catch (System.UnauthorizedAccessException)
			{
				MessageBox.Show(string.Format("You do not have permission to create the folder '{0}'.", Path.Combine(parentFolderName, folder.DisplayName)), "Unauthorized Access", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				throw;
			}
			catch (System.Exception)
			{
				string msg = string.Format("The folder '{0}' could not be created.  ", Path.Combine(parentFolderName, folder.DisplayName));
				try
				{
					// The read-only check only adds detail to the message. If it fails, the
					// generic message is still shown.
					if ((File.GetAttributes(parentFolderName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
						msg = string.Format("{0}The folder '{1}' is read-only.", msg, parentFolderName);
				}
				catch {}
				
				MessageBox.Show(msg, "Unable to Create Folder", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				throw;
			}

			// An item that is neither a folder nor a script is skipped.
			foreach (PackBase itm in folder.Items)
			{
				if (itm is PackableFolder)
					this.ExportFolder(itm as PackableFolder, subdir.FullName);

				if (itm is PackableSqlScript)
					this.ExportFile(itm as PackableSqlScript, subdir.FullName);
			}
		}

		protected void ExportFile(PackableSqlScript script, string folderName)
		{
			// make sure we have .sql at the end
			string filename = System.IO.Path.Combine(
				folderName,
				script.DisplayName);

			// The check ignores case: "Init.SQL" is kept as is, while "Init" becomes "Init.sql".
			if (!filename.ToLower().EndsWith(".sql"))
				filename = string.Format("{0}.sql", filename);
			
			try
			{
				// Wrapped packages write the script text they hold. Otherwise the text is re-read
				// from the source file, and a missing source gives an empty file.
				if (_package.Wrapped)
				{	
					// Package created from scripts
					// Write the contents
					EncodedFile.WriteText(filename, script.Text);
				}
				else
				{
					// Package created from file source
					string text = string.Empty;
					if (File.Exists(script.FullPath))
						text = EncodedFile.ReadText(script.FullPath);
					EncodedFile.WriteText(filename, text);
				}
			}
			catch
			{
				string msg = string.Format("The file '{0}' could not be created.", filename);
				string title = "Unable to Write";
				try
				{
					// The message changes only if the target exists and is read-only. If the
					// attribute lookup fails, the generic message is kept.
					FileAttributes atts = File.GetAttributes(filename);
					if ((atts & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						msg = string.Format("The file '{0}' is Read-Only.", filename);
						title = "Cannot write to Read-Only file.";
					}
				}
				catch {}
				MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				throw;
			}

		}
		#region Event Handlers
		private void _folderName_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			// The folder browser does not open while the box is blank.
			if (this._folderName.Text.Trim().Length > 0)
			{
				this.folderDlg.ShowNewFolderButton = true;
				this.folderDlg.SelectedPath = this._folderName.Text.Trim();

				if (DialogResult.OK == this.folderDlg.ShowDialog(this))
				{
					this._folderName.Text = this.folderDlg.SelectedPath; 
				}
			}
		}
		private void _folderName_ValueChanged(object sender, System.EventArgs e)
		{
			_ok.Enabled = this._folderName.Text.Trim().Length > 0;
		}
		#endregion


	}
}
