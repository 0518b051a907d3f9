/*
 * Shows, in a modal dialog, each container's databases as a checkable tree, marked with their
 * connectivity test results and duplicate-database warnings, and hands back the databases left
 * checked. The constructor stores three lookups and calls PopulateTree. PopulateTree builds the
 * nodes through AddItemToTree, counts results into the side labels, and then swaps each container
 * node's Tag for a ContainerNodeInfo summary. Check events re-derive each container's check state
 * and caption through UpdateContainerNode, and the ContainerKeyToDatabasesHash property reads the
 * final checked databases back out of the tree. The ignoreAfterCheck flag is shared by population
 * and the check handler so that programmatic check changes do not re-enter the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using PeltaVik.Containers;
using PeltaVik.Data.SqlClient;
using PeltaVik.UI.FormExs;
using PeltaVik.UI.UltraTreeExs;


namespace PeltaVik.Containers.UI
{
    /// <summary>
    /// Persists the splitter position through IPersistFormState and the window position through
    /// FormSettings on load and close.
    /// </summary>
    public class SelectDatabasesDialog : Form, IPersistFormState
    {

        // fields
        #region Fields (6) 

        private const string DuplicateDatabaseLabelFormat = "      Duplicate DBs ({0})";
        /// <summary>
        /// The leading spaces in these formats leave room for the image that each status label
        /// draws at its left edge.
        /// </summary>
        private const string FailedLabelFormat = "      Failed ({0})";
        private const string NotTestedLabelFormat = "      Not Tested ({0})";
        private const string SucceededLabelFormat = "      Succeeded ({0})";
        /// <summary>
        /// Maps each database to the connection it resolves to; only duplicate detection in
        /// PopulateTree reads it, and a null or empty map disables that detection.
        /// </summary>
        private readonly IDictionary<MsSqlDatabaseInfo, ConnectionInfo> connectionInfoHash;
        /// <summary>
        /// Containers to show, keyed by container key; each one becomes a checkable node.
        /// </summary>
        private readonly Dictionary<Guid, Container> containerKeyToContainerHash;
        /// <summary>
        /// Databases to list under each container, keyed by the same container key; a missing key
        /// or a null list leaves the container with no database nodes.
        /// </summary>
        private readonly Dictionary<Guid, List<MsSqlDatabaseInfo>> containerKeyToDatabasesHash;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set while the tree is changed from code, so ultraTree1_AfterCheck returns at once
        /// instead of reacting to its own or PopulateTree's check changes.
        /// </summary>
        private bool ignoreAfterCheck;

        private PeltaVik.UI.UltraTreeExs.UltraTreeEx ultraTree1;
        private System.Windows.Forms.Label ultraLabel1;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.GroupBox ultraGroupBox1;
        private System.Windows.Forms.Label succeededLabel;
        private System.Windows.Forms.Label failedLabel;
        private System.Windows.Forms.Label ultraLabel4;
        private System.Windows.Forms.Label notTestedLabel;
        private System.Windows.Forms.GroupBox connectErrorGroupBox;
        private System.Windows.Forms.ToolTip errorToolTip;
        private System.Windows.Forms.Label errorLabel;
        private System.Windows.Forms.Label duplicateDatabaseLabel;
        private System.Windows.Forms.SplitContainer splitContainer1;

        #endregion Fields 

        // protected and public destructors and methods
        #region Protected/Public Destructors and Methods (2) 

        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the designer components such as the image list and
            // tooltip.
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout: the tree fills the left split panel, and the right panel
        /// (FixedPanel.Panel2) holds the status and error boxes and keeps its width when the form
        /// is resized.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDatabasesDialog));
            this.ultraTree1 = new PeltaVik.UI.UltraTreeExs.UltraTreeEx();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ultraLabel1 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.ultraGroupBox1 = new System.Windows.Forms.GroupBox();
            this.duplicateDatabaseLabel = new System.Windows.Forms.Label();
            this.notTestedLabel = new System.Windows.Forms.Label();
            this.failedLabel = new System.Windows.Forms.Label();
            this.succeededLabel = new System.Windows.Forms.Label();
            this.ultraLabel4 = new System.Windows.Forms.Label();
            this.connectErrorGroupBox = new System.Windows.Forms.GroupBox();
            this.errorLabel = new System.Windows.Forms.Label();
            this.errorToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.connectErrorGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTree1
            // 
            this.ultraTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTree1.ImageList = this.imageList1;
            this.ultraTree1.Location = new System.Drawing.Point(0, 0);
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.SettingsKey = "";
            this.ultraTree1.Size = new System.Drawing.Size(414, 302);
            this.ultraTree1.TabIndex = 1;
            this.ultraTree1.TopNodeKey = "";
            this.ultraTree1.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.ultraTree1_AfterCheck);
            this.ultraTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.ultraTree1_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(8, 8);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(567, 24);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Please verify the list of Container databases below:";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(419, 356);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(499, 356);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.duplicateDatabaseLabel);
            this.ultraGroupBox1.Controls.Add(this.notTestedLabel);
            this.ultraGroupBox1.Controls.Add(this.failedLabel);
            this.ultraGroupBox1.Controls.Add(this.succeededLabel);
            this.ultraGroupBox1.Location = new System.Drawing.Point(3, 0);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(146, 121);
            this.ultraGroupBox1.TabIndex = 4;
            this.ultraGroupBox1.TabStop = false;
            this.ultraGroupBox1.Text = "Connectivity Test";
            // 
            // duplicateDatabaseLabel
            // 
            this.duplicateDatabaseLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.duplicateDatabaseLabel.Image = global::PeltaVik.Containers.UI.Properties.Resources.warning2;
            this.duplicateDatabaseLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.duplicateDatabaseLabel.Location = new System.Drawing.Point(6, 85);
            this.duplicateDatabaseLabel.Name = "duplicateDatabaseLabel";
            this.duplicateDatabaseLabel.Size = new System.Drawing.Size(134, 23);
            this.duplicateDatabaseLabel.TabIndex = 3;
            this.duplicateDatabaseLabel.Text = "      Duplicate DBs";
            this.duplicateDatabaseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // notTestedLabel
            // 
            this.notTestedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.notTestedLabel.Image = global::PeltaVik.Containers.UI.Properties.Resources.databaseUnknown;
            this.notTestedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.notTestedLabel.Location = new System.Drawing.Point(6, 62);
            this.notTestedLabel.Name = "notTestedLabel";
            this.notTestedLabel.Size = new System.Drawing.Size(134, 23);
            this.notTestedLabel.TabIndex = 2;
            this.notTestedLabel.Text = "      Not Tested";
            this.notTestedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // failedLabel
            // 
            this.failedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.failedLabel.Image = global::PeltaVik.Containers.UI.Properties.Resources.databaseDisabledError;
            this.failedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.failedLabel.Location = new System.Drawing.Point(6, 39);
            this.failedLabel.Name = "failedLabel";
            this.failedLabel.Size = new System.Drawing.Size(134, 23);
            this.failedLabel.TabIndex = 1;
            this.failedLabel.Text = "      Failed";
            this.failedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // succeededLabel
            // 
            this.succeededLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.succeededLabel.Image = global::PeltaVik.Containers.UI.Properties.Resources.database;
            this.succeededLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.succeededLabel.Location = new System.Drawing.Point(6, 16);
            this.succeededLabel.Name = "succeededLabel";
            this.succeededLabel.Size = new System.Drawing.Size(134, 23);
            this.succeededLabel.TabIndex = 0;
            this.succeededLabel.Text = "      Succeeded";
            this.succeededLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ultraLabel4.Location = new System.Drawing.Point(12, 342);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(312, 40);
            this.ultraLabel4.TabIndex = 6;
            this.ultraLabel4.Text = "* Unchecked databases will not be included in execution.";
            // 
            // connectErrorGroupBox
            // 
            this.connectErrorGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.connectErrorGroupBox.Controls.Add(this.errorLabel);
            this.connectErrorGroupBox.Location = new System.Drawing.Point(3, 127);
            this.connectErrorGroupBox.Name = "connectErrorGroupBox";
            this.connectErrorGroupBox.Size = new System.Drawing.Size(146, 172);
            this.connectErrorGroupBox.TabIndex = 5;
            this.connectErrorGroupBox.TabStop = false;
            this.connectErrorGroupBox.Text = "Connect Error";
            // 
            // errorLabel
            // 
            this.errorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorLabel.Location = new System.Drawing.Point(6, 20);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(132, 143);
            this.errorLabel.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(8, 32);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ultraTree1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.connectErrorGroupBox);
            this.splitContainer1.Panel2.Controls.Add(this.ultraGroupBox1);
            this.splitContainer1.Size = new System.Drawing.Size(571, 302);
            this.splitContainer1.SplitterDistance = 414;
            this.splitContainer1.TabIndex = 7;
            // 
            // SelectDatabasesDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(587, 394);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.ultraLabel4);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.ultraLabel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(864, 784);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(528, 424);
            this.Name = "SelectDatabasesDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Validate Databases";
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.connectErrorGroupBox.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Methods 

        // public constructors
        #region Public Constructors (1) 

        public SelectDatabasesDialog(Dictionary<Guid, Container> containerKeyToContainerHash, Dictionary<Guid, List<MsSqlDatabaseInfo>> containerKeyToDatabasesHash, IDictionary<MsSqlDatabaseInfo, ConnectionInfo> connectionInfoHash)
        {
            // Controls must exist before the image list, sort settings and tree are touched below.
            InitializeComponent();

            // In design mode the three readonly lookups are never assigned and stay null, and no
            // tree is built.
            if(!DesignMode)
            {
                // Keeps the status and error boxes at least 150 pixels wide however far the
                // splitter is dragged.
                splitContainer1.Panel2MinSize = 150;

                // Hidden until a single failed database is selected in ultraTree1_AfterSelect.
                connectErrorGroupBox.Visible = false;

                // Load Images into ImageList
                imageList1.Images.Add(Properties.Resources.containerEnvironment);
                // The order of these Add calls fixes the image indexes used in AddItemToTree: 0
                // environment, 1 folder, 2 dynamic container, 3 container, 4 succeeded database, 5
                // failed database, 6 untested database, 7 exclamation.
                imageList1.Images.Add(Properties.Resources.generalFolder);
                imageList1.Images.Add(Properties.Resources.containerDynamicContainer);
                imageList1.Images.Add(Properties.Resources.containerStaticContainer);
                imageList1.Images.Add(Properties.Resources.database);
                imageList1.Images.Add(Properties.Resources.databaseDisabledError);
                imageList1.Images.Add(Properties.Resources.databaseUnknown);
                imageList1.Images.Add(Properties.Resources.exclamation);

                // Set Sorting options
                ultraTree1.Override.Sort = SortType.Ascending;
                // Puts folders before container nodes and otherwise sorts by node text; see
                // TreeExSortComparer.
                ultraTree1.Override.SortComparer = new TreeExSortComparer();

                this.containerKeyToContainerHash = containerKeyToContainerHash;
                this.containerKeyToDatabasesHash = containerKeyToDatabasesHash;
                this.connectionInfoHash = connectionInfoHash;
                // Runs last because it reads the three lookups assigned just above.
                PopulateTree();
            }
        }

        #endregion Constructors 
        // public properties
        #region Public Properties (1) 

        public Dictionary<Guid, List<MsSqlDatabaseInfo>> ContainerKeyToDatabasesHash
        {
            get
            {
                // A new dictionary is built on each get from the current check states, so it
                // reflects what the user has checked or unchecked up to that moment.
                Dictionary<Guid, List<MsSqlDatabaseInfo>> hash = new Dictionary<Guid, List<MsSqlDatabaseInfo>>();

                // Starts from the roots; PopulateHash walks down through environments and folders
                // until it reaches container nodes.
                foreach(UltraTreeNode node in ultraTree1.Nodes)
                {
                    PopulateHash(hash, node);
                }
                return hash;
            }
        }

        #endregion Properties 

        // private destructors and methods
        #region Methods (14) 

        #region IPersistFormState Members

        /// <summary>
        /// Restores a Form's state
        /// </summary>
        public void RestoreFormState(FormState state)
        {
            try
            {
                // Restore Main Splitter
                string position = state.GetValue("MainSplitter_SplitPosition");

                // An empty saved value keeps the designer's splitter distance.
                if(position.Length > 0)
                {
                    // A value that is not a number, or a distance the split container rejects,
                    // throws here and is swallowed by the empty catch, leaving the splitter where
                    // it was.
                    int pos = Convert.ToInt32(position);
                    splitContainer1.SplitterDistance = pos;
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Saves a Form's state
        /// </summary>
        public void SaveFormState(FormState state)
        {
            // Stored as text under the same key that RestoreFormState reads.
            state.AddValue("MainSplitter_SplitPosition", splitContainer1.SplitterDistance.ToString());
        }

        #endregion IPersistFormState Members

        protected override void OnLoad(EventArgs e)
        {
            // Restored after the form's auto-scaling (base.OnLoad), as the saved size is already
            // scaled; restored before it, it was scaled again on each opening.
            base.OnLoad(e);
            // Design mode has no saved settings to apply.
            if(!DesignMode)
            {
                FormSettings.Instance.RestoreState(this, false);  // Restore window position
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if(!DesignMode)
            {
                // Saved before base.OnClosing raises the Closing event, so the state is written
                // even if a handler then cancels the close.
                FormSettings.Instance.SaveState(this, false);
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// Returns the node for item, creating it and any missing ancestors on the way. Nodes are
        /// keyed by the item's Key, so a parent shared by several containers is created once and
        /// reused. Returns null when item is null or not an OrgUnitBase, which is how the recursion
        /// stops above the top ancestor.
        /// </summary>
        protected UltraTreeNode AddItemToTree(ObjectBase item, bool checkable, UltraTreeNode parentNode)
        {
            OrgUnitBase org = item as OrgUnitBase;

            if(null == org)
            {
                return null;
            }

            // Defaults to checked; only a failed connectivity test below turns it to unchecked.
            CheckState state = CheckState.Checked;

            string key = org.Key.ToString();

            // Reuses an existing node with the same key, for example a folder already added for an
            // earlier container.
            UltraTreeNode peristNode = ultraTree1.GetNodeByKey(key);

            if (peristNode == null)
            {
                // Tag holds the model object; for containers PopulateTree later replaces it with a
                // ContainerNodeInfo.
                UltraTreeNode node = new UltraTreeNode(key, org.DisplayName) { Expanded = true };
                node.Tag = org;
                peristNode = node;

                // Check if parentNode null
                if(null == parentNode)
                {
                    // Ancestors are added with checkable false, so environments and folders carry
                    // no check box. A null result means org has no parent of a known kind, and the
                    // node becomes a root.
                    parentNode = AddItemToTree(org.Parent, false, null);
                }

                if(null == parentNode)
                {
                    ultraTree1.Nodes.Add(node);
                }
                else
                {
                    parentNode.Nodes.Add(node);
                }

                // The indexes point into the list filled in the constructor. DynamicContainer is
                // tested before Container, so a node that matches both gets the dynamic image.
                if(org is Environment)
                {
                    node.Override.NodeAppearance.Image = 0;
                }
                else if(org is Folder)
                {
                    node.Override.NodeAppearance.Image = 1;
                } 
                else if(org is DynamicContainer)
                {
                    node.Override.NodeAppearance.Image = 2;
                }
                else if(org is Container)
                {
                    node.Override.NodeAppearance.Image = 3;
                }
                else if(org is MsSqlDatabaseInfo)
                {
                    MsSqlDatabaseInfo info = org as MsSqlDatabaseInfo;

                    // The database's Tag carries its ConnectivityTestResult; no result means it
                    // was not tested (image 6) and it stays checked.
                    ConnectivityTestResult result = info.Tag as ConnectivityTestResult;

                    if(null != result)
                    {
                        if(result.Succeeded)
                        {
                            node.Override.NodeAppearance.Image = 4;
                        }
                        else
                        {
                            node.Override.NodeAppearance.Image = 5;
                            // Failed databases start unchecked, so they are left out unless the
                            // user checks them.
                            state = CheckState.Unchecked;
                        }
                    }
                    else
                    {
                        node.Override.NodeAppearance.Image = 6;
                    }
                }
            }

            // Also runs for a reused node; there state is still the Checked default, so a reused
            // checkable node is set to checked.
            if(checkable)
            {
                peristNode.Override.NodeStyle = NodeStyle.CheckBox;
                peristNode.CheckedState = state;
            }

            return peristNode;
        }

        /// <summary>
        /// Walks the tree and adds one entry per container node, identified by its
        /// ContainerNodeInfo tag, holding only its direct child database nodes that are fully
        /// checked. A container with nothing checked still gets an empty list, and Dictionary.Add
        /// throws if the same container key is met twice.
        /// </summary>
        private void PopulateHash(Dictionary<Guid, List<MsSqlDatabaseInfo>> hash, UltraTreeNode node)
        {
            if(node.Tag is ContainerNodeInfo)
            {
                // ContainerNodeInfo is a struct, so this cast unboxes a copy of the node's
                // summary.
                ContainerNodeInfo info = (ContainerNodeInfo)node.Tag;

                List<MsSqlDatabaseInfo> list = new List<MsSqlDatabaseInfo>();

                foreach(UltraTreeNode n in node.Nodes)
                {
                    if(n.Tag is MsSqlDatabaseInfo && CheckState.Checked == n.CheckedState)
                    {
                        list.Add(n.Tag as MsSqlDatabaseInfo);
                    }
                }
                // Does not recurse below a container, so only its direct database children are
                // collected.
                hash.Add(info.Container.Key, list);
            }
            else
            {
                foreach(UltraTreeNode n in node.Nodes)
                {
                    PopulateHash(hash, n);
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from the three lookups, gives each container node a summary and
        /// caption, and writes totals across all containers into the status labels. Check events
        /// are suppressed and drawing is suspended for the whole rebuild; the finally block
        /// restores both even when an exception is rethrown.
        /// </summary>
        private void PopulateTree()
        {
            ignoreAfterCheck = true;
            this.ultraTree1.BeginUpdate();
            try
            {
                // Totals across all containers; serverSkipped counts databases whose test
                // succeeded and feeds the Succeeded label.
                int serverNotTested = 0;
                int serverFailed = 0;
                int serverSkipped = 0;
                int duplicatedDatabaseCount = 0;

                // Connection infos are compared by the Database option, so two database entries
                // that resolve to equal connections land in one group.
                ConnectionInfoComparer connectionInfoComparer = new ConnectionInfoComparer(ConnectionInfoCompareOption.Database);

                ultraTree1.Nodes.Clear();

                if(null != this.containerKeyToContainerHash)
                {
                    foreach (KeyValuePair<Guid, Container> pair in this.containerKeyToContainerHash)
                    {
                        Container container = pair.Value;

                        UltraTreeNode childNode = AddItemToTree(container, true, null);

                        // Distinct data sources within this container, compared
                        // case-insensitively; its count becomes ServerCount.
                        Dictionary<string, string> uniqueServers = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

                        int databaseCount = 0;
                        int failedDatabaseCount = 0;
                        int skippedCount = 0;

                        if(null != this.containerKeyToDatabasesHash &&
                            this.containerKeyToDatabasesHash.ContainsKey(container.Key))
                        {
                            List<MsSqlDatabaseInfo> databases = this.containerKeyToDatabasesHash[container.Key];

                            if(null != databases)
                            {
                                Dictionary<string, int> duplicateDatabaseDictionary = null;

                                // Duplicates are found only within one container, because the
                                // grouping below is rebuilt for each container.
                                if(connectionInfoHash != null && connectionInfoHash.Count > 0)
                                {
                                    // Build hash by connection info
                                    Dictionary<ConnectionInfo, List<MsSqlDatabaseInfo>> databasesByConnectionHash = new Dictionary<ConnectionInfo, List<MsSqlDatabaseInfo>>(connectionInfoComparer);

                                    foreach(MsSqlDatabaseInfo info in databases)
                                    {
                                        ConnectionInfo connection = null;
                                        
                                        // Databases with no entry in connectionInfoHash are left
                                        // out of the grouping and so are never flagged as
                                        // duplicates.
                                        connectionInfoHash.TryGetValue(info, out connection);
                                        
                                        if(null != connection)
                                        {
                                            List<MsSqlDatabaseInfo> infolist = null;

                                            if(!databasesByConnectionHash.TryGetValue(connection, out infolist))
                                            {
                                                infolist = new List<MsSqlDatabaseInfo>();
                                                databasesByConnectionHash[connection] = infolist;
                                            }
                                            infolist.Add(info);
                                        }
                                    }

                                    // Build hash for warning
                                    duplicateDatabaseDictionary = new Dictionary<string, int>();

                                    foreach(KeyValuePair<ConnectionInfo, List<MsSqlDatabaseInfo>> pair2 in databasesByConnectionHash)
                                    {
                                        int count = pair2.Value.Count;
                                        // Every member of a group larger than one is flagged. For
                                        // example, if two of a container's three databases resolve
                                        // to equal connections, both get count 2 and the third
                                        // gets no entry.
                                        if(count > 1)
                                        {
                                            foreach(MsSqlDatabaseInfo info in pair2.Value)
                                            {
                                                duplicateDatabaseDictionary[info.Key.ToString()] = count;
                                            }
                                        }
                                    }
                                }

                                databaseCount = databases.Count;

                                bool hasDuplicate = false;

                                foreach(MsSqlDatabaseInfo database in databases)
                                {
                                    bool hasDuplicateItem = false;

                                    try
                                    {
                                        // Only the key matters here; the value is a placeholder
                                        // for set membership.
                                        uniqueServers[database.DataSource] = string.Empty;
                                        
                                        ConnectivityTestResult result = database.Tag as ConnectivityTestResult;

                                        if(null != result)
                                        {
                                            if(!result.Succeeded)
                                            {
                                                failedDatabaseCount++;
                                                serverFailed++;
                                            }
                                            else
                                            {
                                                serverSkipped++;
                                            }
                                        }
                                        else
                                        {
                                            skippedCount++;
                                            ++serverNotTested;
                                        }

                                        int count = 0;
                                        if(null != duplicateDatabaseDictionary)
                                        {
                                            // Adds one to the total for each flagged database, so
                                            // a pair of duplicates adds 2 to
                                            // duplicatedDatabaseCount.
                                            if(duplicateDatabaseDictionary.TryGetValue(database.Key.ToString(), out count) && count > 1)
                                            {
                                                hasDuplicateItem = true;
                                                hasDuplicate = true;

                                                duplicatedDatabaseCount++;
                                            }
                                        }
                                    }
                                    catch(Exception)
                                    {
                                        // If any exception happens in populating connectivity results
                                        // Tree is populated without connectivity results
                                    }
                                    // Added after the try, so a database whose counting threw
                                    // still appears, without counts or a duplicate mark.
                                    UltraTreeNode childChildNode = AddItemToTree(database, true, childNode);


                                    if(hasDuplicateItem)
                                    {
                                        childChildNode.RightImages.Add(Properties.Resources.warning2);
                                    }
                                }

                                if(hasDuplicate)
                                {
                                    // A warning image on the container node shows that at least
                                    // one of its databases is a duplicate.
                                    childNode.RightImages.Add(Properties.Resources.warning2);
                                }
                            }
                        }
                        
                        // The counts are fixed here; later check changes only alter the checked
                        // count shown in the caption.
                        ContainerNodeInfo cinfo = new ContainerNodeInfo()
                                {
                                    Container = container,
                                    ServerCount = uniqueServers.Count,
                                    DatabaseCount = databaseCount,
                                    FailedCount = failedDatabaseCount,
                                    SkippedCount = skippedCount,
                                };

                        // Replacing the Container tag with this summary is what later marks the
                        // node as a container for PopulateHash, UpdateContainerNode and the sort
                        // comparer.
                        childNode.Tag = cinfo;

                        // Derives the container's check state from the children added above and
                        // builds its caption.
                        UpdateContainerNode(childNode);


                        // The labels are rewritten after every container with running totals, so
                        // the last container leaves the full totals; with no containers the
                        // designer text stays.
                        this.succeededLabel.Text = string.Format(
                            SucceededLabelFormat,
                            serverSkipped);

                            this.failedLabel.Text = string.Format(
                            FailedLabelFormat,
                            serverFailed);

                            this.notTestedLabel.Text = string.Format(
                            NotTestedLabelFormat,
                            serverNotTested);

                        this.duplicateDatabaseLabel.Text = string.Format(
                            DuplicateDatabaseLabelFormat,
                            duplicatedDatabaseCount);
                        
                        // The duplicate label appears greyed out when no duplicates were found.
                        this.duplicateDatabaseLabel.Enabled = (duplicatedDatabaseCount > 0);
                    }
                }
            }
            catch(Exception)
            {
                // Marks all totals as unknown before the exception is rethrown to the caller.
                this.succeededLabel.Text = string.Format(
                    SucceededLabelFormat,
                    "?");

                this.failedLabel.Text = string.Format(
                    FailedLabelFormat,
                    "?");

                this.notTestedLabel.Text = string.Format(
                            NotTestedLabelFormat,
                            "?");

                this.duplicateDatabaseLabel.Text = string.Format(
                            DuplicateDatabaseLabelFormat,
                            "?");

                throw;
            }
            finally
            {
                this.ultraTree1.EndUpdate();
                ignoreAfterCheck = false;
            }
        }

        /// <summary>
        /// Keeps container check state consistent with its databases. Toggling a database
        /// recomputes its parent; toggling a container pushes the new state to its direct children
        /// and then recomputes it. Returns from inside the try still run the finally block.
        /// </summary>
        private void ultraTree1_AfterCheck(object sender, NodeEventArgs e)
        {
            if(ignoreAfterCheck)
            {
                return;
            }

            // Set before the children are changed below, so their own AfterCheck events return at
            // once instead of recursing.
            ignoreAfterCheck = true;
            this.ultraTree1.BeginUpdate();

            try
            {
                UltraTreeNode treeNode = e.TreeNode;

                if(null == treeNode)
                {
                    return;
                }

                CheckState state = treeNode.CheckedState;

                // A database change affects only its parent container's state and caption.
                if(treeNode.Tag is MsSqlDatabaseInfo)
                {
                    // Update Container Node
                    UpdateContainerNode(treeNode.Parent);
                    
                    return;
                }

                // An indeterminate state is not pushed down, so the children keep their mixed
                // states.
                if(CheckState.Indeterminate != state)
                {
                    foreach(UltraTreeNode node in treeNode.Nodes)
                    {
                        node.CheckedState = state;
                    }
                }

                // Update Current Node
                UpdateContainerNode(treeNode);
            }
            finally
            {
                this.ultraTree1.EndUpdate();
                ignoreAfterCheck = false;
            }
        }

        private void ultraTree1_AfterSelect(object sender, SelectEventArgs e)
        {
            bool show = false;
            
            // The error box is shown only for a single selection; any other selection hides it.
            if(1 == e.NewSelections.Count)
            {
                UltraTreeNode node = e.NewSelections[0];

                if(null != node && node.Tag is MsSqlDatabaseInfo)
                {
                    MsSqlDatabaseInfo info = node.Tag as MsSqlDatabaseInfo;

                    if(info.Tag is ConnectivityTestResult)
                    {
                        ConnectivityTestResult result = info.Tag as ConnectivityTestResult;

                        // Only a failed test has an error to show; a succeeded or untested
                        // database hides the box.
                        if(! result.Succeeded)
                        {
                            show = true;
                            this.errorLabel.Text = result.ErrorMessage;
                            // The tooltip repeats the message so text clipped by the label stays
                            // readable.
                            errorToolTip.SetToolTip(this.errorLabel, errorLabel.Text);
                        }
                    }
                }
            }

            connectErrorGroupBox.Visible = show;
        }

        /// <summary>
        /// Sets a container node's check state from its direct children and rebuilds its caption
        /// from the stored summary plus the current checked count. Returns without change for nodes
        /// that do not carry a ContainerNodeInfo.
        /// </summary>
        private void UpdateContainerNode(UltraTreeNode node)
        {
            // Validate Node Label;
            if(!(null != node && node.Tag is ContainerNodeInfo))
            {
                return;
            }

            ContainerNodeInfo containerNodeInfo = (ContainerNodeInfo)node.Tag;


            int checkedCount = 0;
            int uncheckedCount = 0;

            // Update Check State
            foreach(UltraTreeNode childNode in node.Nodes)
            {
                // Indeterminate children count as checked; only an explicit Unchecked is counted
                // as unchecked.
                if(CheckState.Unchecked == childNode.CheckedState)
                {
                    uncheckedCount++;
                }
                else
                {
                    checkedCount++;
                }
            }

            // Mixed children give Indeterminate; no children at all counts as zero checked and
            // gives Unchecked.
            if(checkedCount != 0 && uncheckedCount != 0)
            {
                node.CheckedState = CheckState.Indeterminate;
            }
            else if(checkedCount != 0)
            {
                node.CheckedState = CheckState.Checked;
            }
            else
            {
                node.CheckedState = CheckState.Unchecked;
            }

            // Update Node Label
            string nodeLabel = string.Empty;

            // For example ServerCount 2, DatabaseCount 3, FailedCount 1 and two checked children
            // give "Name (2 servers, 3 databases, 1 failed, 2 checked)".
            if(0 == containerNodeInfo.ServerCount)
            {
                nodeLabel = " (No servers";
            }
            else if(1 == containerNodeInfo.ServerCount)
            {
                nodeLabel = " (1 server";
            }
            else
            {
                nodeLabel = string.Format(
                    " ({0} servers",
                    containerNodeInfo.ServerCount);
            }

            if(0 == containerNodeInfo.DatabaseCount)
            {
                nodeLabel += ", No databases";
            }
            else if(1 == containerNodeInfo.DatabaseCount)
            {
                nodeLabel += ", 1 database";
            }
            else
            {
                nodeLabel += string.Format(
                    ", {0} databases",
                    containerNodeInfo.DatabaseCount);
            }

            if(0 == containerNodeInfo.FailedCount)
            {
                nodeLabel += ", 0 failed";
            }
            else if(1 == containerNodeInfo.FailedCount)
            {
                nodeLabel += ", 1 failed";
            }
            else
            if(containerNodeInfo.FailedCount != 0)
            {
                nodeLabel += string.Format(
                    ", {0} failed",
                    containerNodeInfo.FailedCount);
            }

            nodeLabel += string.Format(", {0} checked)", checkedCount);

            node.Text = containerNodeInfo.Container.DisplayName + nodeLabel;
        }

        #endregion Methods 

        // nested types
        #region Nested Types (2) 

        private class TreeExSortComparer : IComparer
        {
            /// <summary>
            /// Orders nodes by text with string.CompareTo, but a folder always sorts before a
            /// container node whatever their text. Anything that is not a pair of tree nodes
            /// compares as equal.
            /// </summary>
            public int Compare(object x, object y)
            {
                int value = 0;

                UltraTreeNode nodeX = x as UltraTreeNode;
                UltraTreeNode nodeY = y as UltraTreeNode;

                if(nodeX != null && nodeY != null)
                {
                    value = nodeX.Text.CompareTo(nodeY.Text);

                    if(nodeX.Tag is Folder && nodeY.Tag is ContainerNodeInfo)
                    {
                        value = -1;
                    }
                    else if(nodeX.Tag is ContainerNodeInfo && nodeY.Tag is Folder)
                    {
                        value = 1;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Per-container counts captured once by PopulateTree and stored in the container node's
        /// Tag; UpdateContainerNode reads them to build the caption.
        /// </summary>
        private struct ContainerNodeInfo
        {
            // public fields
            #region Public Fields (5) 

            public Container Container;
            public int DatabaseCount;
            public int FailedCount;
            public int ServerCount;
            public int SkippedCount;

            #endregion Fields 
        }

        #endregion Nested Classes 
    }
}
