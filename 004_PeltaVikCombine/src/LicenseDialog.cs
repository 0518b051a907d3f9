using System;
using System.Drawing;
using System.Windows.Forms;
using PeltaVik.Licensing;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Help > License: the kind of the licence in use and, for a trial, the day it expires; also
	/// the last server-limit message the licence gave.
	/// </summary>
	public class LicenseDialog : Form
	{
		private Label licenseLabel;
		private Label messageLabel;
		private Button okButton;

		public LicenseDialog()
		{
			licenseLabel = new Label();
			messageLabel = new Label();
			okButton = new Button();
			SuspendLayout();

			licenseLabel.Location = new Point(12, 15);
			licenseLabel.Size = new Size(360, 20);
			// {0:D} shows the expiry in the current culture's long date format.
			licenseLabel.Text = LicenseManager.IsTrial
				? string.Format("Trial licence, expires on {0:D}", LicenseManager.TrialExpiration)
				: "Full licence";

			messageLabel.Location = new Point(12, 40);
			messageLabel.Size = new Size(360, 48);
			// The error message wins; the warning is shown only when there is no error.
			messageLabel.Text = (0 != LicenseManager.ErrorMessage.Length) ? LicenseManager.ErrorMessage : LicenseManager.WarningMessage;

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(297, 96);
			okButton.Size = new Size(75, 23);

			ClientSize = new Size(384, 131);
			Controls.AddRange(new Control[] { licenseLabel, messageLabel, okButton });
			AcceptButton = okButton;
			// OK is both the accept and the cancel button, so Enter and Esc both close the dialog.
			CancelButton = okButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Combine License";
			ResumeLayout(false);
		}
	}
}
