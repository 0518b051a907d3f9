using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Help > About: the product's name and the version of the running program.
	/// </summary>
	public class AboutDialog : Form
	{
		private Label productLabel;
		private Label versionLabel;
		private Button okButton;

		public AboutDialog()
		{
			productLabel = new Label();
			versionLabel = new Label();
			okButton = new Button();
			SuspendLayout();

			productLabel.Location = new Point(12, 15);
			productLabel.Size = new Size(300, 20);
			// A bold copy of the form's own font, so the title follows any font the form is given.
			productLabel.Font = new Font(Font, FontStyle.Bold);
			productLabel.Text = "TorvoLio Combine";

			versionLabel.Location = new Point(12, 40);
			versionLabel.Size = new Size(300, 20);
			// Version of the assembly running this code, so the dialog always shows the build it
			// ships in.
			versionLabel.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(237, 72);
			okButton.Size = new Size(75, 23);

			ClientSize = new Size(324, 107);
			Controls.AddRange(new Control[] { productLabel, versionLabel, okButton });
			AcceptButton = okButton;
			// Enter and Esc both close the dialog with OK, since it has no other choice to make.
			CancelButton = okButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About Combine";
			ResumeLayout(false);
		}
	}
}
