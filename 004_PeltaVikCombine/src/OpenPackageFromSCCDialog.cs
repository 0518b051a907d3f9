/*
 * Lets the user pick a source control project through the provider held in an SFCCIManaged object,
 * lists the .cpa package files found under that project's local path in a tree, and returns the
 * chosen file, server, project and local folder through read-only properties. Control runs from
 * sccBrowseButton_Click (load provider, get project path, resolve local folder, open project) into
 * UpdateControls, which rebuilds the tree through PopulateTree only when both a local folder and a
 * project name are present. A tree node's Tag holds the full local path of a package file and
 * stays null for folders and the root; GetSelectedNode, HideEmptyFolders and SelectFirstFileNode
 * all rely on that. OnClosing checks an OK close against the provider's file status and an
 * existing local copy, and cancels the close when a check fails.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Combine.Properties;
using PeltaVik.CYDEBEX;
using PeltaVik.UI;

namespace PeltaVik.Combine {
    /// <summary>
    /// The result properties read the text boxes and the tree selection directly, so they reflect
    /// the dialog's state at the moment it closes.
    /// </summary>
    public class OpenPackageFromSCCDialog : Form {
        /// <summary>
        /// Used only to report exceptions through Diagnostics.Lawg.StdExceptionProcessing.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Shared by every source control call in the dialog; if the constructor receives null,
        /// sccBrowseButton_Click creates one on first use.
        /// </summary>
        private SFCCIManaged sccManaged;
        private Infragistics.Win.Misc.UltraButton cancelButton;
        private Infragistics.Win.Misc.UltraButton okButton;
        private Infragistics.Win.Misc.UltraButton folderBrowseButton;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor folderText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraGroupBox browseSCCGroupBox;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.Misc.UltraButton sccBrowseButton;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor sccProjectText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor sccServerText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinTree.UltraTree packagesTree;
        /// <summary>
        /// Passed unchanged to PopulateSCCFileInformation.
        /// </summary>
        private System.Collections.Specialized.StringCollection packageFolderNames;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The text boxes start empty, so the UpdateControls call here only sets the group box
        /// state, clears the tree and disables OK; PopulateTree cannot run until a project has been
        /// browsed.
        /// </summary>
        public OpenPackageFromSCCDialog(SFCCIManaged sccManaged) {
            InitializeComponent();

            // In the designer the saved-state restore and provider setup are skipped.
            if (!DesignMode) {
                PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, false);
                this.sccManaged = sccManaged;
                this.UpdateControls();
            }
        }

        /// <summary>
        /// Filled by FindLocalFolder, by the path returned from the provider, or by the folder
        /// mapping setting; the box is read-only to the user.
        /// </summary>
        public string LocalFolder {
            get {
                return this.folderText.Text;
            }
        }

        /// <summary>
        /// Returns the Tag set in PopulateTree, e.g. "C:\Work\Pkgs\Orders.cpa", or an empty string
        /// when no package node is selected; OnClosing treats a length above zero as "a package was
        /// chosen".
        /// </summary>
        public string PackageFile {
            get {
                UltraTreeNode selectedNode = this.GetSelectedNode();
                if (selectedNode != null) {
                    return selectedNode.Tag.ToString();
                }
                return String.Empty;
            }
        }

        public string SourceControlProject {
            get {
                return this.sccProjectText.Text;
            }
        }

        public string SourceControlServer {
            get {
                return this.sccServerText.Text;
            }
        }

        /// <summary>
        /// OK is disabled along with the clear because no package node remains to select.
        /// </summary>
        protected void ClearTree() {
            this.packagesTree.Nodes.Clear();
            this.okButton.Enabled = false;
        }

        /// <summary>
        /// Passes true so picking a new folder also resets the project and rebuilds the tree.
        /// </summary>
        private void folderBrowseButton_Click(object sender, EventArgs e) {
            this.FindLocalFolder(true);
        }

        /// <summary>
        /// With updateAfterSelectingLocalFolder false, the chosen folder is only written to
        /// folderText and nothing else changes; sccBrowseButton_Click uses that because it has just
        /// filled the server and project itself.
        /// </summary>
        private void FindLocalFolder(bool updateAfterSelectingLocalFolder) {
            try {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.ShowNewFolderButton = true;
                dlg.Description
                    = String.Format("Please select a local folder to store the Package:");

                string drive = String.Empty;
                // The browser opens at the root of the first fixed drive, e.g. "C:\"; with no
                // fixed drive SelectedPath keeps its default.
                DriveInfo[] AllDrives = DriveInfo.GetDrives();
                foreach (DriveInfo d in AllDrives) {
                    if (d.DriveType == DriveType.Fixed) {
                        drive = d.Name;
                        break;
                    }
                }
                if (drive.Length > 0) {
                    dlg.SelectedPath = drive;
                }
                
                if (DialogResult.OK == dlg.ShowDialog(this)) {
                    this.folderText.Text = dlg.SelectedPath;

                    // Clearing the project text makes UpdateControls disable and clear the tree,
                    // so a project must be browsed again for the new folder.
                    if (updateAfterSelectingLocalFolder) {
                        this.sccProjectText.Text = String.Empty;
                        this.sccServerText.Text = String.Empty;
                        this.UpdateControls();
                    }
                }
            }
            catch (Exception ex) {
                Diagnostics.Lawg.StdExceptionProcessing(
                    "An error occurred while selecting local folder.", this, log, ex);
            }
        }

        /// <summary>
        /// Only the first selected node is looked at, and it counts only if it carries a Tag, so
        /// folders and the root yield null.
        /// </summary>
        protected UltraTreeNode GetSelectedNode() {
            if (this.packagesTree.SelectedNodes.Count != 0) {
                UltraTreeNode ret = this.packagesTree.SelectedNodes[0];
                if (ret != null && ret.Tag != null)
                    return ret;
            }
            return null;
        }

        /// <summary>
        /// Starts the post-order pass from each top-level node.
        /// </summary>
        protected void HideEmptyFolders() {
            foreach(UltraTreeNode node in this.packagesTree.Nodes) {
                HideEmptyFolders(node);
            }
        }

        /// <summary>
        /// Children are processed first so hiding cascades upward: for root &gt; A &gt; B where B
        /// is a folder with no children, B is hidden, then A has no visible child and a null Tag
        /// and is hidden too. Package nodes carry a Tag and are never hidden, so every folder on a
        /// path to a package stays visible.
        /// </summary>
        protected void HideEmptyFolders(UltraTreeNode node) {
            foreach(UltraTreeNode subNode in node.Nodes) {
                HideEmptyFolders(subNode);
            }

            if(!NodeHasVisibleChildren(node) && node.Tag == null) {
                node.Visible = false;
            }
        }

        /// <summary>
        /// Checks direct children only, which is enough because HideEmptyFolders has already
        /// settled each child's Visible flag.
        /// </summary>
        protected bool NodeHasVisibleChildren(UltraTreeNode node) {
            foreach(UltraTreeNode subNode in node.Nodes) {
                if(subNode.Visible) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks run only for an OK close, in this order: provider status query, checked-out test,
        /// overwrite confirmation; any failure sets e.Cancel so the dialog stays open for another
        /// choice.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            if (!DesignMode) {
                if (this.DialogResult == DialogResult.OK) {
                    // With no package selected the status checks are skipped.
                    if (this.PackageFile.Length > 0) {
                        Cursor.Current = Cursors.WaitCursor;
                        ControlledFile cf = null;
                        // The query fills cf by ref; false means the provider call failed and its
                        // LastError is shown above the file path.
                        if (!this.sccManaged.SccQueryInfoManaged(this.PackageFile, ref cf)) {
                            MessageBox.Show(this,
                                String.Format("Failed to retrieve source control status of the package file.{1}" +
                                "Error: {0}{1}{1}{2}", this.sccManaged.LastError, Environment.NewLine, this.PackageFile), 
                                "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            e.Cancel = true;
                            Cursor.Current = Cursors.Default;
                            return;
                        }
                        else {
                            // A successful query can still leave cf null, which is treated as a
                            // failure without an error text.
                            if (cf == null) {
                                MessageBox.Show(this, 
                                    String.Format("Failed to retrieve source control status of the package file.{0}{0}{1}", Environment.NewLine, this.PackageFile),
                                    "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                e.Cancel = true;
                                Cursor.Current = Cursors.Default;
                                return;
                            }

                            // A package already checked out to the current user is refused here,
                            // keeping the dialog open.
                            if (cf.IsCheckedOutByMe) {
                                MessageBox.Show(this, 
                                    "The package is already checked out to you and cannot be opened from source control.", 
                                    "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Cursor.Current = Cursors.Default;

                                e.Cancel = true;
                                return;
                            }
                        }
                        Cursor.Current = Cursors.Default;
                    }
                }


                // Runs after the status checks pass: an existing file at the package path needs a
                // Yes, with No as the default button, before it is overwritten.
                if (this.DialogResult == DialogResult.OK && 
                    this.PackageFile.Length > 0 && File.Exists(this.PackageFile)) {
                    if (MessageBox.Show(this, String.Format("A package with the same name already" +
                            " exists in the selected local folder. If you choose to continue, the existing" +
                            " package and package items will be overwritten with the version from" +
                            " source control." +
                            " Would you like to continue?{0}{0}{1}", 
                            Environment.NewLine, this.PackageFile), "Confirm",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button2) == DialogResult.No) {
                        e.Cancel = true;
                    }
                }

                // Saves the form state for both OK and Cancel closes that reach this point,
                // pairing with RestoreState in the constructor.
                PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, false);
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// OK is enabled only while a package-file node is selected.
        /// </summary>
        private void packagesTree_AfterSelect(object sender, SelectEventArgs e) {
            UltraTreeNode selectedNode = this.GetSelectedNode();
            this.okButton.Enabled = (selectedNode != null);
        }

        /// <summary>
        /// Asks the provider to fill ControlledFiles for LocalProjPath, then builds the tree from
        /// it. Node keys are upper-cased full paths, so a file finds its folder node through a
        /// case-insensitive key match.
        /// </summary>
        protected void PopulateTree() {
            try {
                Cursor.Current = Cursors.WaitCursor;
                MainForm.Instance.UpdateMainStatusPanel(false, "Looking for available packages");
                this.ClearTree();

                // The one-entry folder array is passed by ref and may be replaced by the call.
                string[] folders = { this.sccManaged.LocalProjPath };
                bool ok = this.sccManaged.PopulateSCCFileInformation(ref folders, 
                    this.sccManaged.LocalProjPath, this.packageFolderNames, true, 
                    false, this.Handle);

                // On failure the tree was already cleared and OK disabled, and the finally block
                // resets the status panel.
                if (!ok) {
                    Cursor.Current = Cursors.Default;

                    MessageBox.Show(this, String.Format("Could not query Source Control " +
                        "status for items in project '{0}': {1}",
                        this.sccManaged.LocalProjPath, this.sccManaged.LastError), 
                        "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                /* Add root node. */
                UltraTreeNode rootNode = this.packagesTree.Nodes.Add(
                    this.sccManaged.LocalProjPath.ToUpper(), "Available Packages");
                rootNode.Expanded = true;
                rootNode.Override.NodeAppearance.Image = Properties.Resources.logo;
                rootNode.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
                rootNode.Override.SelectionType = SelectType.None;

                /* Loop through all files. */
                bool anyFiles = false;
                UltraTreeNode node = null, pathNode = null;
                // A folder's node must exist before its contents are added, otherwise they fall
                // back under the root, so the result depends on the enumeration order of
                // ControlledFiles.
                foreach(var kvp in this.sccManaged.ControlledFiles) {
                    ControlledFile cf = kvp.Value;
                    if(cf != null) {
                        bool shouldAdd = true;
                        // Folders are always added; files only when the extension is .cpa in any
                        // case, e.g. "Orders.CPA" is kept and "Orders.txt" is skipped.
                        if(! cf.IsFolder) {
                            string ext = Path.GetExtension(cf.LocalFileName);
                            shouldAdd = String.Compare(ext, ".cpa", true) == 0;
                        }
                        
                        if (shouldAdd) {
                            // For "C:\Work\Pkgs\Orders.cpa" the parent key is "C:\WORK\PKGS"; if
                            // no node has that key the file goes under the root.
                            string curFolderPath =
                                Path.GetDirectoryName(cf.LocalFileName).ToUpper();
                            pathNode = 
                                this.packagesTree.GetNodeByKey(curFolderPath);
                            if (pathNode == null) {
                                pathNode = rootNode;
                            }

                            node = pathNode.Nodes.Add(cf.LocalFileName.ToUpper(),
                                Path.GetFileName(cf.LocalFileName));
                            node.Expanded = false;
   
                            // Only file nodes get a Tag, which is what marks a node as a
                            // selectable package elsewhere in the dialog.
                            if (!cf.IsFolder) {
                                anyFiles = true;

                                node.Override.NodeAppearance.Image = Properties.Resources.packageFile;
                                node.Tag = cf.LocalFileName;
                            }
                            else {
                                node.Override.NodeAppearance.Image = Properties.Resources.generalFolder;
                            }
                        }
                    }
                }

                /* If no files were found, let the user know and prevent 
                 * proceeding with the project. */
                if (!anyFiles) {
                    this.ClearTree();
                    Cursor.Current = Cursors.Default;

                    MessageBox.Show(this, 
                        "The selected Source Control project does not contain any available Packages.",
                        "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else {
                    // Folder branches without packages are hidden before selection, then the first
                    // package node in depth-first order is selected.
                    this.HideEmptyFolders();
                    this.SelectFirstFileNode();
                }
            }
            finally {
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads the configured provider if needed, lets the provider pick a project, resolves the
        /// local folder, opens the project and finally rebuilds the tree through UpdateControls.
        /// Each failure shows a message and returns, and the finally block always resets the status
        /// panel and cursor.
        /// </summary>
        private void sccBrowseButton_Click(object sender, EventArgs e) {
            string projName, localPath, p4Port;
            try {
                Cursor.Current = Cursors.WaitCursor;
                this.folderBrowseButton.Visible = false;

                if (this.sccManaged == null) {
                    this.sccManaged = new SFCCIManaged(this.Handle, 
                        this.GetType().Name);
                }

                projName = this.sccProjectText.Text;
                localPath = String.Empty;
                // Providers that need an empty local path get an empty string; all others are
                // offered the current folder text.
                if (!this.sccManaged.ProviderRequiresEmptyLocalPath) {
                    localPath = this.folderText.Text;
                }
                p4Port = this.sccServerText.Text;

                /* Check selected provider and load it. */
                string dllName = String.Empty;
                // The provider is matched by name, ignoring case; with no match dllName stays
                // empty and that empty name goes to LoadProviderCCI.
                foreach (var provider in this.sccManaged.AvailableCCIProviderList) {
                    if (provider != null
                        && String.Compare(provider.ProviderName,
                            Configuration.SourceControlSettings.Instance.SelectedSCCProviderName, true) == 0) {

                        dllName = provider.DLLName;
                        break;
                    }
                }

                // The provider is loaded once per SFCCIManaged instance and reused on later
                // clicks.
                if (!this.sccManaged.ProviderInitialized) {
                    if (!this.sccManaged.LoadProviderCCI(dllName)) {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this, 
                            String.Format("Could not initialize the selected Source" +
                            " Control plug-in: {0}.",
                            this.sccManaged.LastError), "Combine", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        return;
                    }
                }

                MainForm.Instance.UpdateMainStatusPanel(false, "Getting Project Path from Source Control");

                bool silent = false, useSCC = true;
                // On success projName, localPath and p4Port may all have been changed through
                // their ref arguments.
                if (this.sccManaged.SccGetProjPathManaged(ref projName, ref localPath, ref p4Port,
                    useSCC, ref silent, this.Handle)) {

                    // The server and project are adjusted before display, and the old listing is
                    // cleared because it belongs to the previous project.
                    this.sccManaged.PreparePathsAfterSccGetProjPath(ref p4Port, ref projName);
                    this.sccServerText.Text = p4Port;
                    this.sccProjectText.Text = projName;
                    this.ClearTree();

                    // When the provider returns no local path: SSX stops with a message, providers
                    // without folder mapping ask through the folder browser, and the rest use the
                    // configured mapping folder or stop if it is empty.
                    if (localPath == null || localPath.Length == 0) {
                        if (this.sccManaged.LoadedPlugin == SFCCIManaged.SccPlugin.SSX) {
                            string msg = String.Format("The {0} provider requires that a local folder"
                                + " be specified. Please try again and include the local folder path.",
                                Configuration.SourceControlSettings.Instance.SelectedSCCProviderName);

                            MessageBox.Show(this, msg, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        else {
                            if (this.sccManaged.ProviderDoesNotUseFolderMapping) {
                                // False keeps FindLocalFolder from clearing the server and project
                                // just filled and from rebuilding the tree early.
                                this.FindLocalFolder(false);
                            }
                            else {
                                if (this.sccManaged.EnvironmentSettings.SelectedAnyFileMappingLocalFolder.Length == 0) {
                                    MessageBox.Show(this, String.Format("Your source control folder mapping settings are" +
                                        " not available, and are required to connect to the source control provider." +
                                        "{0} Please go to Tools - Options - Source Control, and configure the Folder Mapping option.", Environment.NewLine),
                                        "Combine", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return;
                                }

                                this.folderText.Text = this.sccManaged.EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
                            }
                        }

                        // Stops without opening the project when no folder was obtained, e.g. the
                        // browser was cancelled and no folder had been set earlier.
                        if (this.folderText.Text.Length == 0) {
                            return;
                        }
                        localPath = this.folderText.Text;
                        // This path is what PopulateTree later lists and uses as the root key.
                        this.sccManaged.LocalProjPath = localPath;
                    }
                    // The comparison ignores case, so the folder text is rewritten only when the
                    // paths differ beyond case.
                    if (String.Compare(localPath, this.folderText.Text, true) != 0) {
                       this.folderText.Text = localPath;
                    }
                }
                else {
                    Cursor.Current = Cursors.Default;
                    // The NoProject error number returns without a message; every other error
                    // shows LastError.
                    if (this.sccManaged.LastErrorNumber != (int)SFCCIManaged.KnownErrorNumber.NoProject) {
                        MessageBox.Show(this, String.Format("Could not retrieve the project path from source control, or"
                            + " source control system could not be contacted. Please check your credentials and connectivity to"
                            + " the source control system.{0}Error description: {1}", Environment.NewLine, this.sccManaged.LastError),
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return;
                }

                #region SCCOpenProject
                // The project is opened only when both server and project text are filled;
                // otherwise UpdateControls below finds no project and clears the tree.
                if (this.sccServerText.Text.Length != 0
                    && this.sccProjectText.Text.Length != 0) {

                    MainForm.Instance.UpdateMainStatusPanel(false, "Opening Source Control Project");

                    if (!sccManaged.SccOpenProjectManaged(projName, localPath, ref p4Port,
                        String.Empty, false, false, this.Handle, String.Empty)) {

                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this, String.Format("Could not open Source Control project: {0}",
                            this.sccManaged.LastError), "Combine", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return;
                    }
                }
                #endregion

                // Rebuilds the tree; when a package ended up selected, focus moves to the tree.
                this.UpdateControls();
                if (this.GetSelectedNode() != null) {
                    this.packagesTree.Select();
                }
            }
            catch (Exception ex) {
                Cursor.Current = Cursors.Default;
                Diagnostics.Lawg.StdExceptionProcessing(
                    "An error occurred while selecting source control project.", 
                    this, log, ex);
            }
            finally {
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns false when no node in the tree carries a Tag.
        /// </summary>
        protected bool SelectFirstFileNode() {
            foreach(UltraTreeNode node in this.packagesTree.Nodes) {
                if (this.SelectFirstFileNode(node)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pre-order depth-first: the first node with a Tag becomes the active node and the only
        /// selection.
        /// </summary>
        protected bool SelectFirstFileNode(UltraTreeNode node) {
            if (node.Tag != null) {
                this.packagesTree.ActiveNode = node;
                this.packagesTree.SelectedNodes.Clear();
                node.Selected = true;
                return true;
            }

            foreach(UltraTreeNode subNode in node.Nodes) {
                if (this.SelectFirstFileNode(subNode)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The browse group is enabled unless the provider name is "None" in any case; the tree is
        /// enabled and repopulated only when both folder and project text are non-empty, e.g.
        /// folder "C:\Pkgs" with an empty project clears the tree and disables OK. Each enabled
        /// call queries the provider again.
        /// </summary>
        protected void UpdateControls() {
            bool enableBrowseGroup = false;
            if (String.Compare(Configuration.SourceControlSettings.Instance.SelectedSCCProviderName,
                "None", true) != 0) {

                enableBrowseGroup = true;
            }

            bool haveLocalPath = false;
            if (this.folderText.Text.Length != 0) {
                haveLocalPath = true;
            }

            bool haveProject = false;
            if (this.sccProjectText.Text.Length != 0) {
                haveProject = true;
            }

            this.browseSCCGroupBox.Enabled = enableBrowseGroup;
            this.packagesTree.Enabled = (haveLocalPath && haveProject);
            
            if (this.packagesTree.Enabled) {
                PopulateTree();
            }
            else {
                this.ClearTree();
            }
        }


        /// <summary>
        /// Works only while OK is enabled; the node under the pointer is selected and the dialog
        /// closes with OK, which runs the OnClosing checks.
        /// </summary>
        private void packagesTree_DoubleClick(object sender, EventArgs e) {
            if (!this.okButton.Enabled) {
                return;
            }

            MouseEventArgs mouseArgs = e as MouseEventArgs;
            if (mouseArgs == null) {
                return;
            }
            // MouseEventArgs coordinates are relative to the tree, matching what GetNodeFromPoint
            // expects.
            System.Drawing.Point p = new System.Drawing.Point(mouseArgs.X, mouseArgs.Y);

            UltraTreeNode node = this.packagesTree.GetNodeFromPoint(p);
            if (node == null) {
                return;
            }

            node.Selected = true;
            this.DialogResult = DialogResult.OK;
            this.Close();  
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values, so clicking either closes the form and runs
        /// OnClosing with that result, and Cancel is also the form's CancelButton. Folder, server
        /// and project boxes are read-only, so only code changes them. The tree allows single
        /// selection and sorts ascending, which sets the order SelectFirstFileNode walks.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance folderTextEditorAppearance = new Infragistics.Win.Appearance();
            UltraTreeColumnSet ultraTreeColumnSet1 = new UltraTreeColumnSet();
            Override packagesTreeOverride = new Override();
            Infragistics.Win.Appearance txtSccProjectEditorAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblProjectAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance txtSccServerEditorAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance lblServerAppearance = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenPackageFromSCCDialog));
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.folderBrowseButton = new Infragistics.Win.Misc.UltraButton();
            this.folderText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.browseSCCGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.packagesTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.sccBrowseButton = new Infragistics.Win.Misc.UltraButton();
            this.sccProjectText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.sccServerText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.folderText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.browseSCCGroupBox)).BeginInit();
            this.browseSCCGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packagesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccProjectText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccServerText)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(327, 412);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(246, 412);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            // 
            // folderBrowseButton
            // 
            this.folderBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.folderBrowseButton.Location = new System.Drawing.Point(28, 414);
            this.folderBrowseButton.Name = "folderBrowseButton";
            this.folderBrowseButton.Size = new System.Drawing.Size(24, 21);
            this.folderBrowseButton.TabIndex = 5;
            this.folderBrowseButton.Text = "...";
            this.folderBrowseButton.Visible = false;
            this.folderBrowseButton.Click += new System.EventHandler(this.folderBrowseButton_Click);
            // 
            // folderText
            // 
            this.folderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            folderTextEditorAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.folderText.Appearance = folderTextEditorAppearance;
            this.folderText.Location = new System.Drawing.Point(28, 372);
            this.folderText.Name = "folderText";
            this.folderText.ReadOnly = true;
            this.folderText.Size = new System.Drawing.Size(359, 21);
            this.folderText.TabIndex = 4;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.Location = new System.Drawing.Point(12, 352);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(365, 20);
            this.ultraLabel2.TabIndex = 0;
            this.ultraLabel2.Text = "Mapped local folder that will store the Package:";
            // 
            // browseSCCGroupBox
            // 
            this.browseSCCGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseSCCGroupBox.Controls.Add(this.packagesTree);
            this.browseSCCGroupBox.Controls.Add(this.ultraLabel6);
            this.browseSCCGroupBox.Controls.Add(this.sccBrowseButton);
            this.browseSCCGroupBox.Controls.Add(this.sccProjectText);
            this.browseSCCGroupBox.Controls.Add(this.ultraLabel5);
            this.browseSCCGroupBox.Controls.Add(this.sccServerText);
            this.browseSCCGroupBox.Controls.Add(this.ultraLabel4);
            this.browseSCCGroupBox.Controls.Add(this.ultraLabel3);
            this.browseSCCGroupBox.Location = new System.Drawing.Point(12, 12);
            this.browseSCCGroupBox.Name = "browseSCCGroupBox";
            this.browseSCCGroupBox.Size = new System.Drawing.Size(390, 334);
            this.browseSCCGroupBox.SupportThemes = false;
            this.browseSCCGroupBox.TabIndex = 3;
            this.browseSCCGroupBox.Text = "Browse Source Control";
            // 
            // packagesTree
            // 
            this.packagesTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.packagesTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.packagesTree.HideSelection = false;
            this.packagesTree.Location = new System.Drawing.Point(16, 147);
            this.packagesTree.Name = "packagesTree";
            packagesTreeOverride.SelectionType = SelectType.Single;
            packagesTreeOverride.Sort = SortType.Ascending;
            this.packagesTree.Override = packagesTreeOverride;
            this.packagesTree.ShowRootLines = false;
            this.packagesTree.Size = new System.Drawing.Size(359, 181);
            this.packagesTree.TabIndex = 3;
            this.packagesTree.AfterSelect += new AfterNodeSelectEventHandler(this.packagesTree_AfterSelect);
            this.packagesTree.DoubleClick += new EventHandler(this.packagesTree_DoubleClick);
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel6.Location = new System.Drawing.Point(6, 121);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(351, 20);
            this.ultraLabel6.TabIndex = 6;
            this.ultraLabel6.Text = "2. Select a Package to open:";
            // 
            // sccBrowseButton
            // 
            this.sccBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sccBrowseButton.Location = new System.Drawing.Point(360, 53);
            this.sccBrowseButton.Name = "sccBrowseButton";
            this.sccBrowseButton.Size = new System.Drawing.Size(24, 21);
            this.sccBrowseButton.TabIndex = 1;
            this.sccBrowseButton.Text = "...";
            this.sccBrowseButton.Click += new System.EventHandler(this.sccBrowseButton_Click);
            // 
            // sccProjectText
            // 
            this.sccProjectText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            txtSccProjectEditorAppearance.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccProjectText.Appearance = txtSccProjectEditorAppearance;
            this.sccProjectText.Location = new System.Drawing.Point(84, 80);
            this.sccProjectText.Name = "sccProjectText";
            this.sccProjectText.ReadOnly = true;
            this.sccProjectText.Size = new System.Drawing.Size(273, 21);
            this.sccProjectText.TabIndex = 2;
            // 
            // ultraLabel5
            // 
            lblProjectAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblProjectAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = lblProjectAppearance;
            this.ultraLabel5.Location = new System.Drawing.Point(6, 82);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(72, 18);
            this.ultraLabel5.TabIndex = 4;
            this.ultraLabel5.Text = "Project:";
            // 
            // sccServerText
            // 
            this.sccServerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            txtSccServerEditorAppearance.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccServerText.Appearance = txtSccServerEditorAppearance;
            this.sccServerText.Location = new System.Drawing.Point(84, 53);
            this.sccServerText.Name = "sccServerText";
            this.sccServerText.ReadOnly = true;
            this.sccServerText.Size = new System.Drawing.Size(273, 21);
            this.sccServerText.TabIndex = 0;
            // 
            // ultraLabel4
            // 
            lblServerAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            lblServerAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = lblServerAppearance;
            this.ultraLabel4.Location = new System.Drawing.Point(6, 56);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(72, 18);
            this.ultraLabel4.TabIndex = 1;
            this.ultraLabel4.Text = "Server:";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel3.Location = new System.Drawing.Point(6, 33);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(351, 20);
            this.ultraLabel3.TabIndex = 0;
            this.ultraLabel3.Text = "1. Select a Source Control project to browse:";
            // 
            // OpenPackageFromSCCDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(414, 447);
            this.Controls.Add(this.browseSCCGroupBox);
            this.Controls.Add(this.folderBrowseButton);
            this.Controls.Add(this.folderText);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(825, 745);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(369, 413);
            this.Name = "OpenPackageFromSCCDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open Package from Source Control";
            ((System.ComponentModel.ISupportInitialize)(this.folderText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.browseSCCGroupBox)).EndInit();
            this.browseSCCGroupBox.ResumeLayout(false);
            this.browseSCCGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packagesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccProjectText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccServerText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
