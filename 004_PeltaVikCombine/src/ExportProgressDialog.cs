using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Shows how far an export of result rows has come while a worker thread writes them, and lets
	/// the user cancel it. The worker sets ProgressText and ProgressPercent, checks Cancel between
	/// rows and calls Done when it ends; all of these may be called from any thread.
	/// </summary>
	public class ExportProgressDialog : Form
	{
		private Label progressLabel;
		private ProgressBar progressBar;
		private Button cancelButton;

		private volatile bool cancel;
		private volatile bool done;
		private string progressText = string.Empty;
		private int progressPercent;

		public ExportProgressDialog()
		{
			progressLabel = new Label();
			progressBar = new ProgressBar();
			cancelButton = new Button();
			SuspendLayout();

			progressLabel.AutoEllipsis = true;
			progressLabel.Location = new Point(12, 12);
			progressLabel.Size = new Size(360, 20);

			progressBar.Location = new Point(12, 36);
			progressBar.Size = new Size(360, 20);
			progressBar.Minimum = 0;
			progressBar.Maximum = 100;

			cancelButton.Text = "Cancel";
			cancelButton.Location = new Point(297, 66);
			cancelButton.Size = new Size(75, 23);
			cancelButton.Click += new EventHandler(cancelButton_Click);

			ClientSize = new Size(384, 100);
			Controls.Add(progressLabel);
			Controls.Add(progressBar);
			Controls.Add(cancelButton);
			CancelButton = cancelButton;
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Exporting";
			ResumeLayout(false);
		}

		/// <summary>True once the user has asked to stop the export.</summary>
		public bool Cancel
		{
			get { return cancel; }
		}

		public string ProgressText
		{
			get { return progressText; }
			set
			{
				progressText = value ?? string.Empty;
				UpdateProgress();
			}
		}

		public int ProgressPercent
		{
			get { return progressPercent; }
			set
			{
				progressPercent = Math.Max(0, Math.Min(100, value));
				UpdateProgress();
			}
		}

		/// <summary>Closes the dialog: the export has ended (finished, failed or cancelled).</summary>
		public void Done()
		{
			done = true;
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(Close));
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			UpdateProgress();
			// The worker may have ended before the dialog was shown.
			if (done)
			{
				Close();
			}
		}

		private void UpdateProgress()
		{
			if (!IsHandleCreated)
			{
				progressLabel.Text = progressText;
				progressBar.Value = progressPercent;
			}
			else if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateProgress));
			}
			else
			{
				progressLabel.Text = progressText;
				progressBar.Value = progressPercent;
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			cancel = true;
			cancelButton.Enabled = false;
		}
	}
}
