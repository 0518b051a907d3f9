using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks for the file to export the work data (environments and servers) to and the password
	/// that encrypts it. A name without a folder goes into the autosave folder.
	/// </summary>
	public class ExportDataDialog2 : Form
	{
		private Label fileLabel;
		private TextBox fileTextBox;
		private Button browseButton;
		private Label passwordLabel;
		private TextBox passwordTextBox;
		private Label confirmLabel;
		private TextBox confirmTextBox;
		private Button okButton;
		private Button cancelButton;

		public ExportDataDialog2()
		{
			fileLabel = new Label();
			fileTextBox = new TextBox();
			browseButton = new Button();
			passwordLabel = new Label();
			passwordTextBox = new TextBox();
			confirmLabel = new Label();
			confirmTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			fileLabel.Location = new Point(12, 15);
			fileLabel.Size = new Size(90, 20);
			fileLabel.Text = "File:";
			fileTextBox.Location = new Point(105, 12);
			fileTextBox.Size = new Size(250, 20);
			// The default is a bare file name: the current time in the SavingPatternPeriodic
			// format, followed by the saving file extension.
			fileTextBox.Text = DateTime.Now.ToString(WorkDataAutosaveSettings.Instance.SavingPatternPeriodic) + WorkDataAutosaveSettings.Instance.SavingFileExtension;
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

			confirmLabel.Location = new Point(12, 73);
			confirmLabel.Size = new Size(90, 20);
			confirmLabel.Text = "Confirm:";
			confirmTextBox.Location = new Point(105, 70);
			confirmTextBox.Size = new Size(250, 20);
			confirmTextBox.UseSystemPasswordChar = true;

			okButton.Text = "OK";
			// No DialogResult here: okButton_Click sets it only once the checks pass, so a failed
			// check leaves the dialog open.
			okButton.Location = new Point(235, 105);
			okButton.Size = new Size(75, 23);
			okButton.Click += new EventHandler(okButton_Click);

			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(316, 105);
			cancelButton.Size = new Size(75, 23);

			ClientSize = new Size(403, 140);
			Controls.AddRange(new Control[] { fileLabel, fileTextBox, browseButton, passwordLabel, passwordTextBox,
				confirmLabel, confirmTextBox, okButton, cancelButton });
			// Enter runs the same checks as a click on OK.
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Export Data";
			ResumeLayout(false);
		}

		/// <summary>
		/// The file name as entered.
		/// </summary>
		public string Filename
		{
			// Neither trimmed nor resolved to a folder.
			get { return fileTextBox.Text; }
		}

		public string Password
		{
			// May be empty when the confirmation is empty too.
			get { return passwordTextBox.Text; }
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				string extension = WorkDataAutosaveSettings.Instance.SavingFileExtension;
				dialog.Filter = string.Format("Combine data (*{0})|*{0}|All files (*.*)|*.*", extension);
				dialog.InitialDirectory = WorkDataAutosaveSettings.Instance.SavingFolder;
				// Only the file name is passed on, so browsing always starts in SavingFolder, even
				// when the box holds another folder.
				dialog.FileName = Path.GetFileName(fileTextBox.Text);
				if (DialogResult.OK == dialog.ShowDialog(this))
				{
					// The dialog gives a full path, which replaces the name in the box.
					fileTextBox.Text = dialog.FileName;
				}
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Dots and spaces are trimmed first, so names such as "." or " .. " count as empty.
			if (0 == fileTextBox.Text.Trim('.', ' ').Length)
			{
				MessageBox.Show(this, "Enter the name of the file to export to.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The comparison is exact, case included. Both boxes empty passes.
			if (passwordTextBox.Text != confirmTextBox.Text)
			{
				MessageBox.Show(this, "The password and its confirmation differ.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Setting DialogResult closes the modal dialog with OK.
			DialogResult = DialogResult.OK;
		}
	}
}
