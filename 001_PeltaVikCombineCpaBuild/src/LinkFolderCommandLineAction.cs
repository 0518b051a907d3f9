/*
 * Adds the .sql files found in a directory on disk to a package file as script items, optionally
 * descending into subdirectories, then saves the package. The static Run builds an instance and
 * calls ProcessCmdLine. ProcessCmdLine parses and checks the arguments, makes both paths absolute,
 * and collects optional property assignments into setProperties. The instance Run loads the
 * package, rejects wrapped packages and directories outside the package folder, and calls
 * LinkFolder. LinkFolder walks the directory in sorted order, handing each file to LinkFile and
 * LinkFiles and recursing into subfolders, and it stops at the first non-zero result. The package
 * is saved only when every link step returned 0.
 */
namespace PeltaVik.Combine.CpaBuild
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using PeltaVik.IO;
    using PeltaVik.Packages;
    using PeltaVik.Stores;

    /// <summary>
    ///     Handles the /linkfolder command line action.
    /// </summary>
    public class LinkFolderCommandLineAction
    {
        /// <summary>
        /// When set, a script name that already exists in the destination folder aborts the run.
        /// When clear, such files are silently skipped.
        /// </summary>
        private bool cancelIfFileExists;
        /// <summary>
        /// When set, LinkFolder also descends into subdirectories. Otherwise only the .sql files
        /// directly in the link path are linked.
        /// </summary>
        private bool recursive;
        /// <summary>
        /// Directory on disk to link, made absolute and canonical during argument processing.
        /// </summary>
        private string linkPath;
        /// <summary>
        /// Package file path, given a ".cpa" suffix if missing and then made absolute and
        /// canonical.
        /// </summary>
        private string packageFile;
        /// <summary>
        /// Property name to value pairs from the s/set arguments, with keys compared ignoring case.
        /// It stays null when no set argument is given, and LinkFiles checks for that.
        /// </summary>
        private Dictionary<string, string> setProperties;

        /// <summary>
        ///     Prevents a default instance of the LinkFolderCommandLineAction class from being created.
        /// </summary>
        protected LinkFolderCommandLineAction()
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
            LinkFolderCommandLineAction action = new LinkFolderCommandLineAction();
            int resultValue = action.ProcessCmdLine(cl);
            if (0 == resultValue)
            {
                resultValue = action.Run();
            }

            return resultValue;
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
            bool showPropertyUsage = false;
            bool hasErrors = false;

            // No arguments, or a help switch, prints both the argument usage and the list of
            // script properties accepted by set.
            if (0 == cl.Parameters.Count
                || cl.Parameters.ContainsKey("h")
                || cl.Parameters.ContainsKey("help")
                || cl.Parameters.ContainsKey("?"))
            {
                showUsage = true;
                showPropertyUsage = true;
            }
            else
            {
                string[] validArgs = { "p", "packagefile", "l", "linkpath", "s", "set", "c", "canceliffileexists", "r", "recursive" };
                // A non-null result names the first argument not in validArgs.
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
                else if (!cl.Parameters.ContainsKey("linkpath") && !cl.Parameters.ContainsKey("l"))
                {
                    Program.WriteLine("The \"linkpath\" command-line argument was not specified");
                    hasErrors = true;
                }
                else
                {
                    this.packageFile = cl.GetString("packagefile", "p", string.Empty);
                    this.linkPath = cl.GetString("linkpath", "l", string.Empty);
                    this.cancelIfFileExists = cl.GetBoolean("canceliffileexists", "c", true, false);
                    this.recursive = cl.GetBoolean("recursive", "r", true, false);

                    bool hasDuplicateProperty = false;
                    // Each set argument is read by index as a key/value pair. Keys are compared
                    // ignoring case, so "Name=a" and "name=b" count as a duplicate. The later
                    // value overwrites the earlier one, but validation then fails with the
                    // duplicate message.
                    int propertyCount = cl.GetCount("s", "set");
                    if (propertyCount != 0)
                    {
                        this.setProperties = new Dictionary<string, string>(propertyCount, StringComparer.CurrentCultureIgnoreCase);
                        for (int i = 0; i < propertyCount; i++)
                        {
                            KeyValuePair<string, string> pair = cl.GetKeyValuePair("s", "set", i);
                            if (this.setProperties.ContainsKey(pair.Key))
                            {
                                hasDuplicateProperty = true;
                            }

                            this.setProperties[pair.Key] = pair.Value;
                        }
                    }

                    if (this.packageFile.Length != 0)
                    {
                        // The comparison ignores case. "pkg" becomes "pkg.cpa", while "pkg.CPA" is
                        // left as it is.
                        if (!string.Equals(Path.GetExtension(this.packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
                        {
                            this.packageFile = this.packageFile.Trim() + ".cpa";
                        }

                        try
                        {
                            // A relative path is resolved against the current directory, so
                            // "out\pkg.cpa" run from "C:\work" becomes "C:\work\out\pkg.cpa"
                            // before canonicalization.
                            if (!Path.IsPathRooted(this.packageFile))
                            {
                                this.packageFile = Path.Combine(System.Environment.CurrentDirectory, this.packageFile);
                            }

                            // If combining or canonicalizing throws, the path keeps whatever value
                            // it had reached, and the existence check below still decides whether
                            // it is usable.
                            this.packageFile = PathEx.CanonicalizePath(this.packageFile);
                        }
                        catch (Exception)
                        {
                            // leave it alone
                        }
                    }

                    if (this.linkPath.Length != 0)
                    {
                        try
                        {
                            // The link path is made absolute the same way, so it can later be
                            // compared with the package folder.
                            if (!Path.IsPathRooted(this.linkPath))
                            {
                                this.linkPath = Path.Combine(System.Environment.CurrentDirectory, this.linkPath);
                            }

                            this.linkPath = PathEx.CanonicalizePath(this.linkPath);
                        }
                        catch (Exception)
                        {
                            // leave it alone
                        }
                    }

                    // The checks stop at the first failure, so a duplicate set key is reported
                    // only when both paths are valid.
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
                    else if (0 == this.linkPath.Length)
                    {
                        Program.WriteLine("The \"linkpath\" command-line argument was empty");
                        hasErrors = true;
                    }
                    else if (!Directory.Exists(this.linkPath))
                    {
                        Program.WriteLine("The folder specified in the \"linkpath\" command-line argument could not be found");
                        hasErrors = true;
                    }
                    else if (hasDuplicateProperty)
                    {
                        Program.WriteLine("The \"set\" command-line arguments have duplicate property names defined.");
                        hasErrors = true;
                    }
                }
            }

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
                Program.WriteLine(@"cpabuild.exe /LinkFolder", true);
                Program.WriteLine(@"             /{p | packagefile}:""Full Path to Package file (in quotes)""", true);
                Program.WriteLine(@"             /{l | linkpath}:""Full Path to folder to link (in quotes)""", true);
                Program.WriteLine(@"            [/{c | canceliffileexists}", true);
                Program.WriteLine(@"            [/{r | recursive}", true);
                Program.WriteLine(@"            [/{s | set}:""Property Name=Value (in quotes)""]", true);
                Program.WriteLine(@"            [/{v | verbose}]", true);
                Program.WriteLine(true);
                Program.WriteLine(@"Notes:", true);
                Program.WriteLine(@"1. The 'set' parameter only sets properties on the Scripts that are linked and does not set properties on Folders.", true);
                Program.WriteLine(true);

                // This is true only when usage came from an empty argument list or a help switch.
                // It then lists the writable properties of the script type via PropertyHelper.
                if (showPropertyUsage)
                {
                    Program.WriteLine(true);
                    Program.WriteLine(@"Valid property names for ""set"" parameter:", true);
                    Program.WriteLine(true);
                    Program.WriteLine("Script", true, ConsoleColor.DarkGreen);
                    Program.WriteLine("-------", true);
                    PropertyHelper.WriteProperties(typeof(PackableSqlScript));
                    Program.WriteLine(true);
                }

                // Usage output always returns 1, so a help request is not reported as success.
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
                // Clears the modified flag after Load, so the package is unmodified before linking
                // starts.
                pfs.StoredObjectBase.DescendantsModified = false;

                // The package must be the first stored item. Otherwise package remains null and -1
                // is returned.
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
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to open the package: {0}", e.Message));
                return -1;
            }

            // Linking to a wrapped package is refused with -2 before any change is made.
            if (package.Wrapped)
            {
                Program.WriteLine("Linking to wrapped packages is not supported");
                return -2;
            }

            Program.Write("Linking Folder...");

            try
            {
                int result;
                
                // The directory is checked again here. If it has disappeared since validation, the
                // ArgumentException below is reported as -3.
                if (Directory.Exists(this.linkPath))
                {
                    string[] subDirParts = null;
                    // The link path must lie under the package's folder. Otherwise the
                    // InvalidOperationException becomes -3 and nothing is linked.
                    if (!PathEx.GetSubDirectoryRelativeParts(package.FolderName, this.linkPath, ref subDirParts))
                    {
                        throw new InvalidOperationException("File(s) are not located under the Package's folder");
                    }

                    result = this.LinkFolder(package, this.linkPath);
                }
                else
                {
                    throw new ArgumentException("Folder not found at link path");
                }

                // LinkFolder's codes -4 to -7 come from property setting, which has already
                // printed its own error. They are returned as is, and the package is not saved, so
                // the file on disk is unchanged.
                if (0 != result)
                {
                    return result;
                }

                Program.WriteLine("done");
            }
            catch (Exception e)
            {
                // Exceptions thrown anywhere inside LinkFolder, such as a name clash with /c or a
                // non-folder item in the path, end up here as -3, and the package is not saved.
                Program.WriteLine("error");
                Program.WriteLine(string.Format("Unable to link folder to the package: {0}", e.Message));
                return -3;
            }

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
                // A save failure gets its own code, -8, after the property codes -4 to -7.
                return -8;
            }

            return 0;
        }

        /// <summary>
        ///     Links a single file to the package.
        /// </summary>
        /// <param name="package">
        ///     The package to link the file to. This value can be null.
        /// </param>
        /// <param name="file">
        ///     The file to link.
        /// </param>
        /// <returns>
        ///     A return value.
        /// </returns>
        private int LinkFile(Package package, string file)
        {
            // The extension check ignores case, so "a.SQL" passes. A rejected file throws, and Run
            // reports the exception as -3.
            if (!string.Equals(Path.GetExtension(file), ".sql", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("File does not have .sql extension");
            }

            // A single file is wrapped in a new list, so LinkFiles may sort it and remove it
            // without affecting the caller.
            return this.LinkFiles(package, new List<string>() { file });
        }

        /// <summary>
        ///     Links a list of files to the package.
        /// </summary>
        /// <param name="package">
        ///     The package to link the file to.
        /// </param>
        /// <param name="files">
        ///     The list of files to link.
        /// </param>
        /// <returns>
        ///     A return value.
        /// </returns>
        private int LinkFiles(Package package, List<string> files)
        {
            // A null or wrapped package makes this a no-op that reports success. Run has already
            // rejected wrapped packages before getting here.
            if (null == package || package.Wrapped)
            {
                return 0;
            }

            // An empty or null list returns 0 without creating any folder in the package or on
            // disk.
            if (files == null || files.Count == 0)
            {
                return 0;
            }

            // The list is sorted ignoring case, and the destination folder is taken from the
            // directory of the first entry after sorting. Every file in the list is added to that
            // one folder.
            files.Sort(StringComparer.CurrentCultureIgnoreCase);

            // Create the folder in the package
            string folder = Path.GetDirectoryName(files[0]);
            // The walk starts at the package itself and moves one folder down for each non-empty
            // path part, creating missing package folders on the way.
            PackableFolder destination = package;
            string[] relParts = null;

            // A false result means the file's directory is not under the package folder, which is
            // reported by the throw below.
            if (PathEx.GetSubDirectoryRelativeParts(package.FolderName, folder, ref relParts))
            {
                if (relParts != null)
                {
                    foreach (string relPart in relParts)
                    {
                        // Empty parts are skipped, so they never create nameless folders.
                        if (!string.IsNullOrEmpty(relPart))
                        {
                            ObjectBase childItem = destination.GetItem(relPart);
                            PackableFolder childFolder = childItem as PackableFolder;
                            // An existing item with this name that is not a folder blocks the
                            // walk. The message shows its relative path when that is non-empty,
                            // otherwise its Path.
                            if (null != childItem && null == childFolder)
                            {
                                // this path already exists, and it's not a folder
                                string childPath = childItem.Path;
                                if (childItem is PackBase)
                                {
                                    PackBase childPackBase = childItem as PackBase;
                                    string relPath = childPackBase.RelativePath;
                                    if (relPath.Length > 0)
                                    {
                                        childPath = relPath;
                                    }
                                }

                                string err = string.Format("Cannot create the folder '{0}' because a non-folder item by that name already exists. The given file/folder cannot be linked.", childPath);

                                throw new InvalidOperationException(err);
                            }

                            // A missing folder is created under the current destination, so a
                            // chain of missing folders is built level by level.
                            if (null == childFolder)
                            {
                                childFolder = new PackableFolder();
                                childFolder.Name = relPart;
                                destination.Items.Add(childFolder);
                            }

                            destination = childFolder;
                        }
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("File(s) are not located under the Package's folder");
            }

            // The directory for the final package folder is created on disk if absent, and it is
            // done before any script is added.
            string destinationPath = destination.FolderName;
            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            // Remove the files that already exist in the folder
            for (int i = files.Count - 1; i >= 0; i--)
            {
                // Existing items are matched by file name without extension, since that is the
                // name a script item receives. For "C:\pkg\s\a.sql" the lookup is "a".
                string scriptName = Path.GetFileNameWithoutExtension(files[i]);
                ObjectBase childObject = destination.GetItem(scriptName);
                if (null != childObject)
                {
                    // With /c set, the first existing name aborts with an exception that Run
                    // reports as -3. Items already added by earlier calls are not saved.
                    if (this.cancelIfFileExists)
                    {
                        string childPath = childObject.Path;
                        if (childObject is PackBase)
                        {
                            PackBase childPackBase = childObject as PackBase;
                            string relPath = childPackBase.RelativePath;
                            if (relPath.Length > 0)
                            {
                                childPath = relPath;
                            }
                        }

                        string err = string.Format("The file '{0}' is already contained in the Package.", childPath);

                        throw new InvalidOperationException(err);
                    }
                    else
                    {
                        // Without /c the file is dropped from the list. Iterating from the end
                        // keeps RemoveAt from shifting entries not yet visited.
                        files.RemoveAt(i);
                    }
                }
            }

            // now add the files
            foreach (string f in files)
            {
                // Empty entries are skipped rather than creating a script with an empty name.
                if (!string.IsNullOrEmpty(f))
                {
                    // Create a destination script
                    string scriptName = Path.GetFileNameWithoutExtension(f);
                    PackableSqlScript destinationScript = new PackableSqlScript();
                    // GetUniqueName is asked for a name based on the file name within the
                    // destination folder, so the new item's name may differ from the file name.
                    destinationScript.Name = destinationScript.GetUniqueName(destination, scriptName, false);
                    // The script is added to the folder before its properties are set. If a set
                    // fails and returns early, the script stays in the in-memory package, but Run
                    // does not save it.
                    destination.Items.Add(destinationScript);

                    BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;

                    // Properties are applied to each new script only. Folders created above never
                    // receive them.
                    if (null != this.setProperties && this.setProperties.Count > 0)
                    {
                        Type destinationType = destinationScript.GetType();

                        foreach (KeyValuePair<string, string> pair in setProperties)
                        {
                            // The user's key goes through PropertyHelper's alias translation
                            // before lookup. Error messages still show the key as the user typed
                            // it.
                            string propName = PropertyHelper.TranslateAlias(pair.Key);

                            // find the property
                            System.Reflection.PropertyInfo prop = destinationType.GetProperty(propName, flags | BindingFlags.IgnoreCase);
                            // The lookup covers public instance properties and ignores case. An
                            // unknown name returns -4, and later files are not linked.
                            if (null == prop)
                            {
                                Program.WriteLine("error");
                                Program.WriteLine(string.Format("Unable to find property \"{0}\" for the script being linked", pair.Key));
                                return -4;
                            }

                            // A property without a setter returns -5, so values are only written
                            // to settable properties.
                            if (!prop.CanWrite)
                            {
                                Program.WriteLine("error");
                                Program.WriteLine(string.Format("Unable to set property \"{0}\" because it is read-only", pair.Key));
                                return -5;
                            }

                            Type destPropertyType = prop.PropertyType;

                            object value;
                            try
                            {
                                // The text value is converted to the property's type, and any
                                // conversion exception is reported as -6.
                                value = PropertyHelper.ConvertValue(destPropertyType, pair.Value);
                            }
                            catch (Exception e)
                            {
                                Program.WriteLine("error");
                                Program.WriteLine(string.Format("Unable to convert property value for \"{0}\" to required data type: {1}", pair.Key, e.Message));
                                return -6;
                            }

                            try
                            {
                                // An exception thrown by the property's setter is reported as -7,
                                // and linking stops at that script.
                                prop.SetValue(destinationScript, value, null);
                            }
                            catch (Exception e)
                            {
                                Program.WriteLine("error");
                                Program.WriteLine(string.Format("Unable to set property \"{0}\": {1}", pair.Key, e.Message));
                                return -7;
                            }
                        }
                    }
                }
            }

            // Success covers the case where every file was skipped as already present.
            return 0;
        }

        /// <summary>
        ///     Links the script files of a folder to the package.
        /// </summary>
        /// <param name="package">
        ///     The package to link the file to.
        /// </param>
        /// <param name="folder">
        ///     The folder to link.
        /// </param>
        /// <returns>
        ///     A return value.
        /// </returns>
        private int LinkFolder(Package package, string folder)
        {
            // Holds files and, when recursing, subdirectories together, so they can be processed
            // in one sorted pass.
            List<string> items = new List<string>();
            // Records whether each entry is a file (true) or a directory (false), using the same
            // case-insensitive comparer as the sort below.
            Dictionary<string, bool> isFileMap = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);

            // Only files matching "*.sql" directly in this directory are collected here. Deeper
            // files are reached by the recursive calls.
            string[] files = System.IO.Directory.GetFiles(folder, "*.sql");

            items.AddRange(files);
            foreach (string file in files)
            {
                isFileMap[file] = true;
            }

            // Subdirectories are added only with /r. Otherwise nested folders are ignored.
            if (this.recursive)
            {
                string[] directories = System.IO.Directory.GetDirectories(folder);

                items.AddRange(directories);
                foreach (string dir in directories)
                {
                    isFileMap[dir] = false;
                }
            }

            // Files and directories are interleaved in one case-insensitive order. For "b.sql",
            // "lib" and "a.sql", the order is "a.sql", "b.sql", "lib".
            items.Sort(StringComparer.CurrentCultureIgnoreCase);

            // Select is lazy and FirstOrDefault stops at the first non-zero code, so entries after
            // a failure are never linked. With every entry returning 0, or with no entries, the
            // default 0 is returned, and an empty directory adds nothing to the package.
            return items.Select(item => (isFileMap[item] ? this.LinkFile(package, item) : this.LinkFolder(package, item))).FirstOrDefault((retVal) => retVal != 0);
        }
    }
}
