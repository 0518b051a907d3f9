using System;
using System.Xml.Serialization;

namespace PeltaVik.Data
{
    /// <summary>
    /// Represents a group of result sets (one <see cref="DataSetEx"/> for each database a script
    /// ran against) and of sub groups, with the tables and messages aggregated across them.
    /// </summary>
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    [XmlInclude(typeof(ScriptDataGroupEx))]
    [XmlInclude(typeof(SaveResultsDataGroupEx))]
    public class DataGroupEx : IDisposable
    {
        /// <summary>
        /// The tables, messages, output messages, sets and sub groups are made lazily by their
        /// getters, which therefore never return null.
        /// </summary>
        private DataTableExCollection aggregatedTables;
        private DataMessageExCollection aggregatedMessages;
        private DataMessageExCollection allAggregatedMessages;
        private string deploymentID = string.Empty;
        private DataTableEx environmentVariables;
        private DataTableEx environmentVariablesDynamicContainers;
        private ExecutionInfo executionInfo;
        private bool hasErrors;
        private bool isExecutionResults;
        private bool isPackageResults;
        private MachineInfo machineInfo;
        private string name = string.Empty;
        private DataMessageExCollection outputMessages;
        private PackageInfo packageInfo;
        private DataSetExCollection sets;
        private DataGroupExCollection subGroups;
        private bool wasCancelled;

        #region Properties Methods

        /// <summary>
        /// The tables of the sets aggregated by their position: the first table of every set goes
        /// into the first aggregated table, and so on. Built by Aggregate.
        /// </summary>
        [XmlIgnore]
        public DataTableExCollection AggregatedTables
        {
            get { return this.aggregatedTables ?? (this.aggregatedTables = new DataTableExCollection()); }
        }

        /// <summary>
        /// The messages of the sets, each tagged with its server and database. Built by Aggregate.
        /// </summary>
        [XmlIgnore]
        public DataMessageExCollection AggregatedMessages
        {
            get { return this.aggregatedMessages ?? (this.aggregatedMessages = new DataMessageExCollection()); }
        }

        /// <summary>
        /// The aggregated messages of this group and of all groups below it, each group's messages
        /// under a header naming its path. Built by Aggregate.
        /// </summary>
        [XmlIgnore]
        public DataMessageExCollection AllAggregatedMessages
        {
            // Not made lazily: null until the public Aggregate has run.
            get { return this.allAggregatedMessages; }
        }

        public string DeploymentID
        {
            get { return this.deploymentID; }
            set { this.deploymentID = value; }
        }
        public DataTableEx EnvironmentVariables
        {
            get { return this.environmentVariables; }
            set { this.environmentVariables = value; }
        }
        public DataTableEx EnvironmentVariablesDynamicContainers
        {
            get { return this.environmentVariablesDynamicContainers; }
            set { this.environmentVariablesDynamicContainers = value; }
        }
        public ExecutionInfo ExecutionInfo
        {
            get { return this.executionInfo; }
            set { this.executionInfo = value; }
        }
        public bool HasErrors
        {
            get { return this.hasErrors; }
            set { this.hasErrors = value; }
        }
        public bool IsExecutionResults
        {
            get { return this.isExecutionResults; }
            set { this.isExecutionResults = value; }
        }
        public bool IsPackageResults
        {
            get { return this.isPackageResults; }
            set { this.isPackageResults = value; }
        }
        public MachineInfo MachineInfo
        {
            get { return this.machineInfo; }
            set { this.machineInfo = value; }
        }
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public DataMessageExCollection OutputMessages
        {
            // Setting null is allowed; the next get makes a new empty collection, which
            // ResetOutputMessages relies on.
            get { return this.outputMessages ?? (this.outputMessages = new DataMessageExCollection()); }
            set { this.outputMessages = value; }
        }
        public PackageInfo PackageInfo
        {
            get { return this.packageInfo; }
            set { this.packageInfo = value; }
        }
        public DataSetExCollection Sets
        {
            get { return this.sets ?? (this.sets = new DataSetExCollection()); }
            set { this.sets = value; }
        }
        public DataGroupExCollection SubGroups
        {
            get { return this.subGroups ?? (this.subGroups = new DataGroupExCollection()); }
            set { this.subGroups = value; }
        }
        public bool WasCancelled
        {
            get { return this.wasCancelled; }
            set { this.wasCancelled = value; }
        }

        #endregion

        /// <summary>
        /// Runs only when Dispose was not called; Dispose(false) leaves the owned objects alone.
        /// </summary>
        ~DataGroupEx()
        {
            this.Dispose(false);
        }

        #region Public Methods

