using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

namespace PeltaVik.Packages.UI
{
	/// <summary>
	/// Defines the tree for packages
	/// </summary>
	public class PackageTreeEx : ObjectBaseTreeEx
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Initializes static.
		/// </summary>
		static PackageTreeEx()
		{
		  // add an object base modify event handler
			ObjectBase.ModifyObjectBase += ObjectBase_ModifyObjectBase;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="PackageTreeEx" /> class.
		/// </summary>
		public PackageTreeEx()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			ImageSetName = "PackageTreeEx";
      // sort our nodes with the custom package tree sorter
      Override.Sort = SortType.Ascending;
      // The comparer is set here and again in OnPropertyChanged, so resetting Sort without a
      // comparer still keeps the package ordering.
      Override.SortComparer = new PackageTreeExSortComparer();
		}


		/// <summary>
		/// Handles the ObjectBase_ModifyObjectBase event
		/// </summary>
		/// <param name="e">An object that contains the event data.</param>
		private static void ObjectBase_ModifyObjectBase(ModifyObjectBaseEventArgs e) 
		{
			// a list of packbase objects to modify
			List<PackBase> pPackBases = new List<PackBase>();

			// single property editor
			PackBase pPackBase = e.Instance as PackBase;
			// e.Instance is either a single PackBase or an object[] from a multi-selection; any
			// other type leaves the list empty and the method does nothing.
			if (null != pPackBase) {
				pPackBases.Add(pPackBase);
			}
			else 
			{
				// multiple property editor
				object[] arr = e.Instance as object[];
				if (null != arr) 
				{
					// OfType drops non-PackBase entries, so a mixed selection edits only the
					// packages in it.
					pPackBases.AddRange(arr.OfType<PackBase>());
				}
			}

			// if there are items to work with
			if (0 != pPackBases.Count)
			{
				// get the active environment
				PeltaVik.Containers.Environment environment = ContainerSettings.Instance.ActiveEnvironment;

				// if the environment is null
				if (null == environment)
				{
					// Both guards return before any dialog opens, so no package is changed without
					// an active environment that has containers.
					MessageBox.Show(
						string.Format("The {0} property cannot be modified because there is no active environment.", e.DisplayName), 
						"Sample Suite", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error
						);
					return;
				}

				// if there are no containers
				if (!environment.ContainsContainers())
				{
					MessageBox.Show(
						string.Format("The {0} property cannot be modified because the active environment does not have any containers.", e.DisplayName),
            "Sample Suite", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error
						);

					return;
				}

				// see which property is being edited
				if (string.Compare(e.PropertyName, "Container", StringComparison.OrdinalIgnoreCase) == 0)
				{
					// If more than 1 object selected show no preselected container
					PeltaVik.Containers.Container pOriginalContainer = null;
          // The current container is preselected only for a single selection, since several
          // packages may hold different values.
          if (1 == pPackBases.Count)
					{
						pOriginalContainer = pPackBases[0].Container;
					}

					// select the container
					var dlg = new SelectContainerForm(pOriginalContainer, true, environment);
					if (DialogResult.OK == dlg.ShowDialog())
					{
						// set the containers
						foreach (PackBase pkgBase in pPackBases)
						{
							// Every selected package gets the same container; cancelling the
							// dialog leaves all of them unchanged.
							pkgBase.Container = dlg.SelectedContainer;
						}
					}
				}
				else if (string.Compare(e.PropertyName, "SaveResultsContainer", StringComparison.OrdinalIgnoreCase) == 0)
				{
					// If more than 1 object selected show no preselected container
					PeltaVik.Containers.Container pOriginalContainer = null;
          if (1 == pPackBases.Count)
					{
            pOriginalContainer = pPackBases[0].SaveResultsContainer;
          }
					
					// select the container
					var dlg = new SelectContainerForm(pOriginalContainer, true, environment);
					if (DialogResult.OK == dlg.ShowDialog())
					{
						// set the containers
						foreach (PackBase pkgBase in pPackBases)
						{
              pkgBase.SaveResultsContainer = dlg.SelectedContainer;
						}
					}
				}
				else 
				{
					// Only Container and SaveResultsContainer are handled, compared
					// case-insensitively; any other property name that reaches this handler
					// throws.
					throw new InvalidOperationException(
						string.Format("The property {0} is not a known property and cannot be set",e.PropertyName)
						);
				}
			}
		}


