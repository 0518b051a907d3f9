using System;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.Packages;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks, before a package runs, whether to save its results to a results file (CREFile) and,
	/// when the repository is available, to the Change History. The choices start from the
	/// package settings.
	/// </summary>
	public class AutoSaveResultsDialog : Form
	{
		private CheckBox saveToCREcheckBox;
		private Label creFileLabel;
		private CheckBox saveToChangeHistoryCheckBox;
		private Button okButton;
		private Button cancelButton;

		public AutoSaveResultsDialog(bool isRepositoryAvailable)
		{
			saveToCREcheckBox = new CheckBox();
			creFileLabel = new Label();
			saveToChangeHistoryCheckBox = new CheckBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			saveToCREcheckBox.Location = new Point(12, 12);
			saveToCREcheckBox.Size = new Size(400, 20);
			saveToCREcheckBox.Text = "Save the results to the file:";
			// Any setting other than AutoSaveResultEnabled.False starts the box checked.
			saveToCREcheckBox.Checked = AutoSaveResultEnabled.False != PackageSettings.Instance.AutoSaveResultEnabled;

			creFileLabel.Location = new Point(30, 35);
			creFileLabel.Size = new Size(382, 32);
			// A long path is cut with an ellipsis to fit the label's size instead of running under
			// the boxes below.
			creFileLabel.AutoEllipsis = true;

			saveToChangeHistoryCheckBox.Location = new Point(12, 72);
			saveToChangeHistoryCheckBox.Size = new Size(400, 20);
			saveToChangeHistoryCheckBox.Text = "Save the results to the Change History";
			// Without a repository, the box is disabled and starts unchecked whatever the setting
			// says.
			saveToChangeHistoryCheckBox.Enabled = isRepositoryAvailable;
			saveToChangeHistoryCheckBox.Checked = isRepositoryAvailable
				&& AutoSaveResultEnabled.False != PackageSettings.Instance.RepositoryAutoSaveResultEnabled;

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(256, 105);
			okButton.Size = new Size(75, 23);

			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(337, 105);
			cancelButton.Size = new Size(75, 23);

			ClientSize = new Size(424, 140);
			Controls.AddRange(new Control[] { saveToCREcheckBox, creFileLabel, saveToChangeHistoryCheckBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Save Package Results";
			ResumeLayout(false);
		}

		/// <summary>
		/// The results file offered.
		/// </summary>
		public string CREFile
		{
			get { return creFileLabel.Text; }
			// Set this before showing the dialog; the label is empty until then.
			set { creFileLabel.Text = value; }
		}

		public bool SaveToCRE
		{
			get { return saveToCREcheckBox.Checked; }
		}

		public bool SaveToChangeHistory
		{
			// Enabled is checked too, so with no repository this is never true, even if Checked
			// gets set.
			get { return saveToChangeHistoryCheckBox.Enabled && saveToChangeHistoryCheckBox.Checked; }
		}
	}
}
