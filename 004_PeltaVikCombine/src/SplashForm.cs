using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.Combine
{
	/// <summary>
	/// The splash window that SplashScreen shows modally on its own thread: a borderless, centred
	/// window showing the splash image until HideSplash is set.
	/// </summary>
	public class SplashForm : Form
	{
		private volatile bool hideSplash;
		private Timer hideTimer;

		public SplashForm(Image image)
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			if (image != null)
			{
				this.BackgroundImage = image;
				this.ClientSize = image.Size;
			}

			// HideSplash is set from the starting thread; the splash thread watches it and closes.
			this.hideTimer = new Timer();
			this.hideTimer.Interval = 50;
			this.hideTimer.Tick += new EventHandler(hideTimer_Tick);
			this.hideTimer.Start();
		}

		/// <summary>
		/// Set to true (from any thread) to close the splash window.
		/// </summary>
		public bool HideSplash
		{
			get { return hideSplash; }
			set { hideSplash = value; }
		}

		private void hideTimer_Tick(object sender, EventArgs e)
		{
			if (hideSplash)
			{
				hideTimer.Stop();
				Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				hideTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
