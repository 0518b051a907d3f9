using System.Collections.Generic;
using System.Linq;
using PeltaVik.Containers;
using PeltaVik.Harvest.Engine;
using PeltaVik.Packages;
using Xunit;

namespace PeltaVik.Tests.HarvestEngine
{
	/// <summary>
	/// The checks the engine makes before it connects anywhere: the prompts it raises and what a
	/// handler's answer (or the setting) does to the run. The databases name a port nothing
	/// listens on, so a run that got as far as connecting would fail.
	/// </summary>
	[Collection("SqlServer")]
	public class PackageExecutionerPromptTests
	{
		public PackageExecutionerPromptTests()
		{
			TestHost.Ensure();
			ExecutionEngineSettings settings = ExecutionEngineSettings.Instance;
			settings.AutoSaveEnabled = false;
			settings.EnvironmentVariablePromptType = EnvironmentVariablePromptType.PromptOnError;
			settings.MissingFileRecoveryType = BadScriptRecoveryType.Prompt;
			settings.EmptyScriptRecoveryType = BadScriptRecoveryType.Prompt;
			settings.PromptForInvalidContainers = true;
		}

		static PackageExecutioner Executioner(Package package) =>
			new PackageExecutioner(package, ExecutionType.Package, DatabaseExecutionOptions.Execute, PackageTestConnectivityType.SuppressTest);

		[Fact]
		public void MissingVariableIsPromptedForAndCancellingEndsTheRun()
		{
			var environment = EngineTestPackage.Environment("127.0.0.1,1", "Sales");
			environment.Variables.Add("Owner", "dbo", string.Empty);
			environment.Variables.Add("Unused", "x", string.Empty);
			Package package = EngineTestPackage.Package(environment, EngineTestPackage.Script("one", "SELECT * FROM <$Owner$>.<$Table$>"));
			var executioner = Executioner(package);
			PromptForEnvironmentVariablesEventArgs prompt = null;
			bool askedForDatabases = false;
			executioner.PromptForEnvironmentVariables += (sender, e) => { prompt = e; e.Cancel = true; };
			executioner.PromptForDatabases += (sender, e) => askedForDatabases = true;

			AfterExecuteEventArgs after = EngineTestPackage.Run(executioner);

			Assert.NotNull(prompt);
			Assert.Equal(new[] { "Table" }, prompt.MissingVariables.Select(v => v.Name));
			Assert.Equal(new[] { "Owner" }, prompt.GoodVariables.Select(v => v.Name));
			Assert.Equal(new[] { "Unused" }, prompt.UnusedVariables.Select(v => v.Name));
			Assert.Equal(VariableType.Package, prompt.VariableType);
			Assert.True(after.Cancelled);
			Assert.False(askedForDatabases);
			Assert.Null(executioner.DataGroup);
		}

		[Fact]
		public void CancelOnErrorEndsTheRunWithoutPromptingAndDefinedVariablesRaiseNoPrompt()
		{
			ExecutionEngineSettings.Instance.EnvironmentVariablePromptType = EnvironmentVariablePromptType.CancelOnError;
			try
			{
				var environment = EngineTestPackage.Environment("127.0.0.1,1", "Sales");
				var executioner = Executioner(EngineTestPackage.Package(environment, EngineTestPackage.Script("one", "SELECT '<$Table$>'")));
				bool prompted = false;
				executioner.PromptForEnvironmentVariables += (sender, e) => prompted = true;
				Assert.True(EngineTestPackage.Run(executioner).Cancelled);
				Assert.False(prompted);

				environment.Variables.Add("Table", "Orders", string.Empty);
				executioner = Executioner(EngineTestPackage.Package(environment, EngineTestPackage.Script("one", "SELECT '<$Table$>'")));
				executioner.PromptForEnvironmentVariables += (sender, e) => prompted = true;
				executioner.PromptForDatabases += (sender, e) => e.Cancel = true;
				EngineTestPackage.Run(executioner);
				Assert.False(prompted);
			}
			finally
			{
				ExecutionEngineSettings.Instance.EnvironmentVariablePromptType = EnvironmentVariablePromptType.PromptOnError;
			}
		}

		[Fact]
		public void ContainerWithoutDatabasesIsReportedAndAddsNothingToRun()
		{
			var environment = EngineTestPackage.Environment("127.0.0.1,1");
			var executioner = Executioner(EngineTestPackage.Package(environment, EngineTestPackage.Script("one", "SELECT 1")));
			PromptForInvalidContainersEventArgs prompt = null;
			executioner.PromptForInvalidContainers += (sender, e) => prompt = e;

			AfterExecuteEventArgs after = EngineTestPackage.Run(executioner);

			Assert.NotNull(prompt);
			Assert.Equal("Targets", Assert.Single(prompt.ContainersWithNoDatabases).Name);
			Assert.Empty(prompt.ContainersWithMissingReferences);
			Assert.False(after.Cancelled);
			Assert.False(executioner.ScriptsDeployed);
			SingleScriptGroup(executioner, out var scriptGroup);
			Assert.Empty(scriptGroup.Sets);
		}

		static void SingleScriptGroup(PackageExecutioner executioner, out PeltaVik.Data.ScriptDataGroupEx scriptGroup)
		{
			Assert.NotNull(executioner.DataGroup);
			scriptGroup = Assert.IsType<PeltaVik.Data.ScriptDataGroupEx>(Assert.Single(executioner.DataGroup.SubGroups.Cast<PeltaVik.Data.DataGroupEx>()));
		}

		/// <summary>
		/// An empty script under each recovery choice: Prompt asks (and the handler's cancel ends
		/// the run), Cancel ends the run unasked, Ignore leaves the script out unasked.
		/// </summary>
		[Theory]
		[InlineData(BadScriptRecoveryType.Prompt, true, true)]
		[InlineData(BadScriptRecoveryType.Cancel, false, true)]
		[InlineData(BadScriptRecoveryType.Ignore, false, false)]
		public void EmptyScriptFollowsTheRecoveryChoice(BadScriptRecoveryType recovery, bool prompted, bool cancelled)
		{
			ExecutionEngineSettings.Instance.EmptyScriptRecoveryType = recovery;
			var environment = EngineTestPackage.Environment("127.0.0.1,1");
			PackableSqlScript empty = EngineTestPackage.Script("empty", "  \r\n");
			var executioner = Executioner(EngineTestPackage.Package(environment, empty, EngineTestPackage.Script("two", "SELECT 2")));
			List<PackableSqlScript> asked = null;
			executioner.PromptForBadScripts += (sender, e) => { asked = e.Scripts; e.Cancel = true; };

			AfterExecuteEventArgs after = EngineTestPackage.Run(executioner);

			Assert.Equal(ExecutionSkipType.SkipNoCode, empty.ExecutionSkipType);
			Assert.Equal(prompted, null != asked);
			if (prompted)
				Assert.Same(empty, Assert.Single(asked));
			Assert.Equal(cancelled, after.Cancelled);
			if (!cancelled)
			{
				SingleScriptGroup(executioner, out var scriptGroup);
				Assert.Equal("two", scriptGroup.ScriptName);
			}
		}
	}
}
