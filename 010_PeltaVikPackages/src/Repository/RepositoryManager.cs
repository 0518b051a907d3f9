/*
 * Records package deployments, and optionally each script run within them, in a SQL Server
 * change-history repository through stored-procedure wrapper objects that report success as a
 * return value of 1. Every public save call hands its work to one helper that opens a fresh
 * connection from the package settings, runs the work in a single repeatable-read transaction,
 * commits on success and rolls back then rethrows on any exception; when no repository is defined
 * the call does nothing. Deployment rows are written in two phases, an insert at start and an
 * update at end, and script detail rows follow the same pattern, the end phase needing the id the
 * insert phase returned. The combined Save runs both deployment phases and, when asked, walks the
 * result tree to save every script's details inside that same transaction. Three text values are
 * read once from app settings and cached in static fields.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Text;

using PeltaVik.Data;

namespace PeltaVik.Packages.Repository
{
    public class RepositoryManager
    {
        #region properties

        /// <summary>
        /// Caches for the three properties below; null means not yet read, so after the first read
        /// a later change to app settings is not seen by this process.
        /// </summary>
        private static string deploymentID;
        private static string scriptText;
        private static string scriptTextAfterVariableReplacement;

        public static string DeploymentID
        {
            get
            {
                if (deploymentID == null)
                {
                    // When the key is absent the default text is cached instead, so either way
                    // configuration is consulted only on the first get.
                    deploymentID = (ConfigurationManager.AppSettings.Get("ChangeHistory.DeploymentID") != null) ? ConfigurationManager.AppSettings["ChangeHistory.DeploymentID"] : "Deployment ID";
                }
                return deploymentID;
            }
        }

        public static string ScriptText
        {
            get
            {
                if (scriptText == null)
                {
                    // Same lazy pattern as DeploymentID, with its own key and default.
                    scriptText = (ConfigurationManager.AppSettings.Get("ChangeHistory.ScriptText") != null) ? ConfigurationManager.AppSettings["ChangeHistory.ScriptText"] : "Script Text";
                }
                return scriptText;
            }
        }

        public static string ScriptTextAfterVariableReplacement
        {
            get
            {
                if (scriptTextAfterVariableReplacement == null)
                {
                    // Same lazy pattern again; the default here is shorter than the property name.
                    scriptTextAfterVariableReplacement = (ConfigurationManager.AppSettings.Get("ChangeHistory.ScriptTextAfterVariableReplacement") != null) ? ConfigurationManager.AppSettings["ChangeHistory.ScriptTextAfterVariableReplacement"] : "Script Text After Variables";
                }
                return scriptTextAfterVariableReplacement;
            }
        }

        #endregion



        /// <summary>
        /// Unit of work run by PerformSqlOperationBlock; it receives the open connection and the
        /// transaction that every command it creates must be enlisted in.
        /// </summary>
        private delegate void SqlOperationBlock(SqlConnection connection, SqlTransaction transaction);

        /// <summary>
        /// Runs one block in its own connection and transaction. When no repository is defined it
        /// returns without calling the block, so values the block would have set stay at their
        /// initial values, for example -1 for a detail id.
        /// </summary>
        private static void PerformSqlOperationBlock(SqlOperationBlock block)
        {
            if (!PackageSettings.Instance.IsRepositoryDefined)
            {
                return;
            }

            using (SqlConnection connection = new SqlConnection(PackageSettings.Instance.RepositoryConnectionProperties.ConnectionString))
            {
                connection.Open();

                // Repeatable read keeps shared locks on rows the block reads until commit or
                // rollback, so a row checked first in a block cannot be changed by others before
                // the block's own write.
                SqlTransaction transaction = connection.BeginTransaction(IsolationLevel.RepeatableRead);

                try
                {
                    // Commit runs only if the block returns without throwing; any exception from a
                    // procedure check lands in the catch below.
                    block(connection, transaction);

                    transaction.Commit();
                }
                catch (Exception)
                {
                    // Rollback sits in its own try so that a failure there cannot replace the
                    // original exception, which the bare throw then rethrows with its stack trace
                    // intact.
                    try
                    {
                        transaction.Rollback();
                    }
                    catch (Exception)
                    {
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Start-of-deployment write: fails unless the repository has no row for this deployment
        /// yet, then inserts it. Null info objects are stored as placeholders rather than rejected.
        /// </summary>
        public static void SavePhaseInsert(string deploymentID, ExecutionInfo executionInfo, MachineInfo machineInfo, PackageInfo packageInfo, bool deployedFromCpaExec)
        {
            PerformSqlOperationBlock(delegate(SqlConnection connection, SqlTransaction transaction)
            {
                CheckDeploymentExists(connection, transaction, deploymentID, SqlBoolean.False);

                ExecSavePhaseInsertProc(connection, transaction, deploymentID, deployedFromCpaExec, executionInfo, machineInfo, packageInfo);
            });
        }

        /// <summary>
        /// End-of-deployment write. A null group is ignored; otherwise the deployment row must
        /// already exist, normally from SavePhaseInsert, and is updated with the results.
        /// </summary>
        public static void SavePhaseEnd(DataGroupEx dataGroupEx, bool compressData)
        {
            if (dataGroupEx == null)
            {
                return;
            }

            PerformSqlOperationBlock(delegate(SqlConnection connection, SqlTransaction transaction)
            {
                CheckDeploymentExists(connection, transaction, dataGroupEx.DeploymentID, SqlBoolean.True);

                ExecSavePhaseEndProc(connection, transaction, dataGroupEx, compressData);
            });
        }

        /// <summary>
        /// One-shot write of a finished deployment. With saveDetails false, an existing deployment
        /// is an error. With saveDetails true, an existing deployment is accepted and only its
        /// details are added, but existing details are an error. For example, after SavePhaseInsert
        /// and SavePhaseEnd have run, Save with saveDetails true skips both phase procedures and
        /// writes only the script detail rows.
        /// </summary>
        public static void Save(DataGroupEx dataGroupEx, bool deployedFromCpaExec, bool saveDetails, bool compressData)
        {
            PerformSqlOperationBlock(delegate(SqlConnection connection, SqlTransaction transaction)
            {
                DataResultEx dataResultEx = new DataResultEx();
                dataResultEx.Item = dataGroupEx;
                string serializedDataGroup = dataResultEx.SaveToString(); 

                // The check is run directly here because both of its flags, deployment and
                // details, decide which branch follows.
                uspCheckDeploymentExists checkDepExists = new uspCheckDeploymentExists(connection, transaction);
                checkDepExists.deploymentID = dataGroupEx.DeploymentID;

                checkDepExists.Execute();

                // A return value other than 1 means the procedure reported failure; throwing here
                // makes the helper roll back the whole transaction.
                if (1 != checkDepExists.ReturnValue)
                {
                    throw new ApplicationException("Check for existing package deployment information failed");
                }
                else if (!saveDetails && checkDepExists.deploymentExists == true)
                {
                    throw new ApplicationException("The repository already contains the Package deployment results for this deployment");
                }
                else if (saveDetails && checkDepExists.detailsExists == true)
                {
                    throw new ApplicationException("The repository already contains the Package deployment results and associated DB change details for this deployment");
                }

                // Only a deployment missing from the repository gets its insert and end phases
                // here; when it already exists, reachable only with saveDetails true, the stored
                // deployment row is left as it is.
                if (checkDepExists.deploymentExists == false)
                {
                    ExecSavePhaseInsertProc(connection, transaction, dataGroupEx.DeploymentID, deployedFromCpaExec, dataGroupEx.ExecutionInfo, dataGroupEx.MachineInfo, dataGroupEx.PackageInfo);

                    ExecSavePhaseEndProc(connection, transaction, dataGroupEx, compressData);
                }

                // Details are written in the same transaction, so a failure on any script also
                // rolls back deployment rows written just above.
                if (saveDetails)
                {
                    SaveDataGroupEx(connection, transaction, dataGroupEx.DeploymentID, dataGroupEx);
                }
            });
        }

        /// <summary>
        /// Checks in order that the repository opens, reports schema version 3 and grants the
        /// caller write permission; each failure becomes an ApplicationException with its own
        /// message. Does nothing when no repository is defined and opens no transaction.
        /// </summary>
        public static void TestConnectivity()
        {
            if (!PackageSettings.Instance.IsRepositoryDefined)
            {
                return;
            }

            using (SqlConnection connection = new SqlConnection(PackageSettings.Instance.RepositoryConnectionProperties.ConnectionString))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Could not connect to Change History Repository.", ex);
                }

                // Check the version
                bool isVersionInvalid = false;
                // The version and permission verdicts are thrown outside their try blocks so that
                // an unsupported version is not caught and reworded as a retrieval failure.
                try
                {
                    ufnGetVersion getVersion = new ufnGetVersion(connection);
                    getVersion.Execute();
                    // Only version 3 is accepted; any other number, lower or higher, is rejected.
                    if (3 != getVersion.ReturnValue)
                        isVersionInvalid = true;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Could not retrieve Change History Repository version.", ex);
                }

                if (isVersionInvalid)
                {
                    throw new ApplicationException("Unsupported Change History Repository version detected.");
                }

                // Check write permissions
                bool isPermissionInvalid = false;
                try
                {
                    uspCheckCHUserPermissions checkUserPermissions = new uspCheckCHUserPermissions(connection);
                    checkUserPermissions.Execute();
                    // A return value other than 1 is treated as missing write permission, not as a
                    // failed call.
                    if (1 != checkUserPermissions.ReturnValue)
                        isPermissionInvalid = true;
                }
                catch (Exception ex)
                {
                    throw new ApplicationException("Could not retrieve user permissions for the Change History Repository.", ex);
                }

                if (isPermissionInvalid)
                {
                    throw new ApplicationException("User has insufficient permissions to write to the Change History Repository.");
                }
            }
        }

        /// <summary>
        /// Saves the start of one script's detail row in its own transaction and hands back the new
        /// row's id, which SaveDataGroupExPhaseEnd needs later. With no repository defined the id
        /// comes back as -1; on an exception the caller's variable is left unchanged.
        /// </summary>
        public static void SaveDataGroupExPhaseInsert(string deploymentID, ScriptDataSetEx scriptDataSet, ScriptDataGroupEx scriptDataGroup, ref int deploymentDetailId)
        {
            // A ref parameter cannot be used inside an anonymous method, so the block writes this
            // local and its value is copied out once the block has committed.
            int localDeploymentDetailId = -1;
            PerformSqlOperationBlock(delegate(SqlConnection connection, SqlTransaction transaction)
            {
                ExecSaveDataGroupExPhaseInsertProc(connection, transaction, deploymentID, scriptDataSet, scriptDataGroup, ref localDeploymentDetailId);
            });
            deploymentDetailId = localDeploymentDetailId;
        }

        /// <summary>
        /// Completes the detail row identified by the id from SaveDataGroupExPhaseInsert, in a
        /// transaction separate from the insert.
        /// </summary>
        public static void SaveDataGroupExPhaseEnd(int deploymentDetailID, ScriptDataSetEx scriptDataSet, ScriptDataGroupEx scriptDataGroup)
        {
            PerformSqlOperationBlock(delegate(SqlConnection connection, SqlTransaction transaction)
            {
                ExecSaveDataGroupExPhaseEndProc(connection, transaction, deploymentDetailID, scriptDataSet, scriptDataGroup);
            });
        }

        /// <summary>
        /// Saves script details recursively: a script group writes one detail row per data set,
        /// insert then update, while any other group recurses into its subgroups. For example, a
        /// group with two subgroups, each a script group of three sets, yields six detail rows.
        /// </summary>
        private static void SaveDataGroupEx(SqlConnection connection, SqlTransaction transaction, string deploymentID, DataGroupEx dataGroupEx)
        {
            ScriptDataGroupEx dataGroupExAsScriptDataGroupEx = dataGroupEx as ScriptDataGroupEx;

            if (dataGroupExAsScriptDataGroupEx != null)
            {
                foreach (DataSetEx dataSetEx in dataGroupExAsScriptDataGroupEx.Sets)
                {
                    int deploymentDetailID = -1;
                    // The id set by the insert is passed straight to the update, so both touch the
                    // same row within this transaction.
                    ExecSaveDataGroupExPhaseInsertProc(connection, transaction, deploymentID, dataSetEx as ScriptDataSetEx, dataGroupExAsScriptDataGroupEx, ref deploymentDetailID);
                    ExecSaveDataGroupExPhaseEndProc(connection, transaction, deploymentDetailID, dataSetEx as ScriptDataSetEx, dataGroupExAsScriptDataGroupEx);
                }
            }
            else
            {
                foreach (DataGroupEx subDataGroupEx in dataGroupEx.SubGroups)
                {
                    SaveDataGroupEx(connection, transaction, deploymentID, subDataGroupEx);
                }
            }
        }

        /// <summary>
        /// Throws unless the procedure succeeded and its deploymentExists flag equals
        /// expectedValue. Callers pass False before an insert and True before an update.
        /// </summary>
        private static void CheckDeploymentExists(SqlConnection connection, SqlTransaction transaction, string deploymentID, SqlBoolean expectedValue)
        {
            uspCheckDeploymentExists checkDepExists = new uspCheckDeploymentExists(connection, transaction);
            checkDepExists.deploymentID = deploymentID;

            checkDepExists.Execute();

            if (1 != checkDepExists.ReturnValue)
            {
                throw new ApplicationException("Check for existing package deployment information failed");
            }
            else if (expectedValue != checkDepExists.deploymentExists)
            {
                // True expected means the row was required but is absent; False expected means it
                // was required to be absent but is present.
                throw new ApplicationException(expectedValue ? "The repository does not contain the Package deployment results for this deployment" : "The repository already contains the Package deployment results for this deployment");
            }
        }

        /// <summary>
        /// Fills the insert procedure's parameters from three info objects. Each null object maps
        /// to placeholders: empty strings, DateTime.MaxValue for the start time and 0 for the time
        /// zone offset.
        /// </summary>
        private static void ExecSavePhaseInsertProc(SqlConnection connection, SqlTransaction transaction, string deploymentID, bool deployedFromCpaExec, ExecutionInfo executionInfo, MachineInfo machineInfo, PackageInfo packageInfo)
        {
            uspInsertPackageDeployment insertPackageDeployment = new uspInsertPackageDeployment(connection, transaction);
            insertPackageDeployment.deploymentID = deploymentID;
            insertPackageDeployment.deployedByCpaExec = deployedFromCpaExec;
            if (packageInfo != null)
            {
                insertPackageDeployment.packageName = packageInfo.Name;
                insertPackageDeployment.packageFileName = packageInfo.FileName;
                insertPackageDeployment.packageVer = packageInfo.Version;
            }
            else
            {
                insertPackageDeployment.packageName = string.Empty;
                insertPackageDeployment.packageFileName = string.Empty;
                insertPackageDeployment.packageVer = string.Empty;
            }
            if (executionInfo != null)
            {
                insertPackageDeployment.environmentName = executionInfo.EnvironmentName;
                insertPackageDeployment.deploymentStartTime = executionInfo.StartTime;
            }
            else
            {
                insertPackageDeployment.environmentName = string.Empty;
                insertPackageDeployment.deploymentStartTime = DateTime.MaxValue;
            }
            if (machineInfo != null)
            {
                insertPackageDeployment.deployedByWinUserName = machineInfo.UserName;
                insertPackageDeployment.deployedByWinDomainName = machineInfo.UserDomainName;
                insertPackageDeployment.deployedFromMachineName = machineInfo.MachineName;
                insertPackageDeployment.deployedFromIPAddress = machineInfo.IPAddress;
                insertPackageDeployment.timeZoneName = machineInfo.TimeZoneName;
                insertPackageDeployment.timeZoneOffset = (int)machineInfo.TimeZoneOffset;
            }
            else
            {
                insertPackageDeployment.deployedByWinUserName = string.Empty;
                insertPackageDeployment.deployedByWinDomainName = string.Empty;
                insertPackageDeployment.deployedFromMachineName = string.Empty;
                insertPackageDeployment.deployedFromIPAddress = string.Empty;
                insertPackageDeployment.timeZoneName = string.Empty;
                insertPackageDeployment.timeZoneOffset = 0;
            }

            insertPackageDeployment.Execute();

            // Failure to insert throws, so the surrounding transaction rolls back along with any
            // earlier existence check.
            if (1 != insertPackageDeployment.ReturnValue)
            {
                throw new ApplicationException("Failed to insert package deployment information");
            }
        }

        /// <summary>
        /// Updates the deployment row with the outcome flags, end time, package stream, a text
        /// listing of environment variables and the group serialized through a DataResultEx
        /// wrapper; compressData is passed through to Execute.
        /// </summary>
        private static void ExecSavePhaseEndProc(SqlConnection connection, SqlTransaction transaction, DataGroupEx dataGroupEx, bool compressData)
        {
            DataResultEx dataResultEx = new DataResultEx();
            dataResultEx.Item = dataGroupEx;
            // The serialized group is stored as the deployment's results stream.
            string serializedDataGroup = dataResultEx.SaveToString(); 

            uspUpdatePackageDeployment savePackageDeployment = new uspUpdatePackageDeployment(connection, transaction);
            savePackageDeployment.deploymentID = dataGroupEx.DeploymentID;
            savePackageDeployment.hadErrors = dataGroupEx.HasErrors;
            savePackageDeployment.wasCancelled = dataGroupEx.WasCancelled;
            if (dataGroupEx.PackageInfo != null)
            {
                savePackageDeployment.combinePackageStream = dataGroupEx.PackageInfo.Stream;
            }
            else
            {
                savePackageDeployment.combinePackageStream = string.Empty;
            }
            if (dataGroupEx.ExecutionInfo != null)
            {
                savePackageDeployment.deploymentEndTime = dataGroupEx.ExecutionInfo.EndTime;
            }
            else
            {
                savePackageDeployment.deploymentEndTime = DateTime.MaxValue;
            }

            // Builds plain text: heading, underline, one "Name = Value" line per row, then a blank
            // line, first for script variables and then for dynamic-container variables. For
            // example, one row with Name Env and Value Prod gives the two heading lines, "Env =
            // Prod" and an empty line.
            StringBuilder buffSb = new StringBuilder();
            if ((dataGroupEx.EnvironmentVariables != null) && (dataGroupEx.EnvironmentVariables.Rows.Count > 0))
            {
                // An error while formatting a section is swallowed, keeping the lines appended
                // before it, so formatting cannot stop the deployment update.
                try
                {
                    buffSb.AppendLine("Environment Variables (Scripts)");
                    buffSb.AppendLine("-------------------------------");

                    foreach (DataRowEx drEx in dataGroupEx.EnvironmentVariables.Rows)
                    {
                        buffSb.Append(drEx["Name"]);
                        buffSb.Append(" = ");
                        buffSb.AppendLine(drEx["Value"].ToString());
                    }

                    buffSb.AppendLine();
                }
                catch (Exception)
                {
                }
            }

            // Empty or null tables add nothing, so with no variables of either kind an empty
            // string is stored.
            if ((dataGroupEx.EnvironmentVariablesDynamicContainers != null) && (dataGroupEx.EnvironmentVariablesDynamicContainers.Rows.Count > 0))
            {
                try
                {
                    buffSb.AppendLine("Environment Variables (Dynamic Containers)");
                    buffSb.AppendLine("------------------------------------------");

                    foreach (DataRowEx drEx in dataGroupEx.EnvironmentVariablesDynamicContainers.Rows)
                    {
                        buffSb.Append(drEx["Name"]);
                        buffSb.Append(" = ");
                        buffSb.AppendLine(drEx["Value"].ToString());
                    }

                    buffSb.AppendLine();
                }
                catch (Exception)
                {
                }
            }

            savePackageDeployment.environmentVariables = buffSb.ToString();

            savePackageDeployment.combineResultsStream = serializedDataGroup;

            savePackageDeployment.Execute(compressData);

            // A return value other than 1 throws and rolls back the transaction.
            if (1 != savePackageDeployment.ReturnValue)
            {
                throw new ApplicationException("Failed to insert package deployment information");
            }
        }

        /// <summary>
        /// Inserts one script detail row and returns its generated id through the ref parameter.
        /// Object name, type and version are stored empty here.
        /// </summary>
        private static void ExecSaveDataGroupExPhaseInsertProc(SqlConnection connection, SqlTransaction transaction, string deploymentID, ScriptDataSetEx scriptDataSet, ScriptDataGroupEx scriptDataGroup, ref int deploymentDetailId)
        {
            uspInsertPackageDeploymentDetail insertPackageDeploymentDetail = new uspInsertPackageDeploymentDetail(connection, transaction);
            insertPackageDeploymentDetail.deploymentID = deploymentID;
            insertPackageDeploymentDetail.serverName = scriptDataSet.ServerName;
            insertPackageDeploymentDetail.databaseName = scriptDataSet.DatabaseName;
            insertPackageDeploymentDetail.authenticationType = scriptDataSet.AuthenticationType;
            insertPackageDeploymentDetail.userOrLoginName = scriptDataSet.UserOrLoginName;
            insertPackageDeploymentDetail.scriptName = scriptDataGroup.ScriptName;
            insertPackageDeploymentDetail.scriptRelativePath = scriptDataGroup.ScriptRelativePath;
            insertPackageDeploymentDetail.objectName = string.Empty;
            insertPackageDeploymentDetail.objectType = string.Empty;
            insertPackageDeploymentDetail.objectVer = string.Empty;
            if (scriptDataSet.ExecutionInfo != null)
            {
                insertPackageDeploymentDetail.deploymentStartTime = scriptDataSet.ExecutionInfo.StartTime;
            }
            else
            {
                insertPackageDeploymentDetail.deploymentStartTime = DateTime.MaxValue;
            }
            insertPackageDeploymentDetail.originalScript = string.Empty;
            // The original script prefers the group's OriginalText, falls back to its Text, and
            // stays empty when both are missing; either is trimmed.
            if (!String.IsNullOrEmpty(scriptDataGroup.OriginalText))
            {
                insertPackageDeploymentDetail.originalScript = scriptDataGroup.OriginalText.Trim();
            }
            else if (scriptDataGroup.Text != null)
            {
                insertPackageDeploymentDetail.originalScript = scriptDataGroup.Text.Trim();
            }

            insertPackageDeploymentDetail.Execute();

            if (1 != insertPackageDeploymentDetail.ReturnValue)
            {
                throw new ApplicationException("Failed to insert package deployment details");
            }

            // Value throws if the output id came back null, leaving the caller's id unchanged and
            // rolling back the transaction.
            deploymentDetailId = insertPackageDeploymentDetail.deploymentDetailID.Value;
        }

        /// <summary>
        /// Completes a detail row with the post-variable script, the variable listing, end time,
        /// outcome flags and output messages.
        /// </summary>
        private static void ExecSaveDataGroupExPhaseEndProc(SqlConnection connection, SqlTransaction transaction, int deploymentDetailID, ScriptDataSetEx scriptDataSet, ScriptDataGroupEx scriptDataGroup)
        {
            uspUpdatePackageDeploymentDetail updatePackageDeploymentDetail = new uspUpdatePackageDeploymentDetail(connection, transaction);
            updatePackageDeploymentDetail.deploymentDetailID = deploymentDetailID;
            string variableReplacedScript = string.Empty;
            // The post-variable script is the set's own text, trimmed.
            if (scriptDataSet.Text != null)
            {
                variableReplacedScript = scriptDataSet.Text.Trim();
            }
            // Only when the set's text is empty and the group has an OriginalText is the group's
            // Text used. For example, set text null, OriginalText "a", group Text " b " gives "b".
            // Without an OriginalText the group's Text was already stored as the original script,
            // so it is not repeated.
            if (!String.IsNullOrEmpty(scriptDataGroup.OriginalText) && string.IsNullOrEmpty(variableReplacedScript) && (scriptDataGroup.Text != null))
            {
                variableReplacedScript = scriptDataGroup.Text.Trim();
            }
            updatePackageDeploymentDetail.postVariableScript = variableReplacedScript;

            // Same listing format as the deployment update: the group's environment variables,
            // then the set's system variables.
            StringBuilder buffSb = new StringBuilder();
            // A formatting error in either section is swallowed, as in the deployment update.
            if ((scriptDataGroup.EnvironmentVariables != null) && (scriptDataGroup.EnvironmentVariables.Rows.Count > 0))
            {
                try
                {
                    buffSb.AppendLine("Environment Variables");
                    buffSb.AppendLine("---------------------");

                    foreach (DataRowEx drEx in scriptDataGroup.EnvironmentVariables.Rows)
                    {
                        buffSb.Append(drEx["Name"]);
                        buffSb.Append(" = ");
                        buffSb.AppendLine(drEx["Value"].ToString());
                    }

                    buffSb.AppendLine();
                }
                catch (Exception)
                {
                }
            }

            if ((scriptDataSet.SystemVariables != null) && (scriptDataSet.SystemVariables.Rows.Count > 0))
            {
                try
                {
                    buffSb.AppendLine("System Variables");
                    buffSb.AppendLine("----------------");

                    foreach (DataRowEx drEx in scriptDataSet.SystemVariables.Rows)
                    {
                        buffSb.Append(drEx["Name"]);
                        buffSb.Append(" = ");
                        buffSb.AppendLine(drEx["Value"].ToString());
                    }

                    buffSb.AppendLine();
                }
                catch (Exception)
                {
                }
            }

            updatePackageDeploymentDetail.variableReplacements = buffSb.ToString();
            if (scriptDataSet.ExecutionInfo != null)
            {
                updatePackageDeploymentDetail.deploymentEndTime = scriptDataSet.ExecutionInfo.EndTime;
            }
            else
            {
                updatePackageDeploymentDetail.deploymentEndTime = DateTime.MaxValue;
            }
            updatePackageDeploymentDetail.hadErrors = scriptDataSet.HasErrors;
            updatePackageDeploymentDetail.wasCancelled = scriptDataSet.WasCancelled;

            // The builder is reused for output messages after the variable text has been copied
            // out; setting Length to 0 empties it.
            buffSb.Length = 0; // Clearing the buffer
            // Each message is appended through its ToString followed by CRLF, so n messages give n
            // lines with a trailing line break and no messages give an empty string.
            foreach (DataMessageEx dmEx in scriptDataSet.Messages)
            {
                buffSb.Append(dmEx);
                buffSb.Append("\r\n");
            }
            updatePackageDeploymentDetail.outputMessages = buffSb.ToString();

            updatePackageDeploymentDetail.Execute();

            // A return value other than 1 throws, so the helper rolls back this row's update.
            if (1 != updatePackageDeploymentDetail.ReturnValue)
            {
                throw new ApplicationException("Failed to insert package deployment details");
            }
        }
    }
}
