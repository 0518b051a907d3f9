namespace PeltaVik.Combine
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asked when files added to an unwrapped package lie below the target folder's directory:
	/// LinkFiles keeps them where they are and builds the matching package folders,
	/// IgnoreExistingFiles (only with LinkFiles) leaves out files the package already holds.
	/// Otherwise the files are added to the target folder itself.
	/// </summary>
	public class LinkPackageItemDialog : Form
	{
		private Label messageLabel;
		private RadioButton linkRadioButton;
		private RadioButton addRadioButton;
		private CheckBox ignoreExistingCheckBox;
		private Button okButton;
		private Button cancelButton;

		public LinkPackageItemDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// True when the files are to be linked where they are, with the folder structure between
		/// the target folder and the files created in the package.
		/// </summary>
		public bool LinkFiles
		{
			get { return this.linkRadioButton.Checked; }
		}

		/// <summary>
		/// True when files that the package already holds are left out of the linked files.
		/// </summary>
		public bool IgnoreExistingFiles
		{
			get { return this.linkRadioButton.Checked && this.ignoreExistingCheckBox.Checked; }
		}

		private void linkRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.ignoreExistingCheckBox.Enabled = this.linkRadioButton.Checked;
		}

		private void InitializeComponent()
		{
			this.messageLabel = new Label();
			this.linkRadioButton = new RadioButton();
			this.addRadioButton = new RadioButton();
			this.ignoreExistingCheckBox = new CheckBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			//
			// messageLabel
			//
			this.messageLabel.Location = new Point(12, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new Size(420, 32);
			this.messageLabel.TabIndex = 0;
			this.messageLabel.Text = "The selected file(s) are in a folder below the package folder. How should they be added?";
			//
			// linkRadioButton
			//
			this.linkRadioButton.AutoSize = true;
			this.linkRadioButton.Checked = true;
			this.linkRadioButton.Location = new Point(20, 52);
			this.linkRadioButton.Name = "linkRadioButton";
			this.linkRadioButton.TabIndex = 1;
			this.linkRadioButton.TabStop = true;
			this.linkRadioButton.Text = "Link the file(s) where they are and create the matching package folders";
			this.linkRadioButton.UseVisualStyleBackColor = true;
			this.linkRadioButton.CheckedChanged += new EventHandler(this.linkRadioButton_CheckedChanged);
			//
			// ignoreExistingCheckBox
			//
			this.ignoreExistingCheckBox.AutoSize = true;
			this.ignoreExistingCheckBox.Checked = true;
			this.ignoreExistingCheckBox.CheckState = CheckState.Checked;
			this.ignoreExistingCheckBox.Location = new Point(38, 76);
			this.ignoreExistingCheckBox.Name = "ignoreExistingCheckBox";
			this.ignoreExistingCheckBox.TabIndex = 2;
			this.ignoreExistingCheckBox.Text = "Ignore files that are already in the package";
			this.ignoreExistingCheckBox.UseVisualStyleBackColor = true;
			//
			// addRadioButton
			//
			this.addRadioButton.AutoSize = true;
			this.addRadioButton.Location = new Point(20, 100);
			this.addRadioButton.Name = "addRadioButton";
			this.addRadioButton.TabIndex = 3;
			this.addRadioButton.Text = "Add the file(s) to the selected folder";
			this.addRadioButton.UseVisualStyleBackColor = true;
			//
			// okButton
			//
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(276, 136);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 4;
			this.okButton.Text = "OK";
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(357, 136);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			//
			// LinkPackageItemDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(444, 171);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.linkRadioButton);
			this.Controls.Add(this.ignoreExistingCheckBox);
			this.Controls.Add(this.addRadioButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LinkPackageItemDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Add Files";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
