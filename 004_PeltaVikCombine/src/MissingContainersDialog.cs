using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.Packages;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Tells which scripts of a package run have no container to run against, and which have no
	/// container to save their results to; those scripts are left out of the run.
	/// </summary>
	public class MissingContainersDialog : Form
	{
		private Label messageLabel;
		private ListView scriptsListView;
		private Button okButton;

		public MissingContainersDialog(List<PackableSqlScript> scriptsMissingContainer, List<PackableSqlScript> scriptsMissingSaveResultsContainer)
		{
			messageLabel = new Label();
			scriptsListView = new ListView();
			okButton = new Button();
			SuspendLayout();

			messageLabel.Location = new Point(12, 9);
			messageLabel.Size = new Size(460, 32);
			messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			messageLabel.Text = "These scripts have no container set. Scripts without a container are not executed.";

			scriptsListView.Location = new Point(12, 44);
			scriptsListView.Size = new Size(460, 180);
			scriptsListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			scriptsListView.View = View.Details;
			scriptsListView.FullRowSelect = true;
			scriptsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			scriptsListView.Columns.Add("Script", 300);
			scriptsListView.Columns.Add("Missing", 150);

			// Scripts with no container are listed first, then those with no save results
			// container. A script in both lists shows twice, once for each reason.
			AddScripts(scriptsMissingContainer, "Container");
			AddScripts(scriptsMissingSaveResultsContainer, "Save results container");

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(397, 232);
			okButton.Size = new Size(75, 23);
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			ClientSize = new Size(484, 267);
			Controls.Add(messageLabel);
			Controls.Add(scriptsListView);
			Controls.Add(okButton);
			AcceptButton = okButton;
			// With only one button, Escape also goes through okButton, so the dialog closes with
			// DialogResult.OK whichever way it is dismissed.
			CancelButton = okButton;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Missing Containers";
			ResumeLayout(false);
		}

		private void AddScripts(List<PackableSqlScript> scripts, string missing)
		{
			// Either list may be null, and then it adds no rows.
			if (null == scripts)
				return;

			foreach (PackableSqlScript script in scripts)
			{
				ListViewItem item = new ListViewItem(script.Path);
				item.SubItems.Add(missing);
				item.Tag = script;
				scriptsListView.Items.Add(item);
			}
		}
	}
}
