/*
 * Creates a new package file containing a single Package item, optionally replacing an existing
 * file. The static Run calls ProcessCmdLine, which validates the arguments and fills the fields,
 * and calls the instance Run only when that returned 0. The instance Run builds the package in
 * memory and applies any /set properties by reflection. Only after that succeeds does it delete an
 * existing file if overwrite was requested, and then it saves a new store. Exit codes are 0 for
 * success, 1 for help or rejected arguments, and -1 to -7 for the individual stages.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Stores;

namespace PeltaVik.Combine.CpaBuild
{
    public class CreateCommandLineAction
    {
        /// <summary>
        /// Whether an existing package file may be replaced. It is read as a boolean from /w and is
        /// checked both in validation and in Run.
        /// </summary>
        private Boolean overwrite;
        private String packageFile;
        /// <summary>
        /// Chooses whether the package is marked as wrapped. It defaults to Wrapped when /t is
        /// absent.
        /// </summary>
        private PackageType packageType;
        /// <summary>
        /// Property assignments from /set, keyed case-insensitively under the current culture. It
        /// is null when no /set argument is given.
        /// </summary>
        private Dictionary<String, String> setProperties;

        protected CreateCommandLineAction()
        {
        }

        public static Int32 Run(CommandLineParser cl)
        {
            var action = new CreateCommandLineAction();

            Int32 result = action.ProcessCmdLine(cl);
            // Help and bad arguments both return 1 without anything being built.
            if (result == 0)
                result = action.Run();

            return result;
        }

        /// <summary>
        /// Only packagefile is required. Returns 1 after help or the first failing check, and 0
        /// otherwise.
        /// </summary>
        protected Int32 ProcessCmdLine(CommandLineParser cl)
        {
            var displayHelp = false;
            var displayProperties = false;
            var invalidArgs = false;

            // Giving no arguments is treated like an explicit help request, and the Package
            // property list is always printed with that help.
            if (cl.Parameters.Count == 0 || cl.Parameters.ContainsKey("h") || cl.Parameters.ContainsKey("help") || cl.Parameters.ContainsKey("?"))
            {
                displayHelp = true;
                displayProperties = true;
            }
            else
            {
                // Both the short and long name of each option are accepted. Any other name
                // returned by VerifyArguments is echoed back in the message.
                var validArgNames = new String[] { "p", "packagefile", "t", "packagetype", "w", "overwrite", "s", "set" };
                var invalidArg = cl.VerifyArguments(validArgNames);
                if (invalidArg != null)
                {
                    invalidArgs = true;
                    Program.WriteLine(String.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg), true);
                }
                else if (!cl.Parameters.ContainsKey("packagefile") && !cl.Parameters.ContainsKey("p"))
                {
                    Program.WriteLine("The \"packagefile\" command-line argument was not specified");
                    invalidArgs = true;
                }
                else
                {
                    packageFile = cl.GetString("packagefile", "p", String.Empty);
                    packageType = cl.GetEnum<PackageType>("packagetype", "t", PackageType.Wrapped);
                    overwrite = cl.GetBoolean("overwrite", "w", true, false);
                    var duplicatePropertyNames = false;

                    // A repeated /set name sets the flag and the later value overwrites the
                    // earlier one. For example, /s:"Name=A" with /s:"name=B" is a duplicate
                    // because the comparer ignores case.
                    var count = cl.GetCount("s", "set");
                    if (count != 0)
                    {
                        setProperties = new Dictionary<String, String>(count, StringComparer.CurrentCultureIgnoreCase);

                        for (var index = 0; index < count; index++)
                        {
                            var propertyParams = cl.GetKeyValuePair("s", "set", index);
                            if (setProperties.ContainsKey(propertyParams.Key))
                                duplicatePropertyNames = true;

                            setProperties[propertyParams.Key] = propertyParams.Value;
                        }
                    }

                    // Appends .cpa when it is missing, so out\Release becomes out\Release.cpa.
                    // This happens before the existence check, so that check uses the extended
                    // name.
                    if (packageFile.Length != 0 && !String.Equals(System.IO.Path.GetExtension(packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        packageFile = packageFile.Trim() + ".cpa";

                    if (packageFile.Length == 0)
                    {
                        Program.WriteLine("The \"packagefile\" command-line argument was empty");
                        invalidArgs = true;
                    }
                    else if (System.IO.File.Exists(packageFile) && !overwrite)
                    {
                        Program.WriteLine("The file specified in the \"packagefile\" command-line argument already exists and the \"overwrite\" argument was not specified");
                        invalidArgs = true;
                    }
                    else if (duplicatePropertyNames)
                    {
                        Program.WriteLine("The \"set\" command-line arguments have duplicate property names defined.");
                        invalidArgs = true;
                    }
                }
            }

            // Reached only on a help request and returns 1, so Run is never called.
            if (displayHelp)
            {
                Program.WriteLine(true);
                Program.WriteLine(String.Format("{0} (cpabuild)", "TorvoLio Combine"), true);
                Program.WriteLine("Copyright © 2001-2019 TorvoLio Inc. All rights reserved.", true);
                Program.WriteLine("http://www.torvolio.example", true);
                Program.WriteLine(true);
                Program.WriteLine("----------------------", true);
                Program.WriteLine("Command Line Arguments", true);
                Program.WriteLine("----------------------", true);
                Program.WriteLine(true);
                Program.WriteLine("cpabuild.exe /Create", true);
                Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
                Program.WriteLine("            [/{s | set}:\"Property Name=Value (in quotes)\"]", true);
                Program.WriteLine("            [/{t | packagetype}:{Wrapped* | Unwrapped}]", true);
                Program.WriteLine("            [/{v | verbose}]", true);
                Program.WriteLine("            [/{w | overwrite}]", true);
                Program.WriteLine(true);

                if (displayProperties)
                {
                    Program.WriteLine(true);
                    Program.WriteLine("Valid property names for \"set\" parameter:", true);
                    Program.WriteLine(true);
                    Program.WriteLine("Package", true, System.ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    PropertyHelper.WriteProperties(typeof(Package));
                    Program.WriteLine(true);
                }

                return 1;
            }

            if (!invalidArgs)
                return 0;

            return 1;
        }

        /// <summary>
        /// Builds everything in memory before touching the disk, so a failure while building or
        /// setting properties leaves any existing file in place. The codes are -1 build, -2 unknown
        /// property, -3 read-only property, -4 conversion, -5 assignment, -6 delete and -7 save.
        /// These numbers differ from the add actions.
        /// </summary>
        protected Int32 Run()
        {
            Program.Write("Building Package...");
            PackageFileStore store;
            try
            {
                // The package name comes from the file name without its extension, so
                // out\Release.cpa gives Release. Because /set is applied afterwards, a /set naming
                // Name or Wrapped replaces these values.
                var package = new Package();
                package.Name = System.IO.Path.GetFileNameWithoutExtension(packageFile);
                package.Wrapped = packageType == PackageType.Wrapped;

                if (setProperties != null && setProperties.Count != 0)
                {
                    var packageClassType = typeof(Package);

                    foreach (var setProperty in setProperties)
                    {
                        var propertyName = PropertyHelper.TranslateAlias(setProperty.Key);

                        // TranslateAlias maps the user's key first, and IgnoreCase lets a key
                        // match a property declared with different casing. Messages show the key
                        // as typed.
                        var propertyInfo = packageClassType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (null == propertyInfo)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to find property \"{0}\" for the item being added", setProperty.Key));

                            return -2;
                        }

                        if (!propertyInfo.CanWrite)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\" because it is read-only", setProperty.Key));

                            return -3;
                        }

                        var propertyType = propertyInfo.PropertyType;

                        // Conversion failures return -4 and setter failures return -5, so a badly
                        // formatted value can be told apart from a value the setter refuses.
                        Object propertyValue;
                        try
                        {
                            propertyValue = PropertyHelper.ConvertValue(propertyType, setProperty.Value);
                        }
                        catch (Exception exception)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to convert property value for \"{0}\" to required data type: {1}", setProperty.Key, exception.Message));

                            return -4;
                        }

                        try
                        {
                            propertyInfo.SetValue(package, propertyValue, null);
                        }
                        catch (Exception exception)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\": {1}", setProperty.Key, exception.Message));

                            return -5;
                        }
                    }
                }

                // The store is created with the target file name but is never loaded. The new
                // package is added as its top-level item and is written later by store.Save.
                store = new PackageFileStore() { FileName = packageFile };
                store.StoredObjectBase.Items.Add(package);

                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to create the package: {0}", exception.Message));

                return -1;
            }

            // The existing file is deleted only after the in-memory build succeeded. If the save
            // below then fails, no file remains at that path.
            if (overwrite)
            {
                if (System.IO.File.Exists(packageFile))
                {
                    Program.Write("Deleting existing file...");
                    try
                    {
                        // The read-only attribute is cleared first because File.Delete throws on a
                        // read-only file. A failure in either step returns -6 before anything is
                        // saved.
                        FileAttributesEx.SetReadOnly(packageFile, false);
                        System.IO.File.Delete(packageFile);

                        Program.WriteLine("done");
                    }
                    catch (Exception exception)
                    {
                        Program.WriteLine("error");
                        Program.WriteLine(String.Format("Unable to delete existing file: {0}", exception.Message));

                        return -6;
                    }
                }
            }

            Program.Write("Saving Package...");
            try
            {
                // Writes the store to packageFile. A failure returns -7.
                store.Save();
                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to save the package: {0}", exception.Message));

                return -7;
            }

            return 0;
        }
    }
}
