using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Xml.Serialization;
using PeltaVik.Collections.Generic;
using PeltaVik.ComponentModel;
using PeltaVik.Diagnostics;
using PeltaVik.Containers.Repository;
using PeltaVik.Design;

namespace PeltaVik.Containers
{
	[Serializable, Description( "Dynamic Container" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( ObjectBaseConverter ) ), XmlSerializerAssembly( "PeltaVik.Containers.XmlSerializers" )]
	public class DynamicContainer : Container
	{
		#region Static Methods & Fields

		private static readonly Type[] ValidChildTypes = new Type[]{
			typeof( DynamicContainerReference ),
			typeof( DynamicContainerQuery )
		};

		#endregion

		#region Public Properties

		[ XmlIgnore, Browsable( false )]
		public override bool AllowDuplicateItems
		{
			get
			{
				//Do not allow duplicate items in dynamic containers
				return false;
			}
		}

		[ Browsable( false )]
		public override int DatabaseCount
		{
			get
			{
				// -1 means unknown. The count only exists once the query has been evaluated
				// against a server.
				return -1;//Only know this after parsing the query and evaluating it against a server
			}
		}

		[ Browsable( false )]
		public override int DistinctServerCount
		{
			get
			{
				return -1;//Only know this after parsing the query and evaluating it against a server
			}
		}

		public override bool ShouldMergeItems
		{
			get
			{
				return false;//Dynamic containers should not auto-merge
			}
		}

		[ XmlIgnore, Browsable( false )]
		public override string State
		{
			get
			{
				//Signal error if the reference is missing
				if ( "missing" == Reference.State )
				{
					return "badref";
				}
				else
				{
					return "normal";
				}
			}
		}
		
		/// <summary>
		/// Reference associated with this Dynamic Container
		/// </summary>
		[ Browsable( false ), XmlIgnore, Description(
			"A reference to a Container that the query will be executed against to " +
			"gather databases dynamically." )]
		public DynamicContainerReference Reference
		{
			get
			{
				//If there is a containerreference, return it.
				foreach(ObjectBase item in Items)
				{
					if( item is DynamicContainerReference )
					{
						return item as DynamicContainerReference;
					}
				}

				//Otherwise, create a new instance, add it to this dynamic container so
				//that it gets initialized, and then return it.
				DynamicContainerReference retval = new DynamicContainerReference();
				// Reading Reference or Query adds a fresh child when none exists, so a read
				// changes Items. Reset, ShouldSerialize, Equals, State and
				// FindEnvironmentVariables can all add these children this way.
				Items.Add( retval );
				return retval;
			}
			set
			{
				// Only the first matching child is removed before the new value is added. Passing
				// null leaves none, but the next read of the property creates a new one.
				foreach(ObjectBase item in Items)
				{
					if( item is DynamicContainerReference )
					{
						item.Remove();
						break;
					}
				}

				if ( null != value )
				{
					Items.Add( value );
				}
			}
		}

		/// <summary>
		/// Query associated with this Dynamic Container
		/// </summary>
		[ Browsable( false ), XmlIgnore, Description(
			"The query associated with this Dynamic Container.")]
		public DynamicContainerQuery Query
		{
			get
			{
				//If there is a containerquery, return it.
				foreach(ObjectBase item in Items)
				{
					if( item is DynamicContainerQuery )
					{
						return item as DynamicContainerQuery;
					}
				}

				//Otherwise, create a new instance, add it to this dynamic container so
				//that it gets initialized, and then return it.
				DynamicContainerQuery retval = new DynamicContainerQuery();
				Items.Add( retval );
				return retval;
			}
			set
			{
				foreach(ObjectBase item in Items)
				{
					if( item is DynamicContainerQuery )
					{
						item.Remove();
						break;
					}
				}

				if ( null != value )
				{
					Items.Add( value );
				}
			}
		}

		#endregion

		#region Constructors

		public DynamicContainer() : base() 
		{}

		protected DynamicContainer( System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context ) : base( info, context )
		{}

		#endregion

		#region Object Implementation

