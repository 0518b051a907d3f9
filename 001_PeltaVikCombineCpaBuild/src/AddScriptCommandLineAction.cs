/*
 * Adds one SQL script item to an existing package file, reading the script text from a file on
 * disk. The static Run calls ProcessCmdLine, which validates the arguments and fills the private
 * fields, and calls the instance Run only when that returned 0. The instance Run loads the
 * package, finds the parent item, builds the script from the file in the chosen encoding, applies
 * any /set properties by reflection, attaches the script and saves. Each stage returns its own
 * negative code on failure; 0 means success, and 1 means help or rejected arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Stores;
using PeltaVik.Text;

namespace PeltaVik.Combine.CpaBuild
{
    public class AddScriptCommandLineAction
    {
        /// <summary>
        /// Encoding used to read loadfile. It is UTF8NoPreamble when /e is absent, which matches
        /// the starred default in the help.
        /// </summary>
        private EncodingTypeEx encoding;
        /// <summary>
        /// Optional. When it is empty, Run names the script after loadfile.
        /// </summary>
        private String itemName;
        /// <summary>
        /// Path of the file whose text becomes the script body. It is required, must not be empty
        /// and must exist.
        /// </summary>
        private String loadFile;
        private String packageFile;
        /// <summary>
        /// Path of the parent item inside the package. It is empty by default, which the help
        /// describes as adding the script directly to the package.
        /// </summary>
        private String parentRelativePath;
        /// <summary>
        /// Property assignments from /set, keyed case-insensitively under the current culture. It
        /// is null when no /set argument is given.
        /// </summary>
        private Dictionary<String, String> setProperties;

        protected AddScriptCommandLineAction()
        {
        }

        public static Int32 Run(CommandLineParser cl)
        {
            var action = new AddScriptCommandLineAction();

            // Run is reached only when validation returned 0. Help and bad arguments both return 1
            // without the package being opened.
            Int32 result = action.ProcessCmdLine(cl);
            if (result == 0)
                result = action.Run();

            return result;
        }

        /// <summary>
        /// Checks the arguments in a fixed order and reports only the first failure. Returns 1
        /// after help or any error, and 0 when every check passed.
        /// </summary>
        protected Int32 ProcessCmdLine(CommandLineParser cl)
        {
            var displayHelp = false;
            var displayProperties = false;
            var invalidArgs = false;

            // Giving no arguments is treated like an explicit help request, and the property list
            // is printed with the help in both cases.
            if (cl.Parameters.Count == 0 || cl.Parameters.ContainsKey("h") || cl.Parameters.ContainsKey("help") || cl.Parameters.ContainsKey("?"))
            {
                displayHelp = true;
                displayProperties = true;
            }
            else
            {
                // Both the short and long name of each option are accepted. Any other name
                // returned by VerifyArguments is echoed back in the message.
                var validArgNames = new String[] { "p", "packagefile", "n", "itemname", "l", "loadfile", "e", "encoding", "r", "parentpath", "s", "set" };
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
                else if (!cl.Parameters.ContainsKey("loadfile") && !cl.Parameters.ContainsKey("l"))
                {
                    Program.WriteLine("The \"loadfile\" command-line argument was not specified");
                    invalidArgs = true;
                }
                else
                {
                    packageFile = cl.GetString("packagefile", "p", String.Empty);
                    loadFile = cl.GetString("loadfile", "l", String.Empty);
                    // The /e value is parsed into the encoding enumeration, falling back to
                    // UTF8NoPreamble when /e is not given.
                    encoding = cl.GetEnum<EncodingTypeEx>("encoding", "e", EncodingTypeEx.UTF8NoPreamble);
                    itemName = cl.GetString("itemname", "n", String.Empty);
                    parentRelativePath = cl.GetString("parentpath", "r", String.Empty);
                    var duplicatePropertyNames = false;

                    // A repeated /set name sets the flag and the later value overwrites the
                    // earlier one. For example, /s:"Name=A" with /s:"NAME=B" is a duplicate
                    // because the comparer ignores case, and it is reported below only if the file
                    // checks pass.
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

                    // Appends .cpa when the extension is missing, so build\mypkg becomes
                    // build\mypkg.cpa. This happens before the existence check, so that check
                    // looks for the extended name.
                    if (packageFile.Length != 0 && !String.Equals(System.IO.Path.GetExtension(packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        packageFile = packageFile.Trim() + ".cpa";

                    // The package file is checked first and then loadfile; a duplicate /set name
                    // is reported only when both files exist.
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
                    else if (loadFile.Length == 0)
                    {
                        Program.WriteLine("The \"loadfile\" command-line argument was empty");
                        invalidArgs = true;
                    }
                    else if (!System.IO.File.Exists(loadFile))
                    {
                        Program.WriteLine("The file specified in the \"loadfile\" command-line argument could not be found");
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
            // returns 1, so no work is done.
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
                Program.WriteLine("cpabuild.exe /AddScript", true);
                Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
                Program.WriteLine("             /{l | loadfile}:\"Full Path to SQL file (in quotes)\"", true);
                Program.WriteLine("            [/{e | encoding}:{ ASCII | UTF8NoPreamble* | UTF8WithPreamble |", true);
                Program.WriteLine("                               UnicodeLittleEndian | UnicodeBigEndian }]", true);
                Program.WriteLine("            [/{n | itemname}:\"Name of Script as it will appear in the Package (in quotes)\"]", true);
                Program.WriteLine("            [/{r | parentpath}:\"Relative path to parent Package item (in quotes)\"]", true);
                Program.WriteLine("            [/{s | set}:\"Property Name=Value (in quotes)\"]", true);
                Program.WriteLine("            [/{v | verbose}]", true);
                Program.WriteLine(true);
                Program.WriteLine("Notes:", true);
                Program.WriteLine("1. To add a Script to the Package, use '/parentpath:\"\"' or do not specify the 'parentpath' parameter.", true);
                Program.WriteLine(true);

                if (displayProperties)
                {
                    Program.WriteLine(true);
                    Program.WriteLine("Valid property names for \"set\" parameter:", true);
                    Program.WriteLine(true);
                    Program.WriteLine("Script", true, System.ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    // Lists the properties of the script type, which is the type Run resolves /set
                    // names against.
                    PropertyHelper.WriteProperties(typeof(PackableSqlScript));
                    Program.WriteLine(true);
                }

                return 1;
            }

            if (!invalidArgs)
                return 0;

            return 1;
        }

        /// <summary>
        /// Runs the stages in order, each with its own code: -1 open, -2 parent, -3 build, -4
        /// unknown property, -5 read-only property, -6 conversion, -7 assignment, -8 add and -9
        /// save. Save is called only in the last stage.
        /// </summary>
        protected Int32 Run()
        {
            Program.Write("Loading Package...");
            Package package = null;
            PackBase parentFolder;
            PackableSqlScript script;

            try
            {
                // The store is registered with a local manager before Load is called. The manager
                // is not referenced again in this method.
                var store = new PackageFileStore() { FileName = packageFile };
                var manager = new PackageStoreManager();
                manager.Stores.Add(store);
                store.Load();
                // Clears the descendants-modified flag right after loading, so the loaded tree
                // starts out unmodified.
                store.StoredObjectBase.DescendantsModified = false;

                // Only the first top-level item is used, and it must be a Package. An empty store
                // or any other item type returns -1.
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
                // A missing item, an item that is not a PackBase, and an exception during lookup
                // all return -2.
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

            Program.Write("Building Script...");
            try
            {
                script = new PackableSqlScript();

                // Falls back to the load file's name without its extension. For example, with no
                // itemname, sql\CreateTables.sql gives the name CreateTables.
                var name = itemName;
                if (String.IsNullOrEmpty(name))
                    name = System.IO.Path.GetFileNameWithoutExtension(loadFile);

                // The name is made unique against the intended parent before the script is
                // attached, so it may differ from the requested name.
                script.Name = script.GetUniqueName(parentFolder, name);

                // Reads the whole file with the encoding chosen by /e. A read failure here falls
                // to the outer catch and returns -3, even though the file existed during
                // validation.
                script.TextNotModified2 = EncodedFile.ReadText(loadFile, EncodingEx.GetEncoding(encoding));

                // TranslateAlias maps the user's key first, and IgnoreCase lets a key match a
                // property declared with different casing. Messages still show the key as typed.
                var propertyLookupFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;

                // The returns -4 to -7 leave from inside this try, so the outer catch and its -3
                // cover only other exceptions, such as those from naming or reading the file.
                if (setProperties != null && setProperties.Count != 0)
                {
                    Type scriptType = typeof(PackableSqlScript);

                    // The first failing property stops the run. The partly configured script is
                    // then never added or saved.
                    foreach (KeyValuePair<String, String> setProperty in setProperties)
                    {
                        String propertyName = PropertyHelper.TranslateAlias(setProperty.Key);

                        PropertyInfo propertyInfo = scriptType.GetProperty(propertyName, propertyLookupFlags);
                        if (null == propertyInfo)
                        {
                            Program.WriteLine("error");
                            Program.WriteLine(String.Format("Unable to find property \"{0}\" for the script being added", setProperty.Key));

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
                            // Conversion failures return -6 and setter failures return -7, so a
                            // badly formatted value can be told apart from a value the setter
                            // refuses.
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
                            propertyInfo.SetValue(script, propertyValue, null);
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
                Program.WriteLine(String.Format("Unable to build script: {0}", exception.Message));

                return -3;
            }

            Program.Write("Adding Script...");
            try
            {
                // The script joins the parent's items before saving. A failure here returns -8 and
                // nothing is saved.
                parentFolder.Items.Add(script);

                Program.WriteLine("done");
            }
            catch (Exception exception)
            {
                Program.WriteLine("error");
                Program.WriteLine(String.Format("Unable to add the script to the package: {0}", exception.Message));

                return -8;
            }

            Program.Write("Saving Package...");
            try
            {
                // Save is called on the new script rather than on the store or the package loaded
                // above.
                script.Save();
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
