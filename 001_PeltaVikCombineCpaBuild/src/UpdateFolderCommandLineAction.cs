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
    /// Implements the "UpdateFolder" command-line action.
    /// </summary>
    public class UpdateFolderCommandLineAction
    {
        #region Private Members

        /// <summary>
        /// Field values are filled in by ProcessCmdLine and then read by Run, so Run is only valid
        /// after ProcessCmdLine returned 0.
        /// </summary>
        private string itemRelativePath;
        private string packageFile;
        private Dictionary<string, string> setProperties;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Creates an instance of a <see cref="UpdateFolderCommandLineAction" /> class
        /// with the default values for the properties and no event handlers.
        /// </summary>
        protected UpdateFolderCommandLineAction()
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
            UpdateFolderCommandLineAction action = new UpdateFolderCommandLineAction();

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
                string[] validArgs = new string[] { "p", "packagefile", "i", "itempath", "s", "set" };
                string invalidArg = cl.VerifyArguments(validArgs);
                if (invalidArg != null)
                {
                    invalidArgs = true;
                    Program.WriteLine(String.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg), true);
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
                        // An absent itempath comes back as an empty string rather than null, which
                        // the empty check below turns into an error.
                        itemRelativePath = cl.GetString("itempath", "i", String.Empty);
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
                                // whole command line.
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

                        // The checks form an else-if chain, so only the first problem found is
                        // reported, in this order: empty, missing file, item path, set count,
                        // duplicates.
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
                        else if (0 == itemRelativePath.Length)
                        {
                            Program.WriteLine("The \"itempath\" command-line argument was empty");
                            invalidArgs = true;
                        }
                        else if (null == setProperties || 0 == setProperties.Count)
                        {
                            Program.WriteLine("The \"set\" command-line argument must be specified at least once.");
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

            // Usage always ends with exit code 1, even when help was asked for on purpose, so
            // scripts can tell it apart from a real run.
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
                Program.WriteLine("cpabuild.exe /UpdateFolder", true);
                Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
                Program.WriteLine("             /{i | itempath}:\"Relative path to Package Folder to update (in quotes)\"", true);
                Program.WriteLine("             /{s | set}:\"Property Name=Value (in quotes)\"", true);
                Program.WriteLine("            [/{v | verbose}]", true);
                Program.WriteLine(true);

                if (displayValidProperties)
                {
                    Program.WriteLine(true);
                    Program.WriteLine("Valid property names for \"set\" parameter:", true);
                    Program.WriteLine(true);

                    Program.WriteLine("Folder", true, ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    PropertyHelper.WriteProperties(typeof(PackableFolder));
                    Program.WriteLine(true);
                }

                return 1;
            }

            // 1 marks a command-line problem; Run reports its own failures with negative codes, so
            // callers can tell the two apart.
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
            // Return codes from Run are negative and tell the failing stage apart: -1 load, -2
            // find, -3 to -7 update, -8 save.
            Package package = null;

            try
            {
                // The store is added to a manager before loading; the loaded tree is reached
                // through store.StoredObjectBase.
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
            // find the folder specified in the command line
            //
            Program.Write("Finding Folder...");
            PackableFolder folder;

            try
            {
                // An item path that resolves to a script or other non-folder item yields null
                // through the cast and is reported as not found.
                folder = package.GetItem(itemRelativePath) as PackableFolder;
                if (null == folder)
                {
                    Program.WriteLine("not found");
                    Program.WriteLine("Unable to find specified folder in the package.");
                    return -2;
                }

                Program.WriteLine("found");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to find specified folder in the package: {0}", ex.Message));
                return -2;
            }

            //
            // update the values of the properties specified on the command line
            //
            Program.Write("Updating Folder...");

            try
            {
                // IgnoreCase lets set names match property names in any case, which fits the
                // case-insensitive dictionary above.
                BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public;

                if (setProperties != null && setProperties.Count != 0)
                {
                    Type type = typeof(PackableFolder);

                    // Properties are applied in dictionary order and the first failure returns at
                    // once, so earlier values may already be set on the folder in memory; nothing
                    // is saved in that case.
                    foreach (KeyValuePair<String, String> item in setProperties)
                    {
                        // handle any alias conversions for well known properties that aren't
                        // the actual property names
                        string aliasedName = PropertyHelper.TranslateAlias(item.Key);

                        // locate the property on the object
                        PropertyInfo pi = type.GetProperty(aliasedName, flags);
                        if (null == pi)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to find property \"{0}\" for the folder being updated", item.Key));
                            // Each failing step has its own code, from -4 to -7; the outer catch
                            // uses -3 for anything else.
                            return -4;
                        }

                        // make sure the property is actually settable and not a read-only property
                        if (!pi.CanWrite)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\" because it is read-only", item.Key));
                            return -5;
                        }

                        // convert the types to the appropriate .NET value expected by the object
                        Type conversionType = pi.PropertyType;
                        object value;
                        try
                        {
                            // Conversion errors are caught separately so the message can name the
                            // property and the target type problem.
                            value = PropertyHelper.ConvertValue(conversionType, item.Value);
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to convert property value for \"{0}\" to required data type: {1}", item.Key, ex.Message));
                            return -6;
                        }

                        // set the new property value on the folder object
                        try
                        {
                            // The null index argument means only non-indexed properties can be
                            // set.
                            pi.SetValue(folder, value, null);
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\": {1}", item.Key, ex.Message));
                            return -7;
                        }
                    }
                }

                Program.WriteLine("done");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to update folder: {0}", ex.Message));
                return -3;
            }

            //
            // write the package back out to file
            //
            Program.Write("Saving Package...");

            try
            {
                // Save is called on the folder rather than the package.
                folder.Save();
                Program.WriteLine("done");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to save the package: {0}", ex.Message));
                return -8;
            }

            return 0;
        } // Run()

        #endregion
    }
}