		public override bool Equals( object obj )
		{
			try
			{
				if ( base.Equals( obj ) )
				{
					DynamicContainer other = obj as DynamicContainer;

					//If all sub-comparisons (hash codes, null, etc) are equal
					if ( null != other &&
						Query == other.Query &&
						Reference == other.Reference )
					{
						return true;
					}
				}
			}
			catch ( Exception )
			{}

			return false;
		}

		public override void FindEnvironmentVariables( Set<string> foundVars,
			Dictionary<ObjectBase, Set<string>> varToObjectMap )
		{
			//Search the text of queries for environment variables
			Set<string> list = EnvironmentVariable.FindVariables( Query.Text );

			// An entry is written to the map only when the query uses at least one variable. Such
			// an entry replaces any earlier list for this container.
			if ( null != list && 0 != list.Count )
			{
				foundVars.AddMany( list );
				varToObjectMap[ this ] = list;
			}
		}

		/// <summary>
		/// Serves as a hash function for a particular type,
		/// suitable for use in hashing algorithms and data structures like a hash table. 
		/// </summary>
		/// <returns>A hash code for the current ObjectBase.</returns>
		public override int GetHashCode()
		{
			// Equals only returns true when base.Equals does, so the base hash stays consistent
			// with it.
			return base.GetHashCode ();
		}

		public override string GetNameFormat()
		{
			return "New Dynamic Container {0}";
		}

		public override Type[] GetValidChildTypes()
		{
			return ValidChildTypes;
		}

		public override void Reset()
		{
			base.Reset();

			ResetReference();
			ResetQuery();
		}

		public override bool ShouldSerialize()
		{
			return base.ShouldSerialize()
				|| ShouldSerializeReference()
				|| ShouldSerializeQuery();
		}

		#endregion

		#region Non-Public Methods

		protected override ObjectBase CreateInstance()
		{
			return new DynamicContainer();
		}

		protected override bool InternalExecuteRepositoryOperation( SqlConnection conn, RepositoryOperation operation )
		{
			Environment env = Environment;

			// Every return below, including the early error returns, passes through the finally
			// block, so this call is always matched by EndRepoCredentialsUpdate.
			BeginRepoCredentialsUpdate();

			try
			{
				//Delete
				if ( RepositoryOperation.Delete == operation )
				{
					if ( null == env )
					{
						FireSaveError( string.Format(
							"Unable to delete the '{0}' dynamic container: " +
							"There is no associated Environment",
							this.Name ) );
						return false;
					}

					if ( -1 != RepositoryID )
					{
						try
						{
							uspDeleteDynamicContainer procedure = new uspDeleteDynamicContainer( conn );
							procedure.containerID = RepositoryID;
							// The current environment version goes in and the procedure hands back
							// the new one. It is copied back only on success, so the next save
							// sends the version the store now holds.
							procedure.version = env.DatabaseVersion;
							procedure.Execute();

							if ( 1 == procedure.ReturnValue )
							{
								env.DatabaseVersion = (long)procedure.version;
							}
						}
						catch ( SqlException ex )
						{
							FireSaveError( string.Format(
								"Unable to delete the '{0}' dynamic container: {1}",
								this.Name, Lawg.GetExceptionMessages( ex ) ) );
							return false;
						}
					}
					else
					{
						FireSaveError( string.Format(
							"Unable to delete the '{0}' dynamic container: " +
							"Missing repository ID",
							this.Name ) );
						return false;
					}
				}
				else
				{
					//Cache some parameter values
					string referenceValue = Reference.ReferencePath;
					string queryValue = Query.Text;

					// A RepositoryID of -1 means the record has not been stored yet, so the save
					// inserts it. Any other value means the save updates the existing record.
					if ( -1 == RepositoryID )
					{
						//Insert a new dynamic container
						if ( null == env )
						{
							FireSaveError( string.Format(
								"Unable to insert the '{0}' dynamic container: " +
								"There is no associated Environment",
								this.Name ) );
							return false;
						}
						try
						{
							// Containers placed directly under the Environment, or under a parent
							// that is not a Folder, are saved with parent folder -1.
							int parentFolderID = -1;
							Folder parentFolder = Parent as Folder;

							if ( null != parentFolder && !( parentFolder is Environment ) )
							{
								parentFolderID = parentFolder.RepositoryID;
							}

							uspInsertDynamicContainer procedure = new uspInsertDynamicContainer( conn );
							procedure.description = Description;
							procedure.environmentID = env.RepositoryID;
							procedure.name = Name;
							procedure.parentFolderID = parentFolderID;
							procedure.query = queryValue;
							procedure.referenceContainerPath = referenceValue;
							procedure.version = env.DatabaseVersion;
							procedure.Execute();

							// The ID and the new environment version are taken only when the
							// procedure returns 1. Other return values raise no error, and the
							// method still returns true.
							if ( 1 == procedure.ReturnValue )
							{
								RepositoryID = (int)procedure.containerID;
								env.DatabaseVersion = (long)procedure.version;
							}
						}
						catch ( SqlException ex )
						{
							FireSaveError( string.Format(
								"Unable to insert the '{0}' dynamic container: {1}",
								this.Name, Lawg.GetExceptionMessages( ex ) ) );
							return false;
						}
					}
					else
					{
						//Update the existing dynamic container
						if ( null == env )
						{
							FireSaveError( string.Format(
								"Unable to update the '{0}' dynamic container: " +
								"There is no associated Environment",
								this.Name ) );
							return false;
						}
						try
						{
							uspUpdateDynamicContainer procedure = new uspUpdateDynamicContainer( conn );
							procedure.containerID = RepositoryID;
							procedure.description = Description;
							procedure.name = Name;
							procedure.query = queryValue;
							procedure.referenceContainerPath = referenceValue;
							procedure.version = env.DatabaseVersion;
							procedure.Execute();

							if ( 1 == procedure.ReturnValue )
							{
								env.DatabaseVersion = (long)procedure.version;
							}
						}
						catch ( SqlException ex )
						{
							FireSaveError( string.Format(
								"Unable to update the '{0}' dynamic container: {1}",
								this.Name, Lawg.GetExceptionMessages( ex ) ) );
							return false;
						}
					}
				}
			}
			finally
			{
				EndRepoCredentialsUpdate();
			}

			//All operations were successful
			return true;
		}
	
