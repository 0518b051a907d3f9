using System;
using System.ComponentModel;

using PeltaVik.Containers;
using PeltaVik.Harvest.Engine;
using PeltaVik.Licensing;
using PeltaVik.Packages;

using LicenseException = System.ComponentModel.LicenseException;
using LicenseManager = PeltaVik.Licensing.LicenseManager;

namespace PeltaVik.Combine.CpaExec
{
	/// <summary>
	/// Specifies a return value.
	/// </summary>
	/// <remarks>
	/// Values lower than <see cref="NoError"/> zero indicate errors.
	/// Values greater than zero are not errors.
	/// </remarks>
	public enum ReturnValue : int
	{
		/// <summary>
		/// Execution was cancelled because the Change History Repository databases failed the connectivity test.
		/// </summary>
		[Description("Execution was cancelled because the Change History Repository databases failed the connectivity test")]
		ChangeHistoryFailedConnectivityTest = -14,

		/// <summary>
		/// Unable to save the results to the Change History repository.
		/// </summary>
		[Description("Unable to save the results to the Change History repository")]
		UnableToSaveResultsToChangeHistory = -13,

		/// <summary>
		/// One or more scripts in the package contain invalid system variables.
		/// </summary>
		[Description("One or more scripts in the package contain invalid system variables")]
		PackageContainsInvalidSystemVariables = -12,

		/// <summary>
		/// One or more containers (databases) are invalid or missing.
		/// </summary>
		[Description("One or more Containers are invalid or missing")]
		ContainerInvalidOrMissing = -11,

		/// <summary>
		/// One or more environment variables are missing or empty.
		/// </summary>
		[Description("One or more Environment variables are invalid")]
		MissingEnvironmentVariables = -10,

		/// <summary>
		/// A package contains one more empty scripts.
		/// </summary>
		[Description("One or more scripts in the package do not contain any code")]
		PackageContainsEmptyScripts = -9,

		/// <summary>
		/// A package contains one or more missing scripts.
		/// </summary>
		[Description("One or more scripts in the package could not be found on file system")]
		PackageContainsMissingScripts = -8,

		/// <summary>
		/// One or more errors were reported when the package scripts were executed against one or more target containers.
		/// </summary>
		[Description("One or more errors were reported when the package scripts were executed")]
		PackageExecutionError = -7,

		/// <summary>
		/// Unable to merge environments from command line into the specified Environment.
		/// </summary>
		[Description("Unable to merge Environment variables from command line into the specified Environment")]
		UnableToMergeEnvironmentVariables = -6,

		/// <summary>
		/// Execution was cancelled because one or more databases failed the connectivity test.
		/// </summary>
		[Description("Execution was cancelled because one or more databases failed the connectivity test")]
		DatabasesFailedConnectivityTest = -5,

		/// <summary>
		/// One or more containers (databases) are missing credentials or require user interaction.
		/// </summary>
		[Description("One or more Containers are missing credentials or require user interaction")]
		ContainerMissingCredentials = -4,

		/// <summary>
		/// Unable to save the results after execution.
		/// </summary>
		[Description("Unable to save the results after execution")]
		UnableToSaveResults = -3,

		/// <summary>
		/// Unable to open the package for execution.
		/// </summary>
		[Description("Unable to open the package for execution")]
		UnableToOpenPackage = -2,

		/// <summary>
		/// Unable to locate the specified environment.
		/// </summary>
		[Description("Unable to locate the specified environment")]
		UnableToLocateEnvironment = -1,

		/// <summary>
		/// No Error.
		/// </summary>
		[Description("No Error")]
		NoError = 0,

		/// <summary>
		/// The command-line arguments are invalid.
		/// </summary>
		[Description("Invalid command line arguments")]
		InvalidCommandLineArguments = 1,

		/// <summary>
		/// The license is invalid.
		/// </summary>
		[Description("Invalid License")]
		InvalidLicense = 2,

		/// <summary>
		/// There was an unknown error.
		/// </summary>
		[Description("Unknown error occurred")]
		UnknownError = 3,
	}

	internal static class Program
	{
		#region Unhander Exception Handling
		/// <summary>
		/// The exception itself is not shown to the user; only the fixed message, when verbose.
		/// </summary>
		public static void HandleUnknownException(Exception ex)
		{
			if (verbose)
			{
				string msg = "An unknown error occurred and the application must shutdown. Please contact DataVale for additional help.";
				Console.WriteLine(msg);
			}
			returnValue = ReturnValue.UnknownError;
		}

		/// <summary>
		/// Covers exceptions raised outside Main's try, such as on engine threads.
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			HandleUnknownException(e.ExceptionObject as Exception);
		}
		#endregion

		[STAThread]
		private static int Main(string[] args)
		{
			try
			{
				// Registered first so failures anywhere later still map to UnknownError.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

				// parse the command-line arguments
				CommandLineParser cl = new CommandLineParser();
				cl.Parse(args);

				// determine if we should be verbose
				verbose = cl.GetBoolean("verbose", "v", true, false);

				// license setup
				LicenseManager.Validate(true);
				LicenseManager.LoadServersFromRegistry();

				// get action command
				returnValue = ExecuteCommandLineAction.Run(cl);
			}
			catch (LicenseException)
			{
				if (verbose)
				{
					string message = "A valid license for DataVale Combine could not be found. Please contact " +
						"DataVale for assistance.\n\n" +
						"E-mail: " + "support@datavale.example" + "\n" +
						"Phone: " + "+1-555-0100" + "\n" +
						"Fax: " + "+1-555-0101";
					Console.WriteLine(message);
				}
				returnValue = ReturnValue.InvalidLicense;
			}
			catch (Exception ex)
			{
				HandleUnknownException(ex);
			}
			finally
			{
				try
				{
					// Runs on every path; a failure here overwrites the earlier return code with
					// UnknownError.
					LicenseManager.SaveServersToRegistry();
				}
				catch (Exception ex)
				{
					HandleUnknownException(ex);
				}
			}

			// The enum value is the process exit code: negative for run failures, 0 for success,
			// positive for argument, license or unknown errors.
			return (int)returnValue;
		}


		private static ReturnValue returnValue = ReturnValue.NoError;
		private static bool verbose = true;
	}
}
