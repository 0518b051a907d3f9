/*
 * Holds the result of a query run: server and login details, flags, messages, result tables, an
 * execution plan and a system-variables table. Messages, Tables and ExecutionPlan are created on
 * first read, so their getters never return null and setting them to null only discards the
 * current object. Each member has a ResetX method that restores its default and a ShouldSerializeX
 * method that reports a non-default value, the naming pattern XmlSerializer and component
 * designers look for; Reset and ShouldSerialize apply them all. Dispose releases the
 * system-variables table and every result table.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
		/// <summary>
		/// Represents an in-memory cache of data.
		/// </summary>
		[XmlSerializerAssembly("PeltaVik.XmlSerializers")]
		[Serializable]
		public class DataSetEx : IDisposable
		{
			/// <summary>
			/// Backing fields for the lazily created properties; null until first read or after a
			/// reset.
			/// </summary>
			private ExecutionPlanDataTableEx executionPlan;
			private DataMessageExCollection messages;
			private DataTableExCollection tables;

			public string AuthenticationType { get; set; } = string.Empty;

			public string DatabaseName { get; set; } = string.Empty;

			public ExecutionInfo ExecutionInfo { get; set; }

			public ExecutionPlanDataTableEx ExecutionPlan
			{
				get
				{
					// Because of this creation, reading ExecutionPlan (including from
					// ShouldSerializeExecutionPlan) leaves a new empty plan behind.
					if (executionPlan == null)
						executionPlan = new ExecutionPlanDataTableEx();
					return executionPlan;
				}
				set
				{
					executionPlan = value;
				}
			}

			public bool HasErrors { get; set; }

			public bool WasCancelled { get; set; }

			public DataMessageExCollection Messages
			{
				get
				{
					if (messages == null)
						messages = new DataMessageExCollection();
					return messages;
				}
				set
				{
					messages = value;
				}
			}

			public string ServerName { get; set; } = string.Empty;

			public DataTableEx SystemVariables { get; set; }

			public DataTableExCollection Tables
			{
				get
				{
					if (tables == null)
						tables = new DataTableExCollection();
					return tables;
				}
				set
				{
					tables = value;
				}
			}

			[XmlIgnore()]
			public object Tag { get; set; }

			public bool UseEncryption { get; set; }

			public string UserOrLoginName { get; set; } = string.Empty;

			public DataSetEx()
			{
			}

			~DataSetEx()
			{
				// Only the disposing branch does any work, so the finalizer path leaves the tables
				// alone.
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			public virtual void Reset()
			{
				// Clear...
				ResetAuthenticationType();
				ResetUseEncryption();
				ResetDatabaseName();
				ResetExecutionInfo();
				ResetExecutionPlan();
				ResetHasErrors();
				ResetWasCancelled();
				ResetMessages();
				ResetServerName();
				ResetSystemVariables();
				ResetTables();
				ResetUserOrLoginName();
			}

			public virtual bool ShouldSerialize()
			{
				// Stops at the first member with a non-default value; with only HasErrors set, the
				// check returns true once it reaches ShouldSerializeHasErrors, before
				// ShouldSerializeMessages and ShouldSerializeTables can create those collections.
				return ShouldSerializeAuthenticationType() || ShouldSerializeUseEncryption() || ShouldSerializeDatabaseName() || ShouldSerializeExecutionInfo() || ShouldSerializeExecutionPlan() || ShouldSerializeHasErrors() || ShouldSerializeWasCancelled() || ShouldSerializeMessages() || ShouldSerializeServerName() || ShouldSerializeSystemVariables() || ShouldSerializeTables() || ShouldSerializeUserOrLoginName();
			}

			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					SystemVariables?.Dispose();

					// Reading Tables here creates an empty collection if none existed, so the loop
					// simply does nothing.
					foreach (DataTableEx t in Tables)
					{
						t.Dispose();
					}
				}
			}

			public void ClearTables()
			{
				// Each table is disposed before the collection is emptied, so no disposed table
				// stays in it.
				foreach (DataTableEx t in Tables)
				{
					t.Dispose();
				}
				Tables.Clear();
			}

			/// <summary>
			/// Returns no of all rows in all tables
			/// </summary>
			/// <returns></returns>
			/// <remarks></remarks>
			public int GetTotalRowCount()
			{
				// Totals Rows.Count over all tables; with no tables the sum is 0, e.g. tables of 5
				// and 7 rows give 12.
				return Tables.Cast<DataTableEx>().Sum(dt => dt.Rows.Count);
			}

			public void ResetAuthenticationType()
			{
				this.AuthenticationType = string.Empty;
			}

			public void ResetUseEncryption()
			{
				this.UseEncryption = false;
			}

			public void ResetDatabaseName()
			{
				this.DatabaseName = string.Empty;
			}

			public void ResetExecutionInfo()
			{
				ExecutionInfo = null;
			}

			public void ResetExecutionPlan()
			{
				// The next read of ExecutionPlan creates a fresh empty plan; Messages and Tables
				// behave the same after their resets.
				this.ExecutionPlan = null;
			}

			public void ResetHasErrors()
			{
				this.HasErrors = false;
			}

			public void ResetWasCancelled()
			{
				this.WasCancelled = false;
			}

			public void ResetMessages()
			{
				this.Messages = null;
			}

			public void ResetServerName()
			{
				this.ServerName = string.Empty;
			}

			public void ResetSystemVariables()
			{
				this.SystemVariables = null;
			}

			public void ResetTables()
			{
				this.Tables = null;
			}

			public void ResetUserOrLoginName()
			{
				this.UserOrLoginName = string.Empty;
			}

			public bool ShouldSerializeAuthenticationType()
			{
				return !string.IsNullOrEmpty(this.AuthenticationType);
			}

			public bool ShouldSerializeUseEncryption()
			{
				return this.UseEncryption;
			}

			public bool ShouldSerializeDatabaseName()
			{
				return !string.IsNullOrEmpty(this.DatabaseName);
			}

			public bool ShouldSerializeExecutionInfo()
			{
				return ExecutionInfo != null;
			}

			public bool ShouldSerializeExecutionPlan()
			{
				return this.ExecutionPlan != null && this.ExecutionPlan.ShouldSerialize();
			}

			public bool ShouldSerializeHasErrors()
			{
				return this.HasErrors != false;
			}

			public bool ShouldSerializeWasCancelled()
			{
				return this.WasCancelled != false;
			}

			public bool ShouldSerializeMessages()
			{
				// Reading Messages creates an empty collection if needed, so the null test always
				// passes and Count decides.
				return this.Messages != null && this.Messages.Count != 0;
			}

			public bool ShouldSerializeServerName()
			{
				return !string.IsNullOrEmpty(this.ServerName);
			}

			public bool ShouldSerializeSystemVariables()
			{
				return this.SystemVariables != null;
			}

			public bool ShouldSerializeTables()
			{
				return this.Tables != null && this.Tables.Count != 0;
			}

			public bool ShouldSerializeUserOrLoginName()
			{
				return !string.IsNullOrEmpty(this.UserOrLoginName);
			}
		}
}
