using System;
using System.Collections.Generic;
using System.IO;
using PeltaVik.CYDEBEX;
using Xunit;

namespace PeltaVik.Tests.SourceControl
{
	public class SFCCIManagedTests
	{
		private static SFCCIManaged HandlerKnowing(string path, int statusBits)
		{
			var scc = new SFCCIManaged(IntPtr.Zero, "tests");
			scc.ControlledFiles.Add(path.ToUpper(), new ControlledFile(path, path, statusBits, false));
			return scc;
		}

		[Fact]
		public void KnownStatusIsKeptWithoutAskingTheProvider()
		{
			var scc = HandlerKnowing(@"C:\Scripts\a.sql", 0x0003);
			ControlledFile known = scc.ControlledFiles[@"C:\SCRIPTS\A.SQL"];

			Assert.True(scc.SccQueryInfoManagedUpdateControlledFiles(new[] { @"c:\scripts\A.sql", @"C:\SCRIPTS\a.sql", "" }, false, IntPtr.Zero));
			Assert.True(scc.SccQueryInfoManagedUpdateControlledFiles(new Dictionary<string, string> { { @"C:\SCRIPTS\A.SQL", @"C:\Scripts\a.sql" } }, false, IntPtr.Zero));

			Assert.Same(known, Assert.Single(scc.ControlledFiles).Value);
			Assert.Same(known, scc.FindControlledFile(@"c:\Scripts\A.SQL", IntPtr.Zero));
			Assert.Equal(string.Empty, scc.LastError);
		}

		[Fact]
		public void AskingWithoutAProviderFailsAndKeepsTheKnownStatus()
		{
			var scc = HandlerKnowing(@"C:\Scripts\a.sql", 0x0003);

			Assert.False(scc.SccQueryInfoManagedUpdateControlledFiles(new[] { @"C:\Scripts\a.sql" }, true, IntPtr.Zero));
			Assert.NotEqual(string.Empty, scc.LastError);
			Assert.False(scc.SccQueryInfoManagedUpdateControlledFiles(new[] { @"C:\Scripts\b.sql" }, false, IntPtr.Zero));

			Assert.Equal(0x0003, Assert.Single(scc.ControlledFiles).Value.StatusBits);
			Assert.Null(scc.FindControlledFile(@"C:\Scripts\b.sql", IntPtr.Zero));

			scc.ResetControlledFiles();
			Assert.Empty(scc.ControlledFiles);
		}

		[Fact]
		public void ProjectFromTheProviderIsUnquotedAndTheRootIsKnown()
		{
			var scc = new SFCCIManaged(IntPtr.Zero, "tests");
			string server = @" \\vss\db ", project = "\"$/Scripts/Nightly\", ABCDAAAA";

			scc.PreparePathsAfterSccGetProjPath(ref server, ref project);

			Assert.Equal(@"\\vss\db", server);
			Assert.Equal("$/Scripts/Nightly", project);
			Assert.True(scc.IsRootProject("$/"));
			Assert.False(scc.IsRootProject(project));
		}

		[Fact]
		public void DirectoryListsAreTheProvidersExtendedAnswerNotTheDiffBit()
		{
			Assert.False(new SccCaps(SccCaps.SCC_CAP_DIFF).SupportsSccPopulateDirList);

			// The provider here cannot be asked, so its export of SccPopulateDirList decides.
			var scc = new SFCCIManaged(IntPtr.Zero, "tests");
			try
			{
				Assert.True(scc.LoadProviderCCI(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SccProvider.so")), scc.LastError);
				Assert.True(scc.ProviderSupportsSccPopulateDirListValidated);
			}
			finally
			{
				scc.Release();
			}
		}

		[Fact]
		public void FilesGoIntoAndComeOutOfTheProvidersRepository()
		{
			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			string local = Path.Combine(root, "local"), repository = Path.Combine(root, "repository");
			string script = Path.Combine(local, "a.sql"), other = Path.Combine(local, "b.sql");
			Directory.CreateDirectory(local);
			File.WriteAllText(script, "select 1");
			File.WriteAllText(other, "select 2");
			var scc = new SFCCIManaged(IntPtr.Zero, "tests");
			try
			{
				Assert.True(scc.LoadProviderCCI(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SccProvider.so")), scc.LastError);
				Assert.True(scc.SccOpenProjectManaged("$/Scripts", local, ref repository, string.Empty, true, true, IntPtr.Zero, "tester"), scc.LastError);
				bool changed = false;
				Assert.True(scc.SccAddManaged(new[] { script, other }, "new", false, false, false, ref changed, IntPtr.Zero), scc.LastError);
				Assert.True(scc.SccCheckoutManaged(new[] { script }, "change", false, false, ref changed, null, CheckoutAdvancedOptions.DoNotUse), scc.LastError);
				File.WriteAllText(script, "select 11");
				Assert.True(scc.SccCheckinManaged(new[] { script }, "changed", false, ref changed, IntPtr.Zero), scc.LastError);
				Assert.Equal("select 11", File.ReadAllText(Path.Combine(repository, "Scripts", "a.sql")));

				Assert.False(scc.SccCheckinManaged(new[] { other }, "not out", false, ref changed, IntPtr.Zero));
				Assert.Contains("is not checked out", scc.LastError);

				ControlledFile status = null;
				Assert.True(scc.SccQueryInfoManaged(script, ref status, IntPtr.Zero), scc.LastError);
				Assert.True(status.IsCheckedIn);
			}
			finally
			{
				scc.Release();
				Directory.Delete(root, true);
			}
		}

		[Fact]
		public void NumbersAndFolderCopies()
		{
			Assert.True(SFCCIManaged.IsNumeric("042"));
			Assert.False(SFCCIManaged.IsNumeric("4 2"));
			Assert.False(SFCCIManaged.IsNumeric(""));

			string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(root, "from", "sub"));
			File.WriteAllText(Path.Combine(root, "from", "sub", "a.sql"), "select 1");
			try
			{
				Assert.Equal(0u, SFCCIManaged.DirectoryCopy(Path.Combine(root, "from"), Path.Combine(root, "to"), true));
				Assert.Equal("select 1", File.ReadAllText(Path.Combine(root, "to", "sub", "a.sql")));
				Assert.NotEqual(0u, SFCCIManaged.DirectoryCopy(Path.Combine(root, "missing"), Path.Combine(root, "to2"), true));
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}
	}
}
