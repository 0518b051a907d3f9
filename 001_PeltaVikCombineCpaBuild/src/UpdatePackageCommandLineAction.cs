#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using PeltaVik.Packages;
using PeltaVik.Stores;
#endregion

namespace PeltaVik.Combine.CpaBuild
{
    /// <summary>
    /// Implements the "UpdatePackage" command-line action.
    /// </summary>
    public class UpdatePackageCommandLineAction
    {
        #region Private Members

        /// <summary>
        /// These fields are set by ProcessCmdLine and then read by Run, so Run is only valid after
        /// ProcessCmdLine returned 0.
        /// </summary>
        private string packageFile;
        private bool removeMissing;
        private Dictionary<string, string> setProperties;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Creates an instance of a <see cref="UpdatePackageCommandLineAction" /> class
        /// with the default values for the properties and no event handlers.
        /// </summary>
        protected UpdatePackageCommandLineAction()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the specified command-line action.
        /// </summary>
        /// <param name="cl"><see cref="CommandLineParser" /> containing the command-line
        /// action to run and its arguments.</param>
        /// <returns>0 if the command-line action was run successfully; otherwise a
        /// non-zero error code.</returns>
        public static int Run(CommandLineParser cl)
        {
            // The constructor is protected, so this static entry point is the only way outside
            // code runs the action, always parsing before running.
            UpdatePackageCommandLineAction action = new UpdatePackageCommandLineAction();

            // process the command line and derive all operational parameters, if this
            // succeeds run the appropriate operation.
            int result = action.ProcessCmdLine(cl);
            // Run is skipped on any non-zero result, which includes the usage screen, so asking
            // for help never touches the package.
            if (result == 0)
            {
                result = action.Run();
            }

            return result;
        } // Run(CommandLineParser)

        #endregion

        #region Protected Methods

