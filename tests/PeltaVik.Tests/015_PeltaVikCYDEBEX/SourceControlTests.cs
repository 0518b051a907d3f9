using System;
using System.Runtime.InteropServices;
using PeltaVik.CYDEBEX;
using Xunit;

namespace PeltaVik.Tests.SourceControl
{
	public class PackLPArrayTests
	{
		[Fact]
		public void PacksEachFileNameAsAnAnsiStringPointer()
		{
			// Each name becomes a pointer to an ANSI string. The pointers sit IntPtr.Size bytes
			// apart in the array.
			var packed = new packLPArray(new[] { @"C:\Scripts\a.sql", "b.sql" });

			Assert.Equal(2, packed.Length);
			Assert.Equal(@"C:\Scripts\a.sql", Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(packed.arrayPtr, 0)));
			Assert.Equal("b.sql", Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(packed.arrayPtr, IntPtr.Size)));
		}

		[Fact]
		public void NoArrayPacksNothing()
		{
			// A null array gives a length of zero and a zero pointer.
			var packed = new packLPArray(null);

			Assert.Equal(0, packed.Length);
			Assert.Equal(IntPtr.Zero, packed.arrayPtr);
		}
	}

	public class ControlledFileTests
	{
		[Fact]
		public void CheckedOutModifiedFileOffersCheckInButNotCheckOut()
		{
			// The expected status text below pins how these bits are read. A file checked out by
			// me offers check-in but not check-out.
			var file = new ControlledFile("a.sql", @"C:\a.sql", 0x0803, false);

			Assert.Equal("Checked out by me to local path, Modified, Under Source Control", file.StatusString);
			Assert.True(file.ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKIN));
			Assert.False(file.ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKOUT));
			Assert.True(file.ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_RENAME));
		}

		[Fact]
		public void FileOutToAnotherUserCanBeNeitherCheckedOutNorRenamed()
		{
			// For a file out to another user, check-out and rename are off but Get stays on.
			var file = new ControlledFile("a.sql", @"C:\a.sql", 0x0005, false);

			Assert.False(file.CanBeCheckedOut);
			Assert.False(file.ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_RENAME));
			Assert.True(file.ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET));
		}

		[Fact]
		public void DeletedFileCanBeGottenOnlyWhenTheDeletedFlagIsIgnored()
		{
			// The deleted flag blocks Get until IgnoreDeletedFlag is set. With the flag ignored,
			// the file also counts as checked in.
			var file = new ControlledFile("a.sql", @"C:\a.sql", 0x0041, false);
			Assert.False(file.CanBeGotten);

			file.IgnoreDeletedFlag = true;
			Assert.True(file.CanBeGotten);
			Assert.True(file.IsCheckedIn);
		}

		[Fact]
		public void FolderIsAlwaysOfferedRemoval()
		{
			// The last argument marks a folder, and Remove is offered for it.
			var folder = new ControlledFile("Scripts", @"C:\Scripts", 0x0004, true);

			Assert.True(folder.ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_REMOVE));
			Assert.Equal("Remove from Source Control Store", ControlledFile.CommandTranslation(SFCCIManaged.SCCCOMMAND.SCC_COMMAND_REMOVE));
		}
	}
}
