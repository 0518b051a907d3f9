using System;
using System.Text.RegularExpressions;
using PeltaVik;
using PeltaVik.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using PeltaVik.Diagnostics;
using PeltaVik.Containers.Variables;
using PeltaVik.IO;
using PeltaVik.Containers.Repository;
using PeltaVik.Xml.Serialization;
using PeltaVik.ComponentModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PeltaVik.Containers
{
	[Serializable]
	[XmlSerializerAssembly( "PeltaVik.Containers.XmlSerializers" )]
	public class EnvironmentVariable :
		ICloneable,
		ISerializable
	{
		private string description = string.Empty;

		private string name = string.Empty;

		/// <summary>
		/// Not serialized: a deserialized or cloned variable starts with -1 and is inserted as a
		/// new row when first saved.
		/// </summary>
		[NonSerialized]
		private int repositoryID = -1;

		private string value = string.Empty;

		[NonSerialized]
		private Environment environment;

		[NonSerialized]
		private object tag;

		///<summary>
		///The (user specified) textual description of the variable.
		///</summary>
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				// Saving only on an actual change avoids a repository round trip and a version
				// bump for assigning the same text.
				if ( value != description )
				{
					description = value;
					if ( null != Environment )
						Environment.OnItemModified();
					ExecuteRepositoryOperation( RepositoryOperation.InsertUpdate );
				}
			}
		}

		///<summary>
		///The (user specified) textual description of the variable.
		///</summary>
		[Browsable( false )]
		[XmlIgnore]
		public string DescriptionSilent
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		///<summary>
		///The environment to which this variable belongs.
		///</summary>
		[Browsable( false )]
		[XmlIgnore]
		public Environment Environment
		{
			get
			{
				return environment;
			}
			set
			{
				environment = value;
			}
		}

		///<summary>
		///The name of the variable.
		///</summary>
		public string Name
		{
            get { return name; }
			set
			{
                // The name is normalized before comparing, so names that normalize to the current
                // one cause no save.
                string preparedName = CombineVariable.PrepareName( value );
                if ( preparedName != name )
				{
                    name = preparedName;
					if ( null != Environment )
						Environment.OnItemModified();
					ExecuteRepositoryOperation( RepositoryOperation.InsertUpdate );
				}
			}
		}

		///<summary>
		///The name of the variable.
		///</summary>
		[Browsable( false )]
		[XmlIgnore]
		public string NameSilent
		{
			get
			{
				return name;
			}
			set
			{
                // Unlike Name, this sets the field without notifying the environment or saving to
                // the repository; the other Silent properties behave the same way.
                name = CombineVariable.PrepareName( value );
			}
		}

		///<summary>
		///The repository ID of the variable.
		///</summary>
		[Browsable( false )]
		[Category( "Debug" )]
		[XmlIgnore]
		public int RepositoryID
		{
			get
			{
				return repositoryID;
			}
			set
			{
				repositoryID = value;
			}
		}

		///<summary>
		///Object tag.
		///</summary>
		[XmlIgnore]
		[Browsable( false )]
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		///<summary>
		///The current value of the variable.
		///</summary>
		public string Value
		{
            get { return value; }
			set
			{
				if ( value != this.value )
				{
					this.value = value;
					if ( null != Environment )
						Environment.OnItemModified();
					ExecuteRepositoryOperation( RepositoryOperation.InsertUpdate );
				}
			}
		}

		///<summary>
		///The current value of the variable.
		///</summary>
		[Browsable( false )]
		[XmlIgnore]
		public string ValueSilent
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
			}
		}

		//! \ cond
		///<summary>
		///Is initial value retrieval from a repository in progress?
		///</summary>
		[NonSerialized]
		private bool initializing;
		[XmlIgnore]
		protected bool Initializing
		{
			get
			{
				return initializing;
			}
			set
			{
				initializing = value;
			}
		}
		//! \ endcond

		public EnvironmentVariable()
		{
		}

		/// <summary>
		/// Only description, name and value are restored; the environment, tag and repository ID
		/// keep their defaults.
		/// </summary>
		protected EnvironmentVariable(
			SerializationInfo info,
			StreamingContext context )
		{
			description = SerializableHelper.GetString( info, "EnvironmentVariable+description" );
			name = SerializableHelper.GetString( info, "EnvironmentVariable+name" );
			value = SerializableHelper.GetString( info, "EnvironmentVariable+value" );
		}

        /// <summary>
        /// Non-greedy match, so "&lt;$a$&gt; x &lt;$b$&gt;" yields two names, a and b, not one
        /// spanning both; Multiline has no effect here since the pattern uses no anchors.
        /// </summary>
        private static readonly Regex FindVarsRegEx = new Regex( @"(<\$(.*?)\$>)", RegexOptions.Multiline | RegexOptions.IgnoreCase );

		public static Set<string> FindVariables( string text )
		{
			// Null or empty text returns null, not an empty set; callers must check for null.
			if ( !string.IsNullOrEmpty( text ) )
			{
				Set<string> foundVars = new Set<string>( StringComparer.CurrentCultureIgnoreCase );
				FindVariables( text, foundVars );
				return foundVars;
			}
			return null;
		}

		private static void FindVariables( string text, Set<string> foundVars )
		{
			if ( !string.IsNullOrEmpty( text ) )
			{
				Match m = FindVarsRegEx.Match( text );
				// Each later search starts just past the previous match, so matches never overlap;
				// an unclosed "<$" ends the loop.
				while ( m.Success && m.Groups.Count == 3 )
				{
					Group outerGroup = m.Groups[1];
					Group innerGroup = m.Groups[2];
                    string varName = CombineVariable.PrepareName( innerGroup.ToString() );
					// Names are normalized by PrepareName before adding, and the set ignores case,
					// so "<$Foo$>" and "<$foo$>" count once.
					foundVars.Add( varName );
					int index = outerGroup.Index + outerGroup.Length;
					m = FindVarsRegEx.Match( text, index );
				}
			}
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		public virtual void GetObjectData(
			SerializationInfo info,
			StreamingContext context )
		{
			info.AddValue( "EnvironmentVariable+description", description );
			info.AddValue( "EnvironmentVariable+name", name );
			info.AddValue( "EnvironmentVariable+value", value );
		}

		public virtual EnvironmentVariable Clone()
		{
			// The clone gets no environment, so its setters cannot reach the repository during
			// InitializeFrom.
			EnvironmentVariable clone = new EnvironmentVariable();
			clone.InitializeFrom( this );
			return clone;
		}

		public virtual void InitializeFrom(
			EnvironmentVariable source )
		{
			// The three setters below would each save to the repository; the flag suppresses that
			// and the finally block clears it even if a setter throws.
			Initializing = true;
			try
			{
				Description = source.Description;
				Name = source.Name;
				Value = source.Value;
			}
			finally
			{
				Initializing = false;
			}
		}

		//! \ cond
		///<summary>
		///Execute the requested action on the repository.
		///</summary>
		///<param name="conn">The database connection to be used.</param>
		///<param name="operation">The type of operation requested.</param>
		///<returns><b>true</b> if the operation was successful; 
		///otherwise <b>false</b>.</returns>
		protected virtual bool InternalExecuteRepositoryOperation(
			SqlConnection conn,
			RepositoryOperation operation )
		{
			// A variable with no environment has no connection, version or error channel, so
			// nothing is saved and false is returned.
			Environment environment = Environment;
			if ( null == environment )
			{
				return false;
			}

			// Remove?
			if ( RepositoryOperation.Delete == operation )
			{
				// RepositoryID stays -1 until an insert succeeds, so -1 means the row was never
				// stored and there is nothing to delete.
				if ( -1 != RepositoryID )
				{
					try
					{
						uspDeleteEnvironmentVariable proc =
							new uspDeleteEnvironmentVariable( conn );
						proc.variableID = RepositoryID;
						proc.version = environment.DatabaseVersion;
						proc.Execute();
						// A return value of 1 means the row changed; only then is the
						// environment's stored version moved to the one the procedure returns,
						// keeping later calls in step with the database.
						if ( 1 == proc.ReturnValue )
						{
							// The new version is copied back so the next insert, update or delete
							// sends the current version.
							environment.DatabaseVersion = ( long )proc.version;
						}
					}
					catch ( SqlException exc )
					{
						// Database errors are passed to the environment's save-error event and not
						// rethrown, so callers see only the false result.
						string errMsg = string.Format(
							"Unable to delete the '{0}' environment variable: {1}",
							Name,
							Lawg.GetExceptionMessages( exc ) );
						environment.FireSaveError( errMsg );
						return false;
					}
				}
				else
				{
					string errMsg = string.Format(
						"Unable to delete the '{0}' environment variable: Missing repository ID",
						Name );
					environment.FireSaveError( errMsg );
					return false;
				}
			}

			// Or insert a new one?
			else if ( -1 == RepositoryID )
			{
				try
				{
					uspInsertEnvironmentVariable proc =
						new uspInsertEnvironmentVariable( conn );
					proc.environmentID = environment.RepositoryID;
					proc.name = Name;
					proc.value = Value;
					proc.version = environment.DatabaseVersion;
					proc.description = Description;
					proc.Execute();
					if ( 1 == proc.ReturnValue )
					{
						// Storing the new ID here makes every later Replace an update instead of a
						// second insert.
						RepositoryID = ( int )proc.variableID;
						environment.DatabaseVersion = ( long )proc.version;
					}
				}
				catch ( SqlException exc )
				{
					string errMsg = string.Format(
						"Unable to insert the '{0}' environment variable: {1}",
						Name,
						Lawg.GetExceptionMessages( exc ) );
					environment.FireSaveError( errMsg );
					return false;
				}
			}

			// Or, then again, just update an existing one?
			else
			{
				try
				{
					uspUpdateEnvironmentVariable proc =
						new uspUpdateEnvironmentVariable( conn );
					proc.name = Name;
					proc.value = Value;
					proc.description = Description;
					proc.variableID = RepositoryID;
					proc.version = environment.DatabaseVersion;
					proc.Execute();
					if ( 1 == proc.ReturnValue )
					{
						environment.DatabaseVersion = ( long )proc.version;
					}
				}
				catch ( SqlException exc )
				{
					string errMsg = string.Format(
						"Unable to update the '{0}' environment variable: {1}",
						Name,
						Lawg.GetExceptionMessages( exc ) );
					environment.FireSaveError( errMsg );
					return false;
				}
			}
			// True is returned even when the procedure's return value was not 1; only a
			// SqlException or a missing ID yields false.
			return true;
		}
		//! \ endcond

		///<summary>
		///Execute the requested action on the repository.
		///</summary>
		///<param name="operation">Type of database operation to execute.</param>
		///<returns><b>true</b> if the operation was successful; otherwise <b>false</b>.</returns>
		public bool ExecuteRepositoryOperation(
			RepositoryOperation operation )
		{
			return ExecuteRepositoryOperation(
				null,
				operation,
				true );
		}

		///<summary>
		///Execute the requested action on the repository.
		///</summary>
		///<param name="conn">The database connection to use.</param>
		///<param name="operation">The type of DB operation to execute.</param>
		///<returns><b>true</b> if operation was successful; otherwise <b>false</b>.</returns>
		public bool ExecuteRepositoryOperation(
			SqlConnection conn,
			RepositoryOperation operation )
		{
			return ExecuteRepositoryOperation( conn, operation, true );
		}

		///<summary>
		///Execute the requested action on the repository.
		///</summary>
		///<param name="conn">The database connection to usage.</param>
		///<param name="operation">The DB operation to execute.</param>
		///<param name="closeConnection"><b>true</b> to close the connection; otherwise <b>false</b>.</param>
		///<returns>Returns True if operation was successful; otherwise False.</returns>
		public bool ExecuteRepositoryOperation(
			SqlConnection conn,
			RepositoryOperation operation,
			bool closeConnection )
		{
			bool result = false;
			// While Initializing is set, no repository call is made and false is returned, so
			// InitializeFrom copies fields without writing each one to the database.
			if ( !Initializing )
			{
				try
				{
					if ( null == conn )
					{
						if ( null != this.Environment )
						{
							conn = this.Environment.RepositoryConnection;
						}
						// Only a caller-supplied connection can be kept open; the fallback
						// connection is owned here.
						closeConnection = true;
					}
					if ( null != conn )
					{
						result = InternalExecuteRepositoryOperation(
							conn,
							operation );
					}
				}
				finally
				{
					// A connection taken from the environment is always disposed, even when the
					// caller passed false, because closeConnection is forced true whenever conn
					// was null.
					if ( null != conn && closeConnection )
					{
						conn.Dispose();
					}
				}
			}
			return result;
		}

		///<summary>
		///Resets the variable description to its default value.
		///</summary>
		public void ResetDescription()
		{
			Description = string.Empty;
		}

		///<summary>
		///Resets the variable name to its default value.
		///</summary>
		public void ResetName()
		{
			Name = string.Empty;
		}

		///<summary>
		///Resets the variable value to its default value.
		///</summary>
		public void ResetValue()
		{
			Value = string.Empty;
		}

		///<summary>
		///Returns <b>true</b> if description should be serialized;
		///otherwise <b>false</b>.
		///</summary>
		public bool ShouldSerializeDescription()
		{
			// Empty strings are left out of serialization, since they equal the defaults.
			return !string.IsNullOrEmpty( Description );
		}

		///<summary>
		///Returns <b>true</b> if name should be serialized;
		///otherwise <b>false</b>.
		///</summary>
		public bool ShouldSerializeName()
		{
			return !string.IsNullOrEmpty( Name );
		}

		///<summary>
		///Returns <b>true</b> if value should be serialized;
		///otherwise <b>false</b>.
		///</summary>
		public bool ShouldSerializeValue()
		{
			return !string.IsNullOrEmpty( Value );
		}
	}
}
