/*
 * Removes one SQL script item from a package file given on the command line and can also delete
 * the script's file on disk. The static Run creates an instance and calls ProcessCmdLine, which
 * validates the arguments and fills the three fields. The instance Run is reached only on a 0
 * result. It loads the package, looks up the script by relative path, removes it, saves, and only
 * then deletes the file. Usage and argument errors return 1, and the stages of the instance Run
 * return -1 through -5 in the order they run.
 */
namespace PeltaVik.Combine.CpaBuild
{
    using System;
    using System.IO;
    using PeltaVik.IO;
    using PeltaVik.Packages;
    using PeltaVik.Stores;

    /// <summary>
    ///     Handles the /deletescript command-line action.
    /// </summary>
    public class DeleteScriptCommandLineAction
    {
        /// <summary>
        /// Set from the f/deletefile switch. It is honoured only for packages that are not wrapped.
        /// </summary>
        private bool deleteFile;
        /// <summary>
        /// Location of the script inside the package, handed to Package.GetItem as is. It must be
        /// non-empty to pass validation.
        /// </summary>
        private string itemRelativePath;
        /// <summary>
        /// Package file path, which gains a ".cpa" suffix when it lacks that extension. It must
        /// point to an existing file.
        /// </summary>
        private string packageFile;

        /// <summary>
        ///     Prevents a default instance of the DeleteScriptCommandLineAction class from being created.
        /// </summary>
        protected DeleteScriptCommandLineAction()
        {
        }

        /// <summary>
        ///     Runs the action for a command line action setup.
        /// </summary>
        /// <param name="cl">
        ///     The command line action setup.
        /// </param>
        /// <returns>
        ///     The program return value.
        /// </returns>
        public static int Run(CommandLineParser cl)
        {
            // The constructor is protected, so this method is how an instance gets created and
            // run.
            DeleteScriptCommandLineAction action = new DeleteScriptCommandLineAction();
            int returnValue = action.ProcessCmdLine(cl);
            // Any non-zero value from argument processing stops here, before the package file is
            // opened.
            if (0 == returnValue)
            {
                returnValue = action.Run();
            }

            return returnValue;
        }

