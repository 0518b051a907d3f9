/*
 * Shows, in a tree, the containers that fail two checks: those with no databases and dynamic
 * containers missing a referenced static container. The constructor stores both lists and calls
 * PopulateTree, which adds one bold root per category. PopulateTree places each container under
 * folder nodes that GetParent builds from the container's chain of parent org units. Node keys are
 * the category key followed by the item key, so the same unit can appear under both roots. Empty
 * roots are dropped, and TreeExSortComparer orders siblings folders-first, then by text, with
 * window state restored on construction and saved on closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;

using PeltaVik.Combine.Properties;
using PeltaVik.Containers;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Combine
{
    public partial class InvalidContainersDialog : System.Windows.Forms.Form
    {
        #region Fields
        private List<Container> containersWithMissingReferences;
        private List<Container> containersWithNoDatabases;

        #endregion

        #region Constructors
        /// <summary>
        /// Either list may be null; a null list simply adds no entries to its category.
        /// </summary>
        public InvalidContainersDialog(List<Container> containersWithNoDatabases, List<Container> containersWithMissingReferences)
        {
            InitializeComponent();

            if (this.DesignMode == false)
            {
                // Reapplies the window state that OnClosing saves through the same FormSettings
                // instance.
                FormSettings.Instance.RestoreState(this, false);
                this.containersWithNoDatabases = containersWithNoDatabases;
                this.containersWithMissingReferences = containersWithMissingReferences;
                this.PopulateTree();
            }
        }

        #endregion

        #region Properties
        public List<Container> ContainersWithMissingReferences
        {
            get { return this.containersWithMissingReferences; }
        }

        public List<Container> ContainersWithNoDatabases
        {
            get { return this.containersWithNoDatabases; }
        }

        #endregion

        #region Methods

        #region Private Methods
        /// <summary>
        /// Returns the tree node under which a child of item belongs in the given category,
        /// recursing up item.Parent until it reaches null or an Environment, which both map to the
        /// category root; missing intermediate nodes are created on the way back down and reused
        /// when already present.
        /// </summary>
        private UltraTreeNode GetParent(string category, OrgUnitBase item)
        {
            if (null == item || item is PeltaVik.Containers.Environment)
                return this.ultraTree1.GetNodeByKey(category);

            UltraTreeNode parent = this.GetParent(category, item.Parent as OrgUnitBase);

            // Don't add the entry if it's a Container
            if (item is PeltaVik.Containers.Container)
                return parent;

            // For category "mr" and a unit key of 7 the key is "mr7", so the same unit's node
            // under "nd" ("nd7") stays separate.
            string key = category + item.Key.ToString();
            UltraTreeNode n = this.ultraTree1.GetNodeByKey(key);

            // Reusing an existing node lets containers that share an ancestor end up in one folder
            // rather than in duplicates.
            if (n == null)
            {
                n = new UltraTreeNode(key, item.DisplayName);
                n.Override.NodeAppearance.Image = Resources.generalFolder;
                n.Tag = item;
                parent.Nodes.Add(n);
            }

            return n;
        }

        #endregion


        #region Protected Methods
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (this.DesignMode == false)
                FormSettings.Instance.SaveState(this, true);

            base.OnClosing(e);
        }

        /// <summary>
        /// Rebuilds the tree from scratch between BeginUpdate and EndUpdate; the finally block ends
        /// the update even if adding a node throws.
        /// </summary>
        private void PopulateTree()
        {
            this.ultraTree1.BeginUpdate();

            try
            {
                this.ultraTree1.Nodes.Clear();
                this.ultraTree1.Override.Sort = SortType.Ascending;
                // Sorting is ascending with the nested comparer, which places folders before
                // containers among siblings.
                this.ultraTree1.Override.SortComparer = new InvalidContainersDialog.TreeExSortComparer(); 

                // When both lists are null, the tree is left empty and nothing is selected.
                if (this.ContainersWithNoDatabases != null || this.ContainersWithMissingReferences != null)
                {
                    UltraTreeNode nodeNoDatabases = new UltraTreeNode("nd", "Containers that do not contain any databases");
                    nodeNoDatabases.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True; 
                    this.ultraTree1.Nodes.Add(nodeNoDatabases);

                    UltraTreeNode nodeMissingReferences = new UltraTreeNode("mr", "Dynamic Containers that are missing a referenced Static Container");
                    nodeMissingReferences.Override.NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True; 
                    this.ultraTree1.Nodes.Add(nodeMissingReferences);

                    if (this.ContainersWithNoDatabases != null)
                    {
                        string category = "nd";
                        foreach (Container container in this.ContainersWithNoDatabases)
                        {
                            UltraTreeNode n = new UltraTreeNode(category + container.Key.ToString(), container.DisplayName);
                            if (container is DynamicContainer)
                                n.Override.NodeAppearance.Image = Resources.containerDynamicContainer;
                            else
                                n.Override.NodeAppearance.Image = Resources.containerStaticContainer;
                            n.Tag = container;
                            // Passing the container itself makes GetParent skip creating a node
                            // for it and return its enclosing folder or the category root.
                            UltraTreeNode p = this.GetParent(category, container);
                            p.Nodes.Add(n);
                        }
                    }

                    if (this.ContainersWithMissingReferences != null)
                    {
                        string category = "mr";
                        foreach (Container container in this.ContainersWithMissingReferences)
                        {
                            UltraTreeNode n = new UltraTreeNode(category + container.Key.ToString(), container.DisplayName);
                            if (container is DynamicContainer)
                                n.Override.NodeAppearance.Image = Resources.containerDynamicContainer;
                            else
                                n.Override.NodeAppearance.Image = Resources.containerStaticContainer;
                            n.Tag = container;
                            UltraTreeNode p = this.GetParent(category, container);
                            p.Nodes.Add(n);
                        }
                    }

                    UltraTreeNode selectedNode = null;

                    // Checking missing references first and no-databases second means that when
                    // both roots have children, the no-databases root wins the selection, matching
                    // its place first in the tree.
                    if (nodeMissingReferences.Nodes.Count == 0)
                        nodeMissingReferences.Remove();
                    else
                        selectedNode = nodeMissingReferences;

                    if (nodeNoDatabases.Nodes.Count == 0)
                        nodeNoDatabases.Remove();
                    else
                        selectedNode = nodeNoDatabases;

                    // Clearing the prior selection before expanding leaves only the chosen root
                    // selected, scrolled to the top and active.
                    this.ultraTree1.SelectedNodes.Clear();
                    this.ultraTree1.ExpandAll();

                    if (selectedNode != null)
                    {
                        this.ultraTree1.ActiveNode = selectedNode;
                        ultraTree1.TopNode = selectedNode;
                        selectedNode.Selected = true;
                    }
                }
            }
            finally
            {
                this.ultraTree1.EndUpdate();
            }
        }
        #endregion

        #endregion
    }


    public partial class InvalidContainersDialog
    {
        public class TreeExSortComparer : IComparer
        {
            public TreeExSortComparer()
            {
            }

            #region IComparer
            /// <summary>
            /// Returns 0 unless both arguments are tree nodes. A Folder-tagged node sorts before a
            /// Container-tagged one; all other pairs, including untagged category roots, compare by
            /// display text.
            /// </summary>
            public int Compare(object x, object y)
            {
                int r = 0;
                UltraTreeNode a = x as UltraTreeNode;
                UltraTreeNode b = y as UltraTreeNode;

                if (a != null && b != null)
                {
                    if (a.Tag is Folder && b.Tag is PeltaVik.Containers.Container)
                        r = -1; 
                    else if (a.Tag is PeltaVik.Containers.Container && b.Tag is Folder)
                        r = 1; 
                    else
                        r = a.Text.CompareTo(b.Text); 
                }

                return r; 
            }
            #endregion
        }// End of class TreeExSortComparer.

    }// End of class InvalidContainersDialog.
}// End of namespace PeltaVik.Combine.
