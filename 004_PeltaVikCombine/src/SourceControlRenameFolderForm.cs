namespace PeltaVik.Combine
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using PeltaVik.Packages;

	/// <summary>
	/// Asks how a renamed package folder whose items are under source control is carried over:
	/// radioButton1 renames the items in the source control store as well, radioButton2 renames the
	/// folder in the local file system only. Cancel leaves the rename undone.
	/// </summary>
	public class SourceControlRenameFolderForm : Form
	{
		/// <summary>
		/// Internal so the caller can read which option is checked once the dialog returns.
		/// radioButton1 starts checked, so OK alone also renames the items in the store.
		/// </summary>
		internal RadioButton radioButton1;
		internal RadioButton radioButton2;
		private Label messageLabel;
		private Button okButton;
		private Button cancelButton;

		public SourceControlRenameFolderForm(PackableFolder folder, string pathFrom)
		{
			InitializeComponent();
			// {2} is Environment.NewLine, used twice to put a blank line before the question.
			this.messageLabel.Text = string.Format(
				"The folder {0} ({1}) contains items under source control.{2}{2}How should the rename be applied?",
				folder.Name, pathFrom, Environment.NewLine);
		}

		private void InitializeComponent()
		{
			this.messageLabel = new Label();
			this.radioButton1 = new RadioButton();
			this.radioButton2 = new RadioButton();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			//
			// messageLabel
			//
			this.messageLabel.Location = new Point(12, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new Size(420, 56);
			this.messageLabel.TabIndex = 0;
			//
			// radioButton1
			//
			this.radioButton1.AutoSize = true;
			this.radioButton1.Checked = true;
			this.radioButton1.Location = new Point(20, 76);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.TabIndex = 1;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "Rename the folder locally and its items in the source control store";
			this.radioButton1.UseVisualStyleBackColor = true;
			//
			// radioButton2
			//
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new Point(20, 100);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.TabIndex = 2;
			this.radioButton2.Text = "Only rename the folder locally";
			this.radioButton2.UseVisualStyleBackColor = true;
			//
			// okButton
			//
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(276, 136);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(357, 136);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			//
			// SourceControlRenameFolderForm
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(444, 171);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.radioButton1);
			this.Controls.Add(this.radioButton2);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SourceControlRenameFolderForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Rename Folder";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