		/// <summary>
		/// Create a new TreeNode
		/// </summary>
		/// <param name="o">The ObjectBase used to create the node</param>
		/// <returns>An ObjectBaseTreeNodeEx</returns>
		protected override ObjectBaseTreeNodeEx CreateTreeNode(ObjectBase o)
		{
			// The ObjectBase argument is not used; every node is created the same way.
			return new ObjectBaseTreeNodeEx();
		}


		#region Overrides 

		/// <summary>
		/// Overriden OnPropertyChanged function
		/// </summary>
		/// <param name="e">A PropertyChangedEventArgs identifying the property that changed</param>
		protected override void OnPropertyChanged(Infragistics.Win.PropertyChangedEventArgs e)
		{
      // if the Sort property has changed and there was no Sort comparer, use the custom tree sorter to ensure that package
      // variables are at the top.
      if (PropertyIds.Sort == e.ChangeInfo.PropId &&
        this.Override.SortComparer == null)
      {
        // Only fills in a comparer when none is set, so one assigned by the caller is kept.
        this.Override.SortComparer = new PackageTreeExSortComparer();
      }

			base.OnPropertyChanged(e);
		}
		#endregion Overrides

		/// <summary>
		/// Gets all tree branches that are selected
		/// recursively collects all child nodes from that selected branch
		/// as well as all flattened child nodes.
		/// </summary>
		/// <param name="arTopLevelNodes">returns all tree branches that are selected. Can be null
		/// but it will be initialized.</param>
		/// <param name="htAllNodesFlattened">returns all nodes recursively, flattened, from the selection.
		/// This result will contain all top level (root) nodes and child nodes if any</param>
		public void CollectAllSelectedBranches(ref Hashtable arTopLevelNodes, ref Hashtable htAllNodesFlattened)
		{
			CollectAllSelectedBranches(ref arTopLevelNodes, ref htAllNodesFlattened, false);
		}

		/// <summary>
		/// Gets all tree branches that are selected
		/// recursively collects all child nodes from that selected branch
		/// as well as all flattened child nodes.
		/// </summary>
		/// <param name="arTopLevelNodes">returns all tree branches that are selected. Can be null
		/// but it will be initialized.</param>
		/// <param name="htAllNodesFlattened">returns all nodes recursively, flattened, from the selection.
		/// This result will contain all top level (root) nodes and child nodes if any</param>
		/// <param name="includePackageNode">Flag to include the currently selected node or just child nodes </param>
		public void CollectAllSelectedBranches(ref Hashtable arTopLevelNodes, ref Hashtable htAllNodesFlattened, bool includePackageNode)
		{
			// initialize if client has set it to null
			if (null == arTopLevelNodes)
				arTopLevelNodes = new Hashtable();

			// initialize if client has set it to null
			if (null == htAllNodesFlattened)
				htAllNodesFlattened = new Hashtable();

			// Hashtable.Add throws on a duplicate key, so a non-empty table passed in that already
			// holds a selected node's key fails. Children are added by ContainsKey-guarded adds,
			// so a selected node nested under another selected node also throws here when its key
			// was added first as a child.
			foreach (ObjectBaseTreeNodeEx pNode in SelectedNodes)
			{
				// add the key so we don't add the folder over and over again
				arTopLevelNodes.Add(pNode.Key, pNode);

				// add the current node
				htAllNodesFlattened.Add(pNode.Key, pNode);

				// ok add all the child nodes recursevly
				CollectChildNodesOfCurrentBranch(pNode, htAllNodesFlattened);
			}
		}

