#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Text;
#endregion

namespace PeltaVik.Combine.CpaBuild
{
    /// <summary>
    /// Implements the "UpdateScript" command-line action.
    /// </summary>
    public class UpdateScriptCommandLineAction
    {
        #region Private Members

        /// <summary>
        /// Fields are filled in by ProcessCmdLine and then read by Run, so Run is only valid after
        /// ProcessCmdLine returned 0.
        /// </summary>
        EncodingTypeEx encoding;
        private string itemRelativePath;
        private string loadFile;
        private string packageFile;
        private Dictionary<string, string> setProperties;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Creates an instance of a <see cref="UpdateScriptCommandLineAction" /> class
        /// with the default values for the properties and no event handlers.
        /// </summary>
        protected UpdateScriptCommandLineAction()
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
            UpdateScriptCommandLineAction action = new UpdateScriptCommandLineAction();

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
                string[] validArgs = new string[] { "p", "packagefile", "i", "itempath", "l", "loadfile", "e", "encoding", "s", "set" };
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
                        itemRelativePath = cl.GetString("itempath", "i", String.Empty);
                        // An absent loadfile comes back as an empty string; Run uses that empty
                        // value to skip replacing the text.
                        loadFile = cl.GetString("loadfile", "l", String.Empty);
                        // The encoding defaults to UTF8NoPreamble, which the usage text marks with
                        // an asterisk.
                        encoding = cl.GetEnum<EncodingTypeEx>("encoding", "e", EncodingTypeEx.UTF8NoPreamble);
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

                        // Unlike the folder action, itempath is not checked here, so an empty path
                        // is only caught when the lookup in Run fails.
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

                        // These checks stand apart from the chain above, so a loadfile problem is
                        // reported even when a package error was already shown.
                        if (cl.Parameters.ContainsKey("loadfile") || cl.Parameters.ContainsKey("l"))
                        {
                            // Checking presence first separates an explicit empty /loadfile from
                            // leaving it out, which is allowed.
                            if (0 == loadFile.Length)
                            {
                                Program.WriteLine("The \"loadfile\" command-line argument was empty");
                                invalidArgs = true;
                            }
                            else if (!File.Exists(loadFile))
                            {
                                Program.WriteLine("The file specified in the \"loadfile\" command-line argument could not be found");
                                invalidArgs = true;
                            }
                        }

                        if (cl.Parameters.ContainsKey("encoding") || cl.Parameters.ContainsKey("e"))
                        {
                            // Encoding only applies to reading loadfile, so giving it alone is
                            // rejected rather than silently ignored.
                            if (!cl.Parameters.ContainsKey("loadfile") && !cl.Parameters.ContainsKey("l"))
                            {
                                Program.WriteLine("The \"encoding\" command-line argument can only be specified if the \"loadfile\" argument is specified");
                                invalidArgs = true;
                            }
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
                Program.WriteLine("cpabuild.exe /UpdateScript", true);
                Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
                Program.WriteLine("            [/{i | itempath}:\"Relative path to Package Script to update (in quotes)\"]", true);
                Program.WriteLine("            [/{l | loadfile}:\"Full Path to SQL file (in quotes)\"", true);
                Program.WriteLine("               [/{e | encoding}:{ ASCII | UTF8NoPreamble* | UTF8WithPreamble |", true);
                Program.WriteLine("                                  UnicodeLittleEndian | UnicodeBigEndian }", true);
                Program.WriteLine("               ]", true);
                Program.WriteLine("            ]", true);
                Program.WriteLine("            [/{s | set}:\"Property Name=Value (in quotes)\"]", true);
                Program.WriteLine("            [/{v | verbose}]", true);
                Program.WriteLine(true);

                if (displayValidProperties)
                {
                    Program.WriteLine(true);
                    Program.WriteLine("Valid property names for \"set\" parameter:", true);
                    Program.WriteLine(true);

                    Program.WriteLine("Script", true, ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    PropertyHelper.WriteProperties(typeof(PackableSqlScript));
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
            // Return codes from Run are negative: -1 load, -2 find, -3 to -7 update, -8 save.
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
            // find the script specified in the command line
            //
            Program.Write("Finding Script...");
            PackableSqlScript script;

            try
            {
                // A path that resolves to a folder or other non-script item yields null through
                // the cast and is reported as not found.
                script = package.GetItem(itemRelativePath) as PackableSqlScript;
                if (null == script)
                {
                    Program.WriteLine("not found");
                    Program.WriteLine("Unable to find specified script in the package.");
                    return -2;
                }

                Program.WriteLine("found");
            }
            catch (Exception ex)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to find specified script in the package: {0}", ex.Message));
                return -2;
            }

            //
            // update the values of the properties specified on the command line
            //
            Program.Write("Updating Script...");

            try
            {
                // see if we loaded the specified file, if so then update its Text property
                // to the given file contents.
                if (loadFile.Length != 0)
                {
                    // The file text is applied before the set values, so a set value for the text
                    // property would override the loaded file.
                    script.Text = EncodedFile.ReadText(loadFile, EncodingEx.GetEncoding(encoding));
                }

                BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public;

                if (setProperties != null && setProperties.Count != 0)
                {
                    Type type = typeof(PackableSqlScript);

                    // Properties are applied in order and the first failure returns at once,
                    // leaving earlier changes in memory; nothing is saved in that case.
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
                            Program.WriteLine(String.Format("Unable to find property \"{0}\" for the script being updated", item.Key));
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
                            value = PropertyHelper.ConvertValue(conversionType, item.Value);
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to convert property value for \"{0}\" to required data type: {1}", item.Key, ex.Message));
                            return -6;
                        }

                        // set the new property value on the script object
                        try
                        {
                            // The null index argument means only non-indexed properties can be
                            // set.
                            pi.SetValue(script, value, null);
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
                Program.WriteLine(String.Format("Unable to update script: {0}", ex.Message));
                return -3;
            }

            //
            // write the package back out to file
            //
            Program.Write("Saving Package...");

            try
            {
                // Save is called on the script rather than the package.
                script.Save();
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
