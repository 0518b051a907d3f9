using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.Packages;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Lists the scripts of a package run whose file could not be found or holds no code, and asks
	/// whether to run the package without them: OK continues, Cancel stops the run.
	/// </summary>
	public class BadScriptsDialog : Form
	{
		private Label messageLabel;
		private ListView scriptsListView;
		private Button continueButton;
		private Button cancelButton;

		public BadScriptsDialog(List<PackableSqlScript> scripts)
		{
			messageLabel = new Label();
			scriptsListView = new ListView();
			continueButton = new Button();
			cancelButton = new Button();
			SuspendLayout();

			messageLabel.Location = new Point(12, 9);
			messageLabel.Size = new Size(460, 32);
			messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			messageLabel.Text = "These scripts could not be found or do not contain any code. Continue the execution without them?";

			scriptsListView.Location = new Point(12, 44);
			scriptsListView.Size = new Size(460, 180);
			// The list is anchored on all sides, so it takes the extra room when the resizable
			// dialog grows, while the buttons keep to the bottom right.
			scriptsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			scriptsListView.View = View.Details;
			scriptsListView.FullRowSelect = true;
			scriptsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			scriptsListView.Columns.Add("Script", 300);
			scriptsListView.Columns.Add("Problem", 150);

			// A null list shows the dialog with an empty list.
			if (scripts != null)
			{
				foreach (PackableSqlScript script in scripts)
				{
					ListViewItem item = new ListViewItem(script.Path);
					// Any skip type other than SkipFileMissing is shown as "No code".
					item.SubItems.Add(ExecutionSkipType.SkipFileMissing == script.ExecutionSkipType ? "File not found" : "No code");
					// The row keeps its script, so the script can be found again from a selected
					// row.
					item.Tag = script;
					scriptsListView.Items.Add(item);
				}
			}

			continueButton.Text = "Continue";
			continueButton.DialogResult = DialogResult.OK;
			continueButton.Location = new Point(316, 232);
			continueButton.Size = new Size(75, 23);
			continueButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(397, 232);
			cancelButton.Size = new Size(75, 23);
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			ClientSize = new Size(484, 267);
			Controls.Add(messageLabel);
			Controls.Add(scriptsListView);
			Controls.Add(continueButton);
			Controls.Add(cancelButton);
			// Enter continues without the listed scripts; Esc stops the run.
			AcceptButton = continueButton;
			CancelButton = cancelButton;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Scripts Not Found or Empty";
			ResumeLayout(false);
		}
	}
}