		/// <summary>
		/// Gets the all nodes.
		/// </summary>
		/// <param name="htAllNodesFlattened">The ht all nodes flattened.</param>
		/// <param name="rootNode">The root node.</param>
		public void CollectAllNodes(ref Hashtable htAllNodesFlattened, ObjectBaseTreeNodeEx rootNode)
		{
			// no nodes? BAIL
			if (0 == Nodes.Count)
				return;

			// initialize if client has set it to null
			if (null == htAllNodesFlattened)
				htAllNodesFlattened = new Hashtable();

			// A null rootNode starts from the first top-level node and adds it; recursive calls
			// pass a node, so only the start adds the root. Other top-level nodes are never
			// visited.
			if (null == rootNode)
			{
				// get the root node
				rootNode = Nodes[0] as ObjectBaseTreeNodeEx;

				// sanity
				if (null == rootNode)
					return;

				// add the entry
				htAllNodesFlattened.Add(rootNode.Key, rootNode);
			}


			// Unlike the branch collector, these adds are unguarded, so a repeated node key throws
			// ArgumentException.
			foreach (ObjectBaseTreeNodeEx pNode in rootNode.Nodes)
			{
				// add this node
				htAllNodesFlattened.Add(pNode.Key, pNode);

				// ok add all the child nodes recursevly
				CollectAllNodes(ref htAllNodesFlattened, pNode);
			}
		}

		/// <summary>
		/// Recurses over all children node of the current including 
		/// child nodes
		/// </summary>
		/// <param name="node">The tree node to enummerate over all child nodes</param>
		/// <param name="htNodes">The list of nodes</param>
		/// <param name="collectScriptsOnly">Only get scripts nodes, not folders</param>
		/// <returns>Result of operations</returns>
		public bool CollectChildNodesOfCurrentBranch(ObjectBaseTreeNodeEx node, Hashtable htNodes, bool collectScriptsOnly)
		{
			// get all the child nodes as well
			foreach (ObjectBaseTreeNodeEx pNode in node.Nodes)
			{
				// if we have a packable folder then add it to our collection
				PackableFolder pFolder = pNode.ObjectBase as PackableFolder;
				// Folder and script entries are keyed by the ObjectBase key's string form, not the
				// node key, and ContainsKey skips duplicates from overlapping branches.
				if (null != pFolder)
				{
					// add it to our list of nodes
					if (!collectScriptsOnly)
						if (!htNodes.ContainsKey(pFolder.Key.ToString()))
							htNodes.Add(pFolder.Key.ToString(), pNode);

					// and ofcourse add all the child nodes
					CollectChildNodesOfCurrentBranch(pNode, htNodes, collectScriptsOnly);
				}
				else 
				{
					// check if it is a packablesql script
					PackableSqlScript pScript = pNode.ObjectBase as PackableSqlScript;
					// Scripts are added whether or not collectScriptsOnly is set; nodes that are
					// neither folders nor scripts are skipped without descending into them.
					if (null != pScript)
					{
						// add it only if we only want the scripts or a mix of srtipts and folders
						if (!htNodes.ContainsKey(pScript.Key.ToString()))
							htNodes.Add(pScript.Key.ToString(), pNode);
					}
				}
			}

			// all good here in dogville
			return true;
		}

		/// <summary>
		/// Recurses over all children node of the current including 
		/// child nodes
		/// </summary>
		/// <param name="node">The tree node to enummerate over all child nodes</param>
		/// <param name="htNodes">The list of nodes</param>
		/// <returns>Result of operations</returns>
		public bool CollectChildNodesOfCurrentBranch(ObjectBaseTreeNodeEx node, Hashtable htNodes)
		{
			// Collects folders as well as scripts.
			return CollectChildNodesOfCurrentBranch(node, htNodes, false);
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

	}
}
