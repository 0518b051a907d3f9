/*
 * Runs a SQL Server script over a connection this class owns and collects everything it produces
 * into a ScriptDataSetEx. SplitScript cuts the script into batches at GO lines, skipping comments
 * and quoted text. InternalExecute then applies SET options for the chosen test, plan or parse
 * mode, runs each batch through a reader, and stores result tables, row counts and server
 * messages, then undoes the options. Connect wires InfoMessage and StateChange handlers, and
 * StateChange reapplies the session settings from ConnectionSettings on every open. A Disconnect
 * during a run is deferred to the end of the run through flags under autoCloseLock, while
 * commandLock lets Cancel reach the running command from another thread.
 */
using log4net;

using PeltaVik.Configuration;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Data.SqlClient;
using PeltaVik.Diagnostics;
using PeltaVik.Licensing;
using PeltaVik.Packages;

using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;


namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// Owns one SqlConnection and one SqlCommand at a time, created by Connect and released by
	/// Disconnect or by the end of a run when auto-close applies.
	/// </summary>
	public class DatabaseExecutioner : ExecutionerBase
	{
		#region Fields
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Guards canAutoClose and forceAutoClose, which InternalExecute and Disconnect read and
		/// write from different threads.
		/// </summary>
		private readonly object autoCloseLock = new object();
		/// <summary>
		/// Guards the command field so Cancel can read it while Connect, Disconnect or
		/// PopulateCollectionInfo replace or dispose it.
		/// </summary>
		private readonly object commandLock = new object();

		/// <summary>
		/// Line of the current batch's first line within the script, given to every DataMessageEx
		/// made from a server error or info message; it starts at StartLine and moves on per batch.
		/// </summary>
		private int actualStartLine;
		/// <summary>
		/// True only while InternalExecute runs; Disconnect then sets forceAutoClose instead of
		/// closing, and the run's finally block does the close.
		/// </summary>
		private bool canAutoClose;
		private SqlCommand command;
		private SqlConnection connection;
		private MsSqlDatabaseInfo databaseInfo;
		private bool forceAutoClose;
		private readonly ServerLimitCheck serverLimitCheck;
		#endregion
		#region Events
		/// <summary>
		/// Raised once per run, before splitting; handlers may rewrite the script or report
		/// variable replacements.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler<PrepareScriptEventArgs> PrepareScript;
		#endregion

		#region Properties
		/// <summary>
		/// When set, each result table with columns gets ContainerServer and ContainerDatabase
		/// columns after the reader's own columns.
		/// </summary>
		public bool AddFakeColumns { get; set; }

		/// <summary>
		/// When set, the command and connection are released at the end of every InternalExecute
		/// and SwitchDatabase.
		/// </summary>
		public bool AutoClose { get; set; }

		/// <summary>
		/// Never makes Connect skip the ConnectionInfo query and lets the database name be copied
		/// from the live connection instead; IfMissing queries only when ConnectionInfo is null.
		/// </summary>
		public CollectConnectionInfo CollectConnectionInfo { get; set; }

		public virtual string ScriptText { get; set; } = String.Empty;

		public ConnectionInfo ConnectionInfo { get; set; }

		/// <summary>
		/// The getter lazily creates a pooled MsSqlDatabaseInfo. The setter closes any open
		/// connection so the next Connect or run builds one from the new settings.
		/// </summary>
		public MsSqlDatabaseInfo DatabaseInfo
		{
			get => databaseInfo
				?? (databaseInfo = new MsSqlDatabaseInfo { ConnectionProperties = { ConnectionStringBuilder = { Pooling = true } } });
			set
			{
				databaseInfo = value;
				if (connection != null)
				{
					connection.Close();
					connection = null;
				}
			}
		}

		/// <summary>
		/// Replaced with a fresh instance by OnBeforeExecute at the start of every run.
		/// </summary>
		public ScriptDataSetEx DataSet { get; private set; }

		/// <summary>
		/// Bit flags; InternalExecute tests TestConnect, TestExecution, ExecutionPlan and ParseOnly
		/// with bitwise AND against Undefined.
		/// </summary>
		public DatabaseExecutionOptions ExecutionOptions { get; set; } = DatabaseExecutionOptions.Execute;

		public ScriptDataGroupEx ScriptDataGroup { get; set; }

		public string DeploymentID { get; set; }

		public int DeploymentDetailID { get; set; }

		/// <summary>
		/// Writes into the connection string builder, so a change takes effect only on the next
		/// SqlConnection that Connect creates.
		/// </summary>
		public bool EnablePooling
		{
			get => DatabaseInfo.ConnectionProperties.ConnectionStringBuilder.Pooling;
			set => DatabaseInfo.ConnectionProperties.ConnectionStringBuilder.Pooling = value;
		}

		public PackableSqlScript PackableScript { get; set; }

		public Container AssociatedContainer { get; set; }

		/// <summary>
		/// Script line number reported for the first batch; errors in later batches are offset from
		/// it.
		/// </summary>
		public int StartLine { get; set; }

		protected ConnectionSettings ConnectionSettings { get; }
		#endregion

		#region Constructors
		/// <summary>
		/// A null connectionSettings falls back to ConnectionSettings.Instance.Clone(); if that
		/// result is not a ConnectionSettings, ArgumentNullException is thrown.
		/// </summary>
		public DatabaseExecutioner(ServerLimitCheck serverLimitCheck, ConnectionSettings connectionSettings)
		{
			this.serverLimitCheck = serverLimitCheck;

			if (connectionSettings == null)
				connectionSettings = ConnectionSettings.Instance.Clone() as ConnectionSettings;

			if (connectionSettings == null)
				throw new ArgumentNullException("connectionSettings");

			ConnectionSettings = connectionSettings;
		}
		#endregion

		#region Static Methods

		private static readonly Regex SearchSignRegEx = new Regex(
			@"((\-\-[^\n$]*$)|(/\*)|(\*/)|(')|(((\s+)|(^))(GO\s*?(?:\r\n|\n|\-\-[^\n$]*$|$))))",
			RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

		public static StringCollection SplitScript(string script)
		{
			var scriptCollection = new StringCollection();

			if (!String.IsNullOrEmpty(script))
			{
				script = script.NormalizeCRLF();

				string newScript;

				int start = 0,
					end = 0;

				for (Match match = SearchSignRegEx.Match(script, end); match.Success; match = SearchSignRegEx.Match(script, end))
				{
					end = match.Index + match.Length;
					// A GO match normally carries its leading whitespace, so it is longer than 2;
					// a bare "GO" value occurs only at the very start of the script.
					if (match.Value.Equals("GO", StringComparison.InvariantCultureIgnoreCase) || match.Length > 2)
					{
						if (!match.Value.StartsWith("--"))
						{
							// For "SELECT 1\r\nGO\r\nSELECT 2", the match "\r\nGO\r\n" at index 8
							// yields "SELECT 1\r\n"; start moves to 14, and the tail "SELECT 2" is
							// added after the loop.
							newScript = ProcessSection(script, start, match);
							start = end;
							if (!String.IsNullOrEmpty(newScript))
								scriptCollection.Add(newScript);
						}
					}
					else
					{
						switch (match.Value)
						{
							case "/*":
								end = ProcessComment(script, match);
								break;
							case "'":
								end = ProcessText(script, match);
								break;
						}
					}
				}

				if (start < script.Length)
				{
					newScript = script.Substring(start);
					if (!String.IsNullOrEmpty(newScript))
						scriptCollection.Add(newScript);
				}
			}

			return scriptCollection;
		}

		/// <summary>
		/// The whitespace before GO is cut off with the separator, and "\r\n" is appended. Two
		/// adjacent GO lines therefore give a section of just "\r\n", which InternalExecute skips
		/// as blank.
		/// </summary>
		private static string ProcessSection(string script, int startSplitIndex, Match match)
		{
			return script.Substring(startSplitIndex, match.Index - startSplitIndex) + "\r\n";
		}

		private static readonly Regex SearchMultilineCommentRegEx = new Regex(@"((/\*)|(\*/))",
			RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

		private static int ProcessComment(string script, Match matchOpening)
		{
			int numOpening = 1;

			int end = matchOpening.Index + matchOpening.Length;
			for (Match match = SearchMultilineCommentRegEx.Match(script, end); match.Success && numOpening > 0; match = SearchMultilineCommentRegEx.Match(script, end))
			{
				end = match.Index + match.Length;
				switch (match.Value)
				{
					case "/*":
						numOpening++;
						break;
					case "*/":
						numOpening--;
						break;
				}
			}

			if (numOpening > 0 || end >= script.Length)
				end = script.Length;

			return end;
		}

		/// <summary>
		/// Finds the index just past the closing quote of a literal whose opening quote is
		/// matchOpening. A run of quotes with an even length, such as the doubled quote in 'It''s',
		/// is an escape and scanning continues. An odd run ends the literal. An unterminated
		/// literal runs to the end of the script.
		/// </summary>
		private static int ProcessText(string script, Match matchOpening)
		{
			int end = matchOpening.Index + matchOpening.Length;
			Match match = SearchStrRegEx.Match(script, end);

			while (match.Success)
			{
				end = match.Index;
				int numCommas = CountCommas(script, end);
				end += numCommas;
				if (1 == (numCommas % 2))
					break;

				match = SearchStrRegEx.Match(script, end);
			}

			if (!match.Success || script.Length <= end)
				end = script.Length;

			return end;
		}

		/// <summary>
		/// Returns how many consecutive "'" characters start at startSearchIndex, stopping at the
		/// first other character or the end of the script.
		/// </summary>
		private static int CountCommas(string script, int startSearchIndex)
		{
			int numCommas = 0;

			for (int i = startSearchIndex; i < script.Length; i++)
			{
				if (script[i].ToString() != "'")
					break;

				numCommas++;
			}

			return numCommas;
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Returns null unless the run failed; the path is empty when no PackableScript is set.
		/// </summary>
		public override FailedScript GetFailedScript()
		{
			if (!IsFailed)
				return null;
			return new FailedScript(DatabaseInfo, DataSet, PackableScript is null ? "" : PackableScript.RelativePath);
		}

		/// <summary>
		/// The command is copied to a local under commandLock so a concurrent Disconnect cannot
		/// null it between the check and Cancel.
		/// </summary>
		public override void Cancel(bool failed, bool isUser)
		{
			base.Cancel(failed, isUser);

			lock (commandLock)
			{
				var closingCommand = command;
				if (closingCommand != null)
					closingCommand.Cancel();
			}
		}

		public override string ToString()
		{
			return "DBExecutioner '" + databaseInfo + "'";
		}

		protected override void OnBeforeExecute(BeforeExecuteEventArgs e)
		{
			var dataSet = new ScriptDataSetEx
			{
				ServerName = DatabaseInfo.ConnectionProperties.DataSource,
				DatabaseName = DatabaseInfo.ConnectionProperties.InitialCatalog,
				AuthenticationType = (DatabaseInfo.ConnectionProperties.IntegratedSecurity) ? "Windows" : "SQL",
				UserOrLoginName = DatabaseInfo.ConnectionProperties.IntegratedSecurity ? string.Format("{0}\\{1}", System.Environment.UserDomainName, System.Environment.UserName)
						: DatabaseInfo.ConnectionProperties.UserID,
				UseEncryption = DatabaseInfo.ConnectionProperties.ConnectionStringBuilder.Encrypt,
				ExecutionInfo = new ExecutionInfo { StartTime = DateTime.Now }
			};

			DataSet = dataSet;

			base.OnBeforeExecute(e);
		}

		protected override void InternalExecute(object state)
		{
			try
			{
				// Marks the run as active so any Disconnect called meanwhile only sets
				// forceAutoClose.
				lock (autoCloseLock)
				{
					canAutoClose = true;
					forceAutoClose = false;
				}

				if (connection == null)
				{
					// Connect(false) calls Disconnect, which sees canAutoClose and sets
					// forceAutoClose. A connection opened here is therefore closed again in the
					// finally block even when AutoClose is off. Returning when connection is still
					// null skips the end-of-run bookkeeping below.
					Connect(false);
					if (connection == null)
					{
						return;
					}
				}
				else if (ConnectionState.Open != connection.State)
				{
					// Reopening raises StateChange, which reapplies the session settings.
					connection.Open();
				}

				command.CommandTimeout = ConnectionSettings.CommandTimeout;

				actualStartLine = StartLine;

				// With TestConnect set, no batch is run and server messages are not recorded. Only the
				// InfoMessage handler checks the same flag.
				if ((DatabaseExecutionOptions.TestConnect & ExecutionOptions) == DatabaseExecutionOptions.Undefined)
				{
					var e = new PrepareScriptEventArgs(ScriptText);
					OnPrepareScript(e);

					if (e.Updated)
						DataSet.Text = e.Script;

					if (e.VariableReplacementResult != null && e.VariableReplacementResult.ReplacedVariables.Count > 0)
						DataSet.SystemVariables = e.VariableReplacementResult.ReplacedVariables.ToDataTableEx();

					// e.Script is split whether or not a handler changed it.
					StringCollection sc = SplitScript(e.Script);
					if (sc.Count > 0)
					{
						string executionCommand = string.Empty;
						string showPlanTextOff = string.Empty;

						// With TestExecution and ExecutionPlan, STATISTICS PROFILE is combined
						// with NOEXEC or PARSEONLY, with NoExec taking precedence. Without
						// ExecutionPlan, the first of NoExec, ParseOnly and ShowPlanText is used.
						// STATISTICS IO and TIME are added only when none of these applied.
						// executionCommand collects the matching OFF statements, run after the
						// last batch.
						if ((DatabaseExecutionOptions.TestExecution & ExecutionOptions) != DatabaseExecutionOptions.Undefined)			// Test Execution
						{
							string showplanCommand = string.Empty;
							bool hasExecutionConfig = false;
							if ((DatabaseExecutionOptions.ExecutionPlan & ExecutionOptions) != DatabaseExecutionOptions.Undefined)		// ShowPlan 
							{
								showplanCommand = "SET STATISTICS PROFILE ON";
								executionCommand = "SET STATISTICS PROFILE OFF";
								if (ConnectionSettings.NoExec)
								{
									showplanCommand = showplanCommand.AppendLine("SET NOEXEC ON");
									executionCommand = executionCommand.PrependLine("SET NOEXEC OFF");
								}
								else if (ConnectionSettings.ParseOnly)
								{
									showplanCommand = showplanCommand.AppendLine("SET PARSEONLY ON");
									executionCommand = executionCommand.PrependLine("SET PARSEONLY OFF");
								}
								else
								{
									hasExecutionConfig = true;
								}
							}
							else
							{
								if (ConnectionSettings.NoExec)
								{
									showplanCommand = "SET NOEXEC ON";
									executionCommand = "SET NOEXEC OFF";
								}
								else if (ConnectionSettings.ParseOnly)
								{
									showplanCommand = "SET PARSEONLY ON";
									executionCommand = "SET PARSEONLY OFF";
								}
								else if (ConnectionSettings.ShowPlanText)
								{
									showplanCommand = "SET SHOWPLAN_TEXT ON";
									executionCommand = "SET SHOWPLAN_TEXT OFF";
								}
								else
								{
									hasExecutionConfig = true;
								}
							}

							if (hasExecutionConfig)
							{
								if (ConnectionSettings.StatisticsIO)
								{
									showplanCommand = showplanCommand.AppendLine("SET STATISTICS IO ON");
									executionCommand = executionCommand.PrependLine("SET STATISTICS IO OFF");
								}

								if (ConnectionSettings.StatisticsTime)
								{
									showplanCommand = showplanCommand.AppendLine("SET STATISTICS TIME ON");
									executionCommand = executionCommand.PrependLine("SET STATISTICS TIME OFF");
								}
							}

							// With no option selected, nothing is sent before the batches.
							if (showplanCommand.Length > 0)
							{
								command.CommandText = showplanCommand;
								command.ExecuteNonQuery();
							}
						}
						else if ((DatabaseExecutionOptions.ExecutionPlan & ExecutionOptions) != DatabaseExecutionOptions.Undefined)		// ShowPlan
						{
							// SHOWPLAN_TEXT and SHOWPLAN_ALL must each be alone in a batch, so
							// each SET is executed separately.
							command.CommandText = "SET SHOWPLAN_TEXT OFF";
							command.ExecuteNonQuery();

							command.CommandText = "SET SHOWPLAN_ALL ON";
							command.ExecuteNonQuery();

							executionCommand = "SET SHOWPLAN_ALL OFF";
						}
						else if ((DatabaseExecutionOptions.ParseOnly & ExecutionOptions) != DatabaseExecutionOptions.Undefined)		// Parse Only
						{
							// NoExec is combined into the same batch; ShowPlanText is sent as its
							// own batch first, and its OFF statement is kept in showPlanTextOff
							// and sent after executionCommand.
							string newCommand = "SET PARSEONLY ON";
							executionCommand = "SET PARSEONLY OFF";
							if (ConnectionSettings.NoExec)
							{
								newCommand = newCommand.AppendLine("SET NOEXEC ON");
								executionCommand = executionCommand.PrependLine("SET NOEXEC OFF");
							}
							else if (ConnectionSettings.ShowPlanText)
							{
								// SHOWPLAN_TEXT must be the only statement in its batch.
								command.CommandText = "SET SHOWPLAN_TEXT ON";
								command.ExecuteNonQuery();
								showPlanTextOff = "SET SHOWPLAN_TEXT OFF";
							}

							command.CommandText = newCommand;
							command.ExecuteNonQuery();
						}

						// batchID is the index of the section within sc, including blank sections,
						// and tags every table from that batch. isFirstWarning limits the
						// rows-affected note to one per run.
						int batchID = 0;
						bool hasExecutionPlan = false;
						bool hasRowsAffected = false;
						bool isFirstWarning = true;
						foreach (string s in sc)
						{
							DataTableEx dataTable = null;

							SqlDataReader dr = null;
							// Blank sections are not sent but still advance actualStartLine and
							// batchID below.
							if (0 < s.Trim().Length)
							{
								try
								{
									if (Canceling)
										break;

									command.CommandText = s;
									dr = command.ExecuteReader();

									if (Canceling)
										break;

									// The code treats RecordsAffected as a running total for the
									// batch, so the previous value is subtracted. Totals of 3 and
									// then 5 are reported as 3 and 2 rows. A value of -1 means no
									// count is available, as for a SELECT.
									int oldRecordsAffected = 0;

									if (dr != null)
									{
										int recordsAffected;
										var multipleResultSet = false;
										do
										{
											if (Canceling)
												break;

											recordsAffected = dr.RecordsAffected;
											if (recordsAffected != -1)
											{
												var affectedSave = recordsAffected;
												if (recordsAffected >= oldRecordsAffected)
												{
													recordsAffected -= oldRecordsAffected;
												}
												oldRecordsAffected = affectedSave;

												hasRowsAffected = true;
												DataSet.Messages.Add(new DataMessageEx(string.Format("({0} row(s) affected)", recordsAffected)));
											}

											// Each result set gets its own table with the reader's
											// schema. A table with no columns, as after an UPDATE,
											// is not stored.
											dataTable = new DataTableEx { BatchID = batchID };
											dataTable.SetSchema(dr.GetSchemaTable());

											if (dataTable.Columns.Count > 0)
											{
												if (AddFakeColumns)
												{
													dataTable.Columns.Add(new FakeDataColumnEx("ContainerServer", dataTable.Columns.Count, DatabaseInfo.DataSource));
													dataTable.Columns.Add(new FakeDataColumnEx("ContainerDatabase", dataTable.Columns.Count, DatabaseInfo.DatabaseName));
													dataTable.UpdatePropertyDescriptorCache();
												}

												// Result sets that carry estimated-plan columns
												// under the ExecutionPlan option go to
												// DataSet.ExecutionPlan instead of DataSet.Tables.
												hasExecutionPlan = (DatabaseExecutionOptions.ExecutionPlan & ExecutionOptions) != DatabaseExecutionOptions.Undefined
													&& dataTable.HasEstimatedExecutionPlanColumns;

												// Rows are loaded between BeginAdd and EndAdd. If an
												// exception leaves a table mid-load, dataTable stays
												// non-null, and the finally block ends the load and
												// stores or disposes it.
												dataTable.Rows.BeginAdd();
												var dataValue = new object[dr.FieldCount];
												while (dr.Read())
												{
													dr.GetValues(dataValue);
													dataTable.Rows.Add(dataValue);
												}
												dataTable.Rows.EndAdd();

												if (!hasExecutionPlan)
												{
													DataSet.Tables.Add(dataTable);
												}
												else
												{
													DataSet.ExecutionPlan.AddTable(dataTable, true);
												}
												dataTable = null;
											}

											if (Canceling)
												break;

											// A SqlException from NextResult belongs to a later
											// statement in the batch. It is recorded and
											// NextResult is called again, so the remaining result
											// sets are still read.
											while (true)
											{
												try
												{
													multipleResultSet = dr.NextResult();
													break;
												}
												catch (SqlException ex)
												{
													if (!Canceling)
														IsFailed = true;
													DataSet.HasErrors = true;

													foreach (SqlError err in ex.Errors)
														DataSet.Messages.Add(new DataMessageEx(err, actualStartLine));
												}
											}
										}
										while (multipleResultSet);

										recordsAffected = dr.RecordsAffected;
										if (recordsAffected != -1)
										{
											if (recordsAffected >= oldRecordsAffected)
											{
												recordsAffected -= oldRecordsAffected;
											}

											// After the last result set, only a non-zero remainder
											// is reported, unlike inside the loop where a zero
											// count is reported too.
											if (recordsAffected != 0)
											{
												hasRowsAffected = true;

												var message = string.Concat("(", recordsAffected, " row(s) affected)");
												DataSet.Messages.Add(new DataMessageEx(message));
											}
										}

										if (hasRowsAffected && isFirstWarning && !ExecutionEngineSettings.Instance.SuppressRowsAffectedWarning)
										{
											isFirstWarning = false;
											DataSet.Messages.Add(new DataMessageEx("Note: The 'rows affected' displayed in this window may not be accurate due to ADO.Net limitations"));
										}
									}
								}
								catch (SqlException sqlEx)
								{
									if (! Canceling)
										IsFailed = true;
									DataSet.HasErrors = true;

									foreach (SqlError error in sqlEx.Errors)
										DataSet.Messages.Add(new DataMessageEx(error, actualStartLine));
								}
								finally
								{
									// With Never, ConnectionInfo.DatabaseName follows the live
									// connection after each batch, so a USE inside the script is
									// reflected.
									if (CollectConnectionInfo == CollectConnectionInfo.Never && ConnectionInfo != null && connection != null)
									{
										if (connection.Database != null && connection.Database.Length > 0)
											ConnectionInfo.DatabaseName = connection.Database;
									}

									if (dataTable != null)
									{
										dataTable.Rows.EndAdd();

										if (dataTable.Columns.Count > 0)
										{
											if (!hasExecutionPlan)
											{
												DataSet.Tables.Add(dataTable);
											}
											else
											{
												DataSet.ExecutionPlan.Tables.Add(dataTable);
											}
										}
										else
											dataTable.Dispose();
									}

									if (dr != null)
										dr.Close();

								}
							}

							// For the section "SELECT 1\r\n", the CRLF count is 1, so the next
							// batch starts 2 lines later, covering the SELECT line and the GO
							// line.
							actualStartLine += s.GetCRLFCount() + 1;
							batchID++;
							if (Canceling)
								break;
						}

						// The OFF statements are skipped when cancelling; otherwise they run
						// before the subclass hook.
						if (executionCommand.Length > 0 && ! Canceling)
						{
							command.CommandText = executionCommand;
							command.ExecuteNonQuery();

							if (showPlanTextOff.Length > 0)
							{
								command.CommandText = showPlanTextOff;
								command.ExecuteNonQuery();
							}
						}

						// Subclass hook, called after all batches whenever the script split into
						// at least one section.
						InternalDatabaseExecute(connection, DataSet);
					}
				}
			}
			catch (SqlException e)
			{
				if (! Canceling)
					IsFailed = true;
				DataSet.HasErrors = true;

				foreach (SqlError error in e.Errors)
					DataSet.Messages.Add(new DataMessageEx(error, actualStartLine));
			}
			catch (InvalidOperationException e)
			{
				// During a cancel, an InvalidOperationException is neither logged nor added to the
				// messages.
				if (!Canceling)
				{
					if (! Canceling)
						IsFailed = true;
					Lawg.Error(Log, e);

					DataSet.HasErrors = true;
					DataSet.Messages.Add(new DataMessageEx("An unknown error occurred while executing the given script: " + Lawg.GetExceptionMessages(e)));
				}
			}
			catch (Exception e)
			{
				if (! Canceling)
					IsFailed = true;
				Lawg.Error(Log, e);

				DataSet.HasErrors = true;
				DataSet.Messages.Add(new DataMessageEx("An unknown error occurred while executing the given script: " + Lawg.GetExceptionMessages(e)));
			}
			finally
			{
				bool disconnect;
				lock (autoCloseLock)
				{
					disconnect = AutoClose || forceAutoClose;
					canAutoClose = false;
				}

				if (disconnect)
				{
					lock (commandLock)
					{
						if (command != null)
						{
							command.Dispose();
							command = null;
						}
					}

					if (connection != null)
					{
						connection.Close();
						connection = null;
					}
				}
			}

			// Runs after the connection may already be closed. A run that produced no table, plan
			// or message, outside TestConnect, gets a single success or cancellation message.
			if (DataSet.Tables.Count == 0 && DataSet.Messages.Count == 0 && DataSet.ExecutionPlan.Tables.Count == 0
				 && (DatabaseExecutionOptions.TestConnect & ExecutionOptions) == DatabaseExecutionOptions.Undefined)
			{
				var message = new DataMessageEx();
				if (Canceling)
				{
					message.Message = "Query cancelled by User";
					message.IsError = true;
				}
				else
					message.Message = "The command(s) completed successfully.";

				DataSet.Messages.Add(message);
			}

			DataSet.WasCancelled = Canceling;
			DataSet.ExecutionInfo.EndTime = DateTime.Now;
		}

		#endregion

		#region Virtuals
		/// <summary>
		/// Empty by default; overrides receive the open connection and the run's dataset.
		/// </summary>
		protected virtual void InternalDatabaseExecute(SqlConnection connection, DataSetEx dataSet)
		{}

		/// <summary>
		/// Handlers run synchronously on the executing thread before the script is split.
		/// </summary>
		protected virtual void OnPrepareScript(PrepareScriptEventArgs e)
		{
			PrepareScript?.Invoke(this, e);
		}
		#endregion

		#region Methods

		/// <summary>
		/// Cancels any running execution before replacing the connection.
		/// </summary>
		public void Connect()
		{
			Connect(true);
		}

		public void Disconnect()
		{
			Disconnect(true);
		}

		/// <summary>
		/// Opens a connection when none exists, cancelling any running execution. It sends USE only
		/// when the current database differs by a case-insensitive comparison. A "]" in the name is
		/// doubled, so "a]b" becomes USE [a]]b].
		/// </summary>
		public void SwitchDatabase(string database)
		{
			try
			{
				if (connection == null)
				{
					Connect();
					if (connection == null)
						return;
				}
				else if (ConnectionState.Open != connection.State)
				{
					connection.Open();
				}

				if (string.Compare(connection.Database, database, StringComparison.OrdinalIgnoreCase) != 0)
				{
					command.CommandText = $"USE [{database?.Replace("]", "]]")}]";
					command.ExecuteNonQuery();
				}

				// With Never, both ConnectionInfo and DatabaseInfo take the database name the
				// server reports after the switch.
				if (CollectConnectionInfo == CollectConnectionInfo.Never && ConnectionInfo != null && connection != null)
				{
					if (connection.Database != null && connection.Database.Length > 0)
					{
						ConnectionInfo.DatabaseName = connection.Database;
						DatabaseInfo.DatabaseName = connection.Database;
					}
				}
			}
			finally
			{
				// Mirrors InternalExecute: with AutoClose, the command and connection are released
				// after the switch.
				if (AutoClose)
				{
					lock (commandLock)
					{
						if (command != null)
						{
							command.Dispose();
							command = null;
						}
					}

					if (connection != null)
					{
						connection.Close();
						connection = null;
					}
				}
			}
		}

		/// <summary>
		/// Any existing connection is dropped first. If a run is active, the drop is put off until
		/// the run ends, and the run's connection is kept as it is. The StateChange handler applies
		/// the session settings on every open, including reopens of a pooled connection.
		/// </summary>
		protected void Connect(bool cancelExecuting)
		{
			Disconnect(cancelExecuting);
			if (connection != null)
				return;
			// Reads the databaseInfo field, not the property, so DatabaseInfo must have been
			// assigned or read at least once before connecting.
			connection = new SqlConnection(databaseInfo.ConnectionProperties.ConnectionString);
			// Handlers are attached before Open so the StateChange from this first open already
			// applies the session settings.
			connection.InfoMessage += connection_InfoMessage;
			connection.StateChange += connection_StateChange;
			connection.Open();

			lock (commandLock)
			{
				command = new SqlCommand { Connection = connection };
			}

			// May replace command with one that runs the ConnectionInfo query; later uses only
			// change its CommandText.
			PopulateCollectionInfo();

			// A ConnectionInfo name "srv\inst" gives server "srv" and instance "inst"; a name
			// without a backslash keeps the instance from DatabaseInfo.
			if ((ServerLimitCheck.Track & serverLimitCheck) != 0)
			{
				string serverName = databaseInfo.ServerNameWithoutAdminTag;
				string instanceName = databaseInfo.InstanceName;
				var values = ConnectionInfo?.ServerNameWithInstanceName?.Split('\\');
				if (values != null && values.Length >= 1)
				{
					serverName = values[0];
					if (values.Length >= 2)
						instanceName = values[1];
				}
				LicenseManager.UpdateServerLicenseInfo(serverName, instanceName);
			}

			if ((ServerLimitCheck.Validate & serverLimitCheck) != 0)
			{
				ServerLimitValidation result = LicenseManager.ValidateServerLimit();
				// A limit error raises the violation and disconnects, cancelling any running
				// execution; a warning only raises the violation.
				if (ServerLimitValidation.Error == result)
				{
					OnServerLimitViolation(true);
					Disconnect();
					return;
				}
				if (ServerLimitValidation.Warning == result)
				{
					OnServerLimitViolation(false);
				}
			}
		}

		/// <summary>
		/// With cancelExecuting, a running execution is cancelled first. While a run is active, it
		/// only sets forceAutoClose. Otherwise it cancels and disposes the command and closes and
		/// disposes the connection.
		/// </summary>
		protected void Disconnect(bool cancelExecuting)
		{
			if (cancelExecuting && IsExecuting)
				Cancel(false, false);

			bool disconnect = true;
			lock (autoCloseLock)
			{
				if (canAutoClose)
				{
					disconnect = false;
					forceAutoClose = true;
				}
			}

			if (disconnect)
			{
				lock (commandLock)
				{
					if (command != null)
					{
						command.Cancel();
						command.Dispose();
						command = null;
					}
				}

				if (connection != null)
				{
					connection.Close();
					connection.Dispose();
					connection = null;
				}
			}
		}

		/// <summary>
		/// Server info and PRINT messages go to the current run's dataset, tagged with the current
		/// batch's start line. They are dropped before the first run, when DataSet is null, and
		/// under TestConnect.
		/// </summary>
		private void connection_InfoMessage(object sender, SqlInfoMessageEventArgs e)
		{
			if (DataSet != null && (DatabaseExecutionOptions.TestConnect & ExecutionOptions) == DatabaseExecutionOptions.Undefined)
			{
				foreach (SqlError error in e.Errors)
					DataSet.Messages.Add(new DataMessageEx(error, actualStartLine));
			}
		}

		/// <summary>
		/// Fires on every state change, but acts only when the connection field itself is open,
		/// which includes each reopen.
		/// </summary>
		private void connection_StateChange(object sender, StateChangeEventArgs e)
		{
			if (connection != null && ConnectionState.Open == connection.State)
			{
				SetupConnection();
			}
		}
		#endregion

		/// <summary>
		/// Leaves ConnectionInfo as it is for Never, and for IfMissing when it is already set.
		/// Otherwise it reruns the info query, and any exception leaves ConnectionInfo null.
		/// </summary>
		private void PopulateCollectionInfo()
		{
			if (CollectConnectionInfo == CollectConnectionInfo.Never)
				return;

			if (CollectConnectionInfo == CollectConnectionInfo.IfMissing && ConnectionInfo != null)
				return;

			try
			{
				ConnectionInfo = null;

				lock (commandLock)
				{
					// Assigned under commandLock because Cancel may read the command concurrently.
					command = new SqlCommand(PeltaVik.Data.SqlClient.ConnectionInfo.Script) { Connection = connection };
				}
				using (var ds = new DataSet())
				using (var da = new SqlDataAdapter())
				{
					da.SelectCommand = command;
					da.Fill(ds);
					ConnectionInfo = new ConnectionInfo(ds);
				}
			}
			catch (Exception)
			{
				ConnectionInfo = null;
			}
		}

		/// <summary>
		/// Turns off SHOWPLAN_TEXT, NOEXEC/PARSEONLY and SHOWPLAN_ALL in separate batches, since
		/// each SHOWPLAN setting must be alone in its batch. Then it sends all session options from
		/// ConnectionSettings as one batch.
		/// </summary>
		private void SetupConnection()
		{
			if (connection == null)
				return;

			using (var cmd = new SqlCommand
			{
				Connection = connection,
				CommandTimeout = ConnectionSettings.CommandTimeout,
				CommandText = "SET SHOWPLAN_TEXT OFF"
			})
			{
				cmd.ExecuteNonQuery();

				cmd.CommandText = "SET NOEXEC OFF\r\nSET PARSEONLY OFF";
				cmd.ExecuteNonQuery();

				cmd.CommandText = "SET SHOWPLAN_ALL OFF";
				cmd.ExecuteNonQuery();

				var sb = new StringBuilder(100);

				// Each option becomes one line, for example "SET ANSI_NULLS ON"; integer settings
				// are written as they are, so RowCount 0 gives "SET ROWCOUNT 0".
				sb.Append("SET ANSI_NULLS ");
				sb.AppendLine(ConnectionSettings.AnsiNulls ? "ON" : "OFF");

				sb.Append("SET ANSI_NULL_DFLT_ON ");
				sb.AppendLine(ConnectionSettings.AnsiNullDfltOn ? "ON" : "OFF");

				sb.Append("SET ANSI_PADDING ");
				sb.AppendLine(ConnectionSettings.AnsiPadding ? "ON" : "OFF");

				sb.Append("SET ANSI_WARNINGS ");
				sb.AppendLine(ConnectionSettings.AnsiWarnings ? "ON" : "OFF");

				sb.Append("SET ARITHABORT ");
				sb.AppendLine(ConnectionSettings.ArithAbort ? "ON" : "OFF");

				sb.Append("SET CONCAT_NULL_YIELDS_NULL ");
				sb.AppendLine(ConnectionSettings.ConcatNullYieldsNull ? "ON" : "OFF");

				sb.Append("SET CURSOR_CLOSE_ON_COMMIT ");
				sb.AppendLine(ConnectionSettings.CursorCloseOnCommit ? "ON" : "OFF");

				sb.Append("SET DEADLOCK_PRIORITY ");
				switch (ConnectionSettings.DeadlockPriority)
				{
					case DeadlockPriority.Normal:
						sb.AppendLine("NORMAL");
						break;
					case DeadlockPriority.Low:
						sb.AppendLine("LOW");
						break;
				}

				sb.Append("SET IMPLICIT_TRANSACTIONS ");
				sb.AppendLine(ConnectionSettings.ImplicitTransactions ? "ON" : "OFF");

				sb.Append("SET LOCK_TIMEOUT ");
				sb.AppendLine(ConnectionSettings.LockTimeout.ToString());

				sb.Append("SET NOCOUNT ");
				sb.AppendLine(ConnectionSettings.NoCount ? "ON" : "OFF");

				sb.Append("SET QUERY_GOVERNOR_COST_LIMIT ");
				sb.AppendLine(ConnectionSettings.QueryGovernorCostLimit.ToString());

				sb.Append("SET QUOTED_IDENTIFIER ");
				sb.AppendLine(ConnectionSettings.QuotedIdentifier ? "ON" : "OFF");

				sb.Append("SET ROWCOUNT ");
				sb.AppendLine(ConnectionSettings.RowCount.ToString());

				sb.Append("SET TRANSACTION ISOLATION LEVEL ");
				switch (ConnectionSettings.TransactionIsolationLevel)
				{
					case TransactionIsolationLevel.ReadCommitted:
						sb.AppendLine("READ COMMITTED");
						break;
					case TransactionIsolationLevel.ReadUncommitted:
						sb.AppendLine("READ UNCOMMITTED");
						break;
					case TransactionIsolationLevel.RepeatableRead:
						sb.AppendLine("REPEATABLE READ ");
						break;
					case TransactionIsolationLevel.Serializable:
						sb.AppendLine("SERIALIZABLE");
						break;
				}

				sb.Append("SET TEXTSIZE ");
				sb.AppendLine(ConnectionSettings.TextSize.ToString());

				cmd .CommandText = sb.ToString();
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Finds the next single quote for ProcessText.
		/// </summary>
		private static readonly Regex SearchStrRegEx = new Regex(@"(')");

		public int RetryCount { get; set; }
	}
}
