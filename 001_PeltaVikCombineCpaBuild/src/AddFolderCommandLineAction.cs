/*
 * Adds one new folder item to an existing package file from the command line. The static Run
 * creates an instance and calls ProcessCmdLine, which validates the arguments and fills the
 * private fields. The instance Run is called only when ProcessCmdLine returns 0. It loads the
 * package, resolves the parent item, builds the folder, applies any /set properties by reflection,
 * attaches the folder to the parent and saves. Each stage prints a progress label and returns its
 * own negative code on failure; 0 means success, and 1 means help was shown or the arguments were
 * rejected.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Stores;
using PeltaVik.Text;

namespace PeltaVik.Combine.CpaBuild
{
    public class AddFolderCommandLineAction
    {
        /// <summary>
        /// Name requested for the new folder. It is required and must not be empty, but the stored
        /// name comes from GetUniqueName and may differ from it.
        /// </summary>
        private String itemName;
        private String packageFile;
        /// <summary>
        /// Path of the parent item inside the package. It defaults to an empty string, which the
        /// help text describes as adding the folder directly to the package.
        /// </summary>
        private String parentRelativePath;
        /// <summary>
        /// Property assignments taken from /set, keyed case-insensitively under the current
        /// culture. It stays null when no /set argument is given, and Run checks for that before
        /// using it.
        /// </summary>
        private Dictionary<String, String> setProperties;

        /// <summary>
        /// Instances are made by the static Run, which executes the action only after
        /// ProcessCmdLine has returned 0.
        /// </summary>
        protected AddFolderCommandLineAction()
        {
        }

        public static Int32 Run(CommandLineParser cl)
        {
            var action = new AddFolderCommandLineAction();

            Int32 result = action.ProcessCmdLine(cl);
            // A nonzero result is returned unchanged without the package being opened. Both help
            // and rejected arguments produce 1.
            if (result == 0)
                result = action.Run();

            return result;
        }

        /// <summary>
        /// Checks the arguments in a fixed order and reports only the first failure, so a user with
        /// several problems sees them one run at a time. Returns 1 after help or after any error,
        /// and 0 only when every check passed.
        /// </summary>
        protected Int32 ProcessCmdLine(CommandLineParser cl)
        {
            var displayHelp = false;
            var displayProperties = false;
            var invalidArgs = false;

            // Giving no arguments at all is treated like an explicit help request. In both cases
            // the list of settable properties is printed along with the help.
            if (cl.Parameters.Count == 0 || cl.Parameters.ContainsKey("h") || cl.Parameters.ContainsKey("help") || cl.Parameters.ContainsKey("?"))
            {
                displayHelp = true;
                displayProperties = true;
            }
            else
            {
                // Each option is listed under both its short and long name. A non-null result from
                // VerifyArguments is echoed back as the offending argument.
                var validArgNames = new String[] { "p", "packagefile", "n", "itemname", "r", "parentpath", "s", "set" };
                var invalidArg = cl.VerifyArguments(validArgNames);
                if(invalidArg != null)
                {
                    invalidArgs = true;
                    Program.WriteLine(String.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg), true);
                }
                else if (!cl.Parameters.ContainsKey("packagefile") && !cl.Parameters.ContainsKey("p"))
                {
                    Program.WriteLine("The \"packagefile\" command-line argument was not specified");
                    invalidArgs = true;
                }
                else if (!cl.Parameters.ContainsKey("itemname") && !cl.Parameters.ContainsKey("n"))
                {
                    Program.WriteLine("The \"itemname\" command-line argument was not specified");
                    invalidArgs = true;
                }
                else
                {
                    // Values are read only after both required options are known to be present.
                    // The parentpath value falls back to an empty string when it is absent.
                    packageFile = cl.GetString("packagefile", "p", String.Empty);
                    itemName = cl.GetString("itemname", "n", String.Empty);
                    parentRelativePath = cl.GetString("parentpath", "r", String.Empty);
                    var duplicatePropertyNames = false;

                    // Each /set occurrence is one Name=Value pair. A repeated name is only
                    // remembered here: the later value overwrites the earlier one, and the error
                    // is raised below. For example, /s:"Description=A" followed by
                    // /s:"description=B" counts as a duplicate because the comparer ignores case.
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

                    // Appends the extension when it is missing, so build\mypkg becomes
                    // build\mypkg.cpa. A name that already ends in .cpa, in any letter case, is
                    // kept as typed. This runs before the existence check, so that check looks for
                    // the extended name.
                    if (packageFile.Length != 0 && !String.Equals(System.IO.Path.GetExtension(packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        packageFile = packageFile.Trim() + ".cpa";

                    // Only the first failing check is reported. A duplicate /set name is flagged
                    // only when the package file exists and itemname is not empty.
                    if (packageFile.Length == 0)
                    {
                        Program.WriteLine("The \"packagefile\" command-line argument was empty");
                        invalidArgs = true;
                    }
                    else if (!System.IO.File.Exists(packageFile))
                    {
                        Program.WriteLine("The file specified in the \"packagefile\" command-line argument could not be found");
                        invalidArgs = true;
                    }
                    else if (itemName.Length == 0)
                    {
                        Program.WriteLine("The \"itemname\" command-line argument was empty");
                        invalidArgs = true;
                    }
                    else if (duplicatePropertyNames)
                    {
                        Program.WriteLine("The \"set\" command-line arguments have duplicate property names defined.");
                        invalidArgs = true;
                    }
                }
            }

            // Reached only on a help request, because the error paths never set displayHelp. It
            // returns 1, so Run never executes.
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
                Program.WriteLine("cpabuild.exe /AddFolder", true);
                Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
                Program.WriteLine("             /{n | itemname}:\"Name of Folder as it will appear in the Package (in quotes)\"", true);
                Program.WriteLine("            [/{r | parentpath}:\"Relative path to parent Package item (in quotes)\"]", true);
                Program.WriteLine("            [/{s | set}:\"Property Name=Value (in quotes)\"]", true);
                Program.WriteLine("            [/{v | verbose}]", true);
                Program.WriteLine(true);
                Program.WriteLine("Notes:", true);
                Program.WriteLine("1. To add a Folder to the Package, use '/parentpath:\"\"' or do not specify the 'parentpath' parameter.", true);
                Program.WriteLine(true);

                if (displayProperties)
                {
                    Program.WriteLine(true);
                    Program.WriteLine("Valid property names for \"set\" parameter:", true);
                    Program.WriteLine(true);
                    Program.WriteLine("Folder", true, System.ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    // Lists the properties of the folder type, which is the same type Run resolves
                    // /set names against.
                    PropertyHelper.WriteProperties(typeof(PackableFolder));
                    Program.WriteLine(true);
                }

                return 1;
            }

            if (!invalidArgs)
                return 0;

            return 1;
        }

        /// <summary>
        /// Runs the stages in order, each in its own try so a failure is reported with that stage's
        /// code. The codes are -1 open, -2 parent, -3 build, -4 unknown property, -5 read-only
        /// property, -6 conversion, -7 assignment, -8 add and -9 save. Save is called only in the
        /// last stage.
        /// </summary>
        protected Int32 Run()
        {
            Program.Write("Loading Package...");
            Package package = null;
            PackBase parentFolder;
            PackableFolder folder;

            try
            {
                // The store is registered with a local manager before Load is called. The manager
                // is not referenced again in this method.
                var store = new PackageFileStore() { FileName = packageFile };
                var manager = new PackageStoreManager();
                manager.Stores.Add(store);
                store.Load();
                // Clears the descendants-modified flag immediately after loading, so the loaded
                // tree starts out unmodified.
                store.StoredObjectBase.DescendantsModified = false;

                // Only the first top-level item is used, and it must be a Package. An empty store
                // or any other item type ends with -1.
                if (store.StoredObjectBase.Items.Count != 0)
                    package = store.StoredObjectBase.Items[0] as Package;

                if (null == package)
                {
                    Program.WriteLine("error");
                    Program.WriteLine("Unable to open the package.");

                    return -1;
                }

                package.PackageFileName = packageFile;

                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to open the package: {0}", exception.Message));

                return -1;
            }

            Program.Write("Finding Parent...");
            try
            {
                // A missing item and an item that is not a PackBase both produce null and return
                // -2. An exception thrown by the lookup also returns -2.
                parentFolder = package.GetItem(parentRelativePath) as PackBase;
                if (null == parentFolder)
                {
                    Program.WriteLine("not found");
                    Program.WriteLine("Unable to find specified parent in the package.");

                    return -2;
                }

                Program.WriteLine("found");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to find specified parent in the package: {0}", exception.Message));

                return -2;
            }

            Program.Write("Building Folder...");
            try
            {
                folder = new PackableFolder();
                // The name is resolved against the intended parent before the folder is attached,
                // so GetUniqueName may return something other than itemname.
                folder.Name = folder.GetUniqueName(parentFolder, itemName);

                // TranslateAlias maps the user's key first, and IgnoreCase lets a key match a
                // property declared with different casing. Error messages still show the key
                // exactly as typed.
                var propertyLookupFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

                // The returns -4 to -7 leave from inside this try, so the outer catch and its -3
                // cover only other exceptions, such as one thrown by the constructor or by
                // GetUniqueName.
                if (setProperties != null && setProperties.Count != 0)
                {
                    Type folderType = typeof(PackableFolder);

                    // Properties are applied one at a time and the first failure stops the run.
                    // Assignments already made stay on a folder that is then never added or saved.
                    foreach (KeyValuePair<String, String> setProperty in setProperties)
                    {
                        String propertyName = PropertyHelper.TranslateAlias(setProperty.Key);

                        PropertyInfo propertyInfo = folderType.GetProperty(propertyName, propertyLookupFlags);
                        if (null == propertyInfo)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to find property \"{0}\" for the folder being added", setProperty.Key));

                            return -4;
                        }

                        if (!propertyInfo.CanWrite)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\" because it is read-only", setProperty.Key));

                            return -5;
                        }

                        Type propertyType = propertyInfo.PropertyType;

                        Object propertyValue;
                        try
                        {
                            // Conversion failures are reported separately from setter failures, so
                            // a badly formatted value returns -6 rather than -7.
                            propertyValue = PropertyHelper.ConvertValue(propertyType, setProperty.Value);
                        }
                        catch (Exception exception)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to convert property value for \"{0}\" to required data type: {1}", setProperty.Key, exception.Message));

                            return -6;
                        }

                        try
                        {
                            propertyInfo.SetValue(folder, propertyValue, null);
                        }
                        catch (Exception exception)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to set property \"{0}\": {1}", setProperty.Key, exception.Message));

                            return -7;
                        }
                    }
                }

                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to build folder: {0}", exception.Message));

                return -3;
            }

            Program.Write("Adding Folder...");
            try
            {
                // The folder joins the parent's items before saving. A failure here returns -8 and
                // nothing is saved.
                parentFolder.Items.Add(folder);

                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to add the folder to the package: {0}", exception.Message));

                return -8;
            }

            Program.Write("Saving Package...");
            try
            {
                // Save is called on the new folder rather than on the store or the package loaded
                // above.
                folder.Save();
                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to save the package: {0}", exception.Message));

                return -9;
            }

            return 0;
        }
    }
}