        /// <summary>
        ///     Processes the command line.
        /// </summary>
        /// <param name="cl">
        ///     The command line object.
        /// </param>
        /// <returns>
        ///     The program return value.
        /// </returns>
        protected int ProcessCmdLine(CommandLineParser cl)
        {
            bool showUsage = false;
            bool hasErrors = false;

            // An empty argument list or any help switch selects usage output, and none of the
            // other arguments are validated.
            if (0 == cl.Parameters.Count
                || cl.Parameters.ContainsKey("h")
                || cl.Parameters.ContainsKey("help")
                || cl.Parameters.ContainsKey("?"))
            {
                showUsage = true;
            }
            else
            {
                string[] validArgs = { "p", "packagefile", "i", "itempath", "f", "deletefile" };
                // Null means every argument is accepted. Otherwise the returned name is the one
                // argument reported.
                string invalidArg = cl.VerifyArguments(validArgs);
                if (null != invalidArg)
                {
                    hasErrors = true;
                    Program.WriteLine(string.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg), true);
                }
                else if (!cl.Parameters.ContainsKey("packagefile") && !cl.Parameters.ContainsKey("p"))
                {
                    Program.WriteLine("The \"packagefile\" command-line argument was not specified");
                    hasErrors = true;
                }
                else
                {
                    // The empty-string defaults keep the values testable by length when an
                    // argument is missing.
                    this.packageFile = cl.GetString("packagefile", "p", string.Empty);
                    this.itemRelativePath = cl.GetString("itempath", "i", string.Empty);
                    this.deleteFile = cl.GetBoolean("deletefile", "f", true, false);

                    if (this.packageFile.Length != 0)
                    {
                        // The comparison ignores case, so "x.Cpa" stays as it is. "scripts\pkg"
                        // turns into "scripts\pkg.cpa", and "pkg.bak" turns into "pkg.bak.cpa".
                        if (!string.Equals(Path.GetExtension(this.packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        {
                            this.packageFile = this.packageFile.Trim() + ".cpa";
                        }
                    }

                    // Only the first failing check prints a message, because these are chained
                    // else-if tests.
                    if (0 == this.packageFile.Length)
                    {
                        Program.WriteLine("The \"packagefile\" command-line argument was empty");
                        hasErrors = true;
                    }
                    else if (!File.Exists(this.packageFile))
                    {
                        Program.WriteLine("The file specified in the \"packagefile\" command-line argument could not be found");
                        hasErrors = true;
                    }
                    else if (0 == this.itemRelativePath.Length)
                    {
                        Program.WriteLine("The \"itempath\" command-line argument was empty");
                        hasErrors = true;
                    }
                }
            }

            // Printing usage returns 1 even when it was requested, so scripts calling this do not
            // treat help as success.
            if (showUsage)
            {
                Program.WriteLine(true);
                Program.WriteLine(string.Format("{0} (cpabuild)", "TorvoLio Combine"), true);
                Program.WriteLine("Copyright © 2001-2019 TorvoLio Inc. All rights reserved.", true);
                Program.WriteLine("http://www.torvolio.example", true);
                Program.WriteLine(true);

                Program.WriteLine("----------------------", true);
                Program.WriteLine("Command Line Arguments", true);
                Program.WriteLine("----------------------", true);
                Program.WriteLine(true);
                Program.WriteLine(@"cpabuild.exe /DeleteScript", true);
                Program.WriteLine(@"             /{p | packagefile}:""Full Path to Package file (in quotes)""", true);
                Program.WriteLine(@"             /{i | itempath}:""Relative path to Package Script to delete (in quotes)""", true);
                Program.WriteLine(@"            [/{f | deletefile}]", true);
                Program.WriteLine(@"            [/{v | verbose}]", true);
                Program.WriteLine(true);
                Program.WriteLine(@"Notes:", true);
                Program.WriteLine(@"1. The 'deletefile' parameter indicates the associated file on the file system should be deleted. Valid for unwrapped Packages only.", true);
                Program.WriteLine(true);
                return 1;
            }

            if (hasErrors)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        ///     Runs the action.
        /// </summary>
        /// <returns>
        ///     The program return value.
        /// </returns>
        protected int Run()
        {
            Program.Write("Loading Package...");
            Package package = null;
            try
            {
                PackageFileStore pfs = new PackageFileStore();
                pfs.FileName = this.packageFile;

                PackageStoreManager StoreStore = new PackageStoreManager();
                StoreStore.Stores.Add(pfs);
                pfs.Load();
                // Resets the modified flag after Load, so the package begins unmodified before the
                // script is removed.
                pfs.StoredObjectBase.DescendantsModified = false;

                // The package must be the first stored item. With no items, or a first item of
                // another type, package stays null and -1 is returned.
                if (pfs.StoredObjectBase.Items.Count > 0)
                {
                    package = pfs.StoredObjectBase.Items[0] as Package;
                }

                if (null == package)
                {
                    Program.WriteLine("error");
                    Program.WriteLine("Unable to open the package.");
                    return -1;
                }

                package.PackageFileName = this.packageFile;
                Program.WriteLine("done");
            }
            catch (Exception e)
            {
                // Exceptions from creating, loading or reading the store all end here with -1.
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to open the package: {0}", e.Message));
                return -1;
            }

            Program.Write("Finding Script...");

            PackableSqlScript script;

            try
            {
                // An item at this path that is not a PackableSqlScript, for example a folder,
                // becomes null and is reported as not found with -2.
                script = package.GetItem(this.itemRelativePath) as PackableSqlScript;
                if (null == script)
                {
                    Program.WriteLine("not found");
                    Program.WriteLine("Unable to find specified script in the package.");
                    return -2;
                }

                Program.WriteLine("found");
            }
            catch (Exception e)
            {
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to find specified script in the package: {0}", e.Message));
                return -2;
            }

            // Captured before Remove and Save, while the script is still in the package, because
            // the later file deletion needs it.
            string fullPath = script.FullPath;

            Program.Write("Removing Script...");
            try
            {
                script.Remove();
                Program.WriteLine("done");
            }
            catch (Exception e)
            {
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to remove the script from the package: {0}", e.Message));
                return -3;
            }

            // Saving comes before touching the disk. If it fails, -4 is returned and the script
            // file is left in place.
            Program.Write("Saving Package...");
            try
            {
                package.Save();
                Program.WriteLine("done");
            }
            catch (Exception e)
            {
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to save the package: {0}", e.Message));
                return -4;
            }

            // The file is only deleted for an unwrapped package with the switch set. Otherwise the
            // change stops at the saved package.
            if (!package.Wrapped && this.deleteFile)
            {
                Program.Write("Deleting File...");
                try
                {
                    // Clearing read-only first is needed because File.Delete fails on a read-only
                    // file.
                    FileAttributesEx.SetReadOnly(fullPath, false);
                    File.Delete(fullPath);
                    Program.WriteLine("done");
                }
                catch (Exception e)
                {
                    Program.WriteLine("error");
                    Program.WriteLine(string.Format("Unable to delete the file: {0}", e.Message));
                    // Returns -5 with the package already saved, so the package no longer refers
                    // to a file that still exists on disk.
                    return -5;
                }
            }

            return 0;
        }
    }
}
