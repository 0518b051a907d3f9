using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using log4net;
using log4net.Config;


using PeltaVik.ComponentModel;
using PeltaVik.Configuration;
using PeltaVik.Data;
using PeltaVik.Data.SqlClient;
using PeltaVik.IO;
using PeltaVik.Licensing;
using PeltaVik.CYDEBEX;
using PeltaVik.Scheduling;
using PeltaVik.ServiceProcess;
using PeltaVik.UI;
using PeltaVik.UI.MessageBoxExs;

namespace PeltaVik.Combine
{
	static class Program
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Handles unknown exceptions. This method can be called from multiple threads.
		/// </summary>
		/// <param name="ex">The exception that occurred. If ex is null an unknown exception occurred.</param>
		/// <param name="appMustShutdown">if set to <c>true</c> the application must shutdown; otherwise, it can continue to run.</param>
		public static void HandleUnknownException(Exception ex, bool appMustShutdown)
		{
			// External (COM/GDI) exceptions are logged under their own heading and then reported
			// to the user like any other exception.
			if (ex is System.Runtime.InteropServices.ExternalException)
			{
				Log.Error("External Exception", ex);
			}
			else if (ex != null)
			{
				Log.Error("Unknown Exception", ex);
			}
			else
			{
				Log.Error("Unknown Exception (null)");
			}
			// A null exception still produces a message; the wording depends on appMustShutdown,
			// asking the user to save changes only when the process is about to end.
			string message = String.Format("An unknown error occurred and the application must {0}. ", appMustShutdown ? "shutdown" : "be restarted") +
				String.Format("Please {0}contact TorvoLio for additional help.\n", appMustShutdown ? "save any changes you have made and " : "") +
				Diagnostics.Lawg.GetExceptionMessages(ex);
			MessageBox.Show(message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error); // "Unhandled Exception" confuses the user, so this just says "Combine".
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			HandleUnknownException(e.Exception, false);
		}

		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject need not be an Exception, in which case null is passed and logged as
			// "Unknown Exception (null)".
			HandleUnknownException(e.ExceptionObject as Exception, e.IsTerminating);
		}

		[STAThread]
		static int Main(string[] args)
		{
			Log.Info("Application Start");

			// Make sure the threads software is running is English: "en-US"
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

			try
			{
				Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
				// CatchException routes UI-thread exceptions to Application_ThreadException
				// instead of the AppDomain handler, so they are reported with appMustShutdown
				// false and the app keeps running.
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				Application.DoEvents();

				// A LicenseException thrown here skips everything up to Application.Run and lands
				// in the license catch below.
				LicenseManager.Validate(false);

				// Special handling for trial version
				if (LicenseManager.IsTrial)
				{
					try
					{
						MessageBoxEx messageBox = MessageBoxExManager.CreateMessageBox("TrialLicenseMessage");
						messageBox.AddButton(MessageBoxExButtons.OK);
						messageBox.Text = String.Format("The trial license for TorvoLio Combine will expire on {0:D}. ", LicenseManager.TrialExpiration) +
							"To extend the trial license or for assistance please contact TorvoLio." + "\n\n" +
							String.Format("E-mail: {0}\n", "support@vendor.example") +
							String.Format("Phone: {0}\n", "+1-555-0100") +
							String.Format("Fax: {0}", "+1-555-0199");
						messageBox.Caption = "Combine";
						messageBox.Icon = MessageBoxExIcon.Warning;

						messageBox.PlayAlertSound = false;
						messageBox.Show();
					}
					finally
					{
						// The named message box is deleted even if building or showing it throws,
						// so the name can be created again.
						MessageBoxExManager.DeleteMessageBox("TrialLicenseMessage");
					}
				}

				LicenseManager.LoadServersFromRegistry();

				Autosave.WorkDataAutosave.RunAutosaveCleanup();

				// Pause updates to tools until we call EndUpdate so everything is updated to begin with.
				UIManager.Instance.BeginUpdate();

				MainForm.Instance = new MainForm(args);
				Application.Run(MainForm.Instance);
			}
			catch (System.ComponentModel.LicenseException lex)
			{
				Log.Error("Invalid License", lex);
				MessageBox.Show("A valid license for TorvoLio Combine could not be found. Please contact TorvoLio for assistance.\n" + 
					String.Format("Message: {0}.\n\n", Diagnostics.Lawg.GetExceptionMessages(lex)) +
					String.Format("E-mail: {0}\n", "support@vendor.example") +
					String.Format("Phone: {0}\n", "+1-555-0100") +
					String.Format("Fax: {0}", "+1-555-0199"),
					"Combine", MessageBoxButtons.OK, MessageBoxIcon.Error); // "Unhandled Exception" confuses the user, so this just says "Combine".
			}
			catch (Exception ex)
			{
				HandleUnknownException(ex, true);
			}

			// Servers are saved to the registry after the main window closes and also after a
			// startup failure, since both catch blocks fall through to here.
			try
			{
				LicenseManager.SaveServersToRegistry();
			}
			catch (Exception ex)
			{
				HandleUnknownException(ex, true);
			}

			try
			{
				ServiceMonitor.Instance?.Stop();
			}
			catch (Exception) { }

			// Abort background threads if possible.
			try
			{
				// Waits up to 60000 ms (one minute) for tracked background threads; any failure is
				// ignored so shutdown still logs and returns 0.
				Threading.ThreadTracker.AbortAll(60000);
			}
			catch (Exception) { }

			Log.Info("Application End");

			return 0;
		}
	}
}
