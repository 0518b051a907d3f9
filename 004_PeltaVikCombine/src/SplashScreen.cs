using System.Threading;
using System.Drawing;
using System.Reflection;
using System.IO;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for SplashScreen.
	/// </summary>
	public class SplashScreen
	{
		#region Variables

		protected Image image;
		protected SplashForm splashForm;
		protected Thread workerThread;
		private readonly ManualResetEvent formCreated = new ManualResetEvent(false);

		#endregion

		#region Construction

		/// <summary>
		/// The splash runs its own modal loop on a separate thread, so it paints while the starting
		/// thread keeps loading.
		/// </summary>
		public SplashScreen(Image image)
		{
			this.image = image;
			ThreadStart start = new ThreadStart(Show);
			this.workerThread = new Thread(start);
			this.workerThread.Start();
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Returns null when the entry assembly has no resource of that name. The stream is left
		/// open; Image.FromStream needs it for the image's lifetime.
		/// </summary>
		private static Image GetEmbeddedImage(string resourceName) 
		{
			Assembly executionAssembly = Assembly.GetEntryAssembly();
			Stream s = executionAssembly.GetManifestResourceStream(resourceName);
			if (s == null)
			{
				return null;
			}
			return Image.FromStream(s);
		}

		/// <summary>
		/// Blocks until the splash thread ends, that is until ShowDialog returns. Waits first
		/// until Show has created splashForm.
		/// </summary>
		public void Close()
		{
			this.formCreated.WaitOne();
			splashForm.HideSplash = true;

			this.workerThread.Join();
		}

		private void Show()
		{
			this.splashForm = new SplashForm(this.image);
			this.formCreated.Set();
			this.splashForm.ShowDialog();
		}

		#endregion
	}

}