        /// <summary>
        /// Processes the command line arguments.
        /// </summary>
        /// <param name="cl"><see cref="CommandLineParser" /> containing the command-line
        /// action to run and its arguments.</param>
        /// <returns>0 if the command-line action was run successfully; otherwise a
        /// non-zero error code.</returns>
        protected int ProcessCmdLine(CommandLineParser cl)
        {
            bool displayUsage = false;
            bool displayValidProperties = false;
            bool invalidArgs = false;

            // was there insufficient parameters found, did the parameter request the usage
            // be displayed or does it contain an invalid argument (a typo for example)
            if ((cl.Parameters.Count == 0) ||
                cl.Parameters.ContainsKey("h") ||
                cl.Parameters.ContainsKey("help") ||
                cl.Parameters.ContainsKey("?"))
            {
                displayUsage = true;
                displayValidProperties = true;
            }
            else
            {
                // check to see if we have any invalid named arguments, if so tell the user
                // and exit
                string[] validArgs = new string[] { "p", "packagefile", "rm", "removemissing", "s", "set" };
                string invalidArg = cl.VerifyArguments(validArgs);
                if (invalidArg != null)
                {
                    invalidArgs = true;
                    string message = String.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg);
                    Program.WriteLine(message, true);
                }
                else
                {
                    // read the required arguments and validate them
                    if (!cl.Parameters.ContainsKey("packagefile") && !cl.Parameters.ContainsKey("p"))
                    {
                        Program.WriteLine("The \"packagefile\" command-line argument was not specified");
                        invalidArgs = true;
                    }
                    else
                    {
                        packageFile = cl.GetString("packagefile", "p", String.Empty);
                        // Passing removemissing with no value turns it on; leaving it out keeps it
                        // off.
                        removeMissing = cl.GetBoolean("removemissing", "rm", true, false);
                        bool duplicateProperties = false;

                        int count = cl.GetCount("s", "set");
                        if (count != 0)
                        {
                            // Names are compared ignoring case, so "Name" and "name" count as the
                            // same property and are reported as duplicates.
                            setProperties = new Dictionary<string, string>(count, StringComparer.CurrentCultureIgnoreCase);
                            for (int i = 0; i < count; i++)
                            {
                                KeyValuePair<string, string> keyValue = cl.GetKeyValuePair("s", "set", i);
                                // The duplicate is only flagged here; the later value still
                                // overwrites the earlier one, but validation below rejects the
                                // command line.
                                if (setProperties.ContainsKey(keyValue.Key))
                                {
                                    duplicateProperties = true;
                                }

                                setProperties[keyValue.Key] = keyValue.Value;
                            }
                        }

                        // Any other extension gets ".cpa" appended rather than replaced, so
                        // "pkg.bak" becomes "pkg.bak.cpa"; trimming happens only on this branch.
                        if (packageFile.Length != 0 && !String.Equals(Path.GetExtension(packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        {
                            packageFile = packageFile.Trim() + ".cpa";
                        }

                        // Set values are optional here, because removemissing alone is enough to
                        // make a run useful.
                        if (0 == packageFile.Length)
                        {
                            Program.WriteLine("The \"packagefile\" command-line argument was empty");
                            invalidArgs = true;
                        }
                        else if (!File.Exists(packageFile))
                        {
                            Program.WriteLine("The file specified in the \"packagefile\" command-line argument could not be found");
                            invalidArgs = true;
                        }
                        else if (duplicateProperties)
                        {
                            Program.WriteLine("The \"set\" command-line arguments have duplicate property names defined.");
                            invalidArgs = true;
                        }
                    }
                }
            }

            if (displayUsage)
            {
                Program.WriteLine(true);
                Program.WriteLine(String.Format("{0} (cpabuild)", "TorvoLio Combine"), true);
                Program.WriteLine("Copyright © 2001-2019 TorvoLio Inc. All rights reserved.", true);
                Program.WriteLine("http://www.combine-tools.example", true);
                Program.WriteLine(true);

                Program.WriteLine("----------------------", true);
                Program.WriteLine("Command Line Arguments", true);
                Program.WriteLine("----------------------", true);
                Program.WriteLine(true);
                Program.WriteLine("cpabuild.exe /UpdatePackage", true);
                Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
                Program.WriteLine("            [/{rm | removemissing}]", true);
                Program.WriteLine("            [/{s | set}:\"Property Name=Value (in quotes)\"]", true);
                Program.WriteLine("            [/{v | verbose}]", true);
                Program.WriteLine(true);

                if (displayValidProperties)
                {
                    Program.WriteLine(true);
                    Program.WriteLine("Valid property names for \"set\" parameter:", true);
                    Program.WriteLine(true);

                    Program.WriteLine("Package", true, ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    PropertyHelper.WriteProperties(typeof(Package));
                    Program.WriteLine(true);
                }

                // Usage always ends with exit code 1, even when help was asked for on purpose.
                return 1;
            }

            return (invalidArgs) ? 1 : 0;
        } // ProcessCmdLine(CommandLineParser)

        /// <summary>
        /// Performs the execution of the command-line action.
        /// </summary>
        /// <returns>0 if the command-line action was run successfully; otherwise a
        /// non-zero error code.</returns>
        protected int Run()
        {
            //
            // load the package from the specified file
            //
            Program.Write("Loading Package...");
            // Return codes from Run are negative: -1 load, -2 update failure, -3 to -6 property
            // steps, -7 save.
            Package package = null;

            try
            {
                PackageFileStore store = new PackageFileStore { FileName = packageFile };
                PackageStoreManager manager = new PackageStoreManager();
                manager.Stores.Add(store);
                store.Load();
                // Loading may mark the tree as changed; clearing the flag here means only the
                // edits below count as modifications.
                store.StoredObjectBase.DescendantsModified = false;
                // Only the first top-level item is used, and it must be a Package; an empty store
                // or another type gives -1.
                if (store.StoredObjectBase.Items.Count != 0)
                {
                    package = store.StoredObjectBase.Items[0] as Package;
                }

                if (null == package)
                {
                    Program.WriteLine("error");
                    Program.WriteLine("Unable to open the package.");
                    return -1;
                }

                // set up the path to allow items in the package to set the package location,
                // this is required for relative/full paths within the package.
                package.PackageFileName = packageFile;

                Program.WriteLine("done");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to open the package: {0}", ex.Message));
                return -1;
            }

            //
            // update the values of the properties specified on the command line
            //
            Program.Write("Updating Package...");

            try
            {
                // With no set values this block is skipped and the package is still saved,
                // possibly with only missing items removed.
                if (setProperties != null && setProperties.Count != 0)
                {
                    Type type = typeof(Package);

                    foreach (KeyValuePair<String, String> item in setProperties)
                    {
                        // handle any alias conversions for well known properties that aren't
                        // the actual property names
                        string aliasedName = PropertyHelper.TranslateAlias(item.Key);

                        // locate the property on the object
                        PropertyInfo pi = type.GetProperty(aliasedName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                        if (null == pi)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to find property \"{0}\" for the package being updated", item.Key));
                            // The first failing property returns at once, so earlier values may
                            // already be set in memory; nothing is saved in that case.
                            return -3;
                        }

                        // make sure the property is actually settable and not a read-only property
                        if (!pi.CanWrite)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\" because it is read-only", item.Key));
                            return -4;
                        }

                        // convert the types to the appropriate .NET value expected by the object
                        Type conversionType = pi.PropertyType;
                        object value;
                        try
                        {
                            value = PropertyHelper.ConvertValue(conversionType, item.Value);
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to convert property value for \"{0}\" to required data type: {1}", item.Key, ex.Message));
                            return -5;
                        }