		protected override void InternalMergeItem( ObjectBase item, 
			ref CollisionSolution collisionSolution,
			bool removeItem, ref int index, MergeItemsCollisionDetectedHandler mergeItemsCollisionDetected )
		{
			if ( item is DynamicContainerReference )
			{
				//If the new item conflicts, see if we are to override default collision solution
				CollisionSolution solution = CollisionSolution.Skip;
				if ( null != mergeItemsCollisionDetected )
				{
					MergeItemsCollisionDetectedEventArgs e =
						new MergeItemsCollisionDetectedEventArgs( item, this.Reference, CollisionType.Item );
					mergeItemsCollisionDetected( this, e );
					solution = e.CollisionSolution;
				}

				if ( CollisionSolution.Overwrite == solution )
				{
					//Indicates that all children should be replaced with the new ones
					Reference.InitializeFrom(item, true);
					Reference.OnItemModified();
					this.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
				}
			}
			else if ( item is DynamicContainerQuery )
			{
				//If the new item conflicts, see if we are to override default
				//collision solution
				CollisionSolution solution = CollisionSolution.Skip;
				if ( null != mergeItemsCollisionDetected )
				{
					MergeItemsCollisionDetectedEventArgs e =
						new MergeItemsCollisionDetectedEventArgs( item, this.Query, CollisionType.Item );
					mergeItemsCollisionDetected( this, e );
					solution = e.CollisionSolution;
				}

				if ( CollisionSolution.Overwrite == solution )
				{
					//Indicates that all children should be replaced with the new ones
					Query.InitializeFrom(item, true);
					Query.OnItemModified();
					this.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
				}
			}
			else
			{
				// Only the reference and query are handled here. Every other child type falls
				// through to the base container's merge.
				base.InternalMergeItem( item, ref collisionSolution, removeItem, ref index, mergeItemsCollisionDetected );
			}
		}

		#endregion

		#region Serialization Methods

		public void ResetReference()
		{
			Reference.Reset();
		}

		public void ResetQuery()
		{
			Query.Reset();
		}

		public bool ShouldSerializeReference()
		{
			return Reference.ShouldSerialize();
		}

		public bool ShouldSerializeQuery()
		{
			return Query.ShouldSerialize();
		}

		#endregion
	}
}
