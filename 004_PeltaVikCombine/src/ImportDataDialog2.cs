using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks for the file to import the work data (environments and servers) from, its password,
	/// and whether to save the current data first (and under which name, in the autosave folder).
	/// </summary>
	public class ImportDataDialog2 : Form
	{
		private Label fileLabel;
		private TextBox fileTextBox;
		private Button browseButton;
		private Label passwordLabel;
		private TextBox passwordTextBox;
		private CheckBox saveBeforeImportCheckBox;
		private TextBox saveFileTextBox;
		private Button okButton;
		private Button cancelButton;

		public ImportDataDialog2()
		{
			fileLabel = new Label();
			fileTextBox = new TextBox();
			browseButton = new Button();
			passwordLabel = new Label();
			passwordTextBox = new TextBox();
			saveBeforeImportCheckBox = new CheckBox();
			saveFileTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			fileLabel.Location = new Point(12, 15);
			fileLabel.Size = new Size(90, 20);
			fileLabel.Text = "File:";
			fileTextBox.Location = new Point(105, 12);
			fileTextBox.Size = new Size(250, 20);
			browseButton.Location = new Point(361, 10);
			browseButton.Size = new Size(30, 23);
			browseButton.Text = "...";
			browseButton.Click += new EventHandler(browseButton_Click);

			passwordLabel.Location = new Point(12, 44);
			passwordLabel.Size = new Size(90, 20);
			passwordLabel.Text = "Password:";
			passwordTextBox.Location = new Point(105, 41);
			passwordTextBox.Size = new Size(250, 20);
			passwordTextBox.UseSystemPasswordChar = true;

			saveBeforeImportCheckBox.Location = new Point(12, 72);
			saveBeforeImportCheckBox.Size = new Size(343, 20);
			saveBeforeImportCheckBox.Text = "Save the current data before importing, as:";
			// The handler is attached after this, so it does not run now; the name box starts
			// enabled, which already matches.
			saveBeforeImportCheckBox.Checked = true;
			saveBeforeImportCheckBox.CheckedChanged += new EventHandler(saveBeforeImportCheckBox_CheckedChanged);
			saveFileTextBox.Location = new Point(105, 96);
			saveFileTextBox.Size = new Size(250, 20);
			// The default name is the current time formatted with the periodic saving pattern,
			// followed by the saving extension.
			saveFileTextBox.Text = DateTime.Now.ToString(WorkDataAutosaveSettings.Instance.SavingPatternPeriodic) + WorkDataAutosaveSettings.Instance.SavingFileExtension;

			okButton.Text = "OK";
			okButton.Location = new Point(235, 130);
			okButton.Size = new Size(75, 23);
			// OK sets no DialogResult of its own; okButton_Click sets it only when the entries
			// pass its checks.
			okButton.Click += new EventHandler(okButton_Click);

			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(316, 130);
			cancelButton.Size = new Size(75, 23);

			ClientSize = new Size(403, 165);
			Controls.AddRange(new Control[] { fileLabel, fileTextBox, browseButton, passwordLabel, passwordTextBox,
				saveBeforeImportCheckBox, saveFileTextBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Import Data";
			ResumeLayout(false);
		}

		/// <summary>
		/// The file to import, as entered.
		/// </summary>
		public string Filename
		{
			// Returned as typed, without trimming; whether the file exists is not checked unless
			// it was picked with Browse.
			get { return fileTextBox.Text; }
		}

		public string Password
		{
			get { return passwordTextBox.Text; }
		}

		public bool SaveBeforeImport
		{
			get { return saveBeforeImportCheckBox.Checked; }
		}

		/// <summary>
		/// The name (within the autosave folder) the current data is saved under first.
		/// </summary>
		public string SaveFilename
		{
			// Returned as typed; it is checked for emptiness only when SaveBeforeImport is set.
			get { return saveFileTextBox.Text; }
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				string extension = WorkDataAutosaveSettings.Instance.SavingFileExtension;
				// The extension follows '*' directly, so the filter matches only if the extension
				// starts with its own dot.
				dialog.Filter = string.Format("Combine data (*{0})|*{0}|All files (*.*)|*.*", extension);
				dialog.InitialDirectory = WorkDataAutosaveSettings.Instance.SavingFolder;
				// Browse can pick only an existing file; a name typed into the box is not checked
				// this way.
				dialog.CheckFileExists = true;
				if (DialogResult.OK == dialog.ShowDialog(this))
				{
					fileTextBox.Text = dialog.FileName;
				}
			}
		}

		private void saveBeforeImportCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			saveFileTextBox.Enabled = saveBeforeImportCheckBox.Checked;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Dots and spaces are trimmed before the length test, so "." or " .. " counts as no
			// file.
			if (0 == fileTextBox.Text.Trim('.', ' ').Length)
			{
				MessageBox.Show(this, "Enter the file to import.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The save name must be filled in only when saving first is checked.
			if (saveBeforeImportCheckBox.Checked && 0 == saveFileTextBox.Text.Trim().Length)
			{
				MessageBox.Show(this, "Enter the name to save the current data under.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
