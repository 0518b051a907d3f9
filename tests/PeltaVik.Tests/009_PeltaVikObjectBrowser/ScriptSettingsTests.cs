using System;
using System.IO;
using PeltaVik.Configuration;
using PeltaVik.ObjectBrowser.MsSql;
using Xunit;
using Smo = Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.Tests.ObjectBrowser
{
	public class ScriptSettingsTests
	{
		public ScriptSettingsTests()
		{
			TestHost.Ensure();
		}

		[Fact]
		public void ScripterOptionsFollowTheChosenSettings()
		{
			var settings = new ScriptSettings(false);
			settings.DriAll = !settings.DriAll;
			settings.Permissions = !settings.Permissions;
			settings.Triggers = !settings.Triggers;
			settings.NoCollation = !settings.NoCollation;
			settings.IncludeDatabaseContext = !settings.IncludeDatabaseContext;
			var scripter = new Smo.Scripter();

			settings.SetScripterOptions(scripter);

			Smo.ScriptingOptions options = scripter.Options;
			Assert.Equal(settings.DriAll, options.DriAll);
			Assert.Equal(settings.Permissions, options.Permissions);
			Assert.Equal(settings.Triggers, options.Triggers);
			Assert.Equal(settings.NoCollation, options.NoCollation);
			Assert.Equal(settings.IncludeDatabaseContext, options.IncludeDatabaseContext);
		}

		[Theory]
		[InlineData(TargetServerVersion.Sql2000, Smo.SqlServerVersion.Version80)]
		[InlineData(TargetServerVersion.Sql2005, Smo.SqlServerVersion.Version90)]
		[InlineData(TargetServerVersion.Sql2008, Smo.SqlServerVersion.Version100)]
		[InlineData(TargetServerVersion.UseSourceServerVersion, Smo.SqlServerVersion.Version90)]
		public void TargetServerVersionChoosesTheScriptedVersion(TargetServerVersion target, Smo.SqlServerVersion expected)
		{
			// Without a source server, "use the source server's version" scripts for SQL Server 2005.
			var settings = new ScriptSettings(false) { TargetServerVersion = target };
			var scripter = new Smo.Scripter();

			settings.SetScripterOptions(scripter);

			Assert.Equal(expected, scripter.Options.TargetServerVersion);
		}

		[Fact]
		public void WorkingCopyStartsFromTheSharedSettingsAndKeepsOnlyItsChanges()
		{
			var copy = new ScriptSettings(false);
			Assert.Equal(ScriptSettings.Instance.ScriptingType, copy.ScriptingType);
			Assert.False(copy.ShouldSerialize());

			copy.IncludeIfExists = !ScriptSettings.Instance.IncludeIfExists;
			Assert.True(copy.ShouldSerializeIncludeIfExists());
			Assert.True(copy.ShouldSerialize());

			copy.ResetIncludeIfExists();
			Assert.Equal(ScriptSettings.Instance.IncludeIfExists, copy.IncludeIfExists);
			Assert.False(copy.ShouldSerialize());
		}

		[Fact]
		public void SavedSettingsLoadBackWithTheChosenScriptContent()
		{
			string file = "ScriptSettingsTests-" + Guid.NewGuid().ToString("N") + ".xml";
			var settings = new ScriptSettings(false);
			settings.ScriptingType = ScriptingType.Drop;
			settings.TransactionLevel = TransactionLevel.Serializable;
			settings.CommentsEnabled = !ScriptSettings.Instance.CommentsEnabled;

			Assert.True(Settings.Save(file, settings, null));
			try
			{
				var loaded = Assert.IsType<ScriptSettings>(Settings.Load(file, typeof(ScriptSettings)));
				Assert.Equal(ScriptingType.Drop, loaded.ScriptingType);
				Assert.Equal(TransactionLevel.Serializable, loaded.TransactionLevel);
				Assert.Equal(settings.CommentsEnabled, loaded.CommentsEnabled);
				Assert.Equal(ScriptSettings.Instance.Permissions, loaded.Permissions);
			}
			finally
			{
				File.Delete(Path.Combine(SettingsDirectory.SettingsPath, file));
			}
		}

		[Fact]
		public void NumericTypeTextShowsPrecisionAndScale()
		{
			Assert.Equal("numeric(18, 2)", MsSqlSource.GetDataTypeText(new Smo.DataType(Smo.SqlDataType.Numeric, 18, 2)));
		}

		[Fact]
		public void TimeTypeTextShowsOnlyItsScale()
		{
			Assert.Equal("time(7)", MsSqlSource.GetDataTypeText(new Smo.DataType(Smo.SqlDataType.Time, 7)));
		}

		[Fact]
		public void RefreshedColumnAndParameterLabelsShowTheNewDataType()
		{
			// A server that is never connected: SMO asks only for its version and engine.
			var server = new Smo.Server();
			server.ConnectionContext.ServerVersion = new Microsoft.SqlServer.Management.Common.ServerVersion(15, 0);
			server.ConnectionContext.DatabaseEngineType = Microsoft.SqlServer.Management.Common.DatabaseEngineType.Standalone;
			server.ConnectionContext.DatabaseEngineEdition = Microsoft.SqlServer.Management.Common.DatabaseEngineEdition.Enterprise;
			var database = new Smo.Database(server, "db");
			var smoColumn = new Smo.Column(new Smo.Table(database, "t"), "Amount", Smo.DataType.Int);
			var column = new Column(smoColumn);
			var smoParameter = new Smo.StoredProcedureParameter(new Smo.StoredProcedure(database, "p"), "@amount", Smo.DataType.Int);
			var parameter = new StoredProcedureParameter(smoParameter);
			smoColumn.DataType = Smo.DataType.BigInt;
			smoParameter.DataType = Smo.DataType.BigInt;

			column.Refresh(false, false, true, false);
			parameter.Refresh(false, false, true, false);

			Assert.Equal("Amount (bigint, not null)", column.DisplayName);
			Assert.Equal("@amount (bigint, Input, No default)", parameter.DisplayName);
		}
	}
}
