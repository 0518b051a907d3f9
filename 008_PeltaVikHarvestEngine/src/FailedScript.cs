/*
 * Records one failed script run, with the database info, data set and script path it ran against,
 * together with a changeable resolution action whose starting value comes from the engine
 * settings.
 */
using System;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Packages;

namespace PeltaVik.Harvest.Engine
{
	public class FailedScript
	{
		public MsSqlDatabaseInfo DatabaseInfo
		{
			get;
			private set;
		}

		public DataSetEx DataSet
		{
			get;
			private set;
		}

		public String ScriptPath
		{
			get;
			private set;
		}

		public ResolutionAction ResolutionAction
		{
			get;
			set;
		}

		public FailedScript(MsSqlDatabaseInfo databaseInfo, DataSetEx dataSet, String scriptPath)
		{
			DatabaseInfo = databaseInfo;

			DataSet = dataSet;

			ScriptPath = scriptPath;

			ResolutionAction = GetDefaultResolutionAction();
		}

		public static ResolutionAction GetDefaultResolutionAction()
		{
			// Prompt mode defaults to ReRunSkipScript; any other setting defaults to
			// CancelDatabase.
			return ExecutionEngineSettings.Instance.CancelExecution == ErrorRecoveryType.Prompt
				? ResolutionAction.ReRunSkipScript
				: ResolutionAction.CancelDatabase;
		}
	}
}
