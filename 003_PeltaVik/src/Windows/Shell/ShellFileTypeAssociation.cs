using System;
using System.Collections.Generic;
using System.Security;
using Microsoft.Win32;

namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// A shell file type of the current user (HKCU\Software\Classes): its name, text, icon and verbs,
	/// and the file extensions that open with it. Register points each extension at the type and keeps
	/// the type the extension had before, so that Restore can give it back.
	/// </summary>
	public class ShellFileTypeAssociation
	{
		private const string ClassesKeyPath = @"Software\Classes";

		/// <summary>
		/// The value of an extension's key that keeps the type the extension had before Register.
		/// </summary>
		private const string PreviousTypeValueName = "PeltaVik.PreviousType";

		private string name;
		private string text;
		private string defaultFileOperation;
		private string defaultIconPath;
		private readonly List<string> fileExtensions = new List<string>();
		private readonly List<ShellFileTypeOperation> fileOperations = new List<ShellFileTypeOperation>();

		/// <summary>
		/// The type's key name (its ProgID), such as "PeltaVik.Combine.Package".
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The type's description, shown by the shell.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// The Name of the verb run by a double click; empty for none.
		/// </summary>
		public string DefaultFileOperation
		{
			get { return defaultFileOperation; }
			set { defaultFileOperation = value; }
		}

		/// <summary>
		/// The icon of the type's files: a file, optionally followed by ",index".
		/// </summary>
		public string DefaultIconPath
		{
			get { return defaultIconPath; }
			set { defaultIconPath = value; }
		}

		/// <summary>
		/// The extensions, with their dot, that open with this type.
		/// </summary>
		public List<string> FileExtensions
		{
			get { return fileExtensions; }
		}

		/// <summary>
		/// The verbs of the type.
		/// </summary>
		public List<ShellFileTypeOperation> FileOperations
		{
			get { return fileOperations; }
		}

		/// <summary>
		/// Tells whether the current user may write file types (HKCU\Software\Classes).
		/// </summary>
		public static bool CheckUserAccess()
		{
			try
			{
				using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(ClassesKeyPath))
				{
					return classes != null;
				}
			}
			catch (SecurityException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the type with its icon and verbs, and points each of FileExtensions at it.
		/// </summary>
		public void Register()
		{
			using (RegistryKey classes = Registry.CurrentUser.CreateSubKey(ClassesKeyPath))
			{
				using (RegistryKey typeKey = classes.CreateSubKey(name))
				{
					typeKey.SetValue(string.Empty, text ?? string.Empty);

					using (RegistryKey iconKey = typeKey.CreateSubKey("DefaultIcon"))
					{
						iconKey.SetValue(string.Empty, defaultIconPath ?? string.Empty);
					}

					using (RegistryKey shellKey = typeKey.CreateSubKey("shell"))
					{
						shellKey.SetValue(string.Empty, defaultFileOperation ?? string.Empty);

						foreach (ShellFileTypeOperation operation in fileOperations)
						{
							using (RegistryKey verbKey = shellKey.CreateSubKey(operation.Name))
							{
								verbKey.SetValue(string.Empty, operation.Text ?? string.Empty);
								using (RegistryKey commandKey = verbKey.CreateSubKey("command"))
								{
									commandKey.SetValue(string.Empty, operation.Command ?? string.Empty);
								}
							}
						}
					}
				}

				foreach (string extension in fileExtensions)
				{
					using (RegistryKey extensionKey = classes.CreateSubKey(extension))
					{
						string current = extensionKey.GetValue(string.Empty) as string;

						// The type met the first time is the one kept; registering again keeps it.
						if (current != name && extensionKey.GetValue(PreviousTypeValueName) == null)
						{
							extensionKey.SetValue(PreviousTypeValueName, current ?? string.Empty);
						}

						extensionKey.SetValue(string.Empty, name);
					}
				}
			}
		}

		/// <summary>
		/// Gives an extension back the type it had before Register; an extension that Register did not
		/// change is left as it is.
		/// </summary>
		/// <param name="extension">The extension, with its dot.</param>
		public static void Restore(string extension)
		{
			using (RegistryKey extensionKey = Registry.CurrentUser.OpenSubKey(ClassesKeyPath + @"\" + extension, true))
			{
				if (extensionKey == null)
					return;

				string previous = extensionKey.GetValue(PreviousTypeValueName) as string;
				if (previous == null)
					return;

				if (previous.Length == 0)
					extensionKey.DeleteValue(string.Empty, false);
				else
					extensionKey.SetValue(string.Empty, previous);

				extensionKey.DeleteValue(PreviousTypeValueName, false);
			}
		}
	}
}
