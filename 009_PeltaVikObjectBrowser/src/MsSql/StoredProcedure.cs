/*
 * Wraps an SMO stored procedure for the object browser. It exposes the procedure's parameters and
 * a synthetic return value as child items, and it generates an EXECUTE script. Parameters and
 * ReturnValue are built lazily on first read under LockConnection and then cached. RefreshFolder
 * and RefreshSMOObject reload the SMO parameter collection and clear both caches, so the next read
 * rebuilds them. PopulateFolder chooses which children to add from the folder's ChildSourceType,
 * and ScriptExecute reads Parameters to emit DECLARE, SET and EXECUTE sections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// A stored procedure.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class StoredProcedure : MsSqlSchemaSource
	{
		/// <summary>
		/// Cached wrapper list. It stays null until Parameters is first read and is reset to null
		/// by refreshes.
		/// </summary>
		[NonSerialized]
		private IList<StoredProcedureParameter> parameters = null;
		/// <summary>
		/// Created on demand by ReturnValue and cleared together with the parameter cache on
		/// refresh.
		/// </summary>
		[NonSerialized]
		private StoredProcedureReturnValue returnValue = null;
		private readonly Microsoft.SqlServer.Management.Smo.StoredProcedure smoStoredProcedure;

		/// <summary>
		/// The server goes to MsSqlSchemaSource, and the SMO procedure is also kept here for typed
		/// access.
		/// </summary>
		public StoredProcedure(Server server, Microsoft.SqlServer.Management.Smo.StoredProcedure smoStoredProcedure) :
			base(server, smoStoredProcedure)
		{
			this.smoStoredProcedure = smoStoredProcedure;
		}

		#region ObjectBase Overrides
		/// <summary>
		/// Gets a value indicating whether the ScriptExecute method is supported.
		/// </summary>
		[Browsable(false)]
		public override bool CanScriptExecute
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the object is a system object.
		/// </summary>
		[Browsable(false)]
		public override bool IsSystemObject
		{
			get
			{
				// An SmoException while reading the flag is treated as not being a system object.
				try
				{
					if (SMOStoredProcedure != null)
					{
						return SMOStoredProcedure.IsSystemObject;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		#endregion

		#region Behaviors
		/// <summary>
		/// Populates the sub items in a folder.
		/// </summary>
		/// <param name="folder">The folder to populate.</param>
		public override void PopulateFolder(SourceFolderBase folder)
		{
			base.PopulateFolder(folder);

			if (SMOStoredProcedure != null && LockConnection())
			{
				try
				{
					// A folder typed as the base Parameter type receives both the parameters and
					// the return value. Any other child type adds nothing beyond what
					// base.PopulateFolder added.
					bool getParameters = false;
					bool getReturnValue = false;

					if (folder.ChildSourceType == typeof(StoredProcedureParameter))
					{
						getParameters = true;
					}
					else if (folder.ChildSourceType == typeof(StoredProcedureReturnValue))
					{
						getReturnValue = true;
					}
					else if (folder.ChildSourceType == typeof(Parameter))
					{
						getParameters = true;
						getReturnValue = true;
					}

					if (getParameters)
					{
						// Wrappers are added in SMO collection order, with SortOrder values
						// starting at 1.
						foreach (ObjectBase item in Parameters)
						{
							folder.Items.Add(item);
						}
					}

					if (getReturnValue)
					{
						// Added after the parameters. Its SortOrder of int.MaxValue keeps it last
						// when items are sorted.
						folder.Items.Add(ReturnValue);
					}
				}
				finally
				{
					UnlockConnection();
				}
			}
		}
		/// <summary>
		/// Refreshes the sub items in a folder.
		/// </summary>
		/// <param name="folder">The folder to refresh.</param>
		public override void RefreshFolder(SourceFolderBase folder)
		{
			base.RefreshFolder(folder);

			if (SMOStoredProcedure != null && LockConnection())
			{
				try
				{
					if (folder.ChildSourceType == typeof(StoredProcedureParameter) ||
						folder.ChildSourceType == typeof(StoredProcedureReturnValue) ||
						folder.ChildSourceType == typeof(Parameter))
					{
						// Reload the SMO parameters first, then drop both caches, so the next
						// Parameters or ReturnValue read rebuilds from the fresh collection.
						SMOStoredProcedure.Parameters.Refresh(true);
						Parameters = null;
						ReturnValue = null;
					}
				}
				finally
				{
					UnlockConnection();
				}
			}
		}
		/// <summary>
		/// Refreshes the SMO object.
		/// </summary>
		public override void RefreshSMOObject()
		{
			base.RefreshSMOObject();

			if (SMOStoredProcedure != null)
			{
				// Does the same reload and clear as RefreshFolder, but without a folder-type check
				// and without taking the connection lock.
				SMOStoredProcedure.Parameters.Refresh(true);
				Parameters = null;
				ReturnValue = null;
			}
		}
		/// <summary>
		/// Scripts execute commands for the server object.
		/// </summary>
		/// <returns>The scripted exec commands as a string.</returns>
		public override string ScriptExecute()
		{
			if (SMOStoredProcedure != null)
			{
				// Three builders are filled side by side and joined at the end: declarations, then
				// SET placeholders, then the EXECUTE call.
				var createScript = new StringBuilder(100);
				var sets = new StringBuilder(100);
				var execScript = new StringBuilder(100);

				createScript.AppendLine("DECLARE @RC int");
				// The return status is captured in @RC. When Schema is empty the schema prefix is
				// left out, giving EXECUTE @RC = [Name].
				execScript.Append("EXECUTE @RC = [");
				if (Schema.Length > 0)
				{
					execScript.Append(Schema);
					execScript.Append("].[");
				}
				execScript.Append(Name);
				execScript.AppendLine("]");
				if (Parameters.Count > 0)
				{
					sets.AppendLine("-- TODO: Set parameter values");
					// c is the last index. Only that parameter ends with a bare newline, and every
					// other one ends with a comma.
					int c = Parameters.Count - 1;
					for (int i = 0; i < Parameters.Count; i++)
					{
						StoredProcedureParameter parameter = Parameters[i];
						createScript.Append("DECLARE ");
						createScript.Append(parameter.Name);
						createScript.Append(" ");
						createScript.AppendLine(parameter.FullDataType);
						sets.Append("SET ");
						sets.Append(parameter.Name);
						sets.Append(" = <");
						sets.Append(parameter.Name);
						sets.Append(", ");
						sets.Append(parameter.FullDataType);
						sets.AppendLine(">");
						execScript.Append("    ");
						execScript.Append(parameter.Name);
						if (parameter.IsOutputParameter)
						{
							execScript.Append(" OUTPUT");
						}
						// For example, with parameters @a int and @b int OUTPUT, the exec section
						// gets the line "    @a," followed by "    @b OUTPUT".
						if (c == i)
						{
							execScript.AppendLine();
						}
						else
						{
							execScript.AppendLine(",");
						}
					}
					sets.AppendLine();
				}
				createScript.AppendLine();
				// The result is the DECLARE block and a blank line, then the SET block with its
				// own trailing blank line, then the EXECUTE statement.
				return createScript + sets.ToString() + execScript;
			}
			// When there is no SMO object, the script is empty.
			return string.Empty;
		}
		#endregion

		#region Browsables
		/// <summary>
		/// Gets the SMO stored procedure object.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Exception type cast and consolidation doubling coupling")]
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.StoredProcedure SMOStoredProcedure
		{
			get
			{
				return smoStoredProcedure;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets a list of the parameters.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public IList<StoredProcedureParameter> Parameters
		{
			get
			{
				// Checked again inside the lock so that a list built in the meantime is not
				// rebuilt. If LockConnection fails and nothing is cached yet, null is returned.
				if (parameters == null && LockConnection())
				{
					try
					{
						if (parameters == null && SMOStoredProcedure != null)
						{
							var list = new List<StoredProcedureParameter>();
							int sortOrder = 1;
							foreach (Microsoft.SqlServer.Management.Smo.StoredProcedureParameter smoSpParameter in SMOStoredProcedure.Parameters)
							{
								var param = new StoredProcedureParameter(smoSpParameter);
								param.SortOrder = sortOrder++;
								list.Add(param);
							}
							// Stored as a read-only wrapper, so callers cannot add or remove
							// parameters.
							parameters = list.AsReadOnly();
						}
					}
					finally
					{
						UnlockConnection();
					}
				}
				return parameters;
			}
			
			// The assigned value is ignored, and any set only clears the cache. This is how the
			// refresh methods invalidate it.
			protected set
			{
				if (parameters != null && LockConnection())
				{
					try
					{
						if (parameters != null)
						{
							parameters = null;
						}
					}
					finally
					{
						UnlockConnection();
					}
				}
			}
		}
		/// <summary>
		/// Gets the return value.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public StoredProcedureReturnValue ReturnValue
		{
			get
			{
				if (null == returnValue && LockConnection())
				{
					try
					{
						if (null == returnValue)
						{
							// The return value has no SMO backing, so a single parameterless
							// instance is enough.
							returnValue = new StoredProcedureReturnValue();
						}
					}
					finally
					{
						UnlockConnection();
					}
				}
				return returnValue;
			}

			// As with the Parameters setter, the value is ignored and the cached instance is
			// discarded.
			protected set
			{
				if (null != returnValue && LockConnection())
				{
					try
					{
						if (null != returnValue)
						{
							returnValue = null;
						}
					}
					finally
					{
						UnlockConnection();
					}
				}
			}
		}
		#endregion
	}
}
