/*
 * Shows a modal dialog that lists, in a checkbox tree, the items a source control command will
 * touch, then runs that command on the items left checked. InitForm must run, directly or through
 * the full constructor, before the dialog is shown. It picks the package or non-package handler,
 * shows the option group for the command and builds the tree from the top-level nodes. It then
 * prunes rows that are not keys of the eligible-node table and folders with no scripts. Checking a
 * row copies its state to its descendants. The OK handler turns checked keys into file paths, runs
 * per-file steps and queues the rest into batches keyed by upper-cased path, recording processed
 * keys and changed files for the caller to read through the public properties.
 */
namespace PeltaVik.Combine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
	using System.Windows.Forms;

	using PeltaVik.Combine.Documents;
	using PeltaVik.Diagnostics;
	using PeltaVik.Packages;
	using PeltaVik.CYDEBEX;
	using PeltaVik.UI.FormExs;
	using PeltaVik.UI.UltraTreeExs.ObjectBaseTreeExs;

	using SccCommand = PeltaVik.CYDEBEX.SFCCIManaged.SCCCOMMAND;

	/// <summary>
	/// Confirms a source control operation and runs it on the checked items.
	/// </summary>
	public class SourceControlDeleteItemForm : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Serves both as the image key for folder rows and as the marker the pruning code tests
		/// (ImageKey equal to this value) to tell folders from scripts, so folder rows must keep
		/// this image.
		/// </summary>
		private const string folderIcon = "packagePackableFolder.ico";

		private Infragistics.Win.Misc.UltraButton cancelButton;
		private PackageExplorerControl packageExplorer;
		private TreeView treeView;
		/// <summary>
		/// Either the package handler or the non-package handler of the package explorer, chosen in
		/// InitForm; every query and batch call in the OK handler goes through it.
		/// </summary>
		private SFCCIManaged sourceControlHandler;
		/// <summary>
		/// Eligible items keyed by node key; a tree row survives pruning only if its Tag is a key
		/// here, and the OK handler maps checked keys back to package explorer nodes through it.
		/// </summary>
		private Hashtable _htNodes;
		/// <summary>
		/// Top-level entries keyed by node key with the package explorer node as value; only these
		/// keys get their own rows, with their ancestors built above them.
		/// </summary>
		private Hashtable _arTopLevelNodes;
		private Hashtable _htControlledFiles;
		/// <summary>
		/// When set, the root row stands for the package file itself: it is acted on when checked
		/// and a folder row carrying the root key escapes pruning. When clear, the root is forced
		/// checked and at least one row below it is required.
		/// </summary>
		private bool _operationOnPackageLevelIsAllowed;
		/// <summary>
		/// When set, only the root row can be chosen: tree building below the root is skipped and
		/// the check handler unchecks any other row whose state changes.
		/// </summary>
		private bool _operationIsAllowedONLYonPackageLevel;
		private TreeNode rootNode;
		/// <summary>
		/// The command this dialog confirms; it selects the option group, the per-file branch in
		/// the OK handler and the batch call at the end.
		/// </summary>
		private SccCommand _sccRequestedCommand;
		/// <summary>
		/// Guards treeView_AfterCheck against re-entry, since setting Checked inside the handler
		/// raises AfterCheck again for each changed row.
		/// </summary>
		private bool inCheck;
		private Button okButton;
		private ImageList imageList1;
		private IContainer components;
		private Panel panelOfPanels;
		private GroupBox groupDeleteItem;
		private PictureBox pictureBox2;
		private PictureBox pictureBox1;
		private Label label4;
		private Label label2;
		private RadioButton radioButton2;
		private RadioButton radioButton1;
		private GroupBox groupCheckInItem;
		private TextBox txtCheckinComment;
		private Label label3;
		private CheckBox chkLeaveCheckedOut;
		private GroupBox groupCheckOutItem;
		private TextBox txtCheckoutComment;
		private Label label5;
		private GroupBox groupRenameItem;
		private PictureBox pictureBox3;
		private PictureBox pictureBox4;
		private Label label1;
		private Label label6;
		private RadioButton radioButtonRename2;
		private RadioButton radioButtonRename1;
		private Infragistics.Win.Misc.UltraLabel operationLabel;
		/// <summary>
		/// Set true only when the OK handler reaches its end, including when some items failed; it
		/// is not set when initialization fails or the handler throws.
		/// </summary>
		public bool OK;
		/// <summary>
		/// Recomputed by the OK handler: true at the end when any changed file was recorded in
		/// htChangedFiles.
		/// </summary>
		private bool fileChanged;
		private Button advancedButton;
		/// <summary>
		/// While true, treeView_AfterCheck does nothing; the ancestor builders set it around the
		/// rows they add and check.
		/// </summary>
		private bool disableOnCheckAction;

		/// <summary>
		/// Replaced by the package node key in InitForm; the root row's Tag holds it, and
		/// comparisons against it pick out the root row throughout.
		/// </summary>
		private string __RootNodeKey = "___RootNodeKey___";
		/// <summary>
		/// True when the dialog works on package items, false when it works on the single file in
		/// anyFileName; the non-package path builds no rows below the root and ignores check
		/// events.
		/// </summary>
		private bool actionOnPackageItem = true;
		private string anyFileName = string.Empty;
		/// <summary>
		/// Keys of nodes the OK handler treated as handled: successes, folders, and items not under
		/// control for commands that need a controlled file.
		/// </summary>
		private ArrayList arListOfKeysForProcessedNodes = new ArrayList();
		/// <summary>
		/// Upper-cased file path mapped to the node key of each file changed on disk or needing a
		/// reload; the OK handler replaces it with a new table, so a reference taken earlier does
		/// not see later entries.
		/// </summary>
		private Hashtable htChangedFiles = new Hashtable();
		private Hashtable htChangedFilesThatDoNotHaveToBeReopened = new Hashtable();

		public bool LocalFileChanged
		{
			get { return fileChanged; }
		}

		public Hashtable FilesModifiedInLocalFolder
		{
			get { return htChangedFiles; }
		}

		public Hashtable FilesModifiedInLocalFolderThatDoNotHaveToBeReopened
		{
			get { return htChangedFilesThatDoNotHaveToBeReopened; }
		}

		public ArrayList ProcessedNodeKeys
		{
			get { return arListOfKeysForProcessedNodes; }
		}

		/// <summary>
		/// Parameterless form for the designer; it does not call InitForm, so the fields the
		/// handlers use stay unset until InitForm is called.
		/// </summary>
		public SourceControlDeleteItemForm()
		{
			InitializeComponent();
			// Window position and size are restored from saved settings at runtime only; OnClosing
			// saves them back.
			if (!DesignMode)
				FormSettings.Instance.RestoreState(this, false);
		}

		/// <summary>
		/// Builds the controls and then the tree in one step. InitForm's return value is dropped
		/// here, so a failed initialization shows only through OK being false and, for the refusals
		/// InitForm reports itself, a disabled OK button.
		/// </summary>
		public SourceControlDeleteItemForm(PackageExplorerControl packExplorer, Hashtable htNodes, Hashtable arTopLevelNodes, Hashtable htControlledFiles, bool operationOnPackageLevelIsAllowed, bool operationIsAllowedONLYonPackageLevel, SccCommand sccRequestedCommand, string packageNodeKey, bool RunningActionOnPackageItem, string anyFileFileName)
		{
			InitializeComponent();
			InitForm(packExplorer, htNodes, arTopLevelNodes, htControlledFiles, operationOnPackageLevelIsAllowed, operationIsAllowedONLYonPackageLevel, sccRequestedCommand, packageNodeKey, RunningActionOnPackageItem, anyFileFileName);
			if (!DesignMode)
				FormSettings.Instance.RestoreState(this, false);
		}

		/// <summary>
		/// Opens the source control plugin's own options dialog for the requested command; InitForm
		/// makes the button visible only for checkout under the Team Foundation Server plugin.
		/// </summary>
		private void advancedButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (sourceControlHandler != null)
				{
					int result = sourceControlHandler.SccGetCommandOptionsManaged(_sccRequestedCommand, Handle);
					// A result of 2 is not reported, in addition to the results IsSuccess accepts;
					// any other result shows LastError.
					if (2 != result && !sourceControlHandler.IsSuccess(result))
					{
						string message = string.Format("Failed to show Source Control advanced dialog: {0}", sourceControlHandler.LastError);
						MessageBox.Show(this, message, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Failed to show Source Control advanced dialog.", this, log, ex);
			}
		}

		/// <summary>
		/// Stores the inputs, configures the dialog for the command and fills the tree. Returns
		/// false without a usable tree when a package action finds no open source control project,
		/// when nothing is left under the root while package-level operation is disallowed, or when
		/// an exception is logged; the first two also disable OK.
		/// </summary>
		public bool InitForm(PackageExplorerControl packExplorer, Hashtable htNodes, Hashtable arTopLevelNodes, Hashtable htControlledFiles, bool operationOnPackageLevelIsAllowed, bool operationIsAllowedONLYonPackageLevel, SccCommand sccRequestedCommand, string packageNodeKey, bool RunningActionOnPackageItem, string anyFileFileName)
		{
			try
			{
				packageExplorer = packExplorer;
				actionOnPackageItem = RunningActionOnPackageItem;
				anyFileName = anyFileFileName;
				// Package items and stand-alone files use different handlers; the project-open
				// check below applies only to package actions.
				sourceControlHandler = actionOnPackageItem ? packageExplorer.SourceControlHandler : packageExplorer.SourceControlHandlerNonPackage;
				if (actionOnPackageItem && !sourceControlHandler.ProjectOpen)
				{
					okButton.Enabled = false;
					OK = false;
					return false;
				}
				_arTopLevelNodes = arTopLevelNodes;
				_htNodes = htNodes;
				_htControlledFiles = htControlledFiles;
				_operationOnPackageLevelIsAllowed = operationOnPackageLevelIsAllowed;
				_operationIsAllowedONLYonPackageLevel = operationIsAllowedONLYonPackageLevel;
				_sccRequestedCommand = sccRequestedCommand;
				__RootNodeKey = packageNodeKey;
				// The keep-checked-out option starts from the environment setting; the add and
				// checkin batch calls in the OK handler read it.
				chkLeaveCheckedOut.Checked = sourceControlHandler.EnvironmentSettings.LeaveCheckedOutWhenCheckingIn;
				Text = string.Format("Source Control {0}", ControlledFile.CommandTranslation(sccRequestedCommand));

				// Each known command shows its option group filling panelOfPanels; the groups are
				// hidden in the designer, so only the chosen one is visible.
				switch (sccRequestedCommand)
				{
					case SccCommand.SCC_COMMAND_REMOVE:
						groupDeleteItem.Visible = true;
						groupDeleteItem.Dock = DockStyle.Fill;
						operationLabel.Text = "You are about to delete the following source-controlled items:";
						break;
					case SccCommand.SCC_COMMAND_CHECKIN:
						groupCheckInItem.Visible = true;
						groupCheckInItem.Dock = DockStyle.Fill;
						operationLabel.Text = "You are about to check in the following items to source control:";
						break;
					case SccCommand.SCC_COMMAND_CHECKOUT:
						groupCheckOutItem.Visible = true;
						groupCheckOutItem.Dock = DockStyle.Fill;
						operationLabel.Text = "You are about to check out the following items from source control:";
						if (SFCCIManaged.SccPlugin.TeamFoundationServer == sourceControlHandler.LoadedPlugin)
							advancedButton.Visible = true;
						break;
					case SccCommand.SCC_COMMAND_RENAME:
						groupRenameItem.Visible = true;
						groupRenameItem.Dock = DockStyle.Fill;
						operationLabel.Text = "You are about to rename or move the following source-controlled items:";
						break;
					// Commands without an option group hide the panel and stretch the tree down to
					// the panel's bottom edge: with the designer layout, 244 + 173 - 38 gives a
					// height of 379.
					default:
						operationLabel.Text = string.Format("You are about to perform {0} operation on the following source-controlled items:", ControlledFile.CommandTranslation(sccRequestedCommand));
						panelOfPanels.Visible = false;
						treeView.Height = panelOfPanels.Location.Y + panelOfPanels.Size.Height - treeView.Location.Y;
						break;
				}

				// The root row stands for the package or the single file; its Tag is the root key
				// and it starts checked.
				treeView.Nodes.Clear();
				rootNode = treeView.Nodes.Add(__RootNodeKey, actionOnPackageItem ? packageExplorer.Package.Name : anyFileName);
				rootNode.Tag = __RootNodeKey;
				rootNode.Checked = true;
				rootNode.ImageKey = "packagePackage.ico";
				rootNode.SelectedImageKey = "packagePackage.ico";

				// Rows below the root are built only for package actions that may address
				// individual items.
				if (!_operationIsAllowedONLYonPackageLevel && actionOnPackageItem)
				{
					// Row order: the items selected in the package explorer first, sorted by their
					// position there, then any remaining top-level keys; a selected key that is
					// not top-level only takes part in ordering and gets no row.
					Infragistics.Win.UltraWinTree.SelectedNodesCollection selectedNodes = packageExplorer.GetSelectedPackageNodes();
					List<string> nodeKeys = new List<string>();
					if (selectedNodes != null && selectedNodes.Count > 0)
					{
						selectedNodes.SortByPosition();
						foreach (ObjectBaseTreeNodeEx selectedNode in selectedNodes)
							nodeKeys.Add(selectedNode.Key);
					}

					foreach (string topLevelKey in arTopLevelNodes.Keys)
					{
						if (!nodeKeys.Contains(topLevelKey))
							nodeKeys.Add(topLevelKey);
					}

					for (int index = 0; index < nodeKeys.Count; index++)
					{
						string nodeKey = nodeKeys[index];
						if (arTopLevelNodes.Contains(nodeKey))
						{
							ObjectBaseTreeNodeEx packageNode = (ObjectBaseTreeNodeEx)arTopLevelNodes[nodeKey];
							TreeNode newNode;
							// The root key maps to the existing root row instead of a new one.
							if (nodeKey.CompareTo(__RootNodeKey) != 0)
							{
								TreeNode parentNode;
								// Scripts with a file path in Tag get their ancestors from the
								// folder path in the script's Text; other items take them from the
								// package explorer parent chain.
								if (packageNode.Tag != null && packageNode.Tag.ToString().Length > 0 && packageNode.ObjectBase is PackableSqlScript)
									parentNode = AddAllParentsFromStringPath(rootNode, packageNode);
								else
									parentNode = AddAllParents(rootNode, packageNode);

								string name = packageNode.ObjectBase.Name;
								// Without a name the row uses the file name without extension: a
								// Tag of C:\p\a\b.sql gives b, shown as b (C:\p\a\b.sql).
								if (name == null || name.Length == 0)
								{
									if (packageNode.Tag != null && packageNode.Tag.ToString().Length > 0)
										name = Path.GetFileNameWithoutExtension(packageNode.Tag.ToString());
									else
										name = Path.GetFileNameWithoutExtension(packageNode.GetFullPathOfCurrentNode());
								}
								newNode = parentNode.Nodes.Add(nodeKey, string.Format("{0} ({1})", name, packageNode.Tag != null && packageNode.Tag.ToString().Length > 0 ? packageNode.Tag.ToString() : packageNode.GetFullPathOfCurrentNode()));
							}
							else
								newNode = treeView.Nodes[__RootNodeKey];

							newNode.Tag = nodeKey;
							newNode.Checked = true;
							if (nodeKey.CompareTo(__RootNodeKey) != 0)
								newNode.ImageKey = packageNode.ObjectBase is PackableFolder ? folderIcon : "packagePackableSqlScript.ico";
							newNode.SelectedImageKey = newNode.ImageKey;

							// A folder's children come from its entry in _htNodes, looked up again
							// by the node's Key.
							if (packageNode.ObjectBase is PackableFolder)
							{
								ObjectBaseTreeNodeEx folderNode = (ObjectBaseTreeNodeEx)htNodes[packageNode.Key];
								if (folderNode != null)
									AddNodesToTree(newNode, folderNode);
							}
							// Drops rows just added whose Tag is not an eligible key, and folder
							// rows left empty.
							RemoveUnusedBranches(newNode);
						}
					}
				}

				// A final pass removes folder rows emptied by the per-item pruning.
				RemoveEmptyFolders(rootNode);
				treeView.ExpandAll();

				// Without package-level operation there must be at least one row under the first
				// root row, or the command has nothing to act on.
				if (!_operationOnPackageLevelIsAllowed)
				{
					if (treeView.Nodes.Count == 0 || treeView.Nodes[0].Nodes == null || treeView.Nodes[0].Nodes.Count == 0)
					{
						MessageBox.Show(this, string.Format("None of the selected package items are available for source control action '{0}'. Action cannot be executed.", ControlledFile.CommandTranslation(sccRequestedCommand)), "Action cannot be executed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						okButton.Enabled = false;
						OK = false;
						return false;
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Error while initializing Source Control dialog.", this, log, ex);
				return false;
			}
		}

		#region	Tree building

		/// <summary>
		/// Creates or reuses folder rows for a script from the '/'-separated path in its Text and
		/// returns the deepest one as the script's parent. Example: Text /A/B with Tag
		/// C:\x\A\B\s.sql splits into '', A, B; the directory walk pairs B with C:\x\A\B and A with
		/// C:\x\A, giving rows A (C:\x\A) and B (C:\x\A\B) keyed A and B. The first segment is
		/// always skipped, and an empty Text or a single segment returns the root row.
		/// </summary>
		private TreeNode AddAllParentsFromStringPath(TreeNode rootNode, ObjectBaseTreeNodeEx node)
		{
			TreeNode currentNode = rootNode;
			string folderPath = ((PackableSqlScript)node.ObjectBase).Text;
			if (folderPath == null || folderPath.Length == 0)
				return currentNode;

			disableOnCheckAction = true;
			string[] folders = folderPath.Split(new char[] { '/' });
			if (folders != null && folders.Length > 1)
			{
				string[] directories = new string[folders.Length];
				string directory = Path.GetDirectoryName(node.Tag.ToString());
				// Walks up from the script's directory one level per segment, starting from the
				// last, so directories[i] is the disk folder for folders[i].
				for (int index = folders.Length - 1; index > 0; index--)
				{
					directories[index] = directory;
					if (directory.Length > 0)
						directory = Path.GetDirectoryName(directory);
				}

				for (int index = 1; index < folders.Length; index++)
				{
					TreeNode existingNode = null;
					// Folder rows are keyed by the upper-cased segment name alone and looked up
					// anywhere under the root, so an existing row with that name is reused.
					string folderKey = folders[index].ToUpper();
					FindNodeByKey(rootNode, folderKey, ref existingNode);
					TreeNode folderNode;
					if (existingNode == null)
					{
						folderNode = currentNode.Nodes.Add(folderKey, string.Format("{0} ({1})", folders[index], directories[index]));
						folderNode.Checked = true;
						folderNode.Tag = folderKey;
						folderNode.ImageKey = folderIcon;
						folderNode.SelectedImageKey = folderNode.ImageKey;
					}
					else
						folderNode = existingNode;
					currentNode = folderNode;
				}
			}
			disableOnCheckAction = false;
			return currentNode;
		}

		/// <summary>
		/// Collects the package explorer ancestors of the node up to, but not including, the first
		/// Package object or the top. It then creates or reuses one row per ancestor from the
		/// outermost down and returns the innermost as the node's parent. Existing rows are found
		/// by the ancestor's Key anywhere under the root, so ancestors shared by several top-level
		/// items appear once.
		/// </summary>
		private TreeNode AddAllParents(TreeNode rootNode, ObjectBaseTreeNodeEx node)
		{
			ObjectBaseTreeNodeEx parent = node;
			List<ObjectBaseTreeNodeEx> parents = new List<ObjectBaseTreeNodeEx>();
			TreeNode currentNode = rootNode;
			disableOnCheckAction = true;
			while (true)
			{
				parent = parent.Parent as ObjectBaseTreeNodeEx;
				if (parent == null || parent.ObjectBase is Package)
					break;
				parents.Add(parent);
			}

			if (parents.Count > 0)
			{
				for (int index = parents.Count - 1; index >= 0; index--)
				{
					TreeNode existingNode = null;
					FindNodeByKey(rootNode, parents[index].Key, ref existingNode);
					TreeNode parentTreeNode;
					if (existingNode == null)
					{
						parentTreeNode = currentNode.Nodes.Add(parents[index].Key, string.Format("{0} ({1})", parents[index].ObjectBase.Name, parents[index].Tag != null && parents[index].Tag.ToString().Length > 0 ? parents[index].Tag.ToString() : parents[index].GetFullPathOfCurrentNode()));
						parentTreeNode.Checked = true;
						parentTreeNode.Tag = parents[index].Key;
						parentTreeNode.ImageKey = parents[index].ObjectBase is PackableFolder ? folderIcon : "packagePackableSqlScript.ico";
						parentTreeNode.SelectedImageKey = parentTreeNode.ImageKey;
					}
					else
						parentTreeNode = existingNode;
					currentNode = parentTreeNode;
				}
			}
			disableOnCheckAction = false;
			return currentNode;
		}

		/// <summary>
		/// Copies the package explorer children of parentNode under treeNode recursively. A child
		/// whose key is in _htNodes gets its key as Tag and its icon. A script not in _htNodes is
		/// removed at once, and a folder not in it keeps an empty Tag. A folder is then dropped if
		/// nothing was added below it or if it holds only folder rows.
		/// </summary>
		private void AddNodesToTree(TreeNode treeNode, ObjectBaseTreeNodeEx parentNode)
		{
			foreach (ObjectBaseTreeNodeEx childNode in parentNode.Nodes)
			{
				bool isFolder = childNode.ObjectBase is PackableFolder;
				TreeNode newNode = treeNode.Nodes.Add(childNode.Key, string.Format("{0} ({1})", childNode.ObjectBase.Name, childNode.Tag != null && childNode.Tag.ToString().Length > 0 ? childNode.Tag.ToString() : childNode.GetFullPathOfCurrentNode()));
				newNode.Tag = string.Empty;
				newNode.Checked = true;
				if (_htNodes.ContainsKey(childNode.Key))
				{
					newNode.Tag = childNode.Key;
					newNode.ImageKey = childNode.ObjectBase is PackableFolder ? folderIcon : "packagePackableSqlScript.ico";
					newNode.SelectedImageKey = newNode.ImageKey;
				}
				else if (!isFolder)
					treeNode.Nodes.Remove(newNode);

				if (isFolder)
				{
					AddNodesToTree(newNode, childNode);
					if (newNode.Nodes.Count == 0)
						treeNode.Nodes.Remove(newNode);
					else
					{
						bool hasNonEmptyFolders = false;
						NodeHasNonEmptyFolders(newNode, ref hasNonEmptyFolders);
						if (!hasNonEmptyFolders)
							treeNode.Nodes.Remove(newNode);
					}
				}
			}
		}

		/// <summary>
		/// Sets the flag when any descendant row lacks the folder icon, meaning a script exists
		/// somewhere below; the flag is never reset here, so callers pass it in as false.
		/// </summary>
		private void NodeHasNonEmptyFolders(TreeNode node, ref bool hasNonEmptyFolders)
		{
			foreach (TreeNode childNode in node.Nodes)
			{
				bool isFolder = childNode.ImageKey.CompareTo(folderIcon) == 0;
				if (!isFolder)
				{
					hasNonEmptyFolders = true;
					return;
				}
				NodeHasNonEmptyFolders(childNode, ref hasNonEmptyFolders);
			}
		}

		/// <summary>
		/// Depth-first search for a row whose Tag equals key, ignoring case; matchNode is left as
		/// passed when nothing matches, and callers pass it as null.
		/// </summary>
		private void FindNodeByKey(TreeNode node, string key, ref TreeNode matchNode)
		{
			foreach (TreeNode childNode in node.Nodes)
			{
				if (childNode != null && childNode.Tag != null && string.Compare(childNode.Tag.ToString(), key, true) == 0)
				{
					matchNode = childNode;
					return;
				}
				FindNodeByKey(childNode, key, ref matchNode);
			}
		}

		/// <summary>
		/// Prunes bottom-up: children are processed first, so a folder emptied by that pass is
		/// itself removed. Rows are recognised as folders by icon only.
		/// </summary>
		private void RemoveEmptyFolders(TreeNode rootNode)
		{
			foreach (TreeNode childNode in rootNode.Nodes)
			{
				RemoveEmptyFolders(childNode);
				if (childNode.ImageKey.CompareTo(folderIcon) == 0 && childNode.Nodes.Count == 0)
				{
					if (!_operationOnPackageLevelIsAllowed || childNode.Tag.ToString().CompareTo(__RootNodeKey) != 0)
						treeView.Nodes.Remove(childNode);
				}
			}

			if (rootNode.ImageKey.CompareTo(folderIcon) == 0 && rootNode.Nodes.Count == 0)
			{
				if (!_operationOnPackageLevelIsAllowed || rootNode.Tag.ToString().CompareTo(__RootNodeKey) != 0)
					treeView.Nodes.Remove(rootNode);
			}
		}

		/// <summary>
		/// Post-order prune of one subtree. Children are visited from the last index down so
		/// removals do not shift the indexes still to visit. The node itself then goes, with its
		/// subtree, if its Tag is not a key of _htNodes, or if it is a folder row left with no
		/// children. Returns false after logging an exception, and a false from a child stops the
		/// walk of its remaining siblings.
		/// </summary>
		private bool RemoveUnusedBranches(TreeNode newNode)
		{
			try
			{
				if (newNode == null)
					return true;

				TreeNode node;
				if (newNode.Nodes.Count > 0)
				{
					for (int index = newNode.Nodes.Count - 1; index >= 0; index--)
					{
						node = newNode.Nodes[index];
						if (!RemoveUnusedBranches(node))
							return false;
					}
				}

				node = newNode;
				if (node.Tag != null && !_htNodes.ContainsKey(node.Tag.ToString()))
					treeView.Nodes.Remove(node);
				else if (node.ImageKey.CompareTo(folderIcon) == 0 && node.Nodes.Count == 0)
				{
					if (!_operationOnPackageLevelIsAllowed || node.Tag.ToString().CompareTo(__RootNodeKey) != 0)
						treeView.Nodes.Remove(node);
				}
				return true;
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing(string.Format("Error in RemoveUnusedBranches() while processing node {0}.", newNode.Text), this, log, ex);
				return false;
			}
		}

		#endregion	// Tree building

		#region	Designer

		/// <summary>
		/// Designer layout. The image list keys set here are the icon names tree building uses, and
		/// the panel's location and size feed the tree resize in InitForm; the cancel button closes
		/// with DialogResult.Cancel, while OK sets its result in code.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SourceControlDeleteItemForm));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			panelOfPanels = new Panel();
			groupRenameItem = new GroupBox();
			pictureBox3 = new PictureBox();
			pictureBox4 = new PictureBox();
			label1 = new Label();
			label6 = new Label();
			radioButtonRename2 = new RadioButton();
			radioButtonRename1 = new RadioButton();
			groupCheckOutItem = new GroupBox();
			txtCheckoutComment = new TextBox();
			label5 = new Label();
			groupCheckInItem = new GroupBox();
			txtCheckinComment = new TextBox();
			label3 = new Label();
			chkLeaveCheckedOut = new CheckBox();
			groupDeleteItem = new GroupBox();
			pictureBox2 = new PictureBox();
			pictureBox1 = new PictureBox();
			label4 = new Label();
			label2 = new Label();
			radioButton2 = new RadioButton();
			radioButton1 = new RadioButton();
			okButton = new Button();
			treeView = new TreeView();
			imageList1 = new ImageList(components);
			cancelButton = new Infragistics.Win.Misc.UltraButton();
			operationLabel = new Infragistics.Win.Misc.UltraLabel();
			advancedButton = new Button();
			panelOfPanels.SuspendLayout();
			groupRenameItem.SuspendLayout();
			((ISupportInitialize)pictureBox3).BeginInit();
			((ISupportInitialize)pictureBox4).BeginInit();
			groupCheckOutItem.SuspendLayout();
			groupCheckInItem.SuspendLayout();
			groupDeleteItem.SuspendLayout();
			((ISupportInitialize)pictureBox2).BeginInit();
			((ISupportInitialize)pictureBox1).BeginInit();
			SuspendLayout();
			//
			// panelOfPanels
			//
			panelOfPanels.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panelOfPanels.Controls.Add(groupCheckInItem);
			panelOfPanels.Controls.Add(groupRenameItem);
			panelOfPanels.Controls.Add(groupCheckOutItem);
			panelOfPanels.Controls.Add(groupDeleteItem);
			panelOfPanels.Location = new Point(12, 244);
			panelOfPanels.Name = "panelOfPanels";
			panelOfPanels.Size = new Size(517, 173);
			panelOfPanels.TabIndex = 2;
			//
			// groupRenameItem
			//
			groupRenameItem.Controls.Add(pictureBox3);
			groupRenameItem.Controls.Add(pictureBox4);
			groupRenameItem.Controls.Add(label1);
			groupRenameItem.Controls.Add(label6);
			groupRenameItem.Controls.Add(radioButtonRename2);
			groupRenameItem.Controls.Add(radioButtonRename1);
			groupRenameItem.Location = new Point(366, 3);
			groupRenameItem.Name = "groupRenameItem";
			groupRenameItem.Size = new Size(124, 167);
			groupRenameItem.TabIndex = 3;
			groupRenameItem.TabStop = false;
			groupRenameItem.Text = "Do you want to?";
			groupRenameItem.Visible = false;
			//
			// pictureBox3
			//
			pictureBox3.Image = (Image)resources.GetObject("pictureBox3.Image");
			pictureBox3.Location = new Point(20, 116);
			pictureBox3.Name = "pictureBox3";
			pictureBox3.Size = new Size(18, 25);
			pictureBox3.TabIndex = 5;
			pictureBox3.TabStop = false;
			//
			// pictureBox4
			//
			pictureBox4.Image = (Image)resources.GetObject("pictureBox4.Image");
			pictureBox4.Location = new Point(20, 52);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new Size(18, 25);
			pictureBox4.TabIndex = 4;
			pictureBox4.TabStop = false;
			//
			// label1
			//
			label1.Location = new Point(44, 116);
			label1.Name = "label1";
			label1.Size = new Size(455, 41);
			label1.TabIndex = 3;
			label1.Text = "The renamed or moved item(s) will no longer be under source control.";
			//
			// label6
			//
			label6.Location = new Point(44, 52);
			label6.Name = "label6";
			label6.Size = new Size(455, 41);
			label6.TabIndex = 1;
			label6.Text = "The latest version of the package containing the items will not reflect this change until your next checkin.. You should check in your package as soon as possible.";
			//
			// radioButtonRename2
			//
			radioButtonRename2.AutoSize = true;
			radioButtonRename2.Location = new Point(20, 96);
			radioButtonRename2.Name = "radioButtonRename2";
			radioButtonRename2.Size = new Size(190, 17);
			radioButtonRename2.TabIndex = 2;
			radioButtonRename2.TabStop = true;
			radioButtonRename2.Text = "Only rename or move item(s) locally";
			radioButtonRename2.UseVisualStyleBackColor = true;
			//
			// radioButtonRename1
			//
			radioButtonRename1.AutoSize = true;
			radioButtonRename1.Checked = true;
			radioButtonRename1.Location = new Point(20, 31);
			radioButtonRename1.Name = "radioButtonRename1";
			radioButtonRename1.Size = new Size(335, 17);
			radioButtonRename1.TabIndex = 0;
			radioButtonRename1.TabStop = true;
			radioButtonRename1.Text = "Rename or move the item(s) locally and in the source control store";
			radioButtonRename1.UseVisualStyleBackColor = true;
			//
			// groupCheckOutItem
			//
			groupCheckOutItem.Controls.Add(txtCheckoutComment);
			groupCheckOutItem.Controls.Add(label5);
			groupCheckOutItem.Location = new Point(247, 15);
			groupCheckOutItem.Name = "groupCheckOutItem";
			groupCheckOutItem.Size = new Size(96, 136);
			groupCheckOutItem.TabIndex = 2;
			groupCheckOutItem.TabStop = false;
			groupCheckOutItem.Visible = false;
			//
			// txtCheckoutComment
			//
			txtCheckoutComment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtCheckoutComment.Location = new Point(6, 32);
			txtCheckoutComment.Multiline = true;
			txtCheckoutComment.Name = "txtCheckoutComment";
			txtCheckoutComment.ScrollBars = ScrollBars.Vertical;
			txtCheckoutComment.Size = new Size(81, 95);
			txtCheckoutComment.TabIndex = 1;
			//
			// label5
			//
			label5.AutoSize = true;
			label5.Location = new Point(6, 16);
			label5.Name = "label5";
			label5.Size = new Size(59, 13);
			label5.TabIndex = 0;
			label5.Text = "Comments:";
			//
			// groupCheckInItem
			//
			groupCheckInItem.Controls.Add(txtCheckinComment);
			groupCheckInItem.Controls.Add(label3);
			groupCheckInItem.Controls.Add(chkLeaveCheckedOut);
			groupCheckInItem.Location = new Point(137, 3);
			groupCheckInItem.Name = "groupCheckInItem";
			groupCheckInItem.Size = new Size(104, 167);
			groupCheckInItem.TabIndex = 1;
			groupCheckInItem.TabStop = false;
			groupCheckInItem.Visible = false;
			//
			// txtCheckinComment
			//
			txtCheckinComment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtCheckinComment.Location = new Point(6, 55);
			txtCheckinComment.Multiline = true;
			txtCheckinComment.Name = "txtCheckinComment";
			txtCheckinComment.ScrollBars = ScrollBars.Vertical;
			txtCheckinComment.Size = new Size(92, 99);
			txtCheckinComment.TabIndex = 3;
			//
			// label3
			//
			label3.AutoSize = true;
			label3.Location = new Point(3, 39);
			label3.Name = "label3";
			label3.Size = new Size(59, 13);
			label3.TabIndex = 2;
			label3.Text = "Comments:";
			//
			// chkLeaveCheckedOut
			//
			chkLeaveCheckedOut.AutoSize = true;
			chkLeaveCheckedOut.Location = new Point(6, 12);
			chkLeaveCheckedOut.Name = "chkLeaveCheckedOut";
			chkLeaveCheckedOut.Size = new Size(141, 17);
			chkLeaveCheckedOut.TabIndex = 0;
			chkLeaveCheckedOut.Text = "Keep items checked out";
			chkLeaveCheckedOut.UseVisualStyleBackColor = true;
			//
			// groupDeleteItem
			//
			groupDeleteItem.Controls.Add(pictureBox2);
			groupDeleteItem.Controls.Add(pictureBox1);
			groupDeleteItem.Controls.Add(label4);
			groupDeleteItem.Controls.Add(label2);
			groupDeleteItem.Controls.Add(radioButton2);
			groupDeleteItem.Controls.Add(radioButton1);
			groupDeleteItem.Location = new Point(6, 3);
			groupDeleteItem.Name = "groupDeleteItem";
			groupDeleteItem.Size = new Size(128, 167);
			groupDeleteItem.TabIndex = 0;
			groupDeleteItem.TabStop = false;
			groupDeleteItem.Text = "Do you want to?";
			groupDeleteItem.Visible = false;
			//
			// pictureBox2
			//
			pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
			pictureBox2.Location = new Point(20, 116);
			pictureBox2.Name = "pictureBox2";
			pictureBox2.Size = new Size(18, 25);
			pictureBox2.TabIndex = 5;
			pictureBox2.TabStop = false;
			//
			// pictureBox1
			//
			pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
			pictureBox1.Location = new Point(20, 52);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(18, 25);
			pictureBox1.TabIndex = 4;
			pictureBox1.TabStop = false;
			//
			// label4
			//
			label4.Location = new Point(44, 116);
			label4.Name = "label4";
			label4.Size = new Size(455, 41);
			label4.TabIndex = 3;
			label4.Text = "Other team members will not be affected by your change until your next checkin. You might need to manually delete the items in the source control store afterwards.";
			//
			// label2
			//
			label2.Location = new Point(44, 52);
			label2.Name = "label2";
			label2.Size = new Size(455, 41);
			label2.TabIndex = 1;
			label2.Text = resources.GetString("label2.Text");
			//
			// radioButton2
			//
			radioButton2.AutoSize = true;
			radioButton2.Location = new Point(20, 96);
			radioButton2.Name = "radioButton2";
			radioButton2.Size = new Size(143, 17);
			radioButton2.TabIndex = 2;
			radioButton2.TabStop = true;
			radioButton2.Text = "Only delete item(s) locally";
			radioButton2.UseVisualStyleBackColor = true;
			//
			// radioButton1
			//
			radioButton1.AutoSize = true;
			radioButton1.Checked = true;
			radioButton1.Location = new Point(20, 31);
			radioButton1.Name = "radioButton1";
			radioButton1.Size = new Size(285, 17);
			radioButton1.TabIndex = 0;
			radioButton1.TabStop = true;
			radioButton1.Text = "Delete the item(s) locally and in the source control store";
			radioButton1.UseVisualStyleBackColor = true;
			//
			// okButton
			//
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Location = new Point(373, 425);
			okButton.Name = "okButton";
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "&OK";
			okButton.Click += new EventHandler(okButton_Click);
			//
			// treeView
			//
			treeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			treeView.CheckBoxes = true;
			treeView.ImageIndex = 0;
			treeView.ImageList = imageList1;
			treeView.Location = new Point(12, 38);
			treeView.Name = "treeView";
			treeView.SelectedImageIndex = 0;
			treeView.Size = new Size(517, 200);
			treeView.TabIndex = 1;
			treeView.AfterCheck += new TreeViewEventHandler(treeView_AfterCheck);
			//
			// imageList1
			//
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = Color.Transparent;
			imageList1.Images.SetKeyName(0, "packagePackage.ico");
			imageList1.Images.SetKeyName(1, folderIcon);
			imageList1.Images.SetKeyName(2, "packagePackableSqlScript.ico");
			//
			// cancelButton
			//
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(454, 425);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "&Cancel";
			//
			// operationLabel
			//
			operationLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			operationLabel.Appearance = appearance1;
			operationLabel.Location = new Point(12, 12);
			operationLabel.Name = "operationLabel";
			operationLabel.Size = new Size(517, 20);
			operationLabel.TabIndex = 0;
			operationLabel.Text = "You are about to delete the following source-controlled items:";
			operationLabel.WrapText = false;
			//
			// advancedButton
			//
			advancedButton.Location = new Point(12, 425);
			advancedButton.Name = "advancedButton";
			advancedButton.Size = new Size(81, 23);
			advancedButton.TabIndex = 5;
			advancedButton.Text = "&Advanced...";
			advancedButton.Visible = false;
			advancedButton.Click += new EventHandler(advancedButton_Click);
			//
			// SourceControlDeleteItemForm
			//
			CancelButton = cancelButton;
			ClientSize = new Size(541, 458);
			Controls.Add(advancedButton);
			Controls.Add(panelOfPanels);
			Controls.Add(operationLabel);
			Controls.Add(treeView);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			Icon = (Icon)resources.GetObject("$this.Icon");
			MaximizeBox = false;
			MaximumSize = new Size(869, 827);
			MinimizeBox = false;
			MinimumSize = new Size(549, 492);
			Name = "SourceControlDeleteItemForm";
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Source Control Delete Items";
			panelOfPanels.ResumeLayout(false);
			groupRenameItem.ResumeLayout(false);
			groupRenameItem.PerformLayout();
			((ISupportInitialize)pictureBox3).EndInit();
			((ISupportInitialize)pictureBox4).EndInit();
			groupCheckOutItem.ResumeLayout(false);
			groupCheckOutItem.PerformLayout();
			groupCheckInItem.ResumeLayout(false);
			groupCheckInItem.PerformLayout();
			groupDeleteItem.ResumeLayout(false);
			groupDeleteItem.PerformLayout();
			((ISupportInitialize)pictureBox2).EndInit();
			((ISupportInitialize)pictureBox1).EndInit();
			ResumeLayout(false);
		}

		#endregion	// Designer

		#region	Check handling

		/// <summary>
		/// Runs only for package actions, and not while rows are being built or while its own
		/// changes raise the event. Unchecking the root when package-level operation is disallowed
		/// re-checks it and then copies checked to every row below, so the whole tree becomes
		/// checked again. When only the package level is allowed, any other row is unchecked
		/// whenever its state changes.
		/// </summary>
		private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (!actionOnPackageItem)
				return;
			if (disableOnCheckAction)
				return;
			if (inCheck)
				return;

			inCheck = true;
			if (!_operationOnPackageLevelIsAllowed && e.Node.Tag.ToString().CompareTo(__RootNodeKey) == 0 && !e.Node.Checked)
				e.Node.Checked = true;

			if (_operationIsAllowedONLYonPackageLevel && e.Node.Tag.ToString().CompareTo(__RootNodeKey) != 0)
				e.Node.Checked = false;
			else
				CopyCheckedStateFromParent(e.Node);
			inCheck = false;
		}

		/// <summary>
		/// Pushes the node's state to every descendant; AfterCheck fires for each, but inCheck
		/// makes those calls return at once.
		/// </summary>
		private void CopyCheckedStateFromParent(TreeNode node)
		{
			foreach (TreeNode childNode in node.Nodes)
			{
				childNode.Checked = node.Checked;
				CopyCheckedStateFromParent(childNode);
			}
		}

		#endregion	// Check handling

		#region	Source control operation

		/// <summary>
		/// Counts selected keys that map to a PackableSqlScript in _htNodes; keys with no entry
		/// there add nothing. The OK handler offers to continue after a failure only when this
		/// count and the selection size both exceed one.
		/// </summary>
		private int CountOfScriptsInSelectedNodes(Hashtable htSelectedNodes)
		{
			if (htSelectedNodes == null || htSelectedNodes.Count == 0)
				return 0;

			int count = 0;
			foreach (string key in htSelectedNodes.Keys)
			{
				if (key != null && key.Length != 0 && _htNodes != null && _htNodes.ContainsKey(key))
				{
					ObjectBaseTreeNodeEx node = _htNodes[key] as ObjectBaseTreeNodeEx;
					if (node != null && node.ObjectBase is PackableSqlScript)
						count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Runs the command on the checked items in two phases. A loop over the selected keys
		/// performs removals, prompts and get-undo at once and queues the rest by upper-cased path;
		/// batch calls then run checkin, or checkout, undo-checkout and get. Source control work
		/// happens only while radioButton1 is checked. It is checked by default and sits in the
		/// delete group, so choosing local-only delete skips it and the caller receives the keys
		/// gathered from the tree.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			Cursor previousCursor = Cursor.Current;
			try
			{
				MainForm.Instance.Focus();
				Cursor.Current = Cursors.WaitCursor;
				MainForm.Instance.UpdateMainStatusPanel(false, "Performing Source Control Operation");
				// Selected items keyed by Tag; only the keys are used below.
				Hashtable selectedNodes = new Hashtable();
				arListOfKeysForProcessedNodes.Clear();
				htChangedFiles = new Hashtable();

				if (actionOnPackageItem)
				{
					if (_operationIsAllowedONLYonPackageLevel || _operationOnPackageLevelIsAllowed)
					{
						if (rootNode.Checked)
						{
							// The root row counts as an item when the package is wrapped or the
							// root key is itself a top-level entry.
							if (packageExplorer.Package.Wrapped || _arTopLevelNodes.ContainsKey(rootNode.Tag.ToString()))
							{
								arListOfKeysForProcessedNodes.Add(rootNode.Tag.ToString());
								selectedNodes.Add(rootNode.Tag.ToString(), rootNode);
							}
						}
					}
					GetSelectedNodes(selectedNodes, rootNode);
				}
				else
					selectedNodes.Add(anyFileName, anyFileName);

				// Nothing checked: the user is told, and the dialog stays open with OK still
				// enabled.
				if (selectedNodes.Count < 1)
				{
					string message = _operationOnPackageLevelIsAllowed
						? string.Format("Cannot {0} items. Please select at least one item before starting the {0}.", ControlledFile.CommandTranslation(_sccRequestedCommand).ToLower())
						: string.Format("Cannot {0} items. Please select at least one item below the root node before starting the {0}.", ControlledFile.CommandTranslation(_sccRequestedCommand).ToLower());
					Cursor.Current = previousCursor;
					MessageBox.Show(this, message, "No Items Selected", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				// OK is disabled before any work and is not re-enabled by this handler.
				okButton.Enabled = false;
				int scriptCount = CountOfScriptsInSelectedNodes(selectedNodes);

				if (radioButton1.Checked)
				{
					// The list is rebuilt from the outcomes below, so only handled keys are
					// reported.
					arListOfKeysForProcessedNodes.Clear();
					// Remember Yes to All or No to All across items, so each prompt below is asked
					// once for the rest of the run.
					string replaceAnswer = string.Empty;
					string undoCheckoutAnswer = string.Empty;
					// Batch queues are keyed by upper-cased path with the node key as value, so a
					// file is queued once; fileListPreserveCase keeps the original spelling for
					// the calls.
					Dictionary<string, string> checkinList = new Dictionary<string, string>();
					Dictionary<string, string> addList = new Dictionary<string, string>();
					Dictionary<string, string> fileListPreserveCase = new Dictionary<string, string>();
					Dictionary<string, string> checkoutList = new Dictionary<string, string>();

					foreach (string key in selectedNodes.Keys)
					{
						if (key != null && key.Length != 0)
						{
							string filePath = "";
							bool isFolder = false;

							if (actionOnPackageItem)
							{
								if (key.CompareTo(__RootNodeKey) == 0)
								{
									// The package file itself is acted on only when package-level
									// operation is allowed.
									if (!_operationOnPackageLevelIsAllowed)
										continue;
									filePath = packageExplorer.PackageFile;
								}
								else
								{
									ObjectBaseTreeNodeEx node = (ObjectBaseTreeNodeEx)_htNodes[key];
									if (node == null)
										continue;
									// A Tag holding a path is taken as the file; otherwise the
									// path and folder flag come from the node's position in the
									// package explorer.
									if (node.Tag != null && node.Tag.ToString().Length > 0)
									{
										isFolder = node.ObjectBase is PackableFolder;
										filePath = node.Tag.ToString();
									}
									else
										filePath = node.GetFullPathOfCurrentNode(ref isFolder);
								}
							}
							else
								filePath = anyFileName;

							if (filePath.Length != 0)
							{
								bool succeeded = false;
								ControlledFile controlledFile = null;
								// The handler's cache is keyed by upper-cased path, and a miss is
								// queried from source control. A failed query ends the whole
								// handler before the batch calls, so nothing queued earlier is
								// submitted and OK stays false.
								if (!sourceControlHandler.ControlledFiles.ContainsKey(filePath.ToUpper()))
								{
									if (!sourceControlHandler.SccQueryInfoManaged(filePath, ref controlledFile, Handle))
									{
										Cursor.Current = previousCursor;
										MessageBox.Show(this, string.Format("Failed to query Source Control status for item '{0}'.{2}{1}", filePath, sourceControlHandler.LastError, Environment.NewLine), "Information Retrieval Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
										return;
									}
								}
								else
									controlledFile = sourceControlHandler.ControlledFiles[filePath.ToUpper()];

								// Files whose status does not allow the command are skipped and
								// not reported as processed; only the stand-alone file case shows
								// why.
								if (!isFolder && !controlledFile.ShouldOperationBeEnabledForFile(_sccRequestedCommand))
								{
									if (!actionOnPackageItem)
										MessageBox.Show(this, string.Format("The source control status of the file is {0}. The file is not available for {1}.{2}{2}{3}", new object[] { controlledFile.StatusStrings[0], ControlledFile.CommandTranslation(_sccRequestedCommand).ToLower(), Environment.NewLine, filePath }), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								}
								else
								{
									// These commands need an item under source control; an
									// uncontrolled item is marked processed without any call.
									bool requiresControlledFile = _sccRequestedCommand == SccCommand.SCC_COMMAND_CHECKOUT
										|| _sccRequestedCommand == SccCommand.SCC_COMMAND_GET
										|| _sccRequestedCommand == SccCommand.SCC_COMMAND_REMOVE
										|| _sccRequestedCommand == SccCommand.SCC_COMMAND_RENAME
										|| _sccRequestedCommand == SccCommand.SCC_COMMAND_UNCHECKOUT;
									if (requiresControlledFile)
									{
										if (controlledFile == null || !controlledFile.IsControlled)
										{
											arListOfKeysForProcessedNodes.Add(key);
											continue;
										}
									}

									// Folders get no source control call of their own; they are
									// only marked processed.
									if (isFolder)
										arListOfKeysForProcessedNodes.Add(key);
									else
									{
										string[] files = new string[] { filePath };
										bool changed = false;
										// Reset per file; only the get branch sets it below.
										fileChanged = false;

										switch (_sccRequestedCommand)
										{
											// Deletes from source control at once; if the local
											// file remains and is read-only, its attributes are
											// set to Normal, which clears every other attribute
											// too.
											case SccCommand.SCC_COMMAND_REMOVE:
												succeeded = packageExplorer.SCCDeleteSCCFile(filePath, false, sourceControlHandler, false, Handle);
												if (succeeded && File.Exists(filePath))
												{
													FileAttributes attributes = File.GetAttributes(filePath);
													bool isReadOnly = (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
													if (isReadOnly)
														File.SetAttributes(filePath, FileAttributes.Normal);
												}
												break;

											case SccCommand.SCC_COMMAND_RENAME:
												MessageBox.Show("SCC_COMMAND_RENAME in the works");
												break;

											case SccCommand.SCC_COMMAND_CHECKIN:
												// An item not under control, or deleted there, is
												// added rather than checked in.
												bool addToSourceControl = controlledFile == null || !controlledFile.IsControlled || controlledFile.IsDeleted;
												bool canContinue = true;
												// A controlled item that cannot be checked in
												// prompts to replace it: Yes removes it from source
												// control and queues it for add, and any other
												// answer leaves it queued for checkin. When the
												// handler needs a double checkin and the item is
												// controlled, not deleted, not checked out and not
												// locked, the answer is No without a prompt.
												if (!addToSourceControl && !controlledFile.CanBeCheckedIn)
												{
													Cursor.Current = previousCursor;
													if (string.Compare(replaceAnswer, "Yes to All", true) != 0 && string.Compare(replaceAnswer, "No to All", true) != 0)
													{
														if (sourceControlHandler.RequiresDoubleCheckin && controlledFile.IsControlled && !controlledFile.IsDeleted && !controlledFile.IsCheckedOut && !controlledFile.IsLocked)
															replaceAnswer = "No";
														else
														{
															string itemDescription;
															if (string.Compare(key, __RootNodeKey, true) == 0)
																itemDescription = string.Format("Package '{0}'", packageExplorer.Package.Name);
															else
																itemDescription = string.Format("Item '{0}'", Path.GetFileNameWithoutExtension(filePath));
															string replaceQuestion = string.Format("{0} already exists and is {1}.{2}Would you like to remove the current item version from source contol and replace it with the new item?{2}{2}{3}", new object[] { itemDescription, controlledFile.StatusStrings[0], Environment.NewLine, filePath });
															Cursor.Current = previousCursor;
															replaceAnswer = MainForm.Instance.PackageExplorer.YesNoAllCancelMessageBox("Combine", replaceQuestion, false);
															Cursor.Current = Cursors.WaitCursor;
														}
													}
													if (string.Compare(replaceAnswer, "Yes to All", true) == 0 || string.Compare(replaceAnswer, "Yes", true) == 0)
													{
														// If the removal fails, the item is not queued and
														// is handled as a failure below.
														canContinue = packageExplorer.SCCDeleteSCCFile(filePath, false, sourceControlHandler, false, Handle);
														if (canContinue)
															addToSourceControl = true;
													}
													Cursor.Current = Cursors.WaitCursor;
												}
												if (canContinue)
												{
													succeeded = true;
													if (addToSourceControl)
													{
														if (!addList.ContainsKey(filePath.ToUpper()))
															addList.Add(filePath.ToUpper(), key);
														if (!fileListPreserveCase.ContainsKey(filePath.ToUpper()))
															fileListPreserveCase.Add(filePath.ToUpper(), filePath);
													}
													else
													{
														if (!checkinList.ContainsKey(filePath.ToUpper()))
															checkinList.Add(filePath.ToUpper(), key);
														if (!fileListPreserveCase.ContainsKey(filePath.ToUpper()))
															fileListPreserveCase.Add(filePath.ToUpper(), filePath);
													}
												}
												break;

											case SccCommand.SCC_COMMAND_CHECKOUT:
												// Optionally gets the file first when it is missing
												// locally; a failed get keeps it out of the checkout
												// queue.
												if (sourceControlHandler.GetLatestWhenCheckingOutAndItemMissingLocally && !File.Exists(filePath))
													succeeded = sourceControlHandler.SccGetSingleFile(filePath, ref changed, Handle);
												else
													succeeded = true;
												if (succeeded)
												{
													if (!checkoutList.ContainsKey(filePath.ToUpper()))
														checkoutList.Add(filePath.ToUpper(), key);
													if (!fileListPreserveCase.ContainsKey(filePath.ToUpper()))
														fileListPreserveCase.Add(filePath.ToUpper(), filePath);
												}
												break;

											case SccCommand.SCC_COMMAND_GET:
												changed = true;
												// An item checked out by the current user, with the
												// matching setting on, needs its checkout undone.
												// Yes undoes it now and records whether the file
												// changed. Cancel fails the item and marks the
												// operation as cancelled by the user. No counts it
												// as done without getting it. Other items are queued
												// into checkoutList, which CheckoutFileSet submits
												// as a get.
												if (sourceControlHandler.UndoCheckoutWhenGettingLatestAndCheckedOutItemMissingLocally && controlledFile.IsCheckedOutByMe)
												{
													succeeded = true;
													if (string.Compare(undoCheckoutAnswer, "Yes to All", true) != 0 && string.Compare(undoCheckoutAnswer, "No to All", true) != 0)
													{
														string undoQuestion = string.Format("In order to get the latest version of the item, you must revert/undo the checkout and retrieve the latest file. Would you like Combine to do this now?{0}{0}{1}", Environment.NewLine, filePath);
														Cursor.Current = previousCursor;
														undoCheckoutAnswer = MainForm.Instance.PackageExplorer.YesNoAllCancelMessageBox("Confirm", undoQuestion, true);
														Cursor.Current = Cursors.WaitCursor;
													}
													if (string.Compare(undoCheckoutAnswer, "Yes to All", true) == 0 || string.Compare(undoCheckoutAnswer, "Yes", true) == 0)
													{
														succeeded = sourceControlHandler.SccUncheckoutManaged(files, ref changed, Handle);
														// When source control reports no change, an editor
														// copy with unsaved edits still counts as a change
														// that needs reloading.
														if (!changed)
															changed = VerifyReloadNecessityForFileInEditor(filePath, actionOnPackageItem);
														fileChanged = changed;
													}
													else if (string.Compare(undoCheckoutAnswer, "Cancel", true) == 0)
													{
														succeeded = false;
														sourceControlHandler.SccOperationCancelledByUser = true;
													}
												}
												else
												{
													succeeded = true;
													if (!checkoutList.ContainsKey(filePath.ToUpper()))
														checkoutList.Add(filePath.ToUpper(), key);
													if (!fileListPreserveCase.ContainsKey(filePath.ToUpper()))
														fileListPreserveCase.Add(filePath.ToUpper(), filePath);
												}
												break;

											case SccCommand.SCC_COMMAND_UNCHECKOUT:
												succeeded = true;
												if (!checkoutList.ContainsKey(filePath.ToUpper()))
													checkoutList.Add(filePath.ToUpper(), key);
												if (!fileListPreserveCase.ContainsKey(filePath.ToUpper()))
													fileListPreserveCase.Add(filePath.ToUpper(), filePath);
												break;
										}

										// Only the get branch can set this; it records the path
										// for the caller.
										if (fileChanged)
											htChangedFiles.Add(filePath.ToUpper(), key);

										if (!succeeded)
										{
											// Logged only when the failure was not a user cancel.
											if (!sourceControlHandler.SccOperationCancelledByUser)
												Lawg.Info(log, "Source Control dialog Failed to perform {3} operation on item '{0}'. Error: {1}{2}", new object[] { filePath, sourceControlHandler.LastError, Environment.NewLine, ControlledFile.CommandTranslation(_sccRequestedCommand) });

											string continueQuestion = string.Empty;
											string continueCaption = string.Empty;
											// With more than one selected item and more than one
											// script, the user chooses: any answer but No goes on
											// to the next key, and No leaves the loop, after which
											// the queued batches still run.
											if (selectedNodes.Count > 1 && scriptCount > 1)
											{
												if (sourceControlHandler.SccOperationCancelledByUser)
												{
													continueQuestion = string.Format("Would you like to continue executing {0} on remaining items?", ControlledFile.CommandTranslation(_sccRequestedCommand));
													continueCaption = string.Format("{0} Operation Cancelled", ControlledFile.CommandTranslation(_sccRequestedCommand));
												}
												else
												{
													continueQuestion = string.Format("Failed to perform {3} operation on item {0}.{2}Error: {1}{2}Would you like to continue processing remaining items?{2}{2}{4}", new object[] { Path.GetFileNameWithoutExtension(filePath), sourceControlHandler.LastError, Environment.NewLine, ControlledFile.CommandTranslation(_sccRequestedCommand), filePath });
													continueCaption = string.Format("{0} Operation Failed", ControlledFile.CommandTranslation(_sccRequestedCommand));
												}
												Cursor.Current = previousCursor;
												if (MessageBox.Show(this, continueQuestion, continueCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
													continue;
												break;
											}

											// Otherwise a single failure message is shown, unless
											// the user cancelled, and the loop goes on to the next
											// key.
											if (!sourceControlHandler.SccOperationCancelledByUser)
											{
												Cursor.Current = previousCursor;
												MessageBox.Show(this, string.Format("Failed to perform {3} operation on item {0}.{2}Error: {1}{2}{2}{4}", new object[] { Path.GetFileNameWithoutExtension(filePath), sourceControlHandler.LastError, Environment.NewLine, ControlledFile.CommandTranslation(_sccRequestedCommand), filePath }), ControlledFile.CommandTranslation(_sccRequestedCommand) + " Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
											}
										}
										else
											arListOfKeysForProcessedNodes.Add(key);
									}
								}
							}
						}
					}

					// Adds run before checkins, and checkins run only if the adds succeeded; both
					// use the trimmed comment text and the keep-checked-out option.
					if (_sccRequestedCommand == SccCommand.SCC_COMMAND_CHECKIN)
					{
						bool batchSucceeded = true;
						fileChanged = false;
						bool filesChanged = true;

						if (addList.Count > 0)
						{
							List<string> addFiles = new List<string>();
							foreach (string upperPath in addList.Keys)
							{
								if (fileListPreserveCase.ContainsKey(upperPath))
									addFiles.Add(fileListPreserveCase[upperPath]);
								else
									addFiles.Add(upperPath);
							}
							batchSucceeded = sourceControlHandler.SccAddManaged(addFiles, txtCheckinComment.Text.Trim(), false, false, chkLeaveCheckedOut.Checked, ref filesChanged, Handle);
							// Files source control reports as changed are mapped back to node keys
							// through addList, so each reported path is looked up as one of its
							// upper-cased keys.
							if (batchSucceeded && sourceControlHandler.FilesChangedBySCC.Count > 0)
							{
								for (int index = 0; index < sourceControlHandler.FilesChangedBySCC.Count; index++)
								{
									if (!htChangedFiles.ContainsKey(sourceControlHandler.FilesChangedBySCC[index]))
									{
										string nodeKey = addList[sourceControlHandler.FilesChangedBySCC[index]];
										htChangedFiles.Add(sourceControlHandler.FilesChangedBySCC[index], nodeKey);
									}
								}
							}
						}

						if (batchSucceeded && checkinList.Count > 0)
						{
							List<string> checkinFiles = new List<string>();
							foreach (string upperPath in checkinList.Keys)
							{
								if (fileListPreserveCase.ContainsKey(upperPath))
									checkinFiles.Add(fileListPreserveCase[upperPath]);
								else
									checkinFiles.Add(upperPath);
							}
							batchSucceeded = sourceControlHandler.SccCheckinManaged(checkinFiles, txtCheckinComment.Text.Trim(), chkLeaveCheckedOut.Checked, ref filesChanged, Handle);
							if (batchSucceeded && sourceControlHandler.FilesChangedBySCC.Count > 0)
							{
								for (int index = 0; index < sourceControlHandler.FilesChangedBySCC.Count; index++)
								{
									if (!htChangedFiles.ContainsKey(sourceControlHandler.FilesChangedBySCC[index]))
									{
										string nodeKey = checkinList[sourceControlHandler.FilesChangedBySCC[index]];
										htChangedFiles.Add(sourceControlHandler.FilesChangedBySCC[index], nodeKey);
									}
								}
							}
						}

						// One message covers the whole batch; per-item results are not known here.
						if (!batchSucceeded)
						{
							Cursor.Current = previousCursor;
							MessageBox.Show(this, string.Format("Failed to perform {2} operation on items.{1}Error: {0}", sourceControlHandler.LastError, Environment.NewLine, ControlledFile.CommandTranslation(_sccRequestedCommand)), ControlledFile.CommandTranslation(_sccRequestedCommand) + " Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}

					// Checkout, undo-checkout and get all submit the shared checkoutList through
					// CheckoutFileSet.
					if (_sccRequestedCommand == SccCommand.SCC_COMMAND_UNCHECKOUT || _sccRequestedCommand == SccCommand.SCC_COMMAND_CHECKOUT || _sccRequestedCommand == SccCommand.SCC_COMMAND_GET)
						CheckoutFileSet(checkoutList, fileListPreserveCase);

					// fileChanged was reset by the batch steps, so it is recomputed from the
					// recorded files.
					if (!fileChanged && htChangedFiles != null && htChangedFiles.Count > 0)
						fileChanged = true;
				}

				// Reached also when some items failed or the loop was left early; OK means the
				// dialog finished, not that every item succeeded.
				MainForm.Instance.Focus();
				OK = true;
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("Error while executing Source Control action.", this, log, ex);
			}
			finally
			{
				// The status text and cursor are restored on every exit path, including the early
				// returns.
				MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
				Cursor.Current = previousCursor;
			}
		}

		/// <summary>
		/// Submits the queued paths in one call chosen by command: undo-checkout, checkout with the
		/// checkout comment, or get. It then records in htChangedFiles each queued path that source
		/// control did not report as changed but that has a modified copy in an editor. If the call
		/// succeeded, it also records each path source control did report, mapping both back to
		/// node keys through checkoutList.
		/// </summary>
		private void CheckoutFileSet(Dictionary<string, string> checkoutList, Dictionary<string, string> fileListPreserveCase)
		{
			bool succeeded = true;
			bool filesChanged = true;
			fileChanged = false;

			if (checkoutList.Count > 0)
			{
				List<string> files = new List<string>();
				foreach (string upperPath in checkoutList.Keys)
				{
					if (fileListPreserveCase.ContainsKey(upperPath))
						files.Add(fileListPreserveCase[upperPath]);
					else
						files.Add(upperPath);
				}

				if (_sccRequestedCommand == SccCommand.SCC_COMMAND_UNCHECKOUT)
					succeeded = sourceControlHandler.SccUncheckoutManaged(files, ref filesChanged, Handle);
				else if (_sccRequestedCommand == SccCommand.SCC_COMMAND_CHECKOUT)
					succeeded = sourceControlHandler.SccCheckoutManaged(files, txtCheckoutComment.Text.Trim(), false, false, ref filesChanged, this, CheckoutAdvancedOptions.UseDefault);
				else
					succeeded = sourceControlHandler.SccGetManaged(files, 0, ref filesChanged, Handle);

				foreach (string upperPath in checkoutList.Keys)
				{
					// Reported paths are compared with the upper-cased queue keys; this check runs
					// even when the call failed.
					bool changedBySourceControl = sourceControlHandler.FilesChangedBySCC.Count > 0 && sourceControlHandler.FilesChangedBySCC.Contains(upperPath);
					if (!changedBySourceControl && VerifyReloadNecessityForFileInEditor(upperPath, actionOnPackageItem) && !htChangedFiles.ContainsKey(upperPath))
					{
						string nodeKey = checkoutList[upperPath];
						htChangedFiles.Add(upperPath, nodeKey);
					}
				}

				if (succeeded && sourceControlHandler.FilesChangedBySCC.Count > 0)
				{
					for (int index = 0; index < sourceControlHandler.FilesChangedBySCC.Count; index++)
					{
						if (!htChangedFiles.ContainsKey(sourceControlHandler.FilesChangedBySCC[index]))
						{
							string nodeKey = checkoutList[sourceControlHandler.FilesChangedBySCC[index]];
							htChangedFiles.Add(sourceControlHandler.FilesChangedBySCC[index], nodeKey);
						}
					}
				}
			}

			// A failure shows one message for the whole set, with the cursor reset to the default
			// first.
			if (!succeeded)
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show(this, string.Format("Failed to perform {2} operation on items.{1}Error: {0}", sourceControlHandler.LastError, Environment.NewLine, ControlledFile.CommandTranslation(_sccRequestedCommand)), ControlledFile.CommandTranslation(_sccRequestedCommand) + " Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Depth-first walk of the rows below currentNode, not currentNode itself; each checked row
		/// with a Tag is added under its Tag, and its key is also appended to the processed-key
		/// list, which the OK handler clears again when it runs the command.
		/// </summary>
		private void GetSelectedNodes(Hashtable htSelectedNodes, TreeNode currentNode)
		{
			foreach (TreeNode childNode in currentNode.Nodes)
			{
				if (childNode.Checked && childNode.Tag != null)
				{
					htSelectedNodes.Add(childNode.Tag.ToString(), childNode);
					arListOfKeysForProcessedNodes.Add(childNode.Tag.ToString());
				}
				GetSelectedNodes(htSelectedNodes, childNode);
			}
		}

		/// <summary>
		/// Returns true when the file exists on disk and an editor holds a modified copy. For an
		/// unwrapped package the check uses the package itself for the package file, or else the
		/// node found by file name. For a wrapped package any modification in the package or its
		/// descendants counts. For a stand-alone file the open SQL script windows are searched for
		/// a matching path, ignoring case, and a package action with no package returns false.
		/// </summary>
		private bool VerifyReloadNecessityForFileInEditor(string fullPath, bool actionOnPackageItem)
		{
			bool reloadNecessary = false;
			if (!File.Exists(fullPath))
				return false;

			if (actionOnPackageItem && packageExplorer.Package != null)
			{
				if (!packageExplorer.Package.Wrapped)
				{
					if (string.Compare(packageExplorer.PackageFile, fullPath, true) == 0)
						reloadNecessary = packageExplorer.Package.Modified;
					else
					{
						ObjectBaseTreeNodeEx node = packageExplorer.FindNodeFromUnwrappedFileName((ObjectBaseTreeNodeEx)null, fullPath);
						reloadNecessary = node != null && node.ObjectBase.Modified;
					}
				}
				else
					reloadNecessary = packageExplorer.Package.Modified || packageExplorer.Package.DescendantsModified;
			}
			else if (!actionOnPackageItem)
			{
				foreach (Form form in MainForm.Instance.MdiChildren)
				{
					SqlScriptChildForm childForm = form as SqlScriptChildForm;
					if (childForm != null)
					{
						FileOpenDocument document = childForm.Document as FileOpenDocument;
						if (document != null && string.Compare(fullPath, document.FullPath, true) == 0)
						{
							reloadNecessary = document.Modified;
							break;
						}
					}
				}
			}
			return reloadNecessary;
		}

		#endregion	// Source control operation

		/// <summary>
		/// Saves window state before the base close logic, pairing with the restore in the
		/// constructors.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!DesignMode)
				FormSettings.Instance.SaveState(this, false);
			base.OnClosing(e);
		}
	}
}
