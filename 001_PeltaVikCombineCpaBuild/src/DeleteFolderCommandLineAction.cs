/*
 * Removes one folder item from a package file named on the command line and can also delete the
 * matching directory on disk. The static Run builds an instance and lets ProcessCmdLine validate
 * the arguments into the three fields. It calls the instance Run only when validation returned 0.
 * The instance Run loads the package, finds the folder by its relative path, removes it and saves,
 * and it deletes the directory last, so the disk is touched only after a successful save. Usage
 * and argument errors return 1, and each stage of the instance Run has its own code, from -1 for
 * loading to -5 for the disk deletion.
 */
namespace PeltaVik.Combine.CpaBuild
{
    using System;
    using System.IO;
    using PeltaVik.IO;
    using PeltaVik.Packages;
    using PeltaVik.Stores;

    /// <summary>
    ///     Handles the /deletefolder command-line action.
    /// </summary>
    public class DeleteFolderCommandLineAction
    {
        /// <summary>
        /// Set from the f/deletefolder switch. It only takes effect when the loaded package is not
        /// wrapped.
        /// </summary>
        private bool deleteFolder;
        /// <summary>
        /// Location of the folder inside the package, passed unchanged to Package.GetItem.
        /// Validation rejects an empty value.
        /// </summary>
        private string itemRelativePath;
        /// <summary>
        /// Package file path, with ".cpa" appended when that extension is missing. Validation
        /// checks that the file exists before Run uses it.
        /// </summary>
        private string packageFile;

        /// <summary>
        ///     Prevents a default instance of the DeleteFolderCommandLineAction class from being created.
        /// </summary>
        protected DeleteFolderCommandLineAction()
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
            // The constructor is protected, so this static method is the entry point that creates
            // and drives an instance.
            DeleteFolderCommandLineAction action = new DeleteFolderCommandLineAction();
            int returnValue = action.ProcessCmdLine(cl);
            // A non-zero result means usage was printed or an argument was rejected. In that case
            // the package is never opened.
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

            // With no arguments at all, or with any help switch, usage is printed and 1 is
            // returned, and no other argument is checked.
            if (0 == cl.Parameters.Count
                || cl.Parameters.ContainsKey("h")
                || cl.Parameters.ContainsKey("help")
                || cl.Parameters.ContainsKey("?"))
            {
                showUsage = true;
            }
            else
            {
                string[] validArgs = { "p", "packagefile", "i", "itempath", "f", "deletefolder" };
                // A non-null result is the name of an argument outside the accepted long and short
                // names, and only that one is reported.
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
                    // string.Empty is passed as the default for both strings, so the length checks
                    // below have a value to test when an argument is absent.
                    this.packageFile = cl.GetString("packagefile", "p", string.Empty);
                    this.itemRelativePath = cl.GetString("itempath", "i", string.Empty);
                    this.deleteFolder = cl.GetBoolean("deletefolder", "f", true, false);

                    if (this.packageFile.Length != 0)
                    {
                        // The comparison ignores case, so "a.CPA" is kept as given.
                        // "C:\pkgs\build" becomes "C:\pkgs\build.cpa" and "a.txt" becomes
                        // "a.txt.cpa". Trim only runs on this branch.
                        if (!string.Equals(Path.GetExtension(this.packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        {
                            this.packageFile = this.packageFile.Trim() + ".cpa";
                        }
                    }

                    // The checks run in order and stop at the first failure, so at most one of
                    // these messages is printed.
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

            // Usage takes precedence over every other outcome and also returns 1, so asking for
            // help never counts as success.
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
                Program.WriteLine(@"cpabuild.exe /DeleteFolder", true);
                Program.WriteLine(@"             /{p | packagefile}:""Full Path to Package file (in quotes)""", true);
                Program.WriteLine(@"             /{i | itempath}:""Relative path to Package Folder to delete (in quotes)""", true);
                Program.WriteLine(@"            [/{f | deletefolder}]", true);
                Program.WriteLine(@"            [/{v | verbose}]", true);
                Program.WriteLine(true);
                Program.WriteLine(@"Notes:", true);
                Program.WriteLine(@"1. The 'deletefolder' parameter indicates the associated folder, and all it's files and sub-folders, on the file system should be deleted. Valid for unwrapped Packages only.", true);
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
                // Clears the modified flag right after loading, so the package starts unmodified
                // before the removal below.
                pfs.StoredObjectBase.DescendantsModified = false;

                // Only the first stored item is considered. An empty list or a first item that is
                // not a Package leaves package null, and Run ends with -1.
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
                // Any exception while loading, such as an unreadable file, is reported by its
                // message and mapped to -1.
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to open the package: {0}", e.Message));
                return -1;
            }

            Program.Write("Finding Folder...");

            PackableFolder folder;

            try
            {
                // The as-cast turns an item that exists but is not a folder into null. Such an
                // item is reported the same way as a missing one, with -2.
                folder = package.GetItem(this.itemRelativePath) as PackableFolder;
                if (null == folder)
                {
                    Program.WriteLine("not found");
                    Program.WriteLine("Unable to find specified folder in the package.");
                    return -2;
                }

                Program.WriteLine("found");
            }
            catch (Exception e)
            {
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to find specified folder in the package: {0}", e.Message));
                return -2;
            }

            // Read while the folder is still part of the package, before Remove and Save, because
            // the disk deletion at the end uses this path.
            string fullPath = folder.FullPath;

            Program.Write("Removing Folder...");
            try
            {
                folder.Remove();
                Program.WriteLine("done");
            }
            catch (Exception e)
            {
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to remove the folder from the package: {0}", e.Message));
                return -3;
            }

            // The package is saved before any disk deletion. A save failure returns -4 and leaves
            // the directory untouched.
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

            // Disk deletion is skipped for wrapped packages and when the switch was not given. The
            // saved package no longer holds the folder in either case.
            if (!package.Wrapped && this.deleteFolder)
            {
                Program.Write("Deleting Folder...");
                try
                {
                    // The read-only attribute is cleared first because Directory.Delete fails on
                    // read-only entries. The recursive delete then removes the directory with all
                    // its files and subfolders.
                    FileAttributesEx.SetReadOnly(fullPath, false);
                    Directory.Delete(fullPath, true);
                    Program.WriteLine("done");
                }
                catch (Exception e)
                {
                    Program.WriteLine("error");
                    Program.WriteLine(string.Format("Unable to delete the folder: {0}", e.Message));
                    // A failure here returns -5 even though the package has already been saved
                    // without the folder.
                    return -5;
                }
            }

            return 0;
        }
    }
}
