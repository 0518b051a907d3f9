/*
 * Links one existing .sql file into an unwrapped package file as a new script entry, then saves
 * the package. The static Run first lets ProcessCmdLine validate the arguments and fill the three
 * fields, and calls the instance Run only when that returned 0. The instance Run loads the package
 * and passes it with the link path to LinkFile. LinkFile funnels into LinkFiles, which finds or
 * creates the folder chain, adds the script and applies the /set values; Run then saves. Negative
 * codes from the instance Run tell which phase failed, and 1 means usage text or argument errors.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Text;
using PeltaVik;
using PeltaVik.Collections.Generic;
using PeltaVik.Containers;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.Stores;

#endregion

namespace PeltaVik.Combine.CpaBuild
{
	public class LinkScriptCommandLineAction 
	{
		/// <summary>
		/// Absolute path of the .sql file to link once ProcessCmdLine succeeds; empty until then.
		/// </summary>
		string linkPath = "";
		/// <summary>
		/// Absolute path of the package, always ending in .cpa once ProcessCmdLine has processed a
		/// non-empty value.
		/// </summary>
		string packageFile = "";
		/// <summary>
		/// Property values from /set, keyed case-insensitively; stays null when no /set argument is
		/// given, which LinkFiles treats as nothing to apply.
		/// </summary>
		Dictionary<string, string> setProperties = null;

		/// <summary>
		/// Protected so instances are only made through the static Run, which ensures
		/// ProcessCmdLine has filled the fields first.
		/// </summary>
		protected LinkScriptCommandLineAction()
			: base()
		{
		}

		public static int Run(CommandLineParser cl)
		{
			LinkScriptCommandLineAction dp = new LinkScriptCommandLineAction();
			int retVal = dp.ProcessCmdLine(cl);

			// A nonzero result (1 for help or bad arguments) skips the work entirely, so nothing
			// is loaded or saved.
			if (retVal == 0)
				retVal = dp.Run();

			return retVal;
		}

		#region Action Methods

		/// <summary>
		/// Returns 0 only when both paths resolve to existing files and no /set name repeats;
		/// otherwise it prints the reason and returns 1. The checks run in a fixed order, so only
		/// the first problem found is reported.
		/// </summary>
		protected int ProcessCmdLine(CommandLineParser cl)
		{
			bool showHelp = false;
			bool showPropertyList = false;
			bool showInvalid = false;

			// With no arguments at all, or with any help switch, the usage text and the settable
			// property list are shown instead of validating.
			if (cl.Parameters.Count == 0 || cl.Parameters.ContainsKey("h") || cl.Parameters.ContainsKey("help") || cl.Parameters.ContainsKey("?"))
			{
				showHelp = true;
				showPropertyList = true;
			}
			else
			{
				// Long and short spellings of each switch are accepted; any other key makes
				// VerifyArguments report it as invalid.
				string[] validArgs = new string[] { "p", "packagefile", "l", "linkpath", "s", "set" };

				string invalidArg = cl.VerifyArguments(validArgs);
				if (invalidArg != null)
				{
					showInvalid = true;
					Program.WriteLine(string.Format("Invalid argument \"{0}\", please use /help to see valid arguments", invalidArg), true);
				}
				else if (!cl.Parameters.ContainsKey("packagefile") && !cl.Parameters.ContainsKey("p"))
				{
					Program.WriteLine("The \"packagefile\" command-line argument was not specified");
					showInvalid = true;
				}
				else if (!cl.Parameters.ContainsKey("linkpath") && !cl.Parameters.ContainsKey("l"))
				{
					Program.WriteLine("The \"linkpath\" command-line argument was not specified");
					showInvalid = true;
				}
				else
				{
					packageFile = cl.GetString("packagefile", "p", string.Empty);
					linkPath = cl.GetString("linkpath", "l", string.Empty);

					bool duplicateSet = false;
					int setCount = cl.GetCount("s", "set");
					if (setCount > 0)
					{
						// Case-insensitive keys make "/set:Foo=1 /set:foo=2" a duplicate; the
						// later value overwrites the earlier one, but the duplicate flag later
						// rejects the whole command anyway.
						setProperties = new Dictionary<string, string>(setCount, StringComparer.CurrentCultureIgnoreCase);
						for (int i = 0; i < setCount; i++)
						{
							KeyValuePair<string, string> pair = cl.GetKeyValuePair("s", "set", i);
							if (setProperties.ContainsKey(pair.Key))
								duplicateSet = true;
							setProperties[pair.Key] = pair.Value;
						}
					}

					if (packageFile.Length > 0)
					{
						// Any other extension gets ".cpa" appended rather than replaced: "build"
						// becomes "build.cpa" and "build.txt" becomes "build.txt.cpa".
						if (!string.Equals(Path.GetExtension(packageFile), ".cpa", StringComparison.OrdinalIgnoreCase))
							packageFile = packageFile.Trim() + ".cpa";

						try
						{
							// Relative paths are resolved against the current directory, so
							// "pkg\a.cpa" run from C:\work becomes C:\work\pkg\a.cpa. If resolving
							// throws, the value reached so far is kept and the File.Exists check
							// below reports it.
							if (!Path.IsPathRooted(packageFile))
								packageFile = Path.Combine(System.Environment.CurrentDirectory, packageFile);
							packageFile = PathEx.CanonicalizePath(packageFile);
						}
						catch (Exception)
						{
						}
					}

					// Resolved the same way as the package path, but no extension is forced here;
					// the .sql extension is enforced later by LinkFile.
					if (linkPath.Length > 0)
					{
						try
						{
							if (!Path.IsPathRooted(linkPath))
								linkPath = Path.Combine(System.Environment.CurrentDirectory, linkPath);
							linkPath = PathEx.CanonicalizePath(linkPath);
						}
						catch (Exception)
						{
						}
					}

					if (packageFile.Length == 0)
					{
						Program.WriteLine("The \"packagefile\" command-line argument was empty");
						showInvalid = true;
					}
					else if (!File.Exists(packageFile))
					{
						Program.WriteLine("The file specified in the \"packagefile\" command-line argument could not be found");
						showInvalid = true;
					}
					else if (linkPath.Length == 0)
					{
						Program.WriteLine("The \"linkpath\" command-line argument was empty");
						showInvalid = true;
					}
					else if (!File.Exists(linkPath))
					{
						Program.WriteLine("The file specified in the \"linkpath\" command-line argument could not be found");
						showInvalid = true;
					}
					else if (duplicateSet)
					{
						// Duplicate /set names are checked last, so a missing or empty path is
						// reported before them.
						Program.WriteLine("The \"set\" command-line arguments have duplicate property names defined.");
						showInvalid = true;
					}
				}
			}

			// Help output is forced visible regardless of verbosity and always yields 1, so the
			// action never runs after help.
			if (showHelp)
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

				Program.WriteLine("cpabuild.exe /LinkScript", true);
				Program.WriteLine("             /{p | packagefile}:\"Full Path to Package file (in quotes)\"", true);
				Program.WriteLine("             /{l | linkpath}:\"Full Path to file to link (in quotes)\"", true);
				Program.WriteLine("            [/{s | set}:\"Property Name=Value (in quotes)\"]", true);
				Program.WriteLine("            [/{v | verbose}]", true);
				Program.WriteLine(true);

				if (showPropertyList)
				{
					Program.WriteLine(true);

					Program.WriteLine("Valid property names for \"set\" parameter:", true);
					Program.WriteLine(true);

					Program.WriteLine("Script", true, ConsoleColor.DarkGreen);
					Program.WriteLine("-------", true);
					// The listing covers script properties only, because this action only creates
					// scripts.
					PropertyHelper.WriteProperties(typeof(PackableSqlScript));

					Program.WriteLine(true);
				}

				return 1;
			}

			if (showInvalid)
				return 1;
			else
				return 0;
		}

		/// <summary>
		/// Exit codes: -1 package could not be opened, -2 package is wrapped, -3 linking threw, -4
		/// to -7 a /set value failed inside LinkFiles, -8 save failed, 0 success. Every failure
		/// before saving returns early, so the package file on disk is left unchanged.
		/// </summary>
		protected int Run()
		{
			Program.Write("Loading Package...");
			Package package = null;
			try
			{
				PackageFileStore store = new PackageFileStore();
				store.FileName = packageFile;
				// The store is registered with a manager before Load. The package is the first
				// loaded item, and an item that is not a Package counts as a failure to open.
				PackageStoreManager manager = new PackageStoreManager();
				manager.Stores.Add(store);
				store.Load();
				// Cleared right after loading so that only the changes made by the linking below
				// count as modifications.
				store.StoredObjectBase.DescendantsModified = false;
				if (store.StoredObjectBase.Items.Count > 0)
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
			catch (Exception e)
			{
				Program.WriteLine("error");
				Program.WriteLine(string.Format("Unable to open the package: {0}", e.Message));
				return -1;
			}

			if (package.Wrapped)
			{
				Program.WriteLine("Linking to wrapped packages is not supported");
				return -2;
			}

			Program.Write("Linking Script...");
			try
			{
				int returnValue = 0;

				// The file is checked again at run time; if it vanished since validation, the
				// thrown ArgumentException is reported through the -3 path.
				if (File.Exists(linkPath))
					returnValue = LinkFile(package, linkPath);
				else
					throw new ArgumentException("File not found at link path");

				// Codes -4 to -7 come back from LinkFiles after it has already printed "error" and
				// the reason, so they are passed through without further output.
				if (returnValue != 0)
					return returnValue;
				Program.WriteLine("done");
			}
			catch (Exception e)
			{
				Program.WriteLine("error");
				Program.WriteLine(string.Format("Unable to link script to the package: {0}", e.Message));
				return -3;
			}

			Program.Write("Saving Package...");
			try
			{
				((PackBase) package).Save();
				Program.WriteLine("done");
			}
			catch (Exception e)
			{
				Program.WriteLine("error");
				Program.WriteLine(string.Format("Unable to save the package: {0}", e.Message));
				return -8;
			}

			return 0;
		}

		/// <summary>
		/// Only a .sql extension, in any case, is accepted; otherwise InvalidOperationException is
		/// thrown, which Run reports as -3. The single file is wrapped in a list so that the
		/// general LinkFiles path handles it.
		/// </summary>
		int LinkFile(Package package, string file)
		{
			if (!string.Equals(Path.GetExtension(file), ".sql", StringComparison.OrdinalIgnoreCase))
				throw new InvalidOperationException("File does not have .sql extension");

			return LinkFiles(package, new List<string>( new string[] { file } ));
		}

		#region AddFile Methods

		/// <summary>
		/// Places every file in the package folder matching the first file's directory, creating
		/// missing package folders along the way. Throws when that directory lies outside the
		/// package folder, when a folder name collides with a non-folder item, or when a file's
		/// name is already used. Returns -4 to -7 on /set failures and 0 otherwise, including when
		/// there is nothing to do.
		/// </summary>
		int LinkFiles(Package package, List<string> files)
		{
			if (package == null || package.Wrapped)
				return 0;

			if (files == null || files.Count == 0)
				return 0;

			// Verify that the files are not already in the Package   
			files.Sort(StringComparer.CurrentCultureIgnoreCase);
			// After the case-insensitive sort, files[0] decides the target folder for all files;
			// with the single file from LinkFile this is simply its directory.
			string firstFile = Path.GetDirectoryName(files[0]);

			// Get the correct folder object represented by the file's location
			PackableFolder folder = package;
			string[] folderPathParts = null;
			// A false result means the directory is not under the package's folder; a true result
			// yields the relative parts walked below.
			if (PathEx.GetSubDirectoryRelativeParts(package.FolderName, firstFile, ref folderPathParts))
			{
				if (folderPathParts != null)
				{
					foreach (string folderPathPart in folderPathParts)
					{
						// Empty parts are skipped, so a file directly in the package folder stays
						// at the package root.
						if (!string.IsNullOrEmpty(folderPathPart))
						{
							ObjectBase folderItem = folder.GetItem(folderPathPart);
							PackableFolder folderFolderItem = folderItem as PackableFolder;

							// An existing non-folder item with the folder's name blocks the link;
							// the message uses the item's relative path when it has one, otherwise
							// its Path.
							if (null != folderItem && null == folderFolderItem)
							{
								string itemPath = folderItem.Path;
								PackBase packItem = folderItem as PackBase;
								if (packItem != null)
								{
									string relativePath = packItem.RelativePath;
									if (relativePath.Length > 0)
										itemPath = relativePath;
								}

								throw new InvalidOperationException(string.Format("Cannot create the folder '{0}' because a non-folder item by that name already exists. The given file/folder cannot be linked.", itemPath));
							}

							// Missing folders are created in the package tree and become the
							// current folder, so nested parts are built one level at a time.
							if (null == folderFolderItem)
							{
								folderFolderItem = new PackableFolder();
								folderFolderItem.Name = folderPathPart;
								folder.Items.Add(folderFolderItem);
							}

							folder = folderFolderItem;
						}
					}
				}
			}
			else
				throw new InvalidOperationException("File(s) are not located under the Package's folder");

			// The physical directory is created if it is absent, so the folder node and the disk
			// stay in step.
			string folderName = folder.FolderName;
			if (!Directory.Exists(folderName))
				Directory.CreateDirectory(folderName);

			// All names are checked before any script is added, so a duplicate aborts without
			// adding scripts. Folders created above stay in the in-memory tree, but Run does not
			// save after the exception.
			for (int i = files.Count - 1; i >= 0; i--)
			{
				// Items are matched by file name without extension, so "a.sql" collides with any
				// existing item named "a".
				string itemName = Path.GetFileNameWithoutExtension(files[i]);
				ObjectBase existingItem = folder.GetItem(itemName);
				if (null != existingItem)
				{
					string itemPath = existingItem.Path;
					PackBase existingPackItem = existingItem as PackBase;
					if (existingPackItem != null)
					{
						string relativePath = existingPackItem.RelativePath;
						if (relativePath.Length > 0)
							itemPath = relativePath;
					}

					throw new InvalidOperationException(string.Format("The file '{0}' is already contained in the Package.", itemPath));
				}
			}

			foreach (string file in files)
			{
				if (string.IsNullOrEmpty(file))
					continue;

				string itemName = Path.GetFileNameWithoutExtension(file);

				PackableSqlScript script = new PackableSqlScript();
				// The name comes from GetUniqueName, given the target folder and the file name
				// without extension.
				script.Name = script.GetUniqueName(folder, itemName, false);

				// The script joins the folder before its properties are set; on a /set failure it
				// remains in the in-memory tree, but Run returns without saving.
				folder.Items.Add(script);

				BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;
				// The same /set values are applied to every file being linked.
				if (setProperties != null && setProperties.Count > 0)
				{
					Type setPropertiesType = script.GetType();
					foreach (KeyValuePair<string, string> pair in setProperties)
					{
						// Aliases and display names are mapped to real property names. Restricted
						// names come back empty, match no property, and end in -4.
						string fixedKey = PropertyHelper.TranslateAlias(pair.Key);
						// IgnoreCase lets a lowercase spelling of a property name still match.
						PropertyInfo setPropertyInfo = setPropertiesType.GetProperty(fixedKey, flags);

						if (null == setPropertyInfo)
						{
							Program.WriteLine("error");
							Program.WriteLine(string.Format("Unable to find property \"{0}\" for the script being linked", pair.Key));
							return -4;
						}

						if (!setPropertyInfo.CanWrite)
						{
							Program.WriteLine("error");
							Program.WriteLine(string.Format("Unable to set property \"{0}\" because it is read-only", pair.Key));
							return -5;
						}

						Type pairType = setPropertyInfo.PropertyType;
						object newValue;
						try
						{
							// Conversion failures, such as text that names no enum member, return
							// -6.
							newValue = PropertyHelper.ConvertValue(pairType, pair.Value);
						}
						catch (Exception e)
						{
							Program.WriteLine("error");
							Program.WriteLine(string.Format("Unable to convert property value for \"{0}\" to required data type: {1}", pair.Key, e.Message));
							return -6;
						}

						try
						{
							setPropertyInfo.SetValue(script, newValue, null);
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

			return 0;
		}

		#endregion
		#endregion
	}
}
