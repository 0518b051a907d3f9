using System;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Specialization of ObjectBaseTreeEx
    /// <seealso cref="ObjectBaseTreeEx"/>
    /// </summary>
    public class ContainerTreeEx : ObjectBaseTreeEx
    {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Registers the handler for the ObjectBase.ModifyObjectBase event. 
        /// </summary>
        static ContainerTreeEx()
        {
            // A static constructor registers one handler for all trees. It runs once, when the
            // type is first used, and is never unregistered.
            ObjectBase.ModifyObjectBase += new ObjectBase.ModifyObjectBaseHandler(ObjectBase_ModifyObjectBase);
        }

        /// <summary>
        /// Initializes a new instance of the ContainerTreeEx class. 
        /// </summary>
        public ContainerTreeEx()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.ImageSetName = "ContainerTreeEx";
            // Sorting depends on this comparer; OnPropertyChanged reinstalls it if it is later
            // cleared.
            this.Override.SortComparer = new ContainerTreeExSortComparer();
            this.Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.OverrideEx.RefreshNodesOnRefresh = PeltaVik.DefaultableBoolean.True;
        }

        /// <summary>
        /// Determines if Copy can execute
        /// <seealso cref="ObjectBaseTreeEx.CanCopy"/>
        /// </summary>
        [Browsable(false)]
        public override bool CanCopy
        {
            get
            {
                // Copy, cut and delete are all disabled while a stored item is selected, whatever
                // the base class allows.
                return !this.StoredObjectBaseSelected && base.CanCopy;
            }
        }

        /// <summary>
        /// Determines if Cut can execute
        /// <seealso cref="ObjectBaseTreeEx.CanCut"/>
        /// </summary>
        [Browsable(false)]
        public override bool CanCut
        {
            get
            {
                return !this.StoredObjectBaseSelected && base.CanCut;
            }
        }

        /// <summary>
        /// Determines if Delete can execute
        /// <seealso cref="ObjectBaseTreeEx.CanDelete"/>
        /// </summary>
        [Browsable(false)]
        public override bool CanDelete
        {
            get
            {
                return !this.StoredObjectBaseSelected && base.CanDelete;
            }
        }

        /// <summary>
        /// Occurs when the ObjectBase.ModifyObjectBase event is fired
        /// </summary>
        /// <param name="e">Event arguments</param>
        /// <seealso cref="ObjectBase.ModifyObjectBase"/>
        static void ObjectBase_ModifyObjectBase(PeltaVik.ModifyObjectBaseEventArgs e)
        {
            // Only dynamic container references are handled; other modified objects are ignored
            // here.
            DynamicContainerReference dc = e.Instance as DynamicContainerReference;
            if (null != dc)
            {
                // env is null when the reference has no Environment ancestor, and it is passed on
                // to the dialog as is.
                Environment env = dc.FindAncestor(typeof(Environment)) as Environment;
                
                SelectContainerForm sc = 
                    new SelectContainerForm(dc.Container, false, env);
                if (DialogResult.OK == sc.ShowDialog())
                {
                    // The container is replaced only when the dialog returns OK; cancelling leaves
                    // it unchanged.
                    dc.Container = sc.SelectedContainer;
                }
            }
        }

        /// <summary>
        /// Creates a ContainerTreeNodeEx instance from the 
        /// provided ObjectBase instance.
        /// </summary>
        /// <param name="o">ObjectBase instance to create treenode from</param>
        /// <returns>A new ContainerTreeNodeEx instance</returns>
        protected override ObjectBaseTreeNodeEx CreateTreeNode(ObjectBase o)
        {
            ContainerTreeNodeEx node = new ContainerTreeNodeEx();
            // The node for the active environment is shown in bold, matched by Key rather than by
            // reference.
            if (null != ContainerSettings.Instance.ActiveEnvironment && 
                o.Key == ContainerSettings.Instance.ActiveEnvironment.Key)
            {
                node.Override.NodeAppearance.FontData.Bold = 
                    Infragistics.Win.DefaultableBoolean.True;
            }
            return node;
        }

        /// <summary>
        /// Walks up from the node's parent to the nearest Environment or StoredEnvironments node.
        /// Returns null when there is none, or when node is null; the node itself is never
        /// returned.
        /// </summary>
        protected override ObjectBaseTreeNodeEx GetReloadNode(ObjectBaseTreeNodeEx node)
        {
            if (null != node)
            {
                for (ObjectBaseTreeNodeEx reloadNode = node.Parent as ObjectBaseTreeNodeEx;
                    null != reloadNode; 
                    reloadNode = reloadNode.Parent as ObjectBaseTreeNodeEx)
                {
                    if (reloadNode.ObjectBase is Environment || reloadNode.ObjectBase is StoredEnvironments)
                    {
                        return reloadNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the override sort comparer to the ContainerTreeExSortComparer
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPropertyChanged(Infragistics.Win.PropertyChangedEventArgs e)
        {
            // When a method call reports this property id and the comparer has been cleared, the
            // comparer is reinstalled so folders stay before containers.
            if (Infragistics.Win.UltraWinTree.PropertyIds.ExecutingMethodIgnoreProps == 
                (Infragistics.Win.UltraWinTree.PropertyIds)e.ChangeInfo.PropId && 
                null == this.Override.SortComparer)
            {
                this.Override.SortComparer = new ContainerTreeExSortComparer();
            }
            base.OnPropertyChanged(e);
        }

        #region Designer

        // Required method for Designer.
		// Modifying this method is not supported!
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
	
        #endregion

    }
}