        /// <summary>
        /// Builds the aggregated tables and messages of this group and of its sub groups, and sets
        /// <see cref="P:HasErrors"/>.
        /// </summary>
        public void Aggregate()
        {
            // Builds the whole tree first, so every sub group's AggregatedMessages exist before
            // AddAllMessages walks them. True keeps all messages, not only errors.
            this.Aggregate(true);

            // A new collection on each call, so calling Aggregate again does not repeat messages.
            this.allAggregatedMessages = new DataMessageExCollection();
            this.AddAllMessages(this.allAggregatedMessages, this.Name);
        }

        /// <summary>
        /// Adds the aggregated messages of this group, then those of each sub group with the sub
        /// group's name added to the path.
        /// </summary>
        public virtual void AddAllMessages(DataMessageExCollection messages, string path)
        {
            foreach (DataMessageEx message in this.AggregatedMessages)
            {
                messages.Add(message);
            }

            foreach (DataGroupEx subGroup in this.SubGroups)
            {
                // For path "Root" and sub group "A" this gives "Root\A". An empty or null path
                // gives just "A".
                string subPath = string.IsNullOrEmpty(path) ? subGroup.Name : path + "\\" + subGroup.Name;
                subGroup.AddAllMessages(messages, subPath);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Everything is released already, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the number of rows in all tables of all sets of this group and its sub groups.
        /// </summary>
        public int GetTotalRowCount()
        {
            // Counts recursively; each sub group adds its own sets and its own sub groups.
            int count = 0;
            foreach (DataSetEx dataSet in this.Sets)
            {
                count += dataSet.GetTotalRowCount();
            }
            foreach (DataGroupEx subGroup in this.SubGroups)
            {
                count += subGroup.GetTotalRowCount();
            }
            return count;
        }

        #endregion

        #region Reset Methods

        /// <summary>
        /// Each ResetXXX restores the value that its ShouldSerializeXXX treats as the default.
        /// </summary>
        public virtual void Reset()
        {
            this.ResetDeploymentID();
            this.ResetEnvironmentVariables();
            this.ResetEnvironmentVariablesDynamicContainers();
            this.ResetExecutionInfo();
            this.ResetHasErrors();
            this.ResetIsExecutionResults();
            this.ResetIsPackageResults();
            this.ResetMachineInfo();
            this.ResetName();
            this.ResetOutputMessages();
            this.ResetPackageInfo();
            this.ResetSets();
            this.ResetSubGroups();
            this.ResetWasCancelled();
        }

        #endregion

        #region ShouldSerialize Methods

        /// <summary>
        /// True as soon as any one property differs from its default.
        /// </summary>
        public virtual bool ShouldSerialize()
        {
            return
                this.ShouldSerializeDeploymentID() ||
                this.ShouldSerializeEnvironmentVariables() ||
                this.ShouldSerializeEnvironmentVariablesDynamicContainers() ||
                this.ShouldSerializeExecutionInfo() ||
                this.ShouldSerializeHasErrors() ||
                this.ShouldSerializeIsExecutionResults() ||
                this.ShouldSerializeIsPackageResults() ||
                this.ShouldSerializeMachineInfo() ||
                this.ShouldSerializeName() ||
                this.ShouldSerializeOutputMessages() ||
                this.ShouldSerializePackageInfo() ||
                this.ShouldSerializeSets() ||
                this.ShouldSerializeSubGroups() ||
                this.ShouldSerializeWasCancelled();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the <see cref="P:HasErrors"/> value by reinspecting the sets, their messages
        /// and the sub groups.
        /// </summary>
        public virtual void UpdateHasErrors()
        {
            // Sub groups are judged by their stored HasErrors flag, not reinspected, so their
            // flags must be current first.
            bool errors = false;

            foreach (DataSetEx dataSet in this.Sets)
            {
                if (dataSet.HasErrors)
                {
                    errors = true;
                }
                foreach (DataMessageEx message in dataSet.Messages)
                {
                    if (message.IsError)
                    {
                        errors = true;
                    }
                }
            }

            // An error anywhere in the sets or in a direct sub group marks this group.
            foreach (DataGroupEx subGroup in this.SubGroups)
            {
                if (subGroup.HasErrors)
                {
                    errors = true;
                }
            }

            this.HasErrors = errors;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Builds the <see cref="P:AggregatedMessages"/> and <see cref="P:AggregatedTables"/>
        /// collections, after aggregating the sub groups, and sets the <see cref="P:HasErrors"/>
        /// property.
        /// </summary>
        /// <param name="aggregateAllMessages">
        /// If true, every message of the sets is aggregated; otherwise only the error messages.
        /// </param>
        protected virtual void Aggregate(bool aggregateAllMessages)
        {
            // Sub groups go first, so their HasErrors is current when UpdateHasErrors reads it at
            // the end.
            foreach (DataGroupEx subGroup in this.SubGroups)
            {
                subGroup.Aggregate(aggregateAllMessages);
            }

            // The previous collection is disposed before it is replaced, so repeated calls release
            // it.
            this.aggregatedMessages?.Dispose();
            this.aggregatedMessages = new DataMessageExCollection();
            this.aggregatedTables = new DataTableExCollection();

            foreach (DataSetEx dataSet in this.Sets)
            {
                foreach (DataMessageEx message in dataSet.Messages)
                {
                    if (aggregateAllMessages || message.IsError)
                    {
                        // Each message is wrapped with the server and database of its set.
                        this.aggregatedMessages.Add(new AggregatedDataMessageEx(message, dataSet.ServerName, dataSet.DatabaseName));
                    }
                }

                // The position restarts for each set. Set A with 2 tables and set B with 3 give 3
                // aggregated tables; the third holds only B's last table.
                int index = 0;
                foreach (DataTableEx table in dataSet.Tables)
                {
                    // A new aggregated table is made when a set has more tables than any set
                    // before it.
                    if (this.aggregatedTables.Count <= index)
                    {
                        this.aggregatedTables.Add(new AggregatedDataTableEx());
                    }
                    ((AggregatedDataTableEx)this.aggregatedTables[index]).AddTable(table, true);
                    index++;
                }
            }

            this.UpdateHasErrors();
        }

        protected virtual void Dispose(bool disposing)
        {
            // With false (from the finalizer) nothing is touched, as the owned objects may be
            // finalized already.
            if (disposing)
            {
                foreach (DataSetEx dataSet in this.Sets)
                {
                    dataSet.Dispose();
                }
                foreach (DataGroupEx subGroup in this.SubGroups)
                {
                    subGroup.Dispose();
                }
                // Null-conditional because these fields may never have been made.
                this.aggregatedMessages?.Dispose();
                this.allAggregatedMessages?.Dispose();
                this.outputMessages?.Dispose();
                this.environmentVariables?.Dispose();
                this.environmentVariablesDynamicContainers?.Dispose();
            }
        }

        #endregion

        #region ResetXXX Methods

        public void ResetDeploymentID()
        {
            this.DeploymentID = string.Empty;
        }
        public void ResetEnvironmentVariables()
        {
            this.EnvironmentVariables = null;
        }
        public void ResetEnvironmentVariablesDynamicContainers()
        {
            this.EnvironmentVariablesDynamicContainers = null;
        }
        public void ResetExecutionInfo()
        {
            this.ExecutionInfo = null;
        }
        public void ResetHasErrors()
        {
            this.HasErrors = false;
        }
        public void ResetIsExecutionResults()
        {
            this.IsExecutionResults = false;
        }
        public void ResetIsPackageResults()
        {
            this.IsPackageResults = false;
        }
        public void ResetMachineInfo()
        {
            this.MachineInfo = null;
        }
        public void ResetName()
        {
            this.Name = string.Empty;
        }
        public void ResetOutputMessages()
        {
            this.OutputMessages = null;
        }
        public void ResetPackageInfo()
        {
            this.PackageInfo = null;
        }
        public void ResetSets()
        {
            this.Sets = null;
        }
        public void ResetSubGroups()
        {
            this.SubGroups = null;
        }
        public void ResetWasCancelled()
        {
            this.WasCancelled = false;
        }

        #endregion

        #region ShouldSerializeXXX Methods

        public bool ShouldSerializeDeploymentID()
        {
            // Null and empty both count as the default.
            return !string.IsNullOrEmpty(this.DeploymentID);
        }
        public bool ShouldSerializeEnvironmentVariables()
        {
            return this.EnvironmentVariables != null;
        }
        public bool ShouldSerializeEnvironmentVariablesDynamicContainers()
        {
            return this.EnvironmentVariablesDynamicContainers != null;
        }
        public bool ShouldSerializeExecutionInfo()
        {
            return this.ExecutionInfo != null;
        }
        public bool ShouldSerializeHasErrors()
        {
            return this.HasErrors;
        }
        public bool ShouldSerializeIsExecutionResults()
        {
            return this.IsExecutionResults;
        }
        public bool ShouldSerializeIsPackageResults()
        {
            return this.IsPackageResults;
        }
        public bool ShouldSerializeMachineInfo()
        {
            return this.MachineInfo != null;
        }
        public bool ShouldSerializeName()
        {
            return !string.IsNullOrEmpty(this.Name);
        }
        public bool ShouldSerializeOutputMessages()
        {
            // Reads the field, not the property, so asking does not create an empty collection.
            return this.outputMessages != null && this.outputMessages.Count != 0;
        }
        public bool ShouldSerializePackageInfo()
        {
            return this.PackageInfo != null;
        }
        public bool ShouldSerializeSets()
        {
            // An empty collection counts as the default, as null does.
            return this.sets != null && this.sets.Count != 0;
        }
        public bool ShouldSerializeSubGroups()
        {
            return this.subGroups != null && this.subGroups.Count != 0;
        }
        public bool ShouldSerializeWasCancelled()
        {
            return this.WasCancelled;
        }

        #endregion
    }
}
