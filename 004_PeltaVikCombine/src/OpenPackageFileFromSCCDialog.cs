/*
 * Implements a modal dialog that lets the user pick a source control project, lists the .sql files
 * it reports in a tree, and hands back the local paths of the selected files. The constructor
 * checks both arguments and fills the read-only server, project and folder fields. It reads only
 * the names from the passed source control object and does not keep it. OnLoad creates the
 * dialog's own source control instance, and OnClosed releases it. Clicking the browse button loads
 * the provider, asks for a project path, checks that its folder lies under the package folder,
 * opens the project and then fills the tree through UpdateControls and PopulateTree. Selecting a
 * file enables OK, and after the dialog closes the caller reads GetFileNames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using log4net;

using PeltaVik.Combine.Properties;
using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.Packages;
using PeltaVik.UI;
using PeltaVik.UI.FormExs;
using PeltaVik.CYDEBEX;

namespace PeltaVik.Combine
{
   
    public class OpenPackageFileFromSCCDialog: Form
    {
        #region Def. & Init.
        /// <summary>
        /// Shared by every instance; it is passed to Lawg.StdExceptionProcessing when a browse or
        /// refresh throws.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

        /// <summary>
        /// Supplies FolderName, the root that a browsed project folder must stay under.
        /// </summary>
        private Package package = null;
        /// <summary>
        /// Null until OnLoad and again after OnClosed; PopulateTree and UpdateControls return early
        /// while it is null.
        /// </summary>
        private SFCCIManaged sccManaged = null;

        /// <summary>
        /// Both arguments are checked before any control is built, so a null argument throws
        /// without creating the form's controls.
        /// </summary>
        public OpenPackageFileFromSCCDialog( Package package, SFCCIManaged packageSCCManaged )
        {
            if ( null == package )
            {
                throw new ArgumentNullException( "package" );
            }

            if ( null == packageSCCManaged )
            {
                throw new ArgumentNullException( "packageSCCManaged" );
            }

            InitializeComponent();

            // In the designer nothing is restored or stored, and the package field stays null.
            if ( !DesignMode )
            {
                // restore size & pos.
                FormSettings.Instance.RestoreState( this, false );

                this.package = package;
                sccServerText.Text = packageSCCManaged.DatabaseName;
                sccProjectText.Text = packageSCCManaged.ProjectName;
                folderText.Text = this.package.FolderName;

            }
        }
        #endregion

        #region Private & Protected

        /// <summary>
        /// OK is disabled as well, because clearing the nodes removes any file selection that
        /// enabled it.
        /// </summary>
        protected void ClearTree()
        {
            filesTree.Nodes.Clear();
            okButton.Enabled = false;
        }

        /// <summary>
        /// Only nodes with a Tag are returned, and only file nodes get one in PopulateTree, so the
        /// root and folder nodes in a selection are skipped; with no file selected the list is
        /// empty.
        /// </summary>
        public List<string> GetFileNames()
        {
            SelectedNodesCollection selectednodes = filesTree.SelectedNodes;
            List<string> filenames = new List<string>();

            foreach ( UltraTreeNode node in selectednodes )
            {
                if ( null != node && null != node.Tag )
                {
                    filenames.Add( node.Tag.ToString() );
                }
            }

            return filenames;
        }

        /// <summary>
        /// Runs the recursive overload on each top-level node.
        /// </summary>
        protected void HideEmptyFolders()
        {
            foreach ( UltraTreeNode node in filesTree.Nodes )
            {
                HideEmptyFolders( node );
            }
        }

        /// <summary>
        /// Children are handled first, so a folder whose subfolders all became hidden is then seen
        /// as empty too; for example, root &gt; A &gt; B with no files hides B and then A.
        /// </summary>
        protected void HideEmptyFolders( UltraTreeNode node )
        {
            foreach ( UltraTreeNode subnode in node.Nodes )
            {
                HideEmptyFolders( subnode );
            }

            // Only untagged nodes are hidden, so file nodes always stay visible.
            if ( !NodeHasVisibleChildren( node ) && null == node.Tag )
            {
                node.Visible = false;
            }
        }

        /// <summary>
        /// Returns true at the first selected node whose Tag gives a non-empty string, meaning at
        /// least one file is selected.
        /// </summary>
        protected bool IsFileSelected()
        {
            SelectedNodesCollection selectednodes = filesTree.SelectedNodes;

            foreach ( UltraTreeNode node in selectednodes )
            {
                if ( node != null && node.Tag != null )
                {
                    string name = node.Tag.ToString();

                    if ( name.Length > 0 )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks only at direct children; deeper nodes count through the bottom-up order of
        /// HideEmptyFolders.
        /// </summary>
        protected bool NodeHasVisibleChildren( UltraTreeNode node )
        {
            foreach ( UltraTreeNode subnode in node.Nodes )
            {
                if ( subnode.Visible )
                {
                    return true;
                }
            }

            return false;
        }
        #endregion Private & Protected

        #region Events

        protected override void OnClosed( EventArgs e )
        {
            base.OnClosed( e );

            // Releases only the instance this dialog created in OnLoad, and nulls the field so a
            // second close does nothing.
            if ( !DesignMode && null != sccManaged )
            {
                // Remove reference to the instance
                sccManaged.Release();
                sccManaged = null;
            }
        }

        protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
        {
            base.OnClosing( e );

            if ( !DesignMode )
            {
                // remember pos. & size
                FormSettings.Instance.SaveState( this, false );
            }
        }

        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );

            // The null check stops a second OnLoad from creating another instance; Handle ties the
            // instance to this window.
            if ( !DesignMode && null == sccManaged )
            {
                sccManaged = 
                    new PeltaVik.CYDEBEX.SFCCIManaged( Handle, typeof( OpenPackageFileFromSCCDialog ).Name );

                // fill in the properties
                SourceControlSettings sccEnvSettings = SourceControlSettings.Instance;
                sccManaged.EnvironmentSettings = sccEnvSettings;
            }
        }

        /// <summary>
        /// Runs after each selection change, so OK follows whether any file is still selected.
        /// </summary>
        private void filesTree_AfterSelect( object sender, SelectEventArgs e )
        {
            okButton.Enabled = IsFileSelected();
        }

        private void filesTree_DoubleClick( object sender, EventArgs e )
        {
            // Check if the ok button is enabled
            if ( !okButton.Enabled )
            {
                return;
            }

            // Check if it is a MouseEventArgs
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            if ( null == mouseArgs )
            {
                return;
            }

            // Check if it is an UltraTreeNode
            UltraTreeNode hitNode = filesTree.GetNodeFromPoint( mouseArgs.X, mouseArgs.Y );
            if ( null == hitNode )
            {
                return;
            }

            // Select the node
            hitNode.Selected = true;

            // Simulate OK button click
            if ( IsFileSelected() )
            {
                // Acts as if OK were clicked, so its DialogResult closes the dialog.
                okButton.PerformClick();
            }
        }

        private void filesTree_KeyDown( object sender, KeyEventArgs e )
        {
            // Ctrl+A selects all siblings of the active node, which are the children of its
            // parent.
            if ( e.Control && ( Keys.A == e.KeyCode ) )
            {
                filesTree.BeginUpdate();
                try
                {
                    // Clear selection
                    filesTree.SelectedNodes.Clear();

                    UltraTreeNode activeProject = filesTree.ActiveNode;
                    if ( null == activeProject )
                    {
                        // The return still runs EndUpdate through the finally block, and the
                        // selection stays cleared.
                        return;
                    }

                    // Move to the parent in case the active node is a file
                    activeProject = activeProject.Parent;
                    // The root node has no parent, so Ctrl+A on it ends with nothing selected.
                    if ( null == activeProject )
                    {
                        return;
                    }

                    // Select all
                    foreach ( UltraTreeNode node in activeProject.Nodes )
                    {
                        // Folder nodes may be selected too; GetFileNames skips them because they
                        // have no Tag.
                        node.Selected = true;
                    }
                }
                finally
                {
                    filesTree.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from the source control status of the folder in folderText, keeping
        /// only non-folder entries with a .sql extension.
        /// </summary>
        protected void PopulateTree()
        {
            if ( null == sccManaged )
            {
                return;
            }

            using ( new WaitCursor() )
            {
                try
                {
                    MainForm.Instance.UpdateMainStatusPanel( false,
                       "Looking for available files" );

                    // Clear nodes
                    ClearTree();

                    // Holds one entry, the folder to query, and is passed by ref to
                    // PopulateSCCFileInformation.
                    string[] projectPaths = new string[1];
                    projectPaths[0] = folderText.Text;

                    bool ok =
                        sccManaged.PopulateSCCFileInformation( ref projectPaths,
                            folderText.Text,
                            null,
                            true,
                            false,
                            Handle );
                    if ( !ok )
                    {
                        string msg = string.Format( "Could not query Source Control status for items in project '{0}'.\nError: {1}", sccManaged.LocalProjPath, sccManaged.LastError );

                        MessageBox.Show( this, msg, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        return;
                    }

                    // The root key is the upper-cased local project path, so key lookups ignore
                    // case; it is untagged, so selecting it never enables OK.
                    UltraTreeNode project = filesTree.Nodes.Add( sccManaged.LocalProjPath.ToUpper(), "Available Files" );
                    project.Expanded = true;

                    project.Override.NodeAppearance.Image = Resources.logo;
                    project.Override.NodeDoubleClickAction = NodeDoubleClickAction.ToggleExpansion;
                    // Only this root override changes the selection type; the tree default set in
                    // InitializeComponent is Extended.
                    project.Override.SelectionType = SelectType.ExtendedAutoDrag;

                    bool foundFile = false;

                    foreach ( KeyValuePair<string,ControlledFile> pair in sccManaged.ControlledFiles )
                    {
                        ControlledFile file = pair.Value;


                        if ( null == file || file.IsFolder )
                        {
                            continue;
                        }

                        // A file with no extension gets an empty string here and is skipped by the
                        // next check.
                        string ext = Path.GetExtension( file.LocalFileName );

                        // The comparison ignores case, so ".SQL" and ".Sql" pass as well.
                        if ( 0 != string.Compare( ext, ".sql", true ) )
                        {
                            continue;
                        }

                        string folder = Path.GetDirectoryName( file.LocalFileName ).ToUpper();

                        // Only the root and file nodes are added here, so a node is found only
                        // where an existing key equals the upper-cased directory; otherwise the
                        // file goes under the root.
                        UltraTreeNode tnode = filesTree.GetNodeByKey( folder );

                        if ( null == tnode )
                        {
                            // add items at the root level of the project.
                            tnode = project;
                        }

                        UltraTreeNode newNode = tnode.Nodes.Add( file.LocalFileName.ToUpper(),
                            Path.GetFileName( file.LocalFileName ) );
                        newNode.Expanded = false;

                        newNode.Override.NodeAppearance.Image = Resources.scriptFile;

                        // Keeps the path in its original case; this Tag marks the node as a file
                        // and is what GetFileNames returns.
                        newNode.Tag = file.LocalFileName;

                        foundFile = true;
                    }

                    if ( !foundFile )
                    {
                        // With no files the tree is emptied, which also keeps OK disabled.
                        ClearTree();

                        MessageBox.Show( this,
                            "The selected source control project (or folder) does not contain any files.",
                            "Combine",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation );

                        return;
                    }

                    HideEmptyFolders();

                    // The root is untagged, so HideEmptyFolders may have hidden it; this shows it
                    // again.
                    project.Visible = true;
                    // Selecting the root raises AfterSelect, which disables OK because the root
                    // has no Tag.
                    project.Selected = true;
                }
                finally
                {
                    // Resets the status text on every exit, including the early returns.
                    MainForm.Instance.UpdateMainStatusPanel( false, "Ready" );
                }
            }
        }
        #endregion

        #region Source Control Browse
        /// <summary>
        /// Loads the configured provider if needed, asks for a project, checks that its folder is
        /// under the package folder, opens it and refreshes the tree.
        /// </summary>
        private void sccBrowseButton_Click( object sender, EventArgs e )
        {
            using ( new WaitCursor() )
            {
                try
                {
                    // old project folder name
                    string oldprojfolder = package.FolderName;

                    string projectPath = sccProjectText.Text;

                    string projectFolder = string.Empty;
                    // For providers that require an empty local path, an empty folder is passed
                    // instead of the package folder.
                    if (!sccManaged.ProviderRequiresEmptyLocalPath)
                    {
                        projectFolder = oldprojfolder;
                    }

                    // old SS database name
                    string dbName = sccServerText.Text;

                    string dllPath = string.Empty;
                    // Finds the DLL for the provider named in the settings, ignoring case; if none
                    // matches, dllPath stays empty.
                    foreach ( ProviderDescriptor pd in sccManaged.AvailableCCIProviderList )
                    {
                        if ( null != pd && 0 == string.Compare( pd.ProviderName,
                            SourceControlSettings.Instance.SelectedSCCProviderName, true ) )
                        {
                            dllPath = pd.DLLName;
                            break;
                        }
                    }

                    // The provider is loaded only once, and later clicks reuse it.
                    if ( !sccManaged.ProviderInitialized )
                    {
                        if ( !sccManaged.LoadProviderCCI( dllPath ) )
                        {
                            string msg = string.Format( "Could not initialize the selected Source Control plug-in: {0}.",
                                sccManaged.LastError );

                            MessageBox.Show( this, msg, "Combine",
                                MessageBoxButtons.OK, MessageBoxIcon.Error );

                            return;
                        }
                    }

                    MainForm.Instance.UpdateMainStatusPanel( false,
                        "Getting Project Path from Source Control" );

                    bool showDlgOnSccGetFailed = true;
                    bool sccOfflineErrorOcurred = false;

                    // On success the three ref values hold the user's chosen project path, local
                    // folder and database name.
                    if ( sccManaged.SccGetProjPathManaged( ref projectPath,
                        ref projectFolder,
                        ref dbName,
                        showDlgOnSccGetFailed,
                        ref sccOfflineErrorOcurred,
                        Handle ) )
                    {
                        // The chosen folder must be under the package folder, which is the one
                        // read from the package before the call.
                        if ( !PathEx.IsSubDirectory( oldprojfolder, projectFolder ) )
                        {
                            ClearTree();
                            MessageBox.Show( this, "The selected project folder is not under the Package folder. Please select a project folder that is under the root of the Package folder.",
                                "Combine", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                            return;
                        }

                        folderText.Text = projectFolder;
                        // PopulateTree uses LocalProjPath for the root key and in its error
                        // message, so it must be set before the refresh.
                        sccManaged.LocalProjPath = projectFolder;

                        sccManaged.PreparePathsAfterSccGetProjPath( ref dbName, ref projectPath );

                        sccServerText.Text = dbName;
                        sccProjectText.Text = projectPath;
                    }
                    else
                    {
                        // Error number 2 returns without a message; any other failure shows
                        // LastError.
                        if ( 2 != sccManaged.LastErrorNumber )
                        {
                            string msg = string.Format(
                                "Could not retrieve the project path from source control, or source control system could not be contacted. Please check your credentials and connectivity to the source control system.\nError description: {0}",
                                sccManaged.LastError );

                            MessageBox.Show( this, msg,
                                "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error );
                        }

                        return;
                    }

                    //
                    // open the selected source control project
                    //
                    if ( sccServerText.Text.Length > 0 && sccProjectText.Text.Length > 0 )
                    {
                        MainForm.Instance.UpdateMainStatusPanel( false,
                            "Opening Source Control Project" );

                        if ( !sccManaged.SccOpenProjectManaged(
                            projectPath, projectFolder, ref dbName, string.Empty, false, false, Handle, string.Empty ) )
                        {
                            string msg = string.Format(
                                "Could not open Source Control project: {0}", sccManaged.LastError );

                            MessageBox.Show( this, msg,
                                "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error );
                            return;
                        }
                    }

                    // Update controls
                    UpdateControls();
                }
                catch ( Exception ex )
                {
                    // Any exception in the browse flow is reported against this dialog instead of
                    // escaping the click handler.
                    Lawg.StdExceptionProcessing( "An error occurred while selecting source control project.", this, log, ex );
                }
                finally
                {
                    MainForm.Instance.UpdateMainStatusPanel( false, "Ready" );
                }
            }
        }

        #endregion

        #region Method Overrides

        /// <summary>
        /// Wraps PopulateTree so that a failure while listing files is reported through Lawg
        /// instead of escaping into the calling event handler.
        /// </summary>
        protected void UpdateControls()
        {
            try
            {
                // Check state
                if ( null == sccManaged )
                {
                    return;
                }

                PopulateTree();
            }
            catch ( Exception ex )
            {
                Lawg.StdExceptionProcessing( "Error occurred while refreshing source control item list.", this, log, ex );
            }
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( null != components ) )
            {
                // Disposes the designer's component container along with the form.
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraButton cancelButton;
        private Infragistics.Win.Misc.UltraButton okButton;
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
        /// The OK and Cancel buttons carry DialogResult values, so clicking either one closes the
        /// modal dialog; OK starts disabled until a file is selected.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance folderTextAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.UltraTreeColumnSet rootColumnSet = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
            Infragistics.Win.UltraWinTree.Override treeOverride = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance projectTextAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance projectLabelAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance serverTextAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance serverLabelAppearance = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( OpenPackageFileFromSCCDialog ) );
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.browseSCCGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.folderText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.filesTree = new Infragistics.Win.UltraWinTree.UltraTree();
            this.sccBrowseButton = new Infragistics.Win.Misc.UltraButton();
            this.sccProjectText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.sccServerText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            ( (System.ComponentModel.ISupportInitialize)( this.browseSCCGroupBox ) ).BeginInit();
            this.browseSCCGroupBox.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.folderText ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.filesTree ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.sccProjectText ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.sccServerText ) ).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point( 329, 409 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 75, 23 );
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point( 248, 409 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size( 75, 23 );
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            // 
            // browseSCCGroupBox
            // 
            this.browseSCCGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.browseSCCGroupBox.Controls.Add( this.folderText );
            this.browseSCCGroupBox.Controls.Add( this.ultraLabel2 );
            this.browseSCCGroupBox.Controls.Add( this.ultraLabel1 );
            this.browseSCCGroupBox.Controls.Add( this.filesTree );
            this.browseSCCGroupBox.Controls.Add( this.sccBrowseButton );
            this.browseSCCGroupBox.Controls.Add( this.sccProjectText );
            this.browseSCCGroupBox.Controls.Add( this.ultraLabel5 );
            this.browseSCCGroupBox.Controls.Add( this.sccServerText );
            this.browseSCCGroupBox.Controls.Add( this.ultraLabel4 );
            this.browseSCCGroupBox.Controls.Add( this.ultraLabel3 );
            this.browseSCCGroupBox.Location = new System.Drawing.Point( 12, 12 );
            this.browseSCCGroupBox.Name = "browseSCCGroupBox";
            this.browseSCCGroupBox.Size = new System.Drawing.Size( 392, 391 );
            this.browseSCCGroupBox.SupportThemes = false;
            this.browseSCCGroupBox.TabIndex = 6;
            this.browseSCCGroupBox.Text = "Browse Source Control";
            // 
            // folderText
            // 
            this.folderText.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            folderTextAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.folderText.Appearance = folderTextAppearance;
            this.folderText.Location = new System.Drawing.Point( 6, 363 );
            this.folderText.Name = "folderText";
            this.folderText.ReadOnly = true;
            this.folderText.Size = new System.Drawing.Size( 374, 21 );
            this.folderText.TabIndex = 4;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.ultraLabel2.Location = new System.Drawing.Point( 6, 342 );
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size( 374, 20 );
            this.ultraLabel2.TabIndex = 8;
            this.ultraLabel2.Text = "Package Folder:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.ultraLabel1.Location = new System.Drawing.Point( 8, 114 );
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size( 372, 20 );
            this.ultraLabel1.TabIndex = 6;
            this.ultraLabel1.Text = "2. Select one or more SQL scripts to add:";
            // 
            // filesTree
            // 
            this.filesTree.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.filesTree.ColumnSettings.RootColumnSet = rootColumnSet;
            this.filesTree.HideSelection = false;
            this.filesTree.Location = new System.Drawing.Point( 15, 140 );
            this.filesTree.Name = "filesTree";
            treeOverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            treeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.None;
            this.filesTree.Override = treeOverride;
            this.filesTree.ShowRootLines = false;
            this.filesTree.Size = new System.Drawing.Size( 365, 188 );
            this.filesTree.TabIndex = 3;
            this.filesTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler( this.filesTree_AfterSelect );
            this.filesTree.KeyDown += new System.Windows.Forms.KeyEventHandler( this.filesTree_KeyDown );
            this.filesTree.DoubleClick += new System.EventHandler( this.filesTree_DoubleClick );
            // 
            // sccBrowseButton
            // 
            this.sccBrowseButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.sccBrowseButton.Location = new System.Drawing.Point( 364, 48 );
            this.sccBrowseButton.Name = "sccBrowseButton";
            this.sccBrowseButton.Size = new System.Drawing.Size( 24, 21 );
            this.sccBrowseButton.TabIndex = 1;
            this.sccBrowseButton.Text = "...";
            this.sccBrowseButton.Click += new System.EventHandler( this.sccBrowseButton_Click );
            // 
            // sccProjectText
            // 
            this.sccProjectText.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            projectTextAppearance.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccProjectText.Appearance = projectTextAppearance;
            this.sccProjectText.Location = new System.Drawing.Point( 86, 78 );
            this.sccProjectText.Name = "sccProjectText";
            this.sccProjectText.ReadOnly = true;
            this.sccProjectText.Size = new System.Drawing.Size( 275, 21 );
            this.sccProjectText.TabIndex = 2;
            // 
            // ultraLabel5
            // 
            projectLabelAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            projectLabelAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = projectLabelAppearance;
            this.ultraLabel5.Location = new System.Drawing.Point( 8, 80 );
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size( 72, 18 );
            this.ultraLabel5.TabIndex = 4;
            this.ultraLabel5.Text = "Project:";
            // 
            // sccServerText
            // 
            this.sccServerText.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            serverTextAppearance.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccServerText.Appearance = serverTextAppearance;
            this.sccServerText.Location = new System.Drawing.Point( 86, 48 );
            this.sccServerText.Name = "sccServerText";
            this.sccServerText.ReadOnly = true;
            this.sccServerText.Size = new System.Drawing.Size( 275, 21 );
            this.sccServerText.TabIndex = 0;
            // 
            // ultraLabel4
            // 
            serverLabelAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            serverLabelAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = serverLabelAppearance;
            this.ultraLabel4.Location = new System.Drawing.Point( 8, 51 );
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size( 72, 18 );
            this.ultraLabel4.TabIndex = 1;
            this.ultraLabel4.Text = "Server:";
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.ultraLabel3.Location = new System.Drawing.Point( 8, 19 );
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size( 360, 20 );
            this.ultraLabel3.TabIndex = 0;
            this.ultraLabel3.Text = "1. Select a Source Control project to browse:";
            // 
            // OpenPackageFileFromSCCDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size( 416, 444 );
            this.Controls.Add( this.browseSCCGroupBox );
            this.Controls.Add( this.okButton );
            this.Controls.Add( this.cancelButton );
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject( "$this.Icon" ) ) );
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size( 825, 745 );
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 369, 413 );
            this.Name = "OpenPackageFileFromSCCDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add SQL Script from Source Control";
            ( (System.ComponentModel.ISupportInitialize)( this.browseSCCGroupBox ) ).EndInit();
            this.browseSCCGroupBox.ResumeLayout( false );
            this.browseSCCGroupBox.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.folderText ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.filesTree ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.sccProjectText ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.sccServerText ) ).EndInit();
            this.ResumeLayout( false );
        }

        #endregion
    }
}
