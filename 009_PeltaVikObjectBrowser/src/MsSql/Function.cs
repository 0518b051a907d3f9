#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using PeltaVik;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.ObjectBrowser;
using PeltaVik.UI;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
	{
	/// <summary>
	/// Extends the
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.MsSqlSchemaSource">MsSqlSchemaSource</see>
	/// class and represents User Defined Function source.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class Function : MsSqlSchemaSource
		{
		#region Private Fields

		/// <summary>
		/// Built lazily from SMO; null means not loaded yet or cleared by a refresh.
		/// </summary>
		[NonSerialized]
		private IList<FunctionParameter> parameters;
		[NonSerialized]
		private	FunctionReturnValue returnValue;
		private readonly Microsoft.SqlServer.Management.Smo.UserDefinedFunction smoFunction;

		#endregion Private Fields

		//=========================================================

		#region Constructor(s)

		public Function(Server server, Microsoft.SqlServer.Management.Smo.UserDefinedFunction smoFunction)
			: base(server, smoFunction)
			{
			this.smoFunction = smoFunction;
			} // ctor

		#endregion Constructor(s)

		//=========================================================

		#region Public Properties

		/// <summary>
		/// Indicates if this source has a scriptable select statement. Overriden to return true.
		/// </summary>
		[Browsable(false)]
		public override bool CanScriptSelect
			{
			get { return true; }
			} // CanScriptSelect

		/// <summary>
		/// Gets if the object is a system object.
		/// </summary>
		[Browsable(false)]
		public override bool IsSystemObject
			{
			get
				{
				try
					{
					if (null != SMOFunction)
						return SMOFunction.IsSystemObject;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Indicates if this function is scalar (true), or table(false).
		/// </summary>
		[Browsable(false)]
		public virtual bool IsScalar
			{
			// Always false here, whatever the SMO FunctionType is; ScriptSelect and ReturnValue
			// check FunctionType directly.
			get { return false; }
			}

		/// <summary>
		/// Gets the SMO Function object for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual Microsoft.SqlServer.Management.Smo.UserDefinedFunction SMOFunction
			{
			get { return smoFunction; }
			} // SMOFunction

		/// <summary>
		/// Gets or sets the <see cref="FunctionParameter"/> objects for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public IList<FunctionParameter> Parameters
			{
			get
				{
				//	Not critical. Allows some sharing performance improvement
				//	with fewer locks.
				//
				if (null == parameters)
					{
					//	Lock the Source.
					//
					if (LockConnection())
						{
						try
							{
							//	Still doesn't exist? (Defend against another thread
							//	reaching here while you were locked.
							//
							if ((null == parameters) && (null != SMOFunction))
								{
								List<FunctionParameter> tempParameters = new List<FunctionParameter>();
								// SortOrder starts at 1 in SMO collection order; the return value
								// uses int.MaxValue so it sorts after every parameter.
								int sortOrder = 1;

								foreach (Microsoft.SqlServer.Management.Smo.UserDefinedFunctionParameter smoParameter in SMOFunction.Parameters)
									{
									FunctionParameter p = new FunctionParameter(smoParameter);
									p.SortOrder = sortOrder++;
									tempParameters.Add(p);
									}

								// The list is published only once complete and read-only, so other
								// threads never see a half-filled list and callers cannot change
								// it.
								parameters = tempParameters.AsReadOnly();
								}
							}

						finally
							{
							//	You're done.
							//
							UnlockConnection();
							}
						} // if Source was not locked
					} // if parameters do not already exist

				return parameters;
				} // get

			protected set
				{
				//	This is a weak way of making the property
				//	not settable. It simply releases it for
				//	automatic reconstruction rather than allowing
				//	client to set to any value. Good enough.
				//
				if (null != parameters)
					{
					//	Not critical. Allows some sharing performance improvement
					//	with fewer locks.
					//
					if (null != parameters)
						{
						//	Lock the Source.
						//
						if (LockConnection())
							{
							try
								{
								//	Still exists? (Defend against another thread
								//	reaching here while you were locked.
								//
								if (null != parameters)
									parameters = null;
								}

							finally
								{
								//	You're done.
								//
								UnlockConnection();
								}
							} // if Source was not locked
						} // if parameters still exist
					} // if not null
				} // set
			} // Parameters

		/// <summary>
		/// Gets the return value.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public FunctionReturnValue ReturnValue
			{
			get
				{
				//	Not critical. Allows some sharing performance improvement
				//	with fewer locks.
				//
				if (null == returnValue)
					{
					//	Lock the Source.
					//
					if (LockConnection())
						{
						try
							{

							//	Still doesn't exist? (Defend against another thread
							//	reaching here while you were locked.
							//
							if ((null == returnValue) && (null != SMOFunction) &&
								(Microsoft.SqlServer.Management.Smo.UserDefinedFunctionType.Scalar == SMOFunction.FunctionType))
								{
								returnValue = new FunctionReturnValue(SMOFunction.DataType);
								}
							}

						finally
							{
							//	You're done.
							//
							UnlockConnection();
							}
						} // if Source was not locked
					} // if return value does not already exist

				return returnValue;
				} // get

			protected set
				{
				//	This is a weak way of making the property
				//	not settable. It simply releases it for
				//	automatic reconstruction rather than allowing
				//	client to set to any value. Good enough.
				//
				if (null != returnValue)
					{
					//	Not critical. Allows some sharing performance improvement
					//	with fewer locks.
					//
					if (null != returnValue)
						{
						//	Lock the Source.
						//
						if (LockConnection())
							{
							try
								{
								//	Still exists? (Defend against another thread
								//	reaching here while you were locked.
								//
								if (null != returnValue)
									returnValue = null;
								}

							finally
								{
								//	You're done.
								//
								UnlockConnection();
								}
							} // if Source was not locked
						} // if return value still exists
					} // if not null
				} // set
			} // ReturnValue

		#endregion Public Properties

		//=========================================================

		#region Public Methods

		public override void PopulateFolder(SourceFolderBase folder)
			{
			base.PopulateFolder(folder);

			// Base folders are filled first; if the lock fails, the function-specific items are
			// skipped without error.
			if ((null != SMOFunction) && LockConnection())
				{
				try
					{
					bool addParameters = false;
					bool addReturns = false;

					if (folder.ChildSourceType == typeof(FunctionParameter))
						{
						addParameters = true;
						}

					else if (folder.ChildSourceType == typeof(FunctionReturnValue))
						{
						addReturns = true;
						}

					else if (folder.ChildSourceType == typeof(Parameter))
						{
						// A folder of the base Parameter type shows both parameters and the return
						// value.
						addParameters = addReturns = true;
						}

					if (true == addParameters)
						{
						foreach (FunctionParameter p in Parameters)
							folder.Items.Add(p);
						}

					if (true == addReturns)
						{
						FunctionReturnValue v = ReturnValue;

						if (null != v)
							folder.Items.Add(v);
						}
					}

				finally
					{
					UnlockConnection();
					}
				}
			} // PopulateFolder()

		public override void RefreshFolder(SourceFolderBase folder)
			{
			base.RefreshFolder(folder);

			if ((null != SMOFunction) && LockConnection())
				{
				try
					{
					if ((folder.ChildSourceType == typeof(FunctionParameter) ||
						folder.ChildSourceType == typeof(FunctionReturnValue) ||
						folder.ChildSourceType == typeof(Parameter)))
						{
						// The SMO collection is reloaded before the caches are cleared, so the
						// next read builds from fresh data.
						SMOFunction.Parameters.Refresh(true);
						Parameters = null;
						ReturnValue = null;
						}
					}

				finally
					{
					UnlockConnection();
					}
				}
			} // RefreshFolder()

		/// <summary>
		/// Refreshes the underlying SMO object.
		/// </summary>
		public override void RefreshSMOObject()
			{
			base.RefreshSMOObject();

			if (null != SMOFunction)
				{
				SMOFunction.Parameters.Refresh(true);
				Parameters = null;
				ReturnValue = null;
				}
			} // RefreshSMOObject()

		/// <summary>
		/// Returns a script that selects this object.
		/// </summary>
		public override string ScriptSelect()
			{
			if (null == SMOFunction)
				return string.Empty;

			StringBuilder sb = new StringBuilder(100);

			if (Microsoft.SqlServer.Management.Smo.UserDefinedFunctionType.Scalar == SMOFunction.FunctionType)
				{
				// Scalar functions are called in the select list, table functions in FROM; e.g. a
				// table function dbo.F(@a int) gives "SELECT *", "FROM [dbo].[F]", "    (", "
				// <@a, int>", "    )".
				sb.Append("SELECT [");
				}
			
			else
				{
				sb.AppendLine("SELECT *");
				sb.Append("FROM [");
				}
			
			// Without a schema, the name alone is bracketed, e.g. "[F]".
			if (0 != Schema.Length)
				{
				sb.Append(Schema);
				sb.Append("].[");
				}

			sb.Append(Name);
			sb.AppendLine("]");
			sb.AppendLine("    (");

			if (0 == Parameters.Count)
				{
				// A placeholder is used when the function has no parameters, so the script still
				// has a template slot.
				sb.AppendLine("    <Parameters,,>");
				}
			else
				{
				int end = Parameters.Count - 1;

				for (int i = 0; i < Parameters.Count; i++)
					{
					FunctionParameter p = Parameters[i];

					sb.Append("    <");
					sb.Append(p.Name);
					sb.Append(", ");
					sb.Append(p.FullDataType);

					// Every parameter but the last ends with a comma.
					if (end == i)
						{
						sb.AppendLine(">");
						}

					else
						{
						sb.AppendLine(">,");
						}
					} // for i
				} // if no parameters

			sb.Append("    )");

			return sb.ToString();
			} // ScriptSelect()

		#endregion Public Methods
		} // end class
	} // end namespace
