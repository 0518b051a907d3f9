/*
 * Lets the user pick one file from a source control project and fetch it into the mapped local
 * folder. The constructor fills the local folder from the folder mapping settings.
 * sccBrowseButton_Click asks the provider for a project, opens it and calls UpdateControls, which
 * calls PopulateTree to build a tree from sccManaged.ControlledFiles. Selecting a file node
 * enables OK. OnClosing then checks the file's status, confirms any overwrite and calls
 * GetThisFileToFS. Afterwards it may reopen the project that was open before, when the browse step
 * opened a different one.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using System.IO;
using PeltaVik.CYDEBEX;
using log4net;
using System.Drawing;
using System.Reflection;

namespace PeltaVik.Combine
{
    public class OpenFileFromSCCDialog : Form
    {
        /// <summary>
        /// Logger named after the declaring type, passed to the shared exception handler in every
        /// catch block.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // private fields
        private bool openedOtherProject;
        /// <summary>
        /// Captured in the constructor before anything else changes the project state; OnClosing
        /// reopens only when this was true.
        /// </summary>
        private bool originalProjectWasOpen;
        /// <summary>
        /// Copied from the by-ref result of SccGetSingleFile on a successful get; otherwise it
        /// stays false.
        /// </summary>
        private bool refreshRequiredAfterSccGet;
        /// <summary>
        /// Shared source control wrapper; sccBrowseButton_Click creates one if it is null, and
        /// PopulateTree and UpdateControls return early without it.
        /// </summary>
        private SFCCIManaged sccManaged;
        /// <summary>
        /// True only while the constructor runs; PopulateTree uses it to skip the empty-project
        /// warning.
        /// </summary>
        private bool loadingDialog;
        // public

        public OpenFileFromSCCDialog(SFCCIManaged sccManaged)
        {
            // Controls must exist before the saved form state is restored and folderText is
            // written.
            InitializeComponent();

            if (!DesignMode)
            {
                try
                {
                    // Cleared in the finally block, so an exception during setup still leaves the
                    // flag false.
                    loadingDialog = true;

                    PeltaVik.UI.FormExs.FormSettings.Instance.RestoreState(this, false);
                    // Read before the field is assigned, so this uses the constructor argument
                    // directly.
                    this.originalProjectWasOpen = sccManaged.ProjectOpen;

                    this.sccManaged = sccManaged;
                    this.folderText.Text = String.Empty;
                    // Some providers need an empty local path, so the mapped folder is shown only
                    // for the others.
                    if (!this.sccManaged.ProviderRequiresEmptyLocalPath)
                        this.folderText.Text = sccManaged.EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
                    if (this.sccManaged != null)
                    {
                        bool r = this.sccManaged.ProviderSupportsSccPopulateDirListValidated;
                        if (!this.sccManaged.ProviderRequiresEmptyLocalPath)
                            this.folderText.Text = this.sccManaged.EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
                    }
                }
                finally
                {
                    this.loadingDialog = false;
                }
            }
        }

        /// <summary>
        /// Full local path of the selected file node, taken from its Tag; empty when nothing is
        /// selected or the selection is a folder or the root, because GetSelectedNode returns only
        /// tagged nodes.
        /// </summary>
        public string FileName
        {
            get
            {
                UltraTreeNode node = this.GetSelectedNode();
                if (node != null)
                    return node.Tag.ToString();
                return String.Empty;
            }
        }

        public bool RefreshRequiredAfterSccGet
        {
            get { return this.refreshRequiredAfterSccGet; }
        }

        // protected

        protected void ClearTree()
        {
            // OK is disabled together with the clear because no file node can stay selected.
            this.filesTree.Nodes.Clear();
            this.okButton.Enabled = false;
        }

        /// <summary>
        /// Only file nodes carry a Tag, so this returns null for folders and the root. With single
        /// selection, the first selected node is the only one.
        /// </summary>
        protected UltraTreeNode GetSelectedNode()
        {
            if (this.filesTree.SelectedNodes.Count > 0)
            {
                UltraTreeNode node = this.filesTree.SelectedNodes[0];
                if (node != null && node.Tag != null)
                    return node;
            }
            return null;
        }

        protected void HideEmptyFolders()
        {
            foreach (UltraTreeNode node in this.filesTree.Nodes)
            {
                HideEmptyFolders(node);
            }
        }

        /// <summary>
        /// Post-order: children are processed first, so a chain of empty folders collapses
        /// bottom-up. For example, if folder A holds only folder B and B has no files, B is hidden,
        /// then A sees no visible child and is hidden too.
        /// </summary>
        protected void HideEmptyFolders(UltraTreeNode node)
        {
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                HideEmptyFolders(childNode);
            }
            if (!NodeHasVisibleChildren(node))
            {
                // Tagged nodes are files and always stay visible, even though they have no
                // children.
                if (node.Tag==null)
                    node.Visible = false;
            }
        }

        protected bool NodeHasVisibleChildren(UltraTreeNode node)
        {
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                if (childNode.Visible)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs for every close path, but the checks and the download apply only when the result is
        /// OK and a file is selected.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (this.DialogResult == DialogResult.OK && this.FileName.Length > 0)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ControlledFile aFile = null;
                    // The file's current status is queried from the provider. Both a failed call
                    // and a null result cancel the close, so the user stays in the dialog.
                    if (!this.sccManaged.SccQueryInfoManaged(FileName, ref aFile))
                    {
                        MessageBox.Show(this, String.Format("Failed to retrieve source control status of the file.{1}Error: {0}{1}{1}{2}", this.sccManaged.LastError, Environment.NewLine, this.FileName), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                        Cursor.Current = Cursors.Default;
                        return;
                    }
                    if (aFile == null)
                    {
                        MessageBox.Show(this, String.Format("Failed to retrieve source control status of the file.{0}{0}{1}", Environment.NewLine, this.FileName), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                        Cursor.Current = Cursors.Default;
                        return;
                    }

                    // A file already checked out to the current user is refused, which keeps the
                    // local working copy from being replaced by the get.
                    if (aFile.IsCheckedOutByMe)
                    {
                        MessageBox.Show(this, "The file is already checked out to you therefore it cannot be opened from source control.",
                                    "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Cursor.Current = Cursors.Default;
                        e.Cancel = true;
                        return;
                    }
                    Cursor.Current = Cursors.Default;
                }

                // Button2 is the default, so pressing Enter keeps the existing local file and
                // cancels the close.
                if ((this.DialogResult == DialogResult.OK) && (this.FileName.Length > 0))
                    if (File.Exists(this.FileName))
                        if (MessageBox.Show(this, String.Format("A file with the same name already exists in the mapped local folder. If you choose to continue, the existing file will be overwritten with the version from source control. Would you like to continue?{0}{0}{1}",
                            Environment.NewLine, this.FileName), "Combine", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }


                if (this.DialogResult == DialogResult.OK && this.FileName.Length > 0)
                {
                    // Reached only after every check above has passed. If the get fails, an error
                    // is shown but the dialog still closes.
                    GetThisFileToFS();
                }

                if (!DesignMode)
                    PeltaVik.UI.FormExs.FormSettings.Instance.SaveState(this, false);

                // Reopens the configured project only when the provider does not use folder
                // mapping, the browse step opened another project, a project was open before the
                // dialog, and the wrapper is not disconnected.
                if (this.sccManaged.ProviderDoesNotUseFolderMapping && this.openedOtherProject &&
                    this.originalProjectWasOpen && !this.sccManaged.DisconnectedMode)
                {
                    PeltaVik.Configuration.SourceControlSettings sccSettings = PeltaVik.Configuration.SourceControlSettings.Instance;
                    // The loop has an empty body and tries the open again until it succeeds, the
                    // wrapper enters disconnected mode, or the user answers No. The open is tried
                    // first on each pass, so the prompt appears only after a failed attempt.
                    while (!this.sccManaged.SccOpenProjectManaged(sccSettings, MainForm.Instance.Handle, string.Empty) && (!this.sccManaged.DisconnectedMode &&
                            MessageBox.Show(this, String.Format(
                            "The source control project specified in Folder Mapping is not accessible.{1}{0}{1}{1} Would you like to try and access the project again?{1}Press Yes to try again or No to abort (not recommended).",
                                this.sccManaged.EnvironmentSettings.SelectedAnyFileMappingSCCProject, Environment.NewLine), "Combine", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) != DialogResult.No)) ;
                }

                // Skipped on the early returns above, which have already set e.Cancel.
                base.OnClosing(e);
            }
            catch (Exception ex)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("An error occurred while closing the window.", this, log, ex);
            }

        }

        private void GetThisFileToFS()
        {
            MainForm.Instance.UpdateMainStatusPanel(false, String.Format("Getting {0} from source control", Path.GetFileNameWithoutExtension(this.FileName)));
            // The ControlledFiles keys are upper-case local paths. An existing local file that is
            // controlled, not deleted, and either checked in or checked out by someone else is
            // marked read-only before the get. SetAttributes with ReadOnly alone replaces all of
            // its other attributes.
            if (File.Exists(this.FileName) && this.sccManaged.ControlledFiles.ContainsKey(this.FileName.ToUpper()) && this.sccManaged.ControlledFiles[this.FileName.ToUpper()].IsControlled && !this.sccManaged.ControlledFiles[this.FileName.ToUpper()].IsDeleted)
            {
                if (this.sccManaged.ControlledFiles[this.FileName.ToUpper()].IsCheckedIn || this.sccManaged.ControlledFiles[this.FileName.ToUpper()].IsCheckedOutByOther)
                {
                    FileAttributes fa = File.GetAttributes(this.FileName);
                    bool ro = (fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                    if (!ro)
                        File.SetAttributes(this.FileName, FileAttributes.ReadOnly);
                }
            }

            // Starts as true and is passed by ref; the provider's value is kept only when the get
            // succeeds.
            bool refreshRequired = true;
            if (!this.sccManaged.SccGetSingleFile(this.FileName, ref refreshRequired, this.Handle))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, string.Format("Failed to get the file from source control.{0}Error: {1}{0}{0}{2}",
                    Environment.NewLine, this.sccManaged.LastError, this.FileName), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.refreshRequiredAfterSccGet = refreshRequired;
        }

        private void filesTree_AfterSelect(object sender, SelectEventArgs e)
        {
            UltraTreeNode node = this.GetSelectedNode();
            // OK is enabled only while a file node is selected, so the OK and double-click paths
            // always have a FileName.
            this.okButton.Enabled = node != null;
        }

        /// <summary>
        /// Rebuilds the tree from scratch. The provider is queried for folderText's path,
        /// recursively and including folders (filesOnly false), and the nodes are then built from
        /// sccManaged.ControlledFiles.
        /// </summary>
        protected void PopulateTree()
        {
            if (this.sccManaged == null)
                return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                MainForm.Instance.UpdateMainStatusPanel(false, "Looking for available files");
                this.ClearTree();
                string[] paths = new string[] { this.folderText.Text };
                StringCollection nameCollection = null;
                bool filesOnly = false;
                bool ok = sccManaged.PopulateSCCFileInformation(ref paths, this.folderText.Text, nameCollection, true, filesOnly, this.Handle);
                if (!ok)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(this, string.Format("Could not query Source Control status for items in project '{0}'.{2}Error: {1}",
                        this.sccManaged.LocalProjPath, this.sccManaged.LastError, Environment.NewLine), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The root key is the upper-case project path. Item nodes use the same upper-case
                // key form, so GetNodeByKey can find a parent folder by its path.
                UltraTreeNode rootNode = this.filesTree.Nodes.Add(this.sccManaged.LocalProjPath.ToUpper(), "Available Files");
                rootNode.Expanded = true;
                rootNode.Override.NodeAppearance.Image = PeltaVik.Combine.Properties.Resources.logo;
                rootNode.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
                // The root cannot be selected, so selecting it programmatically later does not
                // enable OK.
                rootNode.Override.SelectionType = SelectType.None;

                bool hasAvailableFiles = false;
                UltraTreeNode parentNode = null;
                UltraTreeNode newNode = null;
                foreach (KeyValuePair<string, ControlledFile> kvp in this.sccManaged.ControlledFiles)
                {
                    ControlledFile file = kvp.Value;
                    if (file != null)
                    {
                        bool ok2include = true;
                        bool isScripOrSql = false;
                        bool isResult = false;
                        // Folders skip the extension tests and are always included. Each
                        // comparison ignores case, so ".SQL" and ".Cre" match too.
                        if (!file.IsFolder)
                        {
                            string extension = Path.GetExtension(file.LocalFileName);
                            isScripOrSql = String.Compare(extension, ".sql", true) == 0;
                            isResult = String.Compare(extension, ".cre", true) == 0;
                            ok2include = String.Compare(extension, ".cpa", true) != 0; // do NOT include CPA
                        }
                        if (ok2include)
                        {
                            // For example, C:\Proj\Sub\a.sql looks up key C:\PROJ\SUB. An item
                            // whose parent folder has no node yet at this point is attached to the
                            // root instead.
                            string parentFolder = Path.GetDirectoryName(file.LocalFileName).ToUpper();
                            parentNode = filesTree.GetNodeByKey(parentFolder);
                            if (parentNode == null)
                            {
                                parentNode = rootNode;
                            }
                            newNode = parentNode.Nodes.Add(file.LocalFileName.ToUpper(), Path.GetFileName(file.LocalFileName));
                            newNode.Expanded = false;
                            if (!file.IsFolder)
                            {
                                hasAvailableFiles = true;
                                if (isScripOrSql)
                                    newNode.Override.NodeAppearance.Image = Properties.Resources.scriptFile;
                                else if (isResult)
                                    newNode.Override.NodeAppearance.Image = Properties.Resources.resultsFile;
                                else
                                    newNode.Override.NodeAppearance.Image = Properties.Resources.fileTemplate;

                                // Only file nodes get a Tag; this is what makes them selectable as
                                // a result and keeps them visible in HideEmptyFolders.
                                newNode.Tag = file.LocalFileName;
                            }
                            else
                                newNode.Override.NodeAppearance.Image = Properties.Resources.generalFolder;

                        }
                    }
                }
                // A project with only folders, or only .cpa files, counts as empty, and the
                // half-built tree is cleared again.
                if (!hasAvailableFiles)
                {
                    this.ClearTree();
                    if (!this.loadingDialog)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this, "The selected source control project (or folder) does not contain any files.",
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    this.HideEmptyFolders();
                    // The root has no Tag, so it is shown again here in case HideEmptyFolders hid
                    // it.
                    rootNode.Visible = true;
                    rootNode.Selected = true;
                }
            }
            finally
            {
                // Runs on the early return and on any exception too, so the status panel and
                // cursor are always reset.
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }

        }

        protected bool SelectFirstFileNode()
        {
            foreach (UltraTreeNode node in this.filesTree.Nodes)
            {
                if (SelectFirstFileNode(node))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Depth-first search for the first tagged (file) node, in the tree's child order. It makes
        /// that node active and the only selected node, and returns false when the subtree has no
        /// files.
        /// </summary>
        protected bool SelectFirstFileNode(UltraTreeNode node)
        {
            if (node.Tag != null)
            {
                this.filesTree.ActiveNode = node;
                this.filesTree.SelectedNodes.Clear();
                node.Selected = true;
                return true;
            }
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                if (SelectFirstFileNode(childNode))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns when no wrapper exists yet; any exception from PopulateTree is reported instead
        /// of being passed on to the caller.
        /// </summary>
        protected void UpdateControls()
        {
            try
            {
                if (this.sccManaged == null)
                    return;

                this.PopulateTree();
            }
            catch (System.Exception ex)
            {
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("Error occurred while refreshing source control item list.", this, log, ex);
            }
        }

        /// <summary>
        /// The guard on the OK button ignores double-clicks unless a file is selected. The node
        /// under the pointer is then selected and the dialog closes with OK, which runs the checks
        /// in OnClosing.
        /// </summary>
        private void filesTree_DoubleClick(object sender, EventArgs e)
        {
            if (!this.okButton.Enabled)
                return;
            MouseEventArgs me = e as MouseEventArgs;
            if (me == null)
                return;
            System.Drawing.Point p = new Point(me.X, me.Y);
            UltraTreeNode node = this.filesTree.GetNodeFromPoint(p);
            if (node == null)
                return;
            node.Selected = true;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void sccBrowseButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.sccManaged == null)
                {
                    // Created on demand when none was passed in, and given the shared source
                    // control settings.
                    this.sccManaged = new SFCCIManaged(this.Handle, "OpenFileFromSCCDialog");
                    PeltaVik.Configuration.SourceControlSettings sccSettings = PeltaVik.Configuration.SourceControlSettings.Instance;
                    this.sccManaged.EnvironmentSettings = sccSettings;
                }

                string sccProject = this.sccProjectText.Text;
                string sccLocalFolder = String.Empty;
                if (!this.sccManaged.ProviderRequiresEmptyLocalPath)
                {
                    sccLocalFolder = this.sccManaged.EnvironmentSettings.SelectedAnyFileMappingLocalFolder;
                }
                string sccServer = this.sccServerText.Text;
                string sccDllName = String.Empty;
                // The provider DLL is found by matching the selected provider name, ignoring case.
                // If nothing matches, sccDllName stays empty and is passed to LoadProviderCCI as
                // it is.
                foreach (ProviderDescriptor pd in sccManaged.AvailableCCIProviderList)
                {
                    if (pd != null && String.Compare(pd.ProviderName, Configuration.SourceControlSettings.Instance.SelectedSCCProviderName, true) == 0)
                    {
                        sccDllName = pd.DLLName;
                        break;
                    }
                }
                if (!sccManaged.ProviderInitialized)
                {
                    if (!sccManaged.LoadProviderCCI(sccDllName))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this, string.Format("Could not initialize the selected Source Control plug-in: {0}.", sccManaged.LastError),
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                MainForm.Instance.UpdateMainStatusPanel(false, "Getting Project Path from Source Control");
                bool refreshRequired = false;
                Cursor.Current = Cursors.WaitCursor;
                bool populateTreeOnSuccess = true; // populate treeview in one operation instead of two (select project, populate treeview)
                // Project, local folder and server are passed by ref and come back holding the
                // user's choice.
                if (sccManaged.SccGetProjPathManaged(ref sccProject, ref sccLocalFolder, ref sccServer, populateTreeOnSuccess, ref refreshRequired, this.Handle))
                {
                    // The chosen local folder must lie under the mapped root; otherwise nothing is
                    // updated and the previous selection remains.
                    if (!MainForm.Instance.PackageExplorer.IsSubFolder(sccLocalFolder, sccManaged.EnvironmentSettings.SelectedAnyFileMappingLocalFolder))
                    {
                        MessageBox.Show(this, "The selected project folder is not under folder mapping. Please select a project folder that is under the root of the folder mapping.",
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    this.folderText.Text = sccLocalFolder;
                    sccManaged.LocalProjPath = sccLocalFolder;
                    // Server and project are adjusted by the wrapper after the path request, and
                    // the adjusted values are what the text boxes show.
                    sccManaged.PreparePathsAfterSccGetProjPath(ref sccServer, ref sccProject);
                    this.sccServerText.Text = sccServer;
                    this.sccProjectText.Text = sccProject;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    // No message is shown for error number 2, but the method still returns without
                    // changing the tree.
                    if (this.sccManaged.LastErrorNumber != 2)
                        MessageBox.Show(this, string.Format("Could not retrieve the project path from source control, or source control system could not be contacted. Please check your credentials and connectivity to the source control system.{0}Error description: {1}",
                            Environment.NewLine, this.sccManaged.LastError),
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }


                // The project is opened only when both server and project are known. The open
                // failing leaves openedOtherProject set.
                if (sccServerText.Text.Length > 0 && sccProjectText.Text.Length > 0)
                {
                    MainForm.Instance.UpdateMainStatusPanel(false, "Opening Source Control Project");
                    this.openedOtherProject = true;
                    if (!sccManaged.SccOpenProjectManaged(sccProject, sccLocalFolder, ref sccServer, string.Empty, false, false, this.Handle, string.Empty))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(this, string.Format("Could not open Source Control project: {0}", sccManaged.LastError),
                            "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                // Repopulates the tree for the new folderText; a failed open above returns before
                // this, so the old tree stays.
                UpdateControls();

                return;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                PeltaVik.Diagnostics.Lawg.StdExceptionProcessing("An error occurred while selecting source control project.", this, log, ex);
                return;
            }
            finally
            {
                MainForm.Instance.UpdateMainStatusPanel(false, "Ready");
                Cursor.Current = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds designer-created components; it is never assigned here, so Dispose skips it while
        /// it is null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private UltraButton cancelButton;
        private UltraButton okButton;
        private Infragistics.Win.Misc.UltraGroupBox browseSCCGroupBox;
        private Infragistics.Win.Misc.UltraButton sccBrowseButton;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor sccProjectText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor sccServerText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor folderText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinTree.UltraTree filesTree;

        /// <summary>
        /// Designer layout. OK carries DialogResult.OK and starts disabled, and Cancel is the
        /// form's CancelButton. The tree allows one selection and sorts ascending. The text boxes
        /// are read-only, so only the browse button changes them.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinTree.Override ovrManageDeployment = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenFileFromSCCDialog));
            cancelButton = new Infragistics.Win.Misc.UltraButton();
            okButton = new Infragistics.Win.Misc.UltraButton();
            browseSCCGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            folderText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            filesTree = new Infragistics.Win.UltraWinTree.UltraTree();
            sccBrowseButton = new Infragistics.Win.Misc.UltraButton();
            sccProjectText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            sccServerText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(browseSCCGroupBox)).BeginInit();
            browseSCCGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(folderText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(filesTree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sccProjectText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sccServerText)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(329, 409);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 6;
            cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Enabled = false;
            okButton.Location = new System.Drawing.Point(248, 409);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 5;
            okButton.Text = "OK";
            // 
            // browseSCCGroupBox
            // 
            browseSCCGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            browseSCCGroupBox.Controls.Add(this.folderText);
            browseSCCGroupBox.Controls.Add(this.ultraLabel2);
            browseSCCGroupBox.Controls.Add(this.ultraLabel1);
            browseSCCGroupBox.Controls.Add(this.filesTree);
            browseSCCGroupBox.Controls.Add(this.sccBrowseButton);
            browseSCCGroupBox.Controls.Add(this.sccProjectText);
            browseSCCGroupBox.Controls.Add(this.ultraLabel5);
            browseSCCGroupBox.Controls.Add(this.sccServerText);
            browseSCCGroupBox.Controls.Add(this.ultraLabel4);
            browseSCCGroupBox.Controls.Add(this.ultraLabel3);
            browseSCCGroupBox.Location = new System.Drawing.Point(12, 12);
            browseSCCGroupBox.Name = "browseSCCGroupBox";
            browseSCCGroupBox.Size = new System.Drawing.Size(392, 391);
            browseSCCGroupBox.SupportThemes = false;
            browseSCCGroupBox.TabIndex = 6;
            browseSCCGroupBox.Text = "Browse Source Control";
            // 
            // folderText
            // 
            this.folderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.folderText.Appearance = appearance;
            this.folderText.Location = new System.Drawing.Point(6, 363);
            this.folderText.Name = "folderText";
            this.folderText.ReadOnly = true;
            this.folderText.Size = new System.Drawing.Size(374, 21);
            this.folderText.TabIndex = 4;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.Location = new System.Drawing.Point(6, 342);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(374, 20);
            this.ultraLabel2.TabIndex = 8;
            this.ultraLabel2.Text = "Mapped Folder:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(8, 114);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(372, 20);
            this.ultraLabel1.TabIndex = 6;
            this.ultraLabel1.Text = "2. Select a file to open:";
            // 
            // filesTree
            // 
            this.filesTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.filesTree.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
            this.filesTree.HideSelection = false;
            this.filesTree.Location = new System.Drawing.Point(15, 140);
            this.filesTree.Name = "filesTree";
            ovrManageDeployment.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            ovrManageDeployment.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            this.filesTree.Override = ovrManageDeployment;
            this.filesTree.ShowRootLines = false;
            this.filesTree.Size = new System.Drawing.Size(365, 188);
            this.filesTree.TabIndex = 3;
            this.filesTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.filesTree_AfterSelect);
            this.filesTree.DoubleClick += new System.EventHandler(this.filesTree_DoubleClick);
            // 
            // sccBrowseButton
            // 
            this.sccBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sccBrowseButton.Location = new System.Drawing.Point(364, 48);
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
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccProjectText.Appearance = appearance1;
            this.sccProjectText.Location = new System.Drawing.Point(86, 78);
            this.sccProjectText.Name = "sccProjectText";
            this.sccProjectText.ReadOnly = true;
            this.sccProjectText.Size = new System.Drawing.Size(275, 21);
            this.sccProjectText.TabIndex = 2;
            // 
            // ultraLabel5
            // 
            appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance2;
            this.ultraLabel5.Location = new System.Drawing.Point(8, 80);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(72, 18);
            this.ultraLabel5.TabIndex = 4;
            this.ultraLabel5.Text = "Project:";
            // 
            // sccServerText
            // 
            this.sccServerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccServerText.Appearance = appearance3;
            this.sccServerText.Location = new System.Drawing.Point(86, 48);
            this.sccServerText.Name = "sccServerText";
            this.sccServerText.ReadOnly = true;
            this.sccServerText.Size = new System.Drawing.Size(275, 21);
            this.sccServerText.TabIndex = 0;
            // 
            // ultraLabel4
            // 
            appearance4.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = appearance4;
            this.ultraLabel4.Location = new System.Drawing.Point(8, 51);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(72, 18);
            this.ultraLabel4.TabIndex = 1;
            this.ultraLabel4.Text = "Server:";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel3.Location = new System.Drawing.Point(8, 19);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(360, 20);
            this.ultraLabel3.TabIndex = 0;
            this.ultraLabel3.Text = "1. Select a Source Control project to browse:";
            // 
            // OpenFileFromSCCDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = cancelButton;
            this.ClientSize = new System.Drawing.Size(416, 444);
            this.Controls.Add(browseSCCGroupBox);
            this.Controls.Add(okButton);
            this.Controls.Add(cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(825, 745);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(369, 413);
            this.Name = "OpenFileFromSCCDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open File from Source Control";
            ((System.ComponentModel.ISupportInitialize)(browseSCCGroupBox)).EndInit();
            browseSCCGroupBox.ResumeLayout(false);
            browseSCCGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(folderText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(filesTree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sccProjectText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(sccServerText)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

}
