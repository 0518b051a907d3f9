using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using PeltaVik.Windows.Shell;
using Xunit;

namespace PeltaVik.Tests.Core
{
	/// <summary>
	/// The file types of HKCU\Software\Classes: Register points an extension at the type, Restore gives it back its
	/// earlier type.
	/// </summary>
	public class ShellFileTypeAssociationTests
	{
		private const string Extension = ".peltaviktest";

		private static object ExtensionType()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + Extension))
				return key?.GetValue(string.Empty);
		}

		[Fact]
		public void RegisterWritesTheTypeAndRestoreGivesTheExtensionItsEarlierType()
		{
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + Extension, false);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + Extension))
				key.SetValue(string.Empty, "Other.Type");
			try
			{
				Assert.True(ShellFileTypeAssociation.CheckUserAccess());
				var assoc = new ShellFileTypeAssociation { Name = "PeltaVik.Test.Type", Text = "Test", DefaultFileOperation = "open", DefaultIconPath = "icons.dll,1" };
				assoc.FileExtensions.Add(Extension);
				assoc.FileOperations.Add(new ShellFileTypeOperation { Name = "open", Text = "&Open", Command = "\"app.exe\" \"%1\"" });
				assoc.Register();
				assoc.Register();

				Assert.Equal("PeltaVik.Test.Type", ExtensionType());
				using (RegistryKey command = Registry.CurrentUser.OpenSubKey(@"Software\Classes\PeltaVik.Test.Type\shell\open\command"))
					Assert.Equal("\"app.exe\" \"%1\"", command.GetValue(string.Empty));

				ShellFileTypeAssociation.Restore(Extension);
				Assert.Equal("Other.Type", ExtensionType());
				// Nothing is left to give back, so a second Restore changes nothing.
				ShellFileTypeAssociation.Restore(Extension);
				Assert.Equal("Other.Type", ExtensionType());
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + Extension, false);
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\PeltaVik.Test.Type", false);
			}
		}

		[Fact]
		public void AStrretFromTheShellGivesTheStringThatFollowsItsType()
		{
			// As shlobj.h lays it out: the union starts at the pointer boundary after uType.
			IntPtr native = Marshal.AllocHGlobal(272);
			IntPtr text = Marshal.StringToCoTaskMemUni("Script.sql");
			try
			{
				Marshal.WriteInt32(native, 0, (int)ShellStringReturnTypes.WideString);
				Marshal.WriteIntPtr(native, IntPtr.Size, text);

				var name = (STRRET)Marshal.PtrToStructure(native, typeof(STRRET));

				Assert.Equal(IntPtr.Size == 8 ? 272 : 264, Marshal.SizeOf(typeof(STRRET)));
				Assert.Equal("Script.sql", Marshal.PtrToStringUni(name.union.pOleStr));
			}
			finally
			{
				Marshal.FreeCoTaskMem(text);
				Marshal.FreeHGlobal(native);
			}
		}
	}
}
