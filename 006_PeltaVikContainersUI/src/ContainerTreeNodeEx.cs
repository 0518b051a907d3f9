using System;
using System.Linq;
using System.Windows.Forms;

using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;
using Infragistics.Win.UltraWinTree;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Specialization of ObjectBaseTreeNodeEx
    /// <seealso cref="ObjectBaseTreeNodeEx"/>
    /// </summary>
    public class ContainerTreeNodeEx : ObjectBaseTreeNodeEx
    {
        /// <summary>
        /// Gets/sets the ObjectBase instance
        /// <seealso cref="ContainerTreeNodeEx"/>
        /// </summary>
        public override ObjectBase ObjectBase
        {
            get { return this.objectBase; }
            set 
            {
                // Handlers move from the old database object to the new one, so only the current
                // object can veto changes through this node.
                if (value != this.objectBase)
                {
                    if (null != this.objectBase && this.objectBase is MsSqlDatabaseInfo)
                    {
                        MsSqlDatabaseInfo info = (MsSqlDatabaseInfo)this.objectBase;
                        info.BeforeDataSourceChanged -= new MsSqlDatabaseInfo.BeforeValueChangedHandler(BeforeDataSourceChanged);
                        info.BeforeDatabaseNameChanged -= new MsSqlDatabaseInfo.BeforeValueChangedHandler(BeforeDatabaseNameChanged);
                    }

                    // The base setter assigns this.objectBase, which the attaching step below
                    // reads.
                    base.ObjectBase = value;

                    if (null != this.objectBase && this.objectBase is MsSqlDatabaseInfo)
                    {
                        MsSqlDatabaseInfo info = (MsSqlDatabaseInfo)this.objectBase;
                        info.BeforeDataSourceChanged += new MsSqlDatabaseInfo.BeforeValueChangedHandler(BeforeDataSourceChanged);
                        info.BeforeDatabaseNameChanged += new MsSqlDatabaseInfo.BeforeValueChangedHandler(BeforeDatabaseNameChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Determines if drop can execute
        /// </summary>
        /// <param name="selectedNodes">array of selected nodes to copy/cut</param>
        /// <param name="copy">specified for copy operations</param>
        /// <param name="checkParentNode">specified to check the potential parent</param>
        /// <returns>true if drop can execute</returns>
        /// <seealso cref="ObjectBaseTreeNodeEx.CanDrop"/>
        public override bool CanDrop(SelectedNodesCollection selectedNodes, bool copy, bool checkParentNode)
        {
            if (null != this.ObjectBase)
            {
                // A move (not a copy) onto the current parent of the first selected node is
                // refused, since it would not move anything. Only the first selected node is
                // checked.
                if (!copy && 0 != selectedNodes.Count && null != selectedNodes[0].Parent && 
                    this.Key == selectedNodes[0].Parent.Key)
                {
                    return false;
                }

                StoredRepositoryEnvironments stored = this.ObjectBase as StoredRepositoryEnvironments;
                // Matches the state "error" ignoring case; drops into such a stored repository are
                // refused.
                if (null != stored && string.Compare(stored.State, "error", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return false;
                }

                return base.CanDrop(selectedNodes, copy, checkParentNode);
            }
            return false;
        }

        /// <summary>
        /// Occurs before is label edit.  Cancels if stored
        /// </summary>
        /// <param name="e">Event arguments</param>
        /// <seealso cref="UltraTreeEx.OnBeforeLabelEdit"/>
        public override void OnBeforeLabelEdit(CancelableNodeEventArgs e)
        {
            // The base handler runs first, then stored objects are always made read-only,
            // overriding whatever the base decided.
            base.OnBeforeLabelEdit(e);
            if (this.ObjectBase is PeltaVik.Stores.StoredObjectBase)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Handles database instance data source changes
        /// </summary>
        /// <param name="sender">instance the event is fired from</param>
        /// <param name="e">Event arguments</param>
        void BeforeDataSourceChanged(MsSqlDatabaseInfo sender, BeforeValueChangedEventArgs e)
        {
            // The proposed value is tested on a clone, so the real object is not changed until
            // validation passes.
            MsSqlDatabaseInfo clone = sender.Clone(false, true) as MsSqlDatabaseInfo;
            clone.DataSource = e.NewValue;
            // sender.Parent is used for the duplicate check. Cancelling the event keeps the old
            // value.
            if (false == ValidateDatabase(clone, sender.Parent))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles database instance database name changes
        /// </summary>
        /// <param name="sender">instance the event is fired from</param>
        /// <param name="e">Event arguments</param>
        void BeforeDatabaseNameChanged(MsSqlDatabaseInfo sender, BeforeValueChangedEventArgs e)
        {
            MsSqlDatabaseInfo clone = sender.Clone(false, true) as MsSqlDatabaseInfo;
            clone.DatabaseName = e.NewValue;
            if (false == ValidateDatabase(clone, sender.Parent))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Ensures that the ObjectBase contains a valid Datasource and
        /// DatabaseName that does not already exist in the parent
        /// container
        /// </summary>
        /// <param name="info">database instance to validate</param>
        /// <param name="parent">parent of the instance</param>
        /// <returns>true if it is a valid container</returns>
        private bool ValidateDatabase(MsSqlDatabaseInfo info, ObjectBase parent)
        {
            ValidateResult result = ValidateResult.Valid;
            // Both the data source and the database name must be non-empty; otherwise
            // ValidateAsChild is not called and the result is NoName.
            if (string.IsNullOrEmpty(info.DataSource) || 
                string.IsNullOrEmpty(info.DatabaseName))
            {
                result = ValidateResult.NoName;
            }
            if (result == ValidateResult.Valid)
            {
                result = info.ValidateAsChild(parent);
            }

            if (result != ValidateResult.Valid)
            {
                // AlreadyExists gets a message with both values; every other failure shows the
                // enum's description text.
                string message = result == ValidateResult.DuplicateItem ?
                    string.Format("The database '{0} [{1}]' already exists in this container.", 
                        info.DataSource, info.DatabaseName) :
                    EnumEx.GetDescription(result);
                MessageBox.Show(message, "Error Changing Database", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
    }
}
