/*
 * Top-level folder in the repository hierarchy that owns a collection of variables and writes
 * itself, its variables and its items to a SQL database. The collection holds a back-reference
 * that is set whenever it is attached. Unless Initializing is set, the Variables setter deletes a
 * replaced collection from the repository and stores the new one. Repository saves choose delete,
 * insert or update from the operation and RepositoryID. DatabaseVersion carries the version
 * returned by insert or update into later update and delete calls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using PeltaVik.Containers.Repository;
using PeltaVik.Containers.Variables;
using PeltaVik.Design;
using PeltaVik.Diagnostics;
using PeltaVik.IO;

namespace PeltaVik.Containers
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
    [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Data.SqlClient.SqlConnection.#ctor(System.String)")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [EditorAttribute(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [DescriptionAttribute("Environment")]
    [DescriptionPrefixAttribute("An")]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    public class Environment : Folder
    {
        #region Fields

        /// <summary>
        /// Stays -1 until an insert or update returns a version; it is not serialized, so a
        /// deserialized environment starts again at -1.
        /// </summary>
        [NonSerialized]
        long databaseVersion = -1;
        private EnvironmentVariableCollection variables;

        #endregion

        #region Constructors

        public Environment()
        {
            // The collection is created already pointing at this environment.
            this.variables = new EnvironmentVariableCollection(this);
        }

        protected Environment(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // If reading the variables throws, an empty collection replaces them so the
            // environment still loads; the as-cast can also yield null, hence the check before
            // attaching.
            try
            {
                this.variables = SerializableHelper.GetValue(info, typeof(EnvironmentVariableCollection), "Environment+variables") as EnvironmentVariableCollection;
            }
            catch (Exception)
            {
                this.variables = new EnvironmentVariableCollection();
            }

            if (null != this.variables)
            {
                this.variables.Environment = this;
            }
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        public override string State
        {
            get
            {
                // Compared by Key rather than by reference, so any instance carrying the active
                // environment's key reports active.
                if (null != ContainerSettings.Instance.ActiveEnvironment && this.Key == ContainerSettings.Instance.ActiveEnvironment.Key)
                {
                    return "active";
                }

                return base.State;
            }
        }

        // Override baseclass so parents values are not reported
        [DefaultValue(false)]
        [ReadOnly(true)]
        public override bool UseParentConnectionProperties
        {
            get
            {
                // Always false: an environment takes no connection properties from a parent.
                return false;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        protected override bool IsTopLevelRepositoryObject
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        [Category("Debug")]
        [XmlIgnore]
        public long DatabaseVersion
        {
            get
            {
                return this.databaseVersion;
            }
            set
            {
                this.databaseVersion = value;
            }
        }
        
        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [RefreshPropertiesAttribute(RefreshProperties.All)]
        public EnvironmentVariableCollection Variables
        {
            get
            {
                return this.variables;
            }
            set
            {
                // Only a collection still owned by this environment is detached; its repository
                // rows are deleted unless initialization is in progress.
                if (null != this.variables && this == this.variables.Environment)
                {
                    if (!this.Initializing)
                    {
                        this.variables.ExecuteRepositoryOperation(RepositoryOperation.Delete);
                    }

                    this.variables.Environment = null;
                }

                this.variables = value;

                // Reassigning the same collection still sets Modified and, outside initialization,
                // deletes and re-inserts it.
                this.Modified = true;

                if (null != this.variables)
                {
                    this.variables.Environment = this;

                    if (!this.Initializing)
                    {
                        this.variables.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
                    }
                }
            }
        }

        #endregion

        #region Methods

        public override string GetNameFormat()
        {
            return "New Environment {0}";
        }

        public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
        {
            base.InitializeFrom(source, deep, preserveKeys);

            this.Initializing = true;
            try
            {
                // Clones the source's variables; a source that is not an Environment, or has no
                // variables, leaves Variables null. Initializing keeps the setter from touching
                // the repository.
                this.Variables = ((source as Environment))?.Variables?.Clone();
            }
            finally
            {
                this.Initializing = false;
            }
        }

        public override void Reset()
        {
            base.Reset();
            // Goes through the setter, so outside initialization the old collection is deleted
            // from the repository and an empty one is stored.
            this.ResetVariables();
        }

        public override bool ShouldSerialize()
        {
            return base.ShouldSerialize() || this.ShouldSerializeVariables();
        }

        #region IContainable Members

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Environment+variables", this.variables);
        }

        #endregion

        #endregion

        #region Private Methods

        protected override ObjectBase CreateInstance()
        {
            return new Environment();
        }

        protected override bool InternalExecuteRepositoryOperation(SqlConnection conn, RepositoryOperation operation)
        {
            // The credentials update brackets the whole operation and is ended in finally,
            // including on the early returns.
            this.BeginRepoCredentialsUpdate();
            try
            {
                switch (operation)
                {
                    case RepositoryOperation.Delete:
                        {
                            // Deleting needs a stored row; -1 means the environment was never
                            // inserted, and that is reported as a save error.
                            if (-1 != this.RepositoryID)
                            {
                                try
                                {
                                    uspDeleteEnvironment environmentDelete = new uspDeleteEnvironment(conn)
                                    {
                                        environmentID = this.RepositoryID,
                                        version = this.DatabaseVersion
                                    };
                                    environmentDelete.Execute();
                                }
                                catch (SqlException se)
                                {
                                    this.FireSaveError(string.Format("Unable to delete the '{0}' environment: {1}", this.Name, Lawg.GetExceptionMessages(se)));
                                    return false;
                                }
                            }
                            else
                            {
                                this.FireSaveError(string.Format("Unable to delete the '{0}' environment: Missing repository ID", this.Name));
                                return false;
                            }
                            break;
                        }
                    default:
                        {
                            // Every operation other than delete lands here: RepositoryID -1 means
                            // insert, and any other value means update with the last known
                            // version.
                            if (-1 == this.RepositoryID)
                            {
                                try
                                {
                                    uspInsertEnvironment environmentInsert = new uspInsertEnvironment(conn)
                                    {
                                        description = this.Description,
                                        name = this.Name
                                    };
                                    environmentInsert.Execute();
                                    
                                    // Only a return value of 1 records the new ID and version and
                                    // saves the children; for example, an insert returning ID 7
                                    // and version 1 leaves RepositoryID 7, and the next save takes
                                    // the update branch with version 1.
                                    if (1 == environmentInsert.ReturnValue)
                                    {
                                        this.RepositoryID = (int)environmentInsert.environmentID;
                                        this.DatabaseVersion = (long)environmentInsert.version;
                                        
                                        // Variables, then items, are saved on the same connection
                                        // only after the ID is recorded; Any stops at the first
                                        // child reporting failure, the method returns false, and
                                        // later children stay unsaved.
                                        if (null != this.Variables && this.Variables.Any(v => false == v.ExecuteRepositoryOperation(conn, RepositoryOperation.InsertUpdate, false)))
                                        {
                                            return false;
                                        }

                                        if (this.Items.Cast<ObjectBase>().Any(o => false == o.ExecuteRepositoryOperation(conn, RepositoryOperation.InsertUpdate, false)))
                                        {
                                            return false;
                                        }
                                    }
                                }
                                catch (SqlException se)
                                {
                                    this.FireSaveError(string.Format("Unable to insert the '{0}' environment: {1}", this.Name, Lawg.GetExceptionMessages(se)));
                                    return false;
                                }
                            }
                            else
                            {
                                try
                                {
                                    uspUpdateEnvironment environmentUpdate = new uspUpdateEnvironment(conn)
                                    {
                                        description = this.Description,
                                        environmentID = this.RepositoryID,
                                        name = this.Name,
                                        version = this.DatabaseVersion
                                    };
                                    environmentUpdate.Execute();

                                    // The version is refreshed only when the update returns 1;
                                    // otherwise the previous version is kept.
                                    if (1 == environmentUpdate.ReturnValue)
                                    {
                                        this.DatabaseVersion = (long)environmentUpdate.version;
                                    }
                                }
                                catch (SqlException se)
                                {
                                    this.FireSaveError(string.Format("Unable to update the '{0}' environment: {1}", this.Name, Lawg.GetExceptionMessages(se)));
                                    return false;
                                }
                            }
                            break;
                        }
                }
            }
            finally
            {
                this.EndRepoCredentialsUpdate();
            }
            return true;
        }

        public bool ContainsContainers()
        {
            // Calls FindItem with both flags set and reports whether any Container was found.
            return null != this.FindItem<Container>(true, true);
        }

        public VariableReplacementResult ReplaceVariables(string text)
        {
            // Returns null when there is no variable collection.
            return this.Variables?.ReplaceVariables(text);
        }

        public void ResetVariables()
        {
            this.Variables = new EnvironmentVariableCollection();
        }

        public bool ShouldSerializeVariables()
        {
            // False for a missing or empty collection, so an environment without variables writes
            // nothing extra.
            return this.Variables != null && 0 != this.Variables.Count;
        }

        #endregion
    }
}