                        // set the new property value on the package object
                        try
                        {
                            // The null index argument means only non-indexed properties can be
                            // set.
                            pi.SetValue(package, value, null);
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\": {1}", item.Key, ex.Message));
                            return -6;
                        }
                    }
                }

                // see if we are removing missing items
                if (removeMissing && !package.Wrapped)
                {
                    // Wrapped packages are skipped because their items live inside the package
                    // rather than as files that could go missing.
                    RemoveMissingItems(package);
                }

                Program.WriteLine("done");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to update package: {0}", ex.Message));
                return -2;
            }

            //
            // write the package back out to file
            //
            Program.Write("Saving Package...");

            try
            {
                package.Save();
                Program.WriteLine("done");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to save the package: {0}", ex.Message));
                return -7;
            }

            return 0;
        } // Run()

        #endregion

        #region Private Methods

        /// <summary>
        /// Removes any missing folder or item objects from the package tree.
        /// </summary>
        /// <param name="folder">The folder to examine and remove missing objects in.</param>
        private void RemoveMissingItems(PackableFolder folder)
        {
            // A null folder is accepted so recursive calls need no check of their own.
            if (null == folder)
            {
                return;
            }

            //
            // since this is a virtual package (one that stores its contents directly on the
            // file system) we want to remove any objects that no longer exist since they 
            // would cause an error when Combine tries to use them.
            //
            int i = 0;
            // Count is read again on each pass because removals shrink the list while walking it.
            while (i < folder.Items.Count)
            {
                ObjectBase item = folder.Items[i];

                // is this a folder, if so check for existance
                if (item is PackableFolder)
                {
                    PackableFolder subFolder = item as PackableFolder;
                    string path = subFolder.FullPath;

                    if (!Directory.Exists(path))
                    {
                        // After RemoveAt the next item moves into slot i, so continue without
                        // incrementing to avoid skipping it.
                        folder.Items.RemoveAt(i);
                        continue;
                    }
                    else
                    {
                        // Only folders that still exist are searched further; a removed folder
                        // takes its whole subtree with it.
                        RemoveMissingItems(subFolder);
                    }
                }
                // is this a script, if so check for existance
                else if (item is PackableSqlScript)
                {
                    PackableSqlScript script = item as PackableSqlScript;
                    string path = script.FullPath;

                    if (!File.Exists(path))
                    {
                        folder.Items.RemoveAt(i);
                        continue;
                    }
                }

                // Items that are neither folders nor scripts are always kept.
                i++;
            }
        } // RemoveMissingItems(PackableFolder)

        #endregion
    }
}
