/*
 * Entry point of the command-line tool. It parses the arguments, reads the verbosity switch,
 * validates the license, and hands the parser to the first action class whose key is present,
 * returning that action's result as the process exit code. The Write and WriteLine helpers gate
 * all console output on the shared verbose flag unless forced, and restore the console colour
 * after each write. Exit codes set here are 1 for the general usage text, 2 for a license failure
 * and 3 for any other unexpected exception.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Containers;
using PeltaVik.Net.Mail;
using PeltaVik.Packages;

#endregion

namespace PeltaVik.Combine.CpaBuild
{
	static class Program
	{
		/// <summary>
		/// Starts true so output appears even before the switch is read; Main replaces it from
		/// /verbose or /v.
		/// </summary>
		private static bool verbose = true;
		/// <summary>
		/// Exit code shared between Main and the exception handlers; it stays 0 unless an action or
		/// handler sets it.
		/// </summary>
		private static int returnValue;

		#region Exception Handlers

		/// <summary>
		/// Sets exit code 3. The message is printed only in verbose mode, and the exception itself
		/// is never shown.
		/// </summary>
		public static void HandleUnknownException(Exception ex)
		{
			if (verbose)
			{
				string message = @"An unknown error occurred and the application must shutdown. Please contact TorvoLio for additional help.";
				Console.WriteLine(message);
			}

			returnValue = 3;
		}

		#endregion

		#region Write Methods

		public static void Write(string text)
		{
			Write(text, false);
		}

		public static void Write(string text, bool forceVerbose)
		{
			Write(text, forceVerbose, Console.ForegroundColor);
		}

		/// <summary>
		/// forceVerbose prints even when verbose is off, which the help text and some messages rely
		/// on to always appear. The previous foreground colour is restored after writing, so
		/// coloured output does not carry over into later lines.
		/// </summary>
		public static void Write(string text, bool forceVerbose, ConsoleColor color)
		{
			if (verbose | forceVerbose)
			{
				ConsoleColor saveColor = Console.ForegroundColor;
				Console.ForegroundColor = color;
				Console.Write(text);
				Console.ForegroundColor = saveColor;
			}
		}

		public static void WriteLine()
		{
			WriteLine(false);
		}

		/// <summary>
		/// Prints a blank line under the same verbosity rule as the text overloads.
		/// </summary>
		public static void WriteLine(bool forceVerbose)
		{
			if (verbose | forceVerbose)
				Console.WriteLine();
		}

		public static void WriteLine(string line)
		{
			WriteLine(line, false);
		}

		public static void WriteLine(string line, bool forceVerbose)
		{
			WriteLine(line, forceVerbose, Console.ForegroundColor);
		}

		public static void WriteLine(string line, bool forceVerbose, ConsoleColor color)
		{
			if (verbose | forceVerbose)
			{
				ConsoleColor saveColor = Console.ForegroundColor;
				Console.ForegroundColor = color;
				Console.WriteLine(line);
				Console.ForegroundColor = saveColor;
			}
		}

		#endregion

		#region Unhandled Exception Handler

		/// <summary>
		/// Routes exceptions that escape every handler to the same exit-code logic as those caught
		/// in Main.
		/// </summary>
		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			HandleUnknownException(e.ExceptionObject as Exception);
		}

		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			try
			{
				// Registered first so that failures during parsing and license checks also reach
				// the shared handler.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

				CommandLineParser cl = new CommandLineParser();
				cl.Parse(args);

				// Verbosity is read before dispatch, and both spellings are then removed so that
				// an action's own argument check does not reject them as unknown.
				verbose = cl.GetBoolean("verbose", "v", true, false);
				cl.Parameters.Remove("verbose");
				cl.Parameters.Remove("v");

				// Throws LicenseException when no valid license is found; it is caught below and
				// becomes exit code 2 before any action runs.
				PeltaVik.Licensing.LicenseManager.Validate(false);

				//
				// If the user is here, then license validation passed.
				//
				if (cl.Parameters.ContainsKey("addfolder"))
				{
					// Only the first matching key in this chain runs, so a command naming two
					// actions performs the earlier one. Each key is removed before the action sees
					// the parser, which keeps it out of the action's argument validation.
					cl.Parameters.Remove("addfolder");
					returnValue = AddFolderCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("addscript"))
				{
					cl.Parameters.Remove("addscript");
					returnValue = AddScriptCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("create"))
				{
					cl.Parameters.Remove("create");
					returnValue = CreateCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("deletefolder"))
				{
					cl.Parameters.Remove("deletefolder");
					returnValue = DeleteFolderCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("deletescript"))
				{
					cl.Parameters.Remove("deletescript");
					returnValue = DeleteScriptCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("linkfolder"))
				{
					cl.Parameters.Remove("linkfolder");
					returnValue = LinkFolderCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("linkscript"))
				{
					cl.Parameters.Remove("linkscript");
					returnValue = LinkScriptCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("updatefolder"))
				{
					cl.Parameters.Remove("updatefolder");
					returnValue = UpdateFolderCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("updatepackage"))
				{
					cl.Parameters.Remove("updatepackage");
					returnValue = UpdatePackageCommandLineAction.Run(cl);
				}
				else if (cl.Parameters.ContainsKey("updatescript"))
				{
					cl.Parameters.Remove("updatescript");
					returnValue = UpdateScriptCommandLineAction.Run(cl);
				}
				else
				{
					// No action key matched, so the general usage text is forced visible and 1 is
					// returned directly.
					WriteLine(true);
					WriteLine(string.Format("{0} (cpabuild)", "TorvoLio Combine"), true);
					WriteLine("Copyright © 2001-2019 TorvoLio Inc. All rights reserved.", true);
					WriteLine("http://www.torvolio.example", true);
					WriteLine(true);

					WriteLine("----------------------", true);
					WriteLine("Command Line Arguments", true);
					WriteLine("----------------------", true);
					WriteLine(true);

					WriteLine("cpabuild.exe /{Create |", true);
					WriteLine("               AddScript | AddFolder |", true);
					WriteLine("               LinkScript | LinkFolder |", true);
					WriteLine("               UpdatePackage | UpdateScript | UpdateFolder |", true);
					WriteLine("               DeleteScript | DeleteFolder", true);
					WriteLine("              }", true);
					WriteLine("             <additional options vary depending on action being performed>", true);
					WriteLine(true);

					WriteLine("    Create        - Creates a new wrapped or unwrapped Package.", true);
					WriteLine("    AddScript     - Creates and inserts a new Script into the given Package.", true);
					WriteLine("    AddFolder     - Creates and inserts a new Folder into the given Package.", true);
					WriteLine("    LinkScript    - Adds a reference to an existing Script file to the given unwrapped Package.", true);
					WriteLine("    LinkFolder    - Adds a reference to all Script files under a given folder to the given unwrapped Package.", true);
					WriteLine("    UpdatePackage - Sets properties on the given Package.", true);
					WriteLine("    UpdateScript  - Sets properties on a Script in the given Package.", true);
					WriteLine("    UpdateFolder  - Sets properties on a Folder in the given Package.", true);
					WriteLine("    DeleteScript  - Deletes a Script from the given Package and optionally from the file system.", true);
					WriteLine("    DeleteFolder  - Deletes a Folder from the given Package and optionally from the file system.", true);

					WriteLine(true);

					return 1;
				}
			}
			catch (LicenseException)
			{
				// Printed without forceVerbose, so with verbose off only exit code 2 reports the
				// license failure.
				WriteLine(
					"A valid license for TorvoLio Combine could not be found. Please contact TorvoLio for assistance.\n\n" +
						string.Format("E-mail: {0}\n", "support@torvolio.example") +
						string.Format("Phone: {0}\n", "+1-555-0100") +
					    string.Format("Fax: {0}", "+1-555-0101"));
				returnValue = 2;
			}
			catch (Exception e)
			{
				// Any other exception yields exit code 3 through the shared handler.
				HandleUnknownException(e);
			}

			return returnValue;
		}
	}
}
